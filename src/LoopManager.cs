using UnityEngine;

public class LoopManager : MonoBehaviour {
	
	
	
	public static LoopManager self;

	public Material mat_loop_enabled;
	public Material mat_loop_disabled;
	public Material mat_loop_hidden;

	// Use this for initialization
	void Awake () {
	
		// Assigned in Awake, so self is set before any ring's Start.
		self = this;
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
