/*
 * Forwards a click to EndLetsUseBlessingsTutorial on the GuiActivateDeactivate assigned in the
 * Inspector.
 */
using UnityEngine;

public class ButtonTutorialLetsUseBlessingsFinishOK : MonoBehaviour
{
	[SerializeField]private GuiActivateDeactivate _guiActivateDeactivate;

	private void OnClick()
	{
		_guiActivateDeactivate.EndLetsUseBlessingsTutorial();
	}


}
