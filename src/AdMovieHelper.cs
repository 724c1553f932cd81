using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Rewarded video ads. The caller stores what the ad pays in PlayerMgr.AdsType (and, for a box,
/// the box in PlayerMgr.AdsObject) before PlayAd; the reward is given when the video has been
/// watched to the end.
/// </summary>
public class AdMovieHelper : UnitySingleTon<AdMovieHelper>
{
    // The store's ad unit ids are not part of the project; this is a placeholder.
    private const string RewardVideoUnitId = "placeholder-rewarded-video-unit-id";

    /// <summary>
    /// Minutes one watched ad takes off the opening time of a box that is counting down. Nothing in
    /// the game fixes the amount; 30 finishes the 10 and 30 minute boxes and takes half of the 60
    /// and a quarter of the 120 minute box.
    /// </summary>
    private const int DecreaseBoxOpenMinute = 30;

    private RewardBasedVideoAd m_RewardVideo;

    public void Initialize()
    {
        m_RewardVideo = RewardBasedVideoAd.Instance;
        m_RewardVideo.OnAdFailedToLoad += HandleAdFailedToLoad;
        m_RewardVideo.OnAdRewarded += HandleAdRewarded;
        m_RewardVideo.OnAdClosed += HandleAdClosed;

        RequestRewardVideo();
    }

    /// <summary>
    /// True while a video is loaded and can be played.
    /// </summary>
    public bool CheckAdMovie()
    {
        return m_RewardVideo.IsLoaded();
    }

    /// <summary>
    /// Plays the loaded video. Without one nothing is played and no reward is given; AdsType stays
    /// set until the next ad request replaces it.
    /// </summary>
    public void PlayAd()
    {
        if (m_RewardVideo.IsLoaded())
        {
            m_RewardVideo.Show();
        }
        else
        {
            Debug.Log("Reward video not loaded");
            RequestRewardVideo();
        }
    }

    private void RequestRewardVideo()
    {
        m_RewardVideo.LoadAd(new AdRequest.Builder().Build(), RewardVideoUnitId);
    }

    /// <summary>
    /// Pays what AdsType names. Each PlayerMgr reward sets AdsType back to None, so a later
    /// completion with nothing requested pays nothing.
    /// </summary>
    private void HandleAdRewarded(object sender, Reward args)
    {
        switch (SingleTon<PlayerMgr>.Instance.AdsType)
        {
            case AdsRewardType.X2Speed:
                // The ad speed is 1.5x (type 2); 2x (type 3) is the paid one.
                SingleTon<PlayerMgr>.Instance.RewardTime(2);
                break;
            case AdsRewardType.FreeGold:
                SingleTon<PlayerMgr>.Instance.RewardFreeGold();
                break;
            case AdsRewardType.FreeHonor:
                SingleTon<PlayerMgr>.Instance.RewardFreeHonor();
                break;
            case AdsRewardType.DecreaseBoxOpenTime:
                // BoxCell.Update counts down to EndTime, so it shows the shorter time and opens the
                // box once the time has passed.
                BoxCellData celldata = SingleTon<PlayerMgr>.Instance.AdsObject as BoxCellData;
                celldata.EndTime = celldata.EndTime.AddMinutes(-DecreaseBoxOpenMinute);
                SingleTon<PlayerMgr>.Instance.AdsObject = null;
                SingleTon<PlayerMgr>.Instance.AdsType = AdsRewardType.None;
                break;
        }
    }

    /// <summary>
    /// A video plays once per load, so the next one is requested as soon as it closes.
    /// </summary>
    private void HandleAdClosed(object sender, System.EventArgs args)
    {
        RequestRewardVideo();
    }

    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Reward video load failed : " + args.Message);
    }
}
