/*
 * Runs an optional two-phase autopilot from Update. First, while takeoff is incomplete and auto
 * takeoff is on, it holds the lever and joystick until altitude passes 1. Then, within 40
 * horizontal units of the "loop_finish" object and at or below altitude 20, it steers toward that
 * goal and bleeds engine power. The first instance becomes the static self used by triggers and
 * message senders. ResetAutoPilot restarts the sequence, and teleports move the plane to an
 * approach point beside the goal.
 */
using UnityEngine;
using System.Linq;

public class autoPilot : MonoBehaviour {
	
	
	/// <summary>
	/// This public field hides the inherited Behaviour.enabled, so autoPilot.self.enabled reads
	/// this flag rather than whether the component runs.
	/// </summary>
	public bool enabled = false;
	public bool autoLandingEnabled = true;
	
	public bool teleportImpossibleLanding = true;
	
	bool _isActive = false;	
	public bool isActive
	{
		get { return _isActive; }
		set { _isActive = value;}
	}
	
	bool isTakeoffComplete = false;
	bool isLandingComplete = false;
	
	Transform levelGoalPos;
	
	GameObject PlaneBody;
	
	public GameObject debugBall;
	
	float joystickVal = 0.0f;
	
	float joystickXPos = 0.0f;
	
	public static autoPilot self;
	
	void Awake(){
		
		// Only the first instance registers; later instances leave self unchanged.
		if(!self){
			
			self = this;
			
		}
		
	}
	
	/// <summary>
	/// Clearing both phase flags makes the next Update begin auto takeoff again. The controls are
	/// released only when both UI singletons exist.
	/// </summary>
	public void ResetAutoPilot(){
		
		isActive = false;
		isTakeoffComplete = false;
		isLandingComplete = false;
		
		if(Lever_NGUI.Instance!= null && Joystick_NGUI.Instance != null){
			
			Lever_NGUI.Instance.ToggleAutoPilot(false);
			Joystick_NGUI.Instance.ToggleAutoPilot(false);
			
		}
		
	}
	
	public void SetAutoTakeOff(bool isEnabled){
		
		Persistent.self.autoTakeoffEnabled = isEnabled;
		
	}
	
