/*
 * Lays out on-screen touch controls by finding GameObjects by name and sizing their GUITexture
 * insets from a 1024x768 reference layout. Start stores the instance in the static self and runs
 * refresh. Each x position and width is scaled by screen width over 1024, and each y position and
 * height by screen height over 768. clearMe hides the whole object through self.
 */
using UnityEngine;

public class mobileControlsCS : MonoBehaviour {
	public GameObject brake;
	public GameObject throttle;

	public GameObject left;
	public GameObject right;
	public GameObject undo;
	public GameObject jump;
	public GameObject exit;
	/// <summary>
	/// The ratio fields hold screen-pixel values that refresh derives from the matching standard
	/// fields.
	/// </summary>
	private float ratioUndoSize;


	private float ratioUndoYPos;
	private float ratioUndoXPos;
	private float ratioXsize;
	private float ratioYsize;
	private float ratioYsizeBrake;
	private float ratioYposBrake;
	private float ratioXposThrottle;
	private float ratioXposbrake;
	private float ratioSizeArrows;
	private float ratioYPosArrows;
	private float ratioXPosLeftArrow;
	private float ratioXPosRightArrow;
	private float ratioYPositionUpArrow;
	private float ratioXPositionUpArrow;
	private float ratioYPosThrottle;


	/// <summary>
	/// Reference-layout values in pixels for a 1024x768 screen; throttle and brake share one width.
	/// </summary>
	private float standardWidthSizebrakeAndThrottle = 110;
	private float standardHeightSizeThrottle = 120;
	private float standardHeightSizebrake = 120;
	private float standardUndoSize = 95;
	private float standardUndoYPos = 670.9f;
	private float standardUndoXPos = 908.6f;
	private float standardUpArrowYPos = 150;
	private float standardUpArrowXPos = 90;
	private float standardxPosbrake =878.6f;
	private float standardxPosThrottle =878.6f;
	private float standardyPosbrake = 150;
	private float standardyPosThrottle = 20;
	private float standardSizeArrows = 120;
	private float standardxPosLeftArrows = 15;
	private float standardxPosRightArrows = 170;
	private float standardyPosArrows = 22;
	public static mobileControlsCS self;

	// Use this for initialization
	void Start () {
		self = this;
		self.refresh();
	}
	
	public static void clearMe() {
		if(self != null) {
			self.gameObject.SetActive(false);
		}
	}

	public void refresh() {
	
		// Each lookup must find an active object carrying a GUITexture, or the inset assignments
		// below throw.
		brake = GameObject.Find("brake");
		throttle = GameObject.Find("throttle");
		
		left = GameObject.Find("left");
		right= GameObject.Find("right");
		undo = GameObject.Find("undo");
		jump = GameObject.Find("jump");
		exit = GameObject.Find("esc");

		// Example: on a 2048x1536 screen the arrows are 2048*120/1024 = 240 pixels wide and sit
		// 1536*22/768 = 44 pixels up.
		ratioSizeArrows = Screen.width * standardSizeArrows / 1024;
		ratioYPosArrows = Screen.height * standardyPosArrows / 768;
		
		ratioYposBrake =  Screen.height * standardyPosbrake / 768;
		
		ratioYPositionUpArrow = Screen.height * standardUpArrowYPos / 768;
		ratioXPositionUpArrow = Screen.width * standardUpArrowXPos / 1024;
		
		ratioYPosThrottle =  Screen.height * standardyPosThrottle / 768;
		// Undo size scales with height, so on a wide screen it grows less than the width-scaled
		// arrows.
		ratioUndoSize = Screen.height * standardUndoSize / 768;
		ratioXsize = Screen.width * standardWidthSizebrakeAndThrottle / 1024;
		ratioYsize =  Screen.height * standardHeightSizeThrottle / 768;
		ratioYsizeBrake = Screen.height * standardHeightSizebrake / 768;
		ratioXposThrottle =  Screen.width * standardxPosThrottle / 1024;
		ratioXposbrake =  Screen.width * standardxPosbrake / 1024;
		ratioXPosLeftArrow = Screen.width * standardxPosLeftArrows / 1024;
		ratioXPosRightArrow = Screen.width * standardxPosRightArrows / 1024;
		
		
		
		
		throttle.GetComponent<GUITexture>().pixelInset = new Rect(ratioXposThrottle, ratioYPosThrottle, ratioXsize, ratioYsize);
		// Brake and throttle share x and size and differ only in y, 150 against 20 reference
		// pixels.
		brake.GetComponent<GUITexture>().pixelInset = new Rect(ratioXposbrake, ratioYposBrake, ratioXsize, ratioYsize);
		jump.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPositionUpArrow, ratioYPositionUpArrow, ratioSizeArrows, ratioSizeArrows);
		left.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPosLeftArrow, ratioYPosArrows, ratioSizeArrows, ratioSizeArrows);
		right.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPosRightArrow, ratioYPosArrows, ratioSizeArrows, ratioSizeArrows);
		
		ratioUndoYPos = Screen.height * standardUndoYPos / 768;
		ratioUndoXPos = Screen.width * standardUndoXPos / 1024;
		undo.GetComponent<GUITexture>().pixelInset = new Rect(ratioUndoXPos, ratioUndoYPos, ratioUndoSize, ratioUndoSize);
		// Exit shares undo's row and size but stays a fixed 20 pixels from the left, unscaled.
		exit.GetComponent<GUITexture>().pixelInset = new Rect(20, ratioUndoYPos, ratioUndoSize, ratioUndoSize);
	}
}
