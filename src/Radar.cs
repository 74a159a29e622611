/*
 * Draws one small blip on screen for each registered Explodable, placed around the radar's center
 * by where that target lies relative to the player. Start records the radar's pixel rectangle and
 * sets the clamp radius, and it sets the static self that registerTarget needs; targets registered
 * before then are ignored. targetList and texes are parallel lists: index i of each must refer to
 * the same target, so registerTarget and removeTarget always add or remove both together. Update
 * repositions every blip each frame while the player can ride.
 */
using UnityEngine;
using System.Collections.Generic;

public class Radar : MonoBehaviour {
	public static float boundaryScalar = 10f;
	public static List<Explodable> targetList = new List<Explodable>();
	public static List<GUITexture> texes = new List<GUITexture>();
	
	public static Vector2 staticPosition;
	private Rect defaultRect;
	private GUITexture gui;
	private Vector2 guiTouchOffset;
	private Vector2 guiCenter;
	private Vector2 guiBoundaryMin;
	private Vector2 guiBoundaryMax;
	
	public static Radar self;
	
	// Use this for initialization
	void Start () {
		self = this;
		// Get component references
		gui = GetComponent<GUITexture>();
		
		// Get default values
		staticPosition = new Vector2(0f, 0f);
		
		// The transform position is read as a fraction of the screen, so multiplying by
		// Screen.width and Screen.height gives pixels.
		defaultRect = new Rect(
			transform.position.x * Screen.width,
			transform.position.y * Screen.height, 
			gui.pixelInset.width, 
			gui.pixelInset.height
		);
		
		// Zeroing the position afterwards makes pixelInset an absolute pixel rectangle.
		transform.position = new Vector3(0, 0, transform.position.z);
		
		// Get offset positions
		guiTouchOffset = new Vector2(defaultRect.width * 0.5f, defaultRect.height * 0.5f);
		
		// Get boundary
		guiBoundaryMin = new Vector2(defaultRect.x - guiTouchOffset.x, defaultRect.y - guiTouchOffset.y);
		guiBoundaryMax = new Vector2(defaultRect.x + guiTouchOffset.x, defaultRect.y + guiTouchOffset.y);
		// Half the radar width becomes the blip radius; for example, a 100-pixel radar gives 50.
		boundaryScalar = defaultRect.width*0.5f;
	}
	
	void resetJoystick()
	{
		// Release the finger control and set the joystick back to the default position
		gui.pixelInset = defaultRect;
		transform.position = Vector2.zero;
	}
	
	void Update()	{
		gui.pixelInset = new Rect(defaultRect.x-boundaryScalar, defaultRect.y-boundaryScalar, gui.pixelInset.width, gui.pixelInset.height);
		
		if (Motorcycle_Controller.self != null && Motorcycle_Controller.isControllable && !BodyTrigger.finish && !Motorcycle_Controller.crash)	{
			Vector2 playerPos = new Vector2(Motorcycle_Controller.self.body.position.x, Motorcycle_Controller.self.body.position.z);
			for (int i = 0; i < texes.Count; i ++)	{
				Vector2 myPos = new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.z);
				Vector2 direction = myPos - playerPos;
				// One world unit maps to one pixel up to the radius, so a target 80 units away is
				// drawn 50 pixels out on a 100-pixel radar.
				if (direction.magnitude > boundaryScalar)
					direction = direction.normalized * boundaryScalar;
				
				float magnification = direction.magnitude;

				
				float ang = Mathf.Atan2(direction.y, direction.x);	// gets the angle in radians
				// Adding the player's yaw turns the blip angle so that it follows the player's
				// heading.
				ang += Motorcycle_Controller.self.transform.eulerAngles.y*Mathf.Deg2Rad;
				
				Vector2 c = new Vector2(Mathf.Cos(ang), Mathf.Sin(ang));
				c = c*magnification;
				c += new Vector2(defaultRect.x, defaultRect.y);
				
				texes[i].pixelInset = new Rect(c.x, c.y, 10, 10);
			}
		}
	}
	
	public static void registerTarget(Explodable inObj)	{
		if (self != null)	{
			GameObject newObj = new GameObject("holder " + targetList.Count);
			GUITexture guitex = newObj.AddComponent<GUITexture>();
			guitex.texture = self.gui.texture;
			guitex.pixelInset = new Rect(
				self.defaultRect.x,
				self.defaultRect.y,
				self.defaultRect.width,
				self.defaultRect.height
			);
			
			targetList.Add(inObj);
			texes.Add(guitex);
			
			// Each new blip gets a slightly larger z, so blips layer in the order they were
			// registered.
			newObj.transform.position = self.transform.position + new Vector3(0, 0, targetList.Count*0.1f);
			newObj.transform.localScale = self.transform.localScale;
			newObj.transform.rotation = self.transform.rotation;
		}
	}
	
	public static void removeTarget(Explodable inObj)	{
		int index = targetList.IndexOf(inObj);
		if (index > -1)	{
			Destroy(texes[index].gameObject);
			targetList.RemoveAt(index);
			texes.RemoveAt(index);
		}
	}
	
	public static void clearTargets()	{
		// Replaces both lists at once, so they stay the same length.
		targetList = new List<Explodable>();
		texes = new List<GUITexture>();
	}
	
}
