// Stand-in for the Google Mobile Ads Unity plug-in's AdRequest (GoogleMobileAds.Api): the request an
// ad is loaded with, made through its Builder. It carries nothing here; every ad loads at once.

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
