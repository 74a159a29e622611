/// <summary>
/// Starts the game and checks what the first screens show and count; the first test plays twice in
/// one folder, so the load count kept in PlayerPrefs.txt is seen to rise.
/// </summary>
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
		// The intro's digital button must be gone once the level select opens.
		Assert.DoesNotContain("digital", lines);
		Assert.Equal(new Vector3(-6, 3, 0), Game.Where(output, "1").Single().at);
		Assert.Equal(new Vector3(8, -4.5f, 0), Game.Where(output, "undo").Single().at);
		Assert.Contains(control, lines);
		// Each control choice shows its own control and not the other's.
		Assert.DoesNotContain(control == "up" ? "joystick" : "up", lines);
	}
}
