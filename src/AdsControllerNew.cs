using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Common;

/// <summary>
/// Requests, shows and hides the banner and the interstitial through GoogleMobileAdsClientFactory, and
/// keeps the flags that the scenes read. A loaded banner shows itself unless IsBannerHideWhenShow is
/// set; while an interstitial is open, "interstitialopenned" is 1 so that the fuse and the level banner
/// wait for it.
/// </summary>
public class AdsControllerNew {
	// Shared lock for button presses.
	public static bool IsButtonClick = true;
	public static bool IsBannerHideWhenShow;
	public static bool IsStartRequest;
	public static bool IsRequestInterstitial;
	public static bool IsInterstitialHideWhenShow;
	public static bool IsBannerOnScreen;
	public static bool IsBannerLoaded;
	public static bool LoadBannerFail;
	public static bool LoadInterestFail;

	static IGoogleMobileAdsBannerClient banner;
	static IGoogleMobileAdsInterstitialClient interstitial;

	public static void RequestBannerAds(){
		LoadBannerFail = false;
		if (banner == null) {
			banner = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient (new BannerListener ());
		}
		banner.LoadAd ();
	}

	public static void ShowBannerAds(){
		if (IsBannerLoaded && !IsBannerOnScreen) {
			banner.ShowBannerView ();
			IsBannerOnScreen = true;
		}
	}

	public static void HideBannerAds(){
		if (IsBannerOnScreen) {
			banner.HideBannerView ();
			IsBannerOnScreen = false;
		}
	}

	// Each interstitial is shown once, so every request makes a new one.
	public static void RequestInterstitialAds(){
		IsRequestInterstitial = true;
		LoadInterestFail = false;
		interstitial = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient (new InterstitialListener ());
		interstitial.LoadAd ();
	}

	public static void ShowInterstitialAds(){
		if (interstitial != null && interstitial.IsLoaded ()) {
			interstitial.ShowInterstitial ();
		}
	}

	class BannerListener : IAdListener {
		public void FireAdLoaded(){
			IsBannerLoaded = true;
			if (!IsBannerHideWhenShow) {
				ShowBannerAds ();
			}
		}
		public void FireAdFailedToLoad(string message){
			IsBannerLoaded = false;
			LoadBannerFail = true;
		}
		public void FireAdOpened(){
		}
		public void FireAdClosed(){
		}
	}

	class InterstitialListener : IAdListener {
		public void FireAdLoaded(){
		}
		public void FireAdFailedToLoad(string message){
			LoadInterestFail = true;
		}
		public void FireAdOpened(){
			PlayerPrefs.SetInt ("interstitialopenned", 1);
			PlayerPrefs.Save ();
		}
		// The next scene that needs an interstitial requests a new one.
		public void FireAdClosed(){
			PlayerPrefs.SetInt ("interstitialopenned", 0);
			PlayerPrefs.Save ();
			IsRequestInterstitial = false;
		}
	}
}
