/*
 * Relays a return-to-game click to PauseMenuController.ReturnToGameClicked for handling.
 */
using UnityEngine;

public class ButtonReturnToGame: MonoBehaviour 
{
	[SerializeField] private PauseMenuController _pauseMenuController;

	void OnClick()
	{
		_pauseMenuController.ReturnToGameClicked();
	}
}
