using UnityEngine;

// Told by a PickupableGeneric the moment the hero touches it: the gold or item it carries goes to
// ItemHandler (the level's loot and the player's purse), the level's loot display is updated and the
// gold or item floats above the hero. Gold earned otherwise in the level takes the same way.
public class ItemMoneyPickupController : MonoBehaviour
{
	private ItemHandler _itemHandler;
	private ItemsMoneyGUIController _itemsMoneyGUIController;

	/// <summary>
	/// OnDisable clears this, so the next Instance call searches the scene again instead of
	/// returning the disabled component.
	/// </summary>
	private static ItemMoneyPickupController _instance;
	public static ItemMoneyPickupController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ItemMoneyPickupController)) as ItemMoneyPickupController;
				// When the scene has none, a new GameObject is made to carry one, so Instance
				// never returns null.
				if (_instance == null)
				{
					GameObject go = new GameObject("_ItemMoneyPickupController");
					_instance = go.AddComponent<ItemMoneyPickupController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	public void PickupGold(GameObject pickupableGO)
	{
		// Handlers are fetched once and then kept. When the scene has no ItemsMoneyGUIController,
		// only the purse and the popup are updated.
		FindHandlers();
		ShowGoldGained(_itemHandler.CollectGoldPickup(pickupableGO));
	}

	// Gold earned without a pick-up (the fire ball hold tutorial's reward) goes where a pick-up's goes.
	public void GainGold(int gold)
	{
		FindHandlers();
		_itemHandler.AddLevelGold(gold);
		ShowGoldGained(gold);
	}

	private void ShowGoldGained(int goldPickedUp)
	{
		// Zero gold updates nothing and shows no popup.
		if (goldPickedUp > 0 && _itemsMoneyGUIController != null)
		{
			_itemsMoneyGUIController.UpdateLevelGold(_itemHandler.LevelGold);
		}
		PopupController popupController = HeroPopupController();
		if (goldPickedUp > 0 && popupController != null)
		{
			popupController.InitializeGold(goldPickedUp);
		}
	}

	public void PickupItem(GameObject pickupableGO)
	{
		FindHandlers();
		Item itemPickedUp = _itemHandler.CollectItemPickup(pickupableGO);
		// A null item means nothing was collected, so nothing is listed or shown.
		if (itemPickedUp != null && _itemsMoneyGUIController != null)
		{
			_itemsMoneyGUIController.AddToLevelItems(itemPickedUp);
		}
		PopupController popupController = HeroPopupController();
		if (itemPickedUp != null && popupController != null)
		{
			popupController.InitializeItem(itemPickedUp);
		}
	}

	private static PopupController HeroPopupController()
	{
		HeroControl hero = HeroControl.Instance;
		return hero != null ? hero.PopupController : null;
	}

	private void FindHandlers()
	{
		if (_itemHandler == null)
		{
			_itemHandler = ItemHandler.Instance;
		}
		if (_itemsMoneyGUIController == null)
		{
			_itemsMoneyGUIController = FindObjectOfType(typeof(ItemsMoneyGUIController)) as ItemsMoneyGUIController;
		}
	}
}
