using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host on a fresh data folder and drives it as the host does: typed commands,
/// frames, and the scene's objects. A script exception fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string data = Directory.CreateTempSubdirectory("game").FullName;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
		Console.SetOut(output);
		AdsControllerNew.IsButtonClick = true;
		AdsControllerNew.IsStartRequest = AdsControllerNew.IsRequestInterstitial = false;
		AdsControllerNew.IsBannerOnScreen = AdsControllerNew.IsBannerLoaded = AdsControllerNew.IsBannerHideWhenShow = false;
		AdsControllerNew.LoadBannerFail = AdsControllerNew.LoadInterestFail = false;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		foreach (string setting in new[] { "SCREEN_WIDTH", "SCREEN_HEIGHT", "SCREEN_DPI", "INTERNET", "WWW_ROOT" })
			Environment.SetEnvironmentVariable(setting, null);
		Assert.Empty(Engine.errors);
	}

	protected string Out { get { return output.ToString(); } }

	protected static int Count(string text, string part) { return text.Split(part).Length - 1; }

	protected static void Start() { Host.Start(); }

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Host.Run(command);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static string SpriteOf(GameObject go) { return go.GetComponent<SpriteRenderer>().sprite.name; }

	protected static MainMap Map { get { return UnityEngine.Object.FindObjectOfType<MainMap>(); } }

	/// <summary>From the menu, after its open animation, Play, until the board is laid and the fuse burns.</summary>
	protected static void Play()
	{
		Start();
		Run("wait 1.5", "tap Play", "wait 2");
	}

	protected static void Tap(GameObject go)
	{
		Vector3 p = go.transform.position;
		Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	/// <summary>The tiles on the board, by cell.</summary>
	protected static List<GameObject> Tiles()
	{
		MainMap map = Map;
		List<GameObject> tiles = new List<GameObject>();
		for (int x = 1; x <= map.COL; x++)
			for (int y = 1; y <= map.ROW; y++)
				if (map.itemMap[x][y] != null) tiles.Add(map.itemMap[x][y]);
		return tiles;
	}

	protected static int Type(GameObject tile) { return tile.GetComponent<ItemController>().indexItem; }

	/// <summary>Two tiles that can go together.</summary>
	protected static GameObject[] Pair()
	{
		List<GameObject> tiles = Tiles();
		return tiles.SelectMany(a => tiles.Where(b => a != b && Map.TimDuongDi(a, b)).Select(b => new[] { a, b })).First();
	}

	/// <summary>Taps two tiles that can go together, and returns them.</summary>
	protected static GameObject[] MatchAPair()
	{
		GameObject[] pair = Pair();
		Tap(pair[0]);
		Tap(pair[1]);
		return pair;
	}

	/// <summary>A saved game at that level and fuse: the board of 16 x 8 cells holds only these tiles (x, y, type).</summary>
	protected static void SaveGame(int level, int segment, float scale, params int[][] tiles)
	{
		string[] cells = Enumerable.Repeat("-1", 16 * 8).ToArray();
		foreach (int[] t in tiles) cells[(t[0] - 1) * 8 + t[1] - 1] = t[2].ToString();
		PlayerPrefs.SetString("mainMap", string.Join(" ", cells) + " ");
		PlayerPrefs.SetInt("ROW", 8);
		PlayerPrefs.SetInt("COL", 16);
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetInt("StartGame", 1);
		PlayerPrefs.SetInt("backtomenu", 0);
		PlayerPrefs.SetInt("currentLineFire", segment);
		PlayerPrefs.SetFloat("scaleLineFire", scale);
		PlayerPrefs.Save();
	}

	/// <summary>Starts the host on the saved game, which goes straight back to it.</summary>
	protected static void Resume(int level, params int[][] tiles)
	{
		SaveGame(level, 0, 0.4f, tiles);
		Start();
		Run("wait 1.5");
	}
}
