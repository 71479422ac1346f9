/*
 * Scales a UI element once, in Start, against a 1080 by 2280 reference. The larger of the two
 * reference-to-screen ratios is used for both axes: a 720 by 1280 screen gives 1.5 and about 1.78,
 * so scale and anchored position are divided by 1.78.
 */
using UnityEngine;

public class ScreenUiAdapter : MonoBehaviour 
{
    //用于适配手机屏幕，让UI自适应屏幕


    private void Start()
    {
        ScreenUISelfAdptation(gameObject.transform);

    }

    //屏幕UI适配函数(UI要自适应位置)
    public void ScreenUISelfAdptation(Transform scaleUI)
    {
        float dpx = 1080 * 1.0f / Screen.width;
        float dpy = 2280 * 1.0f / Screen.height;

        if (dpx > dpy)
        {
            dpy = dpx;
        }
        else
        {
            dpx = dpy;
        }

        float fixPosX=scaleUI.GetComponent<RectTransform>().anchoredPosition.x/dpx;
        float fixPosY=scaleUI.GetComponent<RectTransform>().anchoredPosition.y/dpy;

        scaleUI.localScale = new Vector3(gameObject.transform.localScale.x / dpx, gameObject.transform.localScale.y / dpy,1);
        scaleUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(fixPosX, fixPosY);
    }




}
