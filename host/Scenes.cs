// The host's scenes and prefabs, built in code in place of Unity's scene files: each holds just the
// objects, components and field values that the scripts look up or bind, named so that they can be
// tapped. The art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	static readonly Dictionary<string, Sprite> art = new Dictionary<string, Sprite>();
	static GameObject appEntry;

	public static void Register()
	{
		Engine.RegisterPrefab("item", Item);
		// appEntry takes what RegisterPrefab returns for AppEntry, so the MoreApps scene hands on
		// that object rather than building its own; it stays null until Register has run.
		appEntry = Engine.RegisterPrefab("AppEntry", AppEntry);
		Engine.RegisterScene("StartGame", StartGame);
		Engine.RegisterScene("MainGame", MainGame);
		Engine.RegisterScene("PauseGame", PauseGame);
		Engine.RegisterScene("GameOver", GameOver);
		Engine.RegisterScene("MoreApps", MoreApps);
	}

	/// <summary>A blank placeholder sprite of that name and size in pixels.</summary>
	static Sprite Art(string name, int width, int height)
	{
		// Cache of placeholder sprites by name: every call with one name gets the same Sprite, and
		// the size given by a later call for a cached name is ignored. For example, Button asks
		// for "button" for both its renderer and sprite1, and both get this one Sprite.
		if (!art.TryGetValue(name, out Sprite sprite))
		{
			// The texture has no file, so its pixels are blank and only its size counts. The stub
			// Sprite's bounds are the rect over 100, so a 100x100 button is 1 by 1 world unit for
			// Host.At, and the 1280x720 background is 12.8 by 7.2.
			sprite = art[name] = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
			sprite.name = name;
		}
		return sprite;
	}

	static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Shown(string name, Sprite sprite, float x = 0, float y = 0, GameObject parent = null)
	{
		GameObject go = Make(name, x, y, parent);
		go.AddComponent<SpriteRenderer>().sprite = sprite;
		return go;
	}

	static AudioSource Sound(string name, float seconds = 1f)
	{
		AudioSource source = Make(name).AddComponent<AudioSource>();
		// In the stub AudioSource, isPlaying holds for clipLength seconds after Play, so this sets
		// how long the sound counts as playing.
		source.clipLength = seconds;
		return source;
	}

	static void Camera()
	{
		GameObject go = Make("Main Camera");
		go.transform.position = new Vector3(0, 0, -10);
		// With Device's Camera and the default 1280x720 screen, the view reaches 6.21 units above
		// and below the centre and 6.21 × 1280 / 720 ≈ 11.04 to each side.
		go.AddComponent<UnityEngine.Camera>().orthographicSize = 6.21f;
		// The background has no Collider, so Host.At never picks it when a tap is given as
		// coordinates.
		Shown("Background", Art("background", 1280, 720)).AddComponent<FixScaleFlowScreen>();
	}

	/// <summary>A ButtonController with its collider, sprites and click sound.</summary>
	static ButtonController Button(string name, int index, float x, float y, bool runAnimation = false)
	{
		GameObject go = Shown(name, Art("button", 100, 100), x, y);
		// Host.At only hits objects with both a Collider and a sprite, and this gives the button
		// the first of the two.
		go.AddComponent<Collider>();
		ButtonController button = go.AddComponent<ButtonController>();
		button.buttonIndex = index;
		button.runAnimation = runAnimation;
		button.sprite1 = Art("button", 100, 100);
		button.sprite2 = Art("button_pressed", 100, 100);
		button.audio = go.AddComponent<AudioSource>();
		return button;
	}

	/// <summary>A UI button whose click calls that method of the target.</summary>
	static GameObject UIButton(string name, Component target, string method, GameObject parent = null)
	{
		GameObject go = Make(name, 0, 0, parent);
		// onClick.Invoke hands the target and the method's name, as a string, to Engine.Call.
		Button button = go.AddComponent<Button>();
		button.onClick.target = target;
		button.onClick.method = method;
		return go;
	}

	static SoundController SoundButton(float x, float y)
	{
		GameObject go = Shown("Sound", Art("sound_on", 100, 100), x, y);
		go.AddComponent<Collider>();
		SoundController sound = go.AddComponent<SoundController>();
		sound.sprite1 = Art("sound_on", 100, 100);
		sound.sprite2 = Art("sound_on_pressed", 100, 100);
		sound.sprite3 = Art("sound_off", 100, 100);
		sound.sprite4 = Art("sound_off_pressed", 100, 100);
		sound.audio = go.AddComponent<AudioSource>();
		return sound;
	}

	static SkeletonController Skeleton(string name, bool isStartGame)
	{
		GameObject go = Make(name);
		SkeletonAnimation animation = go.AddComponent<SkeletonAnimation>();
		// The stub AnimationState.SetAnimation throws for a name not in this list, so gameOpen and
		// gameClose below must name one of these two.
		animation.state.animations.Add(new Spine.Animation("open", 1.5f));
		animation.state.animations.Add(new Spine.Animation("close", 1f));
		SkeletonController skeleton = go.AddComponent<SkeletonController>();
		skeleton.skeleton = animation;
		skeleton.audioClose = go.AddComponent<AudioSource>();
		skeleton.gameOpen = "open";
		skeleton.gameClose = "close";
		skeleton.isStartGame = isStartGame;
		return skeleton;
	}

	/// <summary>A score bar: five digits, g0 the ten-thousands and g4 the units.</summary>
	static BarScoreController ScoreBar(string name, float y, bool isRunAnimation)
	{
		// The bar is centred at x -8.8 and its digits at -9.6 + 0.4i, that is -9.6, -9.2, -8.8,
		// -8.4 and -8.0, so the middle digit sits over the bar's centre.
		GameObject go = Shown(name, Art("bar_score", 240, 60), -8.8f, y);
		BarScoreController bar = go.AddComponent<BarScoreController>();
		bar.isRunAnimation = isRunAnimation;
		GameObject[] digits = new GameObject[5];
		// Digits start on Resources/Images/BAR_SCORE/0.png, which the stub Resources.Load gives as
		// null when the file is absent, leaving a renderer with no sprite.
		for (int i = 0; i < 5; i++)
			digits[i] = Shown(name + "Digit" + i, Resources.Load("Images/BAR_SCORE/0", typeof(Sprite)) as Sprite, -9.6f + 0.4f * i, y, go);
		bar.g0 = digits[0]; bar.g1 = digits[1]; bar.g2 = digits[2]; bar.g3 = digits[3]; bar.g4 = digits[4];
		return bar;
	}

	static GameObject Item()
	{
		// The item prefab has a Collider, but its renderer has no sprite, so Host.At cannot hit a
		// copy until something sets one.
		GameObject go = Make("item");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Collider>();
		go.AddComponent<ItemController>().audio = go.AddComponent<AudioSource>();
		return go;
	}

	static GameObject AppEntry()
	{
		GameObject go = Make("AppEntry");
		DetailAppController detail = go.AddComponent<DetailAppController>();
		// The entry's own Button calls Click on the DetailAppController of the same object.
		Button button = go.AddComponent<Button>();
		button.onClick.target = detail;
		button.onClick.method = "Click";
		Make("Image", 0, 0, go).AddComponent<Image>();
		Make("Name", 0, 0, go).AddComponent<Text>().fontSize = 20;
		Make("Description", 0, 0, go).AddComponent<Text>().fontSize = 14;
		return go;
	}

	static void StartGame()
	{
		Camera();
		SkeletonController skeleton = Skeleton("Menu", true);
		skeleton.gameObject.AddComponent<FixScaleFlowScreen>().fixFlowWidth = true;
		skeleton.root = Make("Root");
		GameObject daychay = skeleton.daychay = Shown("Fuse", Art("menu_fuse", 300, 20), 0, 2);
		// Fuse starts inactive, and Sparks under it with it; the stub ParticleSystem plays in
		// OnEnable because playOnAwake is set.
		daychay.SetActive(false);
		GameObject sparks = Make("Sparks", 0, 2, daychay);
		sparks.AddComponent<ParticleSystem>().playOnAwake = true;
		sparks.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;

		GameObject textExit = Make("ExitText", 0, -5.5f);
		textExit.AddComponent<Text>().text = "Press back again to exit";
		FixFontSize fixFont = textExit.AddComponent<FixFontSize>();
		fixFont.fontSize = 40;
		fixFont.text = textExit.GetComponent<Text>();
		// ExitText is hidden at load; GamePlayController gets it as textExit.
		textExit.SetActive(false);

		GamePlayController gamePlay = Make("GamePlay").AddComponent<GamePlayController>();
		gamePlay.animationMenu = skeleton.gameObject;
		gamePlay.textExit = textExit;
		gamePlay.daychay = daychay;
		gamePlay.audioOpen = Sound("OpenSound", 2f);

		// The bottom row (Rate, MoreApps, Skin and Sound at x -3, 0, 3 and 6 on y -4) is made of
		// 1-unit squares 3 apart, so their hit areas never overlap.
		ButtonController play = Button("Play", 0, 0, -1, true);
		play.isSkeleton = true;
		play.gameObject.AddComponent<SkeletonUtilityBone>();
		Button("Rate", 9, -3, -4);
		Button("MoreApps", 11, 0, -4);
		SoundButton(6, -4);

		GameObject picker = Make("ChooseSkin");
		ChooseSkinController chooseSkin = picker.AddComponent<ChooseSkinController>();
		chooseSkin.text = new GameObject[4];
		// UI buttons have no SpriteRenderer or Collider, so Host.At never finds them and they are
		// tapped by name. Their method names are built from the index, setSkin0 to setSkin3.
		for (int i = 0; i < 4; i++)
		{
			chooseSkin.text[i] = UIButton("Skin" + i, chooseSkin, "setSkin" + i, picker);
			chooseSkin.text[i].AddComponent<Text>().text = "Skin " + i;
		}
		UIButton("SkinClose", chooseSkin, "setDisable", picker);
		// The picker is hidden only after its buttons are built; the Skin button gets it as
		// chooseSkin, and the interest controller below gets it too.
		picker.SetActive(false);
		Button("Skin", -1, 3, -4).chooseSkin = picker;

		ShowInterestController interest = Make("Interest").AddComponent<ShowInterestController>();
		GameObject promotion = UIButton("Promotion", interest, "ShowApp");
		interest.InterestialAds = promotion;
		interest.ImageShowInteres = promotion.AddComponent<Image>();
		interest.closeApp = UIButton("Close", interest, "CloseFullAds", promotion);
		// Black is a full-screen 12.8 by 7.2 sprite with no Collider, so Host.At never picks it
		// over what lies beneath.
		interest.imageBlack = Shown("Black", Art("black", 1280, 720));
		interest.chooseSkin = picker;
	}

	static void MainGame()
	{
		Camera();
		GameObject mapObject = Make("Map");
		mapObject.AddComponent<DifineVar>();
		MainMap map = mapObject.AddComponent<MainMap>();
		map.failAudio = Sound("FailSound");
		map.trueAudio = Sound("MatchSound");
		DrawLine drawLine = Make("Lines").AddComponent<DrawLine>();
		drawLine.material = new Material { name = "line" };
		drawLine.audio = Sound("StartSound");

		BarScoreController scoreBar = ScoreBar("ScoreBar", 5.6f, false);
		// The side column (Pause, Sound, Hint and Restart) stands at x 0 from y 2.5 down to -2,
		// 1.5 units apart, and each also gets a Buttons component.
		ButtonController pause = Button("Pause", 8, 0, 2.5f);
		SoundController sound = SoundButton(0, 1);
		ButtonController hint = Button("Hint", 4, 0, -0.5f);
		HintController hints = hint.gameObject.AddComponent<HintController>();
		hints.sprite = new Sprite[4];
		for (int i = 0; i < 4; i++) hints.sprite[i] = Art("hint" + i, 100, 100);
		ButtonController restart = Button("Restart", 3, 0, -2);
		foreach (Component left in new Component[] { pause, sound, hint, restart })
			left.gameObject.AddComponent<Buttons>();

		// The fuse: six segments of a 1-unit sprite burning right, down, right, up, left and down,
		// each starting where the one before ends.
		GameObject rope = Make("Rope");
		// Each row is x, y and x scale. The rope art is 1 by 0.1 units, so the scale is the
		// segment's length, 0.4 units for the first; the segments are named 1 to 6.
		float[][] segments = {
			new[] { -10.0f, 4.0f, 0.4f }, new[] { -10.0f, 3.6f, 0.4f }, new[] { -9.6f, 3.6f, 0.4f },
			new[] { -9.6f, 4.4f, 0.8f }, new[] { -10.8f, 4.4f, 1.2f }, new[] { -10.8f, 3.6f, 0.8f } };
		for (int i = 0; i < 6; i++)
			Shown((i + 1) + "", Art("rope", 100, 10), segments[i][0], segments[i][1], rope).transform.localScale = new Vector3(segments[i][2], 1, 1);
		GameObject fire = Shown("S_2_ROPE_fire", Art("fire", 30, 30), -10.4f, 4.0f, rope);
		LineFireController lineFire = rope.AddComponent<LineFireController>();
		lineFire.audio = Sound("WarningSound", 0.5f);
		lineFire.audioBoom = Sound("BoomSound", 3f);
		lineFire.audioFire = Sound("FireSound", 2f);
		lineFire.buttonBom = restart.gameObject;
		lineFire.buttonSound = sound.gameObject;
		lineFire.buttonHint = hint.gameObject;
		lineFire.ropeFire = fire;
		// The explosion is not playOnAwake, so its stub ParticleSystem reports IsAlive false until
		// something calls Play, and true for 3 seconds after.
		GameObject explosion = lineFire.bomNo = Make("Explosion");
		explosion.AddComponent<ParticleSystem>().duration = 3f;
		explosion.AddComponent<FixScaleFlowScreen>().isBoom = true;
	}

	static void PauseGame()
	{
		Camera();
		Make("PauseMenu").AddComponent<GamePauseController>();
		// This Restart has index 7, where MainGame's has 3. Names repeat across scenes, and a tap
		// by name takes the first active object that matches.
		Button("Resume", 6, 0, 2);
		Button("Menu", 5, 0, 0);
		Button("Restart", 7, 0, -2);
	}

	static void GameOver()
	{
		Camera();
		Make("GameOverMenu").AddComponent<GameOverController>();
		SkeletonController skeleton = Skeleton("GameOver", false);
		BarScoreController best = ScoreBar("BestBar", 0.5f, false);
		// Both bars sit at x -8.8, ScoreBar on y 2 above BestBar on 0.5; their digits are named
		// ScoreBarDigit0 to 4 and BestBarDigit0 to 4.
		BarScoreController score = ScoreBar("ScoreBar", 2, true);
		score.barHightScore = best.gameObject;
		skeleton.barScore = score.gameObject;
		skeleton.barHigtScore = best.gameObject;
		GameObject bestText = Make("Best", 0, -1);
		bestText.AddComponent<Text>();
		bestText.AddComponent<TextController>();
		skeleton.buttonReplay = Button("Replay", 1, -2, -4, true).gameObject;
		skeleton.buttonMoreApp = Button("MoreApps", 12, 2, -4).gameObject;
	}

	static void MoreApps()
	{
		Camera();
		GameObject list = Make("List");
		GameObject apps = Make("Apps", 0, 0, list);
		apps.AddComponent<GridLayoutGroup>();
		// List starts inactive, so Apps under it is not activeInHierarchy, and show and tap pass
		// it by until List is activated.
		list.SetActive(false);
		MoreAppController moreApps = Make("MoreApps").AddComponent<MoreAppController>();
		moreApps.AppEntryPanel = appEntry;
		moreApps.AppScrollList = apps;
		PluginIOS plugin = Make("Plugin").AddComponent<PluginIOS>();
		plugin.ListApp = list;
		plugin.MoreApp = moreApps.gameObject;
		UIButton("Back", plugin, "BackForm");
	}
}
