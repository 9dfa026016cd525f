// Stand-in for the ad service, which is not rebuilt here: no ad network is reached. One rewarded
// video is loaded at first; showing it plays at once and reports it watched. None is loaded after.
using UnityEngine;

public class Ads_Script : MonoBehaviour
{
    public static Ads_Script current;
    public static bool RestartAds;
    bool rewardedVideoLoaded = true;

    void Awake()
    {
        current = this;
    }

    public void ShowFullScreenAd()
    {
        Debug.Log("Ad: full-screen ad shown");
    }

    public bool canShowRewardedVideoAd()
    {
        return rewardedVideoLoaded;
    }

    public void ShowRewardedVideoAd()
    {
        rewardedVideoLoaded = false;
        Debug.Log("Ad: rewarded video watched");
        GoogleMobileAdsDemoScript.HandleVideoClosed(true);
    }
}

public static class GoogleMobileAdsDemoScript
{
    public static event System.Action<bool> VideoDone;

    /// <summary>
    /// Reports whether the rewarded video was watched to the end.
    /// </summary>
    public static void HandleVideoClosed(bool watched)
    {
        VideoDone?.Invoke(watched);
    }
}
