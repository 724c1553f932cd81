// Stand-in for the Google Mobile Ads Unity plug-in's RewardBasedVideoAd (GoogleMobileAds.Api): the one
// rewarded-video object of the app (Instance), loaded for an ad unit and shown once per load. LoadAd
// loads at once; Show plays the video to its end at once: it raises OnAdRewarded, then OnAdClosed,
// both before Show returns. A load never fails (OnAdFailedToLoad is never raised).

using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd s_Instance;

        private string m_AdUnitId;
        private bool m_Loaded;

        // A load never fails here, so this is never raised.
#pragma warning disable 67
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 67
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new RewardBasedVideoAd();
                return s_Instance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_AdUnitId = adUnitId;
            m_Loaded = true;
            Debug.Log("[Ads] rewarded video " + m_AdUnitId + " loaded");
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
                return;

            // A loaded video plays once; the next one needs a new LoadAd.
            m_Loaded = false;
            Debug.Log("[Ads] rewarded video " + m_AdUnitId + " played to the end");
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward());
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
