/*
 * Forwards a click to EndLetsEquipTutorial on the GuiActivateDeactivate assigned in the Inspector.
 */
using UnityEngine;

public class ButtonTutorialLetsEquipFinishOK : MonoBehaviour
{
	[SerializeField]private GuiActivateDeactivate _guiActivateDeactivate;

	private void OnClick()
	{
		_guiActivateDeactivate.EndLetsEquipTutorial();
	}


}
