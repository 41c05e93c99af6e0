/*
 * Takes the item out of its slot on click, then redraws the item detail view and the character
 * stats.
 */
using UnityEngine;

public class ButtonUnEquip : MonoBehaviour 
{
	private ItemHandler _itemHandler;
	private Item _itemToUnEquip;
	private DetailedItemDisplay _detailedItemDisplay;
	
	private GUIItemsHandler _guiItemsHandler;

	void Awake()
    {
        if(_guiItemsHandler == null)
        {
            _guiItemsHandler = GUIItemsHandler.Instance;
        }
    }

	public DetailedItemDisplay DetailedItemDisplay{set{_detailedItemDisplay = value;}}
	/// <summary>
	/// Both setters must be called before a click, because OnClick uses these fields without
	/// checking them.
	/// </summary>
	public Item ItemToUnEquip{ set{_itemToUnEquip = value;}}

    private void OnClick()
    {
        // The handler is looked up on the first click rather than in Awake.
        if (_itemHandler == null)
        {
            _itemHandler = ItemHandler.Instance;
        }
        _itemHandler.ClearItemSlot(_itemToUnEquip);
        // The slot is cleared first, so the detail view and stats show the item as no longer
        // equipped.
        _detailedItemDisplay.SetupDisplay(_itemToUnEquip);
        _guiItemsHandler.FillInCharacterStatsDisplay(true);
    }

}
