using UnityEngine;

/// <summary>
/// Where the plane starts in a level. Its Start tells the level select that the level has loaded.
/// </summary>
public class StartPoint : MonoBehaviour {
	public static StartPoint self;
	
	void Awake() {
		self = this;
	}
	
	void Start() {
		Menu_LevelSelect_NGUI.Instance.RegisterLevelDidLoad();
	}
}
