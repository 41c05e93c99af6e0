/*
 * Relays a purchase-money click to OnDeathGUIController.PurchaseMoneyClicked for handling.
 */
using UnityEngine;

public class ButtonPurchaseMoney: MonoBehaviour 
{
	[SerializeField] private OnDeathGUIController _onDeathGUIController;

	
	void OnClick()
	{
		_onDeathGUIController.PurchaseMoneyClicked();
	}
}
