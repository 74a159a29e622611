/*
 * Handles leaderboard sign-in and score posting through the game services plugin. Start
 * initialises the service, tries a silent sign-in and hooks toasts to sign-in and score results.
 * When shareScore or showLeaderboard is called while signed out, the request is stored in static
 * flags and authentication starts. Update checks every 50 frames and carries out a pending request
 * once signed in.
 */
using UnityEngine;

public class PlayConnect : MonoBehaviour {
	public static PlayConnect self = null;
	
	static bool leaderboards_when_authenticated = false;
	static bool submit_when_authenticated = false;
	/// <summary>
	/// Holds the latest score waiting for sign-in; a second call before then overwrites it.
	/// </summary>
	static float scoreCache;
	
	// Use this for initialization
	void Start (){
		self = this;
		
		// Init and event hookup run once self is set.
		if(self != null){
			PlayGameServices.enableDebugLog(true);
			PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);
			PlayGameServices.attemptSilentAuthentication();
			
			GPGManager.authenticationFailedEvent += HandleauthenticationFailedEvent;
			GPGManager.submitScoreFailedEvent += HandlesubmitScoreFailedEvent;
			GPGManager.submitScoreSucceededEvent += HandlesubmitScoreSucceededEvent;
			GPGManager.authenticationSucceededEvent += HandleauthenticationSucceededEvent;
		}
	}
	
	void HandleauthenticationSucceededEvent (string obj){
		Persistent.Toast("Logged in!");
	}

	void HandlesubmitScoreSucceededEvent (string arg1, System.Collections.Generic.Dictionary<string, object> arg2){
		Persistent.Toast("Highest score posted!");
	}

	void HandlesubmitScoreFailedEvent (string arg1, string arg2){
		Persistent.Toast("Couldn't submit score!");
	}

	void HandleauthenticationFailedEvent (string obj){
		Persistent.Toast("Couldn't login!");
	}
	
	int frameCount = 0;

	// Update is called once per frame
	void Update () {
		// The counter resets here, so checks come every 50 frames starting with the first.
		if(frameCount % 50 == 0){
			
			
			if(leaderboards_when_authenticated &&  PlayGameServices.isSignedIn()){
				leaderboards_when_authenticated = false;
				showLeaderboard();
			}
			
			if(submit_when_authenticated &&  PlayGameServices.isSignedIn()){
				submit_when_authenticated = false;
				sub_shareScore(scoreCache);
			}
		
			frameCount = 0;
		}
		frameCount ++;
	}
	
	
	public static void shareScore(float inVal){
		if(PlayGameServices.isSignedIn()){
			sub_shareScore(inVal);
		}else{
			scoreCache = inVal;
			submit_when_authenticated = true;
			
			PlayGameServices.authenticate();
		}
	}
	
	static void sub_shareScore(float inVal){
		// The score is floored to a whole number, so 12.9 is posted as 12. The toast appears at
		// once, before the service reports a result.
		PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", Mathf.FloorToInt(inVal) );
		Persistent.Toast("Highest Score Posted!");
	}
	
	
	public static void  showLeaderboard(){
		// When signed out, the leaderboard opens later from Update after authentication succeeds.
		if(!PlayGameServices.isSignedIn()){
			leaderboards_when_authenticated = true;
			PlayGameServices.authenticate();
		}else{
			PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime );
		}
	}
}
