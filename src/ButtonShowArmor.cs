/*
 * Relays a show-armor click to GuiActivateDeactivate.ShowArmorClicked for handling.
 */
using UnityEngine;

public class ButtonShowArmor: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate guiActivateDeactivate;
	
	
	void OnClick()
	{
		guiActivateDeactivate.ShowArmorClicked();
	}
	
}
