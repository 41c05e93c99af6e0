using UnityEngine;

//Attached to buttons to 
//handle Button actions.

//Specifically the OK button
//that confirms the legal notice

public class ButtonLegalOK : MonoBehaviour {
	
	//--------------------
	
	void OnClick( ){
		
		GuiActivateDeactivate gui = GuiActivateDeactivate.Instance; 
		
		// Without a GuiActivateDeactivate instance, the confirmation does nothing.
		if( gui != null ){
		
			gui.ButtonLegalOKClicked();

			
		}
	}
}
