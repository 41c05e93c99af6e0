/*
 * Click handler that tries to buy power boosts with diamonds, then closes the alert group as if OK
 * were pressed.
 */
using UnityEngine;

public class ButtonBuyPowerBoostsWithDiamonds : MonoBehaviour
{
    private ItemHandler _itemHandler;
    [SerializeField]
    private GenericAlertGroup _genericAlertGroup;
    void OnClick ()
    {
        if ( _itemHandler == null )
        {
            _itemHandler = ItemHandler.Instance;
        }
        _itemHandler.AttemptBuyBoostsWithDiamonds ();
        _genericAlertGroup.OKClicked ();
    }
}
