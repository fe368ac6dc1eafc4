/*
 * Turns the object about y at spinSpeed plus up to 0.2 random degrees per second; a zero or
 * negative speed stops it.
 */
using UnityEngine;

public class skySpin : MonoBehaviour {
	
	public float spinSpeed;
	
	void Update(){
		
		if(spinSpeed <= 0.0f){ return; }
		
		float off = Random.Range(0.0f,0.2f);
		
		Vector3 angle = transform.rotation.eulerAngles;
		
		
		angle.y += Time.deltaTime * (spinSpeed+off);
		
		
		transform.rotation =  Quaternion.Euler(angle);
		
		
	}
	
	
}
