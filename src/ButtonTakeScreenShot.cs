/*
 * Relays a screenshot click to PauseMenuController.ButtonTakeScreenShotClicked for handling.
 */
using UnityEngine;

public class ButtonTakeScreenShot: MonoBehaviour 
{
	[SerializeField] private PauseMenuController _pauseMenuController;
	
	void OnClick()
	{ 
		_pauseMenuController.ButtonTakeScreenShotClicked();
	}
}