	void Update(){
		
		
		if(Motorcycle_Controller.Instance != null){
			
			// The goal is looked up by name every frame while landing is on; teleportPlayerToGoal
			// depends on this cached transform.
			if(enabled && autoLandingEnabled){	levelGoalPos = GameObject.Find("loop_finish").transform; }
			PlaneBody = Motorcycle_Controller.Instance.body.gameObject;
			
		}
		
		
		if(enabled && Lever_NGUI.Instance != null && Joystick_NGUI.Instance != null){
			
			// At altitude 1 or less the lever goes fully up and the joystick fully down. Once
			// altitude passes 1, control is released with the lever left at 1.
			if(!isTakeoffComplete && Persistent.self.autoTakeoffEnabled){ // Auto take off not complete & enabled
				
				if(!isActive){  if(Motorcycle_Controller.Instance.altitude <= 1.0f){ // Set autopilot state if ready to start new task
						
						isActive = true;
						Lever_NGUI.Instance.ToggleAutoPilot(true);
						Lever_NGUI.Instance.SetPosition(new Vector3(0.0f,1f),true,false);
						
						Joystick_NGUI.Instance.ToggleAutoPilot(true);
						Joystick_NGUI.Instance.SetPosition(new Vector3(0.0f,-1f),true);
					}}
				
				if(isActive){  if(Motorcycle_Controller.Instance.altitude > 1.0f){ // Take off is complete. De-activate autopilot.
						
						isActive = false;
						Lever_NGUI.Instance.ToggleAutoPilot(false);
						Lever_NGUI.Instance.SetPosition(new Vector2(0.0f,1.0f),true,false);
						
						Joystick_NGUI.Instance.ToggleAutoPilot(false);
						Joystick_NGUI.Instance.ResetPosition();
						
						isTakeoffComplete = true;
						
					}}
				
				
			}else if(!isLandingComplete && autoLandingEnabled){ // Auto take off done. Preflight for landing.
				
				// Heights are zeroed so the 40-unit range is a horizontal distance.
				Vector3 aiPos = new Vector3(PlaneBody.transform.position.x,0.0f,PlaneBody.transform.position.z);
				Vector3 goalPos = new Vector3(levelGoalPos.position.x,0.0f,levelGoalPos.position.z);
				
				if(Vector3.Distance(goalPos,aiPos) <= 40.0f){ // Let's land for once in our lives.
					
					if(Motorcycle_Controller.Instance.altitude <= 20.0f){ //Checks for realistic height for landing.
					
						
						if(!isActive){ // Toggle autopilot if it's not active. (When first entering AutoPilot)
						
							isActive = true;
						
							if(teleportImpossibleLanding){ // Teleport player for auto land.
							
								// Teleports unless the horizontal offset from the goal lies 80 to
								// 100 degrees from the goal's up axis.
								if(!checkPlayerEntryPosition(levelGoalPos,PlaneBody.transform.position)){ // If plane isn't full width of auto pilot trigger, it will fail. Fix it.
								
									teleportPlayer(levelGoalPos);	
									BatteryIndicator.Instance.FlashArrowMsg("Alert! Auto Piloting cannot land from this position!", -1, false, 0.0f, false, 0.0f, 0.0f);
							
								}
								
							}
							
						}
					
								
						
						// Above is checks and start-up. Below is auto pilot code
						
						
						
						Lever_NGUI.Instance.ToggleAutoPilot(true);
						// Below altitude 0.5 and more than 9 units from the goal, the lever is 1 -
						// 2 * altitude / distance; altitude 0.4 at distance 16 gives 0.95, and
						// altitude 0 gives an infinite quotient and a lever of 1. Otherwise the
						// lever is pulled to -1.
						Lever_NGUI.Instance.SetPosition(new Vector2(0.0f, (((Motorcycle_Controller.Instance.altitude < 0.5f) && (Vector3.Distance(levelGoalPos.position,PlaneBody.transform.position) > 9.0f)) ? 
							1+(-2 / ((Vector3.Distance(levelGoalPos.position,PlaneBody.transform.position))/Motorcycle_Controller.Instance.altitude)) : -1)),true,false);
						
						BodyTrigger.self.enabled = false;
						Joystick_NGUI.Instance.ToggleAutoPilot(true);
						
						float maxAltitude = 40.0f;
				
						float perHeight = Motorcycle_Controller.Instance.altitude;
						
						// The target is altitude / 22.857, and altitude is at most 20 here, so the
						// modulo never wraps. Lerp keeps only a deltaTime share of the old value:
						// altitude 10, previous 0.5 and deltaTime 0.02 give 0.4375 + 0.0625 * 0.02
						// = 0.43875.
						joystickVal = Mathf.Lerp(((perHeight / (maxAltitude/1.75f))%1.0f), joystickVal, Time.deltaTime); 
		
						
						
						Joystick_NGUI.Instance.SetPosition(new Vector2(Joystick_NGUI.Instance.PercentMovement.x,joystickVal),true);
						
						if(Motorcycle_Controller.Instance.forwardSpeed >= 0.2f){
						
							// Drains power at 0.02 * (2 - joystickVal) per second, so a
							// joystickVal of 0.4375 removes 0.03125 per second.
							Motorcycle_Controller.Instance.enginePercent -= (0.02f * ((1.0f + (1.0f - (joystickVal)))) * Time.deltaTime);
							
						}
						
						
						if(Vector3.Distance(levelGoalPos.position,PlaneBody.transform.position) >= 2.0f){
							// Atan2 of the x then z offsets measures heading from +z toward +x,
							// the same convention as the y Euler angle.
							float goalYAngle = Mathf.Atan2(levelGoalPos.position.x-PlaneBody.transform.position.x, levelGoalPos.position.z-PlaneBody.transform.position.z) * Mathf.Rad2Deg;
							goalYAngle = fixDegrees(goalYAngle);
							float aiYAngle = fixDegrees(PlaneBody.transform.eulerAngles.y);
						
							float dir = getAIDirection(aiYAngle, goalYAngle);
						
							// At altitude 1 or below, steering is cut to a third.
							joystickXPos = (Motorcycle_Controller.Instance.altitude > 1)? dir:(dir / 3);
							
							
							Joystick_NGUI.Instance.SetPosition(new Vector2(joystickXPos,Joystick_NGUI.Instance.PercentMovement.y),true);
						}
						
					}else{
						
						// In range but above altitude 20, the plane is moved to the approach point
						// instead of landing.
						teleportPlayer(levelGoalPos);
						
						BatteryIndicator.Instance.FlashArrowMsg("Alert! Altitude too high, cannot land from this location!", -1, false, 0.0f, false, 0.0f, 0.0f);
					}	
				}
				
			}
		}
		
	}
	
