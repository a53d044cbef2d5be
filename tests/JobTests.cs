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
		Run("tap Play", "wait 0.9");
		Assert.Equal("StartGame", Engine.scene);
		Run("wait 1");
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
		MatchAPair();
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

		PlayerPrefs.SetInt("timeup", 3);
		SaveGame(0, 5, 0.3f, new[] { 5, 4, 1 }, new[] { 6, 4, 1 });
		Start();
		int before = Count(Out, "sound: WarningSound");
		Run("wait 3");
		Assert.True(Count(Out, "sound: WarningSound") > before + 2);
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
		MatchAPair();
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
		MatchAPair();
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
		Assert.Equal("Images/BAR_SCORE/0", SpriteOf(Find("ScoreBarDigit2")));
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

	static readonly string Placeholder = Path.Combine(AppContext.BaseDirectory, "Resources", "Images", "item0", "1.png");

	/// <summary>An 80 x 100 image at that http address of the local web (WWW_ROOT).</summary>
	string Web(string hostAndPath)
	{
		string root = Path.Combine(data, "web"), file = Path.Combine(root, hostAndPath);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.Copy(Placeholder, file, true);
		Environment.SetEnvironmentVariable("WWW_ROOT", root);
		return file;
	}

	[Fact]
	public void MoreAppsListsTheAppsAndOpensTheStoreForThoseNotInstalled()
	{
		Web("apps.example/a.png");
		Web("apps.example/b.png");
		File.WriteAllText(Path.Combine(data, "moreapps.txt"),
			"App:Title:AlphaURL:https://store/alphaAdImage:http://apps.example/a.pngDescription:First appAppId:com.alpha" +
			"App:Title:BetaURL:https://store/betaAdImage:https://apps.example/b.pngDescription:Second appAppId:com.beta\n");
		File.WriteAllText(Path.Combine(data, "installed.txt"), "com.alpha\n");
		Start();
		Run("wait 1.5", "tap MoreApps", "wait 0.2");
		GameObject[] entries = Engine.Objects().Where(o => o.name == "AppEntry(Clone)").ToArray();
		Assert.Equal(new[] { "Alpha", "Beta" }, entries.Select(e => e.transform.Find("Name").GetComponent<Text>().text));
		Assert.Equal("Second app", entries[1].transform.Find("Description").GetComponent<Text>().text);
		Assert.All(entries, e => Assert.Equal(80, e.transform.Find("Image").GetComponent<Image>().sprite.texture.width));
		Run("tap AppEntry(Clone)");
		Assert.DoesNotContain("open url", Out);
		Engine.Send(entries[1], "OnMouseUp");
		Engine.Frame();
		Assert.Contains("open url: https://store/beta", Out);
		Run("tap Back", "wait 0.1");
		Assert.Equal("StartGame", Engine.scene);

		Environment.SetEnvironmentVariable("SCREEN_WIDTH", "480");
		Application.LoadLevel("MoreApps");
		Run("wait 0.1");
		Assert.Equal(15, Engine.Objects().First(o => o.name == "AppEntry(Clone)").transform.Find("Name").GetComponent<Text>().fontSize);
		Environment.SetEnvironmentVariable("SCREEN_WIDTH", null);
		File.Delete(Path.Combine(data, "moreapps.txt"));
		Application.LoadLevel("GameOver");
		Run("wait 1.6", "tap MoreApps", "wait 0.1");
		Assert.Equal("MoreApps", Engine.scene);
		Assert.DoesNotContain(Engine.Objects(), o => o.name == "AppEntry(Clone)");
		Run("tap Back", "wait 0.1");
		Assert.Equal("GameOver", Engine.scene);
	}

	[Fact]
	public void ThePromotionShowsOnResumeFromTheWebThenFromTheCache()
	{
		string promotion = Path.Combine(data, "promotion.txt");
		File.WriteAllText(promotion, "https://store/promoInterestitial:http://ralnofen.com/notifications/adv/public/upload/images/promo/a.pngNotificationID7");
		Start();
		Run("wait 1.5", "resume", "wait 0.1");
		Assert.Null(Find("Promotion"));
		Assert.DoesNotContain("banner hidden", Out);
		string image = Web("ralnofen.com/notifications/adv/public/upload/images/promo/a.png");
		Run("resume", "wait 0.1");
		Assert.Equal(80, Find("Promotion").GetComponent<Image>().sprite.texture.width);
		Assert.True(File.Exists(Path.Combine(data, "promo_a.png")));
		Assert.False(AdsControllerNew.IsButtonClick);
		Assert.Contains("banner hidden", Out);
		Run("tap Close");
		Assert.Null(Find("Promotion"));
		Assert.True(AdsControllerNew.IsButtonClick);
		Assert.Equal(2, Count(Out, "banner shown"));

		File.Delete(image);
		Run("resume", "wait 0.1");
		Assert.Equal(80, Find("Promotion").GetComponent<Image>().sprite.texture.width);
		Run("tap Promotion");
		Assert.Contains("open url: https://store/promo", Out);
		File.WriteAllText(promotion, "");
		Run("resume", "wait 0.1");
		Assert.Null(Find("Promotion"));
	}

	[Fact]
	public void AdsShowInMenusHideInGameAndInterstitialsHoldTheFuse()
	{
		Start();
		Run("wait 1.5", "tap Play", "wait 2");
		Assert.Equal(1, Count(Out, "banner shown"));
		Assert.Equal(1, Count(Out, "banner hidden"));
		LineFireController fuse = UnityEngine.Object.FindObjectOfType<LineFireController>();
		AdsControllerNew.ShowInterstitialAds();
		float held = fuse.lineFire[0].localScale.x;
		Run("wait 4.5");
		Assert.Equal(held, fuse.lineFire[0].localScale.x);
		Run("wait 1");
		Assert.True(fuse.lineFire[0].localScale.x < held);
		Assert.False(AdsControllerNew.IsRequestInterstitial);

		Run("tap Pause", "wait 0.1");
		Assert.Equal(2, Count(Out, "banner shown"));
		Assert.Equal(1, Count(Out, "interstitial shown"));
		Run("tap Resume", "wait 1.5", "tap Pause", "wait 0.1");
		Assert.Equal(2, Count(Out, "interstitial shown"));
		Assert.Equal(1, PlayerPrefs.GetInt("interstitialopenned"));
		Run("wait 5.1");
		Assert.Equal(0, PlayerPrefs.GetInt("interstitialopenned"));
		Application.LoadLevel("GameOver");
		Run("wait 0.1");
		Assert.Equal(3, Count(Out, "interstitial shown"));
	}

	[Theory]
	[InlineData(1024, 768, 320, 8, 12)]
	[InlineData(1280, 1024, 200, 10, 14)]
	public void TheBoardAndLayoutFollowTheScreen(int width, int height, int dpi, int rows, int columns)
	{
		Environment.SetEnvironmentVariable("SCREEN_WIDTH", width.ToString());
		Environment.SetEnvironmentVariable("SCREEN_HEIGHT", height.ToString());
		Environment.SetEnvironmentVariable("SCREEN_DPI", dpi.ToString());
		Play();
		Assert.Equal(new[] { rows, columns }, new[] { Map.ROW, Map.COL });
		Assert.Equal(rows * columns, Tiles().Count);
		float aspect = width * 1f / height;
		Assert.Equal(-6.21f * aspect + aspect / 1.7777778f, Find("Pause").transform.position.x, 3);
		Assert.Equal(6.21f * aspect / 12.8f * 2, Find("Background").transform.localScale.x, 3);
		Assert.Equal(aspect / (16f / 9), Find("Explosion").transform.localScale.y, 3);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AParticleEffectGoesOnceItsParticlesAreDone(bool onlyDeactivate)
	{
		Start();
		GameObject effect = new GameObject("Effect"), child = new GameObject("Sparks");
		child.transform.parent = effect.transform;
		effect.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
		effect.GetComponent<ParticleSystem>().Play();
		ParticleSystem sparks = child.AddComponent<ParticleSystem>();
		sparks.duration = 2;
		sparks.Play();
		Run("wait 1.6");
		Assert.True(effect != null && effect.activeSelf);
		Run("wait 1");
		Assert.Equal(onlyDeactivate, effect != null);
		Assert.False(effect != null && effect.activeSelf);
	}

	[Fact]
	public void RotateTimelineTurnsTheBoneAsItsKeysSay()
	{
		Spine.RotateTimeline timeline = new Spine.RotateTimeline(3);
		timeline.SetFrame(0, 1, 10);
		timeline.SetFrame(1, 2, 350);
		timeline.SetFrame(2, 3, 40);
		Spine.Bone bone = new Spine.Bone { rotation = 7 };
		Spine.Skeleton skeleton = new Spine.Skeleton();
		skeleton.bones.Items = new[] { bone };
		Func<float, float, float, float> apply = (rotation, time, alpha) =>
		{
			bone.rotation = rotation;
			timeline.Apply(skeleton, 0, time, null, alpha);
			return bone.rotation;
		};
		Assert.Equal(7, apply(7, 0.5f, 1));
		Assert.Equal(5, apply(0, 1.25f, 1), 3);
		Assert.Equal(15, apply(0, 2.5f, 1), 3);
		Assert.Equal(20, apply(0, 5, 0.5f), 3);
		bone.data.rotation = 100;
		Assert.Equal(140, apply(0, 5, 1), 3);
	}

	[Fact]
	public void Vec2MeasuresTheLargerGapAndPrintsRowAndColumn()
	{
		Assert.Equal(3, Vec2.FastDistance(new Vec2(1, 2), new Vec2(4, 3)));
		Assert.Equal(5, Vec2.FastDistance(new Vec2(0, 0), new Vec2(2, -5)));
		Assert.Equal("(-1,2)", new Vec2(new Vector2(2.9f, -1.7f)).Print());
	}
}
