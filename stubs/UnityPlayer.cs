// Stand-in for the Unity 4 engine (UnityEngine), part 3: the player. The frame loop in Unity's order,
// time, screen, input, PlayerPrefs, Application, Social, WWWForm and the screen capture (blank PNGs:
// there is no renderer). Player is the host's API and not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>Host API (not Unity's): scenes, frames, input and reset.</summary>
	public static class Player
	{
		internal class Pending
		{
			public MonoBehaviour target; public string method; public double time;
			public Pending(MonoBehaviour target, string method, double time) { this.target = target; this.method = method; this.time = time; }
		}
		class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; }

		internal static readonly List<GameObject> live = new List<GameObject>();
		internal static readonly List<Component> made = new List<Component>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static bool building;
		internal static double clock;
		internal static string pendingLevel;
		internal static readonly List<string> screenshots = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly List<Routine> routines = new List<Routine>(), endOfFrame = new List<Routine>();
		static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static GameObject pressQueued, pressed;
		static bool releaseQueued;
		static KeyCode keyQueued;
		static string dataPath;

		public static bool HasQuit { get; internal set; }
		public static int Frame { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return live.ToArray(); } }
		public static IEnumerable<GameObject> SceneObjects { get { return live.Where(go => go.built).ToArray(); } }
		public static GameObject FindAny(string name) { return live.FirstOrDefault(go => go.name == name); }

		public static string DataPath
		{
			get
			{
				string path = dataPath ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Noon");
				Directory.CreateDirectory(path);
				return path;
			}
			set { dataPath = value; PlayerPrefs.prefs = null; }
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void NextFrame(Action action) { later.Add(new KeyValuePair<int, Action>(Frame, action)); }
		public static void HoldKey(KeyCode key) { keyQueued = key; }
		public static void Release() { releaseQueued = true; }
		public static bool Press(string name)
		{
			pressQueued = GameObject.Find(name);
			return pressQueued != null;
		}

		public static void Reset()
		{
			foreach (GameObject go in live.ToArray()) Destroy(go);
			awoken.Clear(); started.Clear(); routines.Clear(); endOfFrame.Clear(); later.Clear(); screenshots.Clear();
			contacts.Clear();
			pressQueued = pressed = null;
			releaseQueued = false;
			keyQueued = Input.held = KeyCode.None;
			Input.mouseDown = false;
			HasQuit = false;
			pendingLevel = null;
			clock = 0;
			Frame = 0;
			Time.timeScale = 1;
			SetScreen(480, 800);
			PlayerPrefs.prefs = null;
			Social.Active = null;
		}

		/// <summary>At once: every object not kept by DontDestroyOnLoad goes, the scene is built, then Awake runs.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Console.WriteLine("[player] no scene named " + name);
				return;
			}
			Console.WriteLine("[player] scene " + name);
			foreach (GameObject go in live.ToArray())
				if (!Kept(go)) Destroy(go);
			building = true;
			try { build(); }
			finally { building = false; }
			// Unity follows a level load with OnLevelWasLoaded on each script; no such message is
			// sent here.
			foreach (GameObject go in live.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) Awake(c);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !HasQuit; i++) RunFrame();
		}

		static void RunFrame()
		{
			Frame++;
			clock += Time.deltaTime;
			Input.held = keyQueued;
			keyQueued = KeyCode.None;
			Input.mouseDown = false;

			foreach (MonoBehaviour b in made.OfType<MonoBehaviour>().ToArray())
				if (b.enabled && b.gameObject.activeInHierarchy && awoken.Contains(b) && started.Add(b))
					Send(b, "Start");

			if (pressQueued != null)
			{
				GameObject go = pressQueued;
				pressQueued = null;
				Input.mouseDown = true;
				Camera cam = Object.FindObjectOfType<Camera>();
				Input.mousePosition = cam == null ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : cam.WorldToScreenPoint(go.transform.position);
				// Unity sends OnMouseDown to whatever collider lies under the pointer; here the
				// named object gets it even if another collider covers it.
				if (go.activeInHierarchy && go.GetComponents<Collider2D>().Any(c => c.enabled))
				{
					pressed = go;
					SendAll(go, "OnMouseDown");
				}
			}
			if (releaseQueued)
			{
				releaseQueued = false;
				if (pressed != null && pressed.activeInHierarchy) SendAll(pressed, "OnMouseUp");
				pressed = null;
			}

			// Only Update is sent each frame; Unity's FixedUpdate and LateUpdate are never called
			// by this stub.
			foreach (MonoBehaviour b in made.OfType<MonoBehaviour>().ToArray())
				if (b.enabled && b.gameObject.activeInHierarchy && started.Contains(b))
					Send(b, "Update");

			foreach (Pending p in invokes.Where(p => p.time <= clock + 1e-9).ToArray())
			{
				invokes.Remove(p);
				Send(p.target, p.method);
			}
			foreach (var a in later.Where(a => a.Key < Frame).ToArray())
			{
				later.Remove(a);
				a.Value();
			}
			foreach (Routine r in routines.Where(r => r.frame < Frame).ToArray())
			{
				routines.Remove(r);
				Resume(r.owner, r.body);
			}

			// Unity sends trigger messages from its physics step before Update; here they come
			// after Update, Invoke calls, NextFrame actions and coroutines.
			Contacts();

			foreach (Routine r in endOfFrame.ToArray())
			{
				endOfFrame.Remove(r);
				Resume(r.owner, r.body);
			}
			foreach (string path in screenshots.ToArray())
			{
				File.WriteAllBytes(path, Texture2D.BlankPng(Screen.width, Screen.height));
				Console.WriteLine("[screen] screenshot " + Path.GetFileName(path));
			}
			screenshots.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>
		/// Enter and Exit as a trigger's box and another collider's box start and stop overlapping, one side
		/// with a Rigidbody2D. As in Unity 4, a collider that is switched off or hidden leaves its contacts
		/// without an Exit; it enters again when it comes back.
		/// </summary>
		static void Contacts()
		{
			var boxes = made.OfType<BoxCollider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
			var min = new Vector2[boxes.Length];
			var max = new Vector2[boxes.Length];
			for (int i = 0; i < boxes.Length; i++) boxes[i].WorldBox(out min[i], out max[i]);
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					if ((a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && a.gameObject != b.gameObject
						&& min[i].x < max[j].x && min[j].x < max[i].x && min[i].y < max[j].y && min[j].y < max[i].y)
						now.Add((a, b));
				}
			foreach (var p in now.Where(p => !contacts.Contains(p)).ToArray())
			{
				SendAll(p.Item1.gameObject, "OnTriggerEnter2D", p.Item2);
				SendAll(p.Item2.gameObject, "OnTriggerEnter2D", p.Item1);
			}
			foreach (var p in contacts.Where(p => !now.Contains(p) && boxes.Contains(p.Item1) && boxes.Contains(p.Item2)).ToArray())
			{
				SendAll(p.Item1.gameObject, "OnTriggerExit2D", p.Item2);
				SendAll(p.Item2.gameObject, "OnTriggerExit2D", p.Item1);
			}
			contacts = now;
		}

		static bool HasBody(Component c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<Rigidbody2D>() != null) return true;
			return false;
		}

		static bool Kept(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject.kept) return true;
			return false;
		}

		static void Destroy(GameObject go)
		{
			go.destroyed = true;
			live.Remove(go);
			foreach (Component c in go.components)
			{
				made.Remove(c);
				invokes.RemoveAll(p => p.target == c);
				routines.RemoveAll(r => r.owner == c);
				endOfFrame.RemoveAll(r => r.owner == c);
			}
			if (pressed == go) pressed = null;
		}

		/// <summary>Awakes the not yet woken components of an object that has become active, and of its children.</summary>
		internal static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Wake(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			if (awoken.Add(c) && c is MonoBehaviour) Send((MonoBehaviour)c, "Awake");
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator body)
		{
			bool more;
			try { more = body.MoveNext(); }
			catch (Exception e) { Report(owner, "coroutine", e); return; }
			if (!more) return;
			// Any yielded value but WaitForEndOfFrame, a nested coroutine included, resumes on the
			// next frame; Unity would wait for the nested routine to finish.
			Routine r = new Routine { owner = owner, body = body, frame = Frame };
			(body.Current is WaitForEndOfFrame ? endOfFrame : routines).Add(r);
		}

		static void SendAll(GameObject go, string method, params object[] args)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (b.enabled) Send(b, method, args);
		}

		/// <summary>Calls a message by name, private ones too; an exception is printed and the frame goes on.</summary>
		static void Send(MonoBehaviour b, string method, params object[] args)
		{
			var key = (b.GetType(), method);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method);
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(b, method, e.InnerException); }
		}

		static void Report(MonoBehaviour b, string method, Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Console.WriteLine("[exception] {0}.{1}: {2}: {3} {4}", b.GetType().Name, method, e.GetType().Name, e.Message, at);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>Fixed frames of 1/60 s of game time.</summary>
		public static float deltaTime { get { return timeScale / 60f; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get { return (float)Player.clock; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 800;
	}

	public static class Input
	{
		internal static bool mouseDown;
		internal static KeyCode held;
		public static bool multiTouchEnabled;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only the left button (0) can report a press; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		/// <summary>
		/// At most one key is held per frame, so asking for a second key held together gives false,
		/// unlike Unity.
		/// </summary>
		public static bool GetKey(KeyCode key) { return key != KeyCode.None && key == held; }
	}

	/// <summary>Kept in PlayerPrefs.json in the data folder, written by Save.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, JsonElement> prefs;

		static Dictionary<string, JsonElement> All
		{
			get
			{
				if (prefs == null)
				{
					string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
					prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement v;
			return All.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue;
		}
		public static string GetString(string key)
		{
			JsonElement v;
			return All.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
		}
		public static void SetInt(string key, int value) { All[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetString(string key, string value) { All[key] = JsonSerializer.SerializeToElement(value); }
		public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(All)); }
	}

	public static class Application
	{
		public static string persistentDataPath { get { return Player.DataPath; } }
		/// <summary>This is a player, not the editor.</summary>
		public static bool isEditor { get { return false; } }
		/// <summary>Loads the scene at the end of this frame.</summary>
		public static void LoadLevel(string name) { Player.pendingLevel = name; }
		/// <summary>Ends the player; PlayerPrefs are saved, as Unity does on quit.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Player.HasQuit = true;
			Console.WriteLine("[player] quit");
		}
		/// <summary>
		/// Prints the address, where Unity would open it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		/// <summary>Writes a blank PNG of the screen's size at the end of the frame.</summary>
		public static void CaptureScreenshot(string path) { Player.screenshots.Add(path); }
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		/// <summary>
		/// Active is null after Reset until a platform sets it, so this throws
		/// NullReferenceException; in Unity, Active starts as the platform's default
		/// implementation.
		/// </summary>
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}

	public class WWWForm
	{
		/// <summary>Stand-in extra: the fields as added, for the Facebook stand-in.</summary>
		public Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string name, string value) { fields[name] = value; }
		public void AddField(string name, int value) { fields[name] = value.ToString(); }
	}

	public class WaitForEndOfFrame { }

	/// <summary>No renderer: pixels read are blank, and the PNG is a valid blank image of the texture's size.</summary>
	public class Texture2D : Object
	{
		public int width, height;
		/// <summary>
		/// format and mipmap are ignored; Unity would use them to choose the pixel layout and mip
		/// levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() { return BlankPng(width, height); }

		internal static byte[] BlankPng(int width, int height)
		{
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
				z.Write(new byte[(width * 3 + 1) * height]);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			header.Write(BigEndian(width));
			header.Write(BigEndian(height));
			header.Write(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian(data.Length));
			s.Write(body);
			s.Write(BigEndian((int)~crc));
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}
