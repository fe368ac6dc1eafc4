/*
 * Swings the object along local x at 0.6 units per second within a 0.2-unit span. Because it
 * starts forward at distance 0, the first frame flips direction, so it moves toward -x first.
 */
using UnityEngine;

public class hintArrowAnimate : MonoBehaviour {
	
	float distanceFromObj = 0.0f;
	bool movingForward = true;
	
	float moveSpeed = 0.6f;
	float maxMoveDistance = 0.2f;
	
	void Update(){
		
		float val = moveSpeed * Time.deltaTime;
		
		if(movingForward){
			
			if(distanceFromObj > 0f){
				
				distanceFromObj -= val;
				
				gameObject.transform.localPosition += new Vector3(val,0,0);
				
			}else{
				
				movingForward = false;
				
				
			}
			
			
			
		}else{
			
			if(distanceFromObj < maxMoveDistance){
				
				distanceFromObj += val;
				
				gameObject.transform.localPosition -= new Vector3(val,0,0);
				
			}else{
				
				movingForward = true;
				
			}
			
		}
		
		
	}
	
	
	
}
