using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Homing missile that steers toward the explodable object closest to the rider when it starts, and
/// destroys itself and its target on contact, on hitting anything, or on falling below the level.
/// </summary>
public class Missile : MonoBehaviour {
	public static int missiles_exploded = 0;	// number of missiles in the scene that have exploded

	public static List<Missile> missileList = new List<Missile>();	// List of missiles in the scene
	public Explodable target;	// target that this missile is tracking
	public bool exploded;
	
	public static float triggerRadius = 4f;	// once this close, explodes
	public static float explosionRadius = 10f;	// everything inside this radius explodes
	// for creating a sound when the missile explodes
	private AudioSource boomSC;
	public AudioClip boomClip;
	
	// Use this for initialization
	void Start () {
		exploded = false;
		// The target is chosen once here and never re-picked, so a missile whose target is gone
		// just flies on with gravity off.
		target = Explodable.findClosest(Motorcycle_Controller.self.gameObject);	// sets the target to the closest explodable object
		if (target == null)	{ 
			rigidbody.useGravity = true;
		}	// for some reason didn't find anything, do gravity
		MeshRadar.registerTarget(gameObject);
		
		missileList.Add(this);	// add this object to the list of missiles created
	}
	
	public static void clearList()	{
		// Walks backwards and skips entries that are already destroyed, then replaces the list
		// rather than clearing it.
		for (int i = missileList.Count-1; i >= 0; i--)	{
			if (missileList[i] != null)	{
				Destroy(missileList[i].gameObject);
			}
		}
		missileList = new List<Missile>();
	}
	
	
	void FixedUpdate()	{
		if (goodToGo())	{
			// slowly get to the target, but it is hard to get there
			if (target != null)	{
				// need to add force to make it move forward still
				Rigidbody rb = rigidbody;
				// Damping both spins and speed every step keeps the forward push from building
				// into runaway velocity; at 0.95 per step the speed settles where the push is
				// balanced.
				rb.angularVelocity = rb.angularVelocity * 0.8f;	// need to turn down the angular velocity
				rb.velocity = rb.velocity*.95f;	// need to turn down the speed in general over time as well
				Vector3 tempForce = rigidbody.transform.forward*Time.fixedDeltaTime*500f;
				rigidbody.AddForce(tempForce);
				
				Vector3 targetPos = target.transform.position;
				Quaternion toRot = Quaternion.LookRotation(targetPos-transform.position, Vector3.up);
				// Turns 4 × fixedDeltaTime of the way toward the target each step, e.g. 0.08 per
				// step at a 0.02 s step, so it curves in rather than snapping.
				transform.rotation = Quaternion.Slerp(transform.rotation, toRot, Time.fixedDeltaTime*4f);
				
				float dist = (transform.position-targetPos).magnitude;
				
				if (dist < triggerRadius)	{
					explode();
				}
			}
			
			// if missile falls off level, it will explode
			if (transform.position.y < -0.5f && !exploded) {
				explode();
			}
		}
	}
	
	
	/// <summary>
	/// Missiles freeze while the rider has crashed, the level is finished, no level has been
	/// chosen, or after this missile has already gone off.
	/// </summary>
	bool goodToGo()	{
		return 
			!Motorcycle_Controller.crash &&
			!BodyTrigger.finish &&
			!exploded &&
			Menu_LevelSelect.has_selected_one_level;
	}
	
	void OnCollisionEnter(Collision c)	{
		if (goodToGo())	{
			// explode when they collide with something
			explode();
		}
	}
	
	public void explode()	{
		// Set first so that a collision arriving during teardown is stopped by goodToGo and does
		// not explode twice.
		exploded = true;
			Explodable.explosionAt(transform.position);
			
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			
			if (target != null && !target.exploded)	{
				target.explode();
			}
			
			missiles_exploded ++;
			MeshRadar.removeTarget(gameObject);
			BodyTrigger.cancelWhistle();
			
			// setup the audioClip
			GameObject gojo = new GameObject("boomsound");					// some temp object
			gojo.transform.position = transform.position;	// place it where the missile is
			boomSC = gojo.gameObject.AddComponent<AudioSource>();
			boomSC.playOnAwake = false;
			boomSC.rolloffMode = AudioRolloffMode.Linear;
			boomSC.clip = boomClip;
			boomSC.Play();
			Destroy(gojo, 3f);
			
			Destroy(gameObject);	// destroy self
	}
	
	/// <summary>
	/// Returns roll in the range -180 to 180, e.g. 350 comes back as -10.
	/// </summary>
	public float getRollDegrees()	{
		float zEuler = rigidbody.transform.localEulerAngles.z;
		while (zEuler < 0f) zEuler += 360f;
		while (zEuler > 360f) zEuler -= 360f;
		
		if (zEuler > 180f)	zEuler -= 360f;
		
		return zEuler;
	}
}
