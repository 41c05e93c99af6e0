using UnityEngine;
using JsonFx.Json;

public class ButtonResetDataCancel: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;
		
	void OnClick()
	{
		_guiActivateDeactivate.ResetDataCancelClicked();
		
	}
}
