/*
 * Relays a show-accessories click to GuiActivateDeactivate.ShowAccessoriesClicked for handling.
 */
using UnityEngine;

public class ButtonShowAccessories: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate guiActivateDeactivate;
	
	
	void OnClick()
	{
		guiActivateDeactivate.ShowAccessoriesClicked();
	}
	
}
