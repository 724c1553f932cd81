using UnityEngine;
using AudienceNetwork;

/// <summary>
/// Starts the Facebook ad SDK once, when the game scene starts.
/// </summary>
public class AdFaceBook : UnitySingleTon<AdFaceBook>
{
    public void Initialize()
    {
        AudienceNetworkAds.Initialize();
    }
}
