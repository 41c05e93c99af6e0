using UnityEngine;
using JsonFx.Json;

public class ButtonOptionsInGameOK: MonoBehaviour 
{
	[SerializeField] private PauseMenuController _pauseMenuController;
	
	void OnClick()
	{
		_pauseMenuController.OptionsOKClicked();
		
	}
}
