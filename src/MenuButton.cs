/*
 * One component serves every menu button. Inspector flags pick what a click does, and several can
 * be set on one button. Each frame Update counts down clickTimer, handles keyboard shortcuts for
 * some roles, then asks clicked for a press and release on the button's GUITexture, read from
 * touches on mobile and from the mouse elsewhere. A click counts only after the button has seen a
 * frame with nothing over it and clickTimer has run out, so the touch that opened a screen cannot
 * also press a button on it.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour 
{
	
	/// <summary>
	/// The button answers only while Persistent.self.secondCamera's enabled state matches this
	/// flag.
	/// </summary>
	public bool secondCamera = false;
	
	public bool buttonActive = false;

	
	public bool	restartButton = false;
	public bool	menuButton = false;
	public bool nextButton = false;
	
	
	public bool yesEnjoyButton = false;
	public bool yesRateButton = false;
	public bool	noRateButton = false;
	
	public bool	fastButton = false;
	public bool	analogueButton = false;
	public bool	digitalButton = false;
	
	public bool	restartIngame = false;
	public bool	exitIngame = false;
	
	public bool	submitButton = false;
	public bool	highScoresButton = false;
	
	public bool	adButton = false;
	public bool	moreGamesButton = false;
	public bool briefButton = false;
	
	public bool	preExit_AdButton = false;
	public bool	preExit_ContinueButton = false;
	public bool	preExit_ExitButton = false;
	
	public bool	rateMeButton = false;
	
	/// <summary>
	/// Frames to wait before a click is accepted; Update counts it down to -1, and each click
	/// resets it to 40.
	/// </summary>
	public int clickTimer = 20;
	
	private bool wasDownInside = false;
	
	public static string adURL = string.Empty;
	
	/// <summary>
	/// Touch count from the previous frame; a drop means some finger lifted.
	/// </summary>
	private int lastNumTouches;
	
	public Vector3 startSize;
	
	void Start () 
	{
		
	}
	
	void Awake()
	{
		if(adButton)
		{
			// The last advert button to wake becomes currentAdvertButton and gets a longer
			// 40-frame delay.
			currentAdvertButton = this;
			
			clickTimer = 40;
		}
		
		startSize = transform.localScale;
	}
	
	/// <summary>
	/// Becomes true once nothing is over the button, and is also forced true after a click.
	/// </summary>
	bool had_period_where_no_fingers_down = false;
	
	/// <summary>
	/// On mobile, any touch on the button counts; elsewhere, the mouse merely hovering over it
	/// counts, with no button press needed.
	/// </summary>
	bool anyFingersDown()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			foreach(Touch touch in Input.touches)
			{
				if(GetComponent<GUITexture>().HitTest(touch.position))
				{
					return true;
				}
			}
		}
		else
		{
			return GetComponent<GUITexture>().HitTest(Input.mousePosition);
		}
	
		return false;
	}
	
	bool clicked()
	{
		if(secondCamera && !Persistent.self.secondCamera.enabled)
		{
			return false;
		}
		
		if(!secondCamera && Persistent.self.secondCamera.enabled)
		{
			return false;
		}
		
		// First phase: wait for a frame with nothing over the button before tracking presses at
		// all.
		if(!had_period_where_no_fingers_down)
		{
			had_period_where_no_fingers_down = !anyFingersDown();
		}
		else
		{
			// While the timer is running, presses are dropped and any half-made press is
			// forgotten.
			if(clickTimer > -1)
			{
				wasDownInside = false;
				
				return false;
			}
			
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				bool areAllOutIt = true;
				
				int numTouches = Input.touches.Length;
				
				foreach(Touch touch in Input.touches)
				{
					if(GetComponent<GUITexture>().HitTest(touch.position))
					{
						areAllOutIt = false;
					}
				}
				
				if(!areAllOutIt)
				{
					wasDownInside = true;
				}
				
				// Fires when a touch was on the button and the total touch count fell, e.g. one
				// touch on the button, then zero the next frame; a finger lifting elsewhere also
				// counts.
				if(wasDownInside && lastNumTouches > numTouches)
				{
					wasDownInside = false;
					
					lastNumTouches = numTouches;
					
					return true;
				}
				
				if(areAllOutIt)
				{
					wasDownInside = false;
				}
						
				lastNumTouches = numTouches;
			}
			else
			{
				if(GetComponent<GUITexture>().HitTest(Input.mousePosition))
				{
					// Mouse: both the down and the up must happen over the button, and moving off
					// it cancels.
					if(Input.GetMouseButtonDown(0))
					{
						wasDownInside = true;
					}
					
					if(Input.GetMouseButtonUp(0))
					{
						if(wasDownInside)
						{
							wasDownInside = false;
							return true;
						}
						
						wasDownInside = false;
					}
				}
				else
				{
					wasDownInside = false;
				}
			}
			
			// Press feedback grows the button by 0.01 while held; advert buttons are not scaled
			// back here.
			if(wasDownInside)
			{
				transform.localScale = startSize + new Vector3(0.01f,0.01f,0.01f);
			}
			else
			{
				if(!adButton && !preExit_AdButton)
				{
					transform.localScale = startSize;
				}
			}
			
			return false;
		}
		
		return false;
	}

	void Update () 
	{
		// Return and Space trigger these roles directly, bypassing the click timer and the camera
		// check.
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
		{
			if(nextButton)
			{
				doNextLevel();
			}
			
			if(restartButton)
			{
				Menu_LevelSelect.restartLevel();
			}
			
			if(briefButton)
			{
				Menu_LevelSelect.loadFromBrief();
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(preExit_ContinueButton)
			{
				GoogleAnalytics.recordEvent("ExitMenu: Level Continued: " + Menu_LevelSelect.currentLevelID);
			
				Menu_LevelSelect.unPauseGame();
			}
		}
		
		if(Input.GetKeyDown(KeyCode.R))
		{
			if(restartIngame)
			{
				Menu_LevelSelect.restartLevel();
			}
		}
		
		// Runs before clicked, so a click is accepted on the frame the timer reaches -1.
		if(clickTimer > -1)
		{
			clickTimer--;
		}
		
		if(Input.GetKeyUp( KeyCode.Escape ))
		{
			escWasDown = false;
		}
		
		if(Input.GetKeyDown( KeyCode.Escape ))
		{
			escWasDown = true;
		}
		
		if(clicked())
		{
			had_period_where_no_fingers_down = true;
			
			if(Persistent.self != null)
			{
				Persistent.self.hitSource.Play();
			}
			
			// Blocks further clicks on this button for 40 frames.
			clickTimer = 40;
			
			if(briefButton)
			{
				Menu_LevelSelect.loadFromBrief();
			}
			
			if(adButton)
			{
				GoogleAnalytics.recordEvent("IAS: IAS Ad Clicked: " + adURL);
				
				Application.OpenURL(adURL);
			}
			
			if(submitButton)
			{
				Persistent.Toast("Connecting...");
				
				PlayConnect.shareScore(PlayerPrefs.GetFloat("best", 0.0f));
			}
			
			if(rateMeButton)
			{
				StaticBits.RateMe();
			}
			
			if(highScoresButton)
			{
				Persistent.Toast("Connecting...");
				
				PlayConnect.showLeaderboard();
			}
			
			if(restartButton || restartIngame)
			{
				Menu_LevelSelect.restartLevel();
				
				GoogleAnalytics.recordEvent("Level Restarted: " + Menu_LevelSelect.currentLevelID);
				
				// Counted per button instance: its 10th, 20th, 30th restart and so on show a large
				// ad.
				numResets++;
		
				if(numResets >= 10 && numResets % 10 == 0)
				{
					AdHandler.showLargeAd();
				}
			}
			
			if(menuButton || exitIngame)
			{
				Menu_LevelSelect.show(false);
				GoogleAnalytics.recordEvent("Back to Levelselect: " + Menu_LevelSelect.currentLevelID);
			}
			
			if(nextButton)
			{
				doNextLevel();
			}
			
			if(noRateButton)
			{
				doNextLevel();
			}
			
			if(yesEnjoyButton)
			{
				Menu_Ingame.showRateScreen();
			}
			
			if(yesRateButton)
			{
				StaticBits.RateMe();
				Menu_LevelSelect.show(false);
			}
			
			if(moreGamesButton)
			{
				GoogleAnalytics.recordEvent("MoreGames button Click:" + Menu_LevelSelect.currentLevelID);
        		Application.OpenURL(StaticBits.moreGamesURL);
			}
			
			if(preExit_AdButton)
			{
				if(GetComponent<PreBanner>())
				{
					GetComponent<PreBanner>().OnClick();
				}
				
				GoogleAnalytics.recordEvent("ExitMenu: IAS Click: " + Menu_LevelSelect.currentLevelID);
			}
			
			if(preExit_ContinueButton)
			{
				GoogleAnalytics.recordEvent("ExitMenu: Level Continued: " + Menu_LevelSelect.currentLevelID);
			
				Menu_LevelSelect.unPauseGame();
			}
			
			if(preExit_ExitButton)
			{
				GoogleAnalytics.recordEvent("ExitMenu: game quit " + Menu_LevelSelect.currentLevelID);
			 	Application.Quit();
			}
			
			// The control-style buttons act only while the intro screen exists.
			if(Persistent.self != null && Menu_Intro.self != null)
			{
				if(digitalButton)
				{
					Persistent.analogue = false;
					Menu_Intro.gogo();
				}
				if(analogueButton)
				{
					Persistent.analogue = true;
					Menu_Intro.gogo();
				}
			}
		}
	}
	
	/// <summary>
	/// The first advance from level 12 or higher shows the rate screen instead, once ever (saved in
	/// PlayerPrefs and Persistent). After level 20 the game returns to level select; otherwise it
	/// loads the next level.
	/// </summary>
	void doNextLevel()
	{
		if(Menu_LevelSelect.currentLevelID >= 12 && PlayerPrefs.GetInt("shownRateScreen") != 1 && !Persistent.shownRateScreen)
		{
			PlayerPrefs.SetInt("shownRateScreen", 1);
			Persistent.shownRateScreen = true;
			
			Menu_Ingame.showRateScreen();
		}
		else if(Menu_LevelSelect.currentLevelID != 20)
		{
			Menu_LevelSelect.nextLevel();
		}
		else
		{
			Menu_LevelSelect.show(false);
		}
	}
	
	void OnMouseEnter()
	{
		buttonActive = true;
	}
	
	void OnMouseExit()
	{
		buttonActive = false;
	}
	
	/// <summary>
	/// Set by advert buttons in Awake.
	/// </summary>
	public static MenuButton currentAdvertButton;
	
	int frameCount = 0;
	
	int numResets = 0;
	
	bool escWasDown = false;
}
