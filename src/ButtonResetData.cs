/*
 * Relays a reset-data click to GuiActivateDeactivate.ResetDataClicked for handling.
 */
using UnityEngine;

public class ButtonResetData: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;
		
	void OnClick()
	{
		_guiActivateDeactivate.ResetDataClicked();
		
	}
}
