/*
 * Draws a minimap where each registered target gets a pooled dot parented to the radar quad. texes
 * and targetList are parallel lists: index i of one pairs with index i of the other,
 * registerTarget appends to both, and removeTarget removes both at the same index. On each Update
 * while the player can steer, the quad is placed at a fixed screen spot and rotated by the body's
 * heading. Each dot is then moved to its target's offset on the ground plane.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshRadar : MonoBehaviour {
	public static float boundaryScalar = 0.48f;
	public static float dotScale = 0.05f;
	
	public Material mat_green;
	public Material mat_white;
	public Material mat_grey;

	public static List<GameObject> texes = new List<GameObject>();
	public static List<GameObject> targetList = new List<GameObject>();
	
	public static Vector2 staticPosition;
	
	public static int frameCount = 0;
	
	private Rect defaultRect;
	
	public Camera mainCam;
	public static MeshRadar self;
	
	void Start () {
		self = this;
	}
	
	void Awake() {
		self = this;
	}
	
	public static void setPos() {
		if(self != null) {
			self.transform.position = self.mainCam.ScreenToWorldPoint(new Vector3(Screen.width * 0.26222f, Screen.height * 0.1432f, 0.666f));
		}
	}
	
	void Update() {
		if(Motorcycle_Controller.Instance != null && Motorcycle_Controller.Instance.isControllable && !BodyTrigger.finish && !Motorcycle_Controller.Instance.crash) {

			setPos();
			
			transform.localEulerAngles = new Vector3(0f, 0f, Motorcycle_Controller.Instance.body.transform.eulerAngles.y);
		
		for(int i = 0; i < targetList.Count; i++) {
				
				if(targetList[i] != null) {
						
					Vector2 mePos = new Vector2(Motorcycle_Controller.Instance.body.position.x, Motorcycle_Controller.Instance.body.position.z);
					Vector2 pos = new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.z) - mePos;
		
					// Offsets are measured in units of 100. Targets farther away are clamped to
					// the rim and drawn at 80% size.
					pos /= 100f;
		
					if(pos.magnitude > 1f) {
						pos = pos.normalized;
						
						texes[i].transform.localScale = (Vector3.one * dotScale) * 0.8f;
					}
					else {
						texes[i].transform.localScale = Vector3.one * dotScale;
					}
					
					// Easing by sin(m·π/2): a target 50 units away has m 0.5, is scaled by about
					// 0.707 to 0.354, then by boundaryScalar to about 0.17. A clamped target ends
					// at 0.48.
					pos *= Mathf.Sin((pos.magnitude * Mathf.PI) / 2f);
					
					pos *= boundaryScalar;
					
					texes[i].transform.localPosition = new Vector3(pos.x, pos.y, texes[i].transform.localPosition.z);
				}
			}
		}
		frameCount++;
	}
	
	public static void registerTarget(GameObject inObj, bool forceGreen = false) {
		if(self == null) {
			// Falls back to the quad held by Persistent when self is not yet set.
			self = Persistent.self.radar_quad.GetComponent<MeshRadar>();
		}
		
		if(self != null) {
			GameObject obj = PoolManager.make("radarsphere");
			obj.transform.parent = self.transform;

			targetList.Add(inObj);
			texes.Add(obj);
			
			LoopScript ls = inObj.GetComponent<LoopScript>();
			
			bool temp = false;

			if(ls != null) {
				if(ls.isBeacon) {
					obj.renderer.material = self.mat_white;
				}
				else if(forceGreen) {
					obj.renderer.material = self.mat_green;
					temp = true;
				}
				else {
					obj.renderer.material = self.mat_grey;
				}
			}
		
			// The green current ring's dot sits at a different depth from the others. Targets
			// without a LoopScript keep the pooled object's material.
			obj.transform.localPosition = new Vector3(0f, 0f, temp ? -0.08f : -0.06f);
			obj.transform.localScale = Vector3.one * dotScale;
			obj.transform.localEulerAngles = Vector3.zero;
		
		}
	}
	
	public static void removeTarget(GameObject inObj) {
			int id = targetList.IndexOf(inObj);
			
			if(id > -1) {
				GameObject tex = texes[id];
				if(tex != null) {
					Destroy(tex);
				}
				targetList.RemoveAt(id);
				texes.RemoveAt(id);
			}
	}

	public static void clearTargets() {
			frameCount = 0;
			
			if(targetList != null) {
				// The loop walks backward because removeTarget shrinks the list it is reading
				// from.
				for(int i = (targetList.Count-1); i >= 0; i--) {
					removeTarget(targetList[i]);
				}
			}
			
			targetList = new List<GameObject>();
			texes = new List<GameObject>();
	}
}
