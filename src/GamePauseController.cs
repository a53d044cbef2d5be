/*
 * Sets up ads for the pause scene as on game over, with a 20-second retry loop. The interstitial
 * is shown only when pauseclick is 2. Escape returns to MainGame.
 */
using UnityEngine;
using System.Collections;

public class GamePauseController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		AdsControllerNew.IsBannerHideWhenShow = false;
		if(!AdsControllerNew.IsStartRequest){
			AdsControllerNew.RequestBannerAds();
			AdsControllerNew.IsStartRequest = true;
		}else{
			AdsControllerNew.ShowBannerAds();
		}
		// pauseclick is reset to 0 and saved right after the interstitial shows, so it won't show
		// again until something sets pauseclick to 2.
		if (PlayerPrefs.GetInt ("pauseclick") == 2) {
			if (!AdsControllerNew.IsRequestInterstitial) {
				AdsControllerNew.RequestInterstitialAds();
			}
			AdsControllerNew.ShowInterstitialAds();
			PlayerPrefs.SetInt("pauseclick",0);
			PlayerPrefs.Save();
		}
		StartCoroutine (checkAds());
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel("MainGame");
		}
	}

	/// <summary>
	/// Every 20 seconds this re-requests any banner or interstitial whose load failed, and keeps
	/// going while the component exists.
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
