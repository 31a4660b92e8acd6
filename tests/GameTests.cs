/*
 * xUnit tests build the scripts' scenes with Example and drive them with Engine steps.
 * Engine.Reset in the constructor gives each test a fresh device. Parallel runs are off because
 * Engine, GameData and PlayerPrefs are static and shared.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// LevelRules sets the static debug flag, so it must be put back for every test.
	/// </summary>
	public GameTests () { Engine.Reset(); GameData.isDebugVersion = false; }

	/// <summary>
	/// One step runs OnEnable and Start before anything is checked.
	/// </summary>
	static StartSurfaceControl Start () { var s = Example.StartSurface(); Engine.Step(); return s; }

	static LevelButtonControl[] Levels () { Start(); var b = Example.ChooseLevel(); Engine.Step(); return b; }

	/// <summary>
	/// Elapsed time is rounded to 0.1 s, so 1.5 s of 1/64-s steps compares equal.
	/// </summary>
	static void Asked (string what, double seconds, tk2dUIItem b) {
		var (asked, took) = Example.Click(b.name, b.Click);
		Assert.Equal((what, seconds), (asked, System.Math.Round(took, 1)));
	}

	/// <summary>
	/// Sound saved as 1 counts as off: the camera is muted and Start Game asks after 0.2 s. Sound
	/// not saved, or saved as 2, counts as on: Start Game asks after 1.5 s.
	/// </summary>
	[Theory]
	[InlineData(null, true, 1.5)]
	[InlineData(1f, false, 0.2)]
	[InlineData(2f, true, 1.5)]
	public void StartScreenFollowsSavedSoundAndOpensEachButtonsScene (float? saved, bool on, double wait) {
		if (saved != null) {
			PlayerPrefs.SetFloat("SoundValue", saved.Value);
			PlayerPrefs.SetFloat("BgmValue", saved.Value);
		}
		var s = Start();
		Assert.Equal((on, !on, 3f), (GameData.isOnSound, Camera.main.audio.mute, s.b_MoreGame.transform.localPosition.x));
		Engine.Step(1.5f);
		Assert.Equal(0, s.b_MoreGame.transform.localPosition.x);
		Asked("OpenURL http://games.example/more", 0, s.b_MoreGame);
		Asked("LoadLevel Setting", 0.2, s.b_Setting);
		Asked("LoadLevel Help", 0.2, s.b_Help);
		Asked("LoadLevel ChooseLevel", wait, s.b_StartGame);
	}

	[Fact]
	public void OpenLevelShowsTheLoadingWidgetThenLoadsTheGame () {
		Asked("LoadLevel Game", 3, Levels()[0].button);
		var widget = Engine.scene.Find(g => g.name == "LoadingWidget").GetComponent<LoadingWidgetControl>();
		Assert.Equal((1, "Dot"), (GameData.currentLevel, widget.animation1.playing));
		Assert.Equal(-0.8875, widget.snow.transform.localPosition.x, 4); // drifted to 1.7, wrapped to -1.7
		// Only the scene's copy is played; the prefab itself stays untouched.
		Assert.Null(GameData.loadingPlayerPrefs.GetComponent<tk2dSpriteAnimator>().playing);
	}

	// Level 1's stars and lock, and whether level 2 takes a click
	[Theory]
	[InlineData(false, -1, "DDD", false, false)]
	[InlineData(false, 0, "DDD", false, false)]
	[InlineData(false, 1, "LDD", false, true)]
	[InlineData(false, 2, "LLD", false, true)]
	[InlineData(false, 3, "LLL", false, true)]
	[InlineData(false, 5, "DDD", true, true)]
	[InlineData(true, -1, "DDD", false, true)]
	public void LevelRules (bool debug, int grade, string stars, bool locked, bool nextOpen) {
		GameData.isDebugVersion = debug;
		PlayerPrefs.SetInt("Level1", grade);
		var b = Levels();
		Assert.Equal((true, stars, locked), (b[0].button.enabled, Example.Stars(b[0]), b[0].lockLevel.renderer.enabled));
		Assert.Equal(!nextOpen, b[1].lockLevel.renderer.enabled);
		// A locked level records nothing, so Click runs the full 5 s and returns null.
		Asked(nextOpen ? "LoadLevel Game" : null, nextOpen ? 3 : 5, b[1].button);
	}

	[Fact]
	public void ButtonEnabledTwiceLoadsOncePerClick () {
		var b = Levels()[0];
		// Off for one step and on for the next, so OnDisable and then OnEnable run again. The
		// single click must still give one load.
		b.enabled = false;
		Engine.Step();
		b.enabled = true;
		Engine.Step();
		b.button.Click();
		Engine.Step(5);
		Assert.Equal(new[] { "LoadLevel Game" }, Engine.log);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "Quit")]
	[InlineData(RuntimePlatform.WindowsPlayer, null)]
	public void BackKeyQuitsOnlyOnAndroid (RuntimePlatform platform, string asked) {
		Application.platform = platform;
		Start();
		Assert.Equal(asked, Example.Click("", () => Engine.keyUp = KeyCode.Escape).Item1);
	}

	[Fact]
	public void BannerShowsAndItsClickOpensTheAdvertisersLink () {
		new AdServer();
		var ad = Example.Banner();
		ad.bannerid = "b42";
		var texture = ad.GetComponent<UITexture>();
		Engine.Step(0.1f);
		Assert.Equal(("housead", 320, 50, 1), (Engine.scene[0].name, texture.mainTexture.width, texture.mainTexture.height, texture.depth));
		// Zeroed so that the later 320 can only come from a reload.
		texture.mainTexture.width = 0;
		Assert.Equal("OpenURL http://advertiser.example/landing?id=b42", Example.Click("", () => ad.gameObject.SendMessage("OnClick")).Item1);
		Engine.Step(5.1f);
		Assert.Equal(320, texture.mainTexture.width);
		// Nothing listens on port 1, so WWW fails and the click asks nothing.
		System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("127.0.0.1", 1); // refused
		Assert.Null(Example.Click("", () => ad.gameObject.SendMessage("OnClick")).Item1);
		Engine.Step(0.1f); // the reload fails
	}
}
