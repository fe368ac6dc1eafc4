/*
 * When the Motorcycle-layer object enters this trigger while autopilot landing is on, moves the
 * plane to the approach point beside the goal; a missing layer is only logged.
 */
using UnityEngine;

public class forceStopAutoPilot : MonoBehaviour {
	
	int playerLayer;
	
	void Awake(){
		
		playerLayer = LayerMask.NameToLayer("Motorcycle");
		
		if(playerLayer < 0){
			
			Debug.LogWarning("Failed to find the Motorcycle layer in your project!",gameObject);
			
		}
		
	}
	
	void OnTriggerEnter( Collider obj ){
		
		if(obj.gameObject.layer == playerLayer && autoPilot.self.enabled && autoPilot.self.autoLandingEnabled){
			
			autoPilot.self.teleportPlayerToGoal();
			
		}
	}
}