	public void teleportPlayerToGoal(){
		
		teleportPlayer(levelGoalPos);
		
	}
	
	/// <summary>
	/// Places the plane 50 units along the goal's negative right axis and 2 along its negative
	/// forward axis. It faces the goal in yaw, with a fixed 20 degree pitch.
	/// </summary>
	void teleportPlayer( Transform goalPos ){
		
		Vector3 pos = goalPos.position - (goalPos.right * 50) - (goalPos.forward * 2);	
		Vector3 euler = new Vector3(20.0f,Quaternion.LookRotation((goalPos.position - pos).normalized).eulerAngles.y,0.0f);
		
		Quaternion rot = Quaternion.Euler(euler);
		
		Motorcycle_Controller.Instance.setPlanePosition(pos, rot, false);
		
	}
	
	
	bool checkPlayerEntryPosition(Transform goalPos,Vector3 planePos){
		
		Vector3 goalV3 = new Vector3(goalPos.position.x, 0, goalPos.position.z);
		Vector3 planeV3 = new Vector3(planePos.x,0,planePos.z);
		
		float angle = Vector3.Angle(planeV3 - goalV3, goalPos.up);
		
		if(angle >= 80 && angle <= 100){
			
			return true;
			
		}
		
		return false;
		
	} 
	
	
	/// <summary>
	/// Wraps angles into the range from -180 to 180: -450 becomes -90, then 270, then -90; 370
	/// becomes 10; exactly 360 becomes 0.
	/// </summary>
	float fixDegrees( float value ){
		
		for(;value < 0; value += 360);
		for(;value > 360; value -= 360);
		
		if(value > 180){	value -= 360;}
		
		return value;
		
	}
	
	/// <summary>
	/// Returns 1 to raise the heading and -1 to lower it, branching on current's quadrant. It
	/// returns 0 when current is exactly 0, a value no branch covers. For example, current -30 and
	/// target 120 differ by 150, which is not over 180, so the result is 1.
	/// </summary>
	float getAIDirection(float current, float target){
		
		float changeMod = 0.0f;
		
		if(current > 90.0f){
			if(target < 82.0f && target >= 0.0f){
				
				changeMod = -1.0f;
				
			}else if(target > -90.0f && target < 0.0f){
				if(current-target <= 180.0f){
					
					changeMod = -1.0f;
				}else{
					
					changeMod = 1.0f;
				}
			}else if(target > 92.0f){
				if(current > target){
					
					changeMod = -1.0f;
				}else{
					
					changeMod = 1.0f;
				}
			}else{
				
				changeMod = 1.0f;
			}
		}
		if(current < -90.0f){
			if(target > -90.0f && target <= 0.0f){
				
				changeMod = 1.0f;
			}else if(target < 90.0f && target > 0.0f){
				if(target-current <= 180.0f){
					
					changeMod = 1.0f;
				}else{
					
					changeMod = -1.0f;
				}
			}else if(target < -90.0f){
				if(current > target){
					
					changeMod = -1.0f;
				}else{
					
					changeMod = 1.0f;
				}
			}else{
				
				changeMod = -1.0f;
			}
		}
		
		if(current >= -90.0f && current < 0){
			
			if(target < -90.0f){
				
				changeMod = -1.0f;
			}else if(target > 90.0f){
				
				if(target-current > 180.0f){
					
					changeMod = -1.0f;
				}else{
					
					changeMod = 1.0f;
				}
			}else if(target >= -90.0f && target < 0){
				
				if(current < target){
					
					changeMod = 1.0f;
				}else{
					
					changeMod = -1.0f;
				}
			}else{
				
				changeMod = 1.0f;
			}
		}
		
		if(current <= 90.0f && current > 0){
			
			if(target > 90.0f){
				
				changeMod = 1.0f;
			}else if(target < -90.0f){
				
				if(current-target > 180.0f){
					
					changeMod = 1.0f;
				}else{
					
					changeMod = -1.0f;
				}
			}else if(target <= 90.0f && target > 0){
				
				if(current > target){
					
					changeMod = -1.0f;
				}else{
					
					changeMod = 1.0f;
				}
			}else{
				
				changeMod = -1.0f;
			}
		}
		
		return changeMod;
	}
	
}
