/*
 * A sprite button that toggles game sound, stored as PlayerPrefs "sound" (1 on, 0 off). Start
 * creates the key with 1 if absent and shows sprite1 for on or sprite3 for off. Pressing shows the
 * pressed sprite (sprite2 or sprite4) and shrinks the button. Releasing flips the flag and the
 * idle sprite, while leaving during a press restores the look without toggling. checkMouseDown
 * ties each press to exactly one restore. Awake also caps the frame rate for the scene.
 */
using System;
using UnityEngine;

public class SoundController:MonoBehaviour{
	bool checkMouseDown;
	public Sprite sprite1;
	public Sprite sprite2;
	public Sprite sprite3;
	public Sprite sprite4;
	public AudioSource audio;
	int onSound;
	void Start(){
			System.GC.Collect ();
			if (!PlayerPrefs.HasKey ("sound")) {
					PlayerPrefs.SetInt ("sound", 1);
					PlayerPrefs.Save ();
			}
			if (PlayerPrefs.GetInt ("sound", 1) == 1) {
					GetComponent<SpriteRenderer>().sprite = sprite1;
			} else {
					GetComponent<SpriteRenderer>().sprite = sprite3;
			}
	}
	void Awake(){
			QualitySettings.vSyncCount = 0;
			// vSync is turned off first so the 20 fps target takes effect.
			Application.targetFrameRate = 20;
	}
	void OnMouseDown(){
			checkMouseDown = true;
			// State cached at press time; OnMouseUp and OnMouseExit act on this value, not on a
			// fresh read.
			onSound = PlayerPrefs.GetInt ("sound", 1);
	    if (onSound == 1)
	    {
		    if (PlayerPrefs.GetInt ("sound") == 1) {
			    this.audio.Play ();
		    }
		    GetComponent<SpriteRenderer>().sprite = sprite2;
	    }
	    else
	    {
		    GetComponent<SpriteRenderer>().sprite = sprite4;
	    }
	    // 0.8 × 1.25 = 1.0, so either exit or release restores the original scale exactly.
	    transform.localScale = transform.localScale * 0.8f;
	}
	void OnMouseExit(){
			// Cleared here so a later OnMouseUp does not toggle or rescale a second time.
			if (checkMouseDown) {
					checkMouseDown = false;
					if (onSound == 1) {
							GetComponent<SpriteRenderer>().sprite = sprite1;
					} else {
							GetComponent<SpriteRenderer>().sprite = sprite3;
					}
					transform.localScale = transform.localScale * 1.25f;
			}
	}
	void OnMouseUp(){
	    if (checkMouseDown)
	    {
		    checkMouseDown = false;
		    // Flip: on becomes 0 with the off sprite, off becomes 1 with the on sprite.
		    if (onSound == 1)
		    {
			    PlayerPrefs.SetInt ("sound", 0);
			    GetComponent<SpriteRenderer>().sprite = sprite3;
		    }
		    else
		    {
			    PlayerPrefs.SetInt ("sound", 1);
			    GetComponent<SpriteRenderer>().sprite = sprite1;
		    }
		    transform.localScale = transform.localScale * 1.25f;
	    }
	}
}
