using UnityEngine;

public class LoopManager : MonoBehaviour {
	
	
	
	public static LoopManager self;

	public Material mat_loop_enabled;
	public Material mat_loop_disabled;
	public Material mat_loop_hidden;

	// Use this for initialization
	void Start () {
	
		// Assigned in Start, so self is still null during other objects' Awake.
		self = this;
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
