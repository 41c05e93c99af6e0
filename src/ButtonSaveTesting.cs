/*
 * Saves game state when clicked, through the SaveLoadHandler singleton, which is fetched on the
 * first click.
 */
using UnityEngine;

public class ButtonSaveTesting: MonoBehaviour 
{
	private SaveLoadHandler _saveLoadHandler;
	
	void OnClick()
	{
		if (_saveLoadHandler == null)
		{
			_saveLoadHandler = SaveLoadHandler.Instance;
		}
		_saveLoadHandler.Save();
	}
}
