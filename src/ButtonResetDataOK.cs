/*
 * Calls ResetData on the LevelControlStartMenu singleton first, then reports the confirmed reset
 * to GuiActivateDeactivate.
 */
using UnityEngine;

public class ButtonResetDataOK: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;
	private LevelControlStartMenu _levelControlStartMenu;
	

	
	void OnClick()
	{
		if (_levelControlStartMenu == null)
		{
			_levelControlStartMenu = LevelControlStartMenu.Instance;
		}
		
		_levelControlStartMenu.ResetData();
		
		_guiActivateDeactivate.ResetDataOKClicked();
	}
}
