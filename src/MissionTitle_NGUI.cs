/*
 * When enabled, shows the title of the level picked for briefing and plays its tween forward. When
 * disabled, rewinds the tween and clears the text so the next showing starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionTitle_NGUI : MonoBehaviour 
{
	// Variables -------------------------------------------
	// Object Fields
	public List<string> TitleList = new List<string>();

	// Private -------------------------------------------
	private UILabel TitleLabel;
	private UITweener TitleTween;

	private void Awake()
	{
		// Setup TitleLabel
		TitleLabel = GetComponent<UILabel>();
		TitleTween = GetComponent<UITweener>();
		
		// Setup Debug Warnings
		if(!TitleLabel)
			Debug.LogWarning("Failed to find UILabel for MissionTitle_NGUI!", gameObject);
		if(!TitleTween)
			Debug.LogWarning("Failed to find UITweener for MissionTitle_NGUI!", gameObject);
	}

	private void OnDisable()
	{
		TitleTween.ResetToBeginning();
		TitleLabel.text = string.Empty;
	}

	private void OnEnable()
	{
		if(Menu_LevelSelect_NGUI.Instance != null)
			TitleLabel.text = TitleList[Menu_LevelSelect_NGUI.Instance.briefCache - 1];
		
		TitleTween.PlayForward();
	}
}
