/*
 * Runs the level-select screen and the life of one level: clicks or touches on numbered scene
 * objects pick a level, and the level is then loaded, played, won or crashed. Level state lives in
 * static fields, so other scripts drive it through static methods that reach the scene through
 * `self`. Loading is spread over frames. `LoadLevel` first shows a brief, and `loadFromBrief`
 * calls it again to start the real load. `LateUpdate` creates the objects, and `LoadingComplete`
 * runs once both `RegisterBikeDidLoad` and `RegisterLevelDidLoad` have been called.
 */
using UnityEngine;

public class Menu_LevelSelect : MonoBehaviour {
	public GameObject loadingScreen;
	public mobileControlsCS mobControls;
	public iPhoneTextCS phoneText;
	public GUITexture moreGamesButton;
	
	/// <summary>
	/// Set in Awake. Every static method that touches the scene depends on it.
	/// </summary>
	public static Menu_LevelSelect self;
	public static bool playing = false;
	public static bool loading = false;
	public static bool has_selected_one_level = false;
	
	private static bool needsRefresh;
	
	public static string bikeString = "MotorcycleCSM";
	
	private int frameCount;
	
	private bool escWasDown;

	static GameObject bikeInstance;
	static GameObject levelInstance;
	public static int currentLevelID;
	public static int levelFrameCount;
	static bool level_has_loaded = false;
	static bool bike_has_loaded = false;
	
	static bool adDidLoad = false;

	/// <summary>
	/// Level number kept from the brief step for `loadFromBrief`. -1 means none has been chosen
	/// yet.
	/// </summary>
	static int briefCache = -1;	
	/// <summary>
	/// A value above -1 means a load is queued for the next LateUpdate.
	/// </summary>
	static int levelCache = -1;
	public static string currentLevel = "lev_1";

	// Use this for initialization
	void Awake () {
		self = this;
	}
	
