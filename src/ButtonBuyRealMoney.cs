/*
 * Store button for real-money items. Assigning Item relabels the button with the localized "Buy"
 * text in the current font, plus the store price. A click starts the purchase. The item's
 * GameObject name serves as the product id for both the price lookup and the purchase.
 */
using UnityEngine;

public class ButtonBuyRealMoney : MonoBehaviour
{
    [SerializeField]
    private UILabel _labelBuyRealMoney;

    private Item _item;
    public Item Item
    {
        set
        {
            _item = value;
            if ( _purchasesHandler == null )
            {
                _purchasesHandler = PurchasesHandler.Instance;
            }
            Localization localization = Localization.instance;
            _labelBuyRealMoney.font = localization.currentFont;
            _labelBuyRealMoney.text = localization.Get ( "Buy" );
            string itemPrice = _purchasesHandler.GetItemPrice ( _item.gameObject.name );
            // When the lookup returns an empty string, the label shows only the localized word.
            if ( itemPrice != string.Empty )
            {
                _labelBuyRealMoney.text += " " + itemPrice;
            }
        }
    }

    private PurchasesHandler _purchasesHandler;

    void OnClick ()
    {
        if ( _purchasesHandler == null )
        {
            _purchasesHandler = PurchasesHandler.Instance;
        }
        _purchasesHandler.AttemptPurchaseItem ( _item.gameObject.name );
    }
}
