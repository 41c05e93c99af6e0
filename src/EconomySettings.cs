/*
 * Holds inspector-tuned shop, exchange and power boost rates and exposes each one through a
 * read-only property, so other code can read them but not change them through this class.
 */
using UnityEngine;

public class EconomySettings : MonoBehaviour 
{
	/// <summary>
	/// The shop buy and sell rates are floats, while the exchange, conversion and power boost
	/// values below are whole numbers.
	/// </summary>
	[SerializeField]
	private float _sellToShopRateDiamonds = 0;
	[SerializeField]
	private float _purchaseFromShopRateCoins = 1f;
	[SerializeField]
	private float _sellToShopRateCoins = 0.1f;

	[SerializeField]
	private float _purchaseFromShopRateDiamonds = 1f;
	[SerializeField]
	private int _directValueConversionDiamondsToCoins = 10000;
				
	[SerializeField]
	private int _coinsToDiamondExchangeRate = 10000;
	
	[SerializeField]
	private int _diamondToCoinsExchangeRate = 10000;
	
	[SerializeField]
	private int _diamondsForPowerBoostsRate = 10;
	[SerializeField]
	private int _powerBoostsGivenFromDiamonds = 15;
	[SerializeField]
	private int _powerBoostsFromPurchase = 15;
	#region Properties

		public int PowerBoostsFromPurchase{
			get { return _powerBoostsFromPurchase; }
		}
		public int PowerBoostsGivenFromDiamonds{
			get { return _powerBoostsGivenFromDiamonds; }
		}

		public int DiamondsForPowerBoostsRate{
			get { return _diamondsForPowerBoostsRate; }
		}
		public int CoinsToDiamondExchangeRate {
			get { return _coinsToDiamondExchangeRate; }
		}

		public int DiamondToCoinsExchangeRate {
			get {return _diamondToCoinsExchangeRate; }
		}
		
		public float PurchaseFromShopRateDiamonds{
			get { return _purchaseFromShopRateDiamonds; }
		}
		public float SellToShopRateDiamonds{
			get { return _sellToShopRateDiamonds; }
		}
		
		/// <summary>
		/// Despite having no currency in their names, PurchaseFromShopRate and SellToShopRate
		/// return the coin rates.
		/// </summary>
		public float PurchaseFromShopRate {
			get { return _purchaseFromShopRateCoins; }
		}

		public float SellToShopRate {
			get { return _sellToShopRateCoins; }
		}

		public int DirectValueConversionDiamondsToCoins {
			get { return _directValueConversionDiamondsToCoins; }
		}


	#endregion

}
