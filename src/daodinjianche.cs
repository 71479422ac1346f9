/*
 * A sensor kept one unit above the head each physics step. It counts overlapping colliders other
 * than the head, the "st", "jinbi" and "dici" tags and objects named "xd", and sets GameManager.dd
 * while any remain. yidon reads dd to stop adding pieces.
 */
using UnityEngine;

public class daodinjianche : MonoBehaviour     //到底检测
{
    public GameObject tou;
    public int OverlapCount;
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        gameObject.transform.position = tou.transform.position + new Vector3(0,1);
        gameObject.transform.localEulerAngles = new Vector3(0,0,0);
        if (OverlapCount<=0)
        {
            GameManager.gameManager.dd = false;
        }
        else {
            GameManager.gameManager.dd = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.transform.name != "tou" && collision.transform.tag != "st" && collision.transform.tag != "jinbi"
            && collision.name != "xd" && collision.tag!="dici")
        {
            OverlapCount++;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        
    }
    private void OnTriggerExit2D(Collider2D collision) 
    {
        // This must use the same filter as OnTriggerEnter2D, so each counted enter has a matching
        // exit.
        if (collision.transform.name != "tou" && collision.transform.tag != "st" && collision.transform.tag != "jinbi"
             && collision.name != "xd" && collision.tag!="dici")
        {
            OverlapCount--;
        }
    }
}
