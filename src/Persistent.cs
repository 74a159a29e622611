/*
 * Keeps one object alive across scene loads to hold shared services. The first Awake claims the
 * static slot, keeps itself through loads, initialises ads and pooling, and builds a hit-sound
 * source; copies arriving with later scenes destroy themselves. It also shows toast messages that
 * FixedUpdate hides after 120 physics steps, and it holds static flags and crash-reason codes.
 * Debug keys and disableUI round it out.
 */
using UnityEngine;

public class Persistent : MonoBehaviour {
		
	public Explodable centerStrip;
	
	

	public Camera  secondCamera; 
	public GameObject pointerThing;
	public AudioClip hitSound;
	public AudioSource hitSource;
	
	public GameObject introMenu;
	
	/// <summary>
	/// Static, so the flag outlives the scene that set it and later copies can tell they are
	/// duplicates.
	/// </summary>
	static bool m_created;


	void Awake() {
		if (!m_created) {
			// Game object we are attached to won't be destroyed when a new Scene
			// is loaded.
			m_created = true;
			self = this;
			DontDestroyOnLoad (gameObject);
			AdHandler.init(false);
			PoolManager.init();
			
			hitSource = gameObject.AddComponent<AudioSource>();
			hitSource.playOnAwake = false;

			hitSource.rolloffMode = AudioRolloffMode.Linear;
			hitSource.clip = hitSound;

			secondCamera.enabled = false;
			
		} else {
			// This second copy was loaded from the newly loaded Scene.  Destroy
			// it.
			Destroy(gameObject);
		}
	}
	
	
	void Start () {
		
		introMenu.SetActive(true);
		secondCamera.enabled = false;
	}

	void OnApplicationFocus( bool focusStatus ) {
		if ( !focusStatus ){
			// Writes the static paused flag, which is separate from the bike's own paused field.
			paused = false;
		}else{
			paused = true;
		}
	}
	
	public static bool testing;
	
	public static bool disableAds;
	
	public static bool disableIAS;
	
	public static bool lockCamera;
	public static bool isShowingInterstitial;
	
	public static Persistent self;
	
	public GameObject yogaPants;
	
	public GameObject RTLight;
	public GameObject bgVehicles;
	
	public static bool shownRateScreen;
	
	public static bool paused = false;
	public static bool analogue;
		
	public GUIText toast1;
	public GUIText toast2;
	
	/// <summary>
	/// Physics steps left before the toast hides; -1 means no toast is showing.
	/// </summary>
	public static int toastTimer = -1;
	
	public static void Toast(string inString){
		// Does nothing before the first Awake. A new toast replaces one already showing and
		// restarts its 120 steps.
		if(self != null){
			self.toast1.text = inString;
			self.toast2.text = inString;
			
			toastTimer = 120;
			self.toast1.gameObject.SetActive(true);
			self.toast2.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Defaults to 0, the same value as CRASH_REASON_TOOCLOSE.
	/// </summary>
	public static int crash_reason = 0;
	
	public static int CRASH_REASON_CRASH = 1;
	public static int CRASH_REASON_TOOCLOSE = 0;
	public static int CRASH_REASON_ROUGH_LANDING = 2;
	public static int CRASH_REASON_OUT_OF_MISSILES = 3;
	public static int CRASH_REASON_OOB = 4;
	
	public static float original_fixed_time; 
	public static float original_update_time;
	
	void FixedUpdate () {
		if(toastTimer > -1){
			toastTimer --;
			if(toastTimer == -1){
				self.toast1.gameObject.SetActive(false);
				self.toast2.gameObject.SetActive(false);
			}
		}	
	}
	
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.F7)){
			disableUI();
		}
		
		if(Input.GetKeyDown(KeyCode.F8)){
			lockCamera = !lockCamera;
		}
		
		if(Input.GetKeyDown(KeyCode.F9)){
				// F9 erases every saved PlayerPrefs entry.
				PlayerPrefs.DeleteAll();
		}
		if(Input.GetKeyDown(KeyCode.F6)){
			testing = true;
		}
	}
	
	public void disableUI(){
		self.pointerThing.gameObject.SetActive(false);
		BatteryIndicator.hideAll();
		GameObject instruction = GameObject.Find("menu_instruction");
		if(instruction){
			instruction.SetActive(false);
		}
		
		
		if(self != null){
			AdvertButton.hide();
		}
		
		if(ControlHandler.self != null){
			ControlHandler.clearMe();
		}	
		
		if(Menu_LevelSelect.self != null){
			Menu_LevelSelect.self.moreGamesButton.gameObject.SetActive(false);
		}
		
		Menu_Ingame.clearMe();
		
		AdHandler.hideAdverts();
	}
}
