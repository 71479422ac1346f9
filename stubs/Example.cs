// Stand-in for the ad SDK's script on "Main Camera", not the SDK: no ad is fetched or drawn. Load...
// makes that ad loaded (its field not null); Show... records that a loaded ad was shown.
using System.Collections.Generic;
using UnityEngine;

public class Example : MonoBehaviour
{
    public object mBannerAd;
    public object rewardAd;
    public object mIntersititialAd;
    public readonly List<object> shown = new List<object>();

    public void LoadNativeNannerAd() => mBannerAd = "banner";
    public void LoadRewardAd() => rewardAd = "reward";
    public void LoadNativeIntersititialAd() => mIntersititialAd = "interstitial";
    public void ShowNativeNannerAd() => Show(mBannerAd);
    public void ShowRewardAd() => Show(rewardAd);
    public void ShowNativeIntersititialAd() => Show(mIntersititialAd);

    void Show(object ad)
    {
        if (ad != null) shown.Add(ad);
    }
}
