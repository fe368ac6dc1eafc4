/*
 * Each frame sets the attached GUIText size to the smaller screen side divided by fontSize; for
 * example, 1080 / 32 = 33.75 rounds to 34.
 */
using UnityEngine;
using System.Linq;

public class guiTextScaling : MonoBehaviour {
	
	public float fontSize = 32;
	
	GUIText ScaledText;
	
	void Start(){
		
		ScaledText = GetComponent<GUIText>();
		
	}
	
	void Update(){
	
		float h = Screen.height;
		float w= Screen.width;
		
		if(ScaledText){
			
			ScaledText.fontSize = Mathf.RoundToInt(Mathf.Min(h, w) / fontSize);
			
		}else{
			
			Debug.LogWarning("Failed to find GUI Text to scale!",gameObject);
			
		}
	
	}
	
	
}
