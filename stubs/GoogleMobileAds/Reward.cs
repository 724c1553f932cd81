// Stand-in for the Google Mobile Ads Unity plug-in's Reward (GoogleMobileAds.Api): the event data of
// RewardBasedVideoAd.OnAdRewarded, the reward type and amount set for the ad unit.

using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }
}
