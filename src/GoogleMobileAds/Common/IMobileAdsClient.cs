namespace GoogleMobileAds.Common
{
    // IMobileAdsClient defines the methods that must be implemented to provide
    // platform specific initialization logic.
    public interface IMobileAdsClient
    {
        // Initializes the mobile ads client.
        void Initialize(string appId);
    }
}
