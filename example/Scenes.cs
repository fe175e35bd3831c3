using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's scenes, built in code as the engine would load them: every field the scripts read is
/// set here, with blank named sprites and silent clips as art. These builders are the one place the
/// scenes are made; the example and the tests both go through Register and Launch.
/// </summary>
public static class Scenes
{
	public const string Boot = "Boot";

	// The four bands from the top: Bg1 (index 0) to Bg4, each 2.5 high on a camera 10 high.
	static readonly float[] BandY = { 3.75f, 1.25f, -1.25f, -3.75f };
	static readonly Color Teal = new Color32(48, 87, 91, 255);

	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	static TextAsset posSpeed;

	public static void Register()
	{
		Player.RegisterScene(Boot, BuildBoot);
		Player.RegisterScene("Noon", BuildNoon);
		Player.RegisterScene("Noon_Wear", BuildNoon);
		Player.RegisterScene("Particles", BuildParticles);
	}

	/// <summary>
	/// As the game starts: the boot scene with only the AD_Controller runs one frame (its Start keeps
	/// it across loads), then the scene is loaded at the end of the next frame.
	/// </summary>
	public static void Launch(string scene)
	{
		Player.LoadScene(Boot);
		Player.Step(1);
		Application.LoadLevel(scene);
		Player.Step(1);
	}

	static void BuildBoot()
	{
		new GameObject("AD_Controller").AddComponent<AD_Controller>();
	}

