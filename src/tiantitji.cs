using Tianti;
using UnityEngine;

public class tiantitji : MonoBehaviour
{
    // Start is called before the first frame update
    //需要挂载在游戏启动场景中
    private void Awake()
    {
        // Must run in Awake in the first scene, so that later AppLogger calls find the logger
        // already set up.
        AppLogger.init("YOUR_APP_KEY", "appChannel");

    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
