/*
 * Resizes a sprite object to the screen once at Start, in one of three ways chosen by its two
 * flags. isBoom takes priority over fixFlowWidth.
 */
using UnityEngine;

public class FixScaleFlowScreen : MonoBehaviour {

	public bool fixFlowWidth;
	public bool isBoom;
	// Use this for initialization
	void Start () {
		if (isBoom) {
			// With isBoom, x is set to 1 and y to the aspect ratio divided by 16/9, which is 0.75
			// on a 4:3 screen.
			transform.localScale = new Vector3 (1, Screen.width *1.0f / Screen.height / (16f / 9), 1);
		} else {
			if (fixFlowWidth) {
				fixScaleFlowWidth ();
			} else
				fixScale ();
		}
	}

	
	/// <summary>
	/// Scales the sprite so it fills the camera view exactly. The view is 2 * orthographicSize high
	/// and that height times the screen aspect wide.
	/// </summary>
	public void fixScale(){
		transform.localScale = new Vector3 ((Camera.main.orthographicSize * (Screen.width * 1.0f / Screen.height)) / GetComponent<SpriteRenderer>().sprite.bounds.size.x * 2,
		                                    Camera.main.orthographicSize / GetComponent<SpriteRenderer>().sprite.bounds.size.y * 2,
		                                   transform.localScale.z);
	}


	/// <summary>
	/// Multiplies the current x and y scale by the aspect ratio over 16/9: unchanged at 16:9, 0.75
	/// at 4:3.
	/// </summary>
	public void fixScaleFlowWidth(){
		transform.localScale = new Vector3 (Screen.width *1.0f / Screen.height / (16f / 9) * transform.localScale.x,
		                                    Screen.width *1.0f / Screen.height / (16f / 9) * transform.localScale.y,
		                                    transform.localScale.z);
	}
}
