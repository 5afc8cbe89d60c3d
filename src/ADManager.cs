/*
 * Component built on SingletonMono whose Init runs the base initialization and then sets a
 * one-time flag, and whose CallRewardAD hands control straight back by invoking the supplied
 * callback within the same call.
 */
using System;
using UnityEngine;

public class ADManager : SingletonMono<ADManager>
{
    private const string AppID = "YOUR_APP_ID";
    private const string BannerADID = "YOUR_BANNER_AD_ID";
    private const string RewardADID = "YOUR_REWARD_AD_ID";
    private const string InterstitialADID = "YOUR_INTERSTITIAL_AD_ID";

    public static bool InterstitialADLoaded
    {
        get;
        private set;
    }

    private bool IsInit;

    private static bool rewardADLoaded;
    public static bool RewardADLoaded
    {
        get
        {
            return true;
        }
        private set
        {
            rewardADLoaded = value;
        }
    }

    public override void Init()
    {
        base.Init();
        // IsInit stays true after the first call, so later calls still run base.Init() but skip
        // anything placed after this check.
        if (IsInit)
        {
            return;
        }
        IsInit = true;
    }

    public void Start()
    {

    }

    public void InitADS()
    {

    }

    public void ReloadRewardAd()
    {

    }

    public void ReloadInterstitialAD()
    {

    }

    public void CallInterstitialAD()
    {

    }

    public void CallRewardAD(Action callback)
    {
        // The callback runs synchronously before this method returns, and a null callback throws
        // NullReferenceException.
        callback.Invoke();
    }

    private void ReloadRewardAD()
    {

    }
}