	/// <summary>
	/// "Noon" and "Noon_Wear". Update runs in the order things are made, so the clock tree (the
	/// bases' particle effects) comes before the bands' clock scripts, and the score tabs before
	/// FBConnect.
	/// </summary>
	static void BuildNoon()
	{
		Camera cam = MakeCamera();

		GameObject[] backs = new GameObject[4];
		for (int i = 0; i < 4; i++)
			backs[i] = MakeBack(i);

		GameObject clockRoot = Make("Clock", null, 0, 0);
		Clock clock = clockRoot.AddComponent<Clock>();
		Face[] faces = new Face[4];
		for (int i = 0; i < 4; i++)
			faces[i] = MakeFace(clockRoot, i);
		GameObject popup = Pic("Popup", faces[1].clock, 2.8f, 0.3f, "none");
		GameObject popup1 = Pic("Popup1", faces[1].clock, 2.8f, -0.3f, "none");
		GameObject tapInside = Pic("TapInside", null, 0, BandY[2], "none");
		GameObject tapInside2 = Pic("TapInside2", null, 0, BandY[1], "none");

		GameObject[] bands = new GameObject[4];
		MonoBehaviour[] clockScripts = new MonoBehaviour[4];
		for (int i = 0; i < 4; i++) {
			bands[i] = Pic("Bg" + (i + 1), null, 0, BandY[i], "band");
			Box(bands[i], 6, 2.5f).enabled = i == 2;
			bands[i].AddComponent<AudioSource>();
			clockScripts[i] = AddClockScript(bands[i], i);
			clockScripts[i].enabled = i == 2;
		}

		GameObject button2 = MakePad("Button2", BandY[2]);
		GameObject button4 = MakePad("Button4", BandY[1]);
		GameObject[] six = { bands[0], bands[1], bands[2], bands[3], button2, button4 };

		Background background = Make("Background", null, 0, 0).AddComponent<Background>();
		MusicManager music = MakeMusic(clockRoot);

		GameObject startScreen = Make("StartScreen", null, 0, 0);
		CreditsIcon credits = Icon<CreditsIcon>(startScreen, -2.1f, -3.3f);
		AudioIcon audioIcon = Icon<AudioIcon>(startScreen, -0.7f, -3.3f);
		MusicIcon musicIcon = Icon<MusicIcon>(startScreen, 0.7f, -3.3f);
		Icon<LeaderboardIcon>(startScreen, 2.1f, -3.3f);
		Icon<RateIcon>(startScreen, -2.1f, -4.3f);
		Icon<MoreGameIcon>(startScreen, -0.7f, -4.3f);
		Icon<RestoreIcon>(startScreen, 0.7f, -4.3f);
		Icon<NoADIcon>(startScreen, 2.1f, -4.3f);

		GameObject aboutScreen = Make("AboutScreen", null, 0, 0, false);
		BackIcon back = Icon<BackIcon>(aboutScreen, -2.3f, 4.3f);
		Icon<FacebookIcon>(aboutScreen, -1, -3.5f);
		Icon<GlobalIcon>(aboutScreen, 1, -3.5f);

		GameObject loseScreen = Make("LoseScreen", null, 0, 0, false);
		Icon<ReplayButton>(loseScreen, -1, -3.8f);
		Icon<ShareIcon>(loseScreen, 1, -3.8f);
		GUIText preScore = Text("PreScoreBox", loseScreen, 0.5f, 0.75f);
		GUIText topScore = Text("TopScoreBox", loseScreen, 0.5f, 0.7f);
		FBScore fbTab = Button("FacebookScore", loseScreen, -1.6f, 1, "tab_facebook_on").AddComponent<FBScore>();
		FriendScore friendTab = Button("FriendScore", loseScreen, 0, 1, "tab_friend_off", false).AddComponent<FriendScore>();
		GlobalScore globalTab = Button("GlobalScore", loseScreen, 1.6f, 1, "tab_global_off").AddComponent<GlobalScore>();
		GameObject facebookPanel = Pic("FacebookPanel", loseScreen, 0, -1, "facebookpanel");
		GameObject friendPanel = Pic("FriendPanel", loseScreen, 0, -1, "friendpanel", false);
		GameObject globalPanel = Pic("GlobalPanel", loseScreen, 0, -1, "globalpanel", false);
		GameObject fbIcon = Pic("FBConnectIcon", loseScreen, -1.2f, -1, "fbconnecticon");
		GameObject fbConnect = Button("FBConnect", loseScreen, 0.4f, -1, "fbconnect");
		FBConnectButton fb = fbConnect.AddComponent<FBConnectButton>();
		GameObject waiting = Pic("Waiting", loseScreen, 0, -1, "waiting", false);
		GameObject scoreList = Make("ScoreList", loseScreen, -0.8f, 5, false);
		GameObject listBG1 = Pic("ScoreListBG1", scoreList, 0.8f, -6.3f, "scorelist");
		GameObject listBG2 = Pic("ScoreListBG2", scoreList, 0.8f, -7.15f, "scorelist", false);
		GUIText[] ranks = new GUIText[6], scores = new GUIText[6];
		for (int i = 0; i < 6; i++) {
			ranks[i] = Text("Rank" + (i + 1), scoreList, 0.2f, -5.25f - i * 0.1f);
			scores[i] = Text("Score" + (i + 1), scoreList, 0.8f, -5.25f - i * 0.1f);
		}

		GameObject scoreBox = Text("ScoreBox", null, 0.5f, 0.97f).gameObject;

		// Fields, as the scene file would hold them.
		clock.ScoreBox = scoreBox;
		clock.PreScoreBox = preScore.gameObject;
		clock.TopScoreBox = topScore.gameObject;
		clock.losescreen = loseScreen;
		clock.button2 = button2;
		clock.button4 = button4;
		clock.HAND = faces.Select(f => f.hand).ToArray();
		clock.BASE = faces.Select(f => f._base).ToArray();
		clock.PLUS = faces.Select(f => f.plus).ToArray();
		clock.CLOCK = faces.Select(f => f.clock).ToArray();
		clock.BG = bands;
		clock.HAND2 = faces.Select(f => f.twinHand).ToArray();
		clock.BASE2 = faces.Select(f => f.twinBase).ToArray();
		clock.DOT = faces.Select(f => f.dot).ToArray();
		clock.OUTOFLIVE = faces.Select(f => f.outOfLife).ToArray();
		clock.POPUP = new GameObject[] { popup, popup1, tapInside, tapInside2 };
		clock.LIFE = faces.SelectMany(f => f.life.Take(4)).ToArray();
		clock.QUARTER = faces.SelectMany(f => f.quarter.Take(4)).ToArray();
		clock.FS = friendTab;
		clock.none = Art("none");
		clock.Music = music;
		clock.bg = background;

		Color[] pulse = { new Color32(231, 76, 60, 255), new Color32(241, 196, 15, 255), new Color32(46, 204, 113, 255), new Color32(52, 152, 219, 255) };
		for (int i = 0; i < 4; i++) {
			// The four clock scripts share these field names.
			dynamic s = clockScripts[i];
			Face f = faces[i];
			s.BG = bands;
			s.clock = faces.Select(c => c.clock).ToArray();
			s.life = f.life;
			s.quarter = f.quarter;
			s.BACK = backs;
			s._base = f._base;
			s._hand = f.hand;
			s.plus = f.plus;
			s._base2 = f.twinBase;
			s._hand2 = f.twinHand;
			s.outoflive = f.outOfLife;
			s.COLOR = pulse;
			s.success = Clip("success");
			s.miss = Clip("miss");
			s.outofturn = Clip("outofturn");
			s.spawn = Clip("spawn");
			s._plus = Art("plus");
			s.none = Art("none");
			s.clockbase = Art("clockbase");
			s.clockhand = Art("clockhand");
			s.bg = background;
			s.clockscript = clock;
		}
		SecondClock second = (SecondClock)clockScripts[1];
		second.popup = popup;
		second.popup1 = popup1;
		second._tap = Art("tap");
		second._great = Art("great");
		second._late = Art("late");
		second._soon = Art("soon");
		second.reject = Clip("reject");

		foreach (GameObject pad in new[] { button2, button4 }) {
			Button4 b = pad.GetComponent<Button4>();
			b.inside = tapInside;
			b.inside1 = tapInside2;
			b.BASE = faces[2]._base;
			b.HAND = faces[2].hand;
			b.BASE1 = faces[1]._base;
			b.HAND1 = faces[1].hand;
			b.LIFE = faces[1].life.Take(4).ToArray();
			b.QUARTER = faces[1].quarter.Take(4).ToArray();
			b.clockbase = Art("clockbase");
			b.clockhand = Art("clockhand");
			b.Tapinside = Art("tapinside");
			b.life = Art("life");
			b.quarter = Art("quarter");
			b.none = Art("none");
		}

		background.StartScreen = startScreen;
		background.AboutScreen = aboutScreen;
		background.CLock3 = faces[2].clock;
		background.bg = six;
		background.COLOR = new Color[] {
			new Color32(244, 231, 210, 255), new Color32(236, 214, 182, 255), new Color32(224, 196, 154, 255), new Color32(210, 177, 128, 255),
			new Color32(214, 234, 242, 255), new Color32(184, 218, 232, 255), new Color32(152, 200, 220, 255), new Color32(120, 182, 208, 255) };
		background.fb = fb;

		credits.StartScreen = startScreen;
		credits.AboutScreen = aboutScreen;
		credits.CLOCK = clockRoot;
		credits.BackIcon = back.gameObject;
		credits.BG = six;
		back.StartScreen = startScreen;
		back.AboutScreen = aboutScreen;
		back.CLOCK = clockRoot;
		back.bg = six;
		audioIcon.On = Art("audio_on");
		audioIcon.Off = Art("audio_off");
		musicIcon.On = Art("music_on");
		musicIcon.Off = Art("music_off");
		musicIcon.Music = music;

		fbTab.Facebook = facebookPanel;
		fbTab.Friend = friendPanel;
		fbTab.Global = globalPanel;
		fbTab.On = Art("tab_facebook_on");
		fbTab.FriendOff = Art("tab_friend_off");
		fbTab.GlobalOff = Art("tab_global_off");
		dynamic[] lists = { friendTab, globalTab };
		foreach (dynamic t in lists) {
			// FriendScore and GlobalScore share these field names and the one list.
			t.Friend = friendPanel;
			t.Global = globalPanel;
			t.BG1 = listBG1;
			t.BG2 = listBG2;
			t.ScoreList = scoreList;
			t.RANKANDNAME = ranks;
			t.USERSCORE = scores;
			t.cam = cam;
			t.waiting = waiting;
		}
		friendTab.On = Art("tab_friend_on");
		friendTab.Off = Art("tab_global_off");
		globalTab.On = Art("tab_global_on");
		globalTab.Off = Art("tab_friend_off");

		fb.game = clock;
		fb.FB = fbConnect;
		fb.FBI = fbIcon;
		fb.Friend = friendPanel;
		fb.FI = friendTab.gameObject;
		fb.Global = globalPanel;
		fb.GI = globalTab.gameObject;
		fb.ScoreList = scoreList;
		fb.waiting = waiting;
	}

