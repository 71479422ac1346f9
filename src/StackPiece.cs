/*
 * Controls each piece of the player's stack; the piece named "tou" is the head and decides how a
 * run ends. Collisions end the run through GameManager's isjs and LevelCleared, detach other
 * pieces onto StackRoot, or collect coins. After isjs is set, the head's Update counts frames to
 * play the win effects or the failure sequence, which saves the failure spot through SaveManager.
 * After EndDelay it opens the reward panel.
 */
using UnityEngine;

public class StackPiece : MonoBehaviour
{
    public GameObject StackRoot;        //判定后的挂载父物体
    public bool IsPlaced;                 //判定是否已固定
    public Vector3 PlacedLocalPosition;

    public float ElapsedTimer;                 //结束计时
    public float EndDelay = 10;             //结束间隔

    public GameObject FailEffectPrefab;           //失败时生成的物体

    public bool HasTriggeredEnd;                    //是否已执行失败效果
    public GameObject ParticleEffect;          //成功时的粒子效果
    void Start()
    {
          
    }

    void FixedUpdate()
    {

      
        if (!GameManager.gameManager.isjs)     //未结束时角度始终为0度
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        
        if (IsPlaced == false&&GameManager.gameManager.isjs==false)     //跟随父物体移动
        {
            // Unplaced pieces take x and z from their parent, the moving yidon object, but keep
            // their own y, so they stay stacked above it.
            gameObject.transform.position = new Vector3(gameObject.transform.parent.transform.position.x, gameObject.transform.position.y, gameObject.transform.parent.transform.position.z);
        }
      
        }
        
  
    private void Update()
    {
        // ElapsedTimer grows 0.1 per frame, so it measures frames: EndDelay 10 is 100 frames.
        if (GameManager.gameManager.isjs&&gameObject.name=="tou")       //结束动画计时开始
        {
            ElapsedTimer+= 0.1f;
            

            if (GameManager.gameManager.LevelCleared)             //成功
            {
                // Repeatedly adding 0.1 drifts slightly, so the checks use a 0.01 window, and each
                // matches one frame. Particles fire on frames 1, 30, 60 and 90.
                if (System.Math.Abs(ElapsedTimer - 0.1f) <= 0.01f)
                {
                    // The sound plays on the parent's AudioSource, using clips from its yidon
                    // component: jssy[1] for a win, jssy[0] for a loss.
                    gameObject.transform.parent.GetComponent<AudioSource>().clip = gameObject.transform.parent.GetComponent<yidon>().jssy[1];
                    gameObject.transform.parent.GetComponent<AudioSource>().Play();
                    ParticleEffect.GetComponent<ParticleSystem>().Play();
                }
                if (System.Math.Abs(ElapsedTimer - 3f) <= 0.01f)
                {
                    ParticleEffect.GetComponent<ParticleSystem>().Play();
                }
                if (System.Math.Abs(ElapsedTimer - 6f) <= 0.01f)
                {
                    ParticleEffect.GetComponent<ParticleSystem>().Play();
                }
                if (System.Math.Abs(ElapsedTimer - 9f) <= 0.01f)
                {
                    ParticleEffect.GetComponent<ParticleSystem>().Play();
                }
               
            }
            else                                       //失败
            {
                // HasTriggeredEnd makes the failure sequence run once, on the first frame after
                // isjs is set.
                if (HasTriggeredEnd==false)
                {
                    gameObject.transform.parent.GetComponent<AudioSource>().clip = gameObject.transform.parent.GetComponent<yidon>().jssy[0];
                    gameObject.transform.parent.GetComponent<AudioSource>().Play();
                    gameObject.transform.GetChild(0).transform.GetComponent<Animator>().SetBool("sw",true);
                    HasTriggeredEnd = true;

                    SaveManager.Instance.LastSavedPosition = gameObject.transform.position;  //保存失败位置
                    SaveManager.Instance.SavaGame();                                 //保存位置存档
                    Instantiate(FailEffectPrefab, gameObject.transform.position, gameObject.transform.rotation);
                    // The impulse throws the head up and to the left, against the rightward run,
                    // while the line below spins it 2 degrees per frame until EndDelay.
                    gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-10, 10),ForceMode2D.Impulse);      //抛出角色
                }
              
                if (ElapsedTimer<EndDelay )
                {
                     gameObject.transform.localEulerAngles += new Vector3(0,0,2);
                }
              
            }
            

