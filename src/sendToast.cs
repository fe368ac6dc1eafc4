/*
 * On entry by a layer 8 object, flashes the override text if it is non-empty and autopilot landing
 * is on, and toastMessage otherwise. It then destroys itself, so it fires once.
 */
using UnityEngine;

public class sendToast : MonoBehaviour {
	
	public string toastMessage;
	public string toastMessageAutoPilotOverride;
	
	void OnTriggerEnter( Collider CollisionObj ){
		
		if(CollisionObj.gameObject.layer == 8){
			
			toastMessage = toastMessage.Replace("\\n", "\n");
			toastMessageAutoPilotOverride = toastMessageAutoPilotOverride.Replace("\\n", "\n");
			
			BatteryIndicator.Instance.FlashArrowMsg(((toastMessageAutoPilotOverride != string.Empty) && autoPilot.self.enabled && autoPilot.self.autoLandingEnabled)?toastMessageAutoPilotOverride : toastMessage, -1,false,3.0f, false, 0.0f, 0.0f);
			
			Destroy(gameObject);
		}
	}
	
}
