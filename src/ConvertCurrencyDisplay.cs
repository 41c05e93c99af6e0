/*
 * Builds the two exchange-rate labels from the economy settings, using the text of two example
 * labels as the currency names, then hides and destroys those example labels. Nothing happens if
 * either example label is unassigned.
 */
using UnityEngine;

public class ConvertCurrencyDisplay : MonoBehaviour
{
	[SerializeField] private UILabel _labelExchangeCoinsToDiamond;
	[SerializeField] private UILabel _labelExchangeDiamondToCoins;
	[SerializeField] private EconomySettings _economySettings;
	[SerializeField] private UILabel _coinsTextExample;
	[SerializeField] private UILabel _diamondsTextExample;
	
	private void Awake()
	{
		if(_coinsTextExample != null && _diamondsTextExample != null)
		{
			NGUITools.SetActive(_coinsTextExample.gameObject, false);
			NGUITools.SetActive(_diamondsTextExample.gameObject, false);
			// The "0" format rounds each rate to a whole number; for example, a rate of 100 with
			// example texts "coins" and "gems" gives "100 coins = 1 gems".
			_labelExchangeCoinsToDiamond.text = _economySettings.CoinsToDiamondExchangeRate.ToString("0") + " " + _coinsTextExample.text + " = 1 " + _diamondsTextExample.text;
			
			_labelExchangeDiamondToCoins.text = "1 " + _diamondsTextExample.text + " = " + _economySettings.DiamondToCoinsExchangeRate.ToString("0") + " " + _coinsTextExample.text;
			
			Destroy(_coinsTextExample.gameObject);
			Destroy(_diamondsTextExample.gameObject);
		}

	}
}
