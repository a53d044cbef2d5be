/*
 * Fetches the more-apps list from the Android plugin as one tagged string when the scene starts,
 * splits it into entries and passes each one to MoreAppController.LoadApp. Escape leaves the
 * scene: it goes to StartGame with backtomenu set to 1 while the moreappsclick preference is 0,
 * and to GameOver otherwise.
 */
using System;
using UnityEngine;

public class PluginIOS : MonoBehaviour {

	public GameObject ListApp, MoreApp;
    public static string GetList()
    {
        AndroidJavaClass pluginClass = new AndroidJavaClass("com.garvolix.android.picachu2.Plugin");
        return pluginClass.CallStatic<string>("GetListMoreApp");
    }
    static string GetListMoreApp()
    {
        Debug.Log("Get List More App");
        return GetList();
    }
    void Start () {
		GetListMoreApps ();
    }
	public void GetListMoreApps(){
		ListApp.SetActive (true);
		string list = GetListMoreApp ();
		// Entries are 'App:' blocks, each holding 'Title:' then the name, 'URL:', 'AdImage:',
		// 'Description:' and 'AppId:' in that order, so
		// 'App:Title:AURL:uAdImage:iDescription:dAppId:x' gives name A, link u, image i,
		// description d and id x. A piece missing any of these tags makes a [1] index throw.
		string[] substring1=list.Split (new String[]{"App:"},StringSplitOptions.None);
		foreach (string substr1 in substring1){
			if (!substr1.Equals (string.Empty)) {
				
				string[] substring2=substr1.Split (new String[]{"Title:"},StringSplitOptions.None);
				foreach (string substr2 in substring2){
					if (!substr2.Equals (string.Empty)) {
						string[] substr3 = substr2.Split (new String[] {
							    "URL:"
						    }, StringSplitOptions.None);
						string nameApp = substr3 [0];
						string[] substr4 = substr3 [1].Split (new String[] {
							    "AdImage:"
						    }, StringSplitOptions.None);
						string linkApp = substr4 [0];
						string[] substr5 = substr4 [1].Split (new String[] {
							    "Description:"
						    }, StringSplitOptions.None);
						string image = substr5 [0];
						string[] substr6 = substr5 [1].Split (new String[] {
							    "AppId:"
						    }, StringSplitOptions.None);
						string description = substr6 [0];
						string appId = substr6 [1];
						MoreApp.GetComponent<MoreAppController> ().LoadApp (image, nameApp, description, linkApp,appId);
					}
				}
			}
		}
	}
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackForm ();
		}
	}
	public void BackForm ()
	{
				if (PlayerPrefs.GetInt ("moreappsclick", 0) == 0) {
						PlayerPrefs.SetInt ("backtomenu", 1);
						Application.LoadLevel ("StartGame");
				} else {
						Application.LoadLevel ("GameOver");
				}
	}
}
