namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad types encapsulate platform specific native ads,
    /// and contain all the ad data needed for rendering formatted
    /// native ads including text, images, videos, icons and some 
    /// supplemental information.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template ads are ads defined by an Ad Network and
        /// unique to that network.  These templates are authored in
        /// the AdMob dashboard, and are available for rendering in-game
        /// on Android and iOS.
        /// </summary>
        CustomTemplate = 0
    }
}
