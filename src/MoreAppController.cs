/*
 * Builds the more-apps list. Each LoadApp call clones the entry prefab under the scroll grid,
 * passes the link and app id to the entry's DetailAppController, fills and scales its name and
 * description, then downloads its icon in a coroutine. Start sizes the grid cells for two columns
 * and hides the banner ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MoreAppController : MonoBehaviour {
	public GameObject AppEntryPanel;
	public GameObject AppScrollList;
	void Start(){
		// Each cell is half the screen width less 40 px, and three times as wide as it is tall, so
		// a 720 px screen gives 320 by about 106.7.
		AppScrollList.GetComponent<GridLayoutGroup>().cellSize= new Vector2(Screen.width/2f-40f,(Screen.width/2f-40f)/3f);
		AdsControllerNew.HideBannerAds ();
		AdsControllerNew.IsBannerHideWhenShow=true;
	}
	public void LoadApp (string image,string nameApp,string description,string linkApp,string appId) {
		// Font sizes scale with the screen width over 640 px: 1280 px doubles them, 480 px gives
		// three quarters.
		float density=Screen.width/640f;
		GameObject appEntry=(GameObject)Instantiate (AppEntryPanel);
		appEntry.transform.parent=AppScrollList.transform;
		appEntry.GetComponent <DetailAppController>().SetLink(linkApp);
		appEntry.GetComponent <DetailAppController>().SetAppId(appId);
		// Find looks up direct children named Image, Name and Description; if any is missing, the
		// GetComponent call on it throws.
		Transform imageApp = appEntry.transform.Find ("Image");
		Transform nnameApp=appEntry.transform.Find ("Name");
		Transform descriptionApp=appEntry.transform.Find ("Description");
		Image imagesApp=imageApp.GetComponent<Image>();

		Text name=nnameApp.GetComponent <Text>();
		Text description1 = descriptionApp.GetComponent <Text>();
		name.text = nameApp;
		name.fontSize = (int)(name.fontSize * density);
		description1.text = description;
		description1.fontSize = (int)(description1.fontSize * density);
		StartCoroutine (LoadUrlAsync (image,imagesApp));
	}
	IEnumerator LoadUrlAsync(string url,Image image)
    {
		
        WWW www = new WWW(url);
        yield return www;
		// A failed download leaves the entry's own image.
		if (www.error == null) {
			Texture2D texture = www.texture;
			image.sprite= Sprite.Create (texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f,0.5f));
		}
		www.Dispose ();
	
						Debug.Log ("LoadUrlAsynce!");
    }
}
