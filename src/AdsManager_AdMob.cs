/*
 * Keeps one persistent AdMob manager that loads a rewarded video and an interstitial at startup,
 * adds each reward to the saved coin balance and refreshes the store display. Awake must run
 * before any show or check call, because it creates both ad objects. The rewarded video is
 * reloaded when it closes, and the interstitial is replaced right after it is shown.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

// AdMob: the rewarded video that pays coins in the store, and the interstitial after good runs.

public class AdsManager_AdMob : MonoBehaviour
{
    public static AdsManager_AdMob instance = null;

    public string m_appId = "ADMOB_APP_ID";
    public string m_rewardAdUnitId = "ADMOB_REWARD_AD_UNIT_ID";
    public string m_interstitialAdUnitId = "ADMOB_INTERSTITIAL_AD_UNIT_ID";

    private RewardBasedVideoAd m_rewardBasedVideo;
    private InterstitialAd m_interstitial;

    private void Awake()
    {
        // A second copy, such as one placed in a reloaded scene, destroys itself before touching
        // the SDK, so the static instance keeps pointing at the first manager.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        // Keeps this manager, and with it the ad event handlers, alive across scene loads.
        DontDestroyOnLoad(this);

        MobileAds.Initialize(m_appId);

        // RewardBasedVideoAd.Instance is shared by the whole app, so only the surviving manager
        // subscribes, and only once.
        m_rewardBasedVideo = RewardBasedVideoAd.Instance;
        m_rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        m_rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        RequestRewardBasedVideo();
        RequestInterstitial();
    }

    #region Rewarded video
    public void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        m_rewardBasedVideo.LoadAd(request, m_rewardAdUnitId);
    }

    /// <summary>
    /// Only reports whether a video is ready, so callers can decide whether to offer the button; it
    /// neither loads nor shows an ad.
    /// </summary>
    public bool RewaradLoadedCheck()
    {
        return m_rewardBasedVideo.IsLoaded();
    }

    public void ShowRewardAd()
    {
        if (m_rewardBasedVideo.IsLoaded().Equals(true))
        {
            m_rewardBasedVideo.Show();
        }
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The amount is a double and is truncated by the cast, so a reward of 2.9 credits 2 coins.
        double amount = args.Amount;
        SaveManager.instance.m_playerGameData.HaveMoney += (int)amount;
        SaveManager.instance.saveData();
        UIManager.instance.storeMgrMoney_update();
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }
    #endregion

    #region Interstitial
    // An interstitial object shows once, so each request builds a new one.
    private void RequestInterstitial()
    {
        if (m_interstitial != null)
        {
            m_interstitial.Destroy();
        }
        m_interstitial = new InterstitialAd(m_interstitialAdUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        m_interstitial.LoadAd(request);
    }

    public void ShowInterstitialAd()
    {
        if (m_interstitial.IsLoaded().Equals(true))
        {
            m_interstitial.Show();
            // A new interstitial starts loading as soon as this one is shown; if none was loaded,
            // nothing is shown and no new request is made.
            RequestInterstitial();
        }
    }
    #endregion
}
