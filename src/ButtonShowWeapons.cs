/*
 * Relays a show-weapons click to GuiActivateDeactivate.ShowWeaponsClicked for handling.
 */
using UnityEngine;

public class ButtonShowWeapons: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate guiActivateDeactivate;
	
	
	void OnClick()
	{
		guiActivateDeactivate.ShowWeaponsClicked();
	}
	
}
