using UnityEngine;

/// <summary>
/// The game's settings and counters, kept for the whole run. The two options are stored in
/// PlayerPrefs, so they survive a restart of the game.
/// </summary>
public class Persistent : MonoBehaviour {
	public static Persistent self;
	
	public bool testing = false;
	public bool disableAds = false;
	
	public bool analogue = true;
	
	public bool hintArrowEnabled = false;
	public bool autoTakeoffEnabled = false;
	
	public int CRASH_REASON_TOOCLOSE = 0;
	public int CRASH_REASON_CRASH = 1;
	public int CRASH_REASON_ROUGH_LANDING = 2;
	public int CRAASH_REASON_OUT_OF_MISSILES = 3;
	public int CRAASH_REASON_OOB = 4;
	public int crash_reason = 0;
	
	public float timeSinceLevelStart = 0f;
	public float toastTimer = 0f;
	public int levelsIncompleteWaypoints = 0;
	public int notLeftGroundCrashCount = 0;
	
	public GameObject radar_quad;
	public GameObject velo_quad;
	
	void Awake() {
		self = this;
		hintArrowEnabled = PlayerPrefs.GetInt("hintArrowEnabled", 0) == 1;
		autoTakeoffEnabled = PlayerPrefs.GetInt("autoTakeoffEnabled", 0) == 1;
	}
	
	void Start() {
		// The saved assisted takeoff switches the autopilot on again.
		if(autoPilot.self != null) {
			autoPilot.self.enabled = autoTakeoffEnabled;
		}
	}
	
	void Update() {
		if(Menu_LevelSelect_NGUI.Instance != null && Menu_LevelSelect_NGUI.Instance.playing) {
			timeSinceLevelStart += Time.deltaTime;
		}
	}
	
	public void showIntro() {
		Menu_Intro.Instance.optionsMenu.SetActive(false);
		Menu_Intro.Instance.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Option 0 is assisted takeoff and option 1 is the hint arrows, as SetSliderState numbers them.
	/// </summary>
	public void AskDialogOptionSelected(int option, bool state) {
		if(option == askDialogType.ASSISTED_AUTOPILOT) {
			autoPilot.self.enabled = state;
			autoPilot.self.SetAutoTakeOff(state);
			PlayerPrefs.SetInt("autoTakeoffEnabled", state ? 1 : 0);
		}
		else if(option == 1) {
			hintArrowEnabled = state;
			PlayerPrefs.SetInt("hintArrowEnabled", state ? 1 : 0);
		}
		PlayerPrefs.Save();
	}
}
