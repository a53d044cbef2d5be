/*
 * Controls the start menu. It caps the frame rate, places the menu animation and shows daychay
 * after 1.25 seconds. It prepares ads and sends the player straight to MainGame if a game is in
 * progress and backtomenu is 0. It also sets defaults for the skin and sound. Escape pressed twice
 * within 2 seconds quits.
 */
using UnityEngine;
using System.Collections;

public class GamePlayController : MonoBehaviour {
	public GameObject animationMenu;
	public GameObject textExit;
	public GameObject daychay;
	public AudioSource audioOpen;
	private bool isClickBack = false;

	private static bool isHideInterestWhenShow = false;
	// Use this for initialization
	void Start () {
		// Lowers the menu by (1 - aspect / (16/9)) * 6.21. That is 0 at 16:9 and about 1.55 at
		// 4:3.
		animationMenu.transform.position = new Vector3 (0, (1 - Screen.width * 1.0f / Screen.height / (16f / 9)) * 6.21f, 0);
		StartCoroutine (daychayEnable ());
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		AdsControllerNew.IsBannerHideWhenShow = false;
		if(!AdsControllerNew.IsStartRequest){
			AdsControllerNew.RequestBannerAds();
			AdsControllerNew.IsStartRequest = true;
		}else{
			AdsControllerNew.ShowBannerAds();
		}
		// Redirects only when both keys exist, StartGame is non-zero and backtomenu is 0.
		if (PlayerPrefs.HasKey ("StartGame") && PlayerPrefs.HasKey ("backtomenu") && PlayerPrefs.GetInt ("StartGame") != 0 && PlayerPrefs.GetInt ("backtomenu") == 0) {
			Application.LoadLevel ("MainGame");
		}
		if (!PlayerPrefs.HasKey ("chooseskin"))
			PlayerPrefs.SetInt ("chooseskin", 1);
		// On the very first run sound is turned on and saved, so the opening sound always plays
		// then.
		if (!PlayerPrefs.HasKey ("sound")) {
			PlayerPrefs.SetInt ("sound", 1);
			PlayerPrefs.Save();
			audioOpen.Play ();
		} else {
			if (PlayerPrefs.GetInt ("sound") == 1) {
				audioOpen.Play ();
			}
		}
		StartCoroutine (checkAds());
	}

	private IEnumerator daychayEnable(){
		yield return new WaitForSeconds (1.25f);
		daychay.SetActive (true);
	}
	
	
	
	public static bool IsHideInterestWhenShow {
		get {
			return isHideInterestWhenShow;
		}
		set {
			isHideInterestWhenShow = value;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// The first Escape shows textExit and arms isClickBack for 2 seconds. A second Escape
			// inside that window quits.
			if (isClickBack) {
				Application.Quit ();
			} else {
				isClickBack = true;
				textExit.SetActive (true);
				StartCoroutine (backClick ());
			}
		}
	}
	
	private IEnumerator backClick(){
		yield return new WaitForSeconds (2f);
		isClickBack = false;
		textExit.SetActive (false);
	}
	
	void Awake(){
		// vSyncCount must be 0 for targetFrameRate to take effect, capping the game at 20 frames
		// per second.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 20;
	}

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
