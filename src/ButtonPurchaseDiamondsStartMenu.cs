/*
 * Opens the diamond purchase screen from the start menu through the GuiActivateDeactivate
 * singleton, and also closes an optional alert group.
 */
using UnityEngine;

public class ButtonPurchaseDiamondsStartMenu: MonoBehaviour 
{
	[SerializeField] private GenericAlertGroup _genericAlertGroup;
	
	private GuiActivateDeactivate _guiActivateDeactivate;
	

	
	void OnClick()
	{
		if (_guiActivateDeactivate == null)
		{
			_guiActivateDeactivate = GuiActivateDeactivate.Instance;
		}
		_guiActivateDeactivate.PurchaseDiamondsClicked();
		if (_genericAlertGroup != null)
		{
			_genericAlertGroup.OKClicked();
		}
	}
}
