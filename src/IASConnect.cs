/*
 * Fetches the house-ad listing and downloads every slot's image, then hands ready ads to the main
 * AdvertButton. Awake calls reset, which destroys old loaders, empties the lists and starts the
 * JSON request; Update polls that request, parses it into AdList and creates one IASAdvert object
 * per slot in pendingAdverts, then moves each one whose image has finished into downloadedAdverts.
 * simpleAdvert picks a random ready slot and puts its texture and link on the button. All state is
 * static, so every instance and caller shares one listing.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

public class IASConnect : MonoBehaviour {
	private static bool waitingForJSON = false;
	private static bool initialised = false;
	public static WWW jsonWWW;
	
	public static bool has_downloaded_adverts = false;
	public static List<IASAdvert>downloadedAdverts = null;
	public static List<IASAdvert> pendingAdverts = null;
	
	static float lastUpdateTime = 0;
	
	/// <summary>
	/// Start runs after Awake, so this empties the lists again but keeps the JSON request, and
	/// parseJSON refills them when it arrives.
	/// </summary>
	private void Start () {
		clearDownloadedAdverts();
	}
	
	private static void quickDebug (string inString) {
	}
	
	public static void reset () {
		clearDownloadedAdverts();
		
		
		// Clearing initialised is what lets downloadJSON start a new request; without it reset
		// would only empty the lists.
		initialised = false;
		downloadJSON();
	}
	
	private static void clearDownloadedAdverts () {
		has_downloaded_adverts = false;
		if (downloadedAdverts != null) {
			// Each loader lives on its own GameObject, so the whole object is destroyed rather
			// than just the component.
			for (int i = downloadedAdverts.Count - 1; i > - 1; i--) {
				if (downloadedAdverts[i] != null) {
					Destroy(downloadedAdverts[i].gameObject);
				}
			}
		}
		
		if (pendingAdverts != null) {
			for (int j = pendingAdverts.Count - 1; j > -1; j--) {
				if (pendingAdverts[j] != null) {
					Destroy(pendingAdverts[j].gameObject);
				}
			}
		}
		
		downloadedAdverts = new List<IASAdvert>();
		pendingAdverts = new List<IASAdvert>();
	}
	
	private void Awake () {
		if (!Persistent.disableIAS) {
			reset();
		}
	}
	
	private static void downloadJSON () {
		if (!Persistent.disableIAS && !initialised) {
			
			if (jsonWWW != null) {
				jsonWWW.Dispose();
			}
			jsonWWW = new WWW("http://adserver.example/ad/24.json");
			
			initialised = true;
			waitingForJSON = true;
		}
	}

	void Update () {

		if (initialised) {
			// check if JSON has arrived
			if (jsonWWW != null && waitingForJSON) {
				// Polled once per frame; the text is parsed only after the whole response has
				// arrived.
				if (jsonWWW.progress == 1.0) {
					initialised = true;
					waitingForJSON = false;
					
					quickDebug ("IASConnect - downloaded JSON data");
					parseJSON(jsonWWW.text);
					
					lastUpdateTime = Time.time;
				}
			}
			
			
			// Set each ad that has finished loading to "ready"
			if (!waitingForJSON && pendingAdverts != null) {
				// Walks backwards because matched entries are removed from the list inside the
				// loop.
				for (int i = pendingAdverts.Count - 1; i > -1; i--) {
					if (pendingAdverts[i].finished() && !pendingAdverts[i].added) {
						IASAdvert tempAdvert = pendingAdverts[i];
						tempAdvert.added = true;
						downloadedAdverts.Add (tempAdvert);
						pendingAdverts.Remove (tempAdvert);
						// Set by the first ready ad and cleared only by clearDownloadedAdverts.
						has_downloaded_adverts = true;
					}
			    }
			}
		}
	}
	
	static void parseJSON (string inString) {
		quickDebug("IASConnect - parsing data " + inString);
		AdList myAdList = JsonMapper.ToObject<AdList>(inString);
		
		// If the text maps to no slots, nothing is created and no new request starts until reset
		// runs again.
		if (myAdList != null && myAdList.slots != null) {
			waitingForJSON = false;
			
			foreach (AdStruct ads in myAdList.slots) {
				downloadAdvert(ads);
			}
		} else {
			quickDebug ("IASConnect - JSON Parsing failed. Oh noes.");
		}
	}
	
	static void downloadAdvert (AdStruct inStruct) {
		quickDebug ("Downloading adver: " + inStruct.slotid);
		// The slot id goes into the object name, and each loader starts its own image download
		// from init.
		GameObject myAdLoader = new GameObject ("Adloader" + inStruct.slotid);
		myAdLoader.AddComponent<IASAdvert>();
		myAdLoader.GetComponent<IASAdvert>().init (inStruct);
		
		pendingAdverts.Add(myAdLoader.GetComponent<IASAdvert>());
	}
	
	public static bool isSlotAvailable (string inString) {
		foreach (IASAdvert ad in downloadedAdverts) {
			
			// Matching is a case-insensitive substring test, so "3" also matches "3a" or "13", and
			// a bare prefix counts as available whenever any of its variants is ready.
			if (ad.getSlotName().ToLower().IndexOf(inString.ToLower()) > -1) {
				return true;
			}
		}
		
		// A query made before the listing was ever requested starts it; a request still
		// outstanding is left to finish.
		if (!initialised) {
			reset();
		}
		
		return false;
	}
	
	public static bool do_display_when_available = false;
	public static bool do_display_when_available_bottom_left = false;
	private static bool has_added_when_available = false;
	public static bool simpleAdvert (bool bottomLeft = false) {
		// Bottom-left placement draws from slots named with "1", the default from slots named with
		// "3".
		string slotName = getRandomSlot(bottomLeft ? "1" : "3");
		
		if (slotName != null && slotName != string.Empty) {
			IASAdvert ad = advertFromID (slotName);
			if (ad != null) {
				
				// set texture on button script
				AdvertButton.self.setTexture(ad.getTexture());
				
				GUITexture adTexture = AdvertButton.self.adTexture;
				
				if (bottomLeft) {
					adTexture.transform.localPosition = new Vector3(0.2f, 0.5f, 0);
				} else {
					adTexture.transform.localPosition = new Vector3(0.5f, 0.65f, 0);
				}
				
				MenuButton.adURL = ad.getLinkURL();
				
				return true;
				
			} else {
				Debug.Log("SimpleAdvert - slot name returned correctly but null IASAdvert");
			}
		}
		
		// Reached when no ready slot matches or the lookup was cut short by a reset; the main
		// button is then hidden.
		AdvertButton.hide();
		
		return false;
	}
	
	public static string getRandomSlot (string inString) {
		List<string> slotList = new List<string>();
		
		if (isSlotAvailable (inString)) {
			slotList.Add (inString);
		}
		if (isSlotAvailable (inString + "a")) {
			slotList.Add (inString + "a");
		}
		if (isSlotAvailable (inString + "b")) {
			slotList.Add (inString + "b");
		}
		if (isSlotAvailable (inString + "c")) {
			slotList.Add (inString + "c");
		}
		if (isSlotAvailable (inString + "d")) {
			slotList.Add (inString + "d");
		}
		if (isSlotAvailable (inString + "e")) {
			slotList.Add (inString + "e");
		}
		if (isSlotAvailable (inString + "f")) {
			slotList.Add (inString + "f");
		}
		if (isSlotAvailable (inString + "g")) {
			slotList.Add (inString + "g");
		}
		
		
		// Random.Range with int bounds excludes the upper bound, so rnd runs from 0 to Count-1;
		// e.g. with 3a and 3b ready the list is 3, 3a, 3b, and picking 3 then resolves to
		// whichever matching ad comes last.
		if (slotList.Count > 0) {
			// there is an available slot
			int rnd = Random.Range(0, slotList.Count);
			
			quickDebug ("getRandomSlot - returning index " + rnd + " of " + slotList.Count + " : " + slotList[rnd]);
			
			return slotList[rnd];
		} else {
			return string.Empty;
		}
	}
	
	public static IASAdvert advertFromID (string inString) {
		// Once 1800 seconds (30 minutes) have passed since the listing last arrived, the whole set
		// is refetched and this call returns null, so simpleAdvert hides the button until new ads
		// are ready.
		if (Time.time > lastUpdateTime + 1800) {
			reset();
			
			quickDebug ("IASConnect resetting");
			
			return null;
		}
		
		IASAdvert returnAdvert = null;
		
		// search through each advert
		foreach (IASAdvert ad in downloadedAdverts) {			
			// if advert name contains string
			if (ad.getSlotName().ToLower().IndexOf(inString.ToLower()) > -1) {
				// Later matches overwrite earlier ones, so the last matching ad in list order is
				// returned.
				returnAdvert = ad;
			}
		}
		
		if (returnAdvert != null) {
			return returnAdvert;
		} else {
			quickDebug ("IASConnect - Requested advert does not exist: " + inString);
			return null;
		}
		
	}
}