	/// <summary>The particle bench: four clock faces in the four bands and a ClockController over them.</summary>
	static void BuildParticles()
	{
		MakeCamera();
		Transform[] bases = new Transform[4];
		for (int i = 0; i < 4; i++) {
			GameObject hand;
			GameObject b = MakeBase("Base" + (i + 1), "Hand" + (i + 1), null, BandY[i], out hand);
			// A click on a base puts the mouse on its band, which is how ClockController picks it.
			Box(b, 2.4f, 2.4f);
			bases[i] = b.transform;
		}
		Make("ClockController", null, 0, 0).AddComponent<ClockController>().ClockParticles = bases;
	}

	/// <summary>One clock's objects: its base and hand, and under ClockN what shows once it is unlocked.</summary>
	class Face
	{
		public GameObject clock, _base, hand, twinBase, twinHand, plus, dot, outOfLife;
		public GameObject[] life = new GameObject[5], quarter = new GameObject[5];
	}

	static Face MakeFace(GameObject clockRoot, int i)
	{
		string n = (i + 1).ToString();
		Face f = new Face();
		// At the band's centre under the Clock root: ClockN, hidden until its clock is unlocked, and
		// beside it the base, active from the load (so its particles wake) and blank until a clock
		// script shows it.
		GameObject place = Make("Face" + n, clockRoot, 0, BandY[i]);
		f.clock = Make("Clock" + n, place, 0, 0, i == 2);
		f._base = MakeBase("Base" + n, "Hand" + n, place, 0, out f.hand, "none");
		AddLife(f._base, i);
		// The trigger at six, half a turn from twelve: the hand shown at twelve and the hit window
		// never touch it, and the hand's tip passes it once a turn.
		Box(f._base, 0.6f, 0.3f, -1.1f).isTrigger = true;
		Box(f.hand, 0.1f, 0.2f, 1.1f);
		f.hand.AddComponent<Rigidbody2D>();
		f.dot = Pic("Dot" + n, f.clock, 0, 0, "clockdot", true, Teal);
		f.twinBase = Pic("TwinBase" + n, f.clock, 1, 0, "clockbase", false, Teal);
		f.twinHand = Pic("TwinHand" + n, f.twinBase, 0, 0, "clockhand", true, Teal);
		f.plus = Pic("Plus" + n, f.clock, 2.8f, 0, "none", true, Teal);
		f.outOfLife = Pic("OutOfLife" + n, f.clock, -2, 0, "outoflive", false);
		for (int k = 0; k < 5; k++) {
			f.life[k] = Pic("Life" + n + "_" + k, f.clock, -2.6f, 0.6f - 0.3f * k, "life", true, Teal);
			f.quarter[k] = Pic("Quarter" + n + "_" + k, f.clock, -2.6f, 0.6f - 0.3f * k, "quarter", false, Teal);
		}
		return f;
	}

