/*
 * Opens the Google Play Games leaderboards view through PlayGameServices when clicked.
 */
using UnityEngine;

public class ButtonShowGooglePlayLeaderboards: MonoBehaviour 
{ 
		
	void OnClick()
	{
		
		PlayGameServices.showLeaderboards();
		
	}
}
