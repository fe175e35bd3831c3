/*
 * Each test drives the example game frame by frame through the Game helper and Player, then checks
 * which objects are shown, sprite names, PlayerPrefs values and lines in the captured console log.
 * Every case begins with Game.Launch, so it gets a fresh data folder and stored values from
 * earlier tests do not leak in. TapAt sets a hand's angle directly instead of waiting for it, so
 * the tests can choose exact angles, such as the edges of the hit window. Tests that loop over
 * cases launch again on each pass.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The jobs from the second play to the About screen, then the rules of Clock and the hit window.</summary>
public class GameTests
{
	/// <summary>Waits until clock n takes taps, puts its hand at the angle, and taps its band.</summary>
	static void TapAt(int clock, float z)
	{
		// Up to 600 frames are allowed for the band's collider and the hand to become active.
		// Unlike Game.Tap, this does not wait for the base particles to finish gathering.
		Game.Until(() => Game.Get<BoxCollider2D>("Bg" + clock).enabled && Game.Get("Hand" + clock).activeInHierarchy, 600, "clock " + clock + " takes no taps");
		Game.Get("Hand" + clock).transform.localEulerAngles = new Vector3(0, 0, z);
		Game.Click("Bg" + clock);
	}

	/// <summary>
	/// The search covers only the current launch, because each Relaunch gives Game.Log a new
	/// StringWriter.
	/// </summary>
	static bool Logged(string text) { return Game.Log.ToString().Contains(text); }

	[Fact]
	public void SecondPlayMissesShowSoonOrLateWithoutLosingAndItsHitScoresTwo()
	{
		Game.Launch();
		Game.StartPlay();
		// On the second play, 50 degrees is expected to show "soon" and 300 degrees "late" in
		// Popup1, with the Lose pref staying 0, so these misses do not end the run.
		TapAt(2, 50);
		Assert.Equal("soon", Game.SpriteOf("Popup1"));
		// After 12 frames the popup is expected to have cleared back to "none", before the next
		// tap is made.
		Player.Step(12);
		Assert.Equal("none", Game.SpriteOf("Popup1"));
		TapAt(2, 300);
		Assert.Equal("late", Game.SpriteOf("Popup1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Lose"));
		Player.Step(12);
		Game.Tap(2, true);
		// The start hit gave 1, so this hit makes 2.
		Assert.Equal(2, Game.Score);
		Assert.Equal("great", Game.SpriteOf("Popup"));
		Assert.False(Game.Get<Clock>("Clock").secondplay);
		Player.Step(100);
		Assert.False(Game.Shown("LoseScreen"));
	}

	[Fact]
	public void HitsUnlockFirstClockAtSixAndFourthClockAndNewColoursAtThirteen()
	{
		Game.Launch();
		Game.StartPlay();
		// Fixing the seed here makes every random draw from this point repeat from run to run.
		UnityEngine.Random.seed = 7;
		Clock clock = Game.Get<Clock>("Clock");
		// A score of 5 means the next hit gives 6, the count at which clock 1 appears. Later, 12
		// is set so that the next hit reaches 13.
		clock.Score = 5;
		Game.Tap(3, true);
		Assert.Equal(6, Game.Score);
		Assert.True(Game.Shown("Clock1"));
		Assert.True(Game.Get<FirstClock>("Bg1").enabled);
		Assert.False(Game.Shown("Clock4"));
		// A life lost on clock 1 comes back with its next hit (clocks 2 and 3 hit too, to keep their lives).
		Game.Tap(2, true);
		// Waits for clock 1's top life to be taken by a pass that was not tapped.
		Game.Until(() => !Game.Shown("Life1_4"), 200, "clock 1 kept its lives");
		Game.Tap(1, true);
		Game.Tap(3, true);
		Game.Until(() => Game.Shown("Hand1"), 300, "clock 1 never came back");
		Assert.True(Game.Shown("Life1_4") && !Game.Shown("Quarter1_4"), "life 1_4 not refilled");
		clock.Score = 12;
		Game.Tap(3, true);
		Assert.Equal(13, Game.Score);
		Assert.True(Game.Shown("Clock4"));
		Assert.True(Game.Get<FourthClock>("Bg4").enabled);
		// Bands 1 to 4 are expected to use entries 4 to 7 of the Background colour array.
		Color[] colours = Game.Get<Background>("Background").COLOR;
		for (int i = 0; i < 4; i++)
			Assert.Equal(colours[4 + i], Game.Get<SpriteRenderer>("Bg" + (i + 1)).color);
	}

	[Fact]
	public void AClockShowsWithFiveLivesUntappedPassesTakeThemAndTheLastEndsTheRunUnlessHit()
	{
		// The first pass lets clock 2 run out of lives. The second pass taps clock 2 while it is
		// on its last life.
		foreach (bool hit in new[] { false, true })
		{
			Game.Launch();
			UnityEngine.Random.seed = 3;
			Game.Tap(3, true);
			Player.Step(40);
			Assert.True(Game.Shown("Life2_4"));
			// On each pass with k from 4 down to 1, Life2_k should hide and Quarter2_k should
			// show, while Life2_(k-1) stays whole. This leaves only Life2_0 at the end.
			for (int k = 4; k > 0; k--)
			{
				Game.Until(() => !Game.Shown("Life2_" + k), 200, "life 2_" + k + " kept");
				Assert.True(Game.Shown("Quarter2_" + k));
				Assert.True(Game.Shown("Life2_" + (k - 1)));
				Assert.False(Game.Shown("Quarter2_" + (k - 1)));
			}
			// The start clock's passes take its lives too.
			Assert.False(Game.Shown("Life3_4"));
			Assert.True(Game.Shown("Quarter3_4"));
			// The last life pulses.
			Player.Step(8);
			// A scale that is not 1 after 8 frames shows that the last life is pulsing.
			Assert.NotEqual(1f, Game.Get("Life2_0").transform.localScale.x);
			Assert.Equal(0, PlayerPrefs.GetInt("Lose"));
			if (hit)
			{
				Game.Tap(2, true);
				Assert.Equal(2, Game.Score);
				Assert.Equal(0, PlayerPrefs.GetInt("Lose"));
				// Back at twelve, the hit has refilled all five lives.
				Game.Until(() => Game.Shown("Hand2"), 300, "clock 2 never came back");
				for (int k = 0; k < 5; k++)
					Assert.True(Game.Shown("Life2_" + k) && !Game.Shown("Quarter2_" + k), "life 2_" + k + " not refilled");
				continue;
			}
			Game.Until(() => Game.Shown("OutOfLife2"), 200, "the last life kept");
			Assert.False(Game.Shown("Life2_0"));
			Assert.Equal(1, PlayerPrefs.GetInt("Lose"));
			Game.Until(() => Game.Shown("LoseScreen"), 100, "no game-over screen");
			Game.NoOtherException();
		}
	}

	[Fact]
	public void AMissEndsTheRunWithScoreAndANewBestSavedAndSubmitted()
	{
		Game.Launch();
		Game.GameOver();
		// GameOver hits once and then misses, so both the score and the best are 1 in a fresh data
		// folder.
		Assert.Equal("SCORE: 1", Game.Text("PreScoreBox"));
		Assert.Equal("BEST: 1", Game.Text("TopScoreBox"));
		Assert.Equal(1, PlayerPrefs.GetInt("TopScore"));
		Assert.True(Logged("[playgames] score 1 reported"));
		// Every base falls, locked or not, in the colour its tint picks: the missed clock's red, the others black.
		for (int i = 1; i <= 4; i++)
		{
			ParticlesEffect fx = Game.Get<ParticlesEffect>("Base" + i);
			Color c = fx.particles[0].GetComponent<SpriteRenderer>().color;
			Assert.True(fx.isFalling);
			// A new Color is built from r, g and b, which puts alpha at 1, so only the tint is
			// compared. Color == allows a tiny difference.
			Assert.Equal(i == 3 ? Color.red : Color.black, new Color(c.r, c.g, c.b));
			Assert.Equal("none", Game.SpriteOf("Base" + i));
		}
		Game.NoOtherException();
	}

	[Fact]
	public void ReplayAndEscapeOnTheGameOverScreenReloadTheScene()
	{
		Game.Launch();
		Game.GameOver();
		// The old Clock object is kept so that the test can check that Escape loads a new one.
		GameObject old = Game.Get("Clock");
		Player.HoldKey(KeyCode.Escape);
		Player.Step(2);
		Assert.NotSame(old, Game.Get("Clock"));
		Assert.True(Game.Shown("StartScreen"));
		Game.GameOver();
		Game.Click("ReplayButton");
		Player.Step(12);
		Assert.True(Game.Shown("StartScreen"));
		Assert.False(Game.Shown("LoseScreen"));
		Assert.Equal("", Game.Text("ScoreBox"));
		Assert.Equal(1, Game.Get<Clock>("Clock").TopScore);
		// After a replay, exactly one object named AD_Controller is expected in Player.Objects.
		Assert.Single(Player.Objects, o => o.name == "AD_Controller");

		// A 400 by 400 screen is square, and on such a screen a replay is expected to load the
		// Noon_Wear scene.
		Game.Launch(400, 400);
		Game.GameOver();
		Game.Click("ReplayButton");
		Player.Step(12);
		Assert.Contains("[player] scene Noon_Wear", Game.Log.ToString());
		Assert.True(Game.Shown("StartScreen"));
	}

	[Fact]
	public void APadPressShowsTheTapHintAndHidesTheClockUntilPointFourSecondsAfterRelease()
	{
		Game.Launch();
		Player.Step(40);
		Player.Press("Button2");
		Player.Step();
		Assert.Equal("tapinside", Game.SpriteOf("TapInside"));
		Assert.Equal("none", Game.SpriteOf("Base3"));
		Assert.Equal("none", Game.SpriteOf("Hand3"));
		Player.Release();
		// 24 frames after the release the hand should still be hidden. One more frame should bring
		// back the clock sprites and hide the hint.
		Player.Step(24);
		Assert.Equal("none", Game.SpriteOf("Hand3"));
		Player.Step();
		Assert.Equal("none", Game.SpriteOf("TapInside"));
		Assert.Equal("clockbase", Game.SpriteOf("Base3"));
		Assert.Equal("clockhand", Game.SpriteOf("Hand3"));
	}

	[Fact]
	public void SoundAndMusicTogglesAreKeptAndGameMusicCrossfadesIn()
	{
		Game.Launch();
		Player.Step();
		Game.Click("AudioIcon");
		// The icon should still read audio_on after 10 frames and audio_off by frame 12, so the
		// toggle does not take effect on the click itself.
		Player.Step(10);
		Assert.Equal("audio_on", Game.SpriteOf("AudioIcon"));
		Player.Step(2);
		Assert.Equal("audio_off", Game.SpriteOf("AudioIcon"));
		Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
		// Relaunch keeps the same data folder, so the stored off settings must still hold.
		Game.Relaunch();
		Player.Step();
		Assert.Equal("audio_off", Game.SpriteOf("AudioIcon"));
		Game.Click("MusicIcon");
		Assert.Equal("music_off", Game.SpriteOf("MusicIcon"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.False(Game.Get<MusicManager>("MusicManager").au1.isPlaying);
		Game.Relaunch();
		Player.Step();
		Assert.Equal("music_off", Game.SpriteOf("MusicIcon"));
		Assert.False(Game.Get<MusicManager>("MusicManager").au1.isPlaying);

		Game.Launch();
		MusicManager music = Game.Get<MusicManager>("MusicManager");
		Game.Tap(3, true);
		Player.Step(10);
		// Right after the start hit, au1 should be fading below 1 while au2 stays silent.
		Assert.True(music.au1.volume < 1);
		Assert.Equal(0, music.au2.volume);
		// Where the fade-out gets by itself after about five seconds.
		music.au1.volume = 0.02f;
		// au2's volume should rise within 10 frames, before it begins to play, and should end at
		// about 0.5 once au1 has stopped.
		Game.Until(() => music.au2.volume > 0, 10, "au2 stays silent");
		Assert.False(music.au2.isPlaying);
		Game.Until(() => music.au2.isPlaying, 200, "au2 never plays");
		Assert.InRange(music.au2.volume, 0.5f, 0.51f);
		Assert.False(music.au1.isPlaying);
	}

	[Fact]
	public void AboutOpensAndGoesBackByEscapeOrIconAndEscapeOnTheStartScreenQuits()
	{
		Game.Launch();
		Player.Step();
		Game.Click("CreditsIcon");
		Player.Step(20);
		Assert.True(Game.Shown("AboutScreen"));
		Assert.False(Game.Shown("StartScreen"));
		Assert.False(Game.Shown("Clock"));
		Player.HoldKey(KeyCode.Escape);
		Player.Step();
		Assert.True(Game.Shown("StartScreen"));
		Assert.False(Game.Shown("AboutScreen"));
		Assert.False(Player.HasQuit);
		// Twenty frames pass before each later click or Escape, and the test does not shorten
		// this.
		Player.Step(20);
		Game.Click("CreditsIcon");
		Player.Step(20);
		Game.Click("BackIcon");
		Assert.True(Game.Shown("StartScreen"));
		Assert.False(Game.Shown("AboutScreen"));
		Assert.True(Game.Shown("Clock"));
		Assert.True(Game.Get<ThirdClock>("Bg3").enabled);
		Player.Step(20);
		Player.HoldKey(KeyCode.Escape);
		Player.Step();
		// Escape on the start screen, as opposed to on About, should quit the player.
		Assert.True(Player.HasQuit);
	}

	[Fact]
	public void ATieWithTheBestSavesAndSubmitsNothing()
	{
		Game.Launch();
		// Storing a best of 1 makes the run's score of 1 a tie. The test then expects no report
		// and no leaderboard.json file in the data folder.
		PlayerPrefs.SetInt("TopScore", 1);
		Game.GameOver();
		Assert.Equal("BEST: 1", Game.Text("TopScoreBox"));
		Assert.Equal(1, PlayerPrefs.GetInt("TopScore"));
		Assert.False(Logged("[playgames] score"));
		Assert.False(File.Exists(Path.Combine(Game.Data, "leaderboard.json")));
	}

	[Fact]
	public void TheEleventhGameOverShowsAFullScreenAdAndRestartsTheCount()
	{
		Game.Launch();
		// With the count stored at 10, this game over is the eleventh, so an ad should show and
		// the count should reset to 0. A count of 9 should only go up to 10.
		PlayerPrefs.SetInt("count", 10);
		Game.GameOver();
		Player.Step(2);
		Assert.True(Logged("[ads] interstitial show"));
		Assert.Equal(0, PlayerPrefs.GetInt("count"));

		Game.Launch();
		PlayerPrefs.SetInt("count", 9);
		Game.GameOver();
		Player.Step(2);
		Assert.False(Logged("[ads] interstitial"));
		Assert.Equal(10, PlayerPrefs.GetInt("count"));
	}

	[Fact]
	public void AnExactlySquareScreenResetsOnlyTheMiddleClocksAtALoss()
	{
		foreach (int h in new[] { 400, 800 })
		{
			// A height of 400 gives a 400 by 400 square screen, and 800 gives 480 by 800. After
			// the loss, only the square screen is expected to keep TwinBase1 active, and TwinBase3
			// should be off on both.
			Game.Launch(h == 400 ? 400 : 480, h);
			Game.StartPlay();
			Game.Get("TwinBase1").SetActive(true);
			Game.Get("TwinBase3").SetActive(true);
			Game.Tap(3, false);
			Player.Step(2);
			Assert.Equal(h == 400, Game.Get("TwinBase1").activeSelf);
			Assert.False(Game.Get("TwinBase3").activeSelf);
		}
	}

	[Fact]
	public void TheHitWindowTakesTwentyAndThreeFortyAndMissesTwentyOneAndThreeThirtyNine()
	{
		// Each pair holds a miss angle followed by a hit angle: 21 then 20, and 339 then 340. The
		// score should stay 0 after the miss and become 1 after the hit.
		foreach (float[] edge in new[] { new[] { 21f, 20f }, new[] { 339f, 340f } })
		{
			Game.Launch();
			TapAt(3, edge[0]);
			Assert.Equal(0, Game.Score);
			TapAt(3, edge[1]);
			Assert.Equal(1, Game.Score);
		}
	}
}
