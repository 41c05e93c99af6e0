/*
 * Posts the score and rank of the level just completed to Twitter through SNSHandler. It then runs
 * the same step as the post-score OK button.
 */
using UnityEngine;

public class ButtonPostScoreTwitter: MonoBehaviour 
{
	[SerializeField] private LevelCompleteGUIController _levelCompleteGUIController;
	private SNSHandler _snsHandler;
	private LevelControlInGame _levelControlInGame;

	void OnClick()
	{
		if (_snsHandler == null)
		{
			_snsHandler = SNSHandler.Instance;
		}
		if (_levelControlInGame == null)
		{
			_levelControlInGame = LevelControlInGame.Instance;
		}
		// Posting is skipped when either singleton is missing, but the OK step below still runs.
		if (_snsHandler != null && _levelControlInGame != null)
		{
			_snsHandler.PostScoreTwitter(_levelControlInGame.LevelJustCompletedScore, 
				_levelControlInGame.LevelJustCompletedLevelRank);
		}
		
		_levelCompleteGUIController.ButtonPostScoreAchievementOKClicked();
	}
}
