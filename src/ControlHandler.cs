/*
 * Turns touch, keyboard, gamepad axes and the on-screen joystick into static flags and amounts
 * that other code reads each frame. Update clears every flag and then rebuilds it from this
 * frame's input: touches on the d-pad (digital mode only) and on throttle and brake, arrow keys
 * and axes, and the joystick in analogue mode. The static show and hide helpers toggle the
 * GUITexture buttons, with showControls choosing either the joystick or the d-pad from
 * Persistent.analogue. All static helpers act through self, so they do nothing until Start has
 * run.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour 
{

	public GUITexture btnUp;
	public GUITexture btnDown;
	public GUITexture btnLeft;
	public GUITexture btnRight;
	public GUITexture btnThrottle;
	public GUITexture btnBrake;
	public GUITexture btnExit;
	public GUITexture btnRestart;
	
	/// <summary>
	/// Assigned in Start; every static helper checks it and returns silently while it is null.
	/// </summary>
	static public ControlHandler self = null;
	public GameObject joystick;
	
	public static bool upDown;
	public static bool downDown;
	public static bool leftDown;
	public static bool rightDown;
	public static bool throttleDown;
	public static bool brakeDown;
	
	/// <summary>
	/// 1.0 for any digital press; in analogue mode the joystick magnitude replaces it, e.g. x =
	/// -0.6 gives horzAmount 0.6.
	/// </summary>
	public static float vertAmount;
	public static float horzAmount;
	
	public static int frameCount;
	
	void Start()
	{
		self = this;
	}
	
	/// <summary>
	/// Unlike hideControls, this leaves the exit and restart buttons visible.
	/// </summary>
	public static void hideBottomControls()
	{
		if(self != null)
		{
			self.btnUp.gameObject.SetActive(false);
			self.btnDown.gameObject.SetActive(false);
			self.btnLeft.gameObject.SetActive(false);
			self.btnRight.gameObject.SetActive(false);
			self.btnThrottle.gameObject.SetActive(false);
			self.btnBrake.gameObject.SetActive(false);
			self.joystick.gameObject.SetActive(false);
		}
	}

	
	public static void hideControls()
	{
		if(self != null)
		{
			self.btnUp.gameObject.SetActive(false);
			self.btnDown.gameObject.SetActive(false);
			self.btnLeft.gameObject.SetActive(false);
			self.btnRight.gameObject.SetActive(false);
			self.btnThrottle.gameObject.SetActive(false);
			self.btnBrake.gameObject.SetActive(false);
			self.joystick.gameObject.SetActive(false);
			self.btnExit.gameObject.SetActive(false);
			self.btnRestart.gameObject.SetActive(false);
		}
	}
	
	public static void showControls()
	{
		if(self != null)
		{
			if(Persistent.analogue)
			{
				self.joystick.gameObject.SetActive(true);
			}
			else
			{
				self.btnUp.gameObject.SetActive(true);
				self.btnDown.gameObject.SetActive(true);
				self.btnLeft.gameObject.SetActive(true);
				self.btnRight.gameObject.SetActive(true);
			}
			
			self.btnThrottle.gameObject.SetActive(true);
			self.btnBrake.gameObject.SetActive(true);
			self.btnExit.gameObject.SetActive(true);
			self.btnRestart.gameObject.SetActive(true);
		}
	}
	
	void Update()
	{
		// frameCount starts at 0, so refresh runs on the first frame and then every 50th.
		if(frameCount % 50 == 0)
		{
			if(self != null)
			{
			self.refresh();
			}
		}
		
		// Cleared before reading so that a released input reads false on the very next frame.
		upDown = false;
		downDown = false;
		leftDown = false;
		rightDown = false;
		throttleDown = false;
		brakeDown = false;
		vertAmount = 0.0f;
		horzAmount = 0.0f;
		
		// Outside play, or with no bike, every flag and amount stays cleared.
		if(Menu_LevelSelect.playing && Motorcycle_Controller.self != null)
		{
			foreach (Touch touch in Input.touches) 
			{
				// In analogue mode the d-pad buttons are hidden, so their hit tests are skipped.
				if(!Persistent.analogue)
				{
					if(btnUp.HitTest(touch.position))
					{
						upDown = true;
					}
					
					if(btnDown.HitTest(touch.position))
					{
						downDown = true;
					}
					
					if(btnLeft.HitTest(touch.position))
					{
						leftDown = true;
					}
					
					if(btnRight.HitTest(touch.position))
					{
						rightDown = true;
					}
				}
				
				if(btnThrottle.HitTest(touch.position))
				{
					throttleDown = true;
				}
				
				if(btnBrake.HitTest(touch.position))
				{
					brakeDown = true;
				}
			}
			
			// GetKeyDown is true only on the press frame; a held key is still caught through the
			// raw axis.
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetAxisRaw("Vertical") > 0)
			{
				upDown = true;
			}
			
			if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetAxisRaw("Vertical") < 0)
			{
				downDown = true;
			}
			
			if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetAxisRaw("Horizontal") < 0)
			{
				leftDown = true;
			}
			
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetAxisRaw("Horizontal") > 0)
			{
				rightDown = true;
			}
			
			if(Input.GetButton("Jump"))
			{
				throttleDown = true;
			}
			
			if(Input.GetButton("Fire2"))
			{
				brakeDown = true;
			}
			
			
			if(upDown || downDown)
			{
				vertAmount = 1.0f;
			}
			
			if(leftDown || rightDown)
			{
				horzAmount = 1.0f;
			}
			
			if(Persistent.analogue)
			{
				// Dead zone: stick values within ±0.3 on an axis neither set flags nor amounts.
				float thresh = 0.3f;
				if(Joystick.staticPosition.x < -thresh)
				{
					leftDown = true;
				}
				if(Joystick.staticPosition.x > thresh)
				{
					rightDown = true;
				}
				if(Joystick.staticPosition.y < -thresh)
				{
					downDown = true;
				}
				if(Joystick.staticPosition.y > thresh)
				{
					upDown = true;
				}
				
				// Overwrites the 1.0 set above, so when a key and the stick act together the
				// stick's magnitude wins; inside the dead zone the 1.0 stays.
				if(Joystick.staticPosition.x < -thresh)
				{
					horzAmount = Mathf.Abs(Joystick.staticPosition.x);
				}
				if(Joystick.staticPosition.x > thresh)
				{
					horzAmount = Mathf.Abs(Joystick.staticPosition.x);
				}
				if(Joystick.staticPosition.y < -thresh)
				{
					vertAmount = Mathf.Abs(Joystick.staticPosition.y);
				}
				if(Joystick.staticPosition.y > thresh)
				{
					vertAmount = Mathf.Abs(Joystick.staticPosition.y);
				}
			}
		}
		
		// Static, so the 50-frame refresh cadence is shared by all instances.
		frameCount++;
	}
	
	public static void clearMe()
	{
		if(self != null)
		{
			hideControls();
		}
	}
	
	public void refresh()
	{
	}
}
