/*
 * Moves the object along its own forward axis by forwardSpeed units every frame, so its speed
 * depends on the frame rate.
 */
using UnityEngine;

public class Mover_Forwards : MonoBehaviour {
	public float forwardSpeed = 0.01f;
	
	void Start () {
	
	}
	
	void Update () {
		transform.position += transform.forward * forwardSpeed;
	}
}
