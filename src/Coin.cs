/*
 * Bobs the object around its starting local position and spins it about its vertical axis at 120
 * degrees per second.
 */
using UnityEngine;

public class Coin : MonoBehaviour 
{
	Transform myChild;
	Vector3 startPos;
	
	float tVal;
	float bVal;

	// Use this for initialization
	void Awake () 
	{
		startPos = transform.localPosition;
		myChild = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		tVal += Time.deltaTime;
		// Height swings by ±0.05 units with a period of about 2.1 seconds (2π/3).
		bVal = Mathf.Sin(tVal * 3.0f) * 0.05f;
		
		myChild.localPosition = startPos + new Vector3(0, bVal, 0);
		myChild.localEulerAngles = new Vector3(-90.0f, tVal * 120, 0);
	}
}
