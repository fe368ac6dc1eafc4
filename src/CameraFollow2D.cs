using UnityEngine;

/// <summary>
/// On the main camera. In oldMode the camera stays at its menu place; otherwise it eases toward
/// camPosTarget and turns toward camLookTarget.
/// </summary>
public class CameraFollow2D : MonoBehaviour {
	public static CameraFollow2D self;
	
	public bool oldMode = true;
	public GameObject camPosTarget;
	public Transform camLookTarget;
	
	public float followSpeed = 5f;
	
	private Vector3 menuPosition;
	private Quaternion menuRotation;
	
	void Awake() {
		self = this;
		menuPosition = transform.position;
		menuRotation = transform.rotation;
	}
	
	public static void setCamPos() {
		if(self != null) {
			self.transform.position = self.menuPosition;
			self.transform.rotation = self.menuRotation;
		}
	}
	
	public static void instantUpdate() {
		if(self != null) {
			self.follow(1f);
		}
	}
	
	void LateUpdate() {
		if(!oldMode) {
			follow(Time.deltaTime * followSpeed);
		}
	}
	
	void follow(float amount) {
		if(camPosTarget != null) {
			transform.position = Vector3.Lerp(transform.position, camPosTarget.transform.position, amount);
		}
		if(camLookTarget != null && camLookTarget.position != transform.position) {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(camLookTarget.position - transform.position), amount);
		}
	}
}
