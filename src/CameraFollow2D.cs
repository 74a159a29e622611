/*
 * Follows the rider with a camera that eases toward a marker object while always looking at the
 * target, and lives on across scene loads as a single instance. Awake records the starting pose
 * and seeds the smoothed position with it; setCamPos later snaps back to that pose and reseeds the
 * smoothing. The smoothing state is static and shared through self.
 */
using UnityEngine;

/**
 * 2D (3D but motion along X/Z) camera system that's designed to follow a target
 */
public class CameraFollow2D : MonoBehaviour {
	
	public Transform target;
	public GameObject camTargPos;
	private Transform cam;
	public static CameraFollow2D self;

	public static Vector3 startPos;
	public static Vector3 startAngle;
	
	static float targX = 0;
	static float targY = 0;
	static float targZ = 0;
	static float followX = 0;
	static float followY = 0;
	static float followZ = 0;

	static bool created = false;
		
	private void Awake () {
		// Awake runs on duplicates too, before their Start destroys them, so startPos and
		// startAngle end up holding the pose of the most recently loaded copy.
		startPos = transform.position;
		startAngle = transform.localEulerAngles;
	
		targX = startPos.x;
		targY = startPos.y;
		targZ = startPos.z;
		followX = targX;
		followY = targY;
		followZ = targZ;
	}
	
	// Use this for initialization
	void Start () {
		// The first instance persists across scenes; any later copy destroys itself.
		if (!created) {
			created = true;

			DontDestroyOnLoad(gameObject);
			
			self = this;
			cam = transform;
		} else {
			Destroy(gameObject);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		if (target != null && camTargPos != null && Menu_LevelSelect.playing) {
			// Each frame closes tFactor of the gap to the marker; at 60 fps that is 0.06, about 6
			// percent per frame, and with a deltaTime above about 0.28 s the factor passes 1 and
			// the camera overshoots.
			float tFactor = Time.deltaTime * 3.6f;
			
			targX = camTargPos.transform.position.x;
			targY = camTargPos.transform.position.y;
			targZ = camTargPos.transform.position.z;
			followX += (targX - followX) * tFactor;
			followY += (targY - followY) * tFactor;
			followZ += (targZ - followZ) * tFactor;
			
			// The smoothed height never drops below -7, so the camera stops following the rider
			// down past that level.
			if (followY < -7) {
				followY = -7;
			}
			
			if (targY < -7) {
				targY = -7;
			}
			
			// Position is written unless a Persistent instance exists with lockCamera set; the
			// camera keeps aiming at the target either way.
			if (Persistent.self != null && !Persistent.lockCamera || Persistent.self == null){
				cam.position = new Vector3(followX, followY, followZ);
			}
		
			cam.transform.LookAt(target);
		}
	}
	
	public static void setCamPos () {
		if (self != null) {
			self.gameObject.transform.position = startPos;
			self.gameObject.transform.localEulerAngles = startAngle;
	
			targX = startPos.x;
			targY = startPos.y;
			targZ = startPos.z;
			// Setting the follow values to the start values removes the smoothing lag, so the
			// camera does not glide back from where it was.
			followX = targX;
			followY = targY;
			followZ = targZ;
		}
	}
}
