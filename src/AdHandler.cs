/*
 * Static wrapper around the Prime31 AdMob Android plugin for banners and interstitials. init
 * starts the plugin once and requests the first interstitial; the first plugin call after init
 * also registers event handlers, which clear the waiting flags when ads arrive and request a fresh
 * interstitial whenever one is dismissed or fails to arrive. showLargeAd shows an interstitial
 * only once none is pending, and Persistent.disableAds blocks both new interstitial requests and
 * showing.
 */
using UnityEngine;

/**
 * This handles advertising banners using AdMob
 */
public class AdHandler {
	
	// INITIALIZATION
	public static bool initialised = false;		// checks if the ad adds script has been called - "init"
	public static string ID_BANNER = "YOUR_ADMOB_BANNER_ID";	// get your id from admob.co.uk
	public static bool waiting_for_banner = false;
	public static bool waiting_for_interstitial = false;

	// Initialises the advertising service
	public static void init (bool force = false) {
		if (!initialised || force) {
			initialised = true;
			AdMobAndroid.init(ID_BANNER);
			
			// initialised is already true here, so this first request also registers the event
			// handlers through setTestDevices.
			requestInterstitial(true);
			
			Debug.Log("requesting ads...");
		}
	}
	
	public static bool willAdvertShow () {
		return !(Persistent.disableAds);
	}
	
	private static bool has_set_test_devices = false;
	private static void setTestDevices () {
		
		// The body runs once, and only after init; calls made before init register nothing, so ad
		// events arriving before then would not clear the waiting flags.
		if (initialised && !has_set_test_devices) {
			has_set_test_devices = true;
			AdMobAndroid.setTestDevices( new string[] {
			} );
			AdMobAndroidManager.interstitialDismissingScreenEvent += HandleAdMobAndroidManagerinterstitialDismissingScreenEvent;
			AdMobAndroidManager.interstitialFailedToReceiveAdEvent += HandleAdMobAndroidManagerinterstitialFailedToReceiveAdEvent;
			AdMobAndroidManager.failedToReceiveAdEvent += HandleAdMobAndroidManagerfailedToReceiveAdEvent;
			AdMobAndroidManager.receivedAdEvent += HandleAdMobAndroidManagerreceivedAdEvent;
			AdMobAndroidManager.interstitialReceivedAdEvent += HandleAdMobAndroidManagerinterstitialReceivedAdEvent;
			AdMobAndroidManager.leavingApplicationEvent += HandleAdMobAndroidManagerleavingApplicationEvent;			
		}
	}
	
	static void HandleAdMobAndroidManagerleavingApplicationEvent ()
	{
	}
	
	static void HandleAdMobAndroidManagerinterstitialReceivedAdEvent ()
	{
		waiting_for_interstitial = false;
	}
	
	static void HandleAdMobAndroidManagerreceivedAdEvent ()
	{
		waiting_for_banner = false;
	}
	
	static void HandleAdMobAndroidManagerfailedToReceiveAdEvent (string obj)
	{
		
	}
	
	static void HandleAdMobAndroidManagerinterstitialFailedToReceiveAdEvent (string obj)
	{
		requestInterstitial(true);
	}
	
	static void HandleAdMobAndroidManagerinterstitialDismissingScreenEvent ()
	{
		dismissed();
	}
	
	public static bool isTablet () {
		float width = Screen.currentResolution.width;
		float height = Screen.currentResolution.height;
		float dpi = Screen.dpi;
		// Screen diagonal in inches, truncated to two decimals; e.g. 1080x1920 at 480 dpi gives
		// 2.25 and 4, so 4.58 and a phone, while 1200x1920 at 240 dpi gives 9.43 and a tablet. A
		// dpi of 0 with a nonzero resolution makes the result infinite, which counts as a tablet.
		float diagonalInches = Mathf.Floor( Mathf.Sqrt(Mathf.Pow(width/dpi, 2) + Mathf.Pow(height/dpi, 2)) * 100) / 100;
		
		return diagonalInches > 5;
	}
	
	// Shows an advert in the top right corner of the screen
	public static void showTopRightAdvert (bool bottom=false, bool right=true) {
		setTestDevices();
		
		AdMobAdPlacement pos = AdMobAdPlacement.TOP_RIGHT;
		
		if (bottom) {
			pos = AdMobAdPlacement.BOTTOM_LEFT;
		}
			
		// The last assignment in each branch decides the result, so a bottom request places the
		// banner at BOTTOM_CENTER and any other at CENTERED, whatever right is.
		if (bottom) {
			if (right) {
				pos = AdMobAdPlacement.BOTTOM_RIGHT;
			} else {
				pos = AdMobAdPlacement.BOTTOM_RIGHT;
			}
			pos = AdMobAdPlacement.BOTTOM_CENTER;
		} else {
			if (right) {
				pos = AdMobAdPlacement.TOP_RIGHT;
			} else {
				pos = AdMobAdPlacement.TOP_LEFT;
			}
			pos = AdMobAdPlacement.CENTERED;
		}
		
		// The old banner is destroyed first so that only one banner exists at a time.
		AdMobAndroid.destroyBanner();
		// Tablets get the large banner size, phones the standard one.
		if (isTablet()) {
			 AdMobAndroid.createBanner( ID_BANNER, AdMobAndroidAd.BANNER_LARGE, pos );
		} else {
			AdMobAndroid.createBanner( ID_BANNER, AdMobAndroidAd.BANNER, pos );
		}
	}
	
	public static void requestInterstitial (bool force=false) {
		setTestDevices();
		
		// Unless forced, an interstitial that is already loaded is kept and no new request is
		// made.
		if (AdMobAndroid.isInterstitalReady() && !force) {
			waiting_for_interstitial = false;
			return;
		}
		// When ads are disabled no request goes out and waiting_for_interstitial keeps its
		// previous value.
		if (willAdvertShow()) {
			waiting_for_interstitial = true;
			AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_ID");
		}
	}
	
	
	// Shows a full screen advert that can be cancelled at any time.
	public static void showLargeAd () {
		// A pending request blocks showing, so a call made before the interstitial arrives is
		// dropped; the banner is removed first so it does not sit over the full-screen ad.
		if (!waiting_for_interstitial && willAdvertShow()) {
			AdMobAndroid.destroyBanner();
			AdMobAndroid.displayInterstital();
			Persistent.isShowingInterstitial = true;
		}
	}
	
	public static void dismissed () {
		// Loads the next interstitial as soon as the current one closes, so one is ready for the
		// next showLargeAd.
		requestInterstitial(true);
	}
	
	public static void hideAdverts () {
        if (willAdvertShow())
        {
            destroyStuff(false);
        }
	}
	
	/// <summary>
	/// Only the banner is removed; killContext has no effect here.
	/// </summary>
	public static void destroyStuff (bool killContext = false) {
		AdMobAndroid.destroyBanner();
	}
	
}
