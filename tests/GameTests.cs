/*
 * Drives the game through Play's typed commands and checks what it prints. Each test opens a scene
 * with PlayerPrefs emptied, issues commands such as click, wait and show, then asserts on the
 * sounds, positions, field values, prefs and scene changes that appear in the output. The engine
 * lists, Console and PlayerPrefs are all static, so the assembly runs tests one at a time, and
 * each test resets what it depends on.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	// Opens the scene afresh with PlayerPrefs emptied, types the commands into the start and returns what it printed.
	static string Run(string scene, params string[] commands)
	{
		// PlayerPrefs and timeScale are static, so they outlive the previous test unless they are
		// reset here.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		var output = new StringWriter();
		Console.SetOut(output);
		// The leading load opens the scene in its own frame, which also clears Engine's objects,
		// invokes and coroutines left by the last test.
		foreach (var command in commands.Prepend("load " + scene)) Play.Do(command);
		return output.ToString();
	}

	[Fact]
	public void MenuOpensAndEasesItsPartsIn()
	{
		// wait 2 is 100 frames; the asserts then expect parts at their end states, e.g. btnShare
		// from its built y of -7 to -3.8, and Title from scale 0.5 to 0.9.
		var output = Run("MainMenu", "wait 2", "show Background", "show btnShare", "show PowerPlane", "show Title", "show CourtP", "show HandL");
		Assert.Contains("sound AirStrikeShort", output);
		Assert.Contains("sprite=BG ", output);
		Assert.DoesNotContain("scene opened: LevelMenu", output);
		Assert.Contains("btnShare: active, position (-1.16, -3.8, 0)", output);
		Assert.Contains("PowerPlane: active, position (0, 3, 0)", output);
		Assert.Contains("scale (0.9, 0.9, 0.9)", output);
		Assert.Contains("rotation (0, 0, 4.97)", output);
		Assert.Contains("color=RGBA(1, 1, 1, 0.994)", output);
	}

	[Fact]
	public void TappedMenuBallDropsItsHands()
	{
		var output = Run("MainMenu", "click Ball", "wait 1", "show HandL");
		Assert.Contains("sound BallFall\nsound ButtonTap", output);
		Assert.Contains("bodyType=Dynamic", output);
	}

	[Fact]
	public void MenuGoalOpensTheLevelMenu()
	{
		// The level menu must be the very last line printed after the goal is entered.
		Assert.EndsWith("sound ButtonTap\nscene opened: LevelMenu", Run("MainMenu", "click Ball", "enter Goal").Trim());
	}

	[Fact]
	public void CreditsPauseTheMenuUntilClosed()
	{
		// press btnClose works only while the canvas is active, since Find skips inactive objects;
		// the Ball click made during credits must not sound, so the single BallFall comes from the
		// last click.
		var output = Run("MainMenu", "click btnCredits", "click Ball", "show CreditsCanvas", "press btnClose", "show CreditsCanvas", "click Ball");
		Assert.Contains("CreditsCanvas: active", output);
		Assert.Single(output.Split('\n'), "sound BallFall");
		Assert.EndsWith("CreditsCanvas: inactive, position (0, 0, 0), rotation (0, 0, 0), scale (1, 1, 1)\nsound BallFall\nsound ButtonTap", output.Trim());
	}

	[Fact]
	public void ShareSharesTheStoreLinkUnlessCreditsAreOpen()
	{
		var output = Run("MainMenu", "click btnShare", "click btnCredits", "click btnShare");
		// The second share, made with credits open, must print nothing.
		Assert.Single(output.Split('\n'), "shared on Facebook: https://play.google.com/store/apps/details?id=com.example.game");
	}

	[Fact]
	public void PrivacyPolicyOpensItsLink()
	{
		Assert.Contains("link opened: ", Run("MainMenu", "click btnPrivacyPolicy"));
	}

	[Fact]
	public void LevelOpensWithAdsHelpersAndFirstPowerUp()
	{
		var output = Run("Level 1", "show GameManager(Clone)", "show SmokyTran(Clone)", "show btnPower", "show PowerUpsText", "pref Level 1");
		foreach (var ad in new[] { "rewarded video", "banner", "interstitial", "Unity Ads initialized" }) Assert.Contains(ad, output);
		Assert.Contains("GameManager(Clone): active", output);
		Assert.Contains("SmokyTran(Clone): active", output);
		Assert.Contains("interactable=True; TrignometricScale amplitude=0.1, frequency=4, enabled=True", output);
		Assert.Contains("Text text=1", output);
		Assert.Contains("Level 1 = 1", output);
	}

	[Fact]
	public void FreePowerUpsComeOnceAndInOrder()
	{
		// Levels load in the order 11, 1, 21, 1, 11, each in its own frame; the first visit to
		// Level 11 must find btnPower disabled, and two power-ups must be stored by the end.
		var output = Run("Level 11", "show btnPower", "load Level 1", "load Level 21", "load Level 1", "load Level 11", "pref PowerUps");
		Assert.Contains("interactable=False; TrignometricScale amplitude=0.1, frequency=4, enabled=False", output);
		Assert.Contains("PowerUps = 2", output);
	}

	[Fact]
	public void TappedLevelBallLetsItsHandsFallAndVanish()
	{
		var output = Run("Level 1", "click Ball", "wait 2", "show HandL");
		Assert.Contains("sound BallFall", output);
		Assert.Contains("HandL: inactive", output);
		Assert.Contains("bodyType=Dynamic", output);
	}

	[Fact]
	public void GravityZoneFlipsAndHatMovesTheBall()
	{
		var output = Run("Level 1", "enter GravityZone", "enter Hat", "show Ball");
		Assert.Contains("Ball: active, position (2, -2, 0)", output);
		Assert.Contains("gravityScale=-1", output);
	}

	[Fact]
	public void CollisionSoundsWaitOutTheirPause()
	{
		// Each command costs one 20 ms frame, and wait 0.3 adds 15 frames; across all five hits
		// only two lines may start with "sound ColSound", and exactly one may be "sound Spring".
		var output = Run("Level 1", "hit Obstacle", "hit Obstacle", "wait 0.3", "hit Springboard", "hit Obstacle", "wait 1", "hit Obstacle");
		Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("sound ColSound")));
		Assert.Single(output.Split('\n'), "sound Spring");
	}

	[Fact]
	public void GoalCelebratesThenOpensTheNextLevel()
	{
		// wait 1 is 50 frames and wait 2.1 is 105; the regex requires effect clones at the Goal's
		// position (0, -4), then SmokeOut, the banner's removal and Level 2, in that order.
		var output = Run("Level 1", "enter Goal", "wait 1", "show Background", "show Effects(Clone)", "wait 2.1");
		Assert.Contains("sound CompSound\nsound CompSound1\nsound Success", output);
		Assert.Contains("color=RGBA(0.426, 0.426, 0.426, 1)", output);
		Assert.Matches(@"Effects\(Clone\) x\d+: active, position \(0, -4, 0\)[\s\S]*SmokeOut[\s\S]*ad destroyed: banner[\s\S]*scene opened: Level 2", output);
	}

	[Fact]
	public void PowerUpCompletesTheLevelSoonerWithoutConfetti()
	{
		// wait 0.7 is 35 frames and wait 0.2 ten more; the effects must appear before Level 2
		// opens, and the button, once used, must refuse the second press.
		var output = Run("Level 1", "press btnPower", "pref PowerUps", "show btnPower", "wait 0.7", "show Effects(Clone)", "wait 0.2", "press btnPower");
		Assert.Contains("PowerUps = 0", output);
		Assert.Contains("interactable=False", output);
		Assert.True(output.IndexOf("Effects(Clone): active") < output.IndexOf("scene opened: Level 2"));
		Assert.EndsWith("btnPower is not interactable", output.Trim());
	}

	[Fact]
	public void LovePlayingPromptKeepsItsAnswers()
	{
		var output = Run("Level 8", "show LovePlayingCanvas", "press btnClose", "load Level 9", "show LovePlayingCanvas",
			"load Level 15", "show LovePlayingCanvas", "press btnRateUs", "load Level 21", "show LovePlayingCanvas");
		// The regex keeps the four show results in order, so each visit's prompt state is checked
		// where it happened.
		Assert.Equal(new[] { "active", "inactive", "active", "inactive" }, Regex.Matches(output, "LovePlayingCanvas: (\\w+)").Select(m => m.Groups[1].Value));
		Assert.Contains("link opened: https://play.google.com/store/apps/details?id=com.example.game", output);
		Assert.Contains("link opened: https://play.google.com/store/apps/developer?id=Example\nMoreGames = 1", Run("Level 8", "press btnMoreGames", "pref MoreGames"));
	}

	[Fact]
	public void LastLevelsMissingNextSceneIsPrintedAndPlayGoesOn()
	{
		// Level 60 has build index 61, the last of 62 scenes, so it has no next scene; wait 3.1 is
		// 155 frames, and the final click must still sound.
		var output = Run("Level 60", "enter Goal", "wait 3.1", "click Ball");
		Assert.Contains("Load the Next Scene in Build Settings", output);
		Assert.DoesNotContain("NullReferenceException", output);
		Assert.EndsWith("sound BallFall", output.Trim());
	}
}
