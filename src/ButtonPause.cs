/*
 * Relays a pause button click to PauseMenuController.PauseButtonClicked for handling.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour 
{
	[SerializeField] private PauseMenuController _pauseMenuController;
	
	void OnClick()
	{
		_pauseMenuController.PauseButtonClicked();
		
	}
}
