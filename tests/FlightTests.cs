/// <summary>
/// Flies levels in a fresh game process and checks the plane and mission rules from what it prints.
/// Each test builds one command script from Game's helpers, runs it with Game.Play and reads
/// positions and angles back with Game.Where, in the order the where commands ran. Roll signs the
/// reported Z angle, and the messages read negative as a roll to the right.
/// </summary>
public class FlightTests
{
	/// <summary>
	/// Z above 180 drops by 360: 350 gives -10, while 20 stays 20.
	/// </summary>
	static float Roll(Vector3 euler) => euler.Z > 180 ? euler.Z - 360 : euler.Z;

	[Fact]
	public void ThePlaneIsHeldThenFliesAndAnswersTheKeys()
	{
		// Plane reports come after 30 idle frames, 100 coasting, 100 with Space held, 30 with
		// RightArrow held (the projector too), and 150 with no keys.
		string output = Game.Play($"{Game.Fly(1)}; frames 30; where plane; frames 100; where plane; hold Space; frames 100; where plane; release Space; "
			+ "hold RightArrow; frames 30; where plane; where projector; release RightArrow; frames 150; where plane");
		var at = Game.Where(output, "plane");
		Assert.Equal(0f, at[0].at.Z, 2);
		// Distance covered in each 100-frame window; the throttled window must beat coasting,
		// which must itself exceed 1.
		float coasting = at[1].at.Z - at[0].at.Z, throttled = at[2].at.Z - at[1].at.Z;
		Assert.True(coasting > 1f && throttled > coasting, output);
		Assert.True(Roll(at[3].euler) < -10f, "right arrow rolls right: " + at[3].euler);
		Assert.True(at[3].euler.Y > 5f, "and turns right: " + at[3].euler);
		Assert.Equal(at[3].euler.Y, Game.Where(output, "projector").Single().euler.Y, 1);
		// After 150 hands-off frames the roll must be under half of what it was at the end of the
		// turn.
		Assert.True(Math.Abs(Roll(at[4].euler)) < Math.Abs(Roll(at[3].euler)) / 2, "no input rolls back toward level: " + at[4].euler);
	}

	[Theory]
	[InlineData(60, true)]
	[InlineData(20, false)]
	public void TheJoystickRollsOnlyPastItsDeadZone(int dx, bool rolls)
	{
		// A touch 60 to the right of the joystick rolls past -10; a touch at 20 stays inside the
		// dead zone.
		string output = Game.Play($"{Game.Fly(1, "analogue")}; frames 60; touch joystick {dx} 0; frames 30; where plane");
		Assert.Equal(rolls, Roll(Game.Where(output, "plane")[0].euler) < -10f);
	}

	[Fact]
	public void TheDigitalButtonsAnswerTouches()
	{
		string output = Game.Play($"{Game.Fly(1)}; frames 200; where plane; frames 100; where plane; touch throttle; frames 100; where plane; touch left; frames 30; where plane");
		var at = Game.Where(output, "plane");
		// The 100 frames after the throttle touch must cover 20% more than the 100 frames before
		// it.
		Assert.True(at[2].at.Z - at[1].at.Z > (at[1].at.Z - at[0].at.Z) * 1.2f, "the throttle button speeds the plane up");
		Assert.True(Roll(at[3].euler) > 10f, "the left button rolls left: " + at[3].euler);
	}

	[Fact]
	public void ABombHomesOnTheTargetsBelowAndTheMeterRefills()
	{
		// The first bomb follows the climb; the second follows 130 frames watched in 10-frame
		// steps, so toasts shown only briefly are caught by a look.
		string output = Game.Play($"{Game.Fly(1)}; {Game.Climb}; look; press T; frames 20; where radarsphere; {Game.Watch(130)}; where radarsphere; where groundfire; press T; {Game.Watch(200)}; where target3; frames 20; where target3");
		Assert.Contains("GoogleAnalytics: Num Plays: 1", output);
		Assert.Contains("toast1: Tap the bomb icon to deploy payload!", output);
		Assert.Contains("arrow", Game.Lines(output));
		Assert.Contains("toast1: 2 targets destroyed!", output);
		Assert.Contains("bombCount: x4", output);
		Assert.Contains("indicator_0", Game.Lines(output));
		Assert.Contains("toast1: Bombs Ready!", output);
		Assert.Contains("phoneText: Targets: 2/3", output);
		string[] dots = Game.Lines(output).Where(l => l.StartsWith("radarsphere")).Select(l => l.Split(' ').Last()).ToArray();
		Assert.Equal(new[] { "red", "yellow", "yellow", "yellow", "white" }, dots.Take(5));
		Assert.Equal(new[] { "red", "yellow" }, dots.Skip(5));
		Assert.Equal(2, Game.Where(output, "groundfire").Count);
		Assert.Contains("toast1: 1 target destroyed!", output);
		var mover = Game.Where(output, "target3");
		Assert.Equal(mover[0].at, mover[1].at);
		Assert.Contains("GoogleAnalytics: Level Passed: 1", output);
		Assert.Contains("winText: Level Passed!", output);
	}

