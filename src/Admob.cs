using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The middle banner ad. It is shown only with the quit popup and hidden when that popup closes
/// or the back key closes a UI.
/// </summary>
public class Admob : UnitySingleTon<Admob>
{
    // The store's ad unit ids are not part of the project; this is a placeholder.
    private const string MiddleBannerUnitId = "placeholder-banner-unit-id";

    private BannerView m_MiddleBanner;
    private bool m_IsShowMiddle;

    public void Initialize()
    {
        m_IsShowMiddle = false;

        m_MiddleBanner = new BannerView(MiddleBannerUnitId, AdSize.MediumRectangle, AdPosition.Center);
        m_MiddleBanner.OnAdLoaded += HandleAdLoaded;
        m_MiddleBanner.OnAdFailedToLoad += HandleAdFailedToLoad;
        m_MiddleBanner.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowMiddle()
    {
        m_IsShowMiddle = true;
        m_MiddleBanner.Show();
    }

    public void HideMiddle()
    {
        m_IsShowMiddle = false;
        m_MiddleBanner.Hide();
    }

    /// <summary>
    /// A loaded banner shows itself, so it is hidden again unless the quit popup is open.
    /// </summary>
    private void HandleAdLoaded(object sender, System.EventArgs args)
    {
        if (!m_IsShowMiddle)
        {
            m_MiddleBanner.Hide();
        }
    }

    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Admob banner load failed : " + args.Message);
    }
}
