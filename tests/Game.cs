using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the example's scenes through the player, as `dotnet run --project example` does.</summary>
static class Game
{
	public static StringWriter Log;
	public static string Data;
	static int width, height;

	/// <summary>A fresh data folder, then the launch.</summary>
	public static void Launch(int w = 480, int h = 800, string scene = "Noon")
	{
		Data = Path.Combine(Path.GetTempPath(), "noon-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Data);
		Soomla.Store.SoomlaStore.SetPaidForTest(false);
		width = w;
		height = h;
		Relaunch(scene);
	}

	/// <summary>Another launch with the same data folder.</summary>
	public static void Relaunch(string scene = "Noon")
	{
		Scenes.Register();
		Player.Reset();
		Player.SetScreen(width, height);
		Player.DataPath = Data;
		Log = new StringWriter();
		Console.SetOut(Log);
		Scenes.Launch(scene);
	}

	public static GameObject Get(string name) { return Player.FindAny(name); }
	public static T Get<T>(string name) where T : class { return Player.FindAny(name).GetComponent<T>(); }
	public static bool Shown(string name) { return Player.FindAny(name).activeInHierarchy; }
	public static string Text(string name) { return Get<GUIText>(name).text; }
	public static string SpriteOf(string name) { return Get<SpriteRenderer>(name).sprite.name; }
	public static int Score { get { return Get<Clock>("Clock").Score; } }

	public static void Click(string name)
	{
		Assert.True(Player.Press(name), "no active object " + name);
		Player.Step();
		Player.Release();
		Player.Step();
	}

	public static float Angle(int clock) { return Get("Hand" + clock).transform.localEulerAngles.z; }

	/// <summary>Steps until clock n's band takes taps, its particles have gathered and its hand is inside (or well outside) the window, then taps.</summary>
	public static void Tap(int clock, bool hit)
	{
		for (int i = 0; i < 600; i++)
		{
			Player.Step();
			float z = Angle(clock);
			bool inside = z >= 345 || z <= 15, outside = z > 60 && z < 300;
			bool ready = Get<BoxCollider2D>("Bg" + clock).enabled && Get("Hand" + clock).activeInHierarchy && !Get<ParticlesEffect>("Base" + clock).isGathering;
			if (ready && (hit ? inside : outside))
			{
				Click("Bg" + clock);
				return;
			}
		}
		Assert.Fail("clock " + clock + " never came to a " + (hit ? "hit" : "miss"));
	}

	/// <summary>Steps until the condition holds, at most the given frames.</summary>
	public static void Until(Func<bool> done, int frames, string what)
	{
		for (int i = 0; i < frames && !done(); i++)
			Player.Step();
		Assert.True(done(), what);
	}

	/// <summary>The first play, a miss on the start clock, then the game-over screen and its first frame.</summary>
	public static void GameOver()
	{
		StartPlay();
		Tap(3, false);
		Until(() => Shown("LoseScreen"), 100, "no game-over screen");
		Player.Step();
	}

	/// <summary>No message threw.</summary>
	public static void NoOtherException()
	{
		Assert.DoesNotContain(Log.ToString().Split('\n'), l => l.StartsWith("[exception]"));
	}

	/// <summary>The first play's hit on the start clock, then waits for the clocks to come back.</summary>
	public static void StartPlay()
	{
		Tap(3, true);
		Player.Step(60);
	}
}
