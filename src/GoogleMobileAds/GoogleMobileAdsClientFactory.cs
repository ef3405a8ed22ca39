/*
 * Hands out ad clients for banners and interstitials; both static methods always build the Android
 * implementations, passing the given listener to the new client, so callers see only the common
 * interfaces.
 */
namespace GoogleMobileAds
{
    internal class GoogleMobileAdsClientFactory
    {
        public GoogleMobileAdsClientFactory() { }

        internal static GoogleMobileAds.Common.IGoogleMobileAdsBannerClient
                GetGoogleMobileAdsBannerClient(GoogleMobileAds.Common.IAdListener listener)
        {
            return new GoogleMobileAds.Android.AndroidBannerClient(listener);
        }

        internal static GoogleMobileAds.Common.IGoogleMobileAdsInterstitialClient
                GetGoogleMobileAdsInterstitialClient(GoogleMobileAds.Common.IAdListener listener)
        {
            return new GoogleMobileAds.Android.AndroidInterstitialClient(listener);
        }
    }
}
