/*
 * Tests that drive the game a frame at a time through Game and Player and check the start screen,
 * its music and the start clock's particles, then a first hit that moves play to the second clock.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void LaunchShowsTheStartScreenAndTheStartClockGathersThenSpins()
	{
		Game.Launch();
		Player.Step();
		Assert.True(Game.Shown("StartScreen"));
		Assert.True(Game.Get<ParticlesEffect>("Base3").isGathering);
		Assert.True(Game.Get<MusicManager>("MusicManager").au1.isPlaying);
		Assert.Equal("music_on", Game.SpriteOf("MusicIcon"));
		// The gather is expected to have ended within 30 more frames; after that, five frames must
		// turn clock 3.
		Player.Step(30);
		Assert.False(Game.Get<ParticlesEffect>("Base3").isGathering);
		float z = Game.Angle(3);
		Player.Step(5);
		Assert.NotEqual(z, Game.Angle(3));
	}

	[Fact]
	public void AHitOnTheStartClockEndsTheFirstPlay()
	{
		Game.Launch();
		// A single hit from the start screen is enough to score 1 and hide the start screen.
		Game.Tap(3, true);
		Assert.Equal(1, Game.Score);
		Assert.Equal("1", Game.Text("ScoreBox"));
		Assert.False(Game.Shown("StartScreen"));
		Assert.True(Game.Shown("Clock2"));
		Assert.True(Game.Get<SecondClock>("Bg2").enabled);
		Assert.True(Game.Get<Clock>("Clock").secondplay);
	}
}
