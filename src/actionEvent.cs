/*
 * Runs a timed event once something enters this trigger. For actionTime seconds the stall action
 * keeps the joystick stalled, slows the vehicle and flashes warnings. After that it restores the
 * lever and clears the stall.
 */
using UnityEngine;

public class actionEvent : MonoBehaviour {
	
	public enum Actions {
		stall
	};
	public Actions Action;
	
	public float actionTime;
	
	public float nextMsgCounter = 1.0f;
	
	float curActionTime;
	
	bool actionActive;
	
	float storedLeverPosition;
	
	void OnTriggerEnter( Collider Obj ){
		
		actionActive = true;
		
	}
	
	
	void Update () {
		
		if(!actionActive){ return; }
		
		if(curActionTime <= actionTime){
		
			curActionTime += Time.deltaTime;
			
			nextMsgCounter += Time.deltaTime;
			
			switch(Action){
				
			case Actions.stall: 
				
				// Only on the first stall frame, while isStalled is still false, the alarm starts
				// and the lever's y is saved for the restore.
				if(!Joystick_NGUI.Instance.isStalled){
					
					SoundHandler.playClip(SoundHandler.self.clip_alarm,true,true,1.0f);
					storedLeverPosition = Lever_NGUI.Instance.PercentMovement.y;
				}
				
				
				
				Joystick_NGUI.Instance.isStalled = true;
					
				// nextMsgCounter starts at 1, so the first second shows the stall text. After that
				// the counter drops to 0 and cycles: one second of stall text, then one second of
				// the altitude warning.
				if(curActionTime < 1.0f || nextMsgCounter < 1.0f){
					
					BatteryIndicator.Instance.FlashArrowMsg("Engine stall!", -1, false, 0.0f, true, 0.0f, 0.0f);
					
				}else if(nextMsgCounter >= 1.0f && nextMsgCounter < 2.0f){
					
					BatteryIndicator.Instance.FlashArrowMsg("Heavy altitude drop!\nPull flightstick back now!", -1, false, 0.0f, true, 0.0f, 0.0f);
					
				}else{
					
					nextMsgCounter = 0.0f;
					
				}
			
				StartCoroutine(Motorcycle_Controller.Instance.NaturalStopVehicle());
				
				break;	
			}
			
			
		}else{
			
			switch(Action){
				
			case Actions.stall:
				
				actionActive = false;
				// Zeroing the timer lets a later trigger entry run the event again.
				curActionTime = 0.0f;
				
				SoundHandler.playClip(SoundHandler.self.clip_alarm,false,false,1.0f);
				
				Joystick_NGUI.Instance.isStalled = false;
				
				Lever_NGUI.Instance.SetPosition(new Vector2(0.0f,storedLeverPosition),true,true);
				
				BatteryIndicator.Instance.FlashArrowMsg("Engine state recovered!", -1, false, 0.0f, false, 0.0f, 0.0f);
					
				break;	
			}
		}
		
		
		
	}
}
