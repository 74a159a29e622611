/*
 * Flies a player-controlled aircraft built from a body rigidbody and two wheel rigidbodies, driven
 * by ControlHandler input. Start moves the rig to the start point, resets the static round state
 * and freezes the body. FixedUpdate unfreezes it once Update has counted more than 40 frames. Each
 * physics step, doRotations applies damping, thrust, steering, auto-levelling and speed-based
 * lift, and animates the control surfaces and propellers. FixedUpdate then checks ground contact,
 * the no-fly countdown, target progress, landing and hard-landing crashes, while Update handles
 * missile launches, Escape, restart after a crash and engine sound. Much of the state is static,
 * so other classes reach it directly or through self.
 */
using UnityEngine;

public class Motorcycle_Controller : MonoBehaviour {

	public GameObject projector;
	public Material groundMaterial;
	public Material flightMaterial;
	
	public GameObject propellor1;
	public GameObject propellor2;
	public GameObject propellor3;
	public GameObject propellor4;
	
	public Rigidbody body;
	public Rigidbody frontWheel;
	public Rigidbody rearWheel;
	

	[HideInInspector]
	public bool locked = true;
	static private bool useDirt = false;
	
	public GameObject camTargPos;
	public GameObject camTargPosUP;
	
	private RaycastHit hit;
	AudioSource audioSource;
	float pitch;
	
	/// <summary>
	/// Assigned at the end of Start, so it stays null when Start removes the rig early; pause and
	/// unpause then skip the audio part.
	/// </summary>
	public static Motorcycle_Controller self;
		
	public GameObject trail1;
	public GameObject trail2;
	
	public GameObject aileronL;
	public GameObject aileronR;
	public GameObject elevators;
	public GameObject elevators2;
	public GameObject rudder;
		
	/// <summary>
	/// Control-surface angles in degrees: doRotations resets the targets each step, sets them from
	/// input, and moves each actual value one tenth of the way toward its target before applying it
	/// as a local Euler angle.
	/// </summary>
	public float aileronLtarg;
	public float aileronRtarg;
	public float elevatorsTarg;
	public float rudderTarg;

	public float aileronLactual;
	public float aileronRactual;
	public float elevatorsActual;
	public float rudderActual;
			
	public static float bikePos = 0f;
	
	public static void started(){
		
	}
	
	static bool flappy = false;
		
	/// <summary>
	/// No-fly countdown, where -1 means inactive. FixedUpdate lowers it once every 100 physics
	/// steps, so a start of 10 shows 11 warnings (10 down to 0) before it reaches -1 and forces a
	/// crash.
	/// </summary>
	int noFlyTimer = -1;
	/// <summary>
	/// maxSpeed caps the forward speed used for lift, and forwardForce scales thrust. A touchdown
	/// whose previous-step local vertical speed is below maxFallingSpeed counts as a crash.
	/// </summary>
	float maxSpeed = 6f;
	float forwardForce = 600f;
	float maxFallingSpeed = -20f;
	
	/// <summary>
	/// crash is raised to end control. crashed records that Update has already handled it, so the
	/// camera release and the analytics event happen once.
	/// </summary>
	public static bool crash = false;
	public static bool crashed = false;
	
	public void inNoFlyZone(){
		// The countdown starts only while the player can still act; entering again restarts it at
		// 10.
		if(isGoodToGo()){
			noFlyTimer = 10;
		}
	}
	
	public void outNoFlyZone(){
		// Cancels the countdown and shows a toast; this is ignored after a crash or finish.
		if(isGoodToGo()){
			noFlyTimer = -1;
			Persistent.Toast("Safe Zone");
		}
	}
	
	bool escWasDown = false;
	bool didRegister = false;
		
	public static bool isControllable = true;
	
