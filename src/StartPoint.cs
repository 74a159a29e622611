/*
 * Marks where the aircraft starts in a level; Motorcycle_Controller copies its pose.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour {
	public static StartPoint self;
	
	void Awake () {
		self = this;
	}
}
