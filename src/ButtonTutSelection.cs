/*
 * Sends its inspector-chosen HeroAction to GUITutorialsHandler.ButtonTutSelectionClicked when
 * clicked.
 */
using UnityEngine;

public class ButtonTutSelection: MonoBehaviour 
{
	[SerializeField] private HeroAction _heroAction;
	
	[SerializeField] private GUITutorialsHandler _guiTutorialsHander;
	
	void OnClick()
	{ 
		_guiTutorialsHander.ButtonTutSelectionClicked(_heroAction);
	}
}
