/*
 * Passes its inspector-assigned ItemSlot to DetailedItemDisplay.ButtonSetItemClicked when clicked.
 */
using UnityEngine;

public class ButtonSetItem: MonoBehaviour 
{
	[SerializeField] private ItemSlot _itemSlot;
	[SerializeField] private DetailedItemDisplay _detailedItemDisplay;
		
	void OnClick()
	{ 
		_detailedItemDisplay.ButtonSetItemClicked(_itemSlot);
	}
}
