/*
 * Relays the post-score OK click to LevelCompleteGUIController.ButtonPostScoreAchievementOKClicked
 * for handling.
 */
using UnityEngine;

public class ButtonPostScoreAchievementOK: MonoBehaviour 
{
	[SerializeField] private LevelCompleteGUIController _levelCompleteGUIController;
	
	void OnClick()
	{ 
		_levelCompleteGUIController.ButtonPostScoreAchievementOKClicked();
	}
}
