namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Each platform supplies its own implementation, so the caller passes the Android or iOS ID.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the AdMob app with the specified app ID. Must be called
        /// prior to issuing ad requests. This requires the AdMob android app ID on 
        /// Android and the AdMob iOS app ID on iOS.
        /// </summary>
        /// <param name="appId">App ID.</param>
        void Initialize(string appId);
    }
}