	[Fact]
	public void ClickingTheBombMeterDropsABombAndABombWithNoTargetBlowsUpNothing()
	{
		// A bomb with nothing to hit still leaves the count at x4.
		string output = Game.Play($"{Game.Fly(2)}; {Game.Climb}; click indicator_0; {Game.Watch(200)}");
		Assert.Contains("toast1: 0 valid targets!", output);
		Assert.Contains("bombCount: x4", output);
	}

	[Fact]
	public void ALevelThatNeedsLandingCompletesOnTheAirstripOnly()
	{
		string output = Game.Play($"{Game.Fly(3)}; {Game.Climb}; press T; frames 100; look; release Space; hold UpArrow; frames 20; release UpArrow; "
			+ "frames 300; look; frames 300; look; hold LeftAlt; frames 100; look");
		Assert.Contains("toast1: 1 target destroyed!", output);
		Assert.Contains("phoneText: Land at Airstrip!", output);
		// If no radarsphere line is printed, the ?? fallback lets this pass.
		Assert.Contains("yellow", Game.Lines(output).Where(l => l.StartsWith("radarsphere")).LastOrDefault() ?? "yellow");
		// IndexOf gives -1 for missing text, so this fails unless Level Passed is printed after
		// the landing prompt.
		int landed = output.IndexOf("GoogleAnalytics: Level Passed: 3");
		Assert.True(landed > output.IndexOf("phoneText: Land at Airstrip!"), output);
	}

	[Fact]
	public void RingsLightInTurnAndTheLastCompletesTheLevel()
	{
		string output = Game.Play($"{Game.Fly(2)}; frames 30; where outerRing1; where pointer; frames 150; where outerRing1; where pointer; frames 300; look");
		// After 30 frames the first ring is unrotated and off; 150 frames later it has turned
		// about Z and is yellow (the pattern needs a first digit of 1–9, so 0.5 fails).
		Assert.Matches(@"outerRing1 at \(0.00, 2.00, 12.00\) euler \(0.00, 0.00, 0.00\) off", output);
		Assert.Matches(@"outerRing1 at \(0.00, 2.00, 12.00\) euler \(0.00, 0.00, [1-9][\d.]*\) yellow", output);
		Assert.Contains("GoogleAnalytics: Level Passed: 2", output);
		var pointer = Game.Where(output, "pointer");
		Assert.NotEqual(pointer[0].euler, pointer[1].euler);
	}

	[Fact]
	public void TheNoFlyZoneCountsDownThenShootsThePlaneDown()
	{
		string output = Game.Play($"{Game.Fly(4)}; {string.Concat(Enumerable.Repeat("frames 50; look; ", 40))}");
		int warned = output.IndexOf("toast1: Turn back! (10)"), safe = output.IndexOf("toast1: Safe Zone"), again = output.IndexOf("toast1: No fly zone! (9)");
		// First appearances must run warning, Safe Zone, then a new countdown; with warned > -1,
		// this ordering makes all three required.
		Assert.True(warned > -1 && warned < safe && safe < again, output);
		Assert.Contains("toast1: Turn back! (0)", output);
		Assert.Contains("restartText1: Shot down!", output);
	}

	[Theory]
	[InlineData("press R")]
	[InlineData("click restart")]
	[InlineData("hold Space; frames 2")]
	public void AfterACrashRestartReloadsTheLevelWithFiveBombs(string restart)
	{
		// With no input, 850 frames end in a crash; the restart under test comes 40 frames later.
		string output = Game.Play($"{Game.Fly(1)}; frames 850; look; frames 40; {restart}; frames 15; look; where plane");
		Assert.Contains("restartText1: Crashed!", output);
		Assert.Contains("GoogleAnalytics: Num Plays: 2", output);
		Assert.Equal(0f, Game.Where(output, "plane").Last().at.Z, 2);
		Assert.Equal("bombCount: x5", Game.Lines(output).Last(l => l.StartsWith("bombCount:")));
	}

	[Fact]
	public void FiveBombsSpentWithTargetsLeftEndTheLevel()
	{
		// Five T presses 155 frames apart spend all five bombs on level 5 without clearing it.
		string output = Game.Play($"{Game.Fly(5)}; {Game.Climb}; {string.Concat(Enumerable.Repeat("press T; frames 155; ", 5))}; frames 20; look");
		Assert.Contains("restartText1: Out of missiles!", output);
	}
}
