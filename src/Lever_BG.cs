/*
 * Converts the object's normalized screen position into a pixel offset on its GUITexture at start,
 * then parks the transform at the origin. It keeps a static self reference, and Enable and Disable
 * show or hide the texture.
 */
using UnityEngine;

public class Lever_BG : MonoBehaviour {

	Vector2 position;
	public static Lever_BG self;	
	GUITexture gui;
	Rect defaultRect;

	Vector2 guiTouchOffset;
	Vector2 guiCenter;

	
	void Awake () {
		
		self = this;
	}
	
	// Use this for initialization
	void Start () {
	
		gui = GetComponent<GUITexture>();
		defaultRect = gui.pixelInset;
		defaultRect.x += transform.position.x * Screen.width;
		defaultRect.y += transform.position.y * Screen.height;
		transform.position = new Vector3(0,0,-1);
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		gui.pixelInset = defaultRect;
		
		
	}
	
	public void Disable ()
	{
		gameObject.guiTexture.enabled = false;
	}
	
	public void Enable ()
	{
		gameObject.guiTexture.enabled = true;
	}
}
