/*
 * Endless-mode obstacle spawner that rides 20 units ahead of the player. Each time a step counter
 * passes a random cooldown, it picks a random obstacle prefab, parents it under "pzt", sets its
 * height by prefab index and sometimes turns on its PatrolMover. Every spawn also queues a +2
 * score bump four seconds later. While GameManager's isjs flag is set, spawning stops and the
 * score is copied to CoinsPerLevel for the result screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemySpawner : MonoBehaviour       //无尽模式
{
    public GameObject wj;       //读取玩家
    public float SpawnCooldown;
    public float SpawnTimer;        //生成计时
    public GameObject [] EnemyPrefabs;

    /// <summary>
    /// Endless score; only dfyc changes it, adding 2 per spawned obstacle.
    /// </summary>
    public int defen;
    public Text ScoreText;
    void Start()
    {
         wj = GameObject.Find("mao");
        if (wj == null)
        {
            Debug.Log("未找到玩家");
        }
        GameObject.Find("qsd").SetActive(false);      //隐藏路线
        GameObject.Find("Canvas").transform.Find("jdt").gameObject.SetActive(false); //隐藏进度条
    }

    /// <summary>
    /// Waits four seconds of scaled game time, then adds 2 and refreshes ScoreText. One instance
    /// starts per spawn, so several can be pending at once. While timeScale is 0 the wait does not
    /// finish.
    /// </summary>
    System.Collections.IEnumerator dfyc()
    {
        yield return new WaitForSeconds(4f);
        defen += 2;
        ScoreText.text = defen.ToString();
        
    }

    private void FixedUpdate()
    {
        // While the game is over, the score is copied into CoinsPerLevel every physics step so the result
        // screen shows it.
        if (GameManager.gameManager.isjs)
        {
            GameManager.gameManager.CoinsPerLevel = defen;      //游戏结束后无尽模式的分数
        }
        // Vector3(20,0) has z 0, so the spawner copies the player's y and z and sits 20 units
        // ahead in x.
        transform.position = wj.transform.position+new Vector3(20,0);       //随角色移动

        // The timer counts physics steps, not seconds: it adds 0.1 per step, so a cooldown of 5
        // takes about 50 steps.
        SpawnTimer += 0.1f;
        if (SpawnTimer >= SpawnCooldown && !GameManager.gameManager.isjs)
        {
            SpawnTimer=0;
            // The int overload excludes the max, so the next cooldown is a whole number from 5 to
            // 9, i.e. about 50 to 90 steps.
            SpawnCooldown=Random.Range(5,10);
            StartCoroutine(dfyc());
            // Index runs from 0 to Length-1; only indices 0 to 5 have a case below, so any further
            // prefab keeps y 0 and never patrols.
            var sl = Random.Range(0,EnemyPrefabs.Length);
            // Spawned at the spawner's x with y 0 and z 0, keeping the prefab's own rotation; the
            // switch below then replaces y.
            GameObject zakey = Instantiate(EnemyPrefabs[sl], new Vector3(gameObject.transform.position.x, 0), EnemyPrefabs[sl].transform.rotation).gameObject;
            zakey.transform.parent = GameObject.Find("pzt").transform;          //生成障碍物
            // Removed 30 seconds after spawning, whether or not the player has passed it.
            Destroy(zakey.gameObject, 30);
            bool xhui = false;
            // One spawn in four patrols; of those, one in four also returns, so one in sixteen
            // overall moves back and forth.
            if (Random.Range(0,4)==0)
            {
                xhui= true;

            }
            // The cases differ mainly in height range: Random.Range(-3,6) gives a whole y from -3
            // to 5, case 3 goes up to 4 and case 4 up to 3.
            switch (sl)
            {
                case 0:
                    zakey.transform.position = new Vector2(zakey.transform.position.x,Random.Range(-3,6));     //修改障碍物y坐标
                    if (xhui == true)
                    {
                        if (Random.Range(0,4)==0)
                        {
                            zakey.GetComponent<PatrolMover>().ShouldReturn = true;         //修改是否往返移动
                        }
                        // StartPosition is taken after y is set, because a returning PatrolMover
                        // travels back to it.
                        zakey.GetComponent<PatrolMover>().StartPosition = zakey.transform.position;      //起始位置
                        // Target x shifts by a whole -2 to 2 from the spawn x and y is redrawn in
                        // the same range, so a shift of 0 gives a purely vertical patrol.
                        zakey.GetComponent<PatrolMover>().TargetPosition = new Vector3(zakey.transform.position.x+Random.Range(-2,3),Random.Range(-3,6));      //目标位置
                        zakey.GetComponent<PatrolMover>().enabled = true;      //生成有往返移动的障碍物
                    }
                    break;
                case 1:
                    zakey.transform.position = new Vector2(zakey.transform.position.x, Random.Range(-3, 6));     //修改障碍物y坐标
                    if (xhui == true)
                    {
                        if (Random.Range(0, 4) == 0)
                        {
                            zakey.GetComponent<PatrolMover>().ShouldReturn = true;
                        }
                        zakey.GetComponent<PatrolMover>().StartPosition = zakey.transform.position;      //起始位置
                        zakey.GetComponent<PatrolMover>().TargetPosition = new Vector3(zakey.transform.position.x + Random.Range(-2, 3), Random.Range(-3, 6));
                        zakey.GetComponent<PatrolMover>().enabled = true;
                    }
                    break;
                case 2:
                    zakey.transform.position = new Vector2(zakey.transform.position.x, Random.Range(-3, 6));     //修改障碍物y坐标
                    if (xhui == true)
                    {
                        if (Random.Range(0, 4) == 0)
                        {
                            zakey.GetComponent<PatrolMover>().ShouldReturn = true;         //修改是否往返移动
                        }
                        zakey.GetComponent<PatrolMover>().StartPosition = zakey.transform.position;      //起始位置
                        zakey.GetComponent<PatrolMover>().TargetPosition = new Vector3(zakey.transform.position.x + Random.Range(-2, 3), Random.Range(-3, 6));      //目标位置
                        zakey.GetComponent<PatrolMover>().enabled = true;      //生成有往返移动的障碍物
                    }
                    break;
                case 3:
                    zakey.transform.position = new Vector2(zakey.transform.position.x, Random.Range(-3, 5));     //修改障碍物y坐标
                    if (xhui == true)
                    {
                        if (Random.Range(0, 4) == 0)
                        {
                            zakey.GetComponent<PatrolMover>().ShouldReturn = true;         //修改是否往返移动
                        }
                        zakey.GetComponent<PatrolMover>().StartPosition = zakey.transform.position;      //起始位置
                        zakey.GetComponent<PatrolMover>().TargetPosition = new Vector3(zakey.transform.position.x + Random.Range(-2, 3), Random.Range(-3, 5));      //目标位置
                        zakey.GetComponent<PatrolMover>().enabled = true;      //生成有往返移动的障碍物
                    }
                    break;

                case 4:
                    zakey.transform.position = new Vector2(zakey.transform.position.x, Random.Range(-3, 4));     //修改障碍物y坐标
                    if (xhui == true)
                    {
                        if (Random.Range(0, 4) == 0)
                        {
                            zakey.GetComponent<PatrolMover>().ShouldReturn = true;         //修改是否往返移动
                        }
                        zakey.GetComponent<PatrolMover>().StartPosition = zakey.transform.position;      //起始位置
                        zakey.GetComponent<PatrolMover>().TargetPosition = new Vector3(zakey.transform.position.x + Random.Range(-2, 3), Random.Range(-3, 4));      //目标位置
                        zakey.GetComponent<PatrolMover>().enabled = true;      //生成有往返移动的障碍物
                    }
                    break;
                case 5:
                    // Case 5 is placed either at the bottom, y -3, upright, or at the top, y 6,
                    // turned 180 degrees about z, with equal chance.
                    if (Random.Range(0, 2) == 0)
                    {
                        zakey.transform.position = new Vector2(zakey.transform.position.x, -3);        //修改障碍物y坐标
                    }
                    else
                    {
                        zakey.transform.position = new Vector2(zakey.transform.position.x, 6);
                        zakey.transform.localEulerAngles = new Vector3(0, 0, 180);
                    }
                    if (xhui == true)
                    {
                        if (Random.Range(0, 4) == 0)
                        {
                            zakey.GetComponent<PatrolMover>().ShouldReturn = true;
                        }
                        zakey.GetComponent<PatrolMover>().StartPosition = zakey.transform.position;      //起始位置
                        // Its patrol target y spans -3 to 6, covering both placements.
                        zakey.GetComponent<PatrolMover>().TargetPosition = new Vector3(zakey.transform.position.x + Random.Range(-2, 3), Random.Range(-3, 7));
                        zakey.GetComponent<PatrolMover>().enabled = true;      //生成有往返移动的障碍物
                    }
                    break;
            }


        }
    }
  
}
