using UnityEngine;
using JsonFx.Json;

public class ButtonOptions: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate guiActivateDeactivate;
		
	void OnClick()
	{
		guiActivateDeactivate.OptionsClicked();
		
	}
	
}
