/*
 * Holds the in-game overlay screens: briefing, win, crash and restart, exit, enjoy and rate.
 * Static methods show them through the single surviving instance. Awake keeps the first instance
 * alive across scene loads and destroys later copies, so self keeps pointing to that one. Most
 * show methods enable a screen together with a full-screen click guard, and clearMe hides them
 * all. showRestartScreen also updates the best distance and medal saved in PlayerPrefs.
 */
using UnityEngine;

public class Menu_Ingame : MonoBehaviour 
{
	public static Menu_Ingame self;
	
	public GameObject WinScreen;
	public GameObject WinScreenLastLevel;
	
	public GameObject RestartScreen;
	
	
	public GameObject MenuBackground;
	
	/// <summary>
	/// Static, so it survives scene loads and marks that an instance already exists.
	/// </summary>
	static bool created = false;
	
	public GameObject enjoyScreen;
	public GameObject rateScreen;
	
	public GameObject clickGuard;
	
	void Awake()
	{
		if(!created)
		{
			DontDestroyOnLoad(this.gameObject);
			created = true;
			
			self = this;
			
			if(clickGuard != null)
			{
				// Sized to the screen once, on creation.
				clickGuard.GetComponent<GUITexture>().pixelInset = new Rect(0,0, Screen.width, Screen.height);
			}
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	
	public GameObject RestartScreenBasic;
	
	public GameObject briefScreen;
	public GameObject backScreen;
	
	public BriefReader briefReader;
	
	public static bool shownOneBrief = false;
	
	/// <summary>
	/// The static show methods dereference self without a null check, so they need Awake to have
	/// run first.
	/// </summary>
	public static void showBriefScreen(int inLevel)
	{
		BriefReader.self = self.briefReader;
		BriefReader.setValuesForLevel(inLevel);
		
		Persistent.self.disableUI();
		
		self.clickGuard.SetActive(true);
		
		self.briefScreen.SetActive(true);
		
		// Only the first briefing of a session shows a large ad.
		if(!shownOneBrief)
		{
			shownOneBrief = true;
			
			AdHandler.showLargeAd();
		}
	}
	
	public static void showEnjoyScreen()
	{
		Persistent.self.disableUI();
		
		self.enjoyScreen.SetActive(true);
		
		self.clickGuard.SetActive(true);
	}
	
	public static void showRateScreen()
	{
		// Clears every other screen, text, control and advert before showing the rate screen.
		clearMe();
		iPhoneTextCS.clearMe();
		ControlHandler.hideControls();
		AdHandler.hideAdverts();
		self.rateScreen.SetActive(true);
		
		self.clickGuard.SetActive(true);
		
		AdvertButton.hide();
	}
	
	public static void showLevelPassed()
	{
		// Level 20 is treated as the last level and gets its own win screen.
		if(Menu_LevelSelect.currentLevelID != 20)
		{
			self.WinScreen.SetActive(true);
		}
		else
		{
			self.WinScreenLastLevel.SetActive(true);
		}
	}
	
	public enum BackScreen_e { level_select }
	
	public static void showBackScreen(BackScreen_e nextScreen = BackScreen_e.level_select)
	{
		GoogleAnalytics.recordEvent("Exit Screen: " + Menu_LevelSelect.currentLevelID);
		
		Menu_LevelSelect.pauseGame();
		
				
		self.backScreen.SetActive(true);
		
		AdHandler.hideAdverts();
	}
	

	public static void showRestartScreenBasic()
	{
		// Default text; the checks below override it, and the last one that matches wins.
		string crashReason = "Crashed!";
		
		if(Persistent.crash_reason == Persistent.CRASH_REASON_ROUGH_LANDING)
		{
			crashReason = "Crash Landing!";
		}
		
		if(Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE)
		{
			crashReason = "Blew yourself up!";
		}
		
		if(Persistent.crash_reason == Persistent.CRASH_REASON_OUT_OF_MISSILES)
		{
			crashReason = "Out of missiles!";
		}
		
		if(Persistent.crash_reason == Persistent.CRASH_REASON_OOB)
		{
			crashReason = "Shot down!";
		}
		
		self.restartText1.text = crashReason;
		self.restartText2.text = crashReason;
		
		ControlHandler.hideBottomControls();
		
		self.RestartScreenBasic.SetActive(true);
	}
	
	public static string[] medalNames = new string[]{"Bronze", "Silver", "Gold", "Platinum", "Awesome", "Cheater"};
	
	public static void showRestartScreen()
	{
		self.RestartScreen.SetActive(true);
		
		// Floored to whole meters, e.g. 45.8 becomes 45.
		float bikeMeters = Mathf.Floor(Motorcycle_Controller.bikePos);
		
		float storedBest = PlayerPrefs.GetFloat("best", 0f);
		int storedMedal = PlayerPrefs.GetInt("medal", 0);
		
		// Medal is recalculated only on a new best, with strict thresholds: 45 gives 2 (Gold), 150
		// gives 3, and 201 gives 4.
		if(bikeMeters > storedBest)
		{
			storedBest = bikeMeters;
			
			PlayerPrefs.SetFloat("best", storedBest);
		
			if(storedBest > 20)
			{
				storedMedal = 1;
			}
			
			if(storedBest > 40)
			{
				storedMedal = 2;
			}
			
			if(storedBest > 100)
			{
				storedMedal = 3;
			}
			
			if(storedBest > 200)
			{
				storedMedal = 4;
			}
			
			PlayerPrefs.SetInt("medal", storedMedal);
		}
		
		// Without a new best, this shows the saved medal.
		string medalString = "Medal: " + medalNames[storedMedal];
		
		self.medalText1.text = medalString;
		self.medalText2.text = medalString;
		
		// A float concatenated with a string, e.g. 45 gives "45m".
		string bestString = storedBest + "m";
		
		self.bestScore1.text = bestString;
		self.bestScore2.text = bestString;
		
		string myString = bikeMeters + "m";
		
		self.myScore1.text = myString;
		self.myScore2.text = myString;
	}
	
	
	public GUIText medalText1;
	public GUIText medalText2;
	
	public GUIText bestScore1;
	public GUIText bestScore2;
	
	public GUIText myScore1;
	public GUIText myScore2;
	
	public GUIText restartText1;
	public GUIText restartText2;
	
	public static void clearMe()
	{
		if(self != null)
		{
		self.WinScreen.SetActive(false);
		self.WinScreenLastLevel.SetActive(false);
		
		self.RestartScreen.SetActive(false);
		self.MenuBackground.SetActive(false);
		
		self.enjoyScreen.SetActive(false);
		self.rateScreen.SetActive(false);
		
		self.clickGuard.SetActive(false);
		
		self.RestartScreenBasic.SetActive(false);
		
		self.briefScreen.SetActive(false);
		
		self.backScreen.SetActive(false);
		
		}
	}
}