            // From then on the panel is activated every frame; both methods open the same
            // RewardPanel.
            if (ElapsedTimer>=EndDelay)
            {
                if (GameManager.gameManager.LevelCleared)
                {
                    ShowSuccessPanel();
                }
                else {
                    ShowEndPanel();
                }
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        
        // This counts as an obstacle hit only when the contact normal's x is between -1 and -0.3
        // and the absolute heights differ by at most 0.85. An obstacle at y 2.0 and a piece at y
        // 1.4 differ by 0.6 and pass. Other "pzt" contacts match none of the later tags, so
        // nothing happens.
        if (collision.transform.tag =="pzt"&&
            collision.contacts[0].normal.x >=-1 && collision.contacts[0].normal.x <= -0.3f &&
            Mathf.Abs(Mathf.Abs(collision.transform.position.y)- Mathf.Abs(gameObject.transform.position.y))<=0.85f)
        {
            if (gameObject.name!="tou")
            {
                IsPlaced = true;
                gameObject.transform.parent = StackRoot.transform;      //修改父物体为完成判定父物体
                PlacedLocalPosition = gameObject.transform.localPosition;          //记录修改父物体后的坐标
                // A detached piece stays under StackRoot and is destroyed after 30 seconds.
                Destroy(this.gameObject,30);
            }
            else
            {
                GameManager.gameManager.isjs = true;        //到达障碍物碰撞体 认定为结束
                GameManager.gameManager.LevelCleared = false;
            }
        }
        else if (gameObject.name=="tou"&& collision.transform.tag=="zhondian")      //到达终点判定点 认定为结束也为成功
        {
            GameManager.gameManager.isjs = true;
            GameManager.gameManager.LevelCleared = true;
        }
        else if (collision.transform.tag == "jinbi")        //碰撞到金币体
        {
            // Coins add to CoinsPerLevel, which the result screen later shows or replaces.
            GameManager.gameManager.CoinsPerLevel += 1;
            // Any piece, head or not, collects coins.
            Destroy(collision.transform.gameObject);
        }
        else if (collision.transform.tag == "chujie")
        {
            if (gameObject.name != "tou")
            {
                Destroy(this.gameObject, 30);
                IsPlaced = true;
                gameObject.transform.parent = StackRoot.transform;      //修改父物体为完成判定父物体
                PlacedLocalPosition = gameObject.transform.localPosition;          //记录修改父物体后的坐标
                // This immediate Destroy removes the piece at the end of this frame, before the
                // 30-second one.
                Destroy(this.gameObject);
            }
            else
            {
                GameManager.gameManager.isjs = true;        //到达障碍物碰撞体 认定为结束
                GameManager.gameManager.LevelCleared = false;
            }
        }
        else if (collision.transform.tag == "dici")
        {
            if (gameObject.name != "tou")
            {
                IsPlaced = true;
                gameObject.transform.parent = StackRoot.transform;      //修改父物体为完成判定父物体
                PlacedLocalPosition = gameObject.transform.localPosition;          //记录修改父物体后的坐标
                Destroy(this.gameObject);
            }
            else
            {
                GameManager.gameManager.isjs = true;        //到达障碍物碰撞体 认定为结束
                GameManager.gameManager.LevelCleared = false;
            }
        }
        
    }
    
    public void ShowEndPanel()
    {
        GameManager.gameManager.RewardPanel.SetActive(true);
    }
    public void ShowSuccessPanel()
    {
        GameManager.gameManager.RewardPanel.SetActive(true);
    }
}
