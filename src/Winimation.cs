/*
 * Animates four wing GUI textures and a middle one. A static reset request shows each wing's
 * enabled or disabled texture per the static wing flags and snaps the wings out to x = 3 and -3.
 * Every frame, each wing then eases back toward the x it had at Start.
 */
using UnityEngine;

public class Winimation : MonoBehaviour {
	
	public static bool shouldReset = false;
	
	public static bool leftWing;
	public static bool rightWing;
	
	public GUITexture win_wing_right_enabled;
	public GUITexture win_wing_left_enabled;
	
	public GUITexture win_wing_right_disabled;
	public GUITexture win_wing_left_disabled;
	
	public GUITexture win_wing_middle;
	
	private float wing_y;
	private float wing_z;
	
	private float wing_right_start_pos;
	private float wing_left_start_pos;
	
	private float wing_middle_start_pos;
	
	private void moveShitBack(){
		win_wing_left_disabled.enabled = !leftWing;	
		win_wing_left_enabled.enabled = leftWing;
		
		win_wing_right_disabled.enabled = !rightWing;
		win_wing_right_enabled.enabled = rightWing;
		
		win_wing_middle.enabled = true;
		
		win_wing_right_enabled.transform.position = new Vector3(3,wing_y,wing_z);
		win_wing_right_disabled.transform.position = win_wing_right_enabled.transform.position;
		win_wing_left_enabled.transform.position = new Vector3(-3,wing_y,wing_z);
		win_wing_left_disabled.transform.position = win_wing_left_enabled.transform.position;
	}
	
	private void Start () {
		wing_y = win_wing_left_enabled.transform.localPosition.y;
		wing_z = win_wing_left_enabled.transform.localPosition.z;
		
		// These y and z replace the values read from the left wing, so all four wings use the
		// right disabled wing's height and depth.
		wing_right_start_pos = win_wing_right_disabled.transform.localPosition.x;
		wing_y = win_wing_right_disabled.transform.localPosition.y;
		wing_z = win_wing_right_disabled.transform.localPosition.z;
		
		wing_left_start_pos = win_wing_left_disabled.transform.localPosition.x;
		
	}
	
	private void Update () {
		
		// The flag is cleared first so a request is handled once, and the tweening below already
		// starts from the snapped positions.
		if(shouldReset){
			shouldReset = false;
			moveShitBack();
		}
		
		tweenWing(win_wing_left_disabled,wing_left_start_pos);
		tweenWing(win_wing_left_enabled,wing_left_start_pos);
		tweenWing(win_wing_right_disabled,wing_right_start_pos);
		tweenWing(win_wing_right_enabled,wing_right_start_pos);
	}
	private void tweenWing(GUITexture tex,float targPos){
		float val = tex.transform.localPosition.x;
		// Covers a tenth of the remaining gap per frame, so from 3 toward 0 the wing goes 2.7,
		// 2.43, 2.187.
		val += (targPos-val)/10;
		
		tex.transform.localPosition = new Vector3(val,wing_y,wing_z);	
	}
}
