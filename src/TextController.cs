/*
 * Sizes a Text to the screen height and shows the best score, raising the stored "hightscore" when
 * CurrentScore exceeds it; setString swaps in str.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextController:MonoBehaviour{
	public string str;
	int hightScore;
	void Start(){
			// Font 40 at 640 px height, scaled linearly: 1280 px gives 80.
			GetComponent<Text>().fontSize = (int)((40 * Screen.height * 1f) / (640f));
			hightScore = PlayerPrefs.GetInt ("hightscore", 0);
			int currentScore = PlayerPrefs.GetInt ("CurrentScore", 0);
			if (currentScore > hightScore) {
					hightScore = currentScore;
					PlayerPrefs.SetInt ("hightscore", hightScore);
					PlayerPrefs.Save ();
			}
			GetComponent<Text>().text = "Best: " + hightScore.ToString ();
	}
	public void setString(){
			GetComponent<Text>().text = str;
	}
}
