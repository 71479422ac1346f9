using UnityEngine;

public class CameraFollow : MonoBehaviour      //镜头跟随角色
{
    public GameObject Target;
    public Vector3 pianyi;              //镜头偏移量
    private float gaodu;                //镜头自身高度
    void Start()
    {
        gaodu = transform.position.y;
    }

    private void FixedUpdate()
    {
        // Follows the target's x and z but keeps the camera's own starting y, then adds the offset.
        transform.position = new Vector3(Target.transform.position.x, gaodu, Target.transform.position.z)+pianyi;
    }
}
