using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns the on-screen lever and flight stick into the inputs that Motorcycle_Controller reads,
/// once a frame. Only the widget lists belong to the scene's component; the rest is static.
/// </summary>
public class ControlHandler : MonoBehaviour {
	public static ControlHandler self;
	
	// The joystick, the lever and the gear button.
	public List<GameObject> BottomControls = new List<GameObject>();
	// The other in-level buttons.
	public List<GameObject> OtherControls = new List<GameObject>();
	
	public static bool isForward = true;
	
	public static float throttleAmount;
	public static bool throttleDown;
	public static bool brakeDown;
	
	public static bool leftDown;
	public static bool rightDown;
	public static bool upDown;
	public static bool downDown;
	
	public static float horzAmount;
	public static float vertAmount;
	
	void Awake() {
		self = this;
	}
	
	public static void ToggleGear() {
		isForward = !isForward;
	}
	
	void Update() {
		// The widgets start hidden, so nothing is read until both have woken.
		if(Lever_NGUI.Instance == null || Joystick_NGUI.Instance == null) {
			return;
		}
		
		// The lever runs from -1 at the bottom to 1 at the top.
		throttleAmount = (Lever_NGUI.Instance.PercentMovement.y + 1f) / 2f;
		throttleDown = isForward && throttleAmount > 0f;
		brakeDown = !isForward && throttleAmount > 0f;
		
		Vector2 stick = Joystick_NGUI.Instance.PercentMovement;
		leftDown = stick.x < 0f;
		rightDown = stick.x > 0f;
		// Pushing the stick (y above 0) puts the nose down; pulling it back lifts it.
		upDown = stick.y > 0f;
		downDown = stick.y < 0f;
		
		if(Persistent.self.analogue) {
			horzAmount = Mathf.Abs(stick.x);
			vertAmount = Mathf.Abs(stick.y);
		}
		else {
			horzAmount = leftDown || rightDown ? 1f : 0f;
			vertAmount = upDown || downDown ? 1f : 0f;
		}
	}
	
	public static void showControls() {
		setControls(true, true);
	}
	
	public static void hideControls() {
		setControls(false, true);
	}
	
	public static void hideBottomControls() {
		setControls(false, false);
	}
	
	static void setControls(bool state, bool withOthers) {
		if(self == null) {
			return;
		}
		foreach(GameObject control in self.BottomControls) {
			control.SetActive(state);
		}
		if(withOthers) {
			foreach(GameObject control in self.OtherControls) {
				control.SetActive(state);
			}
		}
	}
}
