/*
 * Runs when the result screen appears: LevelCleared picks the buttons, portrait and coin text,
 * AppLogger gets the outcome, and timeScale 0 pauses the game. Outside the endless scene "wjjz", a
 * win replaces CoinsPerLevel with a fixed reward and a loss offers a reward ad; the endless scene
 * shows its score as coins. Update then shows one interstitial ad after a short random delay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResultPanel : MonoBehaviour
{
    //用于激活成功和失败的相应界面
    public GameObject SuccessButton;
    public GameObject FailButton;

    public Text jbtext;

    public Image ResultImage;        //UI图片作为角色的立绘
    public Sprite[] jgsprite;

    public float AdDelay;      //穿插广告的出现时间
    public float AdTimer;
    public bool xs;         //广告是否已经出现
    private void Start()
    {
        // Float overload, so the delay is anywhere from 0.5 to 2. AdTimer adds 0.1 per frame, so
        // this is 5 to 20 frames, not seconds.
        AdDelay = Random.Range(0.5f, 2);       //广告出现随机在0.5~2秒之间
        if (GameManager.gameManager.LevelCleared)     //判定成功激活的按键
        {
            SuccessButton.SetActive(true);
            FailButton.SetActive(false);
            // jgsprite needs at least two entries: index 1 for a win, index 0 for a loss.
            ResultImage.sprite = jgsprite[1];

            Tianti.AppLogger.onPassFail(true); //传回数据  －本次关卡通关结果：通关成功
            if (SceneManager.GetActiveScene().name != "wjjz")
            {
                // New coin total: clearing the highest unlocked level, UnlockedLevel, gives 100 and a
                // replay gives 20. Coins picked up during the run are replaced by this value.
                if (GameManager.gameManager.CurrentLevel == GameManager.gameManager.UnlockedLevel)  //通关新关卡奖励
                {
                    GameManager.gameManager.CoinsPerLevel = 100;
                }
                else
                {
                    GameManager.gameManager.CoinsPerLevel = 20;                  //通关旧关卡奖励
                }
            }
            jbtext.text = "x" + GameManager.gameManager.CoinsPerLevel.ToString();       //获得的金币

            // Level numbers are reported starting from 1, so CurrentLevel is offset by one.
            Tianti.AppLogger.onSubEnd((GameManager.gameManager.CurrentLevel+1).ToString());        //传回数据－本次关卡结束
        }
        else              //失败        
        {           
            Tianti.AppLogger.onPassFail(false);         //传回数据  －本次关卡通关结果：通关失败

            if (SceneManager.GetActiveScene().name != "wjjz")
            {
                Tianti.AppLogger.onSubEnd((GameManager.gameManager.CurrentLevel + 1).ToString());        //传回数据－本次关卡结束

                SuccessButton.SetActive(false);
                FailButton.SetActive(true);
                ResultImage.sprite = jgsprite[0];
                if (GameObject.Find("Main Camera").GetComponent<Example>() != null)
                    GameObject.Find("Main Camera").GetComponent<Example>().ShowRewardAd();  //显示看广告得奖励界面 
            }
            else
            {
                // Records the current day, hour and minute joined by colons, then "/" and the
                // endless score.
                Tianti.AppLogger.onEvent(System.DateTime.Now.Day + ":" + System.DateTime.Now.Hour + ":" + System.DateTime.Now.Minute + "/" + GameManager.gameManager.CoinsPerLevel, "@last");    //无尽模式记录
                Tianti.AppLogger.onSubEnd("666");        //传回数据－本次关卡结束              

                SuccessButton.SetActive(false);
                FailButton.SetActive(true);
                ResultImage.sprite = jgsprite[0];

                jbtext.text = "x" + GameManager.gameManager.CoinsPerLevel.ToString();
            }            
        }
        // Physics steps and scaled timers in the other scripts stop here, while Update keeps
        // running, which is why the ad timer counts frames.
        Time.timeScale = 0;               //游戏暂停
    }

    private void Update()
    {
        AdTimer+= 0.1f;
        // xs limits this to one showing. The ad object must have loaded first, so the check
        // repeats each frame until it has.
        if (AdTimer>= AdDelay && !xs&&GameObject.Find("Main Camera").GetComponent<Example>() != null&&GameObject.Find("Main Camera").GetComponent<Example>().mIntersititialAd!=null )     //穿插广告激活
        {
            xs = true;
            GameObject.Find("Main Camera").GetComponent<Example>().ShowNativeIntersititialAd();
        }
    }

}
