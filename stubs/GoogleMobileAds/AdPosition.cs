// Stand-in for the Google Mobile Ads Unity plug-in's AdPosition (GoogleMobileAds.Api): where a banner
// sits on the screen. Only the position the game's banner uses.

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Center
    }
}
