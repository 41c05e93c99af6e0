/*
 * Opens the achievements view through the GameCenterHandler singleton. When no handler instance
 * exists, it writes a log message instead.
 */
using UnityEngine;

public class ButtonShowGameCenter: MonoBehaviour 
{ 
	private GameCenterHandler _gameCenterHandler;
		
		
	void OnClick()
	{
		Debug.Log("show leaderboards clicked!");
		
		if (_gameCenterHandler == null)
		{
			_gameCenterHandler = GameCenterHandler.Instance;
		}
		// The singleton lookup can still return null, so the field is checked again after it is
		// assigned.
		if (_gameCenterHandler == null)
		{
			Debug.Log("gameCenterHandler could not be found!");
		}
		else
		{
			_gameCenterHandler.ShowAchievements();
		}
		
	}
}
