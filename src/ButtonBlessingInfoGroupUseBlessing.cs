/*
 * Click handler that closes the blessing info group and then asks the ItemHandler singleton to use
 * a power boost.
 */
using UnityEngine;

public class ButtonBlessingInfoGroupUseBlessing : MonoBehaviour
{
    [SerializeField]
    private GuiActivateDeactivate _guiActivateDeactivate;

    void OnClick ()
    {
        _guiActivateDeactivate.CloseBlessingInfoGroup ();
        ItemHandler itemHandler = ItemHandler.Instance;
        itemHandler.AttemptUsePowerBoost ();
    }
}
