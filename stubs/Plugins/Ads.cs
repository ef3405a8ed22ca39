// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Common, GoogleMobileAds.Android): ads are a
// service that is not rebuilt. A client logs that a banner or interstitial was loaded and shown.
using UnityEngine;

namespace GoogleMobileAds.Common
{
	public interface IAdListener { }

	public interface IGoogleMobileAdsBannerClient
	{
		void CreateBannerView(string adUnitId);
		void LoadAd();
		void ShowBannerView();
	}

	public interface IGoogleMobileAdsInterstitialClient
	{
		void CreateInterstitialAd(string adUnitId);
		void LoadAd();
		bool IsLoaded();
		void ShowInterstitial();
	}
}

namespace GoogleMobileAds.Android
{
	using GoogleMobileAds.Common;

	public class AndroidBannerClient : IGoogleMobileAdsBannerClient
	{
		string unit;
		public AndroidBannerClient(IAdListener listener) { }
		public void CreateBannerView(string adUnitId) { unit = adUnitId; }
		public void LoadAd() { Debug.Log("Ads: banner loaded " + unit); }
		public void ShowBannerView() { Debug.Log("Ads: banner shown " + unit); }
	}

	public class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		string unit;
		bool loaded;
		public AndroidInterstitialClient(IAdListener listener) { }
		public void CreateInterstitialAd(string adUnitId) { unit = adUnitId; }
		public void LoadAd() { loaded = true; Debug.Log("Ads: interstitial loaded " + unit); }
		public bool IsLoaded() { return loaded; }
		public void ShowInterstitial() { if (!loaded) return; loaded = false; Debug.Log("Ads: interstitial shown " + unit); }
	}
}
