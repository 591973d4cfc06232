using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Mirrors IBannerClient method for method. Create the view with one of the two overloads, then
    /// load, show, hide or destroy it. LoadAd returns nothing, so results come only through
    /// OnAdLoaded and OnAdFailedToLoad.
    /// </summary>
    public interface INativeExpressAdClient
    {
        // Creates a banner view with a pre-defined ad size and position.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a banner view with a pre-defined ad size and with the top-left
        // corner placed at (x, y) on the screen.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the NativeExpressAdView view on the screen.
        void ShowNativeExpressAdView();

        // Hides the NativeExpressAdView view from the screen.
        void HideNativeExpressAdView();

        // Destroys the banner view.
        void DestroyNativeExpressAdView();

        // Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when an ad is clicked.
        event EventHandler<EventArgs> OnAdOpening;

        // Called when the user returned from the app after an ad click.
        event EventHandler<EventArgs> OnAdClosed;

        // Called when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;
    }
}
