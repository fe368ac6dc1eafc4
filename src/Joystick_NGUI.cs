using UnityEngine;

/// <summary>
/// Two-axis flight stick. PercentMovement runs from -1 to 1 on each axis and rests at the centre;
/// y below 0 is the stick pulled back.
/// </summary>
public class Joystick_NGUI : MonoBehaviour 
{
	// Singleton -------------------------------------------
	public static Joystick_NGUI Instance; 
	
	// Variables -------------------------------------------
	// Object Fields
	public GameObject JoystickObject;
	
	// Components
	private UISprite JoystickBGSprite;
	private UISprite JoystickSprite;
	
	// Boolean
	private bool AutoPilotActive = false;
	public bool isStalled = false;
	
	// Float
	public float MoveDistance = 110.0f;
	
	// Vector2
	private Vector2 CurPos = Vector2.zero;
	
	// Private -------------------------------------------
	private Vector2 _PercentMovement = Vector2.zero;
	public Vector2 PercentMovement
	{
		get { return _PercentMovement; }
		private set { _PercentMovement = value; }
	}

	private void Awake()
	{
		if(!Instance)
			Instance = this;
		else
		{
			Debug.LogWarning("Joystick_NGUI has been used muiltiple times!");
			Destroy(gameObject);
		}
		
		JoystickBGSprite = GetComponent<UISprite>();
		JoystickSprite = JoystickObject.GetComponent<UISprite>();
		
		if(!JoystickBGSprite)
			Debug.LogWarning("Failed to find the JoystickBG UISprite!", gameObject);
		
		if(!JoystickSprite)
			Debug.LogWarning("Failed to find the joystick UISprite!");
		
		ResetPosition();
	}
	
	// While the autopilot holds the stick, dragging is ignored
	public void ToggleAutoPilot(bool state)
	{
		AutoPilotActive = state;
		JoystickBGSprite.enabled = !state;
		JoystickSprite.enabled = !state;
	}

	private void OnDrag(Vector2 Movement)
	{
		if (Backscreen_Manager.Instance.windowState) return;

		if(AutoPilotActive)
			return;
		
		CurPos += Movement;
		SetPosition(CurPos);
	}

	private void OnDragEnd()
	{
		if(AutoPilotActive)
			return;
		
		ResetPosition();
	}

	public void ResetPosition()
	{
		SetPosition(Vector2.zero);
	}
	
	public void SetPosition(Vector2 Position, bool isPercentage = false)
	{
		if(isPercentage)
			Position = Position * MoveDistance;
		
		Position = new Vector2(Mathf.Clamp(Position.x, -MoveDistance, MoveDistance), Mathf.Clamp(Position.y, -MoveDistance, MoveDistance));
		CurPos = Position;
		PercentMovement = Position / MoveDistance;
		JoystickSprite.transform.localPosition = Position;
	}
	
	/// <summary>
	/// Adds an offset in -1..1 units to where the stick is, as an engine failure or a stall does.
	/// </summary>
	public void MalfunctionPullJoystick(Vector2 offset)
	{
		SetPosition(PercentMovement + offset, true);
	}
}