	/// <summary>
	/// Objects named "1", "2", … stand for levels, and a disabled MeshRenderer marks a level the
	/// click handlers will accept. With levelMax 3, objects "1" to "3" are switched off.
	/// </summary>
	void refresh()
	{
		needsRefresh = false;
		// GetInt returns 0 for a missing key, so a first run counts as level 1 reached.
		if (PlayerPrefs.GetInt("levelMax") == 0) {
			PlayerPrefs.SetInt("levelMax", 1);
		}
		
		for (int i=1; i<PlayerPrefs.GetInt("levelMax")+1; i++)
		{
			if(GameObject.Find(i.ToString()))
				GameObject.Find(i.ToString()).GetComponent<MeshRenderer>().enabled = false;
		}
		
		if (Persistent.testing)
		{
			// Test mode opens levels 1 to 20 and expects every one of those objects to exist.
			for (int i=1; i<=20; i++)
			{
				GameObject.Find(i.ToString()).GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}
	
	void FixedUpdate()
	{
		if (playing) {
			// Counts physics steps while a level is played. ClearLevel sets it back to 0.
			levelFrameCount++;
		}
		frameCount++;
	}
	
	void LateUpdate()
	{
		// Runs the queued load one frame after LoadLevel has shown the loading screen.
		if (levelCache > -1) {
			continueLoadingLevel(levelCache);
		}
	}
	
	void showBrief(int briefNum)
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Camera.main == null)
		{return;}
		
		if (needsRefresh) {
			refresh();
		}		
		
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		
		if(Input.GetKeyDown(KeyCode.F6) && !Persistent.testing)
		{
			Persistent.testing = true;
			refresh();
		}
		
		if (Input.GetMouseButtonDown (0))
		{
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider != null) {
					// Only objects with a MeshRenderer count. "undo" returns to the intro, and any
					// other name must parse as an integer or int.Parse throws.
					if (hit.collider.gameObject.GetComponent<MeshRenderer>() != null)
					{
						if (hit.collider.gameObject.name == "undo")
						{
							showIntro ();
						}
						else if (!hit.collider.gameObject.GetComponent<MeshRenderer>().enabled)
						{
							int number = int.Parse(hit.collider.gameObject.name);
							LoadLevel (number, true);
						}
					}
				}
			}
		}
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began)
			{
				Ray touch_ray = Camera.main.ScreenPointToRay (touch.position);
				RaycastHit hit;
				if (Physics.Raycast (touch_ray, out hit))
				{
					// Unlike the mouse path, this does not check for a MeshRenderer or handle
					// "undo".
					if (!hit.collider.gameObject.GetComponent<MeshRenderer>().enabled)
					{
						if (loadingScreen != null) {
							loadingScreen.SetActive (true);
						}
						int number = int.Parse(hit.collider.gameObject.name);
						LoadLevel(number, true);
					}
				}
			}
		}
		
		if (!loading && !playing) {
			// The back screen opens only on a key-up that follows a key-down seen here. A press
			// that began while loading or playing is ignored.
			if (Input.GetKeyUp(KeyCode.Escape)) {
				if (escWasDown)
					Menu_Ingame.showBackScreen(Menu_Ingame.BackScreen_e.level_select);
				
				escWasDown = false;
			}
			
			if (Input.GetKeyDown(KeyCode.Escape)) {
				escWasDown = true;
			}
		}
	}
		
	
	public static void showIntro ()
	{
		ClearLevel ();
		// Reset so the intro starts from a fresh LoopScript state.
		LoopScript.currentId = 0;
		
		self.gameObject.SetActive(false);
		AdvertButton.hide();
		self.moreGamesButton.gameObject.SetActive(false);
		
		GoogleAnalytics.recordEvent("Level Select");
		
		AdvertButton.hide();
		
		if (MenuButton.currentAdvertButton != null) {
			MenuButton.currentAdvertButton.clickTimer = 20;
		}

		Menu_Intro.self.gameObject.SetActive (true);
	}

	
	/// <summary>
	/// Tears down everything made for a level: the bike and level instances, missiles, fire, radar
	/// targets and UI. The load flags are cleared so the Register calls must happen again.
	/// </summary>
	public static void ClearLevel (bool reloadingSameLevel = false) {
		reloadingSameLevel = false;
		
		ControlHandler.throttleDown = false;
		BatteryIndicator.hideAll();
		Persistent.crash_reason = Persistent.CRASH_REASON_TOOCLOSE;
		Persistent.self.pointerThing.SetActive(false);
		
		Missile.missiles_exploded = 0;
		if(bikeInstance != null) {
			Destroy(bikeInstance);
			bike_has_loaded = false;
		}
		if (!reloadingSameLevel && levelInstance != null) {
			Destroy(levelInstance);
			level_has_loaded = false;
		}
		Explodable.restoreObjects();
		MeshRadar.clearTargets();
		Fire.clearList ();
		Missile.clearList();
		if (!reloadingSameLevel)
		{
			currentLevelID = 0;
		}
		BodyTrigger.inLandingArea = false;
		Menu_Ingame.clearMe();
		ControlHandler.hideControls();
		iPhoneTextCS.clearMe();
		playing = false;
		levelFrameCount = 0;

		Wrapper.cleanup();
	}
	
	public static void nextLevel()
	{
		if(!Persistent.disableAds)
			AdHandler.showLargeAd();
		
		// The brief flag is true, so the next level shows its brief screen before loading.
		LoadLevel(currentLevelID+1, true);
	}
	
	public static void restartLevel()
	{
		// Skips the brief and reloads straight away.
		LoadLevel(currentLevelID, false);
	}
	
	public static void loadFromBrief()
	{
		LoadLevel(briefCache, false);
	}
	
	public static void LoadLevel(int inLevel, bool showBrief = false)
	{
		// Brief path: only remember the level and hide this menu. The load waits for
		// `loadFromBrief`.
		if (showBrief) {
			briefCache = inLevel;
			self.gameObject.SetActive(false);
			Menu_Ingame.showBriefScreen(inLevel);
		} else {
			loading = true;
			self.gameObject.SetActive (true);
			
			has_selected_one_level = true;
			
			// Read by LateUpdate on a later frame, so the heavy work runs after the loading screen
			// is on.
			levelCache = inLevel;
			
			AdvertButton.hide();
			
			LoopScript.currentId = 0;
			
			ClearLevel(false);
			self.loadingScreen.SetActive(true);
		}
	}
	
	private static void continueLoadingLevel(int inLevel) 
	{	
		// Cleared first so LateUpdate runs this load only once.
		levelCache = -1;
		
		string levelString = "lev_" + inLevel.ToString();
		//if only restarting we'll want to skip this of course 
		if (currentLevelID != inLevel) {
			// Prefabs are found in Resources by name, for example "lev_4" for level 4.
			levelInstance = (GameObject)Instantiate (Resources.Load (levelString, typeof (GameObject)));
		}
		bikeInstance = (GameObject)Instantiate (Resources.Load (bikeString, typeof (GameObject)));
		currentLevel = levelString;
		currentLevelID = inLevel;
		
		// The result decides whether LevelComplete and LevelCrash show the advert button.
		adDidLoad = IASConnect.simpleAdvert(false);
		
		self.gameObject.SetActive(false);
	}
	
	public static void show(bool goStraightToIntro = false)
	{
		if(Persistent.self != null && !Persistent.disableAds)
		{
			AdHandler.hideAdverts();
			AdHandler.showTopRightAdvert (true, false);
		}
		AdvertButton.hide();
		self.moreGamesButton.gameObject.SetActive(false);
		ClearLevel(false);
		CameraFollow2D.setCamPos();
		
		// Refresh is put off to the next Update, once the menu object is active again.
		needsRefresh = true;
		if (self != null)
		{
			self.gameObject.SetActive (true);
		}
	}
	
	public static void RegisterBikeDidLoad () {
		bike_has_loaded = true;
		// Both flags must be set, in either order, before the level counts as ready.
		if (bike_has_loaded && level_has_loaded) {
			LoadingComplete ();
		}
	}
	
	public static void RegisterLevelDidLoad () {
		level_has_loaded = true;
		if (bike_has_loaded && level_has_loaded) {
			LoadingComplete ();
		}
	}
	
	/// <summary>
	/// Switches the loaded level into play: controls, battery at 4 and the UI are shown, the
	/// loading screen is hidden, and the play counter is stored and reported.
	/// </summary>
	static void LoadingComplete () {
		TargetScript.updateTargets();
		
		BatteryIndicator.setValue(4);
		ControlHandler.showControls();
		
		self.loadingScreen.SetActive (false);
		
		self.phoneText.gameObject.SetActive(true);
		iPhoneTextCS.setText(string.Empty);
		self.moreGamesButton.gameObject.SetActive(true);
		
		if (!Persistent.disableAds) {
			AdHandler.hideAdverts();
		}
		
		Persistent.toastTimer = 1;
		
		int numPlays = PlayerPrefs.GetInt("numPlays", 0); 
		numPlays += 1;
		PlayerPrefs.SetInt("numPlays", numPlays);
		GoogleAnalytics.recordEvent("Num Plays: " + numPlays);

		playing = true;
		loading = false;
		
		Persistent.self.pointerThing.SetActive(true);
	}
	
	public static void LevelComplete() {
		playing = false;
		BatteryIndicator.hideAll();
		BodyTrigger.finish = true;
		Motorcycle_Controller.isControllable = false;
		// Unlocks the next level only when the current one was the highest reached. With levelMax
		// 3, finishing level 3 sets it to 4, while finishing level 2 leaves it alone. At 20 it
		// stays 20.
		if (PlayerPrefs.GetInt("levelMax") <= currentLevelID && PlayerPrefs.GetInt("levelMax") != 20) {
			PlayerPrefs.SetInt("levelMax", currentLevelID+1);
		}
		ControlHandler.hideBottomControls();
		Menu_Ingame.showLevelPassed();
		
		if(adDidLoad)
			AdvertButton.show();
		
		GoogleAnalytics.recordEvent("Level Passed: " + currentLevelID);
		
		self.moreGamesButton.gameObject.SetActive(false);
		iPhoneTextCS.self.gameObject.SetActive(false);
		
		showMiddleAdmob();
		Persistent.self.pointerThing.SetActive(false);
	}
	
	/// <summary>
	/// Switches rendering to the second camera. The bike is paused only during play.
	/// </summary>
	public static void pauseGame() {
		CameraFollow2D.self.GetComponent<Camera>().enabled = false;
		Persistent.self.secondCamera.enabled = true;
		
		if (playing) {
			Motorcycle_Controller.pause();
		}
	}
	
	public static void unPauseGame() {
		Persistent.self.secondCamera.enabled = false;
		CameraFollow2D.self.GetComponent<Camera>().enabled = true;
		
		if (playing) {
			Motorcycle_Controller.unpause();
		}
	}
	
	public static void LevelCrash() {
		playing = false;
		BatteryIndicator.hideAll();
		Menu_Ingame.showRestartScreenBasic();
		
		if(adDidLoad)
			AdvertButton.show();
		
		GoogleAnalytics.recordEvent("Level Failed: " + currentLevelID);
		
		self.moreGamesButton.gameObject.SetActive(false);
		iPhoneTextCS.self.gameObject.SetActive(false);
		showMiddleAdmob();
		Persistent.self.pointerThing.SetActive(false);
	}
	
	public static void showMiddleAdmob()
	{
		if(Persistent.self != null && !Persistent.disableAds)
		{
			AdHandler.hideAdverts();
			AdHandler.showTopRightAdvert (true, false);
		}
	}
}
