using UnityEngine;
using JsonFx.Json;

public class ButtonResetData: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;
		
	void OnClick()
	{
		_guiActivateDeactivate.ResetDataClicked();
		
	}
}
