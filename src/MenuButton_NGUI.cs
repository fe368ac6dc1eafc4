/*
 * Handles clicks on the menu and in-game buttons. Each button is configured by public bool flags,
 * and OnClick runs the block for every flag that is set, in source order, so one button can
 * combine actions. Most blocks forward to shared singletons such as the in-game menu, level
 * select, intro screen, camera and control handler. The gear and seatbelt buttons cache their
 * sprite and label in Start and keep their shown state in the sprite name. OnDisable puts that
 * state back to forwards and seatbelts off.
 */
using UnityEngine;

public class MenuButton_NGUI : MonoBehaviour 
{
	public bool restartButton;
	public bool menuButton;
	public bool nextButton;
	public bool analogueButton;
	public bool digitalButton;
	public bool restartIngame;
	public bool exitIngame;
	public bool briefButton;
	public bool toggleGearButton;
	public bool moreGamesButton;
	public bool introButton;
	public bool optionsButton;
    public bool seatbeltButton;

	/// <summary>
	/// Counted per button instance, so each restart button tracks only its own restarts.
	/// </summary>
	private int numResets = 0;	
    private UISprite GearButtonSprite;
    private UISprite SeatBeltSprite;
    private UILabel SeatBeltLabel;
	
	// Use this for initialization
	void Start () 
	{
		// The sprite and label are looked up only for the button kinds that use them.
		if(toggleGearButton)
		{
			GearButtonSprite = GetComponent<UISprite>();
			if(!GearButtonSprite)
			{
				Debug.LogWarning("Failed to find UISprite on toggleGearButton!", gameObject);
			}
		}
        if (seatbeltButton)
        {
            SeatBeltSprite = GetComponent<UISprite>();
            SeatBeltLabel = GetComponentInChildren<UILabel>();

            if (!SeatBeltSprite)
                Debug.LogWarning("Failed to find UISprite on seatbeltButton", gameObject);
            if (!SeatBeltLabel)
                Debug.LogWarning("Failed to find UILabel on seatbeltButton", gameObject);
        }
	}

    /// <summary>
    /// Disabling restores the default button looks, gear forwards and seatbelts off. This matches
    /// ClearLevel putting the gear back to forward.
    /// </summary>
    private void OnDisable()
    {
        if (seatbeltButton)
        {
            SeatBeltSprite.spriteName = "seatbelt_icon";
            SeatBeltLabel.text = "Seatbelts OFF";
            SeatBeltLabel.color = new Color(1, 0, 0);
        }

        if (toggleGearButton)
            GearButtonSprite.spriteName = "gear_forwards";
    }

	private void OnClick()
	{
        // Every click is ignored while the backscreen window is open.
        if (Backscreen_Manager.Instance.windowState) return;

		// Restart Button On Pause
		if(restartButton || restartIngame)
		{
			Menu_Ingame.Instance.clearMe();
			
			if(!Menu_LevelSelect_NGUI.Instance)
			{
				Debug.LogWarning("Menu_LevelSelect_Instance wasn't ready!", gameObject);
				// This return leaves OnClick entirely, so later flag blocks on the same button are
				// skipped too.
				return;
			}
			
			Menu_LevelSelect_NGUI.Instance.restartLevel();
			
			GoogleAnalytics.Instance.LogEvent("Level Restarts",
							  "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID);
			
			numResets++;
			
			// An interstitial is requested on every fifth restart by this button: the 5th, 10th,
			// 15th and so on.
			if(numResets >= 5 && numResets%5 == 0){						   						
                AdMob_Manager.Instance.showInterstitial(false);
			}
		}
		//Menu Button Pressed
		if(menuButton || exitIngame)
		{
			Menu_Ingame.Instance.clearMe();
			
			if(!CameraFollow2D.self)
			{
				Debug.LogWarning("CameraFollow2D wasn't ready!", gameObject);
				return;
			}
			
			if(!Menu_LevelSelect_NGUI.Instance)
			{
				Debug.LogWarning("Menu_LevelSelect wasn't ready!", gameObject);
				return;
			}
			
			CameraFollow2D.self.oldMode = true;
			CameraFollow2D.setCamPos();
			Menu_LevelSelect_NGUI.Instance.show();
			GoogleAnalytics.Instance.LogEvent("Back to levelselect", 
							  "Quit from level " + Menu_LevelSelect_NGUI.Instance.currentLevelID);
		}
		//Show Intro Button
		if(introButton)
		{
			// When no level select instance exists, the intro is shown through Persistent
			// directly.
			if(Menu_LevelSelect_NGUI.Instance)
				Menu_LevelSelect_NGUI.Instance.showIntro();
			else
				Persistent.self.showIntro();
		}
		//Back To Brief Button
		if(briefButton)
		{
			Menu_LevelSelect_NGUI.Instance.loadFromBrief();
		}
		//Forward Reversal Button
		if(toggleGearButton)
		{
			// The sprite is set to the opposite of the current gear before ToggleGear is called,
			// so it names the gear being switched to.
			if(ControlHandler.isForward)
				GearButtonSprite.spriteName = 	"gear_reverse";
			else
				GearButtonSprite.spriteName = 	"gear_forwards";
	
			ControlHandler.ToggleGear();
		}
        //Seatbelt toggle button
        if (seatbeltButton)
        {
            // The sprite name itself stores the seatbelt state. The plain icon means off, and any
            // other name is treated as on and switched back to off.
            if (SeatBeltSprite.spriteName == "seatbelt_icon")
            {
                SeatBeltSprite.spriteName = "seatbelt_icon_active";
                SeatBeltLabel.text = "Seatbelts ON";
                SeatBeltLabel.color = new Color(0, 1, 0);
                SoundHandler.playClip(SoundHandler.self.clip_seatbelt, true, false, 1.0f);
            }
            else
            {
                SeatBeltSprite.spriteName = "seatbelt_icon";
                SeatBeltLabel.text = "Seatbelts OFF";
                SeatBeltLabel.color = new Color(1, 0, 0);
                SoundHandler.playClip(SoundHandler.self.clip_seatbelt, true, false, 0.8f);
            }
        }
        //Next Mission Button
		if(nextButton)
		{
			Menu_Ingame.Instance.clearMe();
			
			// Levels below 20 advance to the next one through its briefing. After level 20 the
			// player returns to level select instead.
			if(Menu_LevelSelect_NGUI.Instance.currentLevelID < 20)
			{
				Menu_LevelSelect_NGUI.Instance.nextLevel();
			}
			else
			{
				Menu_LevelSelect_NGUI.Instance.show();
			}
		}
		//More Games Button
		if(moreGamesButton)
		{
			GoogleAnalytics.Instance.LogEvent("MoreGames clicks", 
							  "Clicked during level " + Menu_LevelSelect_NGUI.Instance.currentLevelID);

			Application.OpenURL(StaticBits.moreGamesURL);
		}
		//Analogue Button Selected
		if(analogueButton)
			Persistent.self.analogue = true;
		//Digital Button Selected
		else if(digitalButton)
			Persistent.self.analogue = false;

		//Common bit after buttons selected
		if(analogueButton || digitalButton)
		{
			IAS_Manager.Instance.ResetMainBanners();
			Menu_Intro.Instance.ShowLevelSelect();
			NativeTools.doToast("Don't forget to rate this game if you enjoy it!");
		}
		
		// Back To Options Button
		if(optionsButton)
		{
			Menu_Intro.Instance.ShowOptionsScreen();
		}
	}
}
