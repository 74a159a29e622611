/*
 * Adds spinX, spinY and spinZ degrees to the local Euler angles every frame, so the rotation rate
 * depends on the frame rate.
 */
using UnityEngine;

public class Mover_Spin : MonoBehaviour {
	public float spinX = 0f;
	public float spinY = 0f;
	public float spinZ = 0f;
	
	
	void Start () {
	}
	
	void Update () {
		transform.localEulerAngles += new Vector3(spinX, spinY, spinZ);
	}
}
