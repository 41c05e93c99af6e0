/*
 * Forwards a cancel click to whichever of OnDeathGUIController and GuiActivateDeactivate was
 * assigned through the setters. These references are not serialized, so other code must inject
 * them, and any unset one is skipped.
 */
using UnityEngine;

public class ButtonPurchaseDiamondsCancel: MonoBehaviour 
{
	private OnDeathGUIController _onDeathGUIController;
	private GuiActivateDeactivate _guiActivateDeactivate;
	
	

	public GuiActivateDeactivate GuiActivateDeactivate
	{
		set
		{
			_guiActivateDeactivate = value;
		}
	}
	
	public OnDeathGUIController OnDeathGUIController
	{
		set
		{
			_onDeathGUIController = value;
		} 
	}
	
	void OnClick()
	{
		if (_onDeathGUIController != null)
		{
			_onDeathGUIController.OnPurchaseDiamondsCancel();
		}
		if (_guiActivateDeactivate != null)
		{
			_guiActivateDeactivate.OnPurchaseDiamondsCancel();
		}
	}
}
