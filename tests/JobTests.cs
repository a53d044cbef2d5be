using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, run from the host as a player would.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void MenuOpensLockedPlaysItsSoundAndQuitsOnTheSecondBack()
	{
		Start();
		Run("tap Rate", "wait 0.1");
		Assert.DoesNotContain("open url", Out);
		Assert.Contains("sound: OpenSound", Out);
		Run("wait 1.5", "key escape");
		Assert.NotNull(Find("ExitText"));
		Run("wait 2.1");
		Assert.Null(Find("ExitText"));
		Run("key escape");
		Assert.False(Engine.quit);
		Run("key escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void AGameLeftRunningGoesStraightBackToIt()
	{
		Play();
		Start();
		Run("wait 0.1");
		Assert.Equal("MainGame", Engine.scene);
	}

	[Fact]
	public void ChosenSkinIsMarkedStoredAndUsedByTheNextBoard()
	{
		Start();
		Run("wait 1.5", "tap Skin", "wait 0.1");
		GameObject picker = Find("ChooseSkin"), skin1 = Find("Skin1");
		Assert.NotNull(picker);
		Assert.False(AdsControllerNew.IsButtonClick);
		Assert.Equal(Color.yellow, skin1.GetComponent<Text>().color);
		Run("tap Skin2");
		Assert.False(picker.activeSelf);
		Assert.True(AdsControllerNew.IsButtonClick);
		Assert.Equal(2, PlayerPrefs.GetInt("chooseskin"));
		Assert.Equal(Color.white, skin1.GetComponent<Text>().color);
		Assert.Equal(Color.yellow, picker.transform.Find("Skin2").GetComponent<Text>().color);
		Run("tap Play", "wait 2");
		Assert.All(Tiles(), t => Assert.StartsWith("Images/item2/", SpriteOf(t)));
	}

	[Fact]
	public void SoundOffSilencesTheGame()
	{
		Start();
		Run("wait 1.5", "tap Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.Equal("sound_off", SpriteOf(Find("Sound")));
		int before = Count(Out, "sound:");
		Run("tap Play", "wait 2");
		GameObject[] pair = Pair();
		Tap(pair[0]);
		Tap(pair[1]);
		Run("wait 1");
		Assert.Equal(before, Count(Out, "sound:"));
	}

	[Fact]
	public void PlayLaysAnEvenBoardAndMatchesJoinedTiles()
	{
		Play();
		Assert.Equal(Map.ROW * Map.COL, Tiles().Count);
		Assert.All(Tiles().GroupBy(Type), g => Assert.Equal(0, g.Count() % 2));

		GameObject[] pair = Pair();
		Tap(pair[0]);
		Assert.EndsWith("_1", SpriteOf(pair[0]));
		Tap(pair[1]);
		Assert.NotNull(Find("Line0"));
		Run("wait 0.35");
		Assert.True(pair[0] == null && pair[1] == null && Find("Line0") == null);
		Assert.Equal(20, PlayerPrefs.GetInt("CurrentScore"));
		Run("wait 0.1");
		Assert.Equal("Images/BAR_SCORE/2", SpriteOf(Find("ScoreBarDigit3")));

		GameObject a = Tiles()[0], b = Tiles().First(t => Type(t) != Type(a));
		Tap(a);
		Tap(b);
		Assert.DoesNotContain("_1", SpriteOf(a) + SpriteOf(b));
		Assert.Contains("sound: FailSound", Out);
		Tap(a);
		Tap(a);
		Assert.Null(Map.selectOne);
		Assert.DoesNotContain("_1", SpriteOf(a));
	}

	[Fact]
	public void AClearedBoardStartsTheNextLevelOnceTheInterstitialCloses()
	{
		PlayerPrefs.SetInt("hint", 1);
		Resume(0, new[] { 3, 3, 5 }, new[] { 4, 3, 5 });
		Tap(Map.itemMap[3][3]);
		Tap(Map.itemMap[4][3]);
		Run("wait 2");
		Assert.Contains("interstitial shown", Out);
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		Assert.Equal("Images/bgr_screen/NOMARL/CUT_PIKACHU_2", SpriteOf(Find("leveltext1")));
		Assert.Equal(128, Tiles().Count);
		Run("wait 3");
		Assert.NotNull(Find("leveltext1"));
		Run("wait 1");
		Assert.Null(Find("leveltext1"));
		Assert.Equal("hint2", SpriteOf(Find("Hint")));
		LineFireController fuse = UnityEngine.Object.FindObjectOfType<LineFireController>();
		Assert.Equal(new[] { 0.4f, 0.4f, 0.4f, 0.8f, 1.2f, 0.8f }, fuse.lineFire.Select(t => (float)Math.Round(t.localScale.x, 2)));
	}

	[Fact]
	public void TheFuseBurnsSegmentBySegmentWarnsFasterAndExplodes()
	{
		Play();
		LineFireController fuse = UnityEngine.Object.FindObjectOfType<LineFireController>();
		fuse.speedTime = 0.005f;
		double[] segmentStarts = new double[6];
		var warnings = new System.Collections.Generic.List<double>();
		while (Engine.scene == "MainGame" && Engine.time < 200)
		{
			Engine.Frame();
			int segment = PlayerPrefs.GetInt("currentLineFire");
			if (segmentStarts[segment] == 0) segmentStarts[segment] = Engine.time;
			if (Count(Out, "sound: WarningSound") > warnings.Count) warnings.Add(Engine.time);
			if (Engine.scene == "MainGame" && Count(Out, "sound: BoomSound") == 1 && Find("Explosion").GetComponent<ParticleSystem>().IsAlive(true))
			{
				Assert.Empty(Tiles());
				Assert.False(Find("Hint").GetComponent<Collider>().enabled);
			}
		}
		Assert.Equal("GameOver", Engine.scene);
		Assert.True(segmentStarts.Zip(segmentStarts.Skip(1), (a, b) => a < b).All(x => x));
		double[] gaps = warnings.Zip(warnings.Skip(1), (a, b) => b - a).ToArray();
		Assert.True(gaps.Length > 3 && gaps.Last() < gaps.First());
	}

	[Fact]
	public void HintDrawsAPairTakesOneAndDoesNothingAtZero()
	{
		Play();
		Run("tap Hint", "wait 0.1");
		Assert.NotNull(Find("Line0"));
		Assert.Equal("hint2", SpriteOf(Find("Hint")));
		Tap(Tiles()[5]);
		Run("wait 0.05");
		Assert.Null(Find("Line0"));
		Run("tap Hint", "wait 0.1", "tap Hint", "wait 0.1");
		Assert.Equal("hint0", SpriteOf(Find("Hint")));
		Tap(Tiles()[5]);
		Run("tap Hint", "wait 0.1");
		Assert.Null(Find("Line0"));
		Assert.Equal(0, PlayerPrefs.GetInt("hint"));
	}

	[Fact]
	public void RestartRebuildsLevelOneOnceWithAFreshFuse()
	{
		Play();
		GameObject[] pair = Pair();
		Tap(pair[0]);
		Tap(pair[1]);
		Run("wait 20");
		LineFireController fuse = UnityEngine.Object.FindObjectOfType<LineFireController>();
		Assert.True(fuse.lineFire[0].localScale.x < 0.2f);
		int starts = Count(Out, "sound: StartSound");
		Run("tap Restart", "wait 0.5");
		Assert.Single(Engine.Objects(), o => o.name == "leveltext1");
		Assert.Equal("Images/bgr_screen/NOMARL/CUT_PIKACHU_1", SpriteOf(Find("leveltext1")));
		Run("wait 1");
		Assert.DoesNotContain(Engine.Objects(), o => o.name.StartsWith("level"));
		Assert.Equal(0, Map.level);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));
		Assert.Equal(128, Tiles().Count);
		Assert.Equal(starts + 1, Count(Out, "sound: StartSound"));
		float fresh = fuse.lineFire[0].localScale.x;
		Assert.InRange(fresh, 0.35f, 0.4f);
		Run("wait 2");
		Assert.InRange(fuse.lineFire[0].localScale.x, fresh - 21 * fuse.speedTime, fresh - 19 * fuse.speedTime);
	}

	[Fact]
	public void PauseAndResumeKeepTheGameAndMenuLeavesIt()
	{
		Play();
		GameObject[] pair = Pair();
		Tap(pair[0]);
		Tap(pair[1]);
		Run("wait 1", "tap Hint", "wait 5");
		int[] board = Tiles().Select(Type).ToArray();
		float burnt = UnityEngine.Object.FindObjectOfType<LineFireController>().lineFire[0].localScale.x;
		Run("tap Pause", "wait 0.1");
		Assert.Equal("PauseGame", Engine.scene);
		Run("tap Resume", "wait 1.5");
		Assert.Equal("MainGame", Engine.scene);
		Assert.Equal(board, Tiles().Select(Type));
		Assert.Equal(20, PlayerPrefs.GetInt("CurrentScore"));
		Assert.Equal("hint2", SpriteOf(Find("Hint")));
		Assert.InRange(UnityEngine.Object.FindObjectOfType<LineFireController>().lineFire[0].localScale.x, burnt - 0.01f, burnt);
		Run("key escape", "wait 0.1", "tap Menu", "wait 3");
		Assert.Equal("StartGame", Engine.scene);
		Run("tap Play", "wait 2", "tap Pause", "wait 0.1", "tap Restart", "wait 1.5");
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));
		Assert.Equal(0, Map.level);
	}

	[Fact]
	public void AClosedGameComesBackWhenTheProgramStartsAgain()
	{
		string first = Host("wait 1.5", "tap Play", "wait 2", "show");
		string second = Host("wait 0.5", "show");
		Func<string, string[]> board = text => text.Split('\n').Where(l => l.StartsWith("item(Clone)")).ToArray();
		Assert.Equal(128, board(first).Length);
		Assert.Equal(board(first), board(second));
	}

	string Host(params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
		};
		start.Environment["PERSISTENT_DATA_PATH"] = data;
		using (Process host = Process.Start(start))
		{
			host.StandardInput.Write(string.Join("\n", commands) + "\n");
			host.StandardInput.Close();
			string text = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return text;
		}
	}

	[Fact]
	public void GameOverCountsTheScoreKeepsTheBestAndReplays()
	{
		Start();
		PlayerPrefs.SetInt("CurrentScore", 1240);
		PlayerPrefs.SetInt("HightScore", 100);
		Application.LoadLevel("GameOver");
		Run("wait 1");
		Assert.Equal("Best: 1240", Find("Best").GetComponent<Text>().text);
		Run("wait 1.5");
		Assert.Equal(new[] { "0", "1", "2", "4", "0" }, Enumerable.Range(0, 5).Select(i => SpriteOf(Find("ScoreBarDigit" + i)).Substring(17)));
		Assert.Equal(new[] { "0", "1", "2", "4", "0" }, Enumerable.Range(0, 5).Select(i => SpriteOf(Find("BestBarDigit" + i)).Substring(17)));
		Assert.Equal(1240, PlayerPrefs.GetInt("HightScore"));
		Run("tap Replay", "wait 1.5");
		Assert.Equal("MainGame", Engine.scene);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));
		Application.LoadLevel("GameOver");
		Run("wait 0.1", "key escape", "wait 0.1");
		Assert.Equal("StartGame", Engine.scene);
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Start();
		Run("wait 1.5", "tap Rate", "wait 0.1");
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.android.tilematch", Out);
	}
}
