/*
 * Sells the item most recently assigned through ItemToSell, using the ItemHandler singleton
 * fetched on the first click.
 */
using UnityEngine;

public class ButtonSell: MonoBehaviour 
{
	private ItemHandler _itemHandler;
	private Item _itemToSell;
	
	public Item ItemToSell
	{
		set
		{
			_itemToSell = value;
		}
	}
	
	void OnClick()
	{ 
		if (_itemHandler == null)
		{
			_itemHandler = ItemHandler.Instance;
		}
		
		_itemHandler.SellItem(_itemToSell);
	}
}
