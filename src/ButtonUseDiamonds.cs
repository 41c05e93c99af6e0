/*
 * Forwards a click to ResButtonClicked on the OnDeathGUIController assigned in the Inspector.
 */
using UnityEngine;

public class ButtonUseDiamonds : MonoBehaviour 
{
	[SerializeField] private OnDeathGUIController _onDeathGUIController;

	void OnClick() 
	{
		_onDeathGUIController.ResButtonClicked();
	}
}
