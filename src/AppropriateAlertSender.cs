/*
 * Shows an alert message in whichever GUI is present. In game, it uses a dialogue when the
 * grey-out box is active and a banner otherwise. Without the in-game GUI it falls back to the
 * other GUI's dialogue, and with neither the message is dropped.
 */
using UnityEngine;

public class AppropriateAlertSender : MonoBehaviour 
{
	public static void CreateAppropriateAlert(string alertMessage)
	{
        if (GUIActivateDeactivateInGame.Instance != null)
        {    
            if ((GUIActivateDeactivateInGame.Instance.GreyOutBox != null) && (GUIActivateDeactivateInGame.Instance.GreyOutBox.activeInHierarchy))
                GUIActivateDeactivateInGame.Instance.CreateGenericDialogue(alertMessage);
            else
                GUIActivateDeactivateInGame.Instance.PopupBanner(alertMessage);
        }
        else
        {
            if (GuiActivateDeactivate.Instance != null)
                GuiActivateDeactivate.Instance.CreateGenericDialogue(alertMessage);
        }
	}
}
