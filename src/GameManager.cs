/*
 * Downloads the listing for the end-of-game banners once at start and keeps each slot's link and
 * image, indexed by the digit that ends its slot id. Start publishes the instance and begins the
 * fetch; the getters return whatever has arrived so far, which is an empty string or null until
 * then. PreBanner polls these getters, so nothing waits on the coroutine.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
	
	public static GameManager Instance;
	
	const string preCloseUrl = "http://adserver.example/ad/23.json";
	string[]  preBannerURL = new string[] { string.Empty, string.Empty, string.Empty, string.Empty }; // The banner link URL for positions 1-3
	string[]  preBannerImageURL = new string[] { string.Empty, string.Empty, string.Empty, string.Empty }; // The URL of the banner image to display for positions 1-3
	Texture[] preBannerTextures = new Texture[4]; // The banner textures for positions 1-3

	void Start()
	{
		Instance = this;

		StartCoroutine ("FetchPreCloseBannerData");
	}

	public static void instantiate () {
		if (Instance == null) {
			new GameObject("GameManager").AddComponent<GameManager>();
		}
	}

	/// <summary>
	/// Out-of-range IDs return an empty string, which PreBanner treats as no link.
	/// </summary>
	public string GetPreAdURL(int bannerID = 0) {
		if (bannerID > -1 && bannerID < preBannerURL.Length) {
			return preBannerURL[bannerID];
		} else {
			return string.Empty;
		}
	}

	public Texture GetPreBannerTexture(int bannerID = 0) {
		if (bannerID > -1 && bannerID < preBannerTextures.Length) {
			return preBannerTextures[bannerID];
		} else {
			return null;
		}
	}

	IEnumerator FetchPreCloseBannerData() {
		WWW wwwJSON = new WWW(preCloseUrl);
		yield return wwwJSON;
		SimpleJSON.JSONNode rootNode = SimpleJSON.JSON.Parse(wwwJSON.text);
		wwwJSON.Dispose();
		foreach (SimpleJSON.JSONNode node in rootNode["slots"].AsArray) {
			string slotid = node["slotid"];
			// The last character of slotid must be a digit from 0 to 3, e.g. an id ending in 2
			// fills index 2; any other ending makes Parse or the array index throw, which ends the
			// coroutine before any image loads.
			int bannerID = int.Parse(slotid[slotid.Length - 1] + "");
			preBannerURL[bannerID] = node["adurl"];
			preBannerImageURL[bannerID] = node["imgurl"];
			// Everything from the first question mark onward is dropped before the image is
			// requested.
			int queryIndex = preBannerImageURL[bannerID].IndexOf("?");
			if (queryIndex > -1) {
				preBannerImageURL[bannerID] = preBannerImageURL[bannerID].Substring(0, queryIndex);
			}
		}
		// Only indices 1 to 3 are downloaded, one after another; index 0 can hold a link but never
		// gets a texture.
		for (int i = 1; i <= 3; i++) {
			WWW wwwImage = new WWW(preBannerImageURL[i]);
			yield return wwwImage;
			preBannerTextures[i] = wwwImage.texture;
			wwwImage.Dispose();
		}
	}

}
