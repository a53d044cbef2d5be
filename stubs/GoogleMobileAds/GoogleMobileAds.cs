// Stand-in for the Google Mobile Ads SDK (not Google's code): an ad service is not rebuilt here. It has
// only what AdsControllerNew calls: a load reports loaded to its listener, or failed when there is no
// internet; the banner prints when it is shown or hidden; an interstitial prints when it is shown,
// reports opened, and reports closed when the player would have closed it, five seconds later.
using UnityEngine;

namespace GoogleMobileAds.Common
{
	public interface IAdListener
	{
		void FireAdLoaded();
		void FireAdFailedToLoad(string message);
		void FireAdOpened();
		void FireAdClosed();
	}

	public interface IGoogleMobileAdsBannerClient
	{
		void LoadAd();
		void ShowBannerView();
		void HideBannerView();
	}

	public interface IGoogleMobileAdsInterstitialClient
	{
		void LoadAd();
		bool IsLoaded();
		void ShowInterstitial();
	}
}

namespace GoogleMobileAds.Android
{
	using GoogleMobileAds.Common;

	public abstract class AndroidAdClient
	{
		protected readonly IAdListener listener;
		protected bool loaded;

		protected AndroidAdClient(IAdListener listener) { this.listener = listener; }

		public void LoadAd()
		{
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			if (loaded) listener.FireAdLoaded();
			else listener.FireAdFailedToLoad("Network Error");
		}
	}

	public class AndroidBannerClient : AndroidAdClient, IGoogleMobileAdsBannerClient
	{
		public AndroidBannerClient(IAdListener listener) : base(listener) { }

		public void ShowBannerView() { Debug.Log("banner shown"); }
		public void HideBannerView() { Debug.Log("banner hidden"); }
	}

	public class AndroidInterstitialClient : AndroidAdClient, IGoogleMobileAdsInterstitialClient
	{
		public const float SecondsOnScreen = 5f;

		public AndroidInterstitialClient(IAdListener listener) : base(listener) { }

		public bool IsLoaded() { return loaded; }

		/// <summary>An interstitial is shown once.</summary>
		public void ShowInterstitial()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("interstitial shown");
			listener.FireAdOpened();
			Engine.After(SecondsOnScreen, listener.FireAdClosed);
		}
	}
}
