/*
 * Turns a mouse press on a sprite or skeleton button into an action chosen by buttonIndex. A press
 * shrinks the button to 80% and swaps its sprite or sets its bone to Override. Release restores it
 * and starts doAction, which waits for a skeleton animation or one frame and then loads a scene,
 * updates PlayerPrefs or calls into the game. Every button shares AdsControllerNew.IsButtonClick
 * as an input lock.
 */
using UnityEngine;
using System.Collections;

public class ButtonController : MonoBehaviour {

	/// <summary>
	/// Opened by buttonRateClick through Application.OpenURL.
	/// </summary>
	public const string YOUR_APP_ID = "https://play.google.com/store/apps/details?id=com.example.android.tilematch";

	public int buttonIndex;

	public GameObject chooseSkin;

	/// <summary>
	/// Set by a press that passed the guard; exit and release act only while it is true, so a press
	/// dragged off the button never reaches doAction.
	/// </summary>
	bool checkMouseDown;
	public Sprite sprite1;
	public Sprite sprite2;

	public AudioSource audio;

	public GameObject skeleton;

	public bool isSkeleton;
	public bool runAnimation;


	/// <summary>
	/// Captured on each press and restored on exit or release.
	/// </summary>
	public Vector3 oldScale;
	// Use this for initialization
	void Start () {
	
	}

	public void buttonPlayClick() {
		
		// Play stores 0 here and buttonBackToMenu stores 1 before changing scene.
		PlayerPrefs.SetInt ("backtomenu", 0);
		PlayerPrefs.Save ();
		
		GamePlayController.IsHideInterestWhenShow = true;
		Application.LoadLevelAsync ("MainGame");
		
	}
	
	public void buttonReplay() {
		
		
		Application.LoadLevelAsync ("MainGame");
		
	}
	
	public void buttonRestartGame() {
		FindObjectOfType<MainMap> ().restartGame ();
	}
	
	public void buttonHintPress() {
		FindObjectOfType<HintController> ().MinusHint ();
	}
	
	public void buttonBackToMenu() {
		
		PlayerPrefs.SetInt ("backtomenu", 1);
		PlayerPrefs.Save ();
		
		Application.LoadLevel("StartGame");
		
	}
	
	public void buttonResumeClick() {
		
		Application.LoadLevelAsync("MainGame");
		
	}
	
	public void buttonPauseClick() {
		
		System.GC.Collect();
		// Counts pause presses: a missing key starts at 1, then 2, 3 and so on.
		if (PlayerPrefs.HasKey ("pauseclick"))
		{
			PlayerPrefs.SetInt ("pauseclick", PlayerPrefs.GetInt ("pauseclick") + 1);
			
			PlayerPrefs.Save ();
		}
		else
		{
			PlayerPrefs.SetInt ("pauseclick", 1);
			PlayerPrefs.Save ();
		}
		
		
		Application.LoadLevel ("PauseGame");
		
	}


	public void buttonMoreAppsClickInStartGame() {
		
		GamePlayController.IsHideInterestWhenShow = true;
		
		// 0 marks the start screen as the source; buttonMoreAppsClickInGameOver stores 1.
		PlayerPrefs.SetInt ("moreappsclick", 0);
		PlayerPrefs.Save ();

		AdsControllerNew.HideBannerAds ();
		Application.LoadLevel ("MoreApps");

	}
	
	public void buttonMoreAppsClickInGameOver() {
		
		PlayerPrefs.SetInt ("moreappsclick", 1);
		PlayerPrefs.Save ();

		AdsControllerNew.HideBannerAds ();
		Application.LoadLevelAsync ("MoreApps");

	}
	
	public void buttonRestartClick() {
		
		PlayerPrefs.SetInt ("Level", 0);
		PlayerPrefs.SetInt ("StartGame", 0);
		PlayerPrefs.Save ();
		Application.LoadLevelAsync ("MainGame");
		
	}

