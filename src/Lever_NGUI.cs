/*
 * Drives an on-screen vertical lever. Drag events move a lever sprite along y within plus or minus
 * MoveDistance, and the normalized position is published as PercentMovement for other code to
 * read. OnDrag adds drag deltas to CurPos and hands them to SetPosition, which clamps the value
 * and moves the sprite. OnDragEnd pulls CurPos back to the limit. Autopilot, an open backscreen
 * window or a stalled joystick blocks input, and a single static Instance is kept.
 */
using UnityEngine;

public class Lever_NGUI : MonoBehaviour 
{
	// Singleton -------------------------------------------
	public static Lever_NGUI Instance; 
	
	// Variables -------------------------------------------
	// Object Fields
	public GameObject LeverObject;
	
	// Components
	private UISprite LeverBGSprite;
	private UISprite LeverSprite;
	
	// Boolean
	private bool AutoPilotActive = false;
	
	// Float
	public float MoveDistance = 110.0f;
	
	// Vector2
	private Vector2 CurPos = Vector2.zero;
	
	// Private -------------------------------------------
	private Vector2 _PercentMovement = Vector2.zero;
    private bool ControlEnabled = true;
    public Vector2 PercentMovement
    {
        get { return _PercentMovement; }
        private set { _PercentMovement = value; }
    }

	// Awake is called before Start.
	// Used for preloading resources
	private void Awake()
	{
		if(!Instance)
			Instance = this;
		else
		{
			Debug.LogWarning("Lever_NGUI has been used muiltiple times!");
			Destroy(gameObject);
		}
		
		LeverBGSprite = GetComponent<UISprite>();
		LeverSprite = LeverObject.GetComponent<UISprite>();
		
		if(!LeverBGSprite)
			Debug.LogWarning("Failed to find the LeverBG UISprite!", gameObject);
		
		if(!LeverSprite)
			Debug.LogWarning("Failed to find the lever UISprite!");
		
		ResetPosition();
	}
	
	// Allows activation and deactivation of the Autopilot
	// Know that this also disables level control via lever
	public void ToggleAutoPilot(bool state)
	{
		AutoPilotActive = state;
		ToggleLeverControl(!state);
	}
	
	// Activates or deactivates the lever
	private void ToggleLeverControl(bool active)
	{
		ControlEnabled = active;
		LeverBGSprite.enabled = active;
		LeverSprite.enabled = active;	
	}

	// This is called by the middle man scripts,
	// this script doesn't directly use UICamera
	private void OnDrag(Vector2 Movement)
	{
        if (Backscreen_Manager.Instance.windowState) return;

		if(AutoPilotActive || !ControlEnabled)
			return;

		if(Joystick_NGUI.Instance.isStalled)
			return;
		
		// Deltas are scaled by the background sprite's size over a 116 by 256 reference, so a
		// 232-pixel-wide background doubles horizontal movement. The x part is dropped later by
		// the clamp.
		CurPos += new Vector2(Movement.x * (LeverBGSprite.width / 116.0f), Movement.y * (LeverBGSprite.height / 256.0f)); 
		SetPosition(CurPos);
	}

	private void OnDragEnd()
	{
		if(AutoPilotActive || !enabled)
			return;
		
		// CurPos can overshoot during a drag because only SetPosition clamps. Snapping it back
		// here means the next drag does not first have to cancel the excess.
		if(CurPos.y >= MoveDistance)
			CurPos = new Vector2(0, MoveDistance);
		if(CurPos.y <= -MoveDistance)
			CurPos = new Vector2(0, -MoveDistance);
	}

	public void ResetPosition()
	{
		SetPosition(new Vector2(0, -MoveDistance));
		CurPos = new Vector2(0, -MoveDistance);
	}
	
	public void SetPosition(Vector2 Position, bool isPercentage = false, bool malfunction = false)
	{
		if(isPercentage)
        {
            // A percentage in -1 to 1 is turned into pixels: 0.5 with MoveDistance 110 gives 55.
            Position = new Vector2(0, Position.y * MoveDistance);
            CurPos = new Vector2(0, Position.y);
        }
        

		// x is forced to 0 and y is held in range, so PercentMovement stays in -1 to 1. For
		// example, y 150 with MoveDistance 110 clamps to 110 and gives 1.
		Position = new Vector2(Mathf.Clamp(Position.x, 0, 0), Mathf.Clamp(Position.y, -MoveDistance, MoveDistance));
		PercentMovement = new Vector2(0, Position.y / MoveDistance);
		
		// When malfunction is set, PercentMovement still updates but the sprite stays where it
		// was.
		if(!malfunction)
			LeverSprite.transform.localPosition = Position;
	}
}
