using UnityEngine;

/// <summary>
/// Touch lever whose graphic follows the finger vertically. The steering lever publishes to
/// staticPosition and the other lever to otherStaticPosition.
/// </summary>
public class Lever : MonoBehaviour {
	private static bool enumeratedJoysticks = false;

	public bool isAccel = false;
	private bool normalize = false;
	private Vector2 deadZone = Vector2.zero;          // control when position is output
	
	public Vector2 position;												// [-1, 1] in x,y

	private static Lever[] joysticks = null;  				// a reference to all the joysticks in the game
	private bool autoPilotActive = false;

	private GUITexture gui;
	private Rect defaultRect;                					// Default position / extents of the joystick graphic
	private Vector2 guiTouchOffset;                   			// Offset to apply to touch input
	private Vector2 guiCenter;                        			// Center of joystick

	private LeverBoundary guiBoundary = new LeverBoundary();   		// A slightly early fix on the position of the boundaries

	private bool hasResetOnce = false;
	
	public static Vector2 staticPosition;
	public static Vector2 otherStaticPosition;
	
	public static Lever self;
	
	void Awake() {
		// With two levers in the scene, self ends up as whichever ran Awake last.
		self = this;
	}
	
	void Start() {
		// Needed so both levers can be held at the same time.
		Input.multiTouchEnabled = true;
		
		Lever.staticPosition = Vector2.zero;
		Lever.otherStaticPosition = Vector2.zero;
	
		gui = GetComponent<GUITexture>();    // Cache this component at startup instead of looking up every frame		
		defaultRect = gui.pixelInset; 		// Store the default rect for the gui, so we can snap back to it
		// Folds the transform's screen-fraction offset into pixels and then zeroes the transform,
		// so pixelInset is absolute. For example, x 0.1 on an 800 px screen adds 80 px.
		defaultRect.x += transform.position.x * Screen.width;
		defaultRect.y += transform.position.y * Screen.height;
		transform.position = Vector2.zero;
		
		guiTouchOffset.x = defaultRect.width * 0.5f;		// Store the offset, so we can tie the joystick to the finger she originally pressed on
		guiTouchOffset.y = defaultRect.height * 0.5f;		
		guiCenter.x = defaultRect.x + guiTouchOffset.x;	// Store where our "zero" input is, situated directly in the center of our joystick graphic
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		// With rect y 100 and height 60, the graphic's y ranges from 70 to 130.
		guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
		guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
		guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
		guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
	}

	public static void restartJoysticks() {
		// Does nothing until some Update has collected the levers.
		if(joysticks != null) {
			foreach (Lever other in joysticks) {
				if (other != null)
				{
					other.ResetJoystick();
				}
			}
			
			if(self != null) self.ResetJoystick();
			
		}
	}
	
	void Disable() {
		gameObject.guiTexture.enabled = false;     // Disable the joystick graphic
		// Clearing the flag makes the levers get collected again once autopilot ends.
		enumeratedJoysticks = false;
	}
	
	void Enable() {
		gameObject.guiTexture.enabled = true;
	}
	
	public void ToggleAutoPilot(bool state) {
		autoPilotActive = state;
		if (state) {
			Disable();
			Lever_BG.self.Disable();
		}
		else {
			Enable();
			Lever_BG.self.Enable();
		}
		
		ResetJoystick();
	}
	
	public void SetSpeed(float speedPercent) {
		gui.pixelInset = new Rect(gui.pixelInset.x, defaultRect.y + speedPercent * guiTouchOffset.y, gui.pixelInset.width, gui.pixelInset.height);
		this.position.y = speedPercent;
		otherStaticPosition.y = position.y;
	}
	
	private void ResetJoystick()                           		// Manually reset the joystick to its center position
	{
		hasResetOnce = true;
		
		float w = defaultRect.width;
		float h = defaultRect.height;
		float x = defaultRect.x;
	
		// Manually set the pixel position and size of the gui element
		gui.pixelInset = new Rect(x, guiBoundary.min.y, w , h );
	
		position = Vector2.zero;                        			// Stop returning a position to the player
	}
	
	void Update() {
		if(autoPilotActive) return;
	
		if (!enumeratedJoysticks) {
			// Collect all joysticks in the game
			joysticks = FindObjectsOfType<Lever>();
			enumeratedJoysticks = true;
		}
	
		int count = Input.touchCount;
	
		bool fingerIsTouching = false;
		
		for (int i = 0; i < count; i++) {
			Touch touch = Input.touches[i];
			// Subtracting half the size puts the graphic's centre under the finger.
			Vector2 guiTouchPos = touch.position - guiTouchOffset; 
	
			// See if the touch is now within the joystick graphic, and we're not moving the Joystick
			if (gui.HitTest(touch.position) && touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended) {
				fingerIsTouching = true;
				if(isAccel) {
					guiTouchPos.x = guiTouchOffset.x;
				}
			    	// Move the Joystick graphic to the new finger position
			    	float x = defaultRect.x;
			    	float maxX = defaultRect.xMax;
			    	// Only y follows the finger, so position.x stays 0.
			    	float y = Mathf.Clamp(guiTouchPos.y, guiBoundary.min.y, guiBoundary.max.y);
			    	float w = gui.pixelInset.width;
			    	float h = gui.pixelInset.height;
	
			    	gui.pixelInset = new Rect(x, y, w, h);
			}
		}
		
		// change position ;)
		if(isAccel) {
			// The speed lever resets only once and then keeps its last spot. The steering lever
			// snaps back whenever it is not touched.
			if(!hasResetOnce) ResetJoystick();
		}
		else if(count == 0 || !fingerIsTouching) { 
			ResetJoystick();
		}
		
		// With y 70, 100 and 130, this gives -1, 0 and +1.
		position.x = (gui.pixelInset.x + guiTouchOffset.x - guiCenter.x) / guiTouchOffset.x;
		position.y = (gui.pixelInset.y + guiTouchOffset.y - guiCenter.y) / guiTouchOffset.y;
		
		float absoluteX = Mathf.Abs(position.x);
		float absoluteY = Mathf.Abs(position.y);
		
		if (absoluteX < deadZone.x) {
		// Report the joystick as being at the center if it is within the dead zone
	      	position.x = 0.0f;
		} else if (normalize) {
			// Rescale the output after taking the dead zone into account
			position.x = Mathf.Sign(position.x) * (absoluteX - deadZone.x) / (2 - deadZone.x);
		}
		
	   // Scale the y-axis input using the dead zone also
	    if (absoluteY < deadZone.y) {
	       position.y = 0.0f;
	   	} else if (normalize) {
			position.y = Mathf.Sign(position.y) * (absoluteY - deadZone.y) / (1 - deadZone.y);
		}
		
		// if this is the steering lever... then update the static position so that other scripts can access the position
		if(!isAccel) {			
			staticPosition.x = position.x;
			staticPosition.y = position.y;
		} else {
			if(!fingerIsTouching && Mathf.Abs(position.y) < -0.8f) {
				position.y = -1;
				position.x = 0;
				this.ResetJoystick();
			}
			
			otherStaticPosition.x = position.x;
			otherStaticPosition.y = position.y;
		}
		
	}
}