	public void buttonRateClick() {
		Application.OpenURL(YOUR_APP_ID);
	}
	
	void OnMouseDown() {
		// Presses are ignored while the shared flag is false.
		if (AdsControllerNew.IsButtonClick) {
			oldScale=transform.localScale;

			if (PlayerPrefs.GetInt ("sound") == 1) 
			{
				audio.Play ();
			}

			checkMouseDown = true;
			if (!isSkeleton) {
				GetComponent<SpriteRenderer> ().sprite = sprite2;

			} else {
				GetComponent<SkeletonUtilityBone> ().mode = SkeletonUtilityBone.Mode.Override;
			}

			transform.localScale=(oldScale*0.8f);
		}
	}
	
	void OnMouseExit() {
		if (checkMouseDown) {
			checkMouseDown = false;
			if (!isSkeleton) {
	
				GetComponent<SpriteRenderer> ().sprite = sprite1;
			}
			transform.localScale=oldScale;
			StartCoroutine(setFollow());
		}
	}

	void OnMouseUp() {
		if (checkMouseDown) {

			checkMouseDown=false;

			if (!isSkeleton) {
	
				GetComponent<SpriteRenderer>().sprite = sprite1;
			}
			transform.localScale=oldScale;
			StartCoroutine(setFollow());
			
			// Locks every button while doAction waits; doAction sets the flag back before
			// dispatching.
			AdsControllerNew.IsButtonClick =false;
			StartCoroutine(doAction());

		}
	}



	IEnumerator  setFollow()
	{
		// Switches the bone back to Follow only after the current frame ends.
		yield return new WaitForEndOfFrame ();
		if (isSkeleton) {
			GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Follow;
		}
	}
	
	public  bool InternetStatus ()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) //Check internet connection
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	IEnumerator doAction()
	{


			if (runAnimation) {

				// Waits the seconds returned by SkeletonController.setAnimation. This branch has
				// no case -1, so that index opens chooseSkin only when runAnimation is false.
				yield return new WaitForSeconds(FindObjectOfType<SkeletonController>().setAnimation ());

				AdsControllerNew.IsButtonClick = true;

				switch (buttonIndex) {
				case 0:
					buttonPlayClick ();
				break;
				case 1:
					buttonReplay ();
				break;


				case 3:
					buttonRestartGame ();
					break;
				case 4:
					buttonHintPress ();
					break;
				case 5:
					buttonBackToMenu ();
					break;
				case 6:
					buttonResumeClick ();
					break;
				case 7:
					buttonRestartClick ();
					break;
				case 8:
					buttonPauseClick ();
					break;
				case 9:
					buttonRateClick ();
					break;
				case 11:
					buttonMoreAppsClickInStartGame ();
					break;
				case 12:
					buttonMoreAppsClickInGameOver ();
					break;
				}

			} else {
			// Waits one frame. Indices without a case, such as 2 or 10, only release the lock.
			yield return 1;
			AdsControllerNew.IsButtonClick = true;
			switch(buttonIndex)
			{
			case 0:
				buttonPlayClick();
				break;
			case 1:
				buttonReplay();
				break;
				
				
			case 3:
				buttonRestartGame();
				break;
			case 4:
				buttonHintPress();
				break;
			case 5:
				buttonBackToMenu();
				break;
			case 6:
				buttonResumeClick();
				break;
			case 7:
				buttonRestartClick();
				break;
			case 8:
				buttonPauseClick();
				break;
			case 9:
				buttonRateClick();
				break;
			case -1:
				chooseSkin.SetActive (true);
				// Keeps input locked while the skin panel is open; ChooseSkinController sets the
				// flag back when the panel closes.
				AdsControllerNew.IsButtonClick = false;
				break;
			case 11:
				buttonMoreAppsClickInStartGame ();
				break;
			case 12:
				buttonMoreAppsClickInGameOver ();
				break;
			}
		}


	}
	



}
