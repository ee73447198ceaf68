using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // IAdLoaderClient defines the required events and methods to make an adloader
    // object.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        /// <summary>
        /// LoadAd returns nothing. Its result arrives through these two events.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
