/*
 * Sells a power boost. Awake fetches the price from PurchasesHandler and enables or greys out the
 * button to match. A click attempts the purchase and closes the alert group.
 */
using UnityEngine;

public class ButtonPurchasePowerBoosts: MonoBehaviour 
{
	[SerializeField] private GenericAlertGroup _genericAlertGroup;
	[SerializeField] private UILabel _labelPrice;
	[SerializeField] private ColliderOffGreyOut _colliderOffGreyOut;
	
	private PurchasesHandler _purchasesHandler;
	
	// Use this for initialization
	void Awake() 
	{
		if (_purchasesHandler == null)
		{
			_purchasesHandler = PurchasesHandler.Instance;
		}
		
		string priceOfPowerBoost = _purchasesHandler.GetBlessingPrice();
		
		// A missing price greys the button out and leaves the price label unchanged.
		if (priceOfPowerBoost != string.Empty)
		{
			_colliderOffGreyOut.ColliderOnColor();
			_labelPrice.text = priceOfPowerBoost;
		}
		else
		{
			_colliderOffGreyOut.ColliderOffGrey();
		}
	} 
	
	void OnClick()
	{
		if (_purchasesHandler == null)
		{
			_purchasesHandler = PurchasesHandler.Instance;
		}
		
		_purchasesHandler.AttemptPurchasePowerBoost();
		
		_genericAlertGroup.OKClicked();
	}
}
