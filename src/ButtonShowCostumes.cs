/*
 * Relays a show-costumes click to GuiActivateDeactivate.ShowCostumesClicked for handling.
 */
using UnityEngine;

public class ButtonShowCostumes: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate guiActivateDeactivate;
	
	
	void OnClick()
	{
		guiActivateDeactivate.ShowCostumesClicked();
	}
	
}
