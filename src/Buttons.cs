/*
 * Moves the object toward the left screen edge when it starts.
 */
using UnityEngine;

public class Buttons : MonoBehaviour {

	// Use this for initialization
	void Start () {
		setPosition ();
	}
	
	public void setPosition() {
		// Adds aspect / 1.7777778, so a screen at that ratio is offset by 1 world unit.
		transform.position = new Vector3 ( -Camera.main.orthographicSize *
		                                   (Screen.width*1f/Screen.height) +
		                                 	Screen.width*1f/Screen.height/1.7777778f,
		                                  transform.position.y,
		                                  transform.position.z);
	}
}
