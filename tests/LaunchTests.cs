public class LaunchTests
{
	[Fact]
	public void LaunchCountsLoadsAndShowsTheIntro()
	{
		string folder = Game.NewFolder();
		string first = Game.Play("frames 10; look", folder);
		Assert.Contains("GoogleAnalytics: Times Loaded: 1", first);
		Assert.Contains("here goes...", first);
		foreach (string button in new[] { "digital", "analogue", "highScores", "submit", "rateMe", "moreGames" })
			Assert.Contains(button, Game.Lines(first));
		Assert.Contains("GoogleAnalytics: Times Loaded: 2", Game.Play("frames 10", folder));
	}

	[Theory]
	[InlineData("digital", "up")]
	[InlineData("analogue", "joystick")]
	public void ChoosingControlsOpensTheLevelSelectAndSetsTheControls(string button, string control)
	{
		string output = Game.Play($"frames 40; click {button}; frames 2; look; where 1; where undo; click 1; frames 3; press Return; frames 3; look");
		string[] lines = Game.Lines(output);
		Assert.Contains("menu_instruction: Choose a level", lines);
		Assert.DoesNotContain("digital", lines);
		Assert.Contains("1 at (-6.00, 3.00, 0.00) euler (0.00, 0.00, 0.00)", lines);
		Assert.Contains("undo at (8.00, -4.50, 0.00) euler (0.00, 0.00, 0.00)", lines);
		Assert.Contains(control, lines);
		Assert.DoesNotContain(control == "up" ? "joystick" : "up", lines);
	}
}
