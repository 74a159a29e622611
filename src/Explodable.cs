/*
 * Keeps a static registry of every destructible in the scene. Each instance adds itself in Start.
 * findClosest picks a missile's target from that registry, explosionAt explodes everything within
 * the blast radius and toasts how many targets fell, and explode sets one object burning with a
 * ground-fire effect, removes its radar dot, stops its movers and hands its rigidbody to physics.
 * restoreObjects resets the whole registry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Explodable : MonoBehaviour {
	/// <summary>
	/// Destroyed entries compare equal to null through Unity's overloaded equality, which is how
	/// removeInvalids finds them.
	/// </summary>
	public static List<Explodable> list = new List<Explodable>();
	
	/// <summary>
	/// The targeting radius, in units.
	/// </summary>
	public static float targetingDist = 100;
	
	public bool exploded;
	public bool targeted_by_missile;
	public GameObject targetIndicator;
	public GameObject fireIndicator;
	public bool isTarget = true;
	
	public static void removeInvalids() {
		// Walks backwards so RemoveAt never shifts an unvisited element into the current slot.
		for(int i = list.Count - 1; i >= 0; i--) {
			if(list[i] == null) {
				list.RemoveAt(i);
			}
		}
	}
	
	public static void registerObject(Explodable inObj) {
		if (!list.Contains(inObj)) {
			list.Add(inObj);
		} else {
			print ("attempt to re-add object");
		}
	}
	
	/// <summary>
	/// Clears every flag, including isTarget, so nothing is a candidate again until setTargeted is
	/// called on it.
	/// </summary>
	public static void restoreObjects() {
		removeInvalids();
		
		foreach(Explodable obj in list) {
			if(obj.renderer != null) {
				obj.renderer.enabled = true;
			}
			
			if(obj.collider != null) {
				obj.collider.enabled = true;
			}
			
			obj.exploded = false;
			obj.targeted_by_missile = false;
			obj.isTarget = false;
			
			if(obj.targetIndicator) {
				Destroy(obj.targetIndicator);
			}
			
			if(obj.fireIndicator) {
				Destroy(obj.fireIndicator);
			}
		}
	}
	
	/// <summary>
	/// Two passes. The first keeps objects within 30 degrees of inObj's downward axis that are
	/// unexploded, unclaimed and within range. For objects with a Mover_Forwards, the range uses
	/// the full 3D distance. The second pass picks the nearest by horizontal distance among those
	/// still marked isTarget and lying lower than inObj. It returns null when nothing qualifies.
	/// </summary>
	public static Explodable findClosest(GameObject inObj) {
		removeInvalids();
		
		float minDist = 0;
		
		//targeting cone use
		List<Explodable> newList = new List<Explodable>();
		foreach (Explodable a in list) {
			//targeting cone
			float angle = Vector3.Angle(inObj.transform.up * -1, a.transform.position - inObj.transform.position);
			float flatDist = (new Vector3(inObj.transform.position.x - a.transform.position.x, 0, inObj.transform.position.z - a.transform.position.z)).magnitude;
			
			if(a.GetComponent<Mover_Forwards>()) {
				flatDist = (inObj.transform.position - a.transform.position).magnitude;
			}
			
			if(angle < 30 && !a.exploded && !a.targeted_by_missile && flatDist < targetingDist) {
				newList.Add(a);
			}
		}
		
		//if there are not enough explodables within the targeting cone, put all the explodables into the list again
		if(newList.Count == 0) {
			// Uses the shared registry itself rather than a copy; the loop below only reads it.
			newList = list;
		}
		
		Explodable returnValue = null;
		foreach(Explodable e in newList) { //always use newList here, as it contains the list.
			float dis = (new Vector3(inObj.transform.position.x - e.transform.position.x, 0, inObj.transform.position.z - e.transform.position.z)).magnitude;
			
			if(!e.exploded && !e.targeted_by_missile && e.isTarget) {
				// A minDist of 0 means nothing has been chosen yet.
				if(dis < minDist || minDist == 0) {
					// Example: with inObj at y 50, a target at y 10 and 40 units away horizontally
					// qualifies, but one at y 60 is skipped.
					if(e.transform.position.y < inObj.transform.position.y && dis < targetingDist) {
						minDist = dis;
						returnValue = e;
					}
				}
			}
		}
		
		return returnValue;
	}
	
	//calls explode for each object in radius.
	public static void explosionAt(Vector3 inPoint) {
		int count = 0;
		foreach(Explodable e in list) {
			float dist = (inPoint - e.transform.position).magnitude;
			// Every object inside the radius that has not already exploded explodes, but only those
			// with isTarget set are counted.
			if(dist < Missile.explosionRadius && !e.exploded) {
				if(e.isTarget)
					count++;
				e.explode();
			}
		}
		
		if(count == 0) {
			Persistent.Toast("0 valid targets!");
		} else if(count == 1) {
			Persistent.Toast(count + " target destroyed!");
		} else {
			Persistent.Toast(count + " targets destroyed!");
		}
	}
	
	//explosion logic goes here
	public void explode() {
		exploded = true;

		// Parented to this object so the fire stays on it if it moves or falls.
		fireIndicator = PoolManager.make("groundfire");
		fireIndicator.transform.position = transform.position;
		fireIndicator.transform.parent = transform;
		
		if(targetIndicator != null) {
			GameObject.Destroy(targetIndicator.gameObject);
		}
		
		MeshRadar.removeTarget(gameObject);
		
		//remove the movement scripts from the destructible
		Mover_Forwards mover = GetComponent<Mover_Forwards>();
		Mover_Spin spinner = GetComponent<Mover_Spin>();
		
		if(mover != null) Destroy(mover);
		if(spinner != null) Destroy(spinner);
		
		if(rigidbody != null) {
			// Making the rigidbody non-kinematic hands the object to physics now that its movers
			// are gone.
			rigidbody.isKinematic = false;
		}
	}
	
	/// <summary>
	/// Makes this object eligible for findClosest's second pass and hangs an indicator 5 units
	/// above it.
	/// </summary>
	public void setTargeted() {
		isTarget = true;
		targetIndicator = PoolManager.make("targetindicator");
		targetIndicator.transform.position = transform.position + new Vector3(0, 5, 0);
		targetIndicator.transform.parent = transform;
	}
	
	// Use this for initialization
	void Start() {
		registerObject(this);
		
		exploded = false;
		targeted_by_missile = false;
		// Starts out not a target until setTargeted is called.
		isTarget = false;
	}
	
	// Update is called once per frame
	void Update() {
		
	}
}
