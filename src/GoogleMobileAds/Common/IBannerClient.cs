using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform side of a banner. The view's place comes either from an AdPosition or from x and y,
    /// through one of the two Create overloads. LoadAd returns nothing, so success or failure is
    /// known only through OnAdLoaded and OnAdFailedToLoad.
    /// </summary>
    public interface IBannerClient
    {
        // Creates a banner view with a pre-defined ad size and position.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a banner view with a pre-defined ad size and with the top-left
        // corner placed at (x, y) on the screen.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the banner view on the screen.
        void ShowBannerView();

        // Hides the banner view from the screen.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();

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
