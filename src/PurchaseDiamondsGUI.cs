/*
 * Passes the death GUI controller and the activation helper down to every child diamond purchase
 * button, and removes the click interceptor and the grey-out box on request.
 */
using UnityEngine;

public class PurchaseDiamondsGUI : MonoBehaviour {
    [SerializeField] private GameObject _clickInterceptor;
    [SerializeField] private GameObject _greyOutBox;
    private ButtonPurchaseDiamondsOK[] _purchaseCurrencyButtonArr = new ButtonPurchaseDiamondsOK[0];

    public OnDeathGUIController OnDeathGUIController{
        set {
            // The child buttons are found on the first set and reused afterwards. The search runs
            // again only while none have been found.
            if (_purchaseCurrencyButtonArr.Length <= 0) {
                _purchaseCurrencyButtonArr = GetComponentsInChildren<ButtonPurchaseDiamondsOK>();
            }

            for (int i = 0; i < _purchaseCurrencyButtonArr.Length; i++) {
                _purchaseCurrencyButtonArr[i].OnDeathGUIController = value;
            }
        }
    }

    public GuiActivateDeactivate GuiActivateDeactivate {
        set {
            if (_purchaseCurrencyButtonArr.Length <= 0) {
                _purchaseCurrencyButtonArr = GetComponentsInChildren<ButtonPurchaseDiamondsOK>();
            }

            for (int i = 0; i < _purchaseCurrencyButtonArr.Length; i++) {
                _purchaseCurrencyButtonArr[i].GuiActivateDeactivate = value;
            }
        }
    }
    public void DestroyInterceptorAndGreyOutBox() {
        Destroy(_clickInterceptor);
        Destroy(_greyOutBox);
    }

}
