/*
 * Counts one more level as completed through LevelsHandler, which skips the current level.
 */
using UnityEngine;

public class ButtonSkipCurrentLevel: MonoBehaviour 
{
	private LevelsHandler _levelsHandler;
	
	void OnClick()
	{
		if (_levelsHandler == null)
		{
			_levelsHandler = LevelsHandler.Instance;
		}
		_levelsHandler.IncrementHighestLevelCompleted();
	}
}
