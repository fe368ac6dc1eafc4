/*
 * Pins a speedometer to the upper left of the screen and turns its needle toward the vehicle's
 * forward speed each frame. This stops once the level finishes or the vehicle crashes.
 */
using UnityEngine;

public class MeshVelo : MonoBehaviour {
	
	
	public static MeshVelo self;
	
	public Camera mainCam;
	
	public GameObject needleHolder;
	
	
	
	// Use this for initialization
	void Awake () {
	
		self = this;
	
		
	}
	
	public static void setPos(){
	
		if(self != null){
			self.transform.position = self.mainCam.ScreenToWorldPoint(new Vector3(Screen.width*0.075f, Screen.height*0.73f,0.666f));
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
		if(Motorcycle_Controller.Instance != null && !BodyTrigger.finish && !(Motorcycle_Controller.Instance.crash) ){
			setPos();		

			if(needleHolder != null){
				float r = Motorcycle_Controller.Instance.forwardSpeed;
 
				// Speed 14 gives 1 percent, times 300 gives a needle angle of -300 degrees.
				// Negative speeds hold the needle at zero.
				float percentage = (r*100)/1400;
				
				percentage *= 300;
				
				if(percentage < 0)
					percentage = 0;
			
				needleHolder.transform.localEulerAngles = new Vector3(0,0, Mathf.LerpAngle(needleHolder.transform.localEulerAngles.z, percentage*(-1), Time.deltaTime));
			}
		}
	}
}
