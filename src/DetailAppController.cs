/*
 * Holds one listed app's link and id, which MoreAppController.LoadApp sets; Click opens the link
 * in the browser only when the Android plugin's CanOpenURLApp returns false for that id.
 */
using UnityEngine;

public class DetailAppController : MonoBehaviour {

	string linkApp=string.Empty;
	string appId=string.Empty;
    public static bool CanOpenURLApp(string appid)
    {
        using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.garvolix.android.picachu2.Plugin"))
        {
            return pluginClass.CallStatic<bool>("CanOpenURLApp", appid);
        }
    }
    static bool CanOpenURL(string appID)
    {
        return CanOpenURLApp(appID);
    }
	public void SetLink (string str) {
		linkApp=str;
	}
	public void SetAppId(string appid){
		appId=appid;
	}
	public string GetLink()
	{
		return linkApp;
	}
	public string GetAppId()
	{
		return appId;
	}
		public void Click ()
	{
			if (!CanOpenURL(GetAppId ())) {
				Application.OpenURL (GetLink ());
			}
	}
}
