/*
 * Makes instances of the small prefabs that the level scripts place at run time: radar dots, ground
 * fires and target indicators. init forgets the loaded prefabs; make loads one once by name from
 * Resources and returns a new instance of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager {
	static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	
	public static void init () {
		prefabs = new Dictionary<string, GameObject>();
	}
	
	public static GameObject make (string name) {
		if (!prefabs.ContainsKey(name)) {
			prefabs[name] = (GameObject)Resources.Load(name, typeof(GameObject));
		}
		return (GameObject)Object.Instantiate(prefabs[name]);
	}
}
