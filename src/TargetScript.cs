using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Marks the named objects in a level as targets and counts how many of them have been destroyed.
/// </summary>
public class TargetScript : MonoBehaviour {
	public static TargetScript self;
	public string[] targetList;
	public bool needsLanding;
	public List<Explodable> explodeList = new List<Explodable>();
	
	void Awake ()	{
		self = this;
	}
	
	public static void updateTargets()	{	// static function to update the radar grid objects 
		if (self != null)	{
			self.m_updateTargets();
		}
	}
		
	
	
	public void m_updateTargets () {
		// Names that do not match any object in the scene are skipped. Calling this again adds
		// duplicate entries to the list and registers the same targets on the radar again.
		foreach (string myTarg in targetList)	{
			GameObject tempRef = GameObject.Find(myTarg);
			if (tempRef != null)	{
				Explodable tempExp = tempRef.GetComponent<Explodable>();
				tempExp.setTargeted();	// turns it red
				
				explodeList.Add(tempExp);	// stores it into the list
				MeshRadar.registerTarget(tempExp.gameObject);	// to radar grid
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static int getNumTargets()	{
		if (self != null && self.explodeList != null)	{
			return self.explodeList.Count;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Counts only the marked targets, not every explodable object in the scene.
	/// </summary>
	public static int getNumDestroyedTargets()	{
		int toReturn = 0;
		if (self != null && self.explodeList != null)	{
			foreach (Explodable target in self.explodeList)
				if (target.exploded)
					toReturn ++;
		}
		
		return toReturn;
	}
}
