/*
 * Each frame, sets the slider to the straight-line distance from start to player divided by the
 * distance from start to end. At 0.98 or more it snaps to 1, so 98 of 100 units already shows
 * full.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressTracker : MonoBehaviour      //起始点距离
{
     public GameObject wanjia;
     public GameObject qidian;
     public GameObject zhondian;

    public float StartToEndDistance;           //起始点到终点距离
    public float PlayerToStartDistance;           //玩家到起始点距离

    public Slider ProgressSlider;
    void Start()
    {

    }

    void Update()
    {
        StartToEndDistance = (qidian.transform.position - zhondian.transform.position).magnitude;    
        PlayerToStartDistance = (wanjia.transform.position - qidian.transform.position).magnitude;

        ProgressSlider.value = PlayerToStartDistance / StartToEndDistance;
        if (ProgressSlider.value>= 0.98f)
        {
            ProgressSlider.value = 1;
        }
    }
}
