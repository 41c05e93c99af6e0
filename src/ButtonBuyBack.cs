/*
 * Click handler that asks the ItemHandler singleton, looked up on first click, to buy back the
 * item assigned through ItemToBuyBack.
 */
using UnityEngine;

public class ButtonBuyBack : MonoBehaviour
{
    private ItemHandler _itemHandler;
    private Item _itemToBuyBack;
    public Item ItemToBuyBack
    {
        set
        {
            _itemToBuyBack = value;
        }
    }

    void OnClick ()
    {
        if ( _itemHandler == null )
        {
            _itemHandler = ItemHandler.Instance;
        }
        _itemHandler.AttemptBuyBackItem ( _itemToBuyBack );
    }
}
