using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Types the current briefing one character every 0.025 s, with a typewriter click per character.
/// </summary>
public class MissionDescription_NGUI : MonoBehaviour 
{
	// Variables -------------------------------------------
	// Object Fields
	public List<string> DescriptionList = new List<string>();
	// Components
	private UILabel DescriptionLabel;
	// Integer
	private int MaxCharacters;
	private int CurLevel;
	private int CurCharacter;
	// Float
	private float Counter = 0.0f;

	private void Awake()
	{
		// Setup DescriptionLabel
		DescriptionLabel = GetComponent<UILabel>();
		
		// Setup Debug Warnings
		if(!DescriptionLabel)
			Debug.LogWarning("Failed to find UILabel for MissionDescription_NGUI!", gameObject);
	}

	/// <summary>
	/// Resetting here makes the next enable retype the text from the start.
	/// </summary>
	private void OnDisable()
	{
		// Reset the label text
		DescriptionLabel.text = string.Empty;
		// Reset all integer values
		MaxCharacters = 0;
		CurLevel = 0;
		CurCharacter = 0;
		// Reset float values
		Counter = 0.0f;
	}
	
	private void OnEnable()
	{
		// Get the current level
		CurLevel = Menu_LevelSelect_NGUI.Instance.briefCache - 1;
		MaxCharacters = DescriptionList[CurLevel].Length;
	}

	private void Update()
	{
        if (Backscreen_Manager.Instance.windowState) return;
		// Don't count things if we're done aren't even looking
		if(CurCharacter >= MaxCharacters)
			return;
		
		Counter += Time.deltaTime;
		
		// At most one character per frame, and leftover time is dropped. Low frame rates therefore
		// type slower than 40 characters per second.
		if(Counter >= 0.025f)
		{
			Counter = 0f;
			DescriptionLabel.text += DescriptionList[CurLevel][CurCharacter];
			SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, false, 1.0f);
			CurCharacter++;
		}
	}
}
