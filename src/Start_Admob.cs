using System;
using UnityEngine;

/// <summary>
/// Ads service; one instance lives across scenes. No ad network here: an ad loads at once, shows and closes at once,
/// and a rewarded ad is watched to the end. Each ad shown is printed.
/// </summary>
public class Start_Admob : MonoBehaviour
{
    public static Start_Admob Instance;

    // Interstitials shown this run; every fifth one offers the No-Ads discount (BuyNoAdsController).
    public static int NumOfIntersShowed;

    // Least real time between two interstitials, in seconds.
    public float InterDelay = 10f;

    private bool _disabled;
    private float _lastInterTime = float.MinValue;

    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        _disabled = PlayerPrefs.GetInt("AdmobDisabled") == 1;
    }

    public void Show_Small_Banner()
    {
        if (!_disabled)
            Debug.Log("[Ads] small banner shown");
    }

    public void Hide_Small_Baner()
    {
        Debug.Log("[Ads] small banner hidden");
    }

    public void ShowInter_time()
    {
        if (_disabled || Time.realtimeSinceStartup - _lastInterTime < InterDelay)
            return;
        _lastInterTime = Time.realtimeSinceStartup;
        NumOfIntersShowed++;
        Debug.Log("[Ads] interstitial " + NumOfIntersShowed + " shown and closed");
    }

    public bool RewardVideoIsLoaded()
    {
        return true;
    }

    public void ShowRewardVideo()
    {
        Debug.Log("[Ads] rewarded video shown, watched and closed");
        Managers.Interstitial.SetRewardedVideoStart();
        Managers.Interstitial.SetRewardedVideoRewarded();
        Managers.Interstitial.SetRewardedVideoClosed();
    }

    public static void ShowRewardedVideoWithCallback(MonoBehaviour caller, Action<bool> onDone)
    {
        Instance.ShowRewardVideo();
        onDone(true);
    }

    public void DisableAdmob()
    {
        _disabled = true;
        Hide_Small_Baner();
    }
}
