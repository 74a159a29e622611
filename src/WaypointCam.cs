/*
 * Gathers this object's transform and those of all its children into a static array that FlyCam
 * follows, and draws each one as a pair of spheres in the editor.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
	public static Transform[] waypoints; 
	public Color WaypointsColor = new Color(1f,0f,0f,1f);
	
	public bool draw = true;
	
	void Awake(){
		// GetComponentsInChildren includes this object's own transform, so element 0 is the parent
		// itself.
		waypoints = gameObject.GetComponentsInChildren<Transform>();
	}
	
	void OnDrawGizmos() {
		if(draw) {
			// Refilled here so the gizmos reflect children added in the editor without play mode.
			waypoints = gameObject.GetComponentsInChildren<Transform>();
			foreach (Transform waypoint in waypoints) { 
				Gizmos.color = WaypointsColor;
				Gizmos.DrawSphere(waypoint.position, 1);
				
				Gizmos.color = WaypointsColor;
				Gizmos.DrawWireSphere(waypoint.position, 6);
			} 
		}
	}
}
