/*
 * Each test types the same text commands into Program.run that a user would, then checks Program's
 * fields, the scripts' statics and the status text. The constructor resets the shared static
 * state: it reloads level 0 through one frame, then clears counter and the two mode flags. Being
 * static, they would otherwise carry a previous test's values over. A frame is 0.02 s at timeScale
 * 1, so "310" waits 6.2 s.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the game does, then the rules they rest on, each through the example's
/// scenes and frame loop. The engine stand-in is static, so they all stay in this one class.
/// </summary>
public class GameTests
{
	public GameTests ()
	{
		// ScoreGrowsWithLiveOrbsAboveHalfSpeedFromZeroOnLoad leaves this at 0.5.
		Time.timeScale = 1;
		Application.buildLevel = Program.build;
		Application.LoadLevel (0);
		// LoadLevel only takes effect at the end of a frame. This frame removes every object not
		// marked with DontDestroyOnLoad, including a previous test's level.
		Program.run ("1");
		counter.objectCount = 0;
		counter.orbs.Clear ();
		levelManager.impossibleMode = false;
		levelRotate.hardCoreMode = false;
		levelRotate.theme = null;
	}

	/// <summary>
	/// Waits out the title to the menu, presses the key and starts the level's first frame.
	/// </summary>
	static void play (string key = "Return")
	{
		Program.run ("310");
		// This frame only queues the load, which is built at its end.
		Program.run (key);
		// The new level's scripts get Start and their first Update here.
		Program.run ("1");
	}

	static Transform orb (int index = 0) => counter.orbs [index];

	[Fact]
	public void TitleFadesInTheLogoStartsTheThemeAndFlickersTheTitle ()
	{
		// 40 frames is 0.8 s, and 20 more reach 1.2 s.
		Program.run ("40");
		Assert.InRange (Program.menu.tint.color.a, 0.01f, 0.49f);
		Assert.False (Program.menu.audioTheme.audio.isPlaying);
		Program.run ("20");
		Assert.Equal (0, Program.menu.tint.color.a);
		Assert.True (Program.menu.audioTheme.audio.isPlaying);
		Program.run ("100");
		Assert.False (Program.menu.logo.gameObject.activeSelf);
		Assert.True (Program.menu.title.gameObject.activeSelf);
		float circle = Program.menu.darkCircle.color.a;
		Assert.InRange (circle, 0.5f, 0.75f);
		// Compared to 4 decimal places: titleLD's alpha follows darkCircle's above 0.5, e.g. 0.6
		// gives 0.4.
		Assert.Equal ((circle - 0.5f) * 4, Program.menu.titleLD.color.a, 4);
		Program.run ("1");
		Assert.NotEqual (circle, Program.menu.darkCircle.color.a);
	}

	[Fact]
	public void ReturnLoadsTheLevelOnlyFromHalfWayThroughTheTitleFade ()
	{
		// Return at 3.4 s is ignored; the one at 4.6 s is taken.
		Program.run ("170");
		Program.run ("Return");
		Assert.Equal (0, Program.level);
		Program.run ("60");
		Program.run ("Return");
		Program.run ("1");
		Assert.Equal (1, Program.level);
		Assert.Single (counter.orbs);
	}

	[Fact]
	public void ISetsImpossibleMode ()
	{
		play ("I");
		Assert.Equal (1, Program.level);
		Assert.True (levelManager.impossibleMode);
	}

	[Fact]
	public void HSetsHardCoreModeWithTheThemeStillPlaying ()
	{
		AudioSource theme = Program.menu.audioTheme.audio;
		play ("H");
		Assert.Equal (1, Program.level);
		Assert.True (levelRotate.hardCoreMode);
		Assert.Same (theme, levelRotate.theme);
		Assert.True (theme.isPlaying);
	}

	[Fact]
	public void SpaceShowsHelpThenAnyKeyPlays ()
	{
		Program.run ("310");
		Program.run ("Space");
		Program.run ("60");
		Assert.True (Program.menu.help.gameObject.activeSelf);
		Assert.False (Program.menu.title.gameObject.activeSelf);
		Program.run ("LeftArrow");
		Assert.Equal (1, Program.level);
	}

	[Fact]
	public void FTogglesFullscreen ()
	{
		bool before = Screen.fullScreen;
		Program.run ("F");
		Assert.NotEqual (before, Screen.fullScreen);
		// A frame without F lies between the presses, because GetKeyDown needs the key absent in
		// the previous frame.
		Program.run ("1");
		Program.run ("F");
		Assert.Equal (before, Screen.fullScreen);
	}

	[Fact]
	public void OrbsSplitAboveScaleTwoAndPopAtTwoOrLess ()
	{
		play ();
		Program.run ("160");
		// Only sounds started during this line's frames appear, since run clears them per line.
		Assert.Contains ("split", Program.status ());
		Assert.Equal (2, counter.orbs.Count);
		Assert.Equal (2.4f, orb (1).localScale.x, 3);
		// Forcing both orbs to scale 2 tests the pop branch.
		orb (0).localScale = new Vector3 (2, 2, 1);
		orb (1).localScale = new Vector3 (2, 2, 1);
		Program.run ("150");
		Assert.Empty (counter.orbs);
		Assert.Equal ("", Program.percent.guiText.text);
	}

	[Fact]
	public void ArrowsRollUpToFortyAndSpaceJumpsWithASwish ()
	{
		play ();
		for (int i = 0; i < 45; i++) {
			Program.run ("RightArrow");
		}
		Program.run ("LeftArrow");
		// After 45 frames of RightArrow the speed stays at 40, and one LeftArrow frame takes it to
		// 39.
		Assert.Equal (39, orb ().rigidbody2D.velocity.x);
		orb ().rigidbody2D.velocity = new Vector2 (39, -20);
		Program.run ("Space");
		Assert.InRange (orb ().rigidbody2D.velocity.y, 6, 7);
		Assert.Contains ("swish", Program.status ());
	}

	[Fact]
	public void TouchingOrbsMergeIntoTheLowerNameAfterTheGrace ()
	{
		play ();
		Program.run ("155");
		// The first touch, 156 frames after the start, falls within the grace and leaves both
		// orbs.
		Program.run ("touch");
		Assert.Equal (2, counter.orbs.Count);
		Program.run ("10");
		string lower = Math.Min (int.Parse (orb (0).gameObject.name), int.Parse (orb (1).gameObject.name)).ToString ();
		Program.run ("touch");
		Assert.Contains ("pop", Program.status ());
		Assert.Single (counter.orbs);
		Assert.Equal (lower, orb ().gameObject.name);
		Assert.Equal (2.5f, orb ().localScale.x, 3);
	}

	[Fact]
	public void HazardBurnsTheOrb ()
	{
		play ();
		Program.run ("burn");
		Assert.Empty (counter.orbs);
		Assert.Contains ("burn", Program.status ());
	}

	[Fact]
	public void HardLandingScoresOverSquaredSpeed5000AtMostOnceASecond ()
	{
		play ();
		float before = scoreCounter.score;
		// Each frame with the live orb adds 0.1. land 70 adds nothing more, and land 100 adds 200
		// on top. A repeat within the second adds only the frame's 0.1. After 50 more frames, 5.1
		// plus 200 gives 405.4.
		Program.run ("land 70");
		Assert.Equal (before + 0.1f, scoreCounter.score, 3);
		Program.run ("land 100");
		Assert.Equal (before + 200.2f, scoreCounter.score, 3);
		Assert.Contains ("bounce2 pitch", Program.status ());
		Assert.Contains ("volume 0.28", Program.status ());
		Assert.InRange (Program.score.guiText.color.b, 0, 0.1f);
		Program.run ("land 100");
		Assert.Equal (before + 200.3f, scoreCounter.score, 3);
		Program.run ("50");
		Program.run ("land 100");
		Assert.Equal (before + 405.4f, scoreCounter.score, 3);
	}

	[Fact]
	public void ScoreGrowsWithLiveOrbsAboveHalfSpeedFromZeroOnLoad ()
	{
		scoreCounter.score = 500;
		play ();
		Program.run ("10");
		// The score restarts from zero on load, and the 11 frames since then, at 0.1 each, give
		// 1.1.
		Assert.Equal (1.1f, scoreCounter.score, 3);
		Assert.Equal ("1", Program.score.guiText.text);
		Time.timeScale = 0.5f;
		Program.run ("10");
		// At timeScale 0.5 the score does not grow.
		Assert.Equal (1.1f, scoreCounter.score, 3);
	}

	[Fact]
	public void PercentShowsTheMeanOrbScale ()
	{
		play ();
		Assert.Equal ("250%", Program.percent.guiText.text);
		Program.run ("160");
		// After the split both orbs are at scale 2.4, so the mean is 240%.
		Assert.Equal ("240%", Program.percent.guiText.text);
		Assert.Equal ("240%", Program.percent.shadow2.text);
	}

	[Fact]
	public void SoundsLoadFromResourcesAndEachGoesAfterItsClip ()
	{
		play ();
		Assert.Equal ("pop burn split bounce2 swish", string.Join (" ", soundManager.pop.name, soundManager.burn.name, soundManager.split.name, soundManager.bounce.name, soundManager.swish.name));
		int before = Application.objects.Count;
		soundManager.playPop ();
		soundManager.playPop ();
		// Each playPop adds one object, and both are gone within 10 frames once their clips have
		// run out.
		Assert.Equal (before + 2, Application.objects.Count);
		Program.run ("10");
		Assert.Equal (before, Application.objects.Count);
	}
}
