/*
 * Opens the Google Play Games achievements view through PlayGameServices when clicked.
 */
using UnityEngine;

public class ButtonShowGooglePlayAchievements: MonoBehaviour 
{ 
		
	void OnClick()
	{
		
		PlayGameServices.showAchievements();
		
	}
}
