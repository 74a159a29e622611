/// <summary>
/// Checks ads, links, the leaderboard and the logged calls. Tests that pass withAds send the game's
/// web requests to a local ad server; the rest point them at a closed port, so no ad loads.
/// </summary>
public class ServiceTests
{
	[Fact]
	public void TheIntroShowsAReadyHouseAdAndClickingItOpensItsLink()
	{
		string output = Game.Play("frames 45; look; where ad; click ad; frames 2", withAds: true);
		Assert.Contains("ad", Game.Lines(output));
		Assert.Equal(new Vector3(0.2f, 0.5f, 0), Game.Where(output, "ad").Single().at);
		Assert.Contains("GoogleAnalytics: IAS: IAS Ad Clicked: http://adserver.example/link/1", output);
		// The a? lets the opened link end in either 1 or 1a.
		Assert.Matches(@"OpenURL: http://adserver.example/link/1a?\n", output);
	}

	[Fact]
	public void ALoadedLevelShowsASlot3AdOnTheWinScreen()
	{
		string output = Game.Play($"{Game.Fly(2)}; look; frames 525; look; where ad", withAds: true);
		// No ad line may appear before the win, apart from the output's first line, which Skip(1)
		// leaves out; after the win the ad is listed.
		Assert.DoesNotContain("ad", Game.Lines(output.Substring(0, output.IndexOf("Level Passed"))).Skip(1));
		Assert.Contains("ad", Game.Lines(output.Substring(output.IndexOf("Level Passed"))));
		Assert.Equal(new Vector3(0.5f, 0.65f, 0), Game.Where(output, "ad").Single().at);
	}

	[Fact]
	public void WithTheAdServerDownTheAdStaysHidden()
	{
		string output = Game.Play("frames 100; look; press Escape; frames 30; look");
		// With the closed port no ad or banner shows, yet the exit screen still offers continue.
		Assert.DoesNotContain("ad", Game.Lines(output));
		Assert.DoesNotContain("banner", Game.Lines(output));
		Assert.Contains("continue", Game.Lines(output));
	}

	[Fact]
	public void TheBackScreenBannerShowsItsImageAndStarAndOpensItsLink()
	{
		string output = Game.Play("frames 20; press Escape; frames 30; look; click banner; frames 2", withAds: true);
		Assert.Contains("banner", Game.Lines(output));
		Assert.Contains("star", Game.Lines(output));
		Assert.Contains("OpenURL: http://adserver.example/link/pre1", output);
		Assert.Contains("GoogleAnalytics: ExitMenu: IAS Click: 0", output);
	}

	[Fact]
	public void AdMobShowsBannersAndInterstitials()
	{
		string output = Game.Play($"{Game.Fly(1)}; {string.Concat(Enumerable.Repeat("frames 45; click restartIngame; ", 10))}");
		Assert.Contains("AdMob: banner BANNER at BOTTOM_CENTER", output);
		// Ten restarts give two interstitials, and a new request must appear at some point after
		// one is shown.
		Assert.Equal(10, Regex.Matches(output, "GoogleAnalytics: Level Restarted: ").Count);
		Assert.Equal(2, Regex.Matches(output, "AdMob: interstitial shown").Count);
		Assert.Matches(@"AdMob: interstitial shown\n(.*\n)*AdMob: interstitial requested", output);
	}

	[Fact]
	public void HighScoresSignsInAndShowsTheLeaderboard()
	{
		// The two looks, taken one frame apart, catch both sign-in toasts.
		string output = Game.Play("frames 45; click highScores; look; frames 1; look; frames 60");
		Assert.Contains("toast1: Connecting...", output);
		Assert.Contains("toast1: Logged in!", output);
		Assert.Contains("PlayGames: leaderboard YOUR_LEADERBOARD_ID shown", output);
	}

	[Fact]
	public void SubmitPostsTheBestScoreAsAnInteger()
	{
		string folder = Game.NewFolder();
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "best\t12.9\n");
		string output = Game.Play("frames 45; click submit; frames 60; look", folder);
		// The saved best of 12.9 is posted as 12, with the fraction dropped.
		Assert.Contains("PlayGames: score 12 submitted to YOUR_LEADERBOARD_ID", output);
		Assert.Contains("toast1: Highest score posted!", output);
	}

	[Theory]
	[InlineData("rateMe", "OpenURL: YOUR_STORE_PAGE_URL")]
	[InlineData("moreGames", "OpenURL: YOUR_MORE_GAMES_URL")]
	public void TheIntroLinksOpenTheStore(string button, string opened)
	{
		Assert.Contains(opened, Game.Play($"frames 45; click {button}; frames 2"));
	}
}
