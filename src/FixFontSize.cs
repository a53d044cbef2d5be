/*
 * Scales the Text's largest auto-size font by screen width over 1136.
 */
using UnityEngine;
using UnityEngine.UI;
public class FixFontSize : MonoBehaviour {

	public int fontSize;
	public Text text;
	// Use this for initialization
	void Start () {
		text.resizeTextMaxSize = (int)(fontSize*Screen.width*1.0f/1136);
	}
}
