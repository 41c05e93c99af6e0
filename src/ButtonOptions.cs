/*
 * Forwards a click on the options button to GuiActivateDeactivate.OptionsClicked for handling.
 */
using UnityEngine;

public class ButtonOptions: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate guiActivateDeactivate;
		
	void OnClick()
	{
		guiActivateDeactivate.OptionsClicked();
		
	}
	
}
