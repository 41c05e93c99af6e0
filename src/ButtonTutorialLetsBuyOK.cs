/*
 * Relays the lets-buy tutorial OK click to GuiActivateDeactivate.TutorialLetsBuyOKClicked for
 * handling.
 */
using UnityEngine;

public class ButtonTutorialLetsBuyOK : MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;
	
	void OnClick()
	{ 
		_guiActivateDeactivate.TutorialLetsBuyOKClicked();
	}
}
