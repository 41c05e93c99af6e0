/*
 * Forwards a click to TutorialBuyResurrectLetsResurrectOKClicked on the assigned
 * OnDeathGUIController.
 */
using UnityEngine;

public class ButtonTutorialLetsResurrectOK : MonoBehaviour 
{
	[SerializeField] private OnDeathGUIController _onDeathGUIController;

	void OnClick() 
	{
		_onDeathGUIController.TutorialBuyResurrectLetsResurrectOKClicked();
	}
}
