/*
 * Restarts the current level through the LevelControlInGame singleton, which is looked up on the
 * first click.
 */
using UnityEngine;

public class ButtonRestartLevel: MonoBehaviour 
{
	private LevelControlInGame _levelControlInGame;
	
	void OnClick()
	{
		if (_levelControlInGame == null)
		{
			_levelControlInGame = LevelControlInGame.Instance;
		}
		_levelControlInGame.RestartLevel();
	}
}
