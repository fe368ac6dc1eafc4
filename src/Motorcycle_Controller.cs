/*
 * Drives a player vehicle's flight and ground physics in Unity, along with the on-screen guidance
 * around it. Awake sets up one shared instance. Start freezes the rigidbody and aims the camera.
 * Update registers the load with the level menu, handles a crash once, sets engine audio and
 * counts rendered frames. FixedUpdate frees the body after 40 of those frames, then each physics
 * step checks wheel contact, calls doRotations for thrust, steering, lift, altitude and gear
 * animation, and shows level hints. Fields such as onGround, altitude and enginePercent are shared
 * between these methods, and "last" copies carry values into the next step to detect changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Motorcycle_Controller : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake to the first instance; Start clears it again when no level has been selected.
	/// </summary>
	public static Motorcycle_Controller Instance;
	public List<float> timeArray = new List<float>();
	
	/// <summary>
	/// Set to 0 in Awake; no other method shown here changes it.
	/// </summary>
	private float _vehiclePos;
	public float vehiclePos { get{ return _vehiclePos; } private set{ _vehiclePos = value; }}
	
	private bool _crash;
	public bool crash { get{ return _crash; } set{ this._crash = value; }}
	
	private bool _crashed;
	public bool crashed { get{ return _crashed; } private set{ _crashed = value; }}
	
	private float _forwardSpeed;
	public float forwardSpeed { get{ return _forwardSpeed; } set{ this._forwardSpeed = value; }}
	
	public Rigidbody body;
	public float timeAllowed = 120;
	public float timeLeft = 120;	
	public bool isControllable = true;	
	
	public List<GameObject> trails = new List<GameObject>();
	public List<GameObject> propellors = new List<GameObject>();
	public List<GameObject> wheels = new List<GameObject>();
	public List<GameObject> clockwiseFlaps = new List<GameObject>();
	public List<GameObject> anticlockwiseFlaps = new List<GameObject>();
	public List<GameObject> wheelFolds = new List<GameObject>();	
	public List<GameObject> ailerons = new List<GameObject>();
	public List<float> aileronTarget = new List<float>(new float[4]);
	public List<float> aileronCurrent = new List<float>();
	
	private float flap_target = 0;
	private float flap_current = 0;
	
	private float fold_target = 0;
	private float fold_current = 0;
	
	public List<ParticleSystem> EngineFires = new List<ParticleSystem>();
	public List<ParticleSystem> EngineSmoke = new List<ParticleSystem>();
	
	public GameObject camTargPos;
	public GameObject camTargPosUp;
	
	private bool _locked = true;
	public bool locked { get{ return _locked; } set{ _locked = value; }}
	
	private RaycastHit hit;
	private AudioSource audioSource;
	private float audioPitch = 0;
	
	public ParticleSystem ExplosionEffect;
	/// <summary>
	/// Starting value copied into missileTimer in Awake; FixedUpdate then adds one to missileTimer
	/// on each controllable physics step.
	/// </summary>
	private float _missileTimerMax = 150f;
	public float missileTimerMax { get{ return _missileTimerMax; } set{ _missileTimerMax = value; }}
	private float _missileTimer = 0;
	public float missileTimer { get{ return _missileTimer; } private set{ _missileTimer = value; }}
	/// <summary>
	/// The initializer is overridden in Awake, which sets the count to 5.
	/// </summary>
	private int _numMissiles = 1;
	public int numMissiles { get{ return _numMissiles; } private set{ _numMissiles = value; }}
	/// <summary>
	/// A value of -1 means the no-fly countdown is off; inNoFlyZone sets it to 10, and FixedUpdate
	/// counts it down to a crash at 0.
	/// </summary>
	private float noFlyTimer = -1f;
	/// <summary>
	/// At -1, FixedUpdate's countdown branch is skipped and the low-over-water stall check runs
	/// instead.
	/// </summary>
	private float low_alt_timer = -1f;
	private bool _escWasDown = false;
	public bool escWasDown { get { return _escWasDown; } private set { _escWasDown = value; } }
	
	private bool _didRegister = false;
	public bool didRegister { get { return _didRegister; } private set { _didRegister = value; } }
	
	private int _frameCount = 0;
	public int frameCount { get { return _frameCount; } private set { _frameCount = value; } }
	
	private int _fixedFrameCount = 0;
	public int fixedFrameCount { get { return _fixedFrameCount; } private set { _fixedFrameCount = value; } }
	
	private bool _overWater;
	public bool overWater { get { return _overWater; } private set { _overWater = value; } }
	
	private float _enginePercent = 0;
	public float enginePercent { get { return _enginePercent; } set { this._enginePercent = value; } }
	
	/// <summary>
	/// Caps the forward speed used in the lift formula; the body's own velocity is not clamped to
	/// it.
	/// </summary>
	private float maxSpeed = 13.75f;
	private float forwardForce = 1250;
	/// <summary>
	/// Landing limit on the local vertical speed: touching down while falling faster than 20 units
	/// per second down triggers a crash.
	/// </summary>
	private float maxFallingSpeed = -20;
	/// <summary>
	/// Engine target set in doRotations from input; it is read by the easing step at the start of
	/// the next doRotations call.
	/// </summary>
	private float engineTarg = 0;
	private float pitchTarg = 0;
	
	private float pitchPercent = 0;
	
	private float fallingSpeed = 0;
	private float lastFallingSpeed = 0;
	
	private float _altitude = 0;
	public float altitude { get { return _altitude; } private set { _altitude = value; } }
	
	private bool foldingOut;
	private bool foldingIn;
	/// <summary>
	/// Starts true, so the first step with gear down plays no gear-down sound.
	/// </summary>
	private bool lastFoldingOut = true;
	private bool lastFoldingIn;
	
	private bool hasShownLanding;
	
	private bool lastOnGround;
	public bool onGround;
	
	/// <summary>
	/// Counts fixed steps, not seconds, and resets to 0 on contact; the camera and gear tween treat
	/// the first 10 airborne steps as still grounded.
	/// </summary>
	private float timeOffGround = 0;
	
	private bool _shownHint;
	public bool shownHint { get { return _shownHint; } private set { _shownHint = value; } }
	private bool _shownHint2;
	public bool shownHint2 { get { return _shownHint2; } private set { _shownHint2 = value; } }
	private bool _shownHint3;
	public bool shownHint3 { get { return _shownHint3; } private set { _shownHint3 = value; } }
	
	/// <summary>
	/// Shared step marker for all three hint stages (1, 2, 3); it also keeps a stage active after
	/// its entry condition, such as being on the ground, stops holding.
	/// </summary>
	private int curShowHint;
	
	private bool _had_a_small_period_where_nothing_was_getting_touched;
	public bool had_a_small_period_where_nothing_was_getting_touched { get { return _had_a_small_period_where_nothing_was_getting_touched; } private set { _had_a_small_period_where_nothing_was_getting_touched = value; } }
	
	private bool _lastThrottleDown;
	public bool lastThrottleDown { get { return _lastThrottleDown; } set { _lastThrottleDown = value; } }
	
	private bool _paused;
	public bool paused { get { return _paused; } set { _paused = value; } }
	
	private bool _hasLeftGround;
	public bool hasLeftGround { get { return _hasLeftGround; } set { _hasLeftGround = value; } }
	
	
	private void Awake() {
		// Only the first instance is kept. A later one logs an error and queues its GameObject for
		// destruction, but the lines after this block still run for it in this call.
		if (!Instance) {
			Instance = this;
		} else {
			Debug.LogError("The Motorcycle_Controller script was created mulitple times!");
			Destroy(this.gameObject);
		}
        missileTimer = missileTimerMax;
        vehiclePos = 0;
        numMissiles = 5;
        Input.multiTouchEnabled = true;
	}
	
	private void Start() {
		if (StartPoint.self != null) {
			// Places this transform at the level's start point before the body is frozen below.
			setPlanePosition(StartPoint.self.transform.position, StartPoint.self.transform.rotation);
		}
		
		if (trails.Count > 0) {
			foreach (GameObject trail in trails) {
				trail.SetActive(false);
			}
		}
        // With no level chosen, the whole parent hierarchy is removed and Instance is cleared, so
        // nothing further is set up, audioSource included.
        if(!Menu_LevelSelect_NGUI.Instance.has_selected_one_level)
        {
            Instance = null;
            Destroy(gameObject.transform.parent.gameObject);
        } else {
    		// The body stays frozen, with isControllable false and locked true, until FixedUpdate
    		// releases it after 40 rendered frames.
    		body.constraints = RigidbodyConstraints.FreezeAll;
    		
    		crash = false;
    		crashed = false;
    		isControllable = false;
    		locked = true;
    		
    		CameraFollow2D.self.camLookTarget = body.transform;
    		CameraFollow2D.self.camPosTarget = camTargPos;
    		// Moves the camera to its targets at once instead of easing, so play starts with the
    		// camera already in place.
    		CameraFollow2D.instantUpdate();
    		audioSource = body.GetComponent<AudioSource>();
        }
        if(weatherConditions.Instance != null) {
        	weatherConditions.Instance.setWeather();
        }
	}
	
	public IEnumerator NaturalStopVehicle() {
		// Forces the joystick toward a random vertical value between 0.5 and 1 and drops the
		// throttle lever to the bottom, which cuts the engine the next time doRotations reads
		// input.
		Joystick_NGUI.Instance.MalfunctionPullJoystick(new Vector2(0, Random.Range(0.5f,1)));
		Lever_NGUI.Instance.SetPosition(new Vector2(0,-1), true, true);
		yield return null;
	}
	
	private bool NaturalVehicleStopTriggered = false;
	
	private void Update() {
		// The first Update only tells the level menu that the vehicle has loaded and returns, so
		// frameCount starts counting from the second frame.
		if(!didRegister) {
			didRegister = true;
			Menu_LevelSelect_NGUI.Instance.RegisterBikeDidLoad();
			return;
		}
		// crash handler
		if (isControllable && crash && !crashed) {
			CameraFollow2D.self.camLookTarget = null;
            
            GoogleAnalytics.Instance.LogEvent("Vehicle Crashes", "Level: " + Menu_LevelSelect_NGUI.Instance.currentLevelID);
            
			isControllable = false;
			crashed = true;
		}
		
		// audio
		if (crash || !Menu_LevelSelect_NGUI.Instance.playing) {
			pitchTarg = 0;
		} else {
			pitchTarg = enginePercent;
		}
		
		// Eases the audio pitch offset a tenth of the gap per frame; for example, with
		// enginePercent 0.8 and pitchPercent 0, the first frame gives 0.08.
		pitchPercent += (pitchTarg - pitchPercent) / 10;
		
		// audioPitch only decreases here and is clamped to 0.5–1.8, so from its starting 0 it sits
		// at the 0.5 floor. The source pitch is that value plus pitchPercent.
		audioPitch = Mathf.Clamp(audioPitch - (Time.deltaTime * 2), 0.5f, 1.8f);
		audioSource.pitch = (audioPitch + pitchPercent);
		frameCount++;
	}
	
	private void FixedUpdate() {
		if (!paused) {
			if (locked) {
				if (!isControllable) {
					// Waits on Update's frame counter, not on fixed steps, so the release delay
					// depends on the frame rate.
					if (frameCount >= 40) {
						locked = false;
						isControllable = true;
						body.constraints = RigidbodyConstraints.None;
						
						if (Menu_LevelSelect_NGUI.Instance.has_selected_one_level)
					    {
							audioSource.Play();
					    }
					}
				}
			}
			
			if (isGoodToGo()) {
				// A timeAllowed of 0 or less turns off both the countdown and the time display.
				if (timeAllowed > 0) {
					timeLeft -= Time.fixedDeltaTime;
					if (timeLeft < 0) {
						timeLeft = 0;
					}
				}
				
				// Uses Update's frameCount, so this fires on any fixed step that lands on a
				// rendered frame that is a multiple of 100. Even counts show "Turn back!" and odd
				// counts "No fly zone!": from 10 it shows "Turn back! (10)", then "No fly zone!
				// (9)", and crashes after the count reaches 0.
				if (frameCount % 100 == 0 && noFlyTimer > -1f) {
					if (noFlyTimer % 2f == 0) {
						BatteryIndicator.Instance.FlashArrowMsg("Turn back! (" + noFlyTimer + ")");
					} else {
						BatteryIndicator.Instance.FlashArrowMsg("No fly zone! (" + noFlyTimer + ")");
					}
					
					noFlyTimer--;
					if (noFlyTimer <= 0) {
						Persistent.self.crash_reason = Persistent.self.CRAASH_REASON_OOB;
						BodyTrigger.currentTrigger.doCrash();
					}
				}
                
                missileTimer++;

				int highestTotalPoints = LoopScript.highestId;
				int currentId = LoopScript.currentId;
                
                string msg = "[Points: " + currentId + "/" + highestTotalPoints + "]";
                if (timeAllowed > 0) {
                	msg += " [Time: " + formatTime(timeLeft) + "s]";
                }
				
                BatteryIndicator.Instance.UpdateTopText(msg);
                
                // Ground contact is recomputed each step from the first three wheels, so a
                // non-empty wheels list needs at least three entries. Each ray runs along the
                // body's own down axis, just past the wheel collider's half-height.
                onGround = false;
                if (wheels.Count > 0) {
	                for (int i = 0; i <= 2; i++) {
						Vector3 origin = wheels[i].transform.position;
						Vector3 dir = -body.transform.up;
						Vector3 extents = wheels[i].collider.bounds.extents;
						
						if (Physics.Raycast( origin, dir, out hit, extents.y + 0.2f)) {
							onGround = true;
	                		break;
						}
					}
				} else {
					Debug.LogWarning("Motorcycle_Controller does not have any wheels defined!");
                }
                
                if (!crash) {
                    // isGoodToGo is already true inside this branch, so this is always called with
                    // true.
                    doRotations(isGoodToGo());
                }
                
                // Detects the first step of contact. It uses the falling speed saved on the
                // previous step, which was measured before the collision changed the velocity.
                if (onGround && !lastOnGround)
                {
                    if (lastFallingSpeed < maxFallingSpeed)
                    {
                        if (BodyTrigger.currentTrigger != null)
                        {
                            BodyTrigger.currentTrigger.doCrash();
                        }
                    }
                    else
                    {
                        SoundHandler.playClip(SoundHandler.self.clip_touch);
                    }
                }

                // The camera target and gear tween treat the first 10 fixed steps off the ground
                // as still grounded, so short hops do not swing the camera.
                if (onGround || timeOffGround < 10)
                {
                    CameraFollow2D.self.camPosTarget = camTargPosUp;
                    // Skips the gear tween while autopilot takeoff is enabled and running.
                    if (!autoPilot.self.enabled || !Persistent.self.autoTakeoffEnabled
                                || !autoPilot.self.isActive)
                    {
                        if (Menu_Ingame.Instance != null) Menu_Ingame.Instance.GearTween.PlayForward();
                    }
                }
                else {
					CameraFollow2D.self.camPosTarget = camTargPos;
                    if (Menu_Ingame.Instance != null) Menu_Ingame.Instance.GearTween.PlayReverse();
				}
				
				// Hints wait 10 fixed steps after spawn. Each case sets curShowHint to 1 on its
				// first message, which keeps the case active after the vehicle leaves the ground,
				// and sets shownHint once the player acts.
				if (!shownHint && fixedFrameCount >= 10)
                {
					switch(Menu_LevelSelect_NGUI.Instance.currentLevelID) {
						case 1:
							if (onGround || curShowHint == 1){
								if(!autoPilot.self.enabled || !Persistent.self.autoTakeoffEnabled) {
									// manual control
									if (ControlHandler.throttleAmount < 0.8f) {
										if (curShowHint != 1){
											BatteryIndicator.Instance.FlashArrowMsg("Throttle up to start moving!", 1, true);
											curShowHint = 1;
										} else if (BatteryIndicator.Instance.TimeSinceLastBotMsg >= 10f) {  
											BatteryIndicator.Instance.FlashArrowMsg("Throttle up to start moving!\n(Drag the lever up to increase throttle)", 1, true);
										}
									} else if (ControlHandler.throttleAmount >= 0.8f) {
										BatteryIndicator.Instance.StopBot(true);
										shownHint = true;
									}
								} else {
									// auto pilot enabled
									if (curShowHint != 1) {
                                        BatteryIndicator.Instance.FlashArrowMsg("Auto pilot takeoff engaged!\nStandby for flight.");
                                        curShowHint = 1;
									} else {
										// With autopilot takeoff, the hint finishes only when
										// autopilot reports it is no longer active.
										if (!autoPilot.self.isActive) {
											BatteryIndicator.Instance.FlashArrowMsg("Auto pilot disengaged!\nManual flight controls now in operation!", -1, true, 1f);
											shownHint = true;
										}
									}
								}
							}
							break;
						case 3:
							// Once the minor engine fault is seen, the warning shows on one step
							// and the hint is marked done on the next.
							if (BodyTrigger.self.isEngineMiniMalfunction || curShowHint == 1) {
								if (curShowHint != 1){
									BatteryIndicator.Instance.FlashArrowMsg("Warning minor engine fault detected!\nContinue to your destination, you'll be fine!", -1, false, 3f);
									curShowHint = 1;
								} else {
									shownHint = true;
								}
							}
							break;
						case 4:
							if (onGround || curShowHint == 1){
								// For this level and levels 8 and 17, the message is issued again
								// on every fixed step until throttle reaches 0.8.
								if (ControlHandler.throttleAmount < 0.8) {
									BatteryIndicator.Instance.FlashArrowMsg("Follow the green dot on your GPS for the next waypoint!", 0);
									curShowHint = 1;
								} else if (ControlHandler.throttleAmount >= 0.8f) {
									BatteryIndicator.Instance.StopBot(true);
									shownHint = true;
								}
							}
							break;
						case 8:
							if (onGround || curShowHint == 1){
								if (ControlHandler.throttleAmount < 0.8) {
									BatteryIndicator.Instance.FlashArrowMsg("Fly though atleast 1 waypoint to reveal the level end!");
									curShowHint = 1;
								} else if (ControlHandler.throttleAmount >= 0.8f) {
									BatteryIndicator.Instance.StopBot(true);
									shownHint = true;
								}
							}
							break;
						case 17:
							if (onGround || curShowHint == 1){
								if (ControlHandler.throttleAmount < 0.8) {
									BatteryIndicator.Instance.FlashArrowMsg("Use your GPS to help you find the next waypoint!", 0);
									curShowHint = 1;
								} else if (ControlHandler.throttleAmount >= 0.8f) {
									BatteryIndicator.Instance.StopBot(true);
									shownHint = true;
								}
							}
							break;
						default:
							break;
					}
				}
                
                if (!shownHint2 && fixedFrameCount >= 80)
                {
					switch(Menu_LevelSelect_NGUI.Instance.currentLevelID) {
						case 1:
							// Stage 2 needs stage 1 done, ground contact and a forward speed of at
							// least 4, or curShowHint already at 2 to keep it active after
							// takeoff.
							if ((onGround && shownHint && Instance.forwardSpeed >= 4) || curShowHint == 2) { // Level: 1		Step 2
								if(!autoPilot.self.enabled || !Persistent.self.autoTakeoffEnabled) {
									// manual control										
									if (!(ControlHandler.downDown && ControlHandler.vertAmount > 0.5f)) {
										if (curShowHint != 2){
											BatteryIndicator.Instance.FlashArrowMsg("Pull the flight stick back to take off!", 3, true);
											curShowHint = 2;
											// Leaves the switch right after the first prompt, so
											// the completion check below waits for a later step.
											break;
										}
									}
									// show this hint only when they have performed the correct action
									if (ControlHandler.downDown && ControlHandler.vertAmount > 0.5f) {
										BatteryIndicator.Instance.StopBot(true);
										shownHint2 = true;
									}	
								}
							}
							break;
						default:
							break;
					}
				}
				
				if (!shownHint3 && fixedFrameCount >= 80)
                {
					switch(Menu_LevelSelect_NGUI.Instance.currentLevelID) {
						case 1:
							// Fires once, the first time altitude passes 2, and marks stage 3 done
							// at once.
							if (altitude > 2 && curShowHint != 3) { // Level: 1		Step 3
								BatteryIndicator.Instance.FlashArrowMsg("Fly through all waypoints for better rewards!");
								shownHint3 = true;
								curShowHint = 3;
							}
							break;
						default:
							break;
					}
				}
                
				if (altitude > 10 && !hasLeftGround) {
					hasLeftGround = true;
				}
                if (!onGround)
                {
                    timeOffGround++;
                }
                else
                {
                    timeOffGround = 0;
                }
                
                // These copies must be stored after the landing check above, which compares
                // against the previous step's values.
                lastOnGround = onGround;
                lastFallingSpeed = fallingSpeed;
				
				if (trails.Count > 0) {
					foreach(GameObject g in trails) {
						// Trails show only while the throttle lever is at least 40% of the way up.
						if (Lever_NGUI.Instance.PercentMovement.y >= 0.4F) {
							g.SetActive(true);
						} else {
							g.SetActive(false);
						}
					}
				}
			} else {
				// Without control, because the body is still locked, crashed or finished, the body
				// is only slowed down.
				dampenPlane();
			}
            lastThrottleDown = ControlHandler.throttleDown;
		}
		// Counted even while paused, unlike the other per-step work.
		fixedFrameCount++;
	}
	
	/// <summary>
	/// Scales velocities down on every call. doRotations also calls it, so it runs on each unpaused
	/// fixed step. For example, a 0.95 factor at 50 steps per second leaves 0.95^50 ≈ 0.077 of the
	/// speed after one second with no thrust.
	/// </summary>
	void dampenPlane() {
		if (BodyTrigger.finish || crash) {
			if (!onGround) {
				body.angularVelocity = body.angularVelocity * 0.84f;
				body.velocity = body.velocity * 0.96f;
			} else {
				body.angularVelocity = body.angularVelocity * 0.9f;
				body.velocity = body.velocity * 0.96f;
			}
		} else if (onGround && lastOnGround) {
			body.angularVelocity = body.angularVelocity * 0.8f;
			body.velocity = body.velocity * 0.94f;
		} else {
			body.angularVelocity = body.angularVelocity * 0.8f;
			body.velocity = body.velocity * 0.95f;
		}
	}
	
	void doRotations(bool goodToGo = true) {
		dampenPlane();
		
		// The fourth power keeps turn rates tiny at low power; it also stays positive for negative
		// engine values. At enginePercent 0.8, rollPow is 0.4096, giving yaw 0.143, pitch 0.102
		// and altitude 0.061. At 0.85 it reaches 0.522 and is capped at 0.45.
		float rollPow = Mathf.Clamp(enginePercent * enginePercent * enginePercent * enginePercent, 0f, 0.45f);
		
		float yawAmt = 0.35f * rollPow;
		float pitchAmt = 0.25f * rollPow;
		float altAmt = 0.15f * rollPow;

		// Targets are zeroed each step and then set from the inputs held this step, so the control
		// surfaces ease back to neutral when released.
		if (aileronTarget.Count > 0) {
			for (int i = 0; i < aileronTarget.Count; i++) {
				aileronTarget[i] = 0;
			}
		}
		
		float actAil = 40;
		float turnAil = 20;
		
		// Eases toward last step's target by 1/200 of the gap per step; from 0 toward 0.85, the
		// first step gives 0.00425.
		if (engineTarg != 0) {
			enginePercent += (engineTarg - enginePercent) / 200;
		} else {
			// With a zero target, the engine winds down by 1/100 of the gap above 0.55 and by 1/50
			// above 0.1. At or below 0.1 it snaps to 0, and this includes any negative, reversing
			// value.
			if (enginePercent > 0.55f) {
				if (engineTarg < enginePercent){
					enginePercent += (engineTarg - enginePercent) / 100;
				} else {
					enginePercent += (engineTarg - enginePercent) / 400;
				}
			} else if (enginePercent > 0.1f) {
				enginePercent += (engineTarg - enginePercent) / 50;
			} else {
				enginePercent = 0;
			}
		}
		// When finished and on the ground, all control, lift and gear handling is skipped, leaving
		// only the damping already applied.
		if (!onGround || !BodyTrigger.finish) {
			
            // On the ground, brake overrides throttle, and the choice is scaled by throttleAmount.
            // Throttle at 0.5 gives a target of 0.425, and brake at 0.5 gives -0.2.
            if (onGround) {
				engineTarg = 0;
                if (ControlHandler.throttleDown) {
                    engineTarg = 0.85f;
                }
                if (ControlHandler.brakeDown) {
                    engineTarg = -0.4f;
                }
                engineTarg *= ControlHandler.throttleAmount;
			} else {
                // In the air the engine target never drops below 0.65, and reaches 1.0 at full
                // throttle; brake sets it to 0.5.
                float throttleAmt = (0.35f * ControlHandler.throttleAmount);
                engineTarg = 0.65f + throttleAmt;
				
				if (ControlHandler.brakeDown) {
					engineTarg = 0.5f;
				}
			}
            
            // Scaled by the fixed step, so at enginePercent 1 and a 0.02-second step the forward
            // force is 25. A negative enginePercent pushes backward.
            Vector3 accelForce = (body.transform.forward * Time.fixedDeltaTime * forwardForce * enginePercent);
			body.AddForce(accelForce);
            
			if (ControlHandler.leftDown) {
				if (!onGround) {
					if (validRoll(false)) {
						// Quaternion.identity times a vector returns the vector unchanged, so
						// these lines add plain world-space angular velocity.
						body.angularVelocity += Quaternion.identity * (body.transform.forward * pitchAmt * ControlHandler.horzAmount);
					}
					body.angularVelocity += Quaternion.identity * (body.transform.right * -altAmt * 0.1f * ControlHandler.horzAmount);
					if (validYaw()) {
						body.angularVelocity += Quaternion.identity * (Vector3.up * -yawAmt * 0.3f * ControlHandler.horzAmount);
					}
				} else {
					// On the ground, turning spins about world up at a rate capped by
					// |enginePercent| ≤ 0.2, and the direction flips while reversing so steering
					// follows the direction of travel.
					float negDir = 1;
					
					if (enginePercent < 0) {
						negDir = -1;
						
					}
					
					body.angularVelocity += Quaternion.identity * (negDir * Vector3.up * -0.3f * Mathf.Clamp(Mathf.Abs(enginePercent), 0f, 0.2f));
				}
				if (aileronTarget.Count > 0) {
					aileronTarget[0] = turnAil;
					aileronTarget[1] = -turnAil;
					aileronTarget[2] = turnAil;
				}
			}
			if (ControlHandler.rightDown) {
				if (!onGround) {
					if (validRoll(true)) {
						body.angularVelocity += Quaternion.identity * (body.transform.forward * -pitchAmt * ControlHandler.horzAmount);
					}
					body.angularVelocity += Quaternion.identity * (body.transform.right * -altAmt * 0.1f * ControlHandler.horzAmount);
					if (validYaw()) {
						body.angularVelocity += Quaternion.identity * (Vector3.up * -yawAmt * -0.3f * ControlHandler.horzAmount);
					}
				} else {
					float negDir = 1;
					
					if (enginePercent < 0) {
						negDir = -1;
						
					}
					
					body.angularVelocity += Quaternion.identity * (negDir * Vector3.up * 0.3f * Mathf.Clamp(Mathf.Abs(enginePercent), 0f, 0.2f));
				}
				if (aileronTarget.Count > 0) {
					aileronTarget[0] = -turnAil;
					aileronTarget[1] = turnAil;
					aileronTarget[2] = -turnAil;
				}
			}
			if (ControlHandler.upDown) {
				// && binds tighter than ||, so nose-up input works below 25° of pitch, or below
				// 40° while the joystick reports a stall.
				if (getPitchDegrees() < 25f || Joystick_NGUI.Instance.isStalled && getPitchDegrees() < 40f) {
					body.angularVelocity += Quaternion.identity * (body.transform.right * altAmt * ControlHandler.vertAmount);
				}
				if (aileronTarget.Count > 0) {
					if (ControlHandler.leftDown) {
						aileronTarget[0] = -actAil;
						aileronTarget[1] = -turnAil;
					} else if (ControlHandler.rightDown) {
						aileronTarget[0] = -turnAil;
						aileronTarget[1] = -actAil;
					} else {
						aileronTarget[0] = -actAil;
						aileronTarget[1] = -actAil;
					}
					aileronTarget[3] = -turnAil;
				}
			}
			if (ControlHandler.downDown) {
				if (getPitchDegrees() > -25) {
					body.angularVelocity += Quaternion.identity * (body.transform.right * -altAmt * ControlHandler.vertAmount);
				}
				if (aileronTarget.Count > 0) {
					if (ControlHandler.leftDown) {
						aileronTarget[0] = actAil;
						aileronTarget[1] = turnAil;
					} else if (ControlHandler.rightDown) {
						aileronTarget[0] = turnAil;
						aileronTarget[1] = actAil;
					} else {
						aileronTarget[0] = actAil;
						aileronTarget[1] = actAil;
					}
					aileronTarget[3] = turnAil;
				}
			}
			
			// The control surfaces move only when all three aileron lists have the same non-zero
			// length. Each eases a tenth of the gap per step, so a target of 40 from 0 gives 4 on
			// the first step.
			if (aileronCurrent.Count > 0 && aileronTarget.Count > 0 && ailerons.Count > 0 && aileronCurrent.Count == aileronTarget.Count && aileronCurrent.Count == ailerons.Count) {
				for (int i = 0; i < aileronCurrent.Count; i++) {
					aileronCurrent[i] += (aileronTarget[i] - aileronCurrent[i]) / 10;
					ailerons[i].transform.localEulerAngles = new Vector3(aileronCurrent[i], 0, 0);
				}
			}
				
			float rollDegs = getRollDegrees();
			float pitchDegs = getPitchDegrees();
			
			// Self-levelling runs only with no directional input held. Any roll or pitch beyond
			// ±2° is pushed back by angle/180, with at least 0.1 in size: a roll of 10° gives
			// 0.056, raised to 0.1, and a roll of 45° gives 0.25. The pitch push is scaled by a
			// further 0.1.
			if (!ControlHandler.leftDown && !ControlHandler.rightDown && !ControlHandler.upDown && !ControlHandler.downDown) {
				
				if (rollDegs > 2f || rollDegs < -2f) {
					float returnAmt = (rollDegs / 180);
					if (returnAmt < 0 && returnAmt > -0.1f) {
						returnAmt = -0.1f;
					}
					if (returnAmt > 0 && returnAmt < 0.1f) {
						returnAmt = 0.1f;
					}
					body.angularVelocity += Quaternion.identity * (body.transform.forward * -returnAmt);
				}
				
				if (pitchDegs > 2f || pitchDegs < -2f) {
					float returnAmt = (pitchDegs / 180);
					if (returnAmt < 0 && returnAmt > -0.1f) {
						returnAmt = -0.1f;
					}
					if (returnAmt > 0 && returnAmt < 0.1f) {
						returnAmt = 0.1f;
					}
					body.angularVelocity += Quaternion.identity * (body.transform.right * 0.1f * -returnAmt);
				}
			}
			
			// Velocity in the body's own axes: z is forward speed, and y is the falling speed used
			// for the landing check on the next step.
			Vector3 localVelocity = body.transform.InverseTransformDirection(body.velocity);
			forwardSpeed = localVelocity.z;
			fallingSpeed = localVelocity.y;
			
			// Only the upper end is clamped, so backward motion keeps a negative forwardSpeed.
			if (forwardSpeed > maxSpeed) {
				forwardSpeed = maxSpeed;
			}
			
			// Lift reaches gravity's 9.8 at half engine and top speed. For example, speed 6.875
			// with engine 0.8 gives 0.5 × 9.8 × 0.8 × 2 = 7.84. There is no lower cap, so reverse
			// speed or a negative engine gives a downward force.
			float liftAmt = ((forwardSpeed / maxSpeed) * 9.8f * enginePercent) * 2;
			
			if (liftAmt > 9.8f) {
				liftAmt = 9.8f;
			}
			
			if (!BodyTrigger.finish || !onGround) {
				body.AddForce(Vector3.up * liftAmt, ForceMode.Acceleration);
				if (wheels.Count > 0) {
					for (int i = 0; i < 2; i++) {
						// Lift is also applied as an acceleration to the first two wheels'
						// rigidbodies, so at least two wheels are needed here.
						wheels[i].rigidbody.AddForce(Vector3.up * liftAmt, ForceMode.Acceleration);
					}
				}
			}
			if (propellors.Count > 0) {
				foreach(GameObject g in propellors) {
					// Spins each propeller by enginePercent × 100 degrees per step, plus a tiny
					// random term.
					g.transform.localEulerAngles += new Vector3(0, 0, (enginePercent * 100) + (Random.value*0.01f));
				}
			}
			
			altitude = 0;
			int layerMask = 5136;
            
			int wheelsFound = 0;
			overWater = false;
			
			if (wheels.Count > 0) {
				foreach(GameObject g in wheels) {
					// Each wheel casts straight down in world space, up to 200 past its collider's
					// half-height, against the layers in the mask; any hit tagged Water marks the
					// vehicle as over water.
					if (Physics.Raycast(g.transform.position, Vector3.down, out hit, g.collider.bounds.extents.y + 200 , layerMask)) {
						altitude += hit.distance;
						wheelsFound++;
						
						if (hit.collider.tag == "Water"){
							overWater = true;
						}
					}
				}
				
				// The altitude is the mean ray distance over the wheels whose ray hit, less 0.05.
				// For example, hits of 1.00 and 1.20 give 1.05. With no hit it is the rays' reach, 200.
				altitude = (wheelsFound > 0 ? altitude / wheelsFound : 200) - 0.05f;
				// A result below zero is clamped to 0, and ground contact forces 0 whatever the
				// rays found.
				if (altitude < 0) {
					altitude = 0;
				}
				
				if (onGround) {
					altitude = 0;
				}
			}
			
			// Gear fold eases 1/50 of the gap per step and flaps 1/70, so the flaps move more
			// slowly.
			fold_current = fold_current + (fold_target - fold_current) / 50;
			flap_current = flap_current + (flap_target - flap_current) / 70;
			
			// The gear retracts above 1.47 units of altitude, or when no wheel ray hit anything
			// within range.
			if (altitude > 1.47f || wheelsFound <= 0) {
				fold_target = 90;
				flap_target = 0;
				
				foldingIn = true;
				foldingOut = false;
			} else {
				fold_target = 0;
				flap_target = 90;
				
				foldingOut = true;
				foldingIn = false;
			}
			
			float foldSpeed = 80;
			float foldThreshold = 20;
			
			if (clockwiseFlaps.Count > 0) {
				foreach(GameObject g in clockwiseFlaps) {
					g.transform.localEulerAngles = new Vector3(0, 0, -flap_current);
				}
			}
			if (anticlockwiseFlaps.Count > 0) {
				foreach(GameObject g in anticlockwiseFlaps) {
					g.transform.localEulerAngles = new Vector3(0, 0, flap_current);
				}
			}
			if (wheelFolds.Count > 0) {
				foreach(GameObject g in wheelFolds) {
					// Wheel scale stays full until the fold angle reaches 20°, then shrinks as (80
					// − fold)/80: 0.75 at 20°, 0.5 at 40°, and zero from 80° on. Since the target
					// is 90, the wheels vanish fully when retracted.
					g.transform.localScale =  (fold_current < foldThreshold ? Vector3.one : (foldSpeed - fold_current) / foldSpeed <= 0 ? Vector3.zero : new Vector3((foldSpeed - fold_current) / foldSpeed, (foldSpeed - fold_current) / foldSpeed, (foldSpeed - fold_current) / foldSpeed));
				}
				// The per-wheel rotations index the list directly, so a non-empty wheelFolds needs
				// at least three entries.
				wheelFolds[0].transform.localEulerAngles = new Vector3(0, 0, fold_current);
				wheelFolds[1].transform.localEulerAngles = new Vector3(0, 0, -fold_current);
				wheelFolds[2].transform.localEulerAngles = new Vector3(fold_current, 0, 0);
			}
			
			// The gear sounds play only on the step where the direction changes, compared with the
			// copies kept from the previous step.
			if (foldingIn && !lastFoldingIn) {
                SoundHandler.playClip(SoundHandler.self.clip_gear_up);
			}
			if (foldingOut && !lastFoldingOut) {
                SoundHandler.playClip(SoundHandler.self.clip_gear_down);
			}
			
			lastFoldingIn = foldingIn;
			lastFoldingOut = foldingOut;
            // Above -1 the timer counts down one per step and plays the stall clip while it is
            // still at least 10. Otherwise the clip plays when low over water and airborne, after
            // the first 200 fixed steps.
            if (low_alt_timer > -1f)
            {
                low_alt_timer--;
                if (low_alt_timer >= 10)
                {
                    SoundHandler.playClip(SoundHandler.self.clip_stall, false);
                }
            } else {
                if (altitude < 2.5f && overWater && !onGround && fixedFrameCount >= 200) {
                    SoundHandler.playClip(SoundHandler.self.clip_stall, true);
                }
            }
		}
	}
	
	public void pause(bool doPause) {
		// Setting timeScale to 0 stops Unity from running FixedUpdate; the paused flag also keeps
		// FixedUpdate from doing any work except counting steps.
		Time.timeScale = doPause ? 0 : 1;
		paused = doPause;
		audioSource.volume = (doPause ? 0 : 1);
	}
	
	public void setPlanePosition(Vector3 position, Quaternion rotation, bool parent = false) {
		// With parent set, the parent transform is moved instead of this one.
		if (parent) {
			transform.parent.position = position;
			transform.parent.rotation = rotation;
		} else {
			transform.position = position;
			transform.rotation = rotation;
		}
	}
    
	string formatTime(float inVal) {
		// Formatted with invariant culture. 12.34 gives "12.3", 5 gives "5" and then "5.0", 0.56
		// gives ".6" and then "0.6", and anything under 0.1 shows "0.0".
		string temp = inVal.ToString("#.#", System.Globalization.CultureInfo.InvariantCulture);
		temp = (inVal < 0.1f ? "0.0" : (inVal < 1 ? "0" + temp : (temp.IndexOf(".") == -1 ? temp+".0" : temp)));

		return temp;
    }
    
	/// <summary>
	/// Maps any angle into (-180, 180]. For example, 350 becomes -10, and -30 becomes 330 and then
	/// -30 again.
	/// </summary>
	private float fixDegrees(float iVal) {
		while(iVal < 0) {
			iVal += 360;
		}
		while(iVal > 360) {
			iVal -= 360;
		}
		
		if (iVal > 180) {
			iVal -= 360;
		}
		
		return iVal;
	}
	
	public bool validPitch() {
		return true;
	}
	
	public bool validYaw() {
		// After normalising, only a yaw of exactly 180 makes this return false.
		float yaw = fixDegrees(body.transform.localEulerAngles.y);
		return Mathf.Abs(yaw) < 180;
	}
	
	/// <summary>
	/// Left input calls this with false and may roll only while roll is under 25°. Right input
	/// calls it with true and may roll only while roll is above -25°.
	/// </summary>
	public bool validRoll(bool isPositive) {
		float roll = fixDegrees(body.transform.localEulerAngles.z);
		
		if (!isPositive) {
			return roll < 25;
		} else {
			return roll > -25;
		}
	}
	
    /// <summary>
    /// Unity returns Euler angles in 0–360, so the value is normalised to signed degrees for the
    /// ±2° and ±25° checks.
    /// </summary>
    public float getRollDegrees(){
        return fixDegrees(body.transform.localEulerAngles.z);
    }
    
    public float getPitchDegrees(){
        return fixDegrees(body.transform.localEulerAngles.x);
    }
    
	public void inNoFlyZone() {
		// Starts the 10-count no-fly warning that FixedUpdate steps down; it is ignored while the
		// vehicle is not under control.
		if (isGoodToGo()) {
			noFlyTimer = 10;
		}
	}
	
	public void outNoFlyZone() {
		if (isGoodToGo()) {
			// Back to -1, which turns the countdown off before it reaches zero.
			noFlyTimer = -1;
			BatteryIndicator.Instance.FlashArrowMsg("Safe Zone!", 0, false, 1.5f);
		}
	}
	
	/// <summary>
	/// Shared gate for the timer, hints and control. It is false before the start lock is released,
	/// after a crash, and once the level is finished.
	/// </summary>
	public bool isGoodToGo() {
		return isControllable && !BodyTrigger.finish && !crash;
	}
}
