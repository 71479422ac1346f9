/*
 * Leapfrogs two background tiles along x: once the object named "mao" is 40 or more units past the
 * leading tile, the trailing tile jumps to 120.4 ahead of it, with y and z reset to 0.
 */
using UnityEngine;

public class BackgroundLooper : MonoBehaviour
{
    public GameObject FirstTile;
    public GameObject SecondTile;
    public GameObject Target;
    // Start is called before the first frame update
    void Start()
    {
        Target = GameObject.Find("mao");
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (FirstTile.transform.position.x > SecondTile.transform.position.x)
        {
            if (Target.transform.position.x - FirstTile.transform.position.x >= 40f)
            {
                // E.g. First at 0 and Second at -120.4: when Target reaches x 40, Second moves to
                // 120.4 and becomes the lead, so the next check compares against it.
                SecondTile.transform.position = new Vector3(FirstTile.transform.position.x + 120.4f, 0f, 0f);
            }
        }
        if (SecondTile.transform.position.x > FirstTile.transform.position.x)
        {
            if (Target.transform.position.x - SecondTile.transform.position.x >= 40f)
            {
                FirstTile.transform.position = new Vector3(SecondTile.transform.position.x + 120.4f, 0f, 0f);
            }
        }
    }
}
