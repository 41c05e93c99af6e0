/*
 * Power boost button. With boosts in stock, it shows the blessing info group first when tutorials
 * are on, and otherwise uses a boost directly. With no boosts, it opens the buy-boosts menu.
 */
using UnityEngine;

public class ButtonBoostPower : MonoBehaviour
{
    private ItemHandler _itemHandler;
    private SaveLoadHandler _saveLoadHandler;
    [SerializeField]
    private GuiActivateDeactivate _guiActivateDeactivate;

    void Awake ()
    {
        _itemHandler = ItemHandler.Instance;
        _saveLoadHandler = SaveLoadHandler.Instance;
    }

    void OnClick ()
    {
        if ( _itemHandler.PowerBoosts > 0 )
        {
            // With tutorials on, the boost is spent from the info group's own use button instead
            // of here.
            if ( _saveLoadHandler.TutorialsOn )
            {
                _guiActivateDeactivate.ShowBlessingInfoGroup ();
            }
            else
            {
                _itemHandler.AttemptUsePowerBoost ();
            }
        }
        else
        {
            _guiActivateDeactivate.ActivateBuyPowerBoostsMenu ();
        }
    }
}
