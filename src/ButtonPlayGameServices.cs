/*
 * Forwards clicks to GuiActivateDeactivate.PlayGameServicesClicked, and hides its own button
 * whenever it is enabled while the player is signed out.
 */
using UnityEngine;

public class ButtonPlayGameServices : MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate guiActivateDeactivate;

	void OnEnable()
	{
		if (!PlayGameServices.isSignedIn())
		{	
			NGUITools.SetActive(this.gameObject, false);
		}
	}


	void OnClick()
	{
		guiActivateDeactivate.PlayGameServicesClicked();
		
	}
 
	
}
