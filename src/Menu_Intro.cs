/*
 * Runs the main menu as a single instance. It resets saved values in testing mode and loads a top
 * banner ad unless ads are disabled. It also hands off to the level-select or options screen by
 * activating that screen and deactivating itself.
 */
using UnityEngine;

public class Menu_Intro: MonoBehaviour {
	public static Menu_Intro Instance;
	public GameObject levelSelect;
	public GameObject optionsMenu;
	
	void Awake() {
		if(!Instance) {
		    Instance = this;
		}
		else {
			Debug.LogWarning("You have multiple Menu_Intro.cs scripts in your scene!", gameObject);
			Destroy(gameObject);
		}
	}
	
	void Start() {
		if(Persistent.self.testing) {
			// Zeroes the saved rate-screen flag, medal and best score, then writes them to disk.
			PlayerPrefs.SetInt("shownRateScreen", 0);
			PlayerPrefs.SetInt("medal", 0);
			PlayerPrefs.SetFloat("best", 0f);
			PlayerPrefs.Save();
		}
		
		if(Persistent.self != null && !Persistent.self.disableAds) {
			AdMob_Manager.Instance.loadBanner(AdmobAd.BannerAdType.TWO_HUNDRED_BY_TWENTY,
                                              AdmobAd.AdLayout.TOP_CENTER,
                                              true);
		}
	}
	
	void Update() {
		
	}
	
	public void ShowLevelSelect() {
		levelSelect.SetActive(true);
		Menu_LevelSelect_NGUI.Instance.show(false);
		// The intro is deactivated only after the target screen is active.
		this.gameObject.SetActive(false);
	}
	
	public void ShowOptionsScreen() {
		optionsMenu.SetActive(true);
		this.gameObject.SetActive(false);
	}
}
