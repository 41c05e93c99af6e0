/*
 * Relays a shop button click to GuiActivateDeactivate.ShopButtonClicked for handling.
 */
using UnityEngine;

public class ButtonShop: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;
		
	void OnClick()
	{
		_guiActivateDeactivate.ShopButtonClicked();
	}
}
