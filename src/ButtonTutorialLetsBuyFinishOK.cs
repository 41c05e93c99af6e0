/*
 * Ends the lets-buy tutorial through GuiActivateDeactivate.EndLetsBuyTutorial when clicked.
 */
using UnityEngine;

public class ButtonTutorialLetsBuyFinishOK : MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;
	
	void OnClick()
	{ 
		_guiActivateDeactivate.EndLetsBuyTutorial();
	}
}
