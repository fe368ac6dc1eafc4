/*
 * Runs the level select screen and the level life cycle. While needsRefresh is set, Update
 * rebuilds the level buttons from saved badges. LoadLevel either opens the briefing screen, or
 * clears the scene and stores the level in levelCache, which LateUpdate turns into level and
 * vehicle instances. Both report back through RegisterLevelDidLoad and RegisterBikeDidLoad, and
 * play starts once both have reported. LevelComplete and LevelCrash end play, save progress and
 * show the matching screen, while ClearLevel resets state held by many other singletons.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_LevelSelect_NGUI : MonoBehaviour 
{
	// Singleton -------------------------------------------
	public static Menu_LevelSelect_NGUI Instance;

	// Variables -------------------------------------------
	// Object Fields
	public GameObject loadingScreen;
	
	// Components
	public UILabel ScreenText;
	
	// Lists
	public List<GameObject> LevelSelect_Levels = new List<GameObject>();
	
	// Boolean - Functional
	private bool _playing=false;
	/// <summary>
	/// Set in LoadingComplete and cleared on completion, crash or ClearLevel; FixedUpdate counts
	/// level frames only while it is true.
	/// </summary>
	public bool playing
 	{ get {return _playing;}  set { _playing = value; }}

	private bool _loading=false;
	public bool loading
 	{ get {return _loading;}  set { _loading = value; }}
	
	private bool _has_selected_one_level=false;
	public bool has_selected_one_level
 	{ get {return _has_selected_one_level;}  set { _has_selected_one_level = value; }}

	/// <summary>
	/// Starts true so the first Update with a main camera builds the level buttons; show sets it
	/// again.
	/// </summary>
	private bool _needsRefresh = true;
	public bool needsRefresh
	{ get {return _needsRefresh;} set { _needsRefresh = value; } }
	 
	// Boolean - Loading
	private bool vehicle_has_loaded = false;
	/// <summary>
	/// Set by the load callbacks and cleared when ClearLevel destroys the matching instance. Both
	/// flags must be true to finish loading.
	/// </summary>
	private bool level_has_loaded = false;
	
	// Integer - Functional
	public int BriefingScreen=1;
 
	private int _levelFrameCount=0;
	public int levelFrameCount {
 												get {return _levelFrameCount;}
 												private set { _levelFrameCount = value;}
 											}
	
	private int _frameCount=-10;
	public int frameCount {
 												get {return _frameCount;}
 												private set { _frameCount = value;}
 											}

	/// <summary>
	/// Level number kept between the briefing screen and loadFromBrief; it is -1 until a briefing
	/// has been shown.
	/// </summary>
	private int _briefCache = -1;
	public int briefCache
	{ get {return _briefCache;} private set { _briefCache = value; } }
	/// <summary>
	/// A level waiting to be instantiated by LateUpdate, or -1 when none is pending.
	/// </summary>
	private int levelCache = -1;
	
	// String
	public string vehicleString = "plane_707";
	
	private string _currentLevel = "lev_1";
	public string currentLevel
	{ get {return _currentLevel;}  private set { _currentLevel = value; }}
	
	/// <summary>
	/// 0 means no level is loaded. ClearLevel resets it unless the same level is being reloaded.
	/// </summary>
	private int _currentLevelID = 0;
	public int currentLevelID
	{ get {return _currentLevelID;}  private set { _currentLevelID = value; }}
	
	
	// Object
	private GameObject _vehicleInstance;
	public GameObject vehicleInstance
	{ get {return _vehicleInstance;}  private set { _vehicleInstance = value; }}
	
	private GameObject _levelInstance;
	public GameObject levelInstance
	{ get {return _levelInstance;}  private set { _levelInstance = value; }}
	
	// Components
	public UISprite GearButtonSprite;
	
	
	// Awake is called before Start.
	// Used for preloading resources
	private void Awake()
	{
		// Singleton
		if(!Instance)
			Instance = this;
		else
		{
			Debug.LogWarning("Menu_LevelSelect_NGUI is being used multiple times!", gameObject);
			Destroy(gameObject);
		}
	}

	// Update bade levels when we need to
	private void Refresh()
	{
		needsRefresh = false;
		
		// On first run, with no saved levelMax, level 1 is marked unlocked with badge value 1.
		if(PlayerPrefs.GetInt("levelMax") <= 0)
		{
			PlayerPrefs.SetInt("levelMax", 1);
			PlayerPrefs.SetInt("badges_1", 1);
		}
		
		if(LevelSelect_Levels.Count > 0)
		{
			if(LevelSelect_Levels.Count < 20)
				Debug.Log("Less than 20 levels are defined for Menu_LevelSelect_NGUI!", gameObject);
				
			for(int i = 0; i < LevelSelect_Levels.Count; i++)
			{
				// Button i shows level i+1. Saved values are: 1 unlocked but not completed, 2
				// bronze, 3 silver, 4 gold.
				int curBadge = PlayerPrefs.GetInt("badges_"+(i+1), 0);
				UISprite SelectSprite = LevelSelect_Levels[i].GetComponent<UISprite>();
				BoxCollider SelectCollider = LevelSelect_Levels[i].GetComponent<BoxCollider>();
								
				// The first level is never locked, and testing mode unlocks every level, but
				// buttons from index 20 on are locked whatever is saved.
				if(i == 0 && curBadge <= 0)
					curBadge = 1;

				if(Persistent.self.testing)
					curBadge = 1;
				
				if(i >= 20)
					curBadge = 0;
				
				switch (curBadge)
				{
					// Any value outside 1 to 4, including 0, shows a lock and disables the
					// collider so the level cannot be clicked.
					default: // Locked
						SelectSprite.spriteName = "lock";
						SelectCollider.enabled = false;
						break;
					case 1: // No Completions 
						SelectSprite.spriteName = "none";
						SelectCollider.enabled = true;
						break;
					case 2: // Bronze
						SelectSprite.spriteName = "tex_badge_one";
						SelectCollider.enabled = true;
						break;
					case 3: // Silver
						SelectSprite.spriteName = "tex_badge_two";
						SelectCollider.enabled = true;
						break;
					case 4: // Gold
						SelectSprite.spriteName = "tex_badge_full";
						SelectCollider.enabled = true;
						break;
				}
			}
		}
		else
			Debug.LogWarning("No levels have been assigned to Menu_LevelSelect_NGUI!", gameObject);
	}
	
	//Call Counting
	void FixedUpdate()
	{
		if(playing)
			levelFrameCount++;		
		frameCount++;
	}
	
	private void LateUpdate()
	{
		// LoadLevel only records the level here; the instantiation happens in LateUpdate.
		// LateUpdate runs only while this object is active, which is why LoadLevel activates it.
		if(levelCache > -1)
			continueLoadingLevel(levelCache);
	}
	
	private void Update()
	{
		// Nothing is refreshed while no main camera exists.
		if(!Camera.main)
		{
			return;
		}
		
		if(needsRefresh)
			Refresh();
	}

	public void showIntro()
	{
		ClearLevel();
		LoopScript.reset();
		gameObject.SetActive(false);
		Persistent.self.showIntro();
	}

	/// <summary>
	/// With reloadingSameLevel, the level instance and currentLevelID are kept. Only the vehicle,
	/// controls, menus and per-level flags are reset.
	/// </summary>
	public void ClearLevel(bool reloadingSameLevel = false)
	{
		if(autoPilot.self != null)
			autoPilot.self.ResetAutoPilot();
		
		if(Joystick_NGUI.Instance != null)
			Joystick_NGUI.Instance.ResetPosition();
		
		if(Lever_NGUI.Instance != null)
			Lever_NGUI.Instance.ResetPosition();

		Menu_Ingame.Instance.clearMe();
		Persistent.self.timeSinceLevelStart = 0f;
		ControlHandler.throttleDown = false;
		
		if(BodyTrigger.self != null)
		{
			BodyTrigger.self.isEngineMalfunctioning =  false;
			BodyTrigger.self.isEngineMiniMalfunction = false;
		}
		
		if(Joystick_NGUI.Instance != null)
			Joystick_NGUI.Instance.ResetPosition();
		
		// The gear is put back to forward so the next level starts driving forward.
		if(!ControlHandler.isForward)
			ControlHandler.ToggleGear();
		
		Persistent.self.crash_reason = Persistent.self.CRASH_REASON_TOOCLOSE;

        Persistent.self.radar_quad.SetActive(false);
        Persistent.self.velo_quad.SetActive(false);

		if(vehicleInstance != null)
		{
			Destroy(vehicleInstance);
			vehicle_has_loaded = false;
		}
		
		// level_has_loaded is cleared with the destroyed instance, so a new level must report
		// again before loading completes.
		if(!reloadingSameLevel && levelInstance != null)
		{
			Destroy(levelInstance);
			level_has_loaded = false;
		}

		if(BatteryIndicator.Instance != null)
			BatteryIndicator.Instance.StopAll();
	
		MeshRadar.clearTargets();
		Fire.clearList();
		
		if(!reloadingSameLevel)
			currentLevelID = 0;
		
		BodyTrigger.inLandingArea = false;
				
		ControlHandler.hideControls();
		
		if(Menu_Ingame.Instance != null)
			Menu_Ingame.Instance.clearMe();
		
		if(ScreenText != null)
			ScreenText.text = string.Empty;
		
		playing = false;
		levelFrameCount = 0;

		Wrapper.cleanup();
	}
		
	public void nextLevel()
	{		
		if(!Persistent.self.disableAds)
			AdMob_Manager.Instance.showInterstitial(false);
		
		// showBrief is true, so the next level goes through the briefing screen first and
		// loadFromBrief finishes the load.
		LoadLevel(currentLevelID + 1, true);
	}

	public void restartLevel()
	{
		autoPilot.self.ResetAutoPilot();
		// A restart skips the briefing and loads at once.
		LoadLevel(currentLevelID, false);
	}
	
	public void loadFromBrief()
	{
		LoadLevel(briefCache);
	}
	
	public void LoadLevel(int inLevel, bool showBrief = false)
	{
		if(showBrief)
		{
			// The briefing path only remembers the level and hides this screen. Nothing is cleared
			// or loaded until loadFromBrief.
			briefCache = inLevel;
			Menu_Ingame.Instance.showBriefScreen(inLevel);
			gameObject.SetActive(false);
		}	
		else
		{
			loading=true;
			// Activation lets LateUpdate pick up levelCache; continueLoadingLevel deactivates the
			// object again.
			gameObject.SetActive(true);
			has_selected_one_level=true;
			levelCache = inLevel;
			
			LoopScript.reset();
			
			// Called without reloadingSameLevel, so the current level is destroyed and
			// currentLevelID becomes 0.
			ClearLevel();
			
			loadingScreen.SetActive(true);
		}
	}
	
	private void continueLoadingLevel(int inLevel)
	{
		// Cleared first so LateUpdate runs this only once per request.
		levelCache = -1;
		
		// Set the level string
		string inLevelString="lev_"+inLevel;

		//Load the level and the vehicle
		if(currentLevelID != inLevel)
			levelInstance = (GameObject)Instantiate(Resources.Load(inLevelString, typeof(GameObject)));
		
		this.vehicleInstance = (GameObject)Instantiate(Resources.Load(vehicleString, typeof(GameObject)));
		
		Menu_Ingame.Instance.showControls();
		
		currentLevel = inLevelString;
		currentLevelID = inLevel;
		
		IAS_Manager.Instance.ResetMainBanners();
		gameObject.SetActive(false);
	}
	
	public void show(bool goStraightTointro = false)
	{
		if(Persistent.self != null && !Persistent.self.disableAds)
            AdMob_Manager.Instance.loadBanner(AdmobAd.BannerAdType.BANNER, AdmobAd.AdLayout.BOTTOM_CENTER, true);
		
		ClearLevel();
		
        needsRefresh = true;
		gameObject.SetActive(true);
	}
	
	//Register Loading Complete
	public void RegisterBikeDidLoad()
	{
		vehicle_has_loaded = true;
		// Either callback may arrive first; the one that sets the second flag triggers
		// LoadingComplete.
		if(vehicle_has_loaded && level_has_loaded)
		{
			LoadingComplete();	
		}
	}
	
	public void RegisterLevelDidLoad()
	{
		level_has_loaded = true;
		if(vehicle_has_loaded && level_has_loaded)
		{
			LoadingComplete();	
		}
	}
	
	private void LoadingComplete()
	{
		//For start of level
		CameraFollow2D.self.oldMode = false;

		ControlHandler.showControls();
		
		loadingScreen.SetActive(false);
		ScreenText.enabled = true;
		ScreenText.text = string.Empty;
		
		if(!Persistent.self.disableAds)
		{
            AdMob_Manager.Instance.hideBanner(false);
		}
		
		Persistent.self.toastTimer = 1.0f;
		
		//log number of plays
		int old_numplays = PlayerPrefs.GetInt("numPlays",0);
		int new_numplays = old_numplays+1;
		PlayerPrefs.SetInt("numPlays",new_numplays);
		
		GoogleAnalytics.Instance.LogScreen("Level "+Instance.currentLevelID);
		playing = true;
		loading = false;
        Persistent.self.radar_quad.SetActive(true);
        Persistent.self.velo_quad.SetActive(true);
	}
	
	//For end of level
	public void LevelComplete()
	{
		playing = false;
		BodyTrigger.finish = true;
		Motorcycle_Controller.Instance.isControllable = false;
		
		// levelMax rises to one past the finished level only when that level is at or above the
		// saved maximum. It is left alone once it equals 20.
		if(PlayerPrefs.GetInt( "levelMax" ) <= currentLevelID && PlayerPrefs.GetInt( "levelMax" ) != 20)
			PlayerPrefs.SetInt( "levelMax", currentLevelID+1 );
		
		GoogleAnalytics.Instance.LogScreen("Level Passed: "+currentLevelID);
		ScreenText.enabled = false;
		
		if(Persistent.self != null && !Persistent.self.disableAds)
            AdMob_Manager.Instance.loadBanner(AdmobAd.BannerAdType.BANNER, AdmobAd.AdLayout.BOTTOM_CENTER, true);
		
		MeshRadar.setPos();
		MeshVelo.setPos();

        Persistent.self.radar_quad.SetActive(false);
        Persistent.self.velo_quad.SetActive(false);
 
		// The badge starts at bronze (2) and gains one each for collecting all loops and for time
		// left above 0. Both gives 4 (gold); one of them gives 3 (silver).
		int badge = 2;
		if(LoopScript.did_get_all_loops)
			badge+=1;
		if(Motorcycle_Controller.Instance.timeLeft > 0)
			badge+=1;
			
		// Only an improvement is saved, so a worse replay never lowers a badge.
		if(badge > PlayerPrefs.GetInt( "badges_"+currentLevelID.ToString() ) )
			PlayerPrefs.SetInt( "badges_"+currentLevelID.ToString(), badge);
		//Unlock next mission if not already done
		if(currentLevelID < 20 && PlayerPrefs.GetInt( "badges_"+(currentLevelID+1).ToString(),0 ) <= 0)
			PlayerPrefs.SetInt( "badges_"+(currentLevelID+1).ToString(), 1);
			
		ControlHandler.hideBottomControls();
		Menu_Ingame.Instance.showLevelPassed(badge);
	}

	public void togglePause(bool doPause)
	{
		// Inverse the logic as doPause is a call to pause the game,
		// and pause disables cameras, not enables cameras
		CameraFollow2D.self.GetComponent<Camera>().enabled = !doPause;

		if(playing)
		{
			Motorcycle_Controller.Instance.pause(doPause);
		}
	}

	public void LevelCrash()
	{
		// Counts consecutive crashes before leaving the ground; a crash after takeoff resets it.
		// The third such crash in a row offers assisted takeoff.
		if(Motorcycle_Controller.Instance.hasLeftGround == false)
			Persistent.self.notLeftGroundCrashCount += 1;
		else
			Persistent.self.notLeftGroundCrashCount = 0;

		playing = false;
		
		Menu_Ingame.Instance.showRestartScreen();
		
		if(Persistent.self.notLeftGroundCrashCount > 2)
		{
			AskDialog.Instance.ShowDialog("Having trouble taking off?\nWould you like to use assisted takeoff?\n(Can be toggled via options)", askDialogType.ASSISTED_AUTOPILOT);
		}
		
		GoogleAnalytics.Instance.LogScreen("Level Failed: "+currentLevelID);
		ScreenText.enabled = false;
		
		if(Persistent.self != null && !Persistent.self.disableAds)
            AdMob_Manager.Instance.loadBanner(AdmobAd.BannerAdType.BANNER, AdmobAd.AdLayout.BOTTOM_CENTER, true);
		
		Persistent.self.radar_quad.SetActive(false);
        Persistent.self.velo_quad.SetActive(false);
	}
}
