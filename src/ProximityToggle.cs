/*
 * Once the player is within jcjl on x, sets this object's active state to xs. After it is
 * deactivated its Update stops, so hiding is permanent.
 */
using UnityEngine;

public class ProximityToggle : MonoBehaviour       //提示显示
{
    public GameObject wj;
    public float jcjl = 5f;
    public bool xs = true;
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
        if ( Mathf.Abs(gameObject.transform.position.x - wj.transform.position.x) <= jcjl)
        {
            gameObject.SetActive(xs);
        }
    }
}
