// Stand-in for the Google Mobile Ads plugin types (GoogleMobileAds.Api), an ad service: empty types so
// that the ad client interfaces compile. Nothing in the game calls them; no ads are shown.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdSize { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
