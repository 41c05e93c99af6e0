/*
 * Relays a resurrection cancel click to OnDeathGUIController.ResurrectCancelClicked for handling.
 */
using UnityEngine;

public class ButtonResurrectConfirmCancel: MonoBehaviour 
{
	[SerializeField] private OnDeathGUIController _onDeathGUIController;

	void OnClick()
	{
		_onDeathGUIController.ResurrectCancelClicked();
	}
}
