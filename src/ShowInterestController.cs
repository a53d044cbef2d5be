/*
 * Shows a full-screen interstitial image from the Android plugin each time the app resumes while
 * none is showing. The plugin string gives a target link, an image URL and a notification id. The
 * image is downloaded and cached under GetDataPath the first time, then read from that file on
 * later shows. CloseFullAds and ShowApp hide the overlay again, and ShowApp also opens the link.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;

public class ShowInterestController : MonoBehaviour {
	public GameObject InterestialAds;
	public GameObject chooseSkin;
	public Image ImageShowInteres;
	public GameObject imageBlack;
	string linkDown;
	string sNotificationID;
	Texture2D texture;
	/// <summary>
	/// True while the overlay is up; a resume skips fetching while it is set.
	/// </summary>
	public bool isShowInterstitial;
	public GameObject closeApp;
	void Start(){
		InterestialAds.SetActive (false);
		imageBlack.SetActive (false);
		SetShowInters(false);
	}
	void OnApplicationPause(bool pause){
		if (pause) {
			Debug.Log ("Backgroundddd");
		} else {
			if (!GetShowInters()){
				GetInterstitialCanShow ();
			}
		}
	}


	public bool GetShowInters(){
		return isShowInterstitial;
	}
	public void SetShowInters(bool show){
		isShowInterstitial=show;
	}
    public static string GetInterstitial()
    {
        AndroidJavaClass pluginClass = new AndroidJavaClass("com.garvolix.android.picachu2.Plugin");
        return pluginClass.CallStatic<string>("GetInterstitialAdsCanShow");
    }

    static string GetInterestitialCan()
    {
        return GetInterstitial();
    }
	static void JustShowBanner(string sNotiID){
	}
	static void UserJustShowBanner(string sNotiID){
	}
	

	/// <summary>
	/// When offline, nothing happens; an empty plugin result hides the overlay and its backdrop.
	/// </summary>
	public void GetInterstitialCanShow(){
				if (Application.internetReachability != NetworkReachability.NotReachable) {
						string result = GetInterestitialCan ();
					if (!result.Equals(string.Empty)) {
								
						// The result is read as link, 'Interestitial:', image URL,
						// 'NotificationID', id, so 'aInterestitial:bNotificationID7' gives link a,
						// image URL b and id 7.
						string[] substrings = result.Split (new String[] {
					"Interestitial:"
					}, StringSplitOptions.None);
						linkDown = substrings [0];
						string[] substring1 = substrings [1].Split (new String[] {
					"NotificationID"
					}, StringSplitOptions.None);
						sNotificationID = substring1 [1];
						string imageUrl = substring1 [0];
						// The cache file name is the URL text after the fixed upload prefix, with
						// slashes turned into underscores so it is one flat file; a URL without
						// that prefix makes the [1] index throw.
						string[] substring2 = imageUrl.Split (new String[] {
					"http://ralnofen.com/notifications/adv/public/upload/images/"
				}, StringSplitOptions.None);
						string fileImage = substring2 [1].Replace ("/", "_");
						string[] substring3 = fileImage.Split (new String[] {
					".png"
				}, StringSplitOptions.None);
						Debug.Log ("Show Interstitial:" + fileImage);
						int type = 0;
						// Type is 1 when '.png' occurs exactly once in the name and 0 otherwise;
						// it picks PNG or JPG when caching, so 'a_b.png' gives 1 and 'a_b.jpg'
						// gives 0.
						if (substring3.Length == 2) {
								type = 1;
						}
						Debug.Log ("Show Interstitial:" + type);
						
						if (!CheckImageInDevice (fileImage)) {
							Debug.Log ("Show Interstitial:Image not in device");
							Image imagesShowInter = ImageShowInteres.GetComponent<Image> ();
							StartCoroutine (LoadUrlAsync (imageUrl, imagesShowInter, fileImage, type));
						}else {
							Debug.Log ("Show Interstitial:Image in device");
							Image imagesShowInter = ImageShowInteres.GetComponent<Image> ();
							StartCoroutine (RestoreImageInDevice (fileImage, imagesShowInter));
						}
				} else {
						InterestialAds.SetActive (false);
						imageBlack.SetActive (false);
				}
		}
	}
	IEnumerator RestoreImageInDevice(string fileImage,Image image)
	{
		Debug.Log ("Show Interstitial:Restore Image In Device");
		WWW www = new WWW ("file://" + GetDataPath () + "/" + fileImage);
		yield return www;
		texture = www.texture;
		
		InterestialAds.SetActive (true);
		imageBlack.SetActive(true);
		SetShowInters (true);
		Sprite sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
		// The overlay's x scale is the image aspect over the screen aspect, and the close button
		// gets the inverse so it keeps its shape: a 2:1 image on a 16:9 screen gives 1.125 and
		// about 0.889.
		InterestialAds.transform.localScale = new Vector3 ((sprite.bounds.size.x / sprite.bounds.size.y)/((1f*Screen.width) / Screen.height), 1f, 1f);
		closeApp.transform.localScale = new Vector3 ((1f*Screen.width/ Screen.height)/(sprite.bounds.size.x / sprite.bounds.size.y) , 1f, 1f);
		image.sprite = sprite;
		
		JustShowBanner(sNotificationID);
		AdsControllerNew.HideBannerAds ();
		
		AdsControllerNew.IsButtonClick = false;
	}
	void SaveImageInDevice(Texture2D texture,string fileImage, int type)
	{
		Debug.Log ("Show Interstitial:Save Image In Device");
		byte[] bytes;
		// The texture is re-encoded; the downloaded bytes are not stored as they came.
		if (type == 0) {
			
						bytes = texture.EncodeToJPG ();
		
				} else {
						bytes = texture.EncodeToPNG ();
				}
		File.WriteAllBytes (GetDataPath () + "/" + fileImage, bytes);
	}
	public bool CheckImageInDevice(string fileImage)
	{
		if (!File.Exists (GetDataPath () + "/" + fileImage)) {

			return false;
				} else {
			return true;
		}
	}
	IEnumerator LoadUrlAsync(string url,Image image,string fileImage, int type)
    {
		WWW www = new WWW(url);
			yield return www;
		// A failed download shows and caches nothing; the next resume asks again.
		if (www.error != null) {
			yield break;
		}
		texture = www.texture;
		// Cached before display, so the next resume takes the restore path.
		SaveImageInDevice (texture, fileImage, type);
		
		InterestialAds.SetActive (true);
		imageBlack.SetActive(true);
		SetShowInters (true);
		Sprite sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
		InterestialAds.transform.localScale = new Vector3 ((sprite.bounds.size.x / sprite.bounds.size.y)/((1f*Screen.width) / Screen.height), 1f, 1f);
		closeApp.transform.localScale = new Vector3 ((1f*Screen.width/ Screen.height)/(sprite.bounds.size.x / sprite.bounds.size.y) , 1f, 1f);
		image.sprite = sprite;
		JustShowBanner(sNotificationID);
		AdsControllerNew.HideBannerAds ();
		
		AdsControllerNew.IsButtonClick = false;

    }
	
	public void CloseFullAds(){
		InterestialAds.SetActive (false);
		imageBlack.SetActive(false);
		// IsButtonClick, which is cleared when the overlay appears, is set back only while the
		// chooseSkin panel is inactive.
		if (!chooseSkin.activeSelf) {
						AdsControllerNew.IsButtonClick = true;
				}
		AdsControllerNew.ShowBannerAds();
		SetShowInters (false);
	}
	public void ShowApp(){
		InterestialAds.SetActive (false);
		imageBlack.SetActive(false);
		SetShowInters (false);
		if (!chooseSkin.activeSelf) {
			AdsControllerNew.IsButtonClick = true;
		}
		Application.OpenURL (linkDown);
	}



	IEnumerator hideBanner()
	{
		// Polls every 0.1 s until a banner is loaded, then hides it.
		while (!AdsControllerNew.IsBannerLoaded) {
			yield return new WaitForSeconds(0.1f);
		}
		AdsControllerNew.HideBannerAds ();
	}

    public static string GetDataPath()
    {
			// On iOS it drops the last five characters and the final segment of dataPath and adds
			// /Documents, so /var/app/X.app/Data becomes /var/app/Documents; if that folder is
			// missing, persistentDataPath is used, as on other platforms.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
						String path = Application.dataPath.Substring (0, Application.dataPath.Length - 5);
						path = path.Substring (0, path.LastIndexOf ('/'));
						path = path + "/Documents";
						if (Directory.Exists (path)) {
								return path;
						} else {
								return Application.persistentDataPath;
						}
				} else {
						return Application.persistentDataPath;
				}


	}

}
