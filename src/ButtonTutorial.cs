/*
 * Relays a tutorial button click to GuiActivateDeactivate.TutorialButtonClicked for handling.
 */
using UnityEngine;

public class ButtonTutorial : MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;
	
	void OnClick()
	{ 
		_guiActivateDeactivate.TutorialButtonClicked();
	}
}
