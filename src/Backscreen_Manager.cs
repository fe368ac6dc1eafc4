using UnityEngine;

/// <summary>
/// The window that the phone's back key opens. While it is open the game is paused and the
/// buttons, the lever, the stick and the briefing ignore input.
/// </summary>
public class Backscreen_Manager : MonoBehaviour {
	public static Backscreen_Manager Instance;
	
	public GameObject Window;
	
	private bool _windowState = false;
	public bool windowState
	{ get {return _windowState;} private set { _windowState = value; } }
	
	void Awake() {
		Instance = this;
	}
	
	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			windowState = !windowState;
			Window.SetActive(windowState);
			// The level select wakes only once it has been shown.
			if(Menu_LevelSelect_NGUI.Instance != null)
				Menu_LevelSelect_NGUI.Instance.togglePause(windowState);
		}
	}
}
