/*
 * Drives one numbered ring, or a beacon, in a level's waypoint sequence. Every instance compares
 * its own id with the shared static currentId each FixedUpdate, and it swaps its materials, hint
 * arrow and radar dot when it becomes current or stops being current. When the player's body flies
 * through the current ring, currentId advances, or the level completes if that ring is marked
 * isLast. A landing ring instead completes the level when the player is in the landing area and
 * nearly stopped. The statics outlive a level, so reset() has to run before a new level's rings
 * start.
 */
using UnityEngine;

public class LoopScript : MonoBehaviour {
	public GameObject innerRing;
	public GameObject outerRing;
	public GameObject arrow;
	
	public static int highestId;
	public static int currentId = 0;
	
	public int id;
	public bool isLast;
	public bool isLanding;
	public bool isBeacon;
	
	/// <summary>
	/// When set, the ring's renderer and collider stay off until currentId first moves past 0. A
	/// beacon hides its inner ring instead. hideUntilFirstRingState records whether they have been
	/// shown.
	/// </summary>
	public bool hideUntilFirstRing = false;
	private bool hideUntilFirstRingState = true;
	
	[HideInInspector]
	public bool isCurrent;
	public static bool did_get_all_loops;
	
	private int playerLayer;
	
	private float scaleVal = 1.0f;
	private float totalTime = 0f;
	
	private bool lastCurrent;
	
	private bool isPlayerLanding = false;
	private bool shownReverseHint = false;
	
	void Awake() {
		// NameToLayer returns -1 for a missing layer, and a collider's layer is never -1, so
		// OnTriggerEnter would then match nothing.
		playerLayer = LayerMask.NameToLayer("Motorcycle");
		if(playerLayer < 0) {
			Debug.LogWarning("Failed to find the Motorcycle layer in the project!", gameObject);
		}
	}
	
	public static void reset() {
		currentId = 0;
		did_get_all_loops = false;
		highestId = 0;
	}
	
	// Use this for initialization
	void Start () {
		if(hideUntilFirstRing) {
			if(!isBeacon) {
				if(GetComponent<MeshRenderer>()) {
					GetComponent<MeshRenderer>().enabled = false;
				}
				if(GetComponent<BoxCollider>()) {
					GetComponent<BoxCollider>().enabled = false;
				}
			}
			else {
				innerRing.SetActive(false);
			}
			hideUntilFirstRingState = false;
		}
		
		// Beacons skip the activation logic and are only added to the radar.
		if(isBeacon) {
			MeshRadar.registerTarget(this.gameObject);
		}
		else {
			MeshRadar.registerTarget(this.gameObject);
			
			// Ring 0 starts as the current ring, and every other ring starts in its inactive look.
			if(id == 0) {
				activateMe();
			}
			else {
				deactivateMe();
			}
			if(id > highestId) highestId = id;
		}
	}
	
	public bool checkCurrent() {
		return currentId == id;
	}
	
	private void FixedUpdate() {
		if(!isBeacon) {
			isCurrent = checkCurrent();
			
			// Comparing with lastCurrent makes activation and deactivation run once per change
			// instead of every step. The radar dot is re-added with forceGreen so the current ring
			// shows green.
			if(isCurrent && !lastCurrent) {
				activateMe();
				
				MeshRadar.removeTarget(this.gameObject);
				MeshRadar.registerTarget(this.gameObject, true);
			}
			else if(lastCurrent && !isCurrent) {
				deactivateMe();
				MeshRadar.removeTarget(this.gameObject);
			}
			
			if(isCurrent) {
				if(outerRing != null) {
					totalTime += Time.fixedDeltaTime;
					
					// The scale pulses between 1.0 and 1.2 every π/2 seconds while the ring spins
					// at 30 degrees per second. For example, at totalTime 0.25, sin(0.5)≈0.48
					// gives a scale of about 1.096.
					scaleVal = 1f + (Mathf.Abs(Mathf.Sin(totalTime*2.0f))*0.2f);
					
					outerRing.transform.localScale = new Vector3(scaleVal, scaleVal, 1f);
					outerRing.transform.localEulerAngles = new Vector3(0f, 0f, totalTime * 30f);
				}
			}
		}
		
		lastCurrent = isCurrent;
		
		if(hideUntilFirstRing) {
			if(currentId > 0 && !hideUntilFirstRingState) {
				if(!isBeacon) {
					if(GetComponent<MeshRenderer>()) {
						GetComponent<MeshRenderer>().enabled = true;
					}
					if(GetComponent<BoxCollider>()) {
						GetComponent<BoxCollider>().enabled = true;
					}
				}
				else {
					innerRing.SetActive(true);
				}	
				hideUntilFirstRingState = true;
			}
		}
	}
	
