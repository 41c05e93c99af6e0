/*
 * Starts or continues play. It shows the loading splash, flags the intro to play, stores InGame
 * under the LevelToLoad preference, and then loads the SceneLoader scene.
 */
using UnityEngine;

public class ButtonStartCont: MonoBehaviour 
{
	private CacheDownloadHandler _cacheDownloadHandler;
	private LevelsHandler _levelsHandler;
	private GuiActivateDeactivate _guiActivateDeactivate;
		
	public void OnClick()
	{
		if (_guiActivateDeactivate == null)
		{
			_guiActivateDeactivate = GuiActivateDeactivate.Instance;
		}
		_guiActivateDeactivate.TurnOnLoadingSplashScreen();
		
		
		if (_levelsHandler == null)
		{
			_levelsHandler = LevelsHandler.Instance;
		}
		_levelsHandler.PlayIntroOnLevelLoad();
		PlayerPrefs.SetString("LevelToLoad", "InGame");
		Application.LoadLevel("SceneLoader");
	}
}
