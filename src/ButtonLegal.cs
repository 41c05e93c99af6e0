using UnityEngine;

//Attached to buttons to 
//handle Button actions.

//Specifically the Legal button
//to show the legal notice

public class ButtonLegal : MonoBehaviour {
	
	//--------------------
	
	void OnClick( ){
		
		GuiActivateDeactivate gui = GuiActivateDeactivate.Instance; 
		
		// Without a GuiActivateDeactivate instance, this click is silently ignored.
		if( gui != null ){
		
			gui.ButtonLegalClicked();

			
		}
	}
}
