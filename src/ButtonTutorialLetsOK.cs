/*
 * Forwards a click to GuiActivateDeactivate, passing the TutorialLetsOK assigned in the Inspector.
 */
using UnityEngine;

public class ButtonTutorialLetsOK : MonoBehaviour 
{
	[SerializeField] private TutorialLetsOK _tutorialLetsOK;
	[SerializeField] private GuiActivateDeactivate _guiActivateDeactivate;

	void OnClick() 
	{
		// The same button class can serve several panels, each with its own TutorialLetsOK.
		_guiActivateDeactivate.TutorialLetsOKClicked(_tutorialLetsOK);
	}
}
