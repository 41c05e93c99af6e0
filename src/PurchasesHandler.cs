using UnityEngine;

// Real-money purchases (diamonds, costumes, blessings) through the app store (Store). Only what the
// store reports paid is credited; otherwise the purchasing error shows and nothing changes.
public class PurchasesHandler : MonoBehaviour
{
	//the store's product ids: diamonds are "<prefix><amount>", costumes the item's GameObject name
	[SerializeField]
	private string _diamondsProductIdPrefix = "diamonds";
	[SerializeField]
	private string _blessingProductId = "blessings";
	[SerializeField]
	private string _purchasingErrorText = "Purchasing Error";

	private ItemHandler _itemHandler;

	private static PurchasesHandler _instance;
	public static PurchasesHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PurchasesHandler)) as PurchasesHandler;
				if (_instance == null)
				{
					GameObject go = new GameObject("_PurchasesHandler");
					_instance = go.AddComponent<PurchasesHandler>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	//prices as the store shows them; empty when the store has none
	public string GetItemPrice(string itemName)
	{
		return Store.GetPrice(itemName);
	}

	public string GetDiamondPrice(int diamonds)
	{
		return Store.GetPrice(_diamondsProductIdPrefix + diamonds.ToString());
	}

	public string GetBlessingPrice()
	{
		return Store.GetPrice(_blessingProductId);
	}

	/// <summary>
	/// The item is looked up before charging, so an unknown name never reaches the store.
	/// </summary>
	public bool AttemptPurchaseItem(string itemName)
	{
		FindItemHandler();
		Item item = FindItem(itemName);
		if (item == null)
		{
			Debug.LogWarning("PurchasesHandler: no item named " + itemName);
			return false;
		}
		if (!Store.Purchase(itemName))
		{
			ShowPurchasingError();
			return false;
		}
		item.ChangeNumPossessed(1);
		item.SetStatusToJustBought();
		_itemHandler.Save();
		return true;
	}

	public bool AttemptPurchaseDiamonds(int diamonds, OnDeathGUIController onDeathGUIController)
	{
		FindItemHandler();
		// A non-positive amount never reaches the store and gets the same error as a failed
		// purchase. A prefix of "diamonds" with 100 gives the product id "diamonds100".
		if (diamonds <= 0 || !Store.Purchase(_diamondsProductIdPrefix + diamonds.ToString()))
		{
			//bought from the death screen: its own purchasing-error popup
			if (onDeathGUIController != null)
			{
				onDeathGUIController.ShowPurchasingError();
			}
			else
			{
				ShowPurchasingError();
			}
			return false;
		}
		_itemHandler.Diamonds += diamonds;
		return true;
	}

	public bool AttemptPurchasePowerBoost()
	{
		FindItemHandler();
		if (!Store.Purchase(_blessingProductId))
		{
			ShowPurchasingError();
			return false;
		}
		// One purchase adds the economy setting's amount, not a single boost.
		_itemHandler.PowerBoosts += _itemHandler.EconomySettings.PowerBoostsFromPurchase;
		return true;
	}

	private void FindItemHandler()
	{
		if (_itemHandler == null)
		{
			_itemHandler = ItemHandler.Instance;
		}
	}

	private Item FindItem(string itemName)
	{
		//costumes first: they are what is sold for real money
		Item item = _itemHandler.FindItemByName(itemName, ItemSlot.Costume);
		if (item != null)
		{
			return item;
		}
		// The remaining slots are searched in enum order and the first match wins. Costume is
		// searched a second time here.
		foreach (ItemSlot itemSlot in System.Enum.GetValues(typeof(ItemSlot)))
		{
			item = _itemHandler.FindItemByName(itemName, itemSlot);
			if (item != null)
			{
				return item;
			}
		}
		return null;
	}

	//the in-game GUI (death screen included) or the start menu shows it
	private void ShowPurchasingError()
	{
		AppropriateAlertSender.CreateAppropriateAlert(_purchasingErrorText);
	}
}
