/*
 * At Start, casts a ray straight down from each child and moves the child to the hit point; a
 * child with nothing below stays put.
 */
using UnityEngine;

public class snapChildrenToGround : MonoBehaviour {
	
	void Start(){
		
		int childCount = transform.childCount;
		
		for(int child = 0; child < childCount; child ++){
			
			GameObject childObject = transform.GetChild(child).gameObject;
			
			RaycastHit rayHit = new RaycastHit();
			
			if(Physics.Raycast(childObject.transform.position,Vector3.down,out rayHit)){
				
				childObject.transform.position = rayHit.point;
				
			}
			
		}
	}
}