	public bool isGoodToGo (){
		// Gates most per-step game logic: input must be enabled, the finish must not have fired
		// and no crash may be flagged.
		return isControllable && !BodyTrigger.finish && !crash;
	}
	
		
	// Use this for initialization
	void Start () {
		// The recharge timer starts full, so a missile can be fired as soon as other conditions
		// allow.
		missileTimer = missileTimerMax;
		
		if (StartPoint.self != null){
			// The controller sits on a child of the rig, so moving the parent carries the body,
			// wheels and parts together.
			transform.parent.transform.position = StartPoint.self.transform.position;
			transform.parent.transform.rotation = StartPoint.self.transform.rotation;
		}
				
		trail1.gameObject.SetActive(false);
		trail2.gameObject.SetActive(false);
	
		bikePos = 0f;
		numMissiles = 5;
		
		// Without a chosen level the whole rig is destroyed and the rest of setup is skipped.
		if(!Menu_LevelSelect.has_selected_one_level){
			Destroy(gameObject.transform.parent.gameObject);
			return;
		}
		
		
		// The body stays frozen, with isControllable false and locked true, until FixedUpdate
		// releases it after the warm-up frames.
		body.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		
		Input.multiTouchEnabled = true;
			
		
		crash = false;
		crashed = false;
		
		isControllable = false;
		
		locked = true;
		
		CameraFollow2D.self.target = body.transform;
		CameraFollow2D.self.camTargPos = camTargPos;
		
		audioSource = body.GetComponent<AudioSource>();
		
		self = this;
	}
	int frameCount = 0;
	
	public static float forwardSpeed = 0f;
	
	public static float missileTimerMax = 150f;
	public static float missileTimer = missileTimerMax;
	public static int numMissiles = 1;
		
