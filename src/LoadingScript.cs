/*
 * Adds one to the "numLoads" count in PlayerPrefs on Awake, then loads scene index 1 on the first
 * LateUpdate.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour {

	private bool calledLoad = false;
	
	void Awake() {
		int numLoads = PlayerPrefs.GetInt("numLoads", 0);
		numLoads += 1;
		PlayerPrefs.SetInt("numLoads", numLoads);
		
	}
	
	void LateUpdate() {
	
		if(!calledLoad) {
      		// Set first so later frames never request the load again.
      		calledLoad = true;
	      	Application.LoadLevel(1);
      	}
	}

}
