/*
 * Runs a scene from the command line: the arguments pick the screen size and scene, and Main
 * registers the scenes and launches one. It then reads standard input a line at a time and passes
 * each command to Run, which steps frames, presses and releases objects or holds keys, and prints
 * objects through Brief and Show. The loop ends on quit, at the end of input or when the game
 * quits, and prefs are saved on the way out.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays a scene from typed commands, one a line: wait N, click NAME, key NAME, show, show NAME, quit.
/// The data folder is the one named by PERSISTENT_DATA_PATH (the engine reads it).
/// </summary>
public static class Program
{
	const string Usage = "usage: Example [--screen WxH] [--scene Noon|Noon_Wear|Particles]";

	public static int Main(string[] args)
	{
		// Invariant culture keeps number parsing and the "0.#" formats on a dot, whatever the
		// machine's locale.
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		int width = 480, height = 800;
		string scene = "Noon";
		for (int i = 0; i < args.Length; i++) {
			// A bad size such as "--screen 480" falls through to the usage error, as do an unknown
			// argument and a flag with no value after it.
			if (args[i] == "--screen" && i + 1 < args.Length && ParseSize(args[i + 1], out width, out height))
				i++;
			else if (args[i] == "--scene" && i + 1 < args.Length)
				scene = args[++i];
			else {
				Console.Error.WriteLine(Usage);
				return 2;
			}
		}

		Player.SetScreen(width, height);
		Scenes.Register();
		Console.WriteLine("scene " + scene + ", screen " + width + "x" + height + ", data " + Application.persistentDataPath);
		Scenes.Launch(scene);

		string line;
		// HasQuit is tested before each read, so a quit caused by the previous command stops the
		// loop without waiting for input. A null line means the input has ended.
		while (!Player.HasQuit && (line = Console.ReadLine()) != null) {
			// The line splits into at most two pieces: "click Big Button" gives the command
			// "click" and the argument "Big Button". The argument may keep leading spaces, which
			// is why it is trimmed below.
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words[0] == "quit")
				break;
			Run(words[0], words.Length > 1 ? words[1].Trim() : null);
		}
		if (Player.HasQuit)
			Console.WriteLine("the game quit");
		// The player saves its prefs when it quits.
		PlayerPrefs.Save();
		return 0;
	}

	static void Run(string command, string arg)
	{
		int frames;
		KeyCode key;
		// A missing, non-numeric or negative count is not a wait and ends in the unknown-command
		// message.
		if (command == "wait" && int.TryParse(arg, out frames) && frames >= 0)
			Player.Step(frames);
		else if (command == "click" && arg != null) {
			// The object is held for one frame and released for one, so its down and up handlers
			// each get their own frame.
			if (!Player.Press(arg)) {
				Console.WriteLine("no active object " + arg);
				return;
			}
			Player.Step(1);
			Player.Release();
			Player.Step(1);
		} else if (command == "key" && Enum.TryParse(arg, true, out key)) {
			// Key names are matched ignoring case, so "key space" and "key Space" give the same
			// KeyCode.
			Player.HoldKey(key);
			Player.Step(1);
		} else if (command == "show" && arg == null) {
			foreach (GameObject go in Player.SceneObjects)
				if (go.activeInHierarchy)
					Console.WriteLine(Brief(go));
		} else if (command == "show")
			Show(arg);
		else
			Console.WriteLine("unknown command: " + (command + " " + arg).Trim() + " (wait N, click NAME, key NAME, show, show NAME, quit)");
	}

	/// <summary>Name, sprite, colour when not white, text, z angle when not 0.</summary>
	static string Brief(GameObject go)
	{
		StringBuilder s = new StringBuilder(go.name);
		SpriteRenderer r = go.GetComponent<SpriteRenderer>();
		if (r != null) {
			s.Append(" sprite=").Append(r.sprite == null ? "-" : r.sprite.name);
			if (r.color != Color.white)
				s.Append(" color=").Append(r.color);
		}
		GUIText t = go.GetComponent<GUIText>();
		if (t != null)
			s.Append(" text=\"").Append(t.text).Append('"');
		float z = go.transform.localEulerAngles.z;
		if (z != 0)
			s.Append(" z=").Append(z.ToString("0.#"));
		return s.ToString();
	}

	/// <summary>One object, active or not, with its components.</summary>
	static void Show(string name)
	{
		GameObject go = Player.FindAny(name);
		if (go == null) {
			Console.WriteLine("no object " + name);
			return;
		}
		// activeSelf true with activeInHierarchy false means the object itself is on but an
		// ancestor is off.
		string state = go.activeInHierarchy ? "active" : go.activeSelf ? "hidden by a parent" : "inactive";
		Console.WriteLine(go.name + " (" + state + ") position " + go.transform.position + " z=" + go.transform.localEulerAngles.z.ToString("0.#"));
		foreach (Component c in go.GetComponents<Component>()) {
			// Every object has a Transform, and its position is already printed above.
			if (c is Transform)
				continue;
			StringBuilder s = new StringBuilder("  " + c.GetType().Name);
			if (c is SpriteRenderer) {
				SpriteRenderer r = (SpriteRenderer)c;
				s.Append(" sprite=").Append(r.sprite == null ? "-" : r.sprite.name).Append(" color=").Append(r.color);
			}
			if (c is GUIText) {
				GUIText t = (GUIText)c;
				s.Append(" text=\"").Append(t.text).Append("\" fontSize=").Append(t.fontSize);
			}
			if (c is AudioSource) {
				AudioSource a = (AudioSource)c;
				s.Append(" clip=").Append(a.clip == null ? "-" : a.clip.name).Append(" playing=").Append(a.isPlaying).Append(" volume=").Append(a.volume.ToString("0.##"));
			}
			if (c is BoxCollider2D && ((BoxCollider2D)c).isTrigger)
				s.Append(" trigger");
			if (c is Behaviour)
				s.Append(" enabled=").Append(((Behaviour)c).enabled);
			Console.WriteLine(s);
		}
	}

	static bool ParseSize(string text, out int width, out int height)
	{
		width = height = 0;
		// "480X800" is lowered and splits in two. "480", "4x8x0" and "0x800" all fail.
		string[] parts = text.ToLowerInvariant().Split('x');
		return parts.Length == 2 && int.TryParse(parts[0], out width) && int.TryParse(parts[1], out height) && width > 0 && height > 0;
	}
}
