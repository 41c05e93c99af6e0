/*
 * Relays a reset-data cancel click to GuiActivateDeactivate.ResetDataCancelClicked for handling.
 */
using UnityEngine;

public class ButtonResetDataCancel: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;
		
	void OnClick()
	{
		_guiActivateDeactivate.ResetDataCancelClicked();
		
	}
}
