/*
 * Relays the purchasing-error OK click to an OnDeathGUIController that other code must inject
 * through the setter.
 */
using UnityEngine;

public class ButtonPurchasingErrorOK: MonoBehaviour 
{
	private OnDeathGUIController _onDeathGUIController;
	
	public OnDeathGUIController OnDeathGUIController
	{
		set
		{
			_onDeathGUIController = value;
		} 
	}
	
	void OnClick()
	{
		_onDeathGUIController.PurchasingErrorOKClicked();
	}
	
}
