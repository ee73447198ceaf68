using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // IInterstitialClient defines the required events and methods to make an
    // interstitial object.
    public interface IInterstitialClient
    {
        // Raised when an ad is loaded into the interstitial.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad fails to load into the interstitial.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad opens an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when the ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad leads the user out of the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Use this method to create an interstitial ad with an AdUnitID.
        void CreateInterstitialAd(string adUnitId);

        // Use this method to request an interstitial ad.
        void LoadAd(AdRequest request);

        // Check if interstitial ad has loaded.
        bool IsLoaded();

        // Use this method to display an intersitial ad.
        void ShowInterstitial();

        // Destroys the interstitial ad.
        void DestroyInterstitial();
    }
}
