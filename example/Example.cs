// The start: plays the engine's part, as no Unity scene exists.
using System;
using System.Linq;
using UnityEngine;

public static class Example {

	/// <summary>
	/// In the stub, the parent setter reads the new parent's child list, so a null parent would
	/// throw; a root object therefore skips it.
	/// </summary>
	static GameObject Make (string name, Transform parent = null) {
		var g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// The Renderer gives Stars and the lock checks a renderer.enabled to read. With the two names,
	/// spriteId 0 is "DarkStar" and 1 is "LightStar".
	/// </summary>
	static tk2dSprite Sprite (string name, Transform parent) {
		var g = Make(name, parent);
		g.AddComponent<Renderer>();
		var s = g.AddComponent<tk2dSprite>();
		s.spriteNames = new[] { "DarkStar", "LightStar" };
		return s;
	}

	public static StartSurfaceControl StartSurface () {
		// The loading widget's prefab, outside the scene
		var loading = Make("LoadingWidget");
		var widget = loading.AddComponent<LoadingWidgetControl>();
		widget.animation1 = loading.AddComponent<tk2dSpriteAnimator>();
		widget.snow = Make("Snow", loading.transform);
		Engine.NewScene();
		// Camera.main throws in the stub when no Camera exists, and the tests read the camera's
		// AudioSource through it.
		var camera = Make("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		var start = Make("StartSurface").AddComponent<StartSurfaceControl>();
		start.loadingPlayerPrefs = loading;
		start.snow = Make("Snow");
		start.b_StartGame = Make("StartGame").AddComponent<tk2dUIItem>();
		start.b_StartGame.gameObject.AddComponent<AudioSource>();
		start.b_MoreGame = Make("MoreGame").AddComponent<tk2dUIItem>();
		start.b_Setting = Make("Setting").AddComponent<tk2dUIItem>();
		start.b_Help = Make("Help").AddComponent<tk2dUIItem>();
		return start;
	}

	public static LevelButtonControl[] ChooseLevel () {
		Engine.NewScene();
		// Buttons Button_1 to Button_3. Each has a lock and three star sprites as children, so
		// their renderers can be checked.
		return Enumerable.Range(1, 3).Select(level => {
			var control = Make("Button_" + level).AddComponent<LevelButtonControl>();
			control.button = control.gameObject.AddComponent<tk2dUIItem>();
			control.lockLevel = Sprite("Lock", control.transform);
			control.star1 = Sprite("Star1", control.transform);
			control.star2 = Sprite("Star2", control.transform);
			control.star3 = Sprite("Star3", control.transform);
			return control;
		}).ToArray();
	}

	// The banner under four ancestors
	public static houseadnew Banner () {
		Engine.NewScene();
		// UI Root is the first object made after NewScene, so it is Engine.scene[0], which Main
		// and the test read back as the root.
		var t = Make("UI Root").transform;
		foreach (var name in new[] { "Camera", "Anchor", "Panel", "Banner" })
			t = Make(name, t).transform;
		t.gameObject.AddComponent<UITexture>();
		return t.gameObject.AddComponent<houseadnew>();
	}

	public static string Stars (LevelButtonControl b) {
		// Each star gives the first letter of its current sprite name when its renderer is on,
		// else '-'. For example, spriteId 1, 1, 0 gives "LLD".
		return string.Concat(new[] { b.star1, b.star2, b.star3 }.Select(s => s.renderer.enabled ? s.spriteNames[s.spriteId][0] : '-'));
	}

	// Steps until the click asks the engine something, 5 s at most
	public static (string, float) Click (string name, Action click) {
		Console.WriteLine("click " + name);
		// The log length before the click marks where new requests start. A click that records at
		// once (OpenURL) stops the loop before any step, so it returns 0 s.
		float clicked = Engine.time;
		int asked = Engine.log.Count;
		click();
		// At 1/64 s per step, a click that asks nothing takes 320 steps and returns null.
		while (Engine.log.Count == asked && Engine.time < clicked + 5)
			Engine.Step();
		Console.WriteLine("  {0:0.00} s later", Engine.time - clicked);
		return (Engine.log.Skip(asked).FirstOrDefault(), Engine.time - clicked);
	}

	public static void Main () {
		Console.WriteLine("== Start");
		var start = StartSurface();
		// Two seconds of frames let Start run and the start buttons' moves end; the test sees them
		// back at x = 0 after 1.5 s.
		Engine.Step(2);
		Console.WriteLine("sound {0}, music {1}, buttons back at x = 0: {2}", GameData.isOnSound, GameData.isOnBgm, start.b_MoreGame.transform.localPosition.x == 0);
		foreach (var b in new[] { start.b_MoreGame, start.b_Setting, start.b_Help, start.b_StartGame })
			Click(b.name, b.Click);

		Console.WriteLine("== Levels, Level1 = 2 saved");
		// Saved before the scene is built, so the buttons find it when they first step.
		PlayerPrefs.SetInt("Level1", 2);
		var levels = ChooseLevel();
		Engine.Step();
		foreach (var l in levels)
			Console.WriteLine("{0}: lock {1}, stars {2}, takes clicks {3}", l.name, l.lockLevel.renderer.enabled, Stars(l), l.button.enabled);
		// Clicks Button_3, then Button_2.
		foreach (var l in levels.Reverse().Take(2))
			Click(l.name, l.button.Click);
		// The prefab left Engine.scene at NewScene, so the object found is the copy that
		// Instantiate added under the same name.
		var widget = Engine.scene.Find(g => g.name == "LoadingWidget").GetComponent<LoadingWidgetControl>();
		Console.WriteLine("level {0}; the loading widget plays {1}, snow at x = {2}", GameData.currentLevel, widget.animation1.playing, widget.snow.transform.localPosition.x);

		Console.WriteLine("== Back key");
		foreach (var platform in new[] { RuntimePlatform.Android, RuntimePlatform.WindowsPlayer }) {
			// Set before StartSurface so the screen meets that platform from its first frame. The
			// key stays up for one frame, because Step clears it.
			Application.platform = platform;
			StartSurface();
			Click("Escape on " + platform, () => Engine.keyUp = KeyCode.Escape);
		}

		Console.WriteLine("== Banner");
		// Sets the HTTP proxy to a local server, so WWW downloads in this process reach it.
		new AdServer();
		var texture = Banner().GetComponent<UITexture>();
		Engine.Step(0.1f);
		Console.WriteLine("root renamed {0}; banner {1}x{2} at depth {3}", Engine.scene[0].name, texture.mainTexture.width, texture.mainTexture.height, texture.depth);
		Click("banner", () => texture.gameObject.SendMessage("OnClick"));
		// Leaves time for the banner's reload; the test sees the texture restored after 5.1 s.
		Engine.Step(5.1f);
	}
}
