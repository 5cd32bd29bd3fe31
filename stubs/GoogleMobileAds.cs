// Stand-in for Google Mobile Ads (old rewarded video API): ads load as soon as they are requested; a shown ad prints a line and finishes at once; no network.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        private readonly string m_adUnitId;
        private bool m_loaded;
        private bool m_destroyed;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            m_adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_loaded = !m_destroyed && request != null && !string.IsNullOrEmpty(m_adUnitId);
        }

        public bool IsLoaded()
        {
            return m_loaded;
        }

        /// <summary>
        /// The real interstitial stays on screen until the user dismisses it. Here Show only logs a
        /// line and raises OnAdClosed at once.
        /// </summary>
        public void Show()
        {
            if (!m_loaded)
            {
                return;
            }
            m_loaded = false;
            Debug.Log("AdMob: interstitial ad shown");
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            m_destroyed = true;
            m_loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        // Test hooks.
        public static bool LoadFails;
        public static double RewardAmount = 100;

        private static RewardBasedVideoAd s_instance;

        private bool m_loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new RewardBasedVideoAd();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Here loading finishes at once, and OnAdLoaded is raised before LoadAd returns. The real
        /// SDK loads over the network and raises its events later, and it reports failures; this
        /// stub only leaves the ad unloaded.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_loaded = !LoadFails && request != null && !string.IsNullOrEmpty(adUnitId);
            if (m_loaded && OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return m_loaded;
        }

        public void Show()
        {
            if (!m_loaded)
            {
                return;
            }
            m_loaded = false;
            Debug.Log("AdMob: rewarded ad shown");
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward { Amount = RewardAmount });
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        // Hooks back to defaults; the next Instance is a fresh ad with no handlers and nothing loaded.
        public static void Reset()
        {
            LoadFails = false;
            RewardAmount = 100;
            s_instance = null;
        }
    }
}
