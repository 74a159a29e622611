/*
 * On-screen stick on this object's GUITexture. While a finger holds it, staticPosition is the
 * finger's offset from the centre as a fraction of the half size, -1 to 1 on each axis; with no
 * finger on it, it is zero.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {
	public static Vector2 staticPosition;
	
	private GUITexture gui;
	
	void Start () {
		gui = GetComponent<GUITexture>();
	}
	
	void Update () {
		staticPosition = Vector2.zero;
		
		foreach (Touch touch in Input.touches) {
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && gui.HitTest(touch.position)) {
				Rect rect = gui.GetScreenRect();
				staticPosition = new Vector2(
					Mathf.Clamp((touch.position.x - rect.center.x) / (rect.width * 0.5f), -1f, 1f),
					Mathf.Clamp((touch.position.y - rect.center.y) / (rect.height * 0.5f), -1f, 1f)
				);
			}
		}
	}
}
