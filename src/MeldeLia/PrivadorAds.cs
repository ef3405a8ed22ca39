/*
 * Keeps one lazily created instance that owns two ad clients, each given this object as its
 * listener: the interstitial client is created and begins loading as soon as the instance exists,
 * while the banner client waits until ShowBanner is first called.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Common;

namespace MeldeLia
{
    /// <summary>
    /// The game's ads: a banner from the start and an interstitial that is loaded ahead and shown
    /// when asked, then loaded again for the next time.
    /// </summary>
    public class PrivadorAds : IAdListener
    {
        private const string bannerAdUnitId = "YOUR_ADMOB_BANNER_ID";
        private const string interstitialAdUnitId = "YOUR_ADMOB_INTERSTITIAL_ID";

        private static PrivadorAds instance;

        private IGoogleMobileAdsBannerClient bannerClient;
        private IGoogleMobileAdsInterstitialClient interstitialClient;

        public static PrivadorAds GetInstance()
        {
            if (instance == null)
            {
                instance = new PrivadorAds();
            }
            return instance;
        }

        private PrivadorAds()
        {
            interstitialClient = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(this);
            interstitialClient.CreateInterstitialAd(interstitialAdUnitId);
            interstitialClient.LoadAd();
        }

        public void ShowBanner()
        {
            // Later calls skip creation and loading and only show the existing banner again.
            if (bannerClient == null)
            {
                bannerClient = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(this);
                bannerClient.CreateBannerView(bannerAdUnitId);
                bannerClient.LoadAd();
            }
            bannerClient.ShowBannerView();
        }

        public void ShowInterstitial()
        {
            if (interstitialClient.IsLoaded())
            {
                interstitialClient.ShowInterstitial();
            }
            // LoadAd runs whether or not an ad was shown, so a call that found nothing loaded
            // still asks for one for the next time.
            interstitialClient.LoadAd();
        }
    }
}
