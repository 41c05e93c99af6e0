/*
 * Relays a show-shields click to GuiActivateDeactivate.ShowShieldsClicked for handling.
 */
using UnityEngine;

public class ButtonShowShields: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate guiActivateDeactivate;
	
	
	void OnClick()
	{
		guiActivateDeactivate.ShowShieldsClicked();
	}
	
}
