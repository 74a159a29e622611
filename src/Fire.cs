/*
 * Each fire adds itself on Start to the radar, where it is drawn red, and to fireList. clearList
 * destroys every live fire's GameObject and starts a fresh list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fire : MonoBehaviour {
	public static List<Fire> fireList = new List<Fire>();
	
	// Use this for initialization
	void Start () {
		MeshRadar.registerTarget(gameObject);
		fireList.Add(this);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static void clearList() {
		for(int i = fireList.Count - 1; i >= 0; i--) {
			if(fireList[i] != null) {
				GameObject.Destroy(fireList[i].gameObject);
			}
		}
		
		fireList = new List<Fire>();
	}
}
