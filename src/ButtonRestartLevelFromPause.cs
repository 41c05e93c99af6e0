/*
 * Relays a restart click from the pause menu to PauseMenuController.RestartLevelClicked.
 */
using UnityEngine;

public class ButtonRestartLevelFromPause: MonoBehaviour 
{
	[SerializeField] private PauseMenuController _pauseMenuController;

	void OnClick()
	{
		_pauseMenuController.RestartLevelClicked();
	}
}
