/*
 * Shows HUD messages on a top and a bottom label, flashes optional arrow tweens, and eases
 * Time.timeScale down toward 0.1 for a pause effect and back up to 1. Other scripts reach it
 * through the static Instance and call UpdateTopText, FlashArrowMsg, StopBot or StopAll.
 * FlashArrowMsg sets isPaused and an optional countdown, and Update reads both each frame to start
 * one fade coroutine at a time. Elapsed time is real seconds derived from Time.deltaTime, so the
 * countdown and the fade speeds do not change with the game's speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//public class is a subclass of MonoBehaviour
public class BatteryIndicator : MonoBehaviour {
    public static BatteryIndicator Instance;
	void Awake()
    { 	Instance = this;  }
    // A fade stops with the object, so the next Update may start another.
    void OnDisable()
    {   isFading = false;  }

    public UILabel topLabel;
    public UILabel botLabel;
    private bool  _isPaused;
    private float unPauseCountdown;
    private float lastNormalDeltaTime;
    private Color origColor;
    /// <summary>
    /// Index into arrows of the arrow now playing, or -1 when none is; StopBot and StopAll use it
    /// to rewind and hide just that arrow.
    /// </summary>
    private int curFlashing = -1;
    public List<UITweener> arrows = new List<UITweener>();
    public List<Vector3> arrowMovement = new List<Vector3>();
    public float fadeToPauseTime = 0.1f;
    public float fadeToUnPauseTime = 0.3f;
    private float previousTimeSinceStartup;
    private float ignoreTimescaleDeltaTime;
    private float _TimeSinceLastBotMsg; // Time since last message shown on bottom label
    private bool isFading;

    //to make this variable accessable by other class 
    public bool isPaused {
        get { return _isPaused; }
        private set { _isPaused = value; }
    }

    //to make this variable accessable by other class 
    public float TimeSinceLastBotMsg {
        get { return _TimeSinceLastBotMsg; }
        private set { _TimeSinceLastBotMsg = value; }
    }


    void Start()
    {
        origColor = botLabel.color;
        for (int i = 0; i < arrows.Count; i++)
        {
            TweenPosition tween = arrows[i] as TweenPosition;
            tween.gameObject.GetComponent<UISprite>().ResetAndUpdateAnchors();
            tween.from = tween.transform.localPosition;
            // Offsets are authored for a 480x320 screen and scaled by its ratio to the real
            // screen: on a 960-wide screen scaleX is 0.5, so an x offset of 20 moves the arrow 10
            // units, while z is left unscaled.
            float scaleX = 480f / Screen.width;
            float scaleY = 320f / Screen.height;

            tween.to = tween.transform.localPosition + new Vector3(arrowMovement[i].x * scaleX, arrowMovement[i].y * scaleY, arrowMovement[i].z);
        }
    }

    void Update()
    {
        // Nothing runs until the motorcycle controller exists, and the controller's own pause or a
        // timescale of zero or below skips the frame, which also keeps the division below from
        // dividing by zero.
        if (!Motorcycle_Controller.Instance)
            return;

        if (Motorcycle_Controller.Instance.paused || Time.timeScale <= 0.0f)
            return;
        else
        {
            // Dividing out timeScale recovers real time: deltaTime 0.008 at timeScale 0.5 gives
            // 0.016 seconds.
            ignoreTimescaleDeltaTime = Time.deltaTime / Time.timeScale;
            TimeSinceLastBotMsg += ignoreTimescaleDeltaTime;
        }

        // The countdown set by FlashArrowMsg runs in real time; when it reaches zero, StopBot
        // clears the message and isPaused, and the branch below then fades back to normal speed.
        if(unPauseCountdown > 0.0f)
        {
            unPauseCountdown -= ignoreTimescaleDeltaTime;

            if(unPauseCountdown <= 0.0f)
            {
                StopBot(true);
            }
        }
        //fade the timescale if need be
        if(isPaused && Time.timeScale > 0.1f)
        {
            // One fade runs at a time; it stops once timeScale reaches its limit or isPaused flips.
            if(!isFading) StartCoroutine(FadeToPause());
        }
        else if (!isPaused && Time.timeScale < 1.0f)
        {
            if(!isFading) StartCoroutine(FadeToUnPause());
        }
    }

    void DisplayMessage(string msg, bool topPos = true)
    {
        if (Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crash && !BodyTrigger.finish)
        {
            if (topPos)
            {
                topLabel.gameObject.SetActive(true);
                topLabel.text = msg;
            }
            else
            {
                botLabel.gameObject.SetActive(true);
                botLabel.text = msg;
            }
        }
    }

    public void UpdateTopText(string msg)
    {
        DisplayMessage(msg);
    }
   

   
	
    /// <summary>
    /// Each call first clears the previous bottom message and arrow, then shows msg; arrowID
    /// indexes arrows, pauseGame starts the slow-down fade, and a positive pauseTime ends it after
    /// that many real seconds.
    /// </summary>
    public void FlashArrowMsg(string msg, int arrowID = -1, bool pauseGame = false, float pauseTime = 0.0f, bool warnLabel = false, float colorValue = 0.0f, float actualValue = 0.0f)
    {
        StopBot(colorValue <= 0.0f);
        if (warnLabel)
            botLabel.color = Color.red;

        //gradient color value
        if (colorValue > 0.0f)
        {
            float r = 0.0f;
            float g = 0.0f;

            // The label goes from green through yellow to red as actualValue passes half of
            // colorValue: with colorValue 10, actualValue 2 gives r 0.4 and g 1, and actualValue 8
            // gives r 1 and g 0.625.
            if (actualValue >= colorValue / 2.0f)
            {
                r = 1.0f;
                g = ((colorValue / 2.0f) / actualValue);
            }
            else
            {
                g = 1.0f;
                r = (actualValue / (colorValue / 2.0f));
            }

            botLabel.color = new Color(r, g, 0.0f);
            botLabel.applyGradient = false;
        }

        
        TimeSinceLastBotMsg = 0.0f;
        DisplayMessage(msg, false);
        curFlashing = arrowID;
        if(curFlashing != -1 && arrows.Count > 0)
        {
            arrows[curFlashing].PlayForward();
            arrows[curFlashing].gameObject.SetActive(true);
        }
        // StopBot has just cleared isPaused, so a call without pauseGame also ends any pause still
        // running.
        isPaused = pauseGame;
        if(pauseTime > 0.0f)
        {
            unPauseCountdown = pauseTime;
        }
    }

	//fade to pause
    IEnumerator FadeToPause()
    {
        // Lowers timeScale by fadeToPauseTime per real second down to the 0.1 floor, so at 0.1 the
        // full fade takes about 9 seconds.
        isFading = true;
        while(Time.timeScale > 0.1f && isPaused)
        {
            float newTimescale = Time.timeScale;
            newTimescale -= fadeToPauseTime * ignoreTimescaleDeltaTime;
            if(newTimescale <= 0.1f)
            {
                newTimescale = 0.1f;
            }
            Time.timeScale = newTimescale;
            // Scaling the physics step with timeScale keeps the number of steps per real second
            // constant: at timeScale 0.1 fixedDeltaTime becomes 0.0025.
            Time.fixedDeltaTime = 0.025f * Time.timeScale;
            yield return null;
        }
        isFading = false;
    }

    //fade to unpase
    IEnumerator FadeToUnPause()
    {
        isFading = true;
        while(Time.timeScale < 1.0f && !isPaused)
        {
            float newTimescale = Time.timeScale;
            newTimescale += fadeToUnPauseTime * ignoreTimescaleDeltaTime;
            if(newTimescale >= 1.0f)
            {
                newTimescale = 1.0f;
            }
            Time.timeScale = newTimescale;
            Time.fixedDeltaTime = 0.025f * Time.timeScale;
            yield return null;
        }
        isFading = false;
    }
	
    //this fucntion stops the bottom label
    public void StopBot(bool resetColor = true)
    {
        // The top label is left alone here; the arrow is rewound as well as hidden so its next
        // flash starts from its anchored position.
        botLabel.text = string.Empty;
        botLabel.color = origColor;
        botLabel.applyGradient = true;
        botLabel.gameObject.SetActive(false);
        if (curFlashing != -1 && arrows.Count > 0)
        {
            arrows[curFlashing].ResetToBeginning();
            arrows[curFlashing].gameObject.SetActive(false);
        }
        curFlashing = -1;
        unPauseCountdown = 0.0f;
        isPaused = false;
    }

    //stop both top and bottom labels
    public void StopAll()
    {
        botLabel.text = topLabel.text = string.Empty;
        botLabel.color = origColor;
        botLabel.applyGradient = true;
        topLabel.gameObject.SetActive(false);
        botLabel.gameObject.SetActive(false);
        if (curFlashing != -1 && arrows.Count > 0)
        {
            arrows[curFlashing].ResetToBeginning();
            arrows[curFlashing].gameObject.SetActive(false);
        }
        curFlashing = -1;
        unPauseCountdown = 0.0f;
        isPaused = false;
    }
}
