/*
 * Event arguments that carry a text message explaining an ad load failure.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs() { }

        public string Message
        {
            get;
            set;
        }
    }
}