	/// <summary>A clock base with its particle effect, and its hand under it at the centre.</summary>
	static GameObject MakeBase(string baseName, string handName, GameObject parent, float y, out GameObject hand, string blank = null)
	{
		GameObject b = Pic(baseName, parent, 0, y, blank ?? "clockbase", true, Teal);
		ParticlesEffect effect = b.AddComponent<ParticlesEffect>();
		hand = Pic(handName, b, 0, 0, blank ?? "clockhand", true, Teal);
		effect.HandClock = hand.transform;
		effect.sprites = new[] { Art("particle0"), Art("particle1"), Art("particle2"), Art("particle3") };
		effect.PosSpeed = PosSpeed();
		return b;
	}

	static void AddLife(GameObject b, int i)
	{
		if (i == 0) b.AddComponent<LIFE1>();
		else if (i == 1) b.AddComponent<LIFE2>();
		else if (i == 2) b.AddComponent<LIFE3>();
		else b.AddComponent<LIFE4>();
	}

	static MonoBehaviour AddClockScript(GameObject band, int i)
	{
		if (i == 0) return band.AddComponent<FirstClock>();
		if (i == 1) return band.AddComponent<SecondClock>();
		if (i == 2) return band.AddComponent<ThirdClock>();
		return band.AddComponent<FourthClock>();
	}

	static Camera MakeCamera()
	{
		Camera cam = Make("Camera", null, 0, 0, true, -10).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 5;
		return cam;
	}

