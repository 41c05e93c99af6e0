/*
 * On a click, asks the item handler to equip the item given to it, then redraws the detailed item
 * display and the character stats. Only a successful equip is reported to the GUI toggler. Both
 * setters need to have been called before the first click.
 */
using UnityEngine;

public class ButtonEquip : MonoBehaviour 
{
	private ItemHandler _itemHandler;
	private Item _itemToEquip;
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
	public Item ItemToEquip{ set{_itemToEquip = value;}}

    private void OnClick()
    {
        if (_itemHandler == null)
        {
            // Fetched on the first click, not in Awake.
            _itemHandler = ItemHandler.Instance;
        }
        bool equipped = _itemHandler.EquipItem(_itemToEquip);
        _detailedItemDisplay.SetupDisplay(_itemToEquip);
        _guiItemsHandler.FillInCharacterStatsDisplay(true);
        if (equipped && GuiActivateDeactivate.Instance != null)
        {
            GuiActivateDeactivate.Instance.ItemEquipped();
        }
    }

}
