/*
 * Shows a battery level from 0 to 4 by enabling exactly one of five indicator objects, along with
 * a flashing arrow and the bomb count text. The level is static and set through setValue;
 * updateValues applies it to the single registered instance, and Update reapplies it whenever the
 * value has changed since the last frame. A level of -1 turns every indicator off.
 */
using UnityEngine;

public class BatteryIndicator : MonoBehaviour {
	public static BatteryIndicator self;

	public GameObject indicator_0;
	public GameObject indicator_1;
	public GameObject indicator_2;
	public GameObject indicator_3;
	public GameObject indicator_4;

	public GameObject arrow;

	private static int batteryValue = -1;
	private static int lastBatteryValue = 0;
	
	public static int arrowCounter = -1;

	void Awake () {
		self = this;
	}
	
	void Start () {
		self = this;
	}
	
	public GUIText textBit1;
	public GUIText textBit2;

	int frameCount = 0;
	void Update () {
		if (arrowCounter > -1) {
			arrowCounter --;
			
			// flashArrow sets the counter to 300, so the arrow toggles at 280, 260 and on down to
			// 0, fifteen toggles over about 300 frames, and is forced off when the counter reaches
			// -1.
			if (arrowCounter % 20 == 0) {
				arrow.SetActive (!arrow.activeSelf);
			}
			
			if (arrowCounter == -1) {
				arrow.SetActive(false);
			}
		}
		
		if (batteryValue != lastBatteryValue) {
			updateValues();
		}
		// Written after the comparison so the next frame compares against this frame's value.
		lastBatteryValue = batteryValue;
		
		frameCount ++;
	}

	public static void setValue (int inValue) {
		batteryValue = inValue;
		updateValues ();
		lastBatteryValue = batteryValue;
	}
	
	public static void flashArrow () {
		arrowCounter = 300;
		self.arrow.SetActive (true);
	}

	public static void updateValues () {
		if (self != null) {
			self.indicator_0.SetActive (batteryValue == 0);
			self.indicator_1.SetActive (batteryValue == 1);
			self.indicator_2.SetActive (batteryValue == 2);
			self.indicator_3.SetActive (batteryValue == 3);
			self.indicator_4.SetActive (batteryValue == 4);
		}
		
		// The toast fires only on a step from 3 to 4, and depends on lastBatteryValue still
		// holding the previous level when setValue calls in.
		if (lastBatteryValue == 3 && batteryValue == 4) {
			// show missile message
			if (Motorcycle_Controller.numMissiles > 0) {
				Persistent.Toast("Bombs Ready!");
			} else {
				Persistent.Toast("Bombs Empty!");
			}
			
		}
		
		// The bomb count is refreshed only while a bike exists, has not crashed and the level is
		// not finished; otherwise the text keeps its last value.
		if (Motorcycle_Controller.self && !Motorcycle_Controller.crash && !BodyTrigger.finish) {
				self.textBit1.text = "x" + Motorcycle_Controller.numMissiles;
				self.textBit2.text = "x" + Motorcycle_Controller.numMissiles;
			
			self.textBit1.gameObject.SetActive(true);
			self.textBit2.gameObject.SetActive(true);
		}
	}

	public static void hideAll () {
		self.arrow.SetActive(false);
		
		arrowCounter = -1;
		// A level of -1 matches none of the five indicators, so updateValues switches them all
		// off.
		batteryValue = -1;
		updateValues ();
		
		self.textBit1.text = string.Empty;
		self.textBit2.text = string.Empty;
		self.textBit1.gameObject.SetActive(false);
		self.textBit2.gameObject.SetActive(false);
	}
}
