// Stand-in for the Google Mobile Ads Unity plug-in's InterstitialAd (GoogleMobileAds.Api): a
// full-screen ad of one unit, loaded once and shown once. LoadAd loads at once; Show prints the ad,
// which the player closes at once: OnAdClosed is raised before Show returns. A load never fails
// (OnAdFailedToLoad is never raised).

using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private string m_AdUnitId;
        private bool m_Loaded;

        // A load never fails here, so this is never raised.
#pragma warning disable 67
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 67
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_Loaded = true;
            Debug.Log("[Ads] interstitial " + m_AdUnitId + " loaded");
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
                return;

            // An interstitial is shown only once.
            m_Loaded = false;
            Debug.Log("[Ads] interstitial " + m_AdUnitId + " shown and closed");
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            m_Loaded = false;
        }
    }
}
