using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // INativeExpressAdClient defines the required events and methods to make a native ad object.
    public interface INativeExpressAdClient
    {
        // Raised when an ad is finished loading.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when the ad is opened.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when the ad closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when ad is leaving application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a native ad view using predefined sizes at the specified position.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a native ad view using predefined sizes at the specified x and y
        // coordinates.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Loads a new ad into the native ad view.
        void LoadAd(AdRequest request);

        // Shows the ad.
        void ShowNativeExpressAdView();

        // Hides the ad.
        void HideNativeExpressAdView();

        // Destroys the ad.
        void DestroyNativeExpressAdView();
    }
}
