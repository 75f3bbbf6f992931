/*
 * xUnit tests of the game's animations. Each test boots a fresh game with Player.Boot and drives
 * it with taps, key presses, single frames or waits given in seconds. It then checks either the
 * lines of the text screen listing or the state of animator and progress-bar objects that it
 * builds directly.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AnimationTests
{
	[Fact]
	public void ChoosingALevelSendsWispsRoundItsButtonThatLiveTheirTimeOnce()
	{
		Player.Boot();
		Player.Tap(128, 140);
		int wisps = TestGame.ScreenLines("sprite wisp_").Count;
		Assert.True(wisps > 0);

		// Wisps live at least one second; updated twice a frame they would be gone by now.
		Player.Wait(0.9f);
		Assert.Equal(wisps, TestGame.ScreenLines("sprite wisp_").Count);
		// At 0.9 + 1.2 = 2.1 seconds after the tap, no wisp may remain.
		Player.Wait(1.2f);
		Assert.Empty(TestGame.ScreenLines("sprite wisp_"));
	}

	[Fact]
	public void AKilledCreepLeavesAPopAndWispsThatVanish()
	{
		Player.Boot();
		TestGame.TapPlay();
		Player.Key(KeyCode.N);
		// Three seconds after the N key, the board must hold at least one creep, or index 0
		// throws.
		Player.Wait(3);
		Creep creep = CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetBoard().GetCreepList()[0];

		// Hit with 100000 must return true, and one frame later exactly one pop sprite is listed.
		Assert.True(creep.Hit(100000, 1));
		Player.Frame();
		Assert.Single(TestGame.ScreenLines("sprite pop_"));
		Assert.NotEmpty(TestGame.ScreenLines("sprite wisp_"));

		// 2.1 seconds later, both the pop and every wisp must be gone from the listing.
		Player.Wait(2.1f);
		Assert.Empty(TestGame.ScreenLines("sprite pop_"));
		Assert.Empty(TestGame.ScreenLines("sprite wisp_"));
	}

	[Fact]
	public void RechargerPaysWithARisingWordThatGoesBeforeTheNext()
	{
		Player.Boot();
		Player.Tap(120, -264);
		Player.Tap(132, -264);
		Player.Tap(0, 0);
		Player.Tap(60, -264);
		// Frames run until a "+1" label appears, giving up after 301 checks, so a missing payment
		// fails at Assert.Single rather than looping for ever.
		int frames = 0;
		while (!Player.ScreenText().Contains("label \"+1\"") && frames++ < 300)
			Player.Frame();

		// Captures the label's x and y as whole numbers from the screen listing.
		Regex word = new Regex("label \"\\+1\" \\((-?\\d+), (-?\\d+)\\)");
		MatchCollection first = word.Matches(Player.ScreenText());
		Assert.Single(first);
		float y = float.Parse(first[0].Groups[2].Value);

		Player.Wait(1);
		MatchCollection risen = word.Matches(Player.ScreenText());
		Assert.Single(risen);
		// Precision 0 rounds both values to whole numbers, so over one second the word must rise
		// by 20 units.
		Assert.Equal(y + 20, float.Parse(risen[0].Groups[2].Value), 0);

		// The next payment comes two seconds after the first, and the first word is gone by then.
		Player.Wait(1.5f);
		Assert.Single(word.Matches(Player.ScreenText()));
	}

	[Fact]
	public void PlayOnceHoldsItsLastFrameLoopingWrapsRoundAndSkipToTimePlaysFromTheStart()
	{
		Player.Boot();
		FSprite sprite = new FSprite("cursor1");
		// The extra argument 1 makes this animator stop on its last frame while the other loops;
		// only this one gets a target sprite, so sprite.element.name follows it.
		FSpriteAnimator once = new FSpriteAnimator(GameInProgressScreen.CURSOR_ANIMATION, 1);
		once.target = sprite;
		FSpriteAnimator loop = new FSpriteAnimator(GameInProgressScreen.CURSOR_ANIMATION);

		once.Update(0.25f);
		loop.Update(0.25f);
		Assert.Equal("cursor3", once.GetCurrentFrame());
		Assert.Equal("cursor3", loop.GetCurrentFrame());

		// At 0.45 s in total, the play-once animator has finished on cursor4 and the looping one
		// has wrapped to cursor1, so the animation lasts more than 0.25 s and at most 0.45 s.
		once.Update(0.2f);
		loop.Update(0.2f);
		Assert.True(once.IsFinished());
		Assert.Equal("cursor4", sprite.element.name);
		Assert.False(loop.IsFinished());
		Assert.Equal("cursor1", loop.GetCurrentFrame());

		// Time past the end leaves currentTime pinned at totalDuration.
		once.Update(1);
		Assert.Equal("cursor4", once.GetCurrentFrame());
		Assert.Equal(once.animation.totalDuration, once.currentTime);

		// From the start again: a finished animator plays on, a looping one wraps round twice.
		once.SkipToTime(0.15f);
		Assert.False(once.IsFinished());
		Assert.Equal("cursor2", sprite.element.name);
		loop.SkipToTime(0.85f);
		Assert.Equal("cursor1", loop.GetCurrentFrame());
	}

	[Fact]
	public void CreepFaceHoldsItsLastFrameThroughThePauseThenPlaysAgain()
	{
		Player.Boot();
		FSpriteAnimator face = new SporadicRepeatingFSpriteAnimator(GameInProgressScreen.CURSOR_ANIMATION, 0.3f, 0.6f);

		// After 0.45 + 0.29 = 0.74 s it shows cursor4, and 0.35 s later it still does not report
		// finished.
		face.Update(0.45f);
		face.Update(0.29f);
		Assert.Equal("cursor4", face.GetCurrentFrame());
		face.Update(0.35f);
		Assert.False(face.IsFinished());
	}

	[Fact]
	public void ProgressBarShowsTheNearestFrameForAClampedProportion()
	{
		Player.Boot();
		ProgressBarFContainer bar = new ProgressBarFContainer("health_bar_", 20);

		// Out-of-range proportions pin to the first and last of the 20 frames, and 0.5 lands on
		// frame 11.
		bar.SetProportion(-0.5f);
		Assert.Equal("health_bar_1", bar.sprite.element.name);
		bar.SetProportion(0.5f);
		Assert.Equal("health_bar_11", bar.sprite.element.name);
		bar.SetProportion(1.5f);
		Assert.Equal("health_bar_20", bar.sprite.element.name);
	}
}
