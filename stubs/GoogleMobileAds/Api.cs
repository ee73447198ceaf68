// Stand-in for the types of the Google Mobile Ads plugin (GoogleMobileAds.Api) that src/ names
// and src/GoogleMobileAds does not hold. No ad service: loading and showing are logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        /// <summary>
        /// An interstitial shows once; then it is no longer loaded.
        /// </summary>
        public void Show()
        {
            Debug.Log("Ad: interstitial " + adUnitId + " shown");
            loaded = false;
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request) => Debug.Log("Ad: banner " + adUnitId + " shown at " + position);

        public void Hide() => Debug.Log("Ad: banner " + adUnitId + " hidden");

        public void Destroy() => Debug.Log("Ad: banner " + adUnitId + " destroyed");
    }
}
