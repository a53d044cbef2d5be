/*
 * Makes one board tile. It loads the tile's normal and selected sprites from the chosen skin's
 * folder, sizes the tile to a MainMap cell and places it by grid index. Clicks fill
 * MainMap.selectOne and selectTwo. Start must run before SetSpriteIndex, because it sets the
 * folder path and the cell sizes used later.
 */
using UnityEngine;
using System.Collections;

public class ItemController : MonoBehaviour {
	
	
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public int x;
	public int y;
	public float Cell_Width;
	public float Cell_Hight;
	/// <summary>
	/// -1 until a sprite index is assigned.
	/// </summary>
	public int indexItem = -1;
	
	private Sprite sprite;
	public MainMap mainmap;
	public AudioSource audio;
	private Sprite sprite1;
	private Sprite sprite2;
	private string str;
	public float TyLeManHinh;
	// Use this for initialization
	void Start () {
		// Builds a path such as Images/item1/ when chooseskin is 1.
		str = "Images/item" + PlayerPrefs.GetInt ("chooseskin") + "/";
		mainmap = FindObjectOfType<MainMap> ();
		up = true;
		down = true;
		left = true;
		right = true;		
		Cell_Width = mainmap.CELL_WIDTH;
		Cell_Hight = mainmap.CELL_HIGHT;
		TyLeManHinh = mainmap.TyLeManHinh;
	}
	
	public void SetSpriteIndex(int index){
		indexItem = index;
		sprite = Resources.Load (str + index, typeof(Sprite)) as Sprite;
		// The _1 sprite is the selected look that setOnTouchDown swaps in.
		sprite1 = Resources.Load (str + index + "_1", typeof(Sprite)) as Sprite;
		StartCoroutine (setSpriteItem());
		
		
	}
	
	public void SetSpriteIndex(string str){		
		// If the text does not parse, TryParse sets indexItem to 0, though the sprites still load
		// from the raw string.
		int.TryParse (str, out indexItem);
		
		sprite = Resources.Load (this.str + str, typeof(Sprite)) as Sprite;
		sprite1 = Resources.Load (this.str + str + "_1", typeof(Sprite)) as Sprite;
		StartCoroutine (setSpriteItem());
	}
	
	/// <summary>
	/// Counts columns leftward from the right edge and rows downward from the top. Cell (0, 0) sits
	/// 1.5 cells in from the top-right corner, and each step moves one cell width or height.
	/// </summary>
	public void SetPosition(int x, int y){
		transform.position = new Vector3 ((Camera.main.orthographicSize * TyLeManHinh) - Cell_Width * 3 / 2 - Cell_Width * x,
		                                  Camera.main.orthographicSize - Cell_Hight * 3 / 2 - Cell_Hight * y,
		                                  transform.position.z);
	}
	
	void OnMouseDown(){		
		if (PlayerPrefs.GetInt ("sound") == 1) {
			audio.Play ();
		}
		// A click first clears any hint shown.
		if (mainmap.hintPress) {
			mainmap.DeleteHint ();
		}
		// No selection: this tile becomes selectOne. Clicking selectOne again deselects it. Any
		// other tile becomes selectTwo and keeps selectOne, for MainMap to resolve.
		if (mainmap.selectOne == null) {
			setOnTouchDown ();
			mainmap.selectOne = gameObject;
		} else if (mainmap.selectOne == gameObject) {
			setOnTouchUp ();
			mainmap.selectOne = null;
		} else {
			setOnTouchDown ();
			mainmap.selectTwo = gameObject;	
		}
	}
	
	public void setOnTouchDown(){
		GetComponent<SpriteRenderer> ().sprite = sprite1;
	}
	public void setOnTouchUp(){
		GetComponent<SpriteRenderer> ().sprite = sprite;
	}
	
	
	/// <summary>
	/// After a 0.01-second wait, shows the normal sprite and scales it to fill one cell; a 0.5-wide
	/// sprite in a 1-wide cell gets scale 2.
	/// </summary>
	private IEnumerator setSpriteItem(){
		yield return new WaitForSeconds (0.01f);
		GetComponent<SpriteRenderer> ().sprite = sprite;
		transform.localScale = new Vector3 (Cell_Width / sprite.bounds.size.x, 
		                                    Cell_Hight / sprite.bounds.size.y, 1);
	}
}
