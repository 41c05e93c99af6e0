/*
 * Relays the in-game options OK click to PauseMenuController.OptionsOKClicked for handling.
 */
using UnityEngine;

public class ButtonOptionsInGameOK: MonoBehaviour 
{
	[SerializeField] private PauseMenuController _pauseMenuController;
	
	void OnClick()
	{
		_pauseMenuController.OptionsOKClicked();
		
	}
}
