// Stand-in for the maker's Android plugin and the server behind it, which can't be had: what the
// server would send is read from files in persistentDataPath. moreapps.txt is the list of more apps,
// promotion.txt the promotion to show on resume, installed.txt the app ids installed on the device,
// one a line. A file that is absent reads as empty.
using System;
using System.IO;
using UnityEngine;

namespace com.garvolix.android.picachu2
{
	public static class Plugin
	{
		static string Read(string file)
		{
			string path = Path.Combine(Application.persistentDataPath, file);
			return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
		}

		public static string GetListMoreApp() { return Read("moreapps.txt"); }

		public static string GetInterstitialAdsCanShow() { return Read("promotion.txt"); }

		public static bool CanOpenURLApp(string appId)
		{
			return Array.Exists(Read("installed.txt").Split('\n'), line => line.Trim() == appId.Trim());
		}
	}
}
