/*
 * Buys a fixed, inspector-set number of diamonds. Awake shows the store price on the label. A
 * click asks PurchasesHandler to attempt the purchase, then notifies whichever death-screen or
 * menu controller was injected.
 */
using UnityEngine;

public class ButtonPurchaseDiamondsOK: MonoBehaviour 
{
	[SerializeField] private int _diamondsToPurchase;
	[SerializeField] private UILabel _labelPrice;
	
	private OnDeathGUIController _onDeathGUIController;
	private PurchasesHandler _purchasesHandler;
	private GuiActivateDeactivate _guiActivateDeactivate;
	
	

	public GuiActivateDeactivate GuiActivateDeactivate
	{
		set
		{
			_guiActivateDeactivate = value;
		}
	}
	
	public OnDeathGUIController OnDeathGUIController
	{
		set
		{
			_onDeathGUIController = value;
		} 
	}
	
	// Use this for initialization
	void Awake() 
	{
		if (_purchasesHandler == null)
		{
			_purchasesHandler = PurchasesHandler.Instance;
		}

		string priceOfDiamonds 
			= _purchasesHandler.GetDiamondPrice(_diamondsToPurchase);
		
		// When no price comes back, the label keeps the text it already has.
		if (priceOfDiamonds != string.Empty)
		{
			_labelPrice.text = priceOfDiamonds;
		}
	} 
	
	void OnClick()
	{
		if (_purchasesHandler == null)
		{
			_purchasesHandler = PurchasesHandler.Instance;
		}
		
		// The controllers below are notified as soon as this call returns; its outcome is not
		// checked here.
		_purchasesHandler.AttemptPurchaseDiamonds(_diamondsToPurchase,
			_onDeathGUIController);
		if (_onDeathGUIController != null)
		{
			_onDeathGUIController.OnPurchaseDiamondsOK();
		}
		if (_guiActivateDeactivate != null)
		{
			_guiActivateDeactivate.OnPurchaseDiamondsOK();
		}
	}
}
