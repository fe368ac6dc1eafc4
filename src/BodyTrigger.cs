/*
 * Watches the rider's body trigger colliders: entering a collider whose tag is not in the known
 * list ends the run through doCrash, while tagged volumes only set shared flags or count no-fly
 * zones. Static fields such as finish, started and inLandingArea are shared by every instance, so
 * front and rear triggers report into one state. Update also drives two level-specific hazards, a
 * timed engine failure on level 3 and a fuel drain on level 8, both reported through
 * BatteryIndicator's bottom label.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {

    public static BodyTrigger self;

	public static bool finish;

	public GUIText winText;
	public GUIText crashText;
	public Color winTextColor;
	public Color crashTextColor;

	//--------------We need two Body Triggers for Front and Rear wheels;
	//--------------we need to set this Boolean manually
	public bool isFrontTrigger=false;
    
	//--------------For Debug Purpose, we need to know why crash---------------
	public static BodyTrigger currentTrigger;
	public static bool inLandingArea;

	//--------------How many times I pass this game object------------

	private int enterCount = 0;


	/// <summary>
	/// Number of OOBTrigger volumes the body is inside, so overlapping zones act as one area.
	/// </summary>
	private int inTriggerCount=0;
	public bool enabled = true;

    // Engine Malfunction
    public bool isEngineMalfunctioning = false;
    public bool isEngineMiniMalfunction = false;
    /// <summary>
    /// Level 8 fuel percentage; at a lever y of 1 it drains 0.5 per airborne second, so it lasts
    /// about 35 seconds.
    /// </summary>
    private float fuelLevel = 17.62f;
    private int totalEngineMalfunctions = 0;
    private float TimeSinceLastEngineState = 0.0f;
    private int LastEngineStateMsg = 0;
    private float TimeSinceLevelStart = 0.0f;


    //--------Simulate a delay of about 1s between detection of starting
    //(if we set the start during the hop, the bounch back force is so big that it will cause
    //a crash even if we not coliding the body trigger)
    public static bool started=true;
	// Use this for initialization

    void Awake() { self = this; }

	/// <summary>
	/// Resets the shared finish and started flags for the new run; IgnoreCollision keeps this
	/// trigger from hitting its own parent's collider.
	/// </summary>
	void Start () {
		finish = false;
		started = false;
		currentTrigger = this;

		//----Important: ignore the rear trigger coliding with the body variable----
		if (transform.parent.collider != null)
			Physics.IgnoreCollision(collider, transform.parent.collider);
			
	}
	
	//----------If the Object Stay within the trigger, the int enterCount increase-----
	void OnTriggerStay (Collider obj) {
		enterCount++;
	}
	
	//----------If the Object exit the collider, do something---------


	void OnTriggerExit (Collider obj){
        // Exits are ignored after finish or a crash, so the zone count and flags freeze at that
        // moment.
        if (finish||Motorcycle_Controller.Instance.crash ) {       
            return;
        }


        switch(obj.gameObject.tag)
        {
		case "HoopTrigger":
            break;
            
        case "LandingTrigger":
            inLandingArea = false;
            break;
        
        case "OOBTrigger":
            {
                inTriggerCount--;
                // Only the last exit reports leaving: inside two overlapping zones the count goes
                // 2, 1, 0, and outNoFlyZone fires at 0.
                if (inTriggerCount <= 0)
                {
                    Motorcycle_Controller.Instance.outNoFlyZone();
                }
            }
            break;
        }
	}
	
	//---------------If the Object enter the collider, then do something-----------------------
	
	void OnTriggerEnter (Collider obj) {
        if (!Motorcycle_Controller.Instance
            || finish
            || Motorcycle_Controller.Instance.crash
            )
        {
            return;
        }

        switch (obj.gameObject.tag)
        {
        case "LandingTrigger":
            inLandingArea = true;
            break;

        case "OOBTrigger":
            {
                // inNoFlyZone fires only on the first entry, while the count is still 0.
                if(inTriggerCount <= 0)
                {
                    Motorcycle_Controller.Instance.inNoFlyZone();
                }
                inTriggerCount++;
            }
            break;
            
        case "IgnorePlane":
            break;

        case "HoopTrigger":
            break;

        case "StartTrigger":
            started = true;
            break;

        case "Finish":
            break;

        // Any tag not named above, untagged scenery included, counts as a crash; IgnorePlane,
        // HoopTrigger and Finish are harmless.
        default:
            //-----somethign not handled with actually colide
            Debug.Log("Hit object: " + obj, obj);
            doCrash();
            break;
        }
    }

    void OnDisable()
    {
        //stop the alarm*************
        SoundHandler.playClip(SoundHandler.self.clip_alarm, false, false , 1f);
    }

    void Update()
    {
        if (Menu_LevelSelect_NGUI.Instance != null)
        {
            // On level 3, TimeSinceLevelStart counts only airborne seconds: at 10 it starts smoke
            // on engine 1 once, and from 25 an alarm loops while fire and stick pulls run every
            // frame.
            if (Menu_LevelSelect_NGUI.Instance.currentLevelID == 3)
            {
                if (!Motorcycle_Controller.Instance.onGround)
                    TimeSinceLevelStart += Time.deltaTime;

                if (TimeSinceLevelStart >= 10.0f && !isEngineMiniMalfunction)
                {
                    isEngineMiniMalfunction = true;

                    if(Motorcycle_Controller.Instance.EngineSmoke.Count > 0)
                        EngineMalfunction(1, false);
                }

                if (TimeSinceLevelStart >= 25.0f && !isEngineMalfunctioning)
                {
                    isEngineMalfunctioning = true;
                    SoundHandler.playClip(SoundHandler.self.clip_alarm, true, true, 1.0f);
                }

                if (isEngineMalfunctioning)
                {
                    EngineMalfunction(1, true);

                    // The two warnings alternate at least a second apart; TimeSinceLastEngineState
                    // has been counting since level start, so the first shows on the very frame
                    // the failure begins.
                    if (TimeSinceLastEngineState >= 1.0f)
                    {
                        switch (LastEngineStateMsg)
                        {
                            case 0:
                                BatteryIndicator.Instance.FlashArrowMsg("Critical failure! Engine 1 offline!", -1, false, 0.0f, true);
                                TimeSinceLastEngineState = 0.0f;
                                LastEngineStateMsg = 1;
                                break;

                            case 1:
                                BatteryIndicator.Instance.FlashArrowMsg("Warning! Assisted steering has been disabled!", -1, false, 0.0f, true);
                                TimeSinceLastEngineState = 0.0f;
                                LastEngineStateMsg = 0;
                                break;
                        }
                    }
                }

                TimeSinceLastEngineState += Time.deltaTime;
            }

            if (Menu_LevelSelect_NGUI.Instance.currentLevelID == 8)
            {
                // Drain per airborne second is (1 + lever y) / 4: a y of 1 drains 0.5, a y of -1
                // nothing.
                if (!Motorcycle_Controller.Instance.onGround)
                    fuelLevel -= ((1.0f + Lever_NGUI.Instance.PercentMovement.y) / 4.0f) * Time.deltaTime;

                if (fuelLevel <= 0.0f)
                    Lever_NGUI.Instance.SetPosition(new Vector3(0.0f, -1.0f), true, false);

                // Called every frame, so the bottom label is rebuilt constantly and carries no
                // arrow or pause.
                BatteryIndicator.Instance.FlashArrowMsg("Remaining Fuel: " + fuelLevel.ToString("F2") + "%" + ((Lever_NGUI.Instance.PercentMovement.y >= 1.0f)? "\nReduce throttle to save fuel!" : string.Empty));
                
            }
        }
    }

    /// <summary>
    /// engineID is 1-based; the call does nothing unless both the smoke and the fire lists reach
    /// that index.
    /// </summary>
    public void EngineMalfunction(int engineID, bool fullBlowout)
    {
        if (Motorcycle_Controller.Instance == null)
            return;

        if (Motorcycle_Controller.Instance.EngineSmoke.Count < engineID)
        {
            Debug.Log("Not enough smoke particles.. " + Motorcycle_Controller.Instance.EngineSmoke.Count);
            return;
        }

        if (Motorcycle_Controller.Instance.EngineFires.Count < engineID)
        {
            Debug.Log("Not enough engines.. " + Motorcycle_Controller.Instance.EngineFires.Count);
            return;
        }

        if (fullBlowout)
        {
            if (!Motorcycle_Controller.Instance.EngineFires[engineID - 1].isPlaying)
                Motorcycle_Controller.Instance.EngineFires[engineID - 1].Play();

            // Engines 2 and 3 pull with a negative x down to -40, others positive up to 40; a 0..1
            // roll rounding to 0 picks a pull on about half the calls, e.g. offEngine 20 at
            // deltaTime 0.02 pulls by (0.4, 0.4).
            float offEngine = Random.Range(0.0f, (engineID == 2 || engineID == 3)? -40.0f: 40.0f);
            bool isPull = Mathf.RoundToInt(Random.Range(0.0f, 1.0f)) == 0;

            if (isPull)
                Joystick_NGUI.Instance.MalfunctionPullJoystick(new Vector2(offEngine * Time.deltaTime, Mathf.Abs(offEngine) * Time.deltaTime));
        }
        else
        {
            if (!Motorcycle_Controller.Instance.EngineSmoke[engineID - 1].isPlaying)
                Motorcycle_Controller.Instance.EngineSmoke[engineID - 1].Play();
        }
    }

    public void doCrash()
    {
        if (Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crash && !finish)
        {
            // The crash is skipped only while autopilot is enabled, auto-landing is enabled and it
            // is active, all three together.
            if (!autoPilot.self.enabled || !autoPilot.self.autoLandingEnabled || !autoPilot.self.isActive)
            {
                // crash is set first so the guard above turns away every later trigger hit.
                Motorcycle_Controller.Instance.crash = true;

                // A near-miss reason is upgraded to a real crash; any other recorded reason is
                // kept.
                if (Persistent.self.crash_reason == Persistent.self.CRASH_REASON_TOOCLOSE)
                {
                    Persistent.self.crash_reason = Persistent.self.CRASH_REASON_CRASH;
                }
                SoundHandler.playClip(SoundHandler.self.clip_crash, true, false, 1f);
                SoundHandler.playClip(SoundHandler.self.clip_crash_2, true, false, 1f);

                // Start explosion
                Motorcycle_Controller.Instance.ExplosionEffect.Play();

                Menu_LevelSelect_NGUI.Instance.LevelCrash();
            }
	    }
    }
}
