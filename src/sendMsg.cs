/*
 * Flashes Message once, when a Motorcycle-layer object first enters this trigger, with literal
 * backslash-n pairs turned into line breaks. If that layer does not exist, the object destroys
 * itself at Start.
 */
using UnityEngine;

public class sendMsg : MonoBehaviour {
	
	public string Message;
	public bool doPause;
	
	public float pauseTime;
	
	public int arrowID = -1;
	
	private int playerLayer;
	
	void Start(){
		playerLayer = LayerMask.NameToLayer("Motorcycle");
		if(playerLayer < 0){
			
			Debug.LogWarning("Failed to find the Motorcycle layer in your scene!");
			Destroy(gameObject);
		}
	}
	
	
	bool triggered = false;
	
	void OnTriggerEnter( Collider obj ){
		
		if(triggered){ return; }
		
		if(obj.gameObject.layer == playerLayer){
			
			Message = Message.Replace("\\n", "\n");
			
			BatteryIndicator.Instance.FlashArrowMsg(Message,arrowID,doPause,pauseTime, false, 0.0f, 0.0f);
			
			triggered = true;
			
		}
	}
}
