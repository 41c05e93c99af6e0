/*
 * Relays the screenshot OK click to PauseMenuController.ButtonPostScreenShotOKClicked for
 * handling.
 */
using UnityEngine;

public class ButtonPostScreenShotOK: MonoBehaviour 
{
	[SerializeField] private PauseMenuController _pauseMenuController;
	
	void OnClick()
	{
		_pauseMenuController.ButtonPostScreenShotOKClicked();
	}
}
