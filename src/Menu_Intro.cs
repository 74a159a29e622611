/*
 * Runs the intro screen. It puts up adverts once they are available and opens the exit screen when
 * Escape is released. On gogo it switches to level select and resets the advert state, so the next
 * visit adds the adverts again.
 */
using UnityEngine;

public class Menu_Intro : MonoBehaviour 
{
	
	public static Menu_Intro self = null;
	
	// Use this for initialization
	void Start ()
	{
		self = this;
		
		gameObject.SetActive(true);
		
		// Testing mode wipes saved best, medal and rate-screen state on every start.
		if(Persistent.testing)
		{
			PlayerPrefs.SetInt("shownRateScreen", 0);
			PlayerPrefs.SetInt("medal", 0);
			PlayerPrefs.SetFloat("best", 0f);
			PlayerPrefs.Save();
		}
	}
	
	bool buttonActive = false;
	
	// Update is called once per frame
	void Update () 
	{
		if(Persistent.self != null)
		{
			if(!Persistent.disableIAS && !addedIAS && IASConnect.has_downloaded_adverts)
			{
				addedIAS = IASConnect.simpleAdvert(true);
				
				if(addedIAS)
				{
					// The advert button is refreshed for about 20 more frames, then shown when the
					// countdown reaches -1.
					framesSinceIAS = 20;
					
					if(AdvertButton.self != null)
					{
						AdvertButton.self.forceUpdate();
					}
				}
			}
			
			if(!Persistent.disableAds && !addedAdmob)
			{
				addedAdmob = true;
				AdHandler.showTopRightAdvert(true, false);
			}
		
			if(addedIAS && framesSinceIAS > -1)
			{
				framesSinceIAS--;
					
				if(AdvertButton.self != null)
				{
					AdvertButton.self.forceUpdate();
				}
					
				if(framesSinceIAS == -1)
				{
					AdvertButton.show();
				}
			}
		}

		if(Input.GetKeyUp( KeyCode.Escape ))
		{
			// Only an Escape press that began while this screen was running opens the exit screen.
			if(escWasDown)
			{
				Menu_Ingame.showBackScreen(Menu_Ingame.BackScreen_e.level_select);
			}
			
			escWasDown = false;
		}
		
		if(Input.GetKeyDown( KeyCode.Escape ))
		{
			escWasDown = true;
		}
		
		frameCount++;
	}
	
	private int framesSinceIAS = -1;
	
	public GameObject levelSelect;
	
	public GameObject moreGamesButton;
	
	public static void gogo()
	{
		if(self != null)
		{
			self.gogogo();
		}
	}
	
	private void gogogo()
	{
		levelSelect.SetActive(true);
		
		Menu_LevelSelect.show(false);
		
		gameObject.SetActive(false);
		
		AdvertButton.hide();
		
		addedIAS = false;
		addedAdmob = false;
		frameCount = 0;
		
		framesSinceIAS = -1;
	}
	
	/// <summary>
	/// Static, so the state is shared across intro instances until gogogo resets it.
	/// </summary>
	private static bool addedIAS = false;
	private static bool addedAdmob = false;
	
	int frameCount = 0;
	
	bool escWasDown = false;
}
