/*
 * Lists native ad kinds; only the custom template kind exists, coded zero.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate=0
    }
}
