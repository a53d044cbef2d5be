/*
 * On entering this scene it frees unused assets, runs garbage collection and makes sure a banner
 * is requested or shown. It requests an interstitial if none was requested and shows it. A
 * 20-second loop retries failed ad loads, and Escape returns to StartGame.
 */
using UnityEngine;
using System.Collections;

public class GameOverController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		AdsControllerNew.IsBannerHideWhenShow = false;
		// The first banner request sets IsStartRequest; after that the banner is only shown again.
		if(!AdsControllerNew.IsStartRequest){
			AdsControllerNew.RequestBannerAds();
			AdsControllerNew.IsStartRequest = true;
		}else{
			AdsControllerNew.ShowBannerAds();
		}
		if (!AdsControllerNew.IsRequestInterstitial) {
			AdsControllerNew.RequestInterstitialAds();
		}
		AdsControllerNew.ShowInterstitialAds();

		StartCoroutine (checkAds());
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel("StartGame");
		}
	}

	/// <summary>
	/// Runs while this component lives, re-requesting only the ad kinds whose last load failed.
	/// </summary>
	private IEnumerator checkAds(){
		while(true){
			yield return new WaitForSeconds(20f);
			if(AdsControllerNew.LoadBannerFail){
				AdsControllerNew.RequestBannerAds();
			}
			if(AdsControllerNew.LoadInterestFail){
				AdsControllerNew.RequestInterstitialAds();
			}
			
		}
	}

}
