/*
 * Draws a rotating radar around the rider. The parallel lists targetList and texes pair each
 * tracked object with a dot at the same index. Update turns the radar with the rider's heading and
 * places every dot at its target's scaled horizontal offset, clamped to the edge. It does nothing
 * while the rider cannot be controlled, has finished or has crashed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshRadar : MonoBehaviour {
	/// <summary>
	/// Must stay index-aligned with texes, so every add or remove has to change both lists.
	/// </summary>
	public static List<GameObject> targetList = new List<GameObject>();
	
	public Material mat_yellow;
	public Material mat_green;
	public Material mat_white;
	public Material mat_red;
	
	public static Vector2 staticPosition;

	private Rect defaultRect;
	
	public static MeshRadar self;
	
	public static float boundaryScalar = 0.48f;
	public static float dotScale = 0.05f;
	
	public static List<GameObject> texes = new List<GameObject>();
	
	public static int frameCount = 0;
	
	// Use this for initialization
	void Start() {
		self = this;
	}
	
	void Update() {
		if(Motorcycle_Controller.self != null && Motorcycle_Controller.isControllable && !BodyTrigger.finish && !Motorcycle_Controller.crash) {
			
			// Rolling the radar by the body's yaw keeps the rider's heading fixed on screen.
			transform.localEulerAngles = new Vector3(0, 0, Motorcycle_Controller.self.body.transform.eulerAngles.y);
			
			for(int i = 0; i < targetList.Count; i++) {
				if(targetList[i] != null) {
					//get target vector
					Vector2 startVec = new Vector2(Motorcycle_Controller.self.body.position.x, Motorcycle_Controller.self.body.position.z);
					Vector2 endVec = new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.z);
					
					// Divides by 40 to turn world units into radar units. A target 10 units away
					// lands at 0.25. One 20 units away gives 0.5, which is clamped to 0.48 and
					// drawn at 80% size.
					Vector2 outVec = (endVec - startVec) / 40;
					
					if(outVec.magnitude > boundaryScalar) {
						outVec = outVec.normalized * boundaryScalar;
						//smaller
						texes[i].transform.localScale = new Vector3(1, 1, 2) * dotScale * 0.8f;
					} else {
						texes[i].transform.localScale = new Vector3(1, 1, 2) * dotScale;
					}
					
					texes[i].transform.localPosition = new Vector3(outVec.x, outVec.y, -0.06f);
				}
			}
		}
		frameCount++;
	}
	
	public static void registerTarget(GameObject inObj) {
		// Registrations made before Start sets self are dropped and never tracked.
		if(self != null) {
			GameObject newTex = PoolManager.make("radarsphere");
			newTex.transform.parent = self.transform;
			
			targetList.Add(inObj);
			texes.Add(newTex);
			
			newTex.transform.localPosition = new Vector3(0, 0, -0.04f);
			newTex.transform.localScale = new Vector3(1, 1, 1) * dotScale;
			newTex.transform.localEulerAngles = new Vector3(0, 0, 0);
			
			// Later checks overwrite earlier ones, so Fire outranks Missile, which outranks
			// Explodable.
			if(inObj.GetComponent<Explodable>()) {
				newTex.renderer.material = self.mat_yellow;
			}
			
			if(inObj.GetComponent<Missile>()) {
				newTex.renderer.material = self.mat_white;
			}
			
			if(inObj.GetComponent<Fire>()) {
				newTex.renderer.material = self.mat_red;
			}
		}
	}
	
	public static void removeTarget(GameObject inObj) {
		// IndexOf finds only the first match, so an object registered twice leaves its second dot
		// behind.
		int index = targetList.IndexOf(inObj);
		
		if(index > -1) {
			GameObject tex = texes[index];
			if(tex != null) {
				GameObject.Destroy(tex);
			}
			
			targetList.RemoveAt(index);
			texes.RemoveAt(index);
		}
	}
	
	public static void clearTargets() {
		frameCount = 0;
		
		// Walks backwards because removeTarget shrinks both lists; the fresh lists afterwards make
		// sure both end up empty.
		for(int i = targetList.Count - 1; i >= 0; i--) {
			removeTarget(targetList[i]);
		}
		
		targetList = new List<GameObject>();
		texes = new List<GameObject>();
	}
}
