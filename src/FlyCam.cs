/*
 * Flies this object toward each transform in the static WaypointCam.waypoints array in turn,
 * gradually turning to face the current one while always moving forward, and wraps back to the
 * first after the last. It reads that array every frame, so WaypointCam must have filled it before
 * this Update runs.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {
	public float rotateSpeed = 1;
	public float moveSpeed = 10;
	public float magnitudeMax = 10;
	
	/// <summary>
	/// Index into WaypointCam.waypoints; it is reset to 0 once it passes the end.
	/// </summary>
	int currentWaypoint;
	
	void Update() {
		if ( WaypointCam.waypoints.Length > 0 ) {
			// Expressed in this object's local space, so its magnitude is the distance to the
			// waypoint.
			Vector3 Target = transform.InverseTransformPoint(WaypointCam.waypoints[currentWaypoint].position);
			Quaternion _lookRotation = Quaternion.LookRotation(WaypointCam.waypoints[currentWaypoint].position - transform.position);
			
			// Turns only a fraction of the remaining angle each frame; with rotateSpeed 1 at 60
			// fps that is about a sixtieth.
			transform.rotation = Quaternion.Slerp(transform.rotation,_lookRotation,Time.deltaTime * rotateSpeed );
			
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			// Moves along the current facing rather than straight at the waypoint, so the path
			// curves; moveSpeed 10 covers 10 units per second.
			transform.position += forward * moveSpeed * Time.deltaTime;
			
			if (Target.magnitude < magnitudeMax) {
				currentWaypoint++;
				
				if (currentWaypoint >= WaypointCam.waypoints.Length) {
					currentWaypoint = 0;
				}
			}
		}
	}
}
