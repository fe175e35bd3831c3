/*
 * Service tests that launch the game, write the Facebook file Game reads from its data folder and
 * click icons. They then check the lines written to Game.Log for links, Facebook, Play Games,
 * sharing, ads and the store. They also check player prefs and the text of the score list. Several
 * tests relaunch the game to check what persists between launches.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	/// <summary>
	/// Ends with a comma so it can sit directly before the users key; passing "" instead gives a
	/// file with users only, which reads as signed out.
	/// </summary>
	const string Ann = "\"user\":{\"id\":\"1\",\"name\":\"Ann\"},";

	/// <summary>The Facebook stand-in's file: Ann (when signed in) and the users' scores.</summary>
	static void WriteFacebook(string user, string users)
	{
		// Produces {user"users":[users]}, so user must be empty or a complete key and value
		// followed by a comma.
		File.WriteAllText(Path.Combine(Game.Data, "facebook.json"), "{" + user + "\"users\":[" + users + "]}");
	}

	static void WriteFriends(bool user)
	{
		// The scores are Ann 5, Bob 7 and Cid 3, so a correct ranking lists Bob, Ann, Cid.
		WriteFacebook(user ? Ann : "", "{\"id\":\"1\",\"name\":\"Ann\",\"score\":5},{\"id\":\"2\",\"name\":\"Bob\",\"score\":7},{\"id\":\"3\",\"name\":\"Cid\",\"score\":3}");
	}

	/// <summary>Another launch on a fresh data folder, keeping the store's state (Game.Launch resets it).</summary>
	static void RelaunchOnFreshData()
	{
		// A GUID in "N" format makes each folder name unique, so files written before, such as
		// facebook.json or shared images, are absent after the relaunch.
		Game.Data = Path.Combine(Path.GetTempPath(), "noon-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Game.Data);
		Game.Relaunch();
	}

	static string Log { get { return Game.Log.ToString(); } }

	/// <summary>Rank1..6 and Score1..6 read the given rank, score pairs, the rest empty.</summary>
	static void AssertList(params string[] rows)
	{
		for (int i = 0; i < 6; i++) {
			// Integer division pairs the rows, so six arguments fill ranks 1 to 3 and expect 4 to
			// 6 empty. A null text counts as empty.
			Assert.Equal(i < rows.Length / 2 ? rows[2 * i] : "", Game.Text("Rank" + (i + 1)) ?? "");
			Assert.Equal(i < rows.Length / 2 ? rows[2 * i + 1] : "", Game.Text("Score" + (i + 1)) ?? "");
		}
	}

	[Fact]
	public void TheFourLinkIconsOpenTheirAddresses()
	{
		Game.Launch();
		Player.Step();
		Game.Click("MoreGameIcon");
		Game.Click("RateIcon");
		Game.Click("CreditsIcon");
		// The waiting steps let the credits screen come up before its two icons are clicked.
		Player.Step(15);
		Game.Click("FacebookIcon");
		Game.Click("GlobalIcon");
		Assert.Contains("[url] market://search?q=pub:Example Studio", Log);
		Assert.Contains("[url] market://details?id=com.example.noon", Log);
		Assert.Contains("[url] https://www.facebook.com/ExamplePage", Log);
		Assert.Contains("[url] https://www.facebook.com/ExampleStudioGame", Log);
	}

	[Fact]
	public void FacebookConnectRanksTheFriendsRestoresTheButtonOnAFailedLoginAndKeepsTheLoginAtTheNextLaunch()
	{
		Game.Launch();
		WriteFriends(false);
		Game.GameOver();
		Game.Click("FBConnect");
		// With no user in the file the login fails. The connect button and icon must stay visible,
		// with no waiting indicator and no stored id.
		Assert.Contains("[facebook] login failed: no user", Log);
		Assert.True(Game.Shown("FBConnect"));
		Assert.True(Game.Shown("FBConnectIcon"));
		Assert.False(Game.Shown("Waiting"));
		Assert.Equal("", PlayerPrefs.GetString("facebookid"));

		WriteFriends(true);
		Game.Click("FBConnect");
		Assert.Contains("[facebook] login Ann", Log);
		Assert.Equal("1", PlayerPrefs.GetString("facebookid"));
		Assert.Equal("Ann", PlayerPrefs.GetString("fullname"));
		Assert.True(Game.Shown("FriendPanel"));
		Assert.False(Game.Shown("Waiting"));
		AssertList("1. Bob", "7 ", "2. Ann", "5 ", "3. Cid", "3 ");

		// The relaunch keeps the stored Facebook id, so at game over the connect button stays
		// hidden and the list is ranked without another click.
		Game.Relaunch();
		Game.GameOver();
		Assert.False(Game.Shown("FBConnect"));
		AssertList("1. Bob", "7 ", "2. Ann", "5 ", "3. Cid", "3 ");
		Game.NoOtherException();
	}

	[Fact]
	public void TheScoreTabsSwitchPanelsAndTheGlobalListCanBeShownTwice()
	{
		Game.Launch();
		WriteFriends(true);
		Game.GameOver();
		Game.Click("FBConnect");
		Game.Click("GlobalScore");
		Assert.True(Game.Shown("GlobalPanel"));
		Assert.False(Game.Shown("FriendPanel"));
		Assert.Equal("tab_global_on", Game.SpriteOf("GlobalScore"));
		for (int i = 1; i <= 6; i++)
			Assert.StartsWith(i + ". ", Game.Text("Rank" + i));
		// Only log text written after this point is checked, so an exception from the second click
		// on the same tab shows up.
		int seen = Log.Length;
		Game.Click("GlobalScore");
		Assert.DoesNotContain("[exception]", Log.Substring(seen));
		Assert.True(Game.Shown("ScoreList"));
		for (int i = 1; i <= 6; i++)
			Assert.StartsWith(i + ". ", Game.Text("Rank" + i));

		Game.Click("FriendScore");
		Assert.Equal("tab_friend_on", Game.SpriteOf("FriendScore"));
		Assert.Equal("tab_global_off", Game.SpriteOf("GlobalScore"));
		Assert.False(Game.Shown("GlobalPanel"));
		Assert.True(Game.Shown("FriendPanel"));

		Game.Click("FacebookScore");
		Assert.True(Game.Shown("FacebookPanel"));
		Assert.False(Game.Shown("FriendPanel"));
		Assert.False(Game.Shown("GlobalPanel"));
		Assert.Equal("tab_friend_off", Game.SpriteOf("FriendScore"));
		Game.NoOtherException();
	}

	[Fact]
	public void TheLeaderboardIconShowsTheReportedBest()
	{
		Game.Launch();
		Game.GameOver();
		// Ending the first play reports a score of 1; after a replay the leaderboard icon must
		// show that reported best.
		Assert.Contains("[playgames] score 1 reported to YOUR_LEADERBOARD_ID", Log);
		Game.Click("ReplayButton");
		Player.Step(15);
		Game.Click("LeaderboardIcon");
		Assert.Contains("[playgames] leaderboard YOUR_LEADERBOARD_ID: best 1", Log);
	}

	[Fact]
	public void ShareWritesAPngAndStartsAnIntentWithThatFile()
	{
		Game.Launch();
		Game.GameOver();
		Game.Click("ShareIcon");
		Match m = Regex.Match(Log, @"\[android\] .*startActivity\(.*file://(.+?\.png)");
		Assert.True(m.Success, "no share intent started");
		string shared = m.Groups[1].Value;
		Assert.Contains(shared, Directory.GetFiles(Game.Data, "*.png"));
		// The first eight bytes of the shared file must match the expected image header.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, File.ReadAllBytes(shared).Take(8).ToArray());
		Game.NoOtherException();
	}

	[Fact]
	public void BannerAtLaunchHiddenInPlayShownAtGameOverAndAFullScreenAdFromTheSecondLaunch()
	{
		Game.Launch();
		Player.Step(30);
		// On the first launch the banner loads and is then hidden once play starts. No
		// interstitial and no banner show appear until game over.
		int load = Log.IndexOf("[ads] banner load");
		Assert.True(load >= 0);
		Assert.True(Log.IndexOf("[ads] banner hide") > load);
		Assert.DoesNotContain("[ads] interstitial", Log);
		Assert.DoesNotContain("[ads] banner show", Log);
		Game.GameOver();
		Assert.Contains("[ads] banner show", Log);

		Game.Relaunch();
		// The full-screen ad appears only from the second launch, loaded before it is shown.
		int full = Log.IndexOf("[ads] interstitial load");
		Assert.True(full >= 0);
		Assert.True(Log.IndexOf("[ads] interstitial show") > full);
	}

	[Fact]
	public void NoAdsUnpaidChangesNothingPaidSetsNoAdsAndRestoreSetsItOnANewInstall()
	{
		Game.Launch();
		Player.Step();
		Game.Click("NoADIcon");
		Assert.Contains("[store] purchase of no_ads not paid", Log);
		// An unpaid purchase leaves noad2 at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("noad2"));

		SoomlaStore.SetPaidForTest(true);
		Game.Click("NoADIcon");
		Assert.Equal(1, PlayerPrefs.GetInt("noad2"));

		// The fresh data folder starts with noad2 at 0, like a new install. Restore sets it to 1
		// from the store state kept across the relaunch.
		RelaunchOnFreshData();
		Player.Step();
		Assert.Equal(0, PlayerPrefs.GetInt("noad2"));
		Game.Click("RestoreIcon");
		Assert.Contains("[store] restore", Log);
		Assert.Equal(1, PlayerPrefs.GetInt("noad2"));
	}

	[Fact]
	public void AHitSpeedsUpTheParticleFieldsThatSlowBackAndTheBackgroundsTurn()
	{
		// A fixed seed makes the random parts of the launch repeat from run to run.
		UnityEngine.Random.seed = 1;
		Game.Launch();
		Player.Step(40);
		Transform rotator = Game.Get("Rotator").transform;
		Assert.Equal("Back1", rotator.parent.gameObject.name);
		float turn = rotator.localEulerAngles.z, back = Game.Get("Back1").transform.localEulerAngles.z;
		Game.Tap(3, true);
		// Set to 20 at the press, then 0.5 less each frame: two frames have run.
		for (int i = 1; i <= 4; i++)
			Assert.Equal(19f, Game.Get<BackgroundController>("Back" + i).Speed);
		// Forty more frames at 0.5 each would take 19 down to -1, so the expected 3 means the
		// speed stops falling there.
		Player.Step(40);
		for (int i = 1; i <= 4; i++)
			Assert.Equal(3f, Game.Get<BackgroundController>("Back" + i).Speed);
		Assert.NotEqual(turn, rotator.localEulerAngles.z);
		Assert.NotEqual(back, Game.Get("Back1").transform.localEulerAngles.z);
	}

	[Fact]
	public void TheParticlesBenchCyclesABandsClockThroughGatherExplodeAndFall()
	{
		Game.Launch(scene: "Particles");
		Player.Step();
		ParticlesEffect one = Game.Get<ParticlesEffect>("Base1");
		Game.Click("Base1");
		Assert.True(one.isGathering);
		// Game.Until is given 200 as its limit and a message for when the condition never holds.
		Game.Until(() => !one.isGathering, 200, "the gather never ended");
		Game.Click("Base1");
		Assert.True(one.isExplode);
		Game.Until(() => !one.isExplode, 200, "the explosion never ended");
		Game.Click("Base1");
		Assert.True(one.isFalling);
		// Only Base1 was clicked, so the other bands stay idle with their first particle inactive.
		for (int k = 2; k <= 4; k++) {
			ParticlesEffect other = Game.Get<ParticlesEffect>("Base" + k);
			Assert.False(other.isGathering || other.isExplode || other.isFalling);
			Assert.False(other.particles[0].activeSelf);
		}
	}

	[Fact]
	public void ANearSquareScreenSwitchesAdsOffAndUsesTheLargerScoreAndTwoColours()
	{
		// 800 by 780 is close to square, which must leave the ad controller missing or inactive
		// and produce no ad log lines at all.
		Game.Launch(800, 780);
		Player.Step();
		GameObject ads = Game.Get("AD_Controller");
		Assert.True(ads == null || !ads.activeSelf);
		Assert.DoesNotContain("[ads]", Log);
		Assert.Equal(Color.white, Game.Get<SpriteRenderer>("Bg1").color);
		Assert.NotEqual(Color.white, Game.Get<SpriteRenderer>("Bg2").color);
		Assert.NotEqual(Color.white, Game.Get<SpriteRenderer>("Bg3").color);
		Assert.Equal(78, Game.Get<GUIText>("ScoreBox").fontSize);
		Assert.Equal(TextAnchor.UpperRight, Game.Get<GUIText>("ScoreBox").anchor);
	}

	[Fact]
	public void ParticlesEffectGathersFromPosSpeedExplodesEveryParticleAndFadesOutFalling()
	{
		Game.Launch(scene: "Particles");
		Player.Step();
		ParticlesEffect fx = Game.Get<ParticlesEffect>("Base1");
		fx.GatherObject();
		string[] lines = fx.PosSpeed.text.Split('\n');
		Assert.Equal(new Vector3(3, 0, 0), fx.particles[0].transform.localPosition);
		for (int i = 0; i < fx.particles.Length; i++) {
			// The text before '/' in each line of PosSpeed is "x,y", parsed with the invariant
			// culture. Particle i must start at that point, so the first line must read 3,0.
			float[] xy = lines[i].Split('/')[0].Split(',').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			Assert.Equal(new Vector3(xy[0], xy[1], 0), fx.particles[i].transform.localPosition);
		}
		Game.Until(() => !fx.isGathering, 200, "the gather never ended");

		fx.Explode();
		Vector3[] before = fx.particles.Select(p => p.transform.localPosition).ToArray();
		Player.Step();
		for (int i = 0; i < fx.particles.Length; i++)
			Assert.False(before[i].Equals(fx.particles[i].transform.localPosition), "particle " + i + " did not move");
		// After the explosion starts, particle 129 is parented to Hand1.
		Assert.Equal("Hand1", fx.particles[129].transform.parent.gameObject.name);
		Game.Until(() => !fx.isExplode, 200, "the explosion never ended");

		fx.Falling(Color.red);
		// Sixty frames are enough for the fall to end with every particle fully transparent.
		Player.Step(60);
		Assert.False(fx.isFalling);
		Assert.All(fx.particles, p => Assert.Equal(0f, p.GetComponent<SpriteRenderer>().color.a));
	}

	[Fact]
	public void FriendScoreUsesTwoBackgroundsOnlyWhenTheSixthRankIsSevenOrMore()
	{
		// The same scenario runs with a sixth rank of 6 and of 7; the second list background must
		// show only for 7.
		foreach (int sixth in new[] { 6, 7 }) {
			Game.Launch();
			PlayerPrefs.SetString("facebookid", "1");
			Player.Step();
			FriendScore fs = Game.Get<FriendScore>("FriendScore");
			for (int i = 1; i <= 6; i++) {
				// Ranks 1 to 5 then the chosen sixth, with scores 9 down to 4.
				fs.RANK(i < 6 ? i : sixth, "P" + i);
				fs.SCORE(10 - i);
			}
			fs.DisplayScore();
			// The lose screen is hidden here: the list and its backgrounds are switched on under it.
			Assert.True(Game.Get("ScoreList").activeSelf);
			Assert.Equal(sixth >= 7, Game.Get("ScoreListBG2").activeSelf);
			Assert.Equal(sixth + ". P6", Game.Text("Rank6"));
		}
	}

	[Fact]
	public void NoAdsMeansNoBannerAtTheNextLaunchAndAScoresAnswerWithoutDataLeavesTheListEmpty()
	{
		Game.Launch();
		PlayerPrefs.SetInt("noad2", 1);
		PlayerPrefs.Save();
		Game.Relaunch();
		// Ann is signed in but the users list is empty, and noad2 saved before the relaunch must
		// keep every ad line out of the log.
		WriteFacebook(Ann, "");
		Game.GameOver();
		Assert.DoesNotContain("[ads]", Log);

		Game.Click("FBConnect");
		Assert.True(Game.Shown("FriendPanel"));
		FBResult me = null;
		// me is read right after the call, so the callback must have run before FB.API returns.
		FB.API("/me?fields=id,name", Facebook.HttpMethod.GET, r => me = r);
		Assert.Null(me.Error);
		// Reflection reaches the non-public ScoresCallback, fed the /me answer that holds no
		// scores. The list must stay empty while ScoreList is still shown.
		MethodInfo scores = typeof(AD_Controller).GetMethod("ScoresCallback", BindingFlags.Instance | BindingFlags.NonPublic);
		scores.Invoke(UnityEngine.Object.FindObjectOfType<AD_Controller>(), new object[] { me });
		AssertList();
		Assert.True(Game.Shown("ScoreList"));
		Game.NoOtherException();
	}
}
