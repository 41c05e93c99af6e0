/*
 * Steps the detailed item display by passing true to ButtonLeftRightClicked.
 */
using UnityEngine;

public class ButtonRight: MonoBehaviour 
{
	[SerializeField] private DetailedItemDisplay _detailedItemDisplay;

	void OnClick()
	{
		_detailedItemDisplay.ButtonLeftRightClicked(true);
	}
}
