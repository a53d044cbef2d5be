/*
 * Builds the game's drawn lines and its level-start banner. createLine2Ponit clamps two points
 * inside the camera view and gives each call its own two-vertex LineRenderer. createLevel halts
 * LineFireController, shows a background with the level number in digit sprites, and then runs
 * deleteLevel. After a delay, and once no interstitial is flagged open, deleteLevel removes the
 * banner and restarts LineFireController's count. It then plays the sound if enabled and stores
 * StartGame as 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DrawLine : MonoBehaviour
{

    /// <summary>
    /// Holds the renderer being set up between createLine and createLine2Ponit; it is cleared after
    /// each segment, so the next call makes a new object.
    /// </summary>
    private LineRenderer line;
    private Vector3 mousePos;

	public Material material;
	public Material bound;
	/// <summary>
	/// Counts created lines and numbers each new GameObject, as in Line0, Line1 and so on.
	/// </summary>
	public int currLines;
	public GameObject levelText;
	public GameObject levelText1;
    public GameObject levelText2;
	public GameObject levelBackGround;
	public GameObject lineFire1;
	public GameObject lineFire2;
	public GameObject lineFire3;
	public GameObject lineFire4;
    public GameObject lineFire5;
    public GameObject lineFire6;
	public GameObject fire;
	public LineRenderer lineBound1;
	public LineRenderer lineBound2;
	public LineRenderer lineBound3;
	public LineRenderer lineBound4;
	public AudioSource audio;
	public Vector3[][] vec3;
	// Use this for initialization
	void Start ()
	{
		// Allocates four pairs of points, each pair holding two Vector3 entries.
		vec3 = new Vector3[4][];
		for (int i=0; i<4; i++) {
			vec3[i] = new Vector3[2];
		}
	}
	
	/// <summary>
	/// Makes a new GameObject with a LineRenderer that has count vertices, the shared material and
	/// a width of 0.1 at both ends, using world coordinates.
	/// </summary>
	private void createLine(int count){
		line = new GameObject ("Line"+currLines).AddComponent<LineRenderer> ();
		line.material = material;
		line.SetVertexCount (count);
		line.SetWidth(0.1f,0.1f);
		line.useWorldSpace = true;
		currLines ++;
	}
	
	/// <summary>
	/// Draws one segment from v1 to v2 and leaves line null afterwards, so each call makes a
	/// separate line object.
	/// </summary>
	public void createLine2Ponit(Vector3 v1,Vector3 v2){
		if(line == null){
			createLine(2);
		}
        // Each point is clamped inside the camera's visible area less a margin of 0.2 *
        // orthographicSize / 6.21. With an orthographicSize of 6.21 the margin is 0.2, so y stays
        // within about ±6.01. Vertically the limit is orthographicSize; horizontally it is
        // orthographicSize times MainMap.TyLeManHinh.
        if(v1.y > Camera.main.orthographicSize - 0.2f * (Camera.main.orthographicSize / 6.21f))
            v1.y = Camera.main.orthographicSize - 0.2f * (Camera.main.orthographicSize / 6.21f);
        if(v1.x > Camera.main.orthographicSize * FindObjectOfType<MainMap>().TyLeManHinh - 0.2f * (Camera.main.orthographicSize / 6.21f))
            v1.x = Camera.main.orthographicSize * FindObjectOfType<MainMap>().TyLeManHinh - 0.2f * (Camera.main.orthographicSize / 6.21f);

        if (v1.y < -Camera.main.orthographicSize + 0.2f * (Camera.main.orthographicSize / 6.21f))
            v1.y = -Camera.main.orthographicSize + 0.2f * (Camera.main.orthographicSize / 6.21f);
        if (v1.x < -Camera.main.orthographicSize * FindObjectOfType<MainMap>().TyLeManHinh + 0.2f * (Camera.main.orthographicSize / 6.21f))
            v1.x = -Camera.main.orthographicSize * FindObjectOfType<MainMap>().TyLeManHinh + 0.2f * (Camera.main.orthographicSize / 6.21f);


        if (v2.y > Camera.main.orthographicSize - 0.2f * (Camera.main.orthographicSize / 6.21f))
            v2.y = Camera.main.orthographicSize - 0.2f * (Camera.main.orthographicSize / 6.21f);
        if (v2.x > Camera.main.orthographicSize * FindObjectOfType<MainMap>().TyLeManHinh - 0.2f * (Camera.main.orthographicSize / 6.21f))
            v2.x = Camera.main.orthographicSize * FindObjectOfType<MainMap>().TyLeManHinh - 0.2f * (Camera.main.orthographicSize / 6.21f);

        if (v2.y < -Camera.main.orthographicSize + 0.2f * (Camera.main.orthographicSize / 6.21f))
            v2.y = -Camera.main.orthographicSize + 0.2f * (Camera.main.orthographicSize / 6.21f);
        if (v2.x < -Camera.main.orthographicSize * FindObjectOfType<MainMap>().TyLeManHinh + 0.2f * (Camera.main.orthographicSize / 6.21f))
            v2.x = -Camera.main.orthographicSize * FindObjectOfType<MainMap>().TyLeManHinh + 0.2f * (Camera.main.orthographicSize / 6.21f);
        // Moves both ends one unit back along z before they are set, which places the line one
        // unit nearer the camera than z = 0.
        v1-= new Vector3 (0,0,1);
		v2 -= new Vector3 (0,0,1);
		line.SetPosition (0, v1);
		line.SetPosition (1, v2);
		line = null;
	}

	/// <summary>
	/// Public entry point; the banner logic runs as a coroutine so deleteLevel can wait on it.
	/// </summary>
	public void createLevel(int level){
		StartCoroutine (createLevel1(level));
	}

	public IEnumerator createLevel1(int level){
		// Stops every coroutine on LineFireController while the banner shows; deleteLevel restarts
		// it with StartCount.
		FindObjectOfType<LineFireController>().StopAllCoroutines ();
		// The shown number is level + 1. From level 9 up it has two digits, (level + 1) / 10 and
		// (level + 1) % 10, so level 11 shows 1 and 2. Below 9 it is one digit, so level 3 shows
		// 4.
		if (level >= 9) {
			Sprite background = Resources.Load ("Images/cut image/S_3_BGR", typeof(Sprite)) as Sprite;
			Sprite text = Resources.Load ("Images/bgr_screen/NOMARL/CUT_PIKACHU_25", typeof(Sprite)) as Sprite;
			Sprite text1 = Resources.Load ("Images/bgr_screen/NOMARL/CUT_PIKACHU_" + (level + 1) / 10, typeof(Sprite)) as Sprite;
			Sprite text2 = Resources.Load ("Images/bgr_screen/NOMARL/CUT_PIKACHU_" + (level + 1) % 10, typeof(Sprite)) as Sprite;

			levelBackGround = new GameObject ("levelbackground");
			levelText = new GameObject ("leveltext");
			levelText1 = new GameObject ("leveltext1");
			levelText2 = new GameObject ("leveltext2");
			// The renderers are added only after this short wait.
			yield return new WaitForSeconds (0.01f);
			levelText2.AddComponent<SpriteRenderer> ().sprite = text2;
			levelBackGround.AddComponent<SpriteRenderer> ().sprite = background;
			levelBackGround.AddComponent<FixScaleFlowScreen> ();
			levelText.AddComponent<SpriteRenderer> ().sprite = text;
			levelText1.AddComponent<SpriteRenderer> ().sprite = text1;
			Debug.Log (text2.bounds.size.x);
			// Lays the sprites out left to right with a 1-unit gap between neighbouring edges.
			// Each next centre is the previous centre plus half of each width plus 1.
			levelText.transform.position = new Vector3 (-(text1.bounds.size.x + 2 + text2.bounds.size.x) / 2f, 0, 0);
			levelText1.transform.position = levelText.transform.position + new Vector3 (text.bounds.size.x / 2f + 1 + text1.bounds.size.x / 2f, 0, 0);
			levelText2.transform.position = levelText1.transform.position + new Vector3 (text1.bounds.size.x / 2 + 1 + text2.bounds.size.x / 2f, 0, 0);
			// Sorting order 4 for the background and 5 for the text keeps the digits drawn over
			// it.
			levelBackGround.GetComponent<SpriteRenderer> ().sortingOrder = 4;
			levelText.GetComponent<SpriteRenderer> ().sortingOrder = 5;
			levelText1.GetComponent<SpriteRenderer> ().sortingOrder = 5;
			levelText2.GetComponent<SpriteRenderer> ().sortingOrder = 5;
			StartCoroutine (deleteLevel (level));
		} else {
			Sprite background = Resources.Load ("Images/cut image/S_3_BGR", typeof(Sprite)) as Sprite;
			Sprite text = Resources.Load ("Images/bgr_screen/NOMARL/CUT_PIKACHU_25", typeof(Sprite)) as Sprite;
			Sprite text1 = Resources.Load ("Images/bgr_screen/NOMARL/CUT_PIKACHU_" + (level + 1), typeof(Sprite)) as Sprite;

			levelBackGround = new GameObject ("levelbackground");
			levelText = new GameObject ("leveltext");
			levelText1 = new GameObject ("leveltext1");
			levelBackGround.AddComponent<SpriteRenderer> ().sprite = background;
			levelBackGround.AddComponent<FixScaleFlowScreen> ();
			levelText.AddComponent<SpriteRenderer> ().sprite = text;
			levelText1.AddComponent<SpriteRenderer> ().sprite = text1;
			// In the one-digit layout the word sprite starts at -(digit width + 1) / 2, and the
			// digit follows with the same 1-unit gap.
			levelText.transform.position = new Vector3 (-(text1.bounds.size.x + 1) / 2f, 0, 0);
			levelText1.transform.position = levelText.transform.position + new Vector3 (text.bounds.size.x / 2f + 1 + text1.bounds.size.x / 2f, 0, 0);
			levelBackGround.GetComponent<SpriteRenderer> ().sortingOrder = 4;
			levelText.GetComponent<SpriteRenderer> ().sortingOrder = 5;
			levelText1.GetComponent<SpriteRenderer> ().sortingOrder = 5;
			StartCoroutine (deleteLevel (level));
		}
		// Repositions the score bar and shows the CurrentScore stored in PlayerPrefs, or 0 if it
		// has none.
		FindObjectOfType<BarScoreController>().setPosition ();
		FindObjectOfType<BarScoreController>().setScore (PlayerPrefs.GetInt ("CurrentScore",0));
	}


	/// <summary>
	/// Waits at least 0.8 seconds. It then polls about every 1/15 of a second while
	/// interstitialopenned is 1, so the banner stays up for as long as an interstitial is flagged
	/// open.
	/// </summary>
	private IEnumerator deleteLevel(int level){
		yield return new WaitForSeconds(0.8f);
		while (PlayerPrefs.GetInt ("interstitialopenned",0) == 1) {
			yield return new WaitForSeconds (0.06666667f);
		}
		// Destroys the objects through the fields, which hold whatever the latest createLevel1
		// stored. The fourth object exists only in the two-digit case.
		if (level >= 9) {
			Destroy (levelText);
			Destroy (levelText1);
			Destroy (levelBackGround);
			Destroy (levelText2);
		} else {
			Destroy (levelText);
			Destroy (levelText1);
			Destroy (levelBackGround);
		}
		FindObjectOfType<LineFireController>().StartCount ();
		if (PlayerPrefs.GetInt("sound") == 1) {
			audio.Play ();
		}
		// Setting StartGame to 1 is what HintController.Start and GamePlayController.Start read as
		// a game in progress.
		PlayerPrefs.SetInt ("StartGame", 1);
		PlayerPrefs.Save ();
	}
	
}
