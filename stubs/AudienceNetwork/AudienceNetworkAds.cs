// Stand-in for the Facebook Audience Network Unity SDK's start-up call (AudienceNetwork): Initialize
// readies the SDK once for the app. It is printed; nothing else of that SDK is used.

using UnityEngine;

namespace AudienceNetwork
{
    public static class AudienceNetworkAds
    {
        public static void Initialize()
        {
            Debug.Log("[Ads] Audience Network initialized");
        }
    }
}