	void activateMe() {
		if(outerRing) {
			outerRing.SetActive(true);
			if(outerRing.renderer && outerRing.renderer.material && LoopManager.self) {
				outerRing.renderer.material = LoopManager.self.mat_loop_enabled;
			}
		}
		
		if(innerRing) {
			if(innerRing.renderer && innerRing.renderer.material && LoopManager.self) {
				innerRing.renderer.material = LoopManager.self.mat_loop_enabled;
				foreach(Transform child in innerRing.transform) {
					if(child.renderer && LoopManager.self) {
						child.renderer.material = LoopManager.self.mat_loop_enabled;
					}
				}
			}
		}
		
		if(Persistent.self.hintArrowEnabled) {
			if(arrow != null) {
				arrow.SetActive(true);
			}
		}
	}
	
	void deactivateMe() {
		if(outerRing) {
			outerRing.SetActive(false);
			// Passed rings (id below currentId) get the hidden material, and later rings the
			// disabled one. OnTriggerEnter calls this before incrementing currentId, so a passed
			// ring first gets the disabled material, then the hidden one when FixedUpdate sees it
			// stop being current.
			outerRing.renderer.material = (id < currentId) ? LoopManager.self.mat_loop_hidden : LoopManager.self.mat_loop_disabled;
		}
		if(innerRing) {
			if(!isBeacon) {
				if(innerRing.renderer && innerRing.renderer.material && LoopManager.self != null) {
					innerRing.renderer.material = (id < currentId) ? LoopManager.self.mat_loop_hidden : LoopManager.self.mat_loop_disabled;
					foreach(Transform child in innerRing.transform) {
						if(child.renderer && LoopManager.self) {
							child.renderer.material = (id < currentId) ? LoopManager.self.mat_loop_hidden : LoopManager.self.mat_loop_disabled;
						}
					}
				}
			}
			else {
				innerRing.transform.localScale *= 0.2f;
			}
			
			if(innerRing.particleSystem) {
				innerRing.particleSystem.enableEmission = false;
			}
			
			if(innerRing.particleSystem) {
				innerRing.particleSystem.Stop();
			}
			if(innerRing.particleEmitter) {
				innerRing.particleEmitter.enabled = false;
			}
		}
		if(arrow) {
			arrow.SetActive(false);
		}
	}
	
	void Update() {
		// On level 20 the current ring acts as a tether. At 200 m or more from the body the level
		// crashes; otherwise the distance is shown, with an extra instruction during the first 5
		// seconds.
		if(Menu_LevelSelect_NGUI.Instance != null && Menu_LevelSelect_NGUI.Instance.currentLevelID == 20 && isCurrent) {
			float distanceToWaypoint = Vector3.Distance(transform.position, Motorcycle_Controller.Instance.body.transform.position);
			if(distanceToWaypoint >= 200) {
				Menu_LevelSelect_NGUI.Instance.LevelCrash();
			}
			else {
				BatteryIndicator.Instance.FlashArrowMsg("Waypoint distance: "+distanceToWaypoint.ToString("F2")+"m" + (Persistent.self.timeSinceLevelStart <= 5.0f ? "\nYou need to pass through all waypoints!" : string.Empty), -1, false, 0f, false, 200, distanceToWaypoint);
			}
		}
		
		if(!isBeacon) {
			if(isLanding) {
				if(BodyTrigger.inLandingArea && !BodyTrigger.finish) {
					if(!Motorcycle_Controller.Instance.crash) {
						planeContact();
					}
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider obj) {
		// Landing rings are handled through Update and planeContact, not by passing through them.
		if(isLanding) {
			return;
		}
		
		if(obj.gameObject.layer == playerLayer) {
			if(obj.GetComponent<BodyTrigger>() && checkCurrent() && Motorcycle_Controller.Instance != null) {
				SoundHandler.playClip(SoundHandler.self.clip_pop);
				deactivateMe();

				if(isLast) {
					Menu_LevelSelect_NGUI.Instance.LevelComplete();
				}
				else {
					currentId++;
				}
			}
		}
	}
	public void planeContact() {
		if(isLanding) {
			bool landingSpeedResult;
			
			float flightSpeed = Motorcycle_Controller.Instance.forwardSpeed;
			
			// Completion needs a forward speed within ±0.5 in either direction; a faster contact
			// leaves the level running.
			if(Mathf.Abs(flightSpeed) < 0.5f) { // Check that your speed is slow enough
				landingSpeedResult = true;
			}
			else {
				landingSpeedResult = false;
			}

			if(landingSpeedResult) {
				// The landing ring's id equals currentId only if every earlier ring was passed.
				did_get_all_loops = checkCurrent(); // If they've nailed all the loops, set as true.
				Menu_LevelSelect_NGUI.Instance.LevelComplete();
			}
			
			// This hint is shown at most once per ring instance, and only on level 1 with
			// autopilot off.
			if(!shownReverseHint && Menu_LevelSelect_NGUI.Instance.currentLevelID == 1 && !autoPilot.self.enabled) {
				shownReverseHint = true;
				BatteryIndicator.Instance.FlashArrowMsg("Use reverse if you overshoot!", 2, false, 20f, false, 0f, 0f);
			}
		}
	}
}
