using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level's fire effect. Every fire is listed when it wakes, so a cleared level can remove them.
/// </summary>
public class Fire : MonoBehaviour {
	static List<Fire> fires = new List<Fire>();
	
	void Awake() {
		fires.Add(this);
	}
	
	public static void clearList() {
		foreach(Fire fire in fires) {
			if(fire != null) {
				Destroy(fire.gameObject);
			}
		}
		fires.Clear();
	}
}
