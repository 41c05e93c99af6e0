/*
 * Click handler that closes the blessing info group through the inspector-assigned
 * GuiActivateDeactivate.
 */
using UnityEngine;

public class ButtonBlessingInfoGroupCancel : MonoBehaviour
{
    [SerializeField]
    private GuiActivateDeactivate _guiActivateDeactivate;

    void OnClick ()
    {
        _guiActivateDeactivate.CloseBlessingInfoGroup ();
    }
}
