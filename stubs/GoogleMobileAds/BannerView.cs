// Stand-in for the Google Mobile Ads Unity plug-in's BannerView (GoogleMobileAds.Api): a banner ad of
// one unit, size and position. LoadAd loads at once and shows the banner, as a loaded banner appears
// on its own, then raises OnAdLoaded; Show and Hide switch it and are printed. There is no screen, so
// nothing is drawn, and a load never fails (OnAdFailedToLoad is never raised).

using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private string m_AdUnitId;
        private AdSize m_AdSize;
        private AdPosition m_Position;

        public event EventHandler<EventArgs> OnAdLoaded;
        // A load never fails here, so this is never raised.
#pragma warning disable 67
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 67

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_AdUnitId = adUnitId;
            m_AdSize = adSize;
            m_Position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[Ads] banner " + m_AdUnitId + " (" + m_AdSize + ", " + m_Position + ") loaded and shown");
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            Debug.Log("[Ads] banner " + m_AdUnitId + " shown");
        }

        public void Hide()
        {
            Debug.Log("[Ads] banner " + m_AdUnitId + " hidden");
        }
    }
}
