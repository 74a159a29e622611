// Stand-in for the Play Games plugin (Prime31 API): one stand-in player account, no sign-in service.
// Results come back as events on the next frame, as from the service.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGLeaderboardTimeScope { AllTime }

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;

	internal static void Authenticated(string player) => authenticationSucceededEvent?.Invoke(player);
	internal static void ScoreSubmitted(string leaderboard, Dictionary<string, object> result) => submitScoreSucceededEvent?.Invoke(leaderboard, result);
}

public static class PlayGameServices
{
	const string Player = "player";
	static bool signedIn;

	public static void enableDebugLog(bool enable) { }
	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) { }

	/// <summary>There is no saved sign-in, so this signs nobody in.</summary>
	public static void attemptSilentAuthentication() { }

	public static bool isSignedIn() => signedIn;

	public static void authenticate()
	{
		signedIn = true;
		Console.WriteLine("PlayGames: signed in as " + Player);
		Engine.Later(() => GPGManager.Authenticated(Player));
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Console.WriteLine("PlayGames: score " + score + " submitted to " + leaderboardId);
		Engine.Later(() => GPGManager.ScoreSubmitted(leaderboardId, new Dictionary<string, object> { { "score", score } }));
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope scope) =>
		Console.WriteLine("PlayGames: leaderboard " + leaderboardId + " shown");
}