	/// <summary>A spinning particle field behind band i.</summary>
	static GameObject MakeBack(int i)
	{
		GameObject back = Make("Back" + (i + 1), null, 0, BandY[i], true, 1);
		BackgroundController field = back.AddComponent<BackgroundController>();
		field.NumberOfParticles = 20;
		field.Speed = 3;
		field.sprites = new[] { Art("bgparticle0"), Art("bgparticle1"), Art("bgparticle2"), Art("bgparticle3") };
		field.COLOR = new Color[] { new Color(1, 1, 1, 0.3f), new Color(1, 1, 1, 0.5f), new Color32(48, 87, 91, 80), new Color32(48, 87, 91, 140) };
		back.AddComponent<BGRotation>();
		return back;
	}

	/// <summary>A tap pad over a band, with the Button4 script (fields set with the rest).</summary>
	static GameObject MakePad(string name, float y)
	{
		GameObject pad = Pic(name, null, 0, y, "none");
		Box(pad, 6, 2.5f);
		pad.AddComponent<Button4>();
		return pad;
	}

	static MusicManager MakeMusic(GameObject clockRoot)
	{
		GameObject go = Make("MusicManager", null, 0, 0);
		MusicManager music = go.AddComponent<MusicManager>();
		music.CLOCK = clockRoot;
		music.au1 = go.AddComponent<AudioSource>();
		music.au1.clip = Clip("music_menu");
		music.au2 = go.AddComponent<AudioSource>();
		music.au2.clip = Clip("music_game");
		music.au2.volume = 0;
		return music;
	}

	/// <summary>A clickable icon named after its script.</summary>
	static T Icon<T>(GameObject parent, float x, float y) where T : MonoBehaviour, new()
	{
		string name = typeof(T).Name;
		return Button(name, parent, x, y, name.ToLowerInvariant()).AddComponent<T>();
	}

	/// <summary>Something to click: sprite, collider and a click sound.</summary>
	static GameObject Button(string name, GameObject parent, float x, float y, string sprite, bool active = true)
	{
		GameObject go = Pic(name, parent, x, y, sprite, active);
		Box(go, 1, 1);
		go.AddComponent<AudioSource>().clip = Clip("click");
		return go;
	}

	static GameObject Pic(string name, GameObject parent, float x, float y, string sprite, bool active = true, Color? color = null)
	{
		GameObject go = Make(name, parent, x, y, active);
		SpriteRenderer r = go.AddComponent<SpriteRenderer>();
		r.sprite = Art(sprite);
		r.color = color ?? Color.white;
		return go;
	}

	/// <summary>A GUIText; its position is in screen fractions.</summary>
	static GUIText Text(string name, GameObject parent, float x, float y)
	{
		return Make(name, parent, x, y).AddComponent<GUIText>();
	}

	static BoxCollider2D Box(GameObject go, float width, float height, float offsetY = 0)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.offset = new Vector2(0, offsetY);
		return box;
	}

	static GameObject Make(string name, GameObject parent, float x, float y, bool active = true, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>One blank sprite per name, so scripts comparing sprites by reference (none) see the same one.</summary>
	static Sprite Art(string name)
	{
		Sprite s;
		if (!sprites.TryGetValue(name, out s)) {
			Vector2 size = SpriteSize(name);
			sprites[name] = s = new Sprite(name, size.x, size.y);
		}
		return s;
	}

	static Vector2 SpriteSize(string name)
	{
		switch (name) {
		case "none": return Vector2.zero;
		case "band": return new Vector2(6, 2.5f);
		case "clockbase": case "tapinside": return new Vector2(2.4f, 2.4f);
		case "clockhand": return new Vector2(0.1f, 1.2f);
		case "scorelist": return new Vector2(4, 1.5f);
		case "facebookpanel": case "friendpanel": case "globalpanel": return new Vector2(5, 3);
		}
		if (name.StartsWith("particle") || name.StartsWith("bgparticle"))
			return new Vector2(0.1f, 0.1f);
		if (name.StartsWith("life") || name.StartsWith("quarter") || name == "clockdot")
			return new Vector2(0.2f, 0.2f);
		return new Vector2(1, 1);
	}

	static AudioClip Clip(string name)
	{
		AudioClip c;
		if (!clips.TryGetValue(name, out c))
			clips[name] = c = new AudioClip(name);
		return c;
	}

	/// <summary>The particles' gather positions and speeds, from src/PosSpeed.txt copied beside the program.</summary>
	static TextAsset PosSpeed()
	{
		if (posSpeed == null)
			posSpeed = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PosSpeed.txt")));
		return posSpeed;
	}
}
