/*
 * Player root: moves 0.1 right each physics step until isjs is set. While the primary mouse button
 * is held, it adds copies of shenti under itself and raises the head tou one unit for each. It
 * also loads three ad kinds at Start and shows the banner once that ad has loaded.
 */
using UnityEngine;
using ByteDance.Union;

public class yidon : MonoBehaviour      //玩家操作核心程序 起始节点
{
    
    public float HoldTimer;           //计算每次射出距离
    public float HoldThreshold = 5;        //设置射出距离
    public AudioClip[] jssy;
    public GameObject shenti;       //生成分支物体
    public GameObject tou;          //标记头部
    /// <summary>
    /// Counter for naming new pieces "0", "1" and so on, so none is named "tou", the head name
    /// StackPiece checks.
    /// </summary>
    private int scname;
    private bool bfgg;
    private bool anxia;             //上一物理帧是否按住
    void Start()
    {
        if (GameObject.Find("Main Camera").GetComponent<Example>() != null)
        {
            GameObject.Find("Main Camera").GetComponent<Example>().LoadNativeNannerAd();            //加载广告
            GameObject.Find("Main Camera").GetComponent<Example>().LoadRewardAd();                  //加载广告
            GameObject.Find("Main Camera").GetComponent<Example>().LoadNativeIntersititialAd();     //加载广告

        }
    }
    private void FixedUpdate()
    {
        if (GameObject.Find("Main Camera").GetComponent<Example>() != null && GameObject.Find("Main Camera").GetComponent<Example>().mBannerAd!=null&&!bfgg)              //显示横幅广告
        {
            bfgg = true;
            GameObject.Find("Main Camera").GetComponent<Example>().ShowNativeNannerAd();
        }

        if (!GameManager.gameManager.isjs)        //成功和失败前
        {
        gameObject.transform.position += new Vector3(0.1f, 0);
            // A press is the first physics step held: a press read by GetMouseButtonDown here
            // would be missed or counted twice when frames and physics steps differ.
            if (Input.GetMouseButton(0) && !anxia)        //按下
            {
                // Starting at 100 lets the first held step pass the threshold, so a piece appears
                // at once. After that HoldTimer restarts at 0, and with HoldThreshold 5 a piece
                // follows every 5 held steps.
                HoldTimer = 100;
            }
            anxia = Input.GetMouseButton(0);
            if (Input.GetMouseButton(0))        //按键中
            {
                HoldTimer += 1;
                // Blocked while the sensor above the head reports an overlap (dd) or the head is
                // at y 5.5 or above.
                if (HoldTimer >= HoldThreshold && GameManager.gameManager.dd == false && tou.transform.position.y < 5.5f)        //位置 距离到 未到最高点
                {
                    gameObject.transform.GetComponent<AudioSource>().Play();
                    Vector3 front = tou.transform.localPosition;
                    tou.transform.localPosition += new Vector3(0, 1);       //每次合并后头部修改坐标 方便下次合并
                    GameObject shy = Instantiate(shenti, gameObject.transform.position, gameObject.transform.rotation).gameObject;       //生成分支物体
                    shy.SetActive(true);
                    shy.transform.parent = this.gameObject.transform;               //设置父物体为角色
                    // The new piece takes the head's old local spot, so pieces pile up below the
                    // rising head.
                    shy.transform.localPosition = front;                            //设置位置
                    shy.gameObject.name = this.scname.ToString();                   //修改名字
                    scname++;
                    HoldTimer = 0;
                }
            }
        }
    }
}
