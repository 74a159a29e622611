/*
 * The in-level message text and its shadow, subFont. setText writes both; clearMe empties them.
 */
using UnityEngine;

public class iPhoneTextCS : MonoBehaviour {
	public static iPhoneTextCS self;
	
	public GUIText subFont;
	
	void Awake () {
		self = this;
	}
	
	public static void setText (string inString) {
		if (self != null) {
			self.GetComponent<GUIText>().text = inString;
			self.subFont.text = inString;
		}
	}
	
	public static void clearMe () {
		setText(string.Empty);
	}
}
