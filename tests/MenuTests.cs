/// <summary>
/// Drives the menus, briefing, win, pause and exit screens and the debug keys through Game.Play and
/// checks the printed lines. Tests that reuse one folder rely on progress kept in that folder's
/// PlayerPrefs.txt between plays, and one test writes that file first to set the starting state.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// True only when a where line for the tile exists and the first one ends in hidden; the
	/// Contains check stops First from throwing. The messages read hidden as unlocked.
	/// </summary>
	static bool Hidden(string output, string tile) => output.Contains($"{tile} at ") && output.Split('\n').First(l => l.StartsWith($"{tile} at ")).EndsWith("hidden");

	[Fact]
	public void TheLevelSelectOpensUnlockedTilesOnly()
	{
		string output = Game.Play($"{Game.ToLevelSelect()}; where 1; where 2; click 2; frames 3; look; click undo; frames 3; look");
		Assert.True(Hidden(output, "1") && !Hidden(output, "2"), "a fresh install unlocks level 1 only");
		Assert.DoesNotContain("brief", Game.Lines(output));
		Assert.Contains("GoogleAnalytics: Level Select", output);
		// Only one of the two looks may list digital, which shows that undo returns to the intro's
		// buttons.
		Assert.Equal(1, Game.Lines(output).Count(l => l == "digital"));

		// F6 unlocks all levels; Escape opens the exit screen with continue, and after the
		// continue clicks level 1 still opens its briefing.
		output = Game.Play($"{Game.ToLevelSelect()}; press F6; where 20; press Escape; frames 3; look; click continue; frames 25; click continue; frames 2; click 1; frames 3; look");
		Assert.True(Hidden(output, "20"), "F6 unlocks every level");
		Assert.Contains("GoogleAnalytics: Exit Screen: 0", output);
		Assert.Contains("continue", Game.Lines(output));
		Assert.Contains("brief", Game.Lines(output));
	}

	[Fact]
	public void TheBriefingTypesItsTextThenLoadsTheLevel()
	{
		// At 9 frames the title shows five typed characters, and at 300 the whole briefing;
		// Escape, continue and Space then load the level.
		string output = Game.Play($"{Game.ToLevelSelect()}; click 1; frames 9; look; frames 300; look; press Escape; frames 25; look; click continue; press Space; frames 60; look; where targetindicator");
		string[] lines = Game.Lines(output);
		string[] titles = lines.Where(l => l.StartsWith("title: ")).ToArray();
		Assert.Equal(new[] { "title: Missi", "title: Mission: Strike 1" }, titles.Take(2));
		Assert.Contains("titleShadow: Missi", lines);
		Assert.Contains("description: Enemy supply trucks are parked beside the runway. Climb, then", lines);
		Assert.Contains("descriptionShadow: Enemy supply trucks are parked beside the runway. Climb, then", lines);
		Assert.Single(Regex.Matches(output, "AdMob: interstitial shown"));
		Assert.Contains("GoogleAnalytics: Exit Screen: 0", output);
		Assert.Contains("GoogleAnalytics: ExitMenu: Level Continued: 0", output);
		Assert.Contains("GoogleAnalytics: Num Plays: 1", output);
		Assert.Contains("phoneText: Targets: 0/3", lines);
		foreach (string shown in new[] { "up", "down", "left", "right", "throttle", "brake", "indicator_4", "bombCount: x5" })
			Assert.Contains(shown, lines);
		Assert.Equal(3, Game.Where(output, "targetindicator").Count);
	}

	[Fact]
	public void WinningUnlocksTheNextLevelAndNextOpensItsBriefing()
	{
		string folder = Game.NewFolder();
		// Level 2 is won within 500 frames with no input, and next opens level 3's briefing, with
		// a second interstitial on the way.
		string output = Game.Play($"{Game.Fly(2)}; frames 500; look; frames 25; click next; frames 300; look", folder);
		Assert.Contains("winText: Level Passed!", output);
		Assert.Contains("title: Mission: Strike and Land 3", output);
		Assert.Equal(2, Regex.Matches(output, "AdMob: interstitial shown").Count);

		// A new process on the same folder sees the saved unlock.
		output = Game.Play($"{Game.ToLevelSelect()}; where 3; where 4", folder);
		Assert.True(Hidden(output, "3") && !Hidden(output, "4"), "level 3 is unlocked, level 4 is not");

		output = Game.Play($"{Game.Fly(2)}; frames 525; click menu; frames 3; click 1; frames 3; look", folder);
		Assert.Contains("brief", Game.Lines(output));
	}

	[Theory]
	[InlineData("yesRate", "OpenURL: YOUR_STORE_PAGE_URL")]
	[InlineData("noRate", "title: Mission: Ring Run 13")]
	public void FromLevel12TheFirstNextAsksForARatingOnce(string answer, string result)
	{
		string folder = Game.NewFolder();
		// The first next from level 12 asks for a rating; yes opens the store link, and no goes on
		// to level 13's briefing.
		string output = Game.Play($"{Game.Fly(12)}; frames 525; click next; frames 25; look; click {answer}; frames 300; click 13; frames 300; look", folder);
		Assert.Contains("rateText: Enjoying the game? Rate it!", output);
		Assert.Contains(result, output);
		Assert.Contains("title: Mission: Ring Run 13", output);

		// The answer is saved, so next now skips the question.
		output = Game.Play($"{Game.Fly(12)}; frames 525; click next; frames 25; look", folder);
		Assert.DoesNotContain("rateText", output);
		Assert.Contains("brief", Game.Lines(output));
	}

	[Fact]
	public void TheLastLevelHasItsOwnWinScreenAndNextGoesToTheLevelSelect()
	{
		string folder = Game.NewFolder();
		// A tab-separated key and value that mark the rating screen as shown, so next from level
		// 20 is not taken over by it.
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "shownRateScreen\t1\n");
		string output = Game.Play($"{Game.Fly(20)}; frames 525; look; click next; frames 3; click 1; frames 3; look", folder);
		Assert.Contains("winLastText: All levels passed!", output);
		Assert.DoesNotContain("winText: Level Passed!", output);
		Assert.Contains("brief", Game.Lines(output));
	}

	[Fact]
	public void EscapeInFlightPausesAndContinueResumes()
	{
		string output = Game.Play($"{Game.Fly(1)}; frames 100; press Escape; where plane; frames 50; where plane; look; frames 25; click continue; frames 50; where plane; press Escape; frames 25; click exit; look");
		var at = Game.Where(output, "plane");
		Assert.Equal(at[0].at, at[1].at);
		Assert.True(at[2].at.Z > at[1].at.Z + 1f, "continue resumes the flight");
		Assert.Contains("GoogleAnalytics: ExitMenu: Level Continued: 1", output);
		// Nothing may print after the quit line, not even the look that follows the exit click.
		Assert.EndsWith("GoogleAnalytics: ExitMenu: game quit 1", output.TrimEnd());
	}

	[Fact]
	public void ToastsHideAfter120FixedSteps()
	{
		string output = Game.Play("frames 45; click highScores; frames 5; look; frames 125; look");
		// The toast must be listed in only one of the two looks, taken 5 and 130 frames after the
		// click.
		Assert.Equal(1, Game.Lines(output).Count(l => l == "toast1: Logged in!"));
	}

	[Fact]
	public void DebugKeysHideTheUiLockTheCameraAndEraseThePreferences()
	{
		// F8 freezes the follow camera between its two reports; F7 then hides the controls,
		// checked in the lines after the last report.
		string output = Game.Play($"{Game.Fly(1)}; frames 100; press F8; where followCam; frames 50; where followCam; press F7; look");
		var camera = Game.Where(output, "followCam");
		Assert.Equal(camera[0].at, camera[1].at);
		string[] afterF7 = Game.Lines(output.Substring(output.LastIndexOf("followCam at")));
		Assert.DoesNotContain("throttle", afterF7);
		Assert.DoesNotContain("indicator_4", afterF7);

		string folder = Game.NewFolder();
		Game.Play("frames 10", folder);
		Game.Play("frames 10; press F9", folder);
		// After F9 in the second play, the third counts one load, so the saved count was erased.
		Assert.Contains("Times Loaded: 1", Game.Play("frames 10", folder));
	}

	[Fact]
	public void SceneObjectsMoveAndTheCameraFollowsThePlane()
	{
		// Intro objects are reported 100 frames apart; then level 1 is flown and the camera is
		// reported twice, one frame apart, along with the mark it eases toward.
		string output = Game.Play($"frames 5; where background; where ratioBar; where flyCam; where truck; where windmill; where coin; frames 100; where flyCam; where truck; where windmill; where coin; "
			+ $"{Game.Fly(1)}; frames 200; where followCam; where camTargPosUP; frames 1; where followCam");
		Assert.Contains("background at (0.00, 0.00, 0.00) euler (0.00, 0.00, 0.00) rect (0, 0, 800, 480)", output);
		Assert.Contains("rect (240, -146, 320, 320)", output);
		foreach (string mover in new[] { "flyCam", "truck", "windmill", "coin" })
			Assert.NotEqual(Game.Where(output, mover)[0], Game.Where(output, mover)[1]);
		var camera = Game.Where(output, "followCam");
		var mark = Game.Where(output, "camTargPosUP")[0].at;
		Assert.True(Vector3.Distance(camera[1].at, mark) < Vector3.Distance(camera[0].at, mark), "the camera eases toward the plane's camera mark");
		Assert.True(camera[0].euler.X > 5f && camera[0].euler.X < 30f, "and looks down at the plane: " + camera[0].euler);
	}
}
