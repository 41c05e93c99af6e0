/*
 * Shows a stat popup with the text set through PopupText, anchored to this button's parent
 * transform.
 */
using UnityEngine;

public class ButtonSpellIcon: MonoBehaviour 
{ 
	private string _popupText;
	private StatPopupController _statPopupController;
	
	public string PopupText
	{
		set
		{
			_popupText = value;
		}
	}
		
	void OnClick()
	{
		if (_statPopupController == null)
		{
			_statPopupController = StatPopupController.Instance;
		}
		
		_statPopupController.InitiateStatPopup(_popupText, transform.parent.transform);
	}
}
