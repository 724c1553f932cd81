using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Full-screen interstitial ads. One ad is kept loaded; after it has been shown and closed the
/// next one is requested.
/// </summary>
public class AdInterstitialHelper : UnitySingleTon<AdInterstitialHelper>
{
    // The store's ad unit ids are not part of the project; this is a placeholder.
    private const string InterstitialUnitId = "placeholder-interstitial-unit-id";

    private InterstitialAd m_Interstitial;

    public void Initialize()
    {
        RequestInterstitial();
    }

    /// <summary>
    /// Shows the loaded ad. When none is loaded nothing is shown, and the caller goes on either way.
    /// </summary>
    public void ShowInterstitial()
    {
        if (m_Interstitial.IsLoaded())
        {
            m_Interstitial.Show();
        }
    }

    private void RequestInterstitial()
    {
        m_Interstitial = new InterstitialAd(InterstitialUnitId);
        m_Interstitial.OnAdFailedToLoad += HandleAdFailedToLoad;
        m_Interstitial.OnAdClosed += HandleAdClosed;
        m_Interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// An interstitial shows only once, so the closed one is dropped and a new one loaded.
    /// </summary>
    private void HandleAdClosed(object sender, System.EventArgs args)
    {
        m_Interstitial.Destroy();
        RequestInterstitial();
    }

    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Interstitial load failed : " + args.Message);
    }
}
