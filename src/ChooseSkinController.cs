/*
 * Keeps the chosen skin index under chooseskin, defaulting to 1, and colors that entry of text
 * yellow. Each setSkin method and setDisable hides the panel and sets
 * AdsControllerNew.IsButtonClick back to true.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChooseSkinController : MonoBehaviour {
	public GameObject[] text;
	// Use this for initialization
	void Start () {
		// Only the width is scaled: aspect 1.7777778 gives k = 1, and a wider screen gives k below
		// 1.
		float k = (1.7777778f / (Screen.width * 1f / Screen.height));

		transform.localScale = new Vector3 (k, 1, 1);
		if (PlayerPrefs.HasKey ("chooseskin")) {
			// The stored index must lie within text, as it is used directly.
			text[ PlayerPrefs.GetInt ("chooseskin")].GetComponent<Text>().color = Color.yellow;
		} else {
			PlayerPrefs.SetInt 	("chooseskin", 1);
			PlayerPrefs.Save ();
			text[1].GetComponent<Text>().color = Color.yellow;
		}


	}
	
	public void setSkin0() {
		
			// Whitening comes before SetInt because it reads the previous index.
			text[PlayerPrefs.GetInt ("chooseskin")].GetComponent<Text>().color = Color.white;
			PlayerPrefs.SetInt ("chooseskin", 0);
			PlayerPrefs.Save ();
			text[0].GetComponent<Text>().color = Color.yellow;
			
			gameObject.SetActive (false);
		AdsControllerNew.IsButtonClick = true;
	}
	
	public void setSkin1() {
		
			text[PlayerPrefs.GetInt ("chooseskin")].GetComponent<Text>().color = Color.white;
			PlayerPrefs.SetInt ("chooseskin", 1);
			PlayerPrefs.Save ();
			text[1].GetComponent<Text>().color = Color.yellow;
			gameObject.SetActive (false);
		AdsControllerNew.IsButtonClick = true;
	}
	
	public void setSkin2() {

			text[PlayerPrefs.GetInt ("chooseskin")].GetComponent<Text>().color = Color.white;
			PlayerPrefs.SetInt ("chooseskin", 2);
			PlayerPrefs.Save ();
			text[2].GetComponent<Text>().color = Color.yellow;

			gameObject.SetActive (false);
		AdsControllerNew.IsButtonClick = true;
		
	}
	
	public void setSkin3() {

			text[PlayerPrefs.GetInt ("chooseskin")].GetComponent<Text>().color = Color.white;
			PlayerPrefs.SetInt ("chooseskin", 3);
			PlayerPrefs.Save ();
			text[3].GetComponent<Text>().color = Color.yellow;

			gameObject.SetActive (false);
		AdsControllerNew.IsButtonClick = true;
	}

	/// <summary>
	/// Closes the panel without changing the stored skin.
	/// </summary>
	public void setDisable()
	{
		gameObject.SetActive (false);
		AdsControllerNew.IsButtonClick = true;
	}
}
