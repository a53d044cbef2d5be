// Stand-in for the Unity engine (not Unity's code): the device side. Screen, camera, input, the
// application (scene loading, URLs, quitting, platform, network, data folder), the log, and
// PlayerPrefs kept in a file in persistentDataPath. Settings come from the environment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Screen
	{
		static int Setting(string name, int fallback)
		{
			return int.TryParse(Environment.GetEnvironmentVariable(name), out int value) ? value : fallback;
		}

		public static int width { get { return Setting("SCREEN_WIDTH", 1280); } }
		public static int height { get { return Setting("SCREEN_HEIGHT", 720); } }
		public static float dpi { get { return Setting("SCREEN_DPI", 320); } }
	}

	/// <summary>
	/// Camera.main here is any Camera in the scene, unlike Unity, which returns the first enabled
	/// camera tagged MainCamera.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The camera of the scene.</summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
		}
	}

	public static class Input
	{
		/// <summary>
		/// Only Escape, and below only mouse button 0, are ever reported down here, whereas Unity
		/// reports any key or button pressed this frame.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && Engine.escapeFrame == Engine.frame; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDownFrame == Engine.frame; }
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
	}

	public static class QualitySettings
	{
		/// <summary>While it is above 0, frames follow a 60 Hz display and targetFrameRate is ignored.</summary>
		public static int vSyncCount = 1;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		internal static double frameTime
		{
			get { return QualitySettings.vSyncCount > 0 || targetFrameRate <= 0 ? 1.0 / 60 : 1.0 / targetFrameRate; }
		}

		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		/// <summary>
		/// Returns nothing here, unlike Unity's LoadLevelAsync, which returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(string name) { Engine.RequestScene(name); }
		/// <summary>
		/// Only prints the URL, where Unity opens it in the browser or in the app that handles it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
		public static void Quit() { Engine.quit = true; }

		/// <summary>
		/// Always Android in this stub, whatever it runs on, unlike Unity, which reports the
		/// platform it is running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static NetworkReachability internetReachability
		{
			get { return Environment.GetEnvironmentVariable("INTERNET") == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tilematch");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		/// <summary>Reads the saved values again (a new start of the program).</summary>
		internal static void Reload() { loadedFrom = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				string file = FilePath;
				if (loadedFrom == file) return values;
				loadedFrom = file;
				values.Clear();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] f = line.Split('\t');
						if (f[1] == "i") values[f[0]] = int.Parse(f[2], CultureInfo.InvariantCulture);
						else if (f[1] == "f") values[f[0]] = float.Parse(f[2], CultureInfo.InvariantCulture);
						else values[f[0]] = f[2];
					}
				return values;
			}
		}

		static T Get<T>(string key, T fallback) { return Values.TryGetValue(key, out object v) && v is T t ? t : fallback; }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(kv.Key + "\t" + type + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(FilePath, lines);
		}
	}
}