	/// <summary>
	/// Detects a fresh tap on the launch control. It accepts a mouse press that raycasts onto
	/// pointerThing or hits the battery indicator's GUI texture. It also accepts any touch
	/// beginning this frame that hits that texture, or raycasts onto pointerThing or the indicator
	/// object. It returns false when pointerThing or the main camera is missing.
	/// </summary>
	bool pressingRadar(){
		if(Persistent.self.pointerThing != null){
			if(Camera.main != null){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Input.GetMouseButtonDown(0)){
					RaycastHit hit2;
					if (Physics.Raycast (ray, out hit2)){
						if(hit2.collider != null && hit2.collider.gameObject == Persistent.self.pointerThing){
							return true;
						}
					}
					
					if(BatteryIndicator.self != null){
						if(BatteryIndicator.self.indicator_0 != null){
							if(BatteryIndicator.self.indicator_0.GetComponent<GUITexture>().HitTest(Input.mousePosition)){
								return true;
							}	
						}
					}	
				}
				
				foreach (Touch touch in Input.touches) {
					if (touch.phase == TouchPhase.Began){
						
						if(BatteryIndicator.self != null){
							if(BatteryIndicator.self.indicator_0 != null){
								if(BatteryIndicator.self.indicator_0.GetComponent<GUITexture>().HitTest(touch.position)){
									return true;
								}	
							}
						}
												
						
						
						Ray ray2 = Camera.main.ScreenPointToRay(touch.position);
						RaycastHit hit2;
						if (Physics.Raycast (ray2, out hit2)){
							if(hit2.collider != null){
								if(hit2.collider.gameObject == Persistent.self.pointerThing){
									return true;
								}
								if(BatteryIndicator.self != null && hit2.collider.gameObject == BatteryIndicator.self.gameObject){
									return true;
								}	
							}
						}	
					}
				}
			}	
		}
		return false;
	}
	
	void Update(){
		if(projector){
			projector.transform.eulerAngles = new Vector3(90f, body.transform.eulerAngles.y, 0f);
		}
		
		// Firing needs control, no finish or crash, a full recharge, being airborne and missiles
		// left.
		if(isControllable && !BodyTrigger.finish && !crash && missileTimer >= missileTimerMax && !onGround &&  numMissiles > 0){
				
			if(Input.GetKeyDown(KeyCode.T) || pressingRadar()){
				// Loads the Missile prefab from Resources at this object's pose, then resets the
				// recharge and uses up one missile.
				GameObject newMissile = (GameObject)Instantiate(Resources.Load("Missile", typeof(GameObject)));
				newMissile.transform.position = transform.position;
				newMissile.transform.rotation = transform.rotation;
				
				missileTimer = 0f;
				
				numMissiles --;
				
				BodyTrigger.currentTrigger.playWhistle();
			}
		}
		
		// The first Update only reports that the bike has loaded. Its return also skips
		// frameCount, so the warm-up count starts one frame later.
		if(!didRegister){
			didRegister = true;
			Menu_LevelSelect.RegisterBikeDidLoad();
			return;
		}
		
		if(crashed){
			crashCounter ++;
		}else{
			crashCounter = 0;
		}
		
		if(Menu_LevelSelect.playing && !Menu_LevelSelect.loading){
			// Acts on release only after a press seen while playing, so a press carried over from
			// a menu is ignored. Outside the Windows editor it opens the in-game back screen; in
			// the editor it opens level select.
			if(Input.GetKeyUp (KeyCode.Escape)){
				if(escWasDown){
					if(Application.platform != RuntimePlatform.WindowsEditor){
						Menu_Ingame.showBackScreen(Menu_Ingame.BackScreen_e.level_select);
					}else{
						Menu_LevelSelect.show(true);
					}
					
				}
				escWasDown = false;
			}
			
		
			if(Input.GetKeyDown (KeyCode.Escape)){
				escWasDown = true;
			}
		}
		
		// After more than 30 frames crashed, a restart waits for one frame with no touches and
		// then fires on throttle. This keeps a finger already held from restarting at once.
		if(crashCounter > 30){
			
			if(Input.touchCount == 0){
				had_a_small_period_where_nothing_was_getting_touched = true;
			}
			
			if(had_a_small_period_where_nothing_was_getting_touched){
				bool touched = false;
				if(ControlHandler.throttleDown){
					touched = true;
				}
				
				if(touched){
					Menu_LevelSelect.restartLevel(); 
				}
			}
		}
		
		
		// Runs on the first frame after a crash; setting crashed stops it from repeating.
		if(isControllable && crash && !crashed){
			CameraFollow2D.self.target = null;
			
			GoogleAnalytics.recordEvent("Crash on level: " + Menu_LevelSelect.currentLevelID);
			isControllable = false;
			crashed = true;
		}
				
		
		if(crash || BodyTrigger.finish){
			pitchTarg = 0f;
		}else if(onGround){
			if(ControlHandler.brakeDown){
				pitchTarg = 0.4f;
			}else if(ControlHandler.throttleDown){
				pitchTarg = 1f;
			}else{
				pitchTarg = 0.8f;
			}
		}else{
			if(ControlHandler.throttleDown){
				pitchTarg = 1.2f;
				
			}else if(ControlHandler.brakeDown){
				pitchTarg = 0.8f;
			}else{
				pitchTarg = 1f;
				
			}
		}
		
		// Engine sound moves one tenth of the way toward its target each frame; from 0 toward 1 it
		// reads 0.1, then 0.19.
		pitchPercent += (pitchTarg - pitchPercent) / 10f;
		
				
		// pitch starts at 0 and is written only here, so the clamp holds it at 0.5. The audio
		// pitch is then 0.5 plus pitchPercent, for example 1.5 at full throttle on the ground.
		pitch = Mathf.Clamp(pitch - Time.deltaTime * 2f, 0.5f, 1.8f);
		
		 
		audioSource.pitch = pitch + pitchPercent;
	
		frameCount ++;
		
	}
	
	int crashCounter = 0;
	
	bool had_a_small_period_where_nothing_was_getting_touched = false;
	
	/// <summary>
	/// Static, so menus can call it without a reference; timeScale 0 stops time-scaled updates for
	/// everything.
	/// </summary>
	public static void pause(){
		Time.timeScale = 0f;
		
		if(self != null){
			self.paused = true;
			self.audioSource.volume = 0f;
		}
	}
	
	public static void unpause(){
		Time.timeScale = 1f;
		if(self != null){
			self.paused = false;
			self.audioSource.volume = 1f;
		}
	}
	
	/// <summary>
	/// Mean distance from both wheels to what lies up to about 30 units below, minus 0.05 and
	/// floored at 0; it is forced to 0 on the ground.
	/// </summary>
	public static float altitude = 0f;
	
	bool paused = false;
	
	bool lastThrottleDown;
	bool hasShownLanding = false;
	int fixedFrameCount = 0;
	
	void FixedUpdate () {
		if(!paused){
			// Warm-up ends once more than 40 rendered frames have passed: the body is unfrozen,
			// control is enabled and engine audio starts.
			if(locked){
				if(!isControllable && frameCount > 40){
					locked = false;
					isControllable = true;
					body.rigidbody.constraints = RigidbodyConstraints.None;
					if(Menu_LevelSelect.has_selected_one_level){
						audioSource.Play ();
						
					}
				}
			}
			
			bool goodToGo = isGoodToGo();
			
			// Flight physics continues while not good to go, for example after the finish, and
			// stops only on a crash.
			if(!crash){
				doRotations(goodToGo);
			}
			
			if(goodToGo){
				if((fixedFrameCount % 100) == 0 && noFlyTimer > -1){
					
					if(noFlyTimer % 2 == 0){
						Persistent.Toast("Turn back! (" + noFlyTimer + ")");
					}else{
						Persistent.Toast("No fly zone! (" + noFlyTimer + ")");
					} 
					
					noFlyTimer --;
					
					if(noFlyTimer == -1){
						Persistent.crash_reason = Persistent.CRASH_REASON_OOB;
						BodyTrigger.currentTrigger.doCrash();
					}
				}
			
				missileTimer ++;
				
				
				string scoreString = string.Empty;
				
				// frameCount advances in Update, so several physics steps may share one multiple
				// of 10, or none may. The block runs only on levels with targets.
				if(frameCount % 10 == 0 &&  TargetScript.getNumTargets() > 0){
					scoreString = "Targets: " + TargetScript.getNumDestroyedTargets() + "/" + TargetScript.getNumTargets();
					
					
					// When all targets are down, the level finishes at once unless a landing is
					// required. In that case the airstrip is added to the radar once, and the
					// prompt blinks on for the second half of each 50-step cycle until the plane
					// rests on the ground in the landing area below 2 units/s.
					if(TargetScript.getNumTargets () == TargetScript.getNumDestroyedTargets()){
						if(TargetScript.self.needsLanding){
							
							if(!hasShownLanding){
								MeshRadar.registerTarget(Persistent.self.centerStrip.gameObject);
								hasShownLanding = true;
							}
							
							//get back to land
							if(fixedFrameCount % 50 > 25){
								
								iPhoneTextCS.setText("Land at Airstrip!");
								
							}else{
								iPhoneTextCS.setText (" ");
							}
							
							float speed = body.rigidbody.velocity.magnitude;
														
							if(onGround && BodyTrigger.inLandingArea && speed < 2f){
								Menu_LevelSelect.LevelComplete();
							}
						}else{
							Menu_LevelSelect.LevelComplete();
						}
						
					}else if(numMissiles == 0 && Missile.missiles_exploded == 5){
						Persistent.crash_reason = Persistent.CRASH_REASON_OUT_OF_MISSILES;
						BodyTrigger.currentTrigger.doCrash();
					}
				}
				
				
				// scoreString is empty on steps the target block skipped, which blanks the label.
				// Once the landing prompt appears this stops, so the prompt is not overwritten.
				if(frameCount % 10 == 0 && !hasShownLanding && iPhoneTextCS.self != null){
					iPhoneTextCS.self.GetComponent<GUIText>().text = scoreString;
					iPhoneTextCS.self.subFont.GetComponent<GUIText>().text = scoreString;
				}
				
				
				// Ground contact is recomputed each step by casting from each wheel along the
				// body's down axis, 0.2 beyond the wheel collider's half height.
				onGround = false;
				
				if (Physics.Raycast (frontWheel.position, -body.transform.up, out hit, frontWheel.collider.bounds.extents.y + 0.2f)) {
					onGround = true;
				}
				if (Physics.Raycast (rearWheel.position, -body.transform.up, out hit, rearWheel.collider.bounds.extents.y + 0.2f)) {
					onGround = true;
				}
	
				// fallingSpeed was just updated in doRotations and lastFallingSpeed is assigned
				// below, so this tests the vertical speed from the step before touchdown.
				if(onGround && !lastOnGround && lastFallingSpeed < maxFallingSpeed && BodyTrigger.currentTrigger != null){
					BodyTrigger.currentTrigger.doCrash();
				}
			
				if(onGround || timeOffGround < 10){
					CameraFollow2D.self.camTargPos = camTargPosUP;
				}else{
					CameraFollow2D.self.camTargPos = camTargPos;
				}
				
				
				if(frameCount % 5 == 0){
					// The recharge fraction maps to five indicator levels; for example 100/150 =
					// 0.67 gives 3, and a full timer gives 4.
					float val = missileTimer / missileTimerMax;
					//battery indicator
					if(val > 0.8f){
						BatteryIndicator.setValue(4);
					}else if(val > 0.6f){
						BatteryIndicator.setValue(3);
					}else if(val > 0.4f){
						BatteryIndicator.setValue(2);
					}else if(val > 0.2f){
						BatteryIndicator.setValue(1);
					}else{
						BatteryIndicator.setValue(0);
					}
				}
				
				
				if(!shownHint && altitude > 2f  && Menu_LevelSelect.currentLevelID == 1){
					shownHint = true;
					Persistent.Toast("Tap the bomb icon to deploy payload!");
					BatteryIndicator.flashArrow();
				}
				
				if(!onGround){
					timeOffGround ++;
				}else{
					timeOffGround = 0;
				}
				
				lastOnGround = onGround;
				lastFallingSpeed = fallingSpeed;
				
				// Trails switch on and off only on throttle press and release edges.
				if(lastThrottleDown && !ControlHandler.throttleDown){
					trail1.gameObject.SetActive(false);
					trail2.gameObject.SetActive(false);
				}
				
				if(ControlHandler.throttleDown && !lastThrottleDown){
					trail1.gameObject.SetActive(true);
					trail2.gameObject.SetActive(true);
				}
			}
			// Updated even when not good to go, so a stale edge does not toggle the trails later.
			lastThrottleDown = ControlHandler.throttleDown;
		}
		fixedFrameCount ++;
	}
	
	void doRotations(bool goodToGo=true){
	
		// Throttle is forced on for the first 100 physics steps, which launches the plane.
		if(fixedFrameCount < 100){
			ControlHandler.throttleDown = true;
		}
		
		// Spin loses 20% each step. Speed loses 6% after two grounded steps in a row, and 5%
		// otherwise.
		if(onGround && lastOnGround){
			body.angularVelocity = body.angularVelocity * 0.8f;
			body.velocity *= 0.94f;
		}else{
			body.angularVelocity = body.angularVelocity * 0.8f;
			body.velocity *= 0.95f;
		}
		
		float yawStrength = 0.35f;
		float rollStrength = 0.25f;
		float pitchStrength = 0.15f;
				
		Vector3 localVelocity = Vector3.zero;
		
		
		aileronLtarg = 0f;
		aileronRtarg = 0f;
		rudderTarg = 0f;
		elevatorsTarg = 0f;
		
		
		
		
		float amount2 = 40f;
		float amount3 = 20f;
		
		
		
		// engineTarg is chosen below, so a change in input reaches the engine on the next step.
		enginePercent += (engineTarg - enginePercent) / 10f;
		
		// Thrust is cut when braking on the ground, or on the ground after the finish. Otherwise
		// the target is 1 with throttle and 0.65 without.
		if(!onGround || !ControlHandler.brakeDown){
			if(!onGround || !BodyTrigger.finish){
				
				engineTarg = ControlHandler.throttleDown ? 1f : 0.65f;
				
				Vector3 pushVector = body.transform.forward * Time.fixedDeltaTime * forwardForce * enginePercent;
				
				pushVector *= 1f;
				body.AddForce(pushVector);
			}else{
				engineTarg = 0f;
			}
		}else{
			engineTarg = 0f;
		}
		
		
		if(ControlHandler.brakeDown){
			// Braking pushes backward with 20% of the thrust, scaled by engine output.
			Vector3 pushVector = body.transform.forward * Time.fixedDeltaTime * forwardForce * -0.2f * enginePercent;
			body.AddForce(pushVector);				
		}
		
		if(ControlHandler.leftDown){						
			body.angularVelocity += (Quaternion.identity)  * (body.transform.forward * rollStrength * ControlHandler.horzAmount);
			body.angularVelocity += (Quaternion.identity)  * (body.transform.right * -pitchStrength * 0.2f * ControlHandler.vertAmount);
			body.angularVelocity += (Quaternion.identity)  * (body.transform.up * -yawStrength * 0.2f * ControlHandler.horzAmount);
			
			aileronLtarg = amount3;
			aileronRtarg = -amount3;
			rudderTarg = amount3;
			
		}
		
		
		if(ControlHandler.rightDown){
			body.angularVelocity += (Quaternion.identity)  * (body.transform.forward * -rollStrength * ControlHandler.horzAmount);
			body.angularVelocity += (Quaternion.identity)  * (body.transform.right * -pitchStrength * 0.2f * ControlHandler.vertAmount);
			body.angularVelocity += (Quaternion.identity)  * (body.transform.up * -yawStrength * -0.2f * ControlHandler.horzAmount);
			
			
			
			aileronLtarg = -amount3;
			aileronRtarg = amount3;
			rudderTarg = -amount3;
			
		}
		
		if(ControlHandler.upDown){
			
			body.angularVelocity += (Quaternion.identity) * (body.transform.right * pitchStrength *  ControlHandler.vertAmount);
			
			if(ControlHandler.leftDown){
				aileronLtarg = -amount2;
				aileronRtarg = -amount3;
			}else if(ControlHandler.rightDown){
				aileronLtarg = -amount3;
				aileronRtarg = -amount2;
			}else{
				aileronLtarg = -amount2;
				aileronRtarg = -amount2;
			}
			
			
			elevatorsTarg = -amount3;
			
			
		}
		
		if(ControlHandler.downDown){
			body.angularVelocity += (Quaternion.identity) * (body.transform.right * -pitchStrength *  ControlHandler.vertAmount);
			
			if(ControlHandler.leftDown){
				aileronLtarg = amount2;
				aileronRtarg = amount3;
			}else if(ControlHandler.rightDown){
				aileronLtarg = amount3;
				aileronRtarg = amount2;
			}else{
				aileronLtarg = amount2;
				aileronRtarg = amount2;
			}
			
			
			elevatorsTarg = amount3;
			
			
		}
		
		aileronLactual += (aileronLtarg - aileronLactual) / 10f;
		aileronRactual += (aileronRtarg - aileronRactual) / 10f;
		rudderActual += (rudderTarg - rudderActual) / 10f;
		elevatorsActual += (elevatorsTarg - elevatorsActual) / 10f;
		
		aileronL.transform.localEulerAngles = new Vector3(aileronLactual, 0f, 0f);
		aileronR.transform.localEulerAngles = new Vector3(aileronRactual, 0f, 0f);
		rudder.transform.localEulerAngles = new Vector3(0f, rudderActual, 0f);
		elevators.transform.localEulerAngles = new Vector3(elevatorsActual, 0f, 0f);
		
		
		float roll = getRollDegrees();
		
		// With no input the plane self-levels. Roll outside ±2° is pushed back at a rate of
		// roll/180, at least 0.1 in magnitude; for example 30° gives 0.167, and 10° gives 0.1
		// instead of 0.056.
		if(!ControlHandler.leftDown && !ControlHandler.rightDown && !ControlHandler.upDown && !ControlHandler.downDown){
			if(roll < -2f || roll > 2f){
				float mod = (roll / 180f);
				if(mod < 0f && mod > -0.1f){
					mod = -0.1f;
				}
				if(mod > 0f && mod < 0.1f){
					mod = 0.1f;
				}
				
				body.angularVelocity += (Quaternion.identity) * (body.transform.forward * 1f * -mod);
			}
		}
		
		
		// In body space, z is the forward speed and y the vertical speed used for the hard-landing
		// test.
		localVelocity = body.transform.InverseTransformDirection (body.velocity);
		
		forwardSpeed = localVelocity.z;
		fallingSpeed = localVelocity.y;
		
		float forwardSpeed2 = forwardSpeed;
		if(forwardSpeed2 > maxSpeed){
			forwardSpeed2 = maxSpeed;
		}
		
		float forwardPercent = forwardSpeed2 / maxSpeed;
		// Lift is min(speed, 6)/6 × 9.8 × engine × 2, capped at 9.8; 3 u/s gives 9.8 at full
		// engine and 6.37 at 0.65. It is applied as acceleration to the body and both wheels
		// alike.
		float pushVal =  forwardPercent * 9.8f * (enginePercent) * 2f;
		
		if(pushVal > 9.8f){
			pushVal = 9.8f;
		}
		
		
		body.AddForce(Vector3.up * pushVal, ForceMode.Acceleration);
		
		
		frontWheel.AddForce(Vector3.up * pushVal, ForceMode.Acceleration);
		rearWheel.AddForce(Vector3.up * pushVal, ForceMode.Acceleration);
	
		
		
		// Propellers turn 100° per step times engine output, plus a tiny random jitter.
		propellor1.transform.localEulerAngles += new Vector3(0f, 0f, enginePercent * 100f + (Random.value * 0.01f));
		propellor2.transform.localEulerAngles += new Vector3(0f, 0f, enginePercent * 100f + (Random.value * 0.01f));
		
		propellor3.transform.localEulerAngles += new Vector3(0f, 0f, enginePercent * 100f + (Random.value * 0.01f));
		propellor4.transform.localEulerAngles += new Vector3(0f, 0f, enginePercent * 100f + (Random.value * 0.01f));
		
		altitude = 0f;
		
		if (Physics.Raycast (rearWheel.position, Vector3.up * -1f, out hit, rearWheel.collider.bounds.extents.y + 30f)) {
			altitude += hit.distance;
		}
		
		if (Physics.Raycast (frontWheel.position, Vector3.up * -1f, out hit, frontWheel.collider.bounds.extents.y + 30f)) {
			altitude += hit.distance;
		}
		
		altitude *= 0.5f;
		altitude -= 0.05f;
		if(altitude < 0f){
			altitude = 0f;
		}
		
		if(onGround){
			altitude = 0f;
		}
	}
	
	public float getRollDegrees(){
		// Maps the local Z angle into (-180, 180]; for example 350 becomes -10.
		float roll = body.transform.localEulerAngles.z;
		
		while(roll < 0f){
			roll += 360f;
		}
		
		while(roll > 360f){
			roll -= 360f;
		}
		
		if(roll > 180f){
			roll -= 360f;
		}

		return roll;
	}

	/// <summary>
	/// Engine output eases toward engineTarg and scales thrust, lift and propeller spin.
	/// </summary>
	float enginePercent = 0f;
	float engineTarg = 0f;
	
	bool lastOnGround;
	bool onGround;
	
	int timeOffGround = 0;
	
	bool shownHint = false;
	
	float pitchTarg = 0f;
	float pitchPercent = 0f;
	
	float fallingSpeed = 0f;
	float lastFallingSpeed = 0f;
}
