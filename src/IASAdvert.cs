/*
 * Loads one ad slot's image. init copies the slot's id, image and link, and starts the download
 * only when the image URL contains "http"; without that the advert never reports finished. When
 * the download ends, finished turns true, and because convertOnDemand is true by default the
 * pixels are copied into a texture only on the first getTexture call. IASConnect moves the advert
 * to its ready list once it is finished and marks it added.
 */
using UnityEngine;
using System.Collections;

public class IASAdvert : MonoBehaviour {
	string slotName = "slot_unassigned";
	string imgurl = "img_unassigned";
	string linkurl = "link_unassigned";
	
	public WWW myLoader;
	
	IEnumerator DownloadStuff()
	{
		quickDebug ("Slot " + slotName + " Attempting to download url - " + imgurl);
		myLoader = new WWW (imgurl);  
		yield return myLoader;
		// With convertOnDemand false the copy happens here at once instead of on the first
		// getTexture.
		if (!convertOnDemand) {
			convert();
		}
		
		mIsReady = true;
	}
	
	private bool mIsReady = false;
	public static bool convertOnDemand = true;
	private bool isready ()
	{
		return mIsReady;
	}
	
	public void init (AdStruct inStruct) {
		parseStruct (inStruct);
		if (imgurl.IndexOf("http") > -1) {
			StartCoroutine ("DownloadStuff");
		}
	}
	
	public bool doneLoading () {
		if (myLoader != null) {
			return myLoader.progress >= 1;
		} else {
			return false;
		}
	}
	
	public void parseStruct (AdStruct inStruct) {
		slotName = inStruct.slotid;
		imgurl = inStruct.imgurl;
		linkurl = inStruct.adurl;
	}
	
	public bool finished () {
		return mIsReady;
	}
	
	public bool hasConverted = false;
	public bool added = false;
	public Texture2D tempTex;
	public void convert () {
		// hasConverted is set before the null check, so a load without a texture is tried only
		// once and getTexture keeps returning null for it.
		if (!hasConverted) {
			hasConverted = true;
			
			if (myLoader.texture != null) {
				// Copies into a new ARGB32 texture without mipmaps at the loaded size, then Apply
				// uploads the pixels.
				tempTex = new Texture2D(myLoader.texture.width, myLoader.texture.height, TextureFormat.ARGB32, false);
				myLoader.LoadImageIntoTexture (tempTex);
				tempTex.Apply();
			} else {
				Debug.Log ("IASAdvert - Loader texture is null : " + slotName);
			}
		}
	}
	
	public Texture getTexture () {
		if (!hasConverted) {
			convert ();
		}
		return tempTex;
	}
	
	public string getSlotName () {
		return slotName;
	}
	
	public string getLinkURL () {
		return linkurl;
	}
	
	
	private static void quickDebug (string inString) {
	}
}
