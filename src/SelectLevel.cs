/*
 * Clicking loads level LevelID via the level menu unless a window is open.
 */
using UnityEngine;

public class SelectLevel : MonoBehaviour
{
	public int LevelID;
	
	private void OnClick ()
	{
		if (Backscreen_Manager.Instance.windowState) {
			return;
		}
		
		Menu_LevelSelect_NGUI.Instance.LoadLevel(LevelID, true);
	}
}
