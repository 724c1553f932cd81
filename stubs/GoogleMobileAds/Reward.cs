// Stand-in for the Google Mobile Ads Unity plug-in's Reward (GoogleMobileAds.Api): the event data of
// RewardBasedVideoAd.OnAdRewarded. The game reads nothing of it, so it carries nothing here.

using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }
}
