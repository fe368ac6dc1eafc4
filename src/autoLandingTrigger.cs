/*
 * Turns the autopilot on when an object on the Motorcycle layer enters this trigger.
 */
using UnityEngine;

public class autoLandingTrigger : MonoBehaviour {
	
	int playerLayer;
	
	void Start(){
		playerLayer = LayerMask.NameToLayer("Motorcycle");
	}

	void OnTriggerEnter( Collider obj ){
		if(obj.gameObject.layer == playerLayer){
			
			autoPilot.self.isActive = true;
			
		}
	}
	
}
