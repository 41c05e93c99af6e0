/*
 * A click passes false to the detailed item display's left/right handler.
 */
using UnityEngine;

public class ButtonLeft: MonoBehaviour 
{
	[SerializeField] private DetailedItemDisplay _detailedItemDisplay;

	void OnClick()
	{
		_detailedItemDisplay.ButtonLeftRightClicked(false);
	}
}
