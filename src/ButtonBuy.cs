/*
 * Buy button for a displayed item. The display assigns the item and itself through setters, and a
 * click asks ItemHandler to buy the item, then reports the click to GuiActivateDeactivate. During
 * the buy tutorial step, it also closes the detailed display and replays the last show-item click.
 * Both singletons are looked up on the first click.
 */
using UnityEngine;

public class ButtonBuy : MonoBehaviour
{
    private DetailedItemDisplay _detailedItemDisplay;
    public DetailedItemDisplay DetailedItemDisplay
    {
        set
        {
            _detailedItemDisplay = value;
        }
    }

    private ItemHandler _itemHandler;
    private Item _itemToBuy;
    public Item ItemToBuy
    {
        set
        {
            _itemToBuy = value;
        }
    }
    private GuiActivateDeactivate _guiActivateDeactivate;

    void OnClick ()
    {
        if ( _itemHandler == null )
        {
            _itemHandler = ItemHandler.Instance;
        }
        _itemHandler.AttemptBuyItem ( _itemToBuy );

        if ( _guiActivateDeactivate == null )
        {
            _guiActivateDeactivate = GuiActivateDeactivate.Instance;
        }
        if ( _guiActivateDeactivate != null )
        {
            // The purchase attempt above runs first, whatever the tutorial state.
            if ( _guiActivateDeactivate.TutorialLetsBuyTapBuyButtonActive )
            {
                // make sure the detailed display closes
                NGUITools.SetActive ( _detailedItemDisplay.gameObject, false );
                _guiActivateDeactivate.EmulateLastClickedShowItemButton ();
            }
            _guiActivateDeactivate.BuyButtonClicked ();
        }
        else
        {
            // Only logs the problem, since the purchase attempt above has already run.
            DebugController.NonErrorDebugLog("could not find _guiActivateDeactivate");
        }
    }
}
