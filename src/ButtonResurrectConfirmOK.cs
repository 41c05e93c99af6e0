/*
 * Spends diamonds through LevelControlInGame, then tells OnDeathGUIController that the
 * resurrection was confirmed.
 */
using UnityEngine;

public class ButtonResurrectConfirmOK: MonoBehaviour 
{
	[SerializeField] private OnDeathGUIController _onDeathGUIController;
	private LevelControlInGame _levelControlInGame;
	
	public bool TutorialMode{ get; set; }
	
	void OnClick()
	{
		if (_levelControlInGame == null)
		{
			_levelControlInGame = LevelControlInGame.Instance;
		}
		
		_levelControlInGame.UseDiamonds(TutorialMode);
		
		// Clearing the flag makes tutorial mode apply to one confirmation only.
		TutorialMode = false;
		
		_onDeathGUIController.ResConfirmOKClicked();
	}
}
