/*
 * Animates a burning fuse made of six sprite segments: on a fixed tick, the active segment's x
 * scale shrinks and a fire sprite is moved to its shrinking end. When that end reaches the next
 * segment's pivot, control passes to the next coroutine in the chain. StartCount chooses where the
 * chain begins, either a full rope or a round resumed from PlayerPrefs, and relies on Start having
 * already cached the segments, their scales and the fire's home position. Each tick that keeps
 * burning writes the segment index and scale to PlayerPrefs, and ticks pause while
 * "interstitialopenned" is 1. Once the sixth segment is gone, the buttons are disabled, the map
 * items are destroyed, an explosion plays and the GameOver scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LineFireController : MonoBehaviour
{
	/// <summary>
	/// Amount taken off the active segment's x scale on each tick; at 15 ticks per second this is
	/// 0.0135 scale per second.
	/// </summary>
	public float speedTime = 0.0009f;
	// time up
	private int timeup = 60;
	/// <summary>
	/// Index i holds the child named (i + 1), so the children must be named "1" to "6" in burning
	/// order.
	/// </summary>
	public Transform[] lineFire;
	public Transform fire;
	/// <summary>
	/// Full-length x scales captured in Start, used by StartCount to restore the whole rope for a
	/// fresh round.
	/// </summary>
	public float[] scaleLineFire;
	/// <summary>
	/// Screen aspect divided by 16:9, so 1 on a 16:9 screen and 0.75 on 4:3 (1.333 / 1.778); only
	/// horizontal fire offsets are multiplied by it.
	/// </summary>
	public float scalex;
	public Vector3 firePosition;
	public AudioSource audio;
	public AudioSource audioBoom;
	public AudioSource audioFire;
	/// <summary>
	/// Tick counter between warning sounds, shared by FixLineFire5 and FixLineFire6 and reset only
	/// after a warning plays.
	/// </summary>
	private int minustime = 0;
	public GameObject buttonBom;
	public GameObject buttonSound;
	public GameObject buttonHint;
	public GameObject bomNo;
	public GameObject ropeFire;
	void Start()
	{
		// The 1.0f factor makes the division floating point; without it, integer width / height
		// would truncate.
		scalex = Screen.width * 1.0f / Screen.height / (16f / 9f);
		scaleLineFire = new float[6];
		lineFire = new Transform[6];
		for (int i = 0; i < 6; i++) {
			lineFire[i] = transform.FindChild((i + 1) + "");
			scaleLineFire[i] = lineFire[i].localScale.x;
		}

		fire = transform.FindChild ("S_2_ROPE_fire");
		// Cached before anything moves, so a fresh round can put the fire back at the rope's
		// start.
		firePosition = fire.position;
	}

	/// <summary>
	/// Must be called after Start, since it reads the lineFire, scaleLineFire, fire and
	/// firePosition values set there.
	/// </summary>
	public void StartCount() {
		// A StartGame value of 1 resumes a saved round: segments before the saved one are
		// collapsed to zero, and the saved one gets its stored scale. Any other value restores the
		// full rope and starts fresh; a value of 2 (a level cleared) also calls PlusHint.
		if (PlayerPrefs.GetInt ("StartGame", 0) == 1) {
			// Falls back to 45 when no saved value exists, which is shorter than a fresh round's
			// 60.
			timeup = PlayerPrefs.GetInt ("timeup", 45);
			// A saved index outside 0 to 5 reaches the default case, so no coroutine starts and
			// the fuse does not burn.
			switch (PlayerPrefs.GetInt ("currentLineFire", 0)) {
			case 0:
				lineFire [0].localScale = new Vector3 (PlayerPrefs.GetFloat ("scaleLineFire"), 1, 1);
				// Places the fire with the same formula the matching coroutine uses each tick; for
				// example, sprite width 2, saved scale 0.5 and scalex 1 put it 1 unit left of the
				// segment pivot.
				fire.position = new Vector3 (lineFire [0].position.x - lineFire [0].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * PlayerPrefs.GetFloat ("scaleLineFire") * scalex, lineFire [0].position.y, lineFire [0].position.z);
				StartCoroutine (FixLineFire1 ());
				break;
			case 1:
				lineFire [0].localScale = new Vector3 (0, 1, 1);
				lineFire [1].localScale = new Vector3 (PlayerPrefs.GetFloat ("scaleLineFire"), 1, 1);
				fire.position = new Vector3 (lineFire[1].position.x, lineFire [1].position.y + lineFire [1].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * PlayerPrefs.GetFloat ("scaleLineFire"), lineFire [1].position.z);
				StartCoroutine (FixLineFire2 ());
				break;
			case 2:
				lineFire [0].localScale = new Vector3 (0, 1, 1);
				lineFire [1].localScale = new Vector3 (0, 1, 1);
				lineFire [2].localScale = new Vector3 (PlayerPrefs.GetFloat ("scaleLineFire"), 1, 1);
				fire.position = new Vector3 (lineFire [2].position.x - lineFire [2].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * PlayerPrefs.GetFloat ("scaleLineFire") * scalex, lineFire [2].position.y, lineFire [2].position.z);
				StartCoroutine (FixLineFire3 ());
				break;
			case 3:
				lineFire [0].localScale = new Vector3 (0, 1, 1);
				lineFire [1].localScale = new Vector3 (0, 1, 1);
				lineFire [2].localScale = new Vector3 (0, 1, 1);
				lineFire [3].localScale = new Vector3 (PlayerPrefs.GetFloat ("scaleLineFire"), 1, 1);
				fire.position = new Vector3 (lineFire [3].position.x, lineFire [3].position.y - lineFire [3].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * PlayerPrefs.GetFloat ("scaleLineFire"), lineFire[2].position.z);
				StartCoroutine (FixLineFire4 ());
				break;
			case 4:
				lineFire [0].localScale = new Vector3 (0, 1, 1);
				lineFire [1].localScale = new Vector3 (0, 1, 1);
				lineFire [2].localScale = new Vector3 (0, 1, 1);
				lineFire [3].localScale = new Vector3 (0, 1, 1);
				lineFire [4].localScale = new Vector3 (PlayerPrefs.GetFloat ("scaleLineFire"), 1, 1);
				fire.position = new Vector3 (lineFire [4].position.x + lineFire [4].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * PlayerPrefs.GetFloat ("scaleLineFire") * scalex, lineFire [4].position.y, lineFire[2].position.z);
				StartCoroutine (FixLineFire5 ());
				break;
			case 5:
				lineFire [0].localScale = new Vector3 (0, 1, 1);
				lineFire [1].localScale = new Vector3 (0, 1, 1);
				lineFire [2].localScale = new Vector3 (0, 1, 1);
				lineFire [3].localScale = new Vector3 (0, 1, 1);
				lineFire [4].localScale = new Vector3 (0, 1, 1);
				lineFire [5].localScale = new Vector3 (PlayerPrefs.GetFloat ("scaleLineFire"), 1, 1);
				fire.position = new Vector3 (lineFire [5].position.x, lineFire [5].position.y + lineFire [5].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * PlayerPrefs.GetFloat ("scaleLineFire"), lineFire[2].position.z);
				StartCoroutine (FixLineFire6 ());
				break;
			default:
				break;
			}
		} else {
			// Only timeup is reset here; minustime keeps whatever count it had.
			timeup = 60;
			for (int i = 0; i < 6; i++) {
				lineFire [i].localScale = new Vector3 (scaleLineFire [i], 1, 1);
			}
			fire.position = firePosition;
			if (PlayerPrefs.GetInt ("StartGame", 0) == 2) {
				FindObjectOfType<HintController> ().PlusHint ();
			}
			StartCoroutine (FixLineFire1());
		}
			
		// The "sound" preference defaults to 1, so sound plays unless it has been set to something
		// else.
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			audioFire.Play ();
		}
	}

	IEnumerator FixLineFire1()
	{
		while (true)
		{
			// Saving before the first wait means a round resumed straight after starting comes
			// back to segment 0 rather than an older index.
			PlayerPrefs.SetInt ("currentLineFire", 0);
			PlayerPrefs.SetFloat ("scaleLineFire", lineFire [0].localScale.x);
			PlayerPrefs.Save ();

			// One tick is 60 / 900 s, about 0.067 s, which gives 15 ticks per second.
			yield return new WaitForSeconds (60f / 900f);
			// While the interstitial flag is 1, the loop only waits, so the fuse is frozen and
			// nothing is saved.
			while (PlayerPrefs.GetInt ("interstitialopenned", 0) == 1) {
				yield return new WaitForSeconds (60f / 900f);
			}

			// This local scalex shadows the field, so this.scalex is the aspect factor on the next
			// line.
			float scalex = lineFire [0].localScale.x - speedTime;
			float firex = lineFire [0].position.x - lineFire [0].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * scalex * this.scalex;
			// As the scale shrinks, firex rises toward this segment's pivot; burning goes on until
			// it reaches segment 1's x.
			if (firex < lineFire [1].position.x) {
				PlayerPrefs.SetInt ("currentLineFire", 0);
				PlayerPrefs.SetFloat ("scaleLineFire", scalex);
				PlayerPrefs.Save ();

				lineFire [0].localScale = new Vector3 (scalex, 1, 1);
				fire.position = new Vector3 (firex, lineFire [0].position.y, lineFire [0].position.z);
			} else {
				// The segment is collapsed and the next coroutine is started before break ends
				// this one, so the chain hands over in one step.
				lineFire [0].localScale = new Vector3 (0, 1, 1);
				StartCoroutine (FixLineFire2 ());
				break;
			}
		}
	}

	IEnumerator FixLineFire2()
	{
		while (true)
		{
			yield return new WaitForSeconds (60f / 900f);
			while (PlayerPrefs.GetInt ("interstitialopenned", 0) == 1) {
				yield return new WaitForSeconds (60f / 900f);
			}

			float scalex = lineFire [1].localScale.x - speedTime;
			// Vertical segments use sprite width times scale with no aspect factor; the fire falls
			// toward the pivot until it reaches segment 2's y.
			float firey = lineFire [1].position.y + lineFire [1].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * scalex;
			if (firey > lineFire [2].position.y) {
				PlayerPrefs.SetInt ("currentLineFire", 1);
				PlayerPrefs.SetFloat ("scaleLineFire", scalex);
				PlayerPrefs.Save ();

				lineFire [1].localScale = new Vector3 (scalex, 1, 1);
				fire.position = new Vector3 (lineFire [1].position.x, firey, lineFire [0].position.z);
			} else {
				lineFire [1].localScale = new Vector3 (0, 1, 1);
				StartCoroutine (FixLineFire3 ());
				break;
			}
		}
	}

	IEnumerator FixLineFire3()
	{
		while (true) {
			yield return new WaitForSeconds (60f / 900f);
			while (PlayerPrefs.GetInt ("interstitialopenned", 0) == 1) {
				yield return new WaitForSeconds (60f / 900f);
			}

			float scalex = lineFire [2].localScale.x - speedTime;
			float firex = lineFire [2].position.x - lineFire [2].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * scalex * this.scalex;
			// Same rightward pass as segment 0, with the hand-over at segment 3's x.
			if (firex < lineFire [3].position.x) {
				PlayerPrefs.SetInt ("currentLineFire", 2);
				PlayerPrefs.SetFloat ("scaleLineFire", scalex);
				PlayerPrefs.Save ();

				lineFire [2].localScale = new Vector3 (scalex, 1, 1);
				fire.position = new Vector3 (firex, lineFire [2].position.y, lineFire [2].position.z);
			} else {
				lineFire [2].localScale = new Vector3 (0, 1, 1);
				StartCoroutine (FixLineFire4 ());
				break;
			}
		}
	}

	IEnumerator FixLineFire4()
	{
		while (true) {
			yield return new WaitForSeconds (60f / 900f);
			while (PlayerPrefs.GetInt ("interstitialopenned", 0) == 1) {
				yield return new WaitForSeconds (60f / 900f);
			}

			float scalex = lineFire [3].localScale.x - speedTime;
			// Here the fire rises toward the pivot, and burning continues while it stays below
			// segment 4's y.
			float firey = lineFire [3].position.y - lineFire [3].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * scalex;
			if (firey < lineFire [4].position.y) {
				PlayerPrefs.SetInt ("currentLineFire", 3);
				PlayerPrefs.SetFloat ("scaleLineFire", scalex);
				PlayerPrefs.Save ();

				lineFire [3].localScale = new Vector3 (scalex, 1, 1);
				fire.position = new Vector3 (lineFire [3].position.x, firey, lineFire [0].position.z);
			} else {
				lineFire [3].localScale = new Vector3 (0, 1, 1);
				StartCoroutine (FixLineFire5 ());
				break;
			}
		}
	}

	IEnumerator FixLineFire5()
	{
		while (true) {
			yield return new WaitForSeconds (60f / 900f);
			while (PlayerPrefs.GetInt ("interstitialopenned", 0) == 1) {
				yield return new WaitForSeconds (60f / 900f);
			}

			float scalex = lineFire [4].localScale.x - speedTime;
			// The offset is added, so the fire moves left toward the pivot until it passes segment
			// 5's x.
			float firex = lineFire [4].position.x + lineFire [4].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * scalex * this.scalex;

			// Near the end of segment 5 (scale below 0.15), and throughout segment 6, ticks are
			// counted. Every timeup/4 ticks (every tick once that is 0) the warning sound plays
			// and timeup drops by one, so the warnings come faster. Example: with timeup 60, the
			// first warning comes after 15 ticks and the next after 59/4 = 14.
			if (scalex < 0.15f) {
				minustime++;
				if (minustime >= timeup / 4) {
					if (!audio.isPlaying) {
						if (PlayerPrefs.GetInt ("sound", 1) == 1) {
							audio.Play ();
						}
						timeup--;
						PlayerPrefs.SetInt ("timeup", timeup);
						PlayerPrefs.Save ();
						minustime = 0;
					} else {
						// If the previous warning is still playing, the counter is pulled back so
						// it stays at the threshold and the warning is retried on the next tick.
						minustime--;
					}
				}
			}

			if (firex > lineFire [5].position.x) {
				PlayerPrefs.SetInt ("currentLineFire", 4);
				PlayerPrefs.SetFloat ("scaleLineFire", scalex);
				PlayerPrefs.Save ();

				lineFire [4].localScale = new Vector3 (scalex, 1, 1);
				fire.position = new Vector3 (firex, lineFire [4].position.y, lineFire [4].position.z);
			} else {
				lineFire [4].localScale = new Vector3 (0, 1, 1);
				StartCoroutine (FixLineFire6 ());
				break;
			}
		}
	}

	IEnumerator FixLineFire6()
	{
		while (true) {
			yield return new WaitForSeconds (60f / 900f);
			while (PlayerPrefs.GetInt ("interstitialopenned", 0) == 1) {
				yield return new WaitForSeconds (60f / 900f);
			}

			// In the last segment the warning counter advances on every tick, with no scale
			// threshold.
			minustime++;
			print (timeup + " - " + minustime);

			if (minustime >= timeup / 4) {
				if (!audio.isPlaying) {
					if (PlayerPrefs.GetInt ("sound", 1) == 1) {
						audio.Play ();
					}
					timeup--;
					PlayerPrefs.SetInt ("timeup", timeup);
					PlayerPrefs.Save ();
					minustime = 0;
				} else {
					minustime--;
				}
			}

			float scalex = lineFire [5].localScale.x - speedTime;
			float firey = lineFire [5].position.y + lineFire [5].GetComponent<SpriteRenderer> ().sprite.bounds.size.x * scalex;
			// The last segment has no next segment to reach, so it ends once its scale hits zero
			// or goes below.
			if (scalex > 0) {
				PlayerPrefs.SetInt ("currentLineFire", 5);
				PlayerPrefs.SetFloat ("scaleLineFire", scalex);
				PlayerPrefs.Save ();

				lineFire [5].localScale = new Vector3 (scalex, 1, 1);
				fire.position = new Vector3 (lineFire [5].position.x, firey, lineFire [0].position.z);
			} else {
				lineFire [5].localScale = new Vector3 (0, 1, 1);
				// Disabling these colliders keeps the bomb, sound and hint buttons from taking
				// input during the 4 second explosion.
				buttonBom.GetComponent<Collider> ().enabled = false;
				buttonSound.GetComponent<Collider> ().enabled = false;
				buttonHint.GetComponent<Collider> ().enabled = false;

				// Looks up MainMap twice; both its coroutines and its items are cleared before the
				// explosion plays.
				FindObjectOfType<MainMap> ().StopAllCoroutines ();
				FindObjectOfType<MainMap> ().destroyAllItem ();

				Destroy (ropeFire);

				// Setting StartGame to 0 makes the next StartCount build a fresh rope instead of
				// resuming this finished one.
				PlayerPrefs.SetInt ("StartGame", 0);
				PlayerPrefs.Save ();

				if (PlayerPrefs.GetInt ("sound", 1) == 1) {
					audioBoom.Play ();
				}
				bomNo.GetComponent<ParticleSystem> ().Play ();

				// The 4 second wait lets the boom sound and particles play before the scene
				// changes.
				yield return new WaitForSeconds (4f);
				Application.LoadLevel ("GameOver");
				break;
			}
		}
	}
}
