/*
 * Shows an ad texture on a GUITexture and rescales it every frame so its pixel aspect holds on any
 * screen shape. The instance marked isMain registers as the static self, which hide, show and
 * IASConnect.simpleAdvert act on; other instances only scale themselves.
 */
using UnityEngine;

public class AdvertButton : MonoBehaviour {
	public GUITexture	adTexture;
	public static string adURL = string.Empty;
	
	
	void start () {
		if (isMain) {
			self = this;
		}
	}

	public bool isMain;
	public static AdvertButton self;
	
	/// <summary>
	/// Registration happens in Awake so self is set before other scripts' Start or Update can call
	/// hide, show or simpleAdvert.
	/// </summary>
	void Awake () {
		if (isMain) {
			self = this;
		}
	}
	
	public static void hide () {
		if (self != null) {
			self.gameObject.SetActive(false);
		}
	}
	
	public static void show () {
		if (self != null) {
			self.gameObject.SetActive(true);
		}
	}
	
	public void setTexture (Texture inTexture) {
		GUITexture myTexture = GetComponent<GUITexture>();
		if (myTexture != null) {
			myTexture.texture = inTexture;
		}
	}
	
	/// <summary>
	/// Lets a caller apply the new scale right after setTexture instead of waiting for the next
	/// frame.
	/// </summary>
	public void forceUpdate () {
		Update();
	}
	
	void Update () {
		GUITexture myTexture = GetComponent<GUITexture>();
		
		if (myTexture != null) {
			Texture theTex = myTexture.texture;
			
			if (theTex != null) {
				// Width is fixed at sz of the screen and height follows the texture's pixel ratio,
				// e.g. a 400x100 texture on an 800x600 screen gives sx 0.5 and sy 0.167, so a main
				// button scales to 0.35 by 0.117.
				float sx = (float)theTex.width / (float)Screen.width;
				float sy = (float)theTex.height / (float)Screen.height;
				
				float sz = 0.35f;
				
				if (!isMain) {
					sz = 0.25f;
				}
				
				// After level 20 is finished, the main button is shrunk to 0.3 and moved to the
				// upper middle of the screen.
				if (isMain && BodyTrigger.finish && Menu_LevelSelect.currentLevelID == 20) {
					sz = 0.3f;
					transform.localPosition = new Vector3(0.5f, 0.7f, 0);
				}
				
				myTexture.transform.localScale = new Vector3 (sz, sz * (sy / sx), 1f);
			}
		}
	}
}
