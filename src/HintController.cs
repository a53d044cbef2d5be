/*
 * Tracks the player's hints, from 0 to 3, in PlayerPrefs key hint, and shows sprite[hint]. The
 * array needs four entries. A new game (StartGame 0) resets the count to 3 without updating the
 * sprite.
 */
using UnityEngine;

public class HintController : MonoBehaviour {

	public int hint;
	public Sprite[] sprite;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("StartGame", 0) == 0) {
			hint = 3;
			PlayerPrefs.SetInt ("hint", hint);
			PlayerPrefs.Save ();
		} else {
			hint = PlayerPrefs.GetInt ("hint", 3);
			GetComponent<SpriteRenderer> ().sprite = sprite [hint];
		}
	}

	public void PlusHint(){
		if (hint < 3) {
			hint++;
			GetComponent<SpriteRenderer> ().sprite = sprite [hint];
			PlayerPrefs.SetInt ("hint", hint);
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// MinusHint asks MainMap to show a hint before decrementing, and only if at least one remains.
	/// </summary>
	public void MinusHint(){
		if (hint > 0) {
			FindObjectOfType<MainMap> ().pressHint ();
			hint--;
			GetComponent<SpriteRenderer> ().sprite = sprite [hint];
			PlayerPrefs.SetInt ("hint", hint);
			PlayerPrefs.Save ();
		}
	}
}
