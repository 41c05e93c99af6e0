/*
 * Forwards a click to TutorialLetsEquipOKClicked on the GuiActivateDeactivate assigned in the
 * Inspector.
 */
using UnityEngine;

public class ButtonTutorialLetsEquipOK : MonoBehaviour
{
	[SerializeField]private GuiActivateDeactivate _guiActivateDeactivate;

	private void OnClick()
	{
		_guiActivateDeactivate.TutorialLetsEquipOKClicked();
	}


}
