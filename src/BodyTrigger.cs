/*
 * Sits on the trigger box of the aircraft body. It reports rings, no-fly zones and the landing area
 * to the level scripts, and crashes the aircraft when the box enters any solid collider. The static
 * state belongs to the current aircraft: each new one becomes currentTrigger and clears finish.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {
	public static bool finish = false;
	public static bool inLandingArea = false;
	public static BodyTrigger currentTrigger;
	
	public AudioSource whistle;
	
	void Awake () {
		currentTrigger = this;
		finish = false;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.GetComponent<LoopScript>() != null) {
			other.GetComponent<LoopScript>().planeContact();
		} else if (other.tag == "NoFly") {
			Motorcycle_Controller.self.inNoFlyZone();
		} else if (other.tag == "Landing") {
			inLandingArea = true;
		} else if (!other.isTrigger && Motorcycle_Controller.self.isGoodToGo()) {
			Persistent.crash_reason = Persistent.CRASH_REASON_CRASH;
			doCrash();
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.tag == "NoFly") {
			Motorcycle_Controller.self.outNoFlyZone();
		} else if (other.tag == "Landing") {
			inLandingArea = false;
		}
	}
	
	/// <summary>
	/// The falling-bomb whistle, from a dropped bomb until it explodes.
	/// </summary>
	public void playWhistle () {
		if (whistle != null) {
			whistle.Play();
		}
	}
	
	public static void cancelWhistle () {
		if (currentTrigger != null && currentTrigger.whistle != null) {
			currentTrigger.whistle.Stop();
		}
	}
	
	public void doCrash () {
		Motorcycle_Controller.crash = true;
		Menu_LevelSelect.LevelCrash();
	}
}
