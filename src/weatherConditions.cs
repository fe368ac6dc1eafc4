/*
 * Sets the snow particle cap from the current level: 100 per level plus 300, capped at 2000. Level
 * 5 gives 800, and level 17 onward gives 2000.
 */
using UnityEngine;
using System.Linq;

public enum TimeOfDay{
	
	Day,
	Night
	
}
public enum WaterQuality{
	
	High = 2,
	Medium = 1,
	Low = 0
	
}

public class weatherConditions : MonoBehaviour {
	
	public static weatherConditions Instance;
	
	public ParticleSystem SnowEffect;

	void Awake(){
		Instance = this;
	}

	public void setWeather(){
		
		int maxParticles = (int)((Menu_LevelSelect_NGUI.Instance.currentLevelID * 100.0f)+ 300.0f);
		maxParticles = Mathf.Min(maxParticles,2000);
		
		
		SnowEffect.maxParticles = maxParticles;
		
	}
	
	
}
