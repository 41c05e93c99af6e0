using UnityEngine;
using JsonFx.Json;

public class ButtonResurrectConfirmCancel: MonoBehaviour 
{
	[SerializeField] private OnDeathGUIController _onDeathGUIController;

	void OnClick()
	{
		_onDeathGUIController.ResurrectCancelClicked();
	}
}
