// The example's scenes and prefabs: the objects that the Unity editor's scene 0, scene 1 and the
// Resources prefabs would hold, built as the engine loads them, with the scripts' inspector fields set.
// Missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Scenes
{
	/// <summary>
	/// One 4x4 texture is shared by every GUITexture built here. Look lists a texture element only
	/// while its texture is not null.
	/// </summary>
	static readonly Texture2D blank = new Texture2D(4, 4);

	/// <summary>
	/// The aircraft's parts go on layer 8 and missiles on layer 9. The ignored pair keeps a missile
	/// from colliding with any part of the aircraft that drops it.
	/// </summary>
	const int PlayerLayer = 8, BombLayer = 9;

	public static void Register()
	{
		Physics.IgnoreLayerCollision(PlayerLayer, BombLayer);
		// Scene 0 holds only the object with LoadingScript.
		Engine.RegisterScene(0, () => new GameObject("loading").AddComponent<LoadingScript>());
		Engine.RegisterScene(1, Scene1);
		// Prefab names must match the strings that scripts pass to Resources.Load or
		// PoolManager.make, since Load looks them up by that name.
		Engine.RegisterPrefab("MotorcycleCSM", Plane);
		Engine.RegisterPrefab("Missile", Missile);
		// The three pooled prefabs are bare meshes at the origin.
		foreach (string name in new[] { "radarsphere", "groundfire", "targetindicator" })
			Engine.RegisterPrefab(name, () => Mesh(name, null, Vector3.zero));
		// Registers prefabs "lev_1" through "lev_20".
		for (int i = 1; i <= 20; i++)
		{
			// Each closure needs its own copy. Capturing the loop variable itself would make every
			// closure build level 21, the value i holds after the loop ends.
			int level = i;
			Engine.RegisterPrefab("lev_" + i, () => Level(level));
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent; the
	/// position defaults to zero and the object is active unless told otherwise.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, Vector3 position = default, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Runs set right after AddComponent, before the component is returned, so callers can fill
	/// inspector fields in one expression.
	/// </summary>
	static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// A MeshRenderer lets the where command report the object's material, or "hidden" when the
	/// renderer is off.
	/// </summary>
	static GameObject Mesh(string name, GameObject parent, Vector3 position)
	{
		var go = Obj(name, parent, position);
		Add<MeshRenderer>(go);
		return go;
	}

	/// <summary>
	/// The tag and trigger flag decide how BodyTrigger treats the box: "NoFly" and "Landing"
	/// triggers are reported, while a non-trigger box crashes the aircraft on contact.
	/// </summary>
	static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger = false, string tag = "Untagged")
	{
		var go = Mesh(name, parent, position);
		go.tag = tag;
		Add<BoxCollider>(go, c => { c.size = size; c.isTrigger = trigger; });
		return go;
	}

	/// <summary>
	/// x and y are the screen-fraction position, and w and h go into localScale as the fraction of
	/// the screen covered. A button's 0.15 by 0.1 is 15% of the width by 10% of the height.
	/// </summary>
	static GUITexture Gui(string name, GameObject parent, float x, float y, float w, float h, bool active = true)
	{
		var go = Obj(name, parent, new Vector3(x, y, 0), active);
		go.transform.localScale = new Vector3(w, h, 1);
		return Add<GUITexture>(go, g => g.texture = blank);
	}

	static GUIText Text(string name, GameObject parent, float x, float y, string text = "", bool active = true) =>
		Add<GUIText>(Obj(name, parent, new Vector3(x, y, 0), active), t => t.text = text);

	/// <summary>
	/// Every menu button is a 0.15 by 0.1 GUITexture; role sets which MenuButton flag marks what it
	/// does.
	/// </summary>
	static MenuButton Button(string name, GameObject parent, float x, float y, Action<MenuButton> role) =>
		Add(Gui(name, parent, x, y, 0.15f, 0.1f).gameObject, role);

	static void Scene1()
	{
		var intro = Obj("intro", null);
		// The level select starts inactive; only the intro shows at first.
		var levelSelect = Obj("levelSelect", null, default, false);

		var persistent = Obj("Persistent", null);
		Add<Persistent>(persistent, p =>
		{
			p.secondCamera = Add<Camera>(Obj("secondCamera", persistent, new Vector3(0, 0, -10)));
			p.pointerThing = Mesh("pointer", persistent, new Vector3(0, 3, 0));
			// The pointer is built inactive.
			p.pointerThing.SetActive(false);
			p.introMenu = intro;
			p.centerStrip = Add<Explodable>(Mesh("centerStrip", persistent, new Vector3(0, 0, 60)));
			p.toast1 = Text("toast1", persistent, 0.3f, 0.75f, "", false);
			p.toast2 = Text("toast2", persistent, 0.3f, 0.75f, "", false);
		});

		Add<Menu_Intro>(intro, m =>
		{
			m.levelSelect = levelSelect;
			// The more-games button is a child of the intro, so it hides along with the intro.
			m.moreGamesButton = Button("moreGames", intro, 0.9f, 0.2f, b => b.moreGamesButton = true).gameObject;
		});
		Button("digital", intro, 0.55f, 0.5f, b => b.digitalButton = true);
		Button("analogue", intro, 0.8f, 0.5f, b => b.analogueButton = true);
		Button("highScores", intro, 0.45f, 0.2f, b => b.highScoresButton = true);
		Button("submit", intro, 0.6f, 0.2f, b => b.submitButton = true);
		Button("rateMe", intro, 0.75f, 0.2f, b => b.rateMeButton = true);

		var ad = Gui("ad", null, 0.2f, 0.5f, 0.35f, 0.1f);
		// With no texture, the ad is left out of look's listing while it still takes taps.
		ad.texture = null;
		Add<AdvertButton>(ad.gameObject, a => { a.isMain = true; a.adTexture = ad; });
		Add<MenuButton>(ad.gameObject, b => b.adButton = true);

		var hud = Obj("hud", null);
		var phoneText = Add<iPhoneTextCS>(Text("phoneText", hud, 0.4f, 0.9f).gameObject);
		// The shadow is a child at local zero, so it sits exactly on the main text.
		phoneText.subFont = Text("phoneTextShadow", phoneText.gameObject, 0f, 0f);
		var moreGamesIngame = Button("moreGamesIngame", null, 0.93f, 0.93f, b => b.moreGamesButton = true);
		moreGamesIngame.gameObject.SetActive(false);
		// A full-screen texture, 1 by 1 at the centre, built inactive.
		var loadingScreen = Gui("loadingScreen", null, 0.5f, 0.5f, 1f, 1f, false);
		// mobileControlsCS is added before Menu_LevelSelect, because the setter below fetches it
		// with GetComponent.
		Add<mobileControlsCS>(levelSelect);
		Add<Menu_LevelSelect>(levelSelect, m =>
		{
			m.loadingScreen = loadingScreen.gameObject;
			m.mobControls = levelSelect.GetComponent<mobileControlsCS>();
			m.phoneText = phoneText;
			m.moreGamesButton = moreGamesIngame.GetComponent<GUITexture>();
		});
		// Twenty boxes named "1" to "20", five per row. x runs -6 to 6 in steps of 3, and rows
		// drop by 2 from y 3. i = 7 gives "8" at (0, 1).
		for (int i = 0; i < 20; i++)
			Box((i + 1).ToString(), levelSelect, new Vector3(-6 + 3 * (i % 5), 3 - 2 * (i / 5), 0), new Vector3(1.5f, 1.5f, 0.5f));
		Box("undo", levelSelect, new Vector3(8, -4.5f, 0), new Vector3(1.5f, 1f, 0.5f));
		Text("menu_instruction", levelSelect, 0.3f, 0.95f, "Choose a level");

		Ingame();
		Controls(hud);

		var camera = Obj("followCam", null, new Vector3(0, 0, -10));
		// The MainCamera tag makes this the camera that Camera.main returns, which ScreenPoint in
		// Program uses for non-GUI objects.
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		Add<CameraFollow2D>(camera);

		Add<IASConnect>(Obj("IASConnect", null));
		Add<PlayConnect>(Obj("PlayConnect", null));

		// The waypoints are children, so their positions add to the parent's y of 30; waypoint1
		// ends up at (60, 30, 0) in the world.
		var waypoints = Obj("waypoints", null, new Vector3(0, 30, 0));
		Obj("waypoint1", waypoints, new Vector3(60, 0, 0));
		Obj("waypoint2", waypoints, new Vector3(60, 0, 60));
		Add<WaypointCam>(waypoints);
		Add<FlyCam>(Obj("flyCam", null, new Vector3(0, 30, -30)));
		Add<Mover_Forwards>(Mesh("truck", null, new Vector3(-60, 0, -50)));
		Add<Mover_Spin>(Mesh("windmill", null, new Vector3(-60, 0, 50)), s => s.spinY = 2f);
		Add<Coin>(Mesh("coin", null, new Vector3(-60, 2, 0)));
		Add<Fullscreen>(Gui("background", null, 0f, 0f, 0f, 0f).gameObject);
		Add<FixRatio>(Gui("ratioBar", null, 0.5f, 0.03f, 0.4f, 0.02f).gameObject);
	}

	static void Ingame()
	{
		var ingame = Obj("ingame", null);
		// Every ingame screen is an inactive child of ingame.
		GameObject Screen(string name) => Obj(name, ingame, default, false);
		var guard = Gui("clickGuard", ingame, 0f, 0f, 0f, 0f, false);

		// A screen with a line of text and two buttons, left and right.
		(GameObject, GUIText) Dialog(string name, string textName, string text, string left, Action<MenuButton> leftRole, string right, Action<MenuButton> rightRole)
		{
			var screen = Screen(name);
			var label = Text(textName, screen, 0.35f, 0.85f, text);
			Button(left, screen, 0.35f, 0.3f, leftRole);
			Button(right, screen, 0.65f, 0.3f, rightRole);
			return (screen, label);
		}
		// Each dialog puts its text at (0.35, 0.85) and its buttons at (0.35, 0.3) and (0.65,
		// 0.3).
		var (win, _) = Dialog("win", "winText", "Level Passed!", "menu", b => b.menuButton = true, "next", b => b.nextButton = true);
		var (winLast, _) = Dialog("winLast", "winLastText", "All levels passed!", "menu", b => b.menuButton = true, "next", b => b.nextButton = true);
		var (restartBasic, restartText1) = Dialog("restartBasic", "restartText1", "", "menu", b => b.menuButton = true, "restart", b => b.restartButton = true);
		// A second text placed on the first one's spot, both starting empty.
		var restartText2 = Text("restartText2", restartBasic, 0.35f, 0.85f);
		var (rate, _) = Dialog("rateScreen", "rateText", "Enjoying the game? Rate it!", "yesRate", b => b.yesRateButton = true, "noRate", b => b.noRateButton = true);

		var brief = Screen("briefScreen");
		var briefReader = Add<BriefReader>(brief, r =>
		{
			r.titleFont = Text("title", brief, 0.1f, 0.85f);
			r.titleFontb = Text("titleShadow", brief, 0.1f, 0.85f);
			r.contentFont = Text("description", brief, 0.1f, 0.7f);
			r.contentFontb = Text("descriptionShadow", brief, 0.1f, 0.7f);
			// 21 entries, so a level number indexes directly. Level 3 has layout 'L' and gets the
			// title "Strike and Land 3".
			r.t_src = new string[21];
			r.d_src = new string[21];
			for (int i = 0; i <= 20; i++)
			{
				r.t_src[i] = Layout(i) switch { 'T' => "Strike " + i, 'L' => "Strike and Land " + i, 'N' => "Restricted Airspace " + i, 'O' => "High Target " + i, _ => "Ring Run " + i };
				r.d_src[i] = Layout(i) switch
				{
					'T' => "Enemy supply trucks are parked beside the runway. Climb, then drop your bombs on every marked target before you reach the wall.",
					'L' => "Bomb the marked target, then land on the airstrip.",
					'N' => "Fly on, but keep out of the no-fly zones.",
					'O' => "The target sits high on a tower.",
					_ => "Fly through every ring.",
				};
			}
		});
		Add<AudioSource>(brief);
		Button("brief", brief, 0.85f, 0.15f, b => b.briefButton = true);

		// Both back-screen buttons, and the banner below, also set secondCamera.
		var (back, _) = Dialog("backScreen", "backText", "Leaving so soon?", "continue", b => { b.preExit_ContinueButton = true; b.secondCamera = true; },
			"exit", b => { b.preExit_ExitButton = true; b.secondCamera = true; });
		var banner = Button("banner", back, 0.5f, 0.6f, b => { b.preExit_AdButton = true; b.secondCamera = true; });
		// Like the main ad, the banner starts without a texture.
		banner.GetComponent<GUITexture>().texture = null;
		Add<AdvertButton>(banner.gameObject, a => a.adTexture = banner.GetComponent<GUITexture>());
		Add<PreBanner>(banner.gameObject, p => p.myStar = Gui("star", back, 0.65f, 0.7f, 0.04f, 0.06f, false).gameObject);

		Add<Menu_Ingame>(ingame, m =>
		{
			m.clickGuard = guard.gameObject;
			m.WinScreen = win;
			m.WinScreenLastLevel = winLast;
			m.RestartScreen = Screen("restartScreen");
			m.MenuBackground = Screen("menuBackground");
			m.enjoyScreen = Screen("enjoyScreen");
			m.rateScreen = rate;
			m.RestartScreenBasic = restartBasic;
			m.restartText1 = restartText1;
			m.restartText2 = restartText2;
			m.briefScreen = brief;
			m.briefReader = briefReader;
			m.backScreen = back;
		});
	}

	static void Controls(GameObject hud)
	{
		// Each control is an inactive GUITexture under the hud.
		GUITexture Control(string name, float x, float y, float w, float h) => Gui(name, hud, x, y, w, h, false);
		var exit = Control("exitIngame", 0.05f, 0.92f, 0.08f, 0.1f);
		Add<MenuButton>(exit.gameObject, b => b.exitIngame = true);
		var restart = Control("restartIngame", 0.15f, 0.92f, 0.08f, 0.1f);
		Add<MenuButton>(restart.gameObject, b => b.restartIngame = true);
		// Joystick maps touches inside this 0.2 by 0.3 rect, centred at (0.15, 0.25), to its -1 to
		// 1 offset.
		var joystick = Control("joystick", 0.15f, 0.25f, 0.2f, 0.3f);
		Add<Joystick>(joystick.gameObject);
		// exit and restart are built before this block because they also carry their own
		// MenuButton. ControlHandler only gets references to them.
		Add<ControlHandler>(hud, c =>
		{
			c.btnUp = Control("up", 0.12f, 0.35f, 0.07f, 0.12f);
			c.btnDown = Control("down", 0.12f, 0.1f, 0.07f, 0.12f);
			c.btnLeft = Control("left", 0.05f, 0.22f, 0.07f, 0.12f);
			c.btnRight = Control("right", 0.19f, 0.22f, 0.07f, 0.12f);
			c.btnThrottle = Control("throttle", 0.9f, 0.25f, 0.1f, 0.16f);
			c.btnBrake = Control("brake", 0.78f, 0.25f, 0.1f, 0.16f);
			c.btnExit = exit;
			c.btnRestart = restart;
			c.joystick = joystick.gameObject;
		});

		var meter = Obj("bombMeter", hud);
		Add<BatteryIndicator>(meter, m =>
		{
			// All five indicators share one spot and start inactive.
			m.indicator_0 = Gui("indicator_0", meter, 0.9f, 0.8f, 0.08f, 0.12f, false).gameObject;
			m.indicator_1 = Gui("indicator_1", meter, 0.9f, 0.8f, 0.08f, 0.12f, false).gameObject;
			m.indicator_2 = Gui("indicator_2", meter, 0.9f, 0.8f, 0.08f, 0.12f, false).gameObject;
			m.indicator_3 = Gui("indicator_3", meter, 0.9f, 0.8f, 0.08f, 0.12f, false).gameObject;
			m.indicator_4 = Gui("indicator_4", meter, 0.9f, 0.8f, 0.08f, 0.12f, false).gameObject;
			m.arrow = Gui("arrow", meter, 0.8f, 0.8f, 0.04f, 0.06f, false).gameObject;
			m.textBit1 = Text("bombCount", meter, 0.93f, 0.68f, "", false);
			m.textBit2 = Text("bombCountShadow", meter, 0.93f, 0.68f, "", false);
		});

		Add<MeshRadar>(Obj("radar", hud), r =>
		{
			// The materials are named by colour, so where prints the colour that a radar mesh
			// currently shows.
			r.mat_yellow = new Material { name = "yellow" };
			r.mat_green = new Material { name = "green" };
			r.mat_white = new Material { name = "white" };
			r.mat_red = new Material { name = "red" };
		});
	}

	/// <summary>T targets, L targets and landing, N no-fly zones, O a target out of reach, R rings.</summary>
	static char Layout(int level) => level switch { 1 => 'T', 3 => 'L', 4 => 'N', 5 => 'O', _ => 'R' };

	static GameObject Level(int n)
	{
		var root = Obj("lev_" + n, null);
		Add<DeleteTestStuff>(root);
		Add<StartPoint>(Obj("startPoint", root, new Vector3(0, 0.2f, 0)));
		// The ground is 200 by 1 by 400 around z 100, so its top is y 0 and it spans z -100 to
		// 300.
		Box("ground", root, new Vector3(0, -0.5f, 100), new Vector3(200, 1, 400));
		// A trigger tagged Landing spanning x -10 to 10, y -2 to 4 and z 40 to 80. BodyTrigger
		// sets inLandingArea while the aircraft is inside it.
		Box("landingArea", root, new Vector3(0, 1, 60), new Vector3(20, 6, 40), true, "Landing");
		Add<Fire>(Mesh("fire", root, new Vector3(20, 0, 20)));
		char layout = Layout(n);
		var targets = Add<TargetScript>(root);
		var marked = new List<string>();
		// Only marked names reach targetList, so the hut explodes but is not a required target.
		Explodable Target(string name, Vector3 position, bool isMarked = true)
		{
			if (isMarked) marked.Add(name);
			return Add<Explodable>(Box(name, root, position, new Vector3(2, 1, 2)));
		}
		if (layout == 'T')
		{
			Target("target1", new Vector3(6, 0.5f, 20));
			Target("target2", new Vector3(8, 0.5f, 23));
			Add<Mover_Forwards>(Target("target3", new Vector3(-6, 0.5f, 28)).gameObject, m => m.forwardSpeed = 0.005f);
			Target("hut", new Vector3(-20, 0.5f, 10), false);
			// A no-fly trigger spanning z 30 to 36, then a solid wall at z 42 standing 10 high,
			// which crashes the aircraft on contact.
			Box("noFly", root, new Vector3(0, 10, 33), new Vector3(60, 40, 6), true, "NoFly");
			Box("obstacle", root, new Vector3(0, 5, 42), new Vector3(40, 10, 1));
		}
		else if (layout == 'L')
		{
			Target("target1", new Vector3(6, 0.5f, 20));
			targets.needsLanding = true;
		}
		else if (layout == 'N')
		{
			Box("noFly", root, new Vector3(0, 10, 13), new Vector3(60, 40, 6), true, "NoFly");
			// Two no-fly zones: a thin one over z 10 to 16, and a wide one over z 30 to 290.
			Box("noFlyWide", root, new Vector3(0, 10, 160), new Vector3(60, 40, 260), true, "NoFly");
		}
		else if (layout == 'O')
		{
			Target("tower", new Vector3(0, 60, 30));
		}
		else
		{
			// Ids 0, 1 and 2 at z 1.15, 12 and 24; the first ring is flagged for landing and the
			// last as the end. This layout marks no targets, so targetList is empty.
			Ring(root, 0, 1.15f).isLanding = true;
			Ring(root, 1, 12f);
			Ring(root, 2, 24f).isLast = true;
		}
		// Set after the layout code, so every name that Target added is included.
		targets.targetList = marked.ToArray();
		return root;
	}

	/// <summary>
	/// A 10 by 8 by 1 trigger at y 2; BodyTrigger calls planeContact on its LoopScript when the
	/// aircraft enters.
	/// </summary>
	static LoopScript Ring(GameObject level, int id, float z)
	{
		var ring = Box("ring" + id, level, new Vector3(0, 2, z), new Vector3(10, 8, 1), true);
		return Add<LoopScript>(ring, l =>
		{
			l.id = id;
			l.innerRing = Mesh("innerRing" + id, ring, Vector3.zero);
			l.outerRing = Mesh("outerRing" + id, ring, Vector3.zero);
			l.materialON = new Material { name = "on" };
			l.materialONYellow = new Material { name = "yellow" };
			l.materialOFF = new Material { name = "off" };
		});
	}

	/// <summary>
	/// The root holds the body, which carries the Rigidbody and collider. The kinematic wheels and
	/// the trigger box, 0.6 by 0.3 by 1.2 inside the body's 1 by 0.4 by 2, hang under the body.
	/// </summary>
	static GameObject Plane()
	{
		var rig = Obj("MotorcycleCSM", null);
		var body = Obj("plane", rig);
		var rigidbody = Add<Rigidbody>(body);
		Add<BoxCollider>(body, c => c.size = new Vector3(1, 0.4f, 2));
		Add<AudioSource>(body);
		Rigidbody Wheel(string name, float z)
		{
			var wheel = Obj(name, body, new Vector3(0, -0.1f, z));
			Add<BoxCollider>(wheel, c => c.size = new Vector3(0.2f, 0.2f, 0.2f));
			return Add<Rigidbody>(wheel, r => r.isKinematic = true);
		}
		var trigger = Obj("bodyTrigger", body);
		Add<BoxCollider>(trigger, c => { c.isTrigger = true; c.size = new Vector3(0.6f, 0.3f, 1.2f); });
		// The whistle AudioSource sits on the trigger object itself.
		Add<BodyTrigger>(trigger, t => t.whistle = Add<AudioSource>(trigger));
		Add<Motorcycle_Controller>(body, m =>
		{
			m.body = rigidbody;
			m.frontWheel = Wheel("frontWheel", 0.8f);
			m.rearWheel = Wheel("rearWheel", -0.8f);
			m.propellor1 = Obj("propellor1", body, new Vector3(-1, 0, 0.5f));
			m.propellor2 = Obj("propellor2", body, new Vector3(1, 0, 0.5f));
			m.propellor3 = Obj("propellor3", body, new Vector3(-2, 0, 0.5f));
			m.propellor4 = Obj("propellor4", body, new Vector3(2, 0, 0.5f));
			m.aileronL = Obj("aileronL", body, new Vector3(-1.5f, 0, 0));
			m.aileronR = Obj("aileronR", body, new Vector3(1.5f, 0, 0));
			m.elevators = Obj("elevators", body, new Vector3(0, 0, -1));
			m.elevators2 = Obj("elevators2", body, new Vector3(0, 0, -1));
			m.rudder = Obj("rudder", body, new Vector3(0, 0.5f, -1));
			m.trail1 = Obj("trail1", body, new Vector3(-2, 0, 0));
			m.trail2 = Obj("trail2", body, new Vector3(2, 0, 0));
			m.camTargPos = Obj("camTargPos", body, new Vector3(0, 2, -6));
			m.camTargPosUP = Obj("camTargPosUP", body, new Vector3(0, 3, -8));
			m.projector = Obj("projector", body);
		});
		// Runs last, so parts created in the setter above also get layer 8;
		// GetComponentsInChildren includes the root too.
		foreach (var part in rig.GetComponentsInChildren<Transform>()) part.gameObject.layer = PlayerLayer;
		return rig;
	}

	static GameObject Missile()
	{
		var missile = Obj("Missile", null);
		missile.layer = BombLayer;
		// The missile has no gravity and sits on layer 9, so it ignores the aircraft.
		Add<Rigidbody>(missile, r => r.useGravity = false);
		Add<BoxCollider>(missile, c => c.size = new Vector3(0.3f, 0.3f, 0.8f));
		Add<Missile>(missile);
		return missile;
	}
}
