/*
 * Puts one end-of-game banner downloaded by GameManager on this object's AdvertButton and opens
 * its link on click. Because GameManager fetches the images asynchronously, Update keeps retrying
 * LoadTexture; myStar is shown only while a texture for bannerID exists.
 */
using UnityEngine;

public class PreBanner : MonoBehaviour {

	public int bannerID = 1;

	void Start () {
		GameManager.instantiate ();
		LoadTexture ();
	}

	bool textureSet = false;
	void Update () {
		if (!textureSet) {
			LoadTexture();
		}
	}
	
	public GameObject myStar;

	void LoadTexture () {
		if (GameManager.Instance != null) {
			if (GameManager.Instance.GetPreBannerTexture(bannerID) != null) {
				AdvertButton myAd = GetComponent<AdvertButton>();
		 		if (myAd) {
					myAd.setTexture(GameManager.Instance.GetPreBannerTexture(bannerID));
				}
				myStar.SetActive (true);
			} else {
				myStar.SetActive (false);
			}
		}
	}
	
	public void OnClick() {
		string preCloseURL = GameManager.Instance.GetPreAdURL(bannerID);
		// An empty link means the slot never arrived, so the click does nothing.
		if (preCloseURL != string.Empty) {
			Application.OpenURL(preCloseURL);
		}
	}
}
