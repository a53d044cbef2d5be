/*
 * Plays an opening Spine animation when the scene starts, keeps button clicks blocked through
 * AdsControllerNew.IsButtonClick until it finishes, then either moves daychay under root (when
 * isStartGame) or fills the two score bars from PlayerPrefs. setAnimation plays the closing
 * animation, hides daychay with an optional sound or destroys the score bars, and returns the
 * closing length so the caller can wait it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SkeletonController: MonoBehaviour {
	public SkeletonAnimation skeleton;
	public AudioSource audioClose;
	public bool animationIsDone;
	public GameObject daychay;
	public GameObject root;
	public GameObject buttonReplay;
	public GameObject buttonMoreApp;
	public GameObject buttonRate;
	public GameObject barScore;
	public GameObject barHigtScore;
	public string gameOpen;
	public string gameClose;
	public bool isStartGame;
	void Start (){
			animationIsDone = false;
			// Track 0 without looping, so GetCurrent(0) in the coroutine refers to this entry.
			skeleton.state.SetAnimation (0, gameOpen, false);
			// animationDone sets this back to true once the opening animation has run.
			AdsControllerNew.IsButtonClick = false;
			StartCoroutine (animationDone ());
	}
	IEnumerator animationDone () {
			// StartCoroutine runs up to this yield at once, so the duration read is the opening
			// animation's.
			yield return new WaitForSeconds (skeleton.state.GetCurrent (0).animation.duration);
			animationIsDone = true;
			AdsControllerNew.IsButtonClick = true;
	    if (isStartGame)
	    {
		    if (root != null) {
			    daychay.transform.parent = root.transform;
		    }
	    }
	    else
	    {
		    // GetInt returns 0 for a missing key, so a first run shows zeros.
		    barScore.GetComponent<BarScoreController>().setScore(PlayerPrefs.GetInt("CurrentScore"));
		    barHigtScore.GetComponent<BarScoreController>().setScore(PlayerPrefs.GetInt("HightScore"));
	    }
	}
	/// <summary>
	/// Returns seconds, read after SetAnimation has replaced track 0 with gameClose.
	/// </summary>
	public float setAnimation(){
			skeleton.state.SetAnimation(0,gameClose, false);
	    if (isStartGame)
	    {
		    if (daychay != null) {
			    // The sound flag that SoundController toggles: 1 means on.
			    if (PlayerPrefs.GetInt ("sound") == 1) {
				    this.audio.Play ();
			    }
			    daychay.SetActive (false);
		    }
	    }
	    else
	    {
			// The score bars are removed at once rather than animated out.
			Destroy(barScore);
			Destroy(barHigtScore);
	    }
		return skeleton.state.GetCurrent (0).animation.duration;
	}
}
