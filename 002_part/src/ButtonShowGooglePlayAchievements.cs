using UnityEngine;
using JsonFx.Json;

public class ButtonShowGooglePlayAchievements: MonoBehaviour 
{ 
		
	void OnClick()
	{
		
		PlayGameServices.showAchievements();
		
	}
}
