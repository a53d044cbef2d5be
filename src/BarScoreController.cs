/*
 * Shows a score as five digit sprites loaded from Resources by digit name. setScore starts a
 * coroutine that can count up to the score in steps and pass a new high score to a second
 * controller of this type, saving it. The coroutine then always sets the exact digits.
 */
using UnityEngine;
using System.Collections;

public class BarScoreController : MonoBehaviour {

	public int score;

	/// <summary>
	/// Digit slots: g0 gets the ten-thousands digit and g4 the units.
	/// </summary>
	public GameObject g0;
	public GameObject g1;
	public GameObject g2;
	public GameObject g3;
	public GameObject g4;

	public GameObject barHightScore;

	/// <summary>
	/// When false, setScoreSprite skips the count-up and the high-score check.
	/// </summary>
	public bool isRunAnimation;
	// Use this for initialization
	void Start () {
	
	}

	public void setPosition()
	{
		// k is the screen aspect over 1.7777778, so a screen at that ratio gives k = 1 and a wider
		// one scales the bar up.
		float k = (Screen.width * 1f / Screen.height / 1.7777778f);

		// Minus orthographicSize times aspect is the camera's negated half-width, so the bar is
		// placed that far left plus half its scaled sprite width.
		transform.position =  new Vector3 (-Camera.main.orthographicSize 
		                                   * (Screen.width * 1f / Screen.height) +  
		                                   GetComponent<SpriteRenderer>().sprite.bounds.size.x/2f *
		                                   k,
		                                   transform.position.y,
		                                   -1.5f);
		
		transform.localScale = new Vector3 (k, k, 1);
	}

	public void setScore(int score1)
	{
		score = score1;
		StartCoroutine (setScoreSprite(score1));
	}

	IEnumerator setScoreSprite(int score1)
	{
		if (isRunAnimation) {
			// Step grows with magnitude: for 4567 it is 234, so i runs 0, 234, ..., 4446 and the
			// loop stops at 4680.
			int step = 1234 + 1111;
			if(score1/10000>0)
			{
				step = 1234 + 1111;
			}
			else
				if(score1/1000>0)
			{
				step = 123 + 111;
			}
			else
				if(score1/100>0)
			{
				step = 12 + 11;
			}
			else
			{
				step = 1 + 1;
			}
			
			
			for (int i = 0; i <= score1; i+=step) {	
				int x0 = i % 10;
				int x1 = i / 10 % 10;
				int x2 = i / 100 % 10;
				int x3 = i / 1000 % 10;
				int x4 = i / 10000;
				string url = "Images/BAR_SCORE/";
				
				Sprite sprite0 = Resources.Load (url + (x0 + ""), typeof(Sprite)) as Sprite;
				Sprite sprite1 = Resources.Load (url + (x1 + ""), typeof(Sprite)) as Sprite;
				Sprite sprite2 = Resources.Load (url + (x2 + ""), typeof(Sprite)) as Sprite;
				Sprite sprite3 = Resources.Load (url + (x3 + ""), typeof(Sprite)) as Sprite;
				Sprite sprite4 = Resources.Load (url + (x4 + ""), typeof(Sprite)) as Sprite;
				yield return new WaitForSeconds (0.001F);
				g4.GetComponent<SpriteRenderer> ().sprite = sprite0;
				g3.GetComponent<SpriteRenderer> ().sprite = sprite1;
				g2.GetComponent<SpriteRenderer> ().sprite = sprite2;
				g1.GetComponent<SpriteRenderer> ().sprite = sprite3;
				g0.GetComponent<SpriteRenderer> ().sprite = sprite4;
			}
			// GetInt yields 0 for a missing key. If the other bar also animates, its loop yields
			// at least once for a non-negative score before its own check, and by then the saved
			// value equals score1, so it does not pass the score on again.
			if(PlayerPrefs.GetInt("HightScore")<score1)
			{
				barHightScore.GetComponent<BarScoreController>().setScore(score1);
				PlayerPrefs.SetInt("HightScore", score1);
				PlayerPrefs.Save();
			}
		}
		// The loop rarely lands on score1 exactly, so this step sets the final digits.
		int units = score1 % 10;
		int tens = score1 / 10 % 10;
		int hundreds = score1 / 100 % 10;
		int thousands = score1 / 1000 % 10;
		int tenThousands = score1 / 10000;

		string path = "Images/BAR_SCORE/";
		
		Sprite unitsSprite = Resources.Load (path + (units + ""), typeof(Sprite)) as Sprite;
		Sprite tensSprite = Resources.Load (path + (tens + ""), typeof(Sprite)) as Sprite;
		Sprite hundredsSprite = Resources.Load (path + (hundreds + ""), typeof(Sprite)) as Sprite;
		Sprite thousandsSprite = Resources.Load (path + (thousands + ""), typeof(Sprite)) as Sprite;
		Sprite tenThousandsSprite = Resources.Load (path + (tenThousands + ""), typeof(Sprite)) as Sprite;
		yield return new WaitForSeconds (0.001F);
		g4.GetComponent<SpriteRenderer> ().sprite = unitsSprite;
		g3.GetComponent<SpriteRenderer> ().sprite = tensSprite;
		g2.GetComponent<SpriteRenderer> ().sprite = hundredsSprite;
		g1.GetComponent<SpriteRenderer> ().sprite = thousandsSprite;
		g0.GetComponent<SpriteRenderer> ().sprite = tenThousandsSprite;
	}
}
