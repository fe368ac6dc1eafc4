/*
 * Keeps one scene-wide instance that switches between the in-game result, failure, briefing and
 * controls screens. Each show method first calls clearMe, so only one screen is visible at a time.
 * showLevelPassed reads LoopScript.did_get_all_loops to choose the penalty message and the wing
 * badges.
 */
using UnityEngine;

public class Menu_Ingame: MonoBehaviour {
	public static Menu_Ingame Instance;
	
	public GameObject WinScreen;
	public GameObject WinScreenLastLevel;
	public GameObject FailScreen;
	public GameObject BriefScreen;
	
	public UILabel CrashReason;
	public UISprite LeftWing;
	public UISprite RightWing;
	
	public GameObject ControlsOverlay;
	
	public UITweener GearTween;
	
	int lastViewedBrief = -1;
	
	void Awake() {
		// A second copy destroys its own GameObject, so Instance keeps pointing at the first one.
		if(!Instance) {
		    Instance = this;
		}
		else {
			Debug.LogWarning("You have multiple Menu_Ingame.cs scripts in your scene!", gameObject);
			Destroy(gameObject);
		}
	}
	
	public void clearMe() {
		WinScreen.SetActive(false);
		WinScreenLastLevel.SetActive(false);
		FailScreen.SetActive(false);
		BriefScreen.SetActive(false);
		ControlsOverlay.SetActive(false);
		
		BatteryIndicator.Instance.StopAll();
	}
	
	public void showBriefScreen(int inLevel) {
		clearMe();
		BriefScreen.SetActive(true);
		
		// The interstitial ad is requested only when the briefing is for a different level than
		// last time, so replaying one level's briefing does not show it again.
		if(lastViewedBrief != inLevel) {
			lastViewedBrief = inLevel;
			AdMob_Manager.Instance.showInterstitial(false);
		}
	}
	
	public void showControls() {
		ControlsOverlay.SetActive(true);
	}
	
	public void showLevelPassed(int badgeAwarded) {
		// Counts consecutive levels finished with missed waypoints, and a full run resets the
		// count to 0. After three misses in a row (0→1→2→3), the dialog offers hint arrows if they
		// are off.
		if(!LoopScript.did_get_all_loops) {
			Persistent.self.levelsIncompleteWaypoints++;
		}
		else {
			Persistent.self.levelsIncompleteWaypoints = 0;
		}
		
		if(Persistent.self.levelsIncompleteWaypoints >= 3 && !Persistent.self.hintArrowEnabled) {
			AskDialog.Instance.ShowDialog("You've missed a few waypoints!\nWould you like to use help "+
				"arrows?\n(Arrows can be toggled in the options)", 1);
		}

		clearMe();
		if(Menu_LevelSelect_NGUI.Instance.currentLevelID < 20) {
			WinScreen.SetActive(true);
		}
		else {
			WinScreenLastLevel.SetActive(true);
		}
		
		Winimation.leftWing = true;
		Winimation.rightWing = true;
		
		int rand = Random.Range(0, 3);
		string msg = "";
		switch(rand) {
			case 0: msg = "Full completion!";
			break;
			
			case 1: msg = "Nice flying!";
			break;
			
			case 2: msg = "Great job!";
			break;
			
			case 3: msg = "Awesome!";
			break;
		}
		
		// Late arrival removes the left wing and missed waypoints remove the right. When both
		// apply, the waypoint message replaces the late one.
		if(Motorcycle_Controller.Instance.timeLeft <= 0f) {
			msg = "Penalty: Late arrival!";
			Winimation.leftWing = false;
		}
		
		if(!LoopScript.did_get_all_loops) {
			msg = "Penalty: Didn't fly through all waypoints!";
			Winimation.rightWing = false;
		}
		
		Winimation.shouldReset = true;
		
		string spriteName;
		// Both wings get the same sprite, and values other than 3 or 4 set the sprite name "none".
		switch(badgeAwarded) {
			case 3: // Disabled
					spriteName = "guitex_wing_disabled_PSD";
				break;
			
			case 4: // Enabled
					spriteName = "guitex_wing_PSD";
				break;
			
			default:
					spriteName = "none";
				break;
		}
		
		LeftWing.spriteName = spriteName;
		RightWing.spriteName = spriteName;
	}
	
	public void showRestartScreen() {
		clearMe();
		FailScreen.SetActive(true);
		
		string reason;
		
		reason = "Crashed!";
		// The checks have no else between them, so a later match would win; an unmatched reason
		// keeps "Crashed!".
		if(Persistent.self.crash_reason == Persistent.self.CRASH_REASON_ROUGH_LANDING) reason = "Crash Landing!";
		if(Persistent.self.crash_reason == Persistent.self.CRASH_REASON_TOOCLOSE) reason = "Blew yourself up!";
		if(Persistent.self.crash_reason == Persistent.self.CRAASH_REASON_OUT_OF_MISSILES) reason = "Out of missiles!";
		if(Persistent.self.crash_reason == Persistent.self.CRAASH_REASON_OOB) reason = "Shot down!";
		
		CrashReason.text = reason;
	}
}
