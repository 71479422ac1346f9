/*
 * Moves an obstacle toward TargetPosition by speed units per frame. Without ShouldReturn it waits
 * until the player "mao" is within jcjl on x, then travels once and stays there. With ShouldReturn
 * it ignores the player and shuttles between StartPosition and TargetPosition.
 */
using UnityEngine;

public class PatrolMover : MonoBehaviour
{
    //沿固定轨迹移动
    public bool ShouldReturn;

    public GameObject wj;
    public float jcjl = 7f;
    public bool IsTriggered=false;
    public float speed = 0.1f;

    public Vector3 StartPosition;
    public Vector3 TargetPosition;
    void Start()
    {
        wj = GameObject.Find("mao");
        if (wj == null)
        {
            Debug.Log("未找到玩家");
        }
    }

    void Update()
    {
        if (ShouldReturn==false)
        {
            if (Mathf.Abs(gameObject.transform.position.x - wj.transform.position.x) <= jcjl)
            {
                IsTriggered = true;
            }
            if (IsTriggered)
            {

                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, TargetPosition, speed);
            }
        }
        else
        {
            // In return mode IsTriggered means heading back. MoveTowards lands exactly on the end
            // point, so the equality checks do flip it.
            if (IsTriggered==false)
            {
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, TargetPosition, speed);
                if (gameObject.transform.position == TargetPosition)
                {
                    IsTriggered=true;
                }
            }
            else
            {
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, StartPosition, speed);
                if(gameObject.transform.position == StartPosition)
                {
                    IsTriggered=false;
                }
            }
        }
       
    }
}
