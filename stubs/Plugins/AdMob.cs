// Stand-in for the AdMob Android plugin (Prime31 API): no ads are shown; each call prints one line.
// As the SDK does when an ad is filled, the received events come on the next frame.
using System;
using UnityEngine;

public enum AdMobAdPlacement { TOP_LEFT, TOP_RIGHT, CENTERED, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT }
public enum AdMobAndroidAd { BANNER, BANNER_LARGE }

public static class AdMobAndroidManager
{
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialDismissingScreenEvent;
	public static event Action leavingApplicationEvent;

	internal static void Received() => receivedAdEvent?.Invoke();
	internal static void InterstitialReceived() => interstitialReceivedAdEvent?.Invoke();
	internal static void Dismissed() => interstitialDismissingScreenEvent?.Invoke();
}

public static class AdMobAndroid
{
	static bool interstitialReady;

	public static void init(string publisherId) => Console.WriteLine("AdMob: init " + publisherId);
	public static void setTestDevices(string[] devices) => Console.WriteLine("AdMob: test devices " + devices.Length);

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Console.WriteLine("AdMob: banner " + type + " at " + placement);
		Engine.Later(AdMobAndroidManager.Received);
	}

	public static void destroyBanner() => Console.WriteLine("AdMob: banner destroyed");

	public static void requestInterstital(string adUnitId)
	{
		Console.WriteLine("AdMob: interstitial requested");
		Engine.Later(() =>
		{
			interstitialReady = true;
			AdMobAndroidManager.InterstitialReceived();
		});
	}

	public static bool isInterstitalReady() => interstitialReady;

	/// <summary>Shows nothing; the user closes it at once.</summary>
	public static void displayInterstital()
	{
		Console.WriteLine("AdMob: interstitial shown");
		interstitialReady = false;
		Engine.Later(AdMobAndroidManager.Dismissed);
	}
}
