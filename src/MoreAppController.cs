using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MoreAppController : MonoBehaviour {
	public GameObject AppEntryPanel;
	public GameObject AppScrollList;
	void Start(){
		// Each cell is half the screen width less 40 px, with a 3:1 aspect. For example, a width
		// of 1080 gives 500 x 166.67.
		AppScrollList.GetComponent<GridLayoutGroup>().cellSize= new Vector2(Screen.width/2f-40f,(Screen.width/2f-40f)/3f);
		AdsControllerNew.HideBannerAds ();
		AdsControllerNew.IsBannerHideWhenShow=true;
	}
	public void LoadApp (string image,string nameApp,string description,string linkApp,string appId) {
		// This is an integer factor: 1080 px gives 1, 1280 gives 2, and widths below 640 give 0,
		// so the scaled font sizes become 0.
		int density=(int)(Screen.width/640);
		GameObject appEntry=(GameObject)Instantiate (AppEntryPanel);
		appEntry.transform.parent=AppScrollList.transform;
		appEntry.GetComponent <DetailAppController>().SetLink(linkApp);
		appEntry.GetComponent <DetailAppController>().SetAppId(appId);
		// The prefab's children must be named exactly "Image", "Name" and "Description"; otherwise
		// Find returns null.
		Transform imageApp = appEntry.transform.Find ("Image");
		Transform nnameApp=appEntry.transform.Find ("Name");
		Transform descriptionApp=appEntry.transform.Find ("Description");
		Image imagesApp=imageApp.GetComponent<Image>();

		Text name=nnameApp.GetComponent <Text>();
		Text description1 = descriptionApp.GetComponent <Text>();
		name.text = nameApp;
		name.fontSize = name.fontSize * density;
		description1.text = description;
		description1.fontSize = description1.fontSize * density;
		StartCoroutine (LoadUrlAsync (image,imagesApp));
	}
	IEnumerator LoadUrlAsync(string url,Image image)
    {
		
        WWW www = new WWW(url);
        yield return www;
		image.sprite= Sprite.Create (www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f,0.5f));
	
						Debug.Log ("LoadUrlAsynce!");
    }
}
