/*
 * Opens the app's store page through Application.OpenURL when clicked.
 */
using UnityEngine;

public class ButtonRateUs: MonoBehaviour 
{
	void OnClick()
	{  		
		Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
	}

}
