/*
 * Squashes Y scale from 1.2 to 0.8 and back every 0.8 seconds.
 */
using UnityEngine;

public class pptanli : MonoBehaviour            //Y轴抖动效果
{
    void Start()
    {

    }

    void Update()
    {
        gameObject.transform.localScale = new Vector3(1, 1.2f - Mathf.PingPong(Time.time, 0.4f), 1);     //Y轴抖动效果
    }
}
