/*
 * Keeps one ItemHandler alive across scenes: a second one found in Awake destroys itself, and the
 * surviving one reloads its state from AccountManager on each scene load and then starts the
 * level. Money, blessings and ownership change through the shop, equip and pickup methods, and
 * each change is followed by Save. At level start the equipped items, plus any completed set perk,
 * are copied onto the hero, and pending blessings raise its power level once. Drops become pickups
 * whose gold or item is recorded per GameObject, and collecting one removes that record and
 * credits the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The player's economy and inventory: coins, diamonds, blessings (power boosts), the items (the Item
// components this object holds) with what is owned and equipped, and the loot of the level being
// played: it places the gold and item pickups that drop and credits them when the hero takes them.
// It is kept across scenes and saves through AccountManager after every change.
public class ItemHandler : MonoBehaviour
{
	/// <summary>
	/// Left empty, the EconomySettings property falls back to a component on this object, adding
	/// one when there is none.
	/// </summary>
	[SerializeField]
	private EconomySettings _economySettings;
	/// <summary>
	/// In coins-only mode every diamond price is converted to coins with
	/// DirectValueConversionDiamondsToCoins and the diamond price becomes 0.
	/// </summary>
	[SerializeField]
	private bool _coinsOnlyMode;
	/// <summary>
	/// Starting coins and diamonds are only the defaults Load uses when the save has no value yet.
	/// </summary>
	[SerializeField]
	private int _startingCoins;
	[SerializeField]
	private int _startingDiamonds;

	//the items, besides those among this object's children
	[SerializeField]
	private Item[] _possibleItems;
	//what a set gives when all its items are equipped: one Item per ItemSet
	[SerializeField]
	private Item[] _itemSetPerks;

	//drops
	[SerializeField]
	private GameObject _goldPickupablePrefab;
	[SerializeField]
	private GameObject _itemPickupablePrefab;
	/// <summary>
	/// Used by RollForGoldDrop: with these defaults a power level 3 dropper gives 10 + 5 × 3 = 25
	/// gold, scaled by a random 0.75 to 1.25 and doubled when dropped from a chest.
	/// </summary>
	[SerializeField]
	private int _goldDropBase = 10;
	[SerializeField]
	private int _goldDropPerPowerLevel = 5;
	[SerializeField]
	private float _goldDropVariance = 0.25f;
	[SerializeField]
	private float _chestGoldMult = 2f;

	//a blessing used in the menu raises the hero's power level at the next level's start
	[SerializeField]
	private int _powerLevelsPerPowerBoost = 1;

	//the alert for a purchase that cannot be paid (a GenericAlertGroup)
	[SerializeField]
	private GameObject _genericAlertGroupPrefab;
	[SerializeField]
	private string _notEnoughMoneyText = "Not enough money!";

	private int _coins;
	private int _diamonds;
	private int _powerBoosts;
	/// <summary>
	/// Blessings spent in the menu but not yet applied; ApplyPowerBoostsInUse consumes them at the
	/// next level start.
	/// </summary>
	private int _powerBoostsInUse;

	/// <summary>
	/// One equipped item per slot; Load restores a slot only to an item that is still possessed.
	/// </summary>
	private Item _equippedWeapon;
	private Item _equippedShield;
	private Item _equippedAccessory;
	private Item _equippedChestArmor;
	private Item _equippedCostume;

	/// <summary>
	/// Loot of the current level, reset by BeginLevel whenever a new hero appears.
	/// </summary>
	private List<Item> _levelItems = new List<Item>();
	private int _levelGold;
	private List<PickupableGeneric> _pickupablesCollection = new List<PickupableGeneric>();
	/// <summary>
	/// What each placed pickup carries, keyed by its GameObject; the entry is removed on
	/// collection, so a pickup pays out only once.
	/// </summary>
	private Dictionary<GameObject, int> _goldOnPickupables = new Dictionary<GameObject, int>();
	private Dictionary<GameObject, Item> _itemsOnPickupables = new Dictionary<GameObject, Item>();

	/// <summary>
	/// The hero already equipped, so a second BeginLevel for the same hero changes nothing.
	/// </summary>
	private HeroControl _heroEquipped;
	/// <summary>
	/// Set on a handler that found another instance in Awake; Destroy only takes effect later, so
	/// Start and OnLevelWasLoaded check this to do nothing.
	/// </summary>
	private bool _duplicate;

	//save keys
	const string KeyCoins = "Coins";
	const string KeyDiamonds = "Diamonds";
	const string KeyPowerBoosts = "PowerBoosts";
	const string KeyPowerBoostsInUse = "PowerBoostsInUse";
	const string KeyItemsSaved = "ItemsSaved";
	/// <summary>
	/// Each item value is stored under Item.&lt;GameObject name&gt;.&lt;key&gt;, and KeyItemsSaved
	/// holds the saved names joined by newlines.
	/// </summary>
	const string KeyItemPrefix = "Item.";
	/// <summary>
	/// A slot's key is this prefix plus the ItemSlot name, for example EquippedWeapon.
	/// </summary>
	const string KeyEquippedPrefix = "Equipped";
	/// <summary>
	/// Load reads back only these keys for each item, whatever keys Serialize wrote.
	/// </summary>
	static readonly string[] ItemSaveKeys = { "NumPossessed", "Newness", "ItemSlot", "CostumeChestArmor", "CostumeWeapon", "CostumeShield" };

	private static ItemHandler _instance;
	/// <summary>
	/// When no handler exists, reading Instance creates one with AddComponent, whose Awake runs at
	/// once, sets the cache and loads the save.
	/// </summary>
	public static ItemHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ItemHandler)) as ItemHandler;
				if (_instance == null)
				{
					GameObject go = new GameObject("_ItemHandler");
					_instance = go.AddComponent<ItemHandler>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		// Only the live instance clears the cache, so a destroyed duplicate does not unset the
		// handler that is kept.
		if (_instance == this)
		{
			_instance = null;
		}
	}

	void Awake()
	{
		//the handler kept from an earlier scene stays the one
		if (_instance != null && _instance != this)
		{
			_duplicate = true;
			Destroy(gameObject);
			return;
		}
		_instance = this;
		// DontDestroyOnLoad works only on root objects, so a handler placed under a parent is not
		// carried across scenes.
		if (transform.parent == null)
		{
			DontDestroyOnLoad(gameObject);
		}
		// Loading in Awake has the money and items ready before any Start runs, including this
		// object's BeginLevel.
		Load();
	}

	void Start()
	{
		if (!_duplicate)
		{
			BeginLevel();
		}
	}

	void OnLevelWasLoaded(int level)
	{
		if (!_duplicate)
		{
			// Load resets every item before reading the save, so after a scene change the state is
			// exactly what was last saved.
			Load();
			BeginLevel();
		}
	}

	#region properties
	/// <summary>
	/// Never returns null: it takes the serialized reference, else a component on this object, else
	/// a newly added one.
	/// </summary>
	public EconomySettings EconomySettings
	{
		get
		{
			if (_economySettings == null)
			{
				_economySettings = GetComponent<EconomySettings>();
				if (_economySettings == null)
				{
					_economySettings = gameObject.AddComponent<EconomySettings>();
				}
			}
			return _economySettings;
		}
	}

	public bool CoinsOnlyMode { get { return _coinsOnlyMode; } }

	public int Coins
	{
		get { return _coins; }
		// The setters clamp at 0 and save; the class's own methods write the fields directly and
		// call Save themselves.
		set { _coins = Mathf.Max(0, value); Save(); }
	}

	public int Diamonds
	{
		get { return _diamonds; }
		set { _diamonds = Mathf.Max(0, value); Save(); }
	}

	public int PowerBoosts
	{
		get { return _powerBoosts; }
		set { _powerBoosts = Mathf.Max(0, value); Save(); }
	}

	public Item EquippedWeapon { get { return _equippedWeapon; } }
	public Item EquippedShield { get { return _equippedShield; } }
	public Item EquippedAccessory { get { return _equippedAccessory; } }
	public Item EquippedChestArmor { get { return _equippedChestArmor; } }
	public Item EquippedCostume { get { return _equippedCostume; } }

	//what the hero picked up in the level being played
	public Item[] LevelItems { get { return _levelItems.ToArray(); } }
	public int LevelGold { get { return _levelGold; } }
	#endregion

	#region level start
	//a new level: its loot starts empty and the hero puts on the equipped items
	private void BeginLevel()
	{
		// With no hero the loot is still reset and the stored hero becomes null, so the next
		// non-null hero is always treated as new.
		HeroControl hero = HeroControl.Instance;
		if (hero != null && hero == _heroEquipped)
		{
			return;
		}
		_levelItems.Clear();
		_levelGold = 0;
		_pickupablesCollection.Clear();
		_goldOnPickupables.Clear();
		_itemsOnPickupables.Clear();
		_heroEquipped = hero;

		// Nothing is equipped without both a hero and a LevelControlInGame, as in a scene with no
		// level controller.
		if (hero == null || LevelControlInGame.Instance == null)
		{
			return;
		}
		InitializeEquippedItemsOnHero(hero);
		ApplyPowerBoostsInUse(hero);
	}

	private void InitializeEquippedItemsOnHero(HeroControl hero)
	{
		// A hero that is not an ICanEquip only gets a warning here; ApplyPowerBoostsInUse still
		// runs afterwards.
		ICanEquip iCanEquip = hero as ICanEquip;
		if (iCanEquip == null)
		{
			Debug.LogWarning("ItemHandler: the hero cannot equip items");
			return;
		}
		Item[] items = GetEquippedItemsInEffect();
		for (int i = 0; i < items.Length; i++)
		{
			//the hero gets a copy: Initialize sheds the item it is called on
			GameObject heroItemGO = Instantiate(items[i].gameObject) as GameObject;
			heroItemGO.transform.parent = hero.transform;
			Item heroItem = heroItemGO.GetComponent<Item>();
			// The copy is told its wearer before Initialize runs, so this order must be kept.
			heroItem.ICanEquip = iCanEquip;
			heroItem.Initialize();
		}
	}

	private void ApplyPowerBoostsInUse(HeroControl hero)
	{
		if (_powerBoostsInUse <= 0)
		{
			return;
		}
		// For example power level 2 with 3 blessings in use at 1 level each becomes 5, never above
		// MaxPowerLevel.
		int powerLevel = Mathf.Min(hero.PowerLevel + _powerBoostsInUse * _powerLevelsPerPowerBoost, hero.MaxPowerLevel);
		hero.MakeAdjustmentsForNewPowerLevel(powerLevel);
		// Zeroing and saving at once makes each blessing apply to only one level start.
		_powerBoostsInUse = 0;
		Save();
	}

	//the equipped items, plus the perk of each set whose items are all equipped
	public Item[] GetEquippedItemsInEffect()
	{
		List<Item> items = new List<Item>();
		// Each set is checked once, so two equipped items of one set add its perk only once.
		List<ItemSet> setsChecked = new List<ItemSet>();
		Item[] equipped = { _equippedWeapon, _equippedShield, _equippedAccessory, _equippedChestArmor, _equippedCostume };
		for (int i = 0; i < equipped.Length; i++)
		{
			if (equipped[i] == null)
			{
				continue;
			}
			items.Add(equipped[i]);

			ItemSet itemSet = equipped[i].ItemSet;
			if (setsChecked.Contains(itemSet))
			{
				continue;
			}
			setsChecked.Add(itemSet);

			Item[] setItems;
			Item setPerk;
			// A perk needs both set members and a perk entry; ItemSet.Nothing has neither, so
			// items without a set never add one.
			if (GetItemsInItemSet(itemSet, out setItems) && GetItemSetPerk(itemSet, out setPerk))
			{
				bool setComplete = true;
				// Every non-costume item of the set must be the one equipped in its slot; since a
				// slot holds one item, a set with two items for the same slot can never complete.
				for (int j = 0; j < setItems.Length; j++)
				{
					if (!CheckIfItemEquipped(setItems[j]))
					{
						setComplete = false;
					}
				}
				if (setComplete)
				{
					items.Add(setPerk);
				}
			}
		}
		return items.ToArray();
	}
	#endregion

	#region shop
	public bool AttemptBuyItem(Item item)
	{
		// Locked items cannot be bought at any price.
		if (item == null || item.ItemShopState == ItemShopState.Locked)
		{
			return false;
		}
		int priceCoins;
		int priceDiamonds;
		GetPurchasePrice(item, out priceCoins, out priceDiamonds);
		// Both currencies must cover the price before either is taken; a purchase that falls short
		// changes nothing and only shows the alert.
		if (_coins < priceCoins || _diamonds < priceDiamonds)
		{
			ShowNotEnoughMoneyAlert();
			return false;
		}
		_coins -= priceCoins;
		_diamonds -= priceDiamonds;
		item.ChangeNumPossessed(1);
		item.SetStatusToJustBought();
		// Buying an item that is listed as just sold takes it off that list, so it can no longer
		// be bought back.
		GUIItemsHandler.Instance.ItemsJustSoldList.Remove(item);
		Save();
		return true;
	}

	//an item sold in this visit to the shop comes back for what it was sold for
	public bool AttemptBuyBackItem(Item item)
	{
		// Buy-back works only for items in GUIItemsHandler's just-sold list and costs the coins
		// that selling gives, never diamonds.
		List<Item> itemsJustSold = GUIItemsHandler.Instance.ItemsJustSoldList;
		if (item == null || !itemsJustSold.Contains(item))
		{
			return false;
		}
		int price = GetGoldFromSelling(item);
		if (_coins < price)
		{
			ShowNotEnoughMoneyAlert();
			return false;
		}
		_coins -= price;
		item.ChangeNumPossessed(1);
		item.SetStatusToBoughtBack();
		itemsJustSold.Remove(item);
		Save();
		return true;
	}

	public bool SellItem(Item item)
	{
		if (item == null || item.NumPossessed <= 0)
		{
			return false;
		}
		// Each sale pays one unit's worth and removes one copy.
		_coins += GetGoldFromSelling(item);
		item.ChangeNumPossessed(-1);
		// Only selling the last copy unequips the item and lists it for buy-back, with no
		// duplicate entry in the list.
		if (item.NumPossessed == 0)
		{
			if (CheckIfItemEquipped(item))
			{
				SetEquippedItem(item.ItemSlot, null);
			}
			item.SetStatusToJustSold();
			List<Item> itemsJustSold = GUIItemsHandler.Instance.ItemsJustSoldList;
			if (!itemsJustSold.Contains(item))
			{
				itemsJustSold.Add(item);
			}
		}
		Save();
		return true;
	}

	/// <summary>
	/// For example GoldValue 100 at a sell rate of 0.5 gives 50, plus DiamondCost 2 × diamond rate
	/// 0.5 × 100 coins per diamond = 100, for 150; the cast then drops any fraction.
	/// </summary>
	public int GetGoldFromSelling(Item item)
	{
		EconomySettings economySettings = EconomySettings;
		float gold = item.GoldValue * economySettings.SellToShopRate
			+ item.DiamondCost * economySettings.SellToShopRateDiamonds * economySettings.DirectValueConversionDiamondsToCoins;
		return (int)gold;
	}

	//the shop's price; in coins-only mode the diamonds are paid in coins
	private void GetPurchasePrice(Item item, out int priceCoins, out int priceDiamonds)
	{
		EconomySettings economySettings = EconomySettings;
		// Each price is truncated toward zero after its rate is applied.
		priceCoins = (int)(item.GoldValue * economySettings.PurchaseFromShopRate);
		priceDiamonds = (int)(item.DiamondCost * economySettings.PurchaseFromShopRateDiamonds);
		// In coins-only mode a diamond price of 3 at 50 coins per diamond adds 150 to the coin
		// price.
		if (_coinsOnlyMode)
		{
			priceCoins += priceDiamonds * economySettings.DirectValueConversionDiamondsToCoins;
			priceDiamonds = 0;
		}
	}

	/// <summary>
	/// Blessings cost DiamondsForPowerBoostsRate diamonds, or in coins-only mode that many times
	/// the conversion rate in coins.
	/// </summary>
	public bool CheckEnoughFundsToBuyPowerBoosts()
	{
		int rate = EconomySettings.DiamondsForPowerBoostsRate;
		if (_coinsOnlyMode)
		{
			return _coins >= rate * EconomySettings.DirectValueConversionDiamondsToCoins;
		}
		return _diamonds >= rate;
	}

	public bool AttemptBuyBoostsWithDiamonds()
	{
		if (!CheckEnoughFundsToBuyPowerBoosts())
		{
			ShowNotEnoughMoneyAlert();
			return false;
		}
		int rate = EconomySettings.DiamondsForPowerBoostsRate;
		if (_coinsOnlyMode)
		{
			_coins -= rate * EconomySettings.DirectValueConversionDiamondsToCoins;
		}
		else
		{
			_diamonds -= rate;
		}
		// One purchase gives PowerBoostsGivenFromDiamonds blessings.
		_powerBoosts += EconomySettings.PowerBoostsGivenFromDiamonds;
		Save();
		return true;
	}

	public bool AttemptUsePowerBoost()
	{
		if (_powerBoosts <= 0)
		{
			return false;
		}
		_powerBoosts--;
		// The blessing is only queued here; it raises the power level at the next level start.
		_powerBoostsInUse++;
		Save();
		if (GuiActivateDeactivate.Instance != null)
		{
			GuiActivateDeactivate.Instance.BlessingUsed();
		}
		return true;
	}

	private void ShowNotEnoughMoneyAlert()
	{
		// The alert goes under the menu GUI when one exists, otherwise under the in-game GUI.
		Transform parent = null;
		if (GuiActivateDeactivate.Instance != null)
		{
			parent = GuiActivateDeactivate.Instance.transform;
		}
		else if (GUIActivateDeactivateInGame.Instance != null)
		{
			parent = GUIActivateDeactivateInGame.Instance.transform;
		}
		if (_genericAlertGroupPrefab != null && parent != null)
		{
			GameObject alertGO = Instantiate(_genericAlertGroupPrefab) as GameObject;
			GenericAlertGroup alert = alertGO.GetComponent<GenericAlertGroup>();
			if (alert != null)
			{
				alert.InitiateNotEnoughMoneyAlertGroup(Localization.instance.Get(_notEnoughMoneyText), parent);
				return;
			}
			// A prefab without a GenericAlertGroup is discarded and the plain alert is used
			// instead.
			Destroy(alertGO);
		}
		// Reached when there is no prefab, no GUI parent, or no alert component.
		AppropriateAlertSender.CreateAppropriateAlert(_notEnoughMoneyText);
	}
	#endregion

	#region equipping
	public Item[] GetPossibleItemsArr(ItemSlot itemSlot)
	{
		List<Item> items = GetAllItems();
		// Filters the full item list, so set perks are never offered for a slot.
		items.RemoveAll(item => item.ItemSlot != itemSlot);
		return items.ToArray();
	}

	public Item FindItemByName(string itemName, ItemSlot itemSlot)
	{
		return FindItemByName(itemName, GetPossibleItemsArr(itemSlot));
	}

	public bool CheckIfItemEquipped(Item item)
	{
		return item != null && GetEquippedItem(item.ItemSlot) == item;
	}

	public bool EquipItem(Item item)
	{
		if (item == null || item.NumPossessed <= 0)
		{
			return false;
		}
		Item previousItem = GetEquippedItem(item.ItemSlot);
		// Equipping the item already in the slot succeeds without saving anything.
		if (previousItem == item)
		{
			return true;
		}
		if (previousItem != null)
		{
			previousItem.SetStatusToUnEquipped();
		}
		SetEquippedItem(item.ItemSlot, item);
		item.SetStatusToEquipped();
		Save();
		return true;
	}

	/// <summary>
	/// Does nothing unless this exact item is the one in its slot.
	/// </summary>
	public void ClearItemSlot(Item item)
	{
		if (!CheckIfItemEquipped(item))
		{
			return;
		}
		SetEquippedItem(item.ItemSlot, null);
		item.SetStatusToUnEquipped();
		Save();
	}

	public bool GetItemsInItemSet(ItemSet itemSet, out Item[] items)
	{
		List<Item> setItems = new List<Item>();
		if (itemSet != ItemSet.Nothing)
		{
			foreach (Item item in GetAllItems())
			{
				// Costumes never count as set members, even when they carry the set.
				if (item.ItemSet == itemSet && item.ItemSlot != ItemSlot.Costume)
				{
					setItems.Add(item);
				}
			}
		}
		items = setItems.ToArray();
		return items.Length > 0;
	}

	public bool GetItemSetPerk(ItemSet itemSet, out Item itemSetPerk)
	{
		itemSetPerk = null;
		if (itemSet == ItemSet.Nothing || _itemSetPerks == null)
		{
			return false;
		}
		// When several perks name the same set, the first listed wins.
		for (int i = 0; i < _itemSetPerks.Length; i++)
		{
			if (_itemSetPerks[i] != null && _itemSetPerks[i].ItemSet == itemSet)
			{
				itemSetPerk = _itemSetPerks[i];
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A slot value without a case reads as empty, so Save stores an empty name for it and Load
	/// leaves it unset.
	/// </summary>
	private Item GetEquippedItem(ItemSlot itemSlot)
	{
		switch (itemSlot)
		{
		case ItemSlot.Weapon: return _equippedWeapon;
		case ItemSlot.Shield: return _equippedShield;
		case ItemSlot.Accessory: return _equippedAccessory;
		case ItemSlot.Armor: return _equippedChestArmor;
		case ItemSlot.Costume: return _equippedCostume;
		default: return null;
		}
	}

	private void SetEquippedItem(ItemSlot itemSlot, Item item)
	{
		switch (itemSlot)
		{
		case ItemSlot.Weapon: _equippedWeapon = item; break;
		case ItemSlot.Shield: _equippedShield = item; break;
		case ItemSlot.Accessory: _equippedAccessory = item; break;
		case ItemSlot.Armor: _equippedChestArmor = item; break;
		case ItemSlot.Costume: _equippedCostume = item; break;
		}
	}

	//every item this handler holds (set perks aside)
	private List<Item> GetAllItems()
	{
		List<Item> items = new List<Item>();
		if (_possibleItems != null)
		{
			for (int i = 0; i < _possibleItems.Length; i++)
			{
				AddToItems(items, _possibleItems[i]);
			}
		}
		// Inactive children are included; the serialized array comes first, which decides the item
		// FindItemByName returns when names repeat.
		foreach (Item item in GetComponentsInChildren<Item>(true))
		{
			AddToItems(items, item);
		}
		return items;
	}

	private void AddToItems(List<Item> items, Item item)
	{
		// Skips nulls, duplicates and set perks, so perks are never saved, loaded or put in the
		// drop pool.
		if (item != null && !items.Contains(item)
			&& (_itemSetPerks == null || System.Array.IndexOf(_itemSetPerks, item) < 0))
		{
			items.Add(item);
		}
	}

	private Item FindItemByName(string itemName, IList<Item> items)
	{
		// GameObject names are tried over the whole list before display names, so an exact
		// GameObject name beats any display-name match.
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].gameObject.name == itemName)
			{
				return items[i];
			}
		}
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].Name == itemName)
			{
				return items[i];
			}
		}
		return null;
	}

	//a scene's own copy of an item stands for this handler's item of the same name
	private Item ResolveItem(Item item)
	{
		// Null and items the handler already holds pass through unchanged.
		if (item == null || GetAllItems().Contains(item))
		{
			return item;
		}
		// With no item of that GameObject name in the slot, the scene's own item is used as given.
		Item ownItem = FindItemByName(item.gameObject.name, item.ItemSlot);
		return ownItem != null ? ownItem : item;
	}
	#endregion

	#region drops and pickups
	public void RollForGoldDrop(ICanDropItemsAndGold iCanDropItemsAndGold, bool fromChest)
	{
		float gold = _goldDropBase + _goldDropPerPowerLevel * iCanDropItemsAndGold.PowerLevel;
		// Random.Range with floats includes both ends, so with the default variance the scale lies
		// from 0.75 to 1.25.
		gold *= Random.Range(1f - _goldDropVariance, 1f + _goldDropVariance);
		if (fromChest)
		{
			gold *= _chestGoldMult;
		}
		// Rounding is floored at 1, so a gold drop never carries 0.
		int goldAmount = Mathf.Max(1, Mathf.RoundToInt(gold));

		PickupableGeneric pickupable = PlacePickupable(_goldPickupablePrefab, iCanDropItemsAndGold.PositionToDropItem, PickupableType.Gold);
		if (pickupable != null)
		{
			pickupable.GoldAmount = goldAmount;
			// CollectGoldPickup pays from this record, not from the pickup's own GoldAmount.
			_goldOnPickupables[pickupable.gameObject] = goldAmount;
		}
	}

	//a random item, the likelier the cheaper (Item.GetDropWeight); itemToLeaveOut is dropped on its own
	public void RollForItemDrop(ICanDropItemsAndGold iCanDropItemsAndGold, Item itemToLeaveOut, bool fromChest)
	{
		// Resolving first lets a scene copy of the left-out item match the handler's own item.
		itemToLeaveOut = ResolveItem(itemToLeaveOut);
		List<Item> dropPool = new List<Item>();
		float totalWeight = 0f;
		foreach (Item item in GetAllItems())
		{
			// Costumes are never dropped, and neither are items whose weight is 0 or less.
			if (item.ItemSlot == ItemSlot.Costume || item == itemToLeaveOut)
			{
				continue;
			}
			float weight = item.GetDropWeight(EconomySettings);
			if (weight <= 0f)
			{
				continue;
			}
			// Each item gets the cumulative span it covers: weights 3 and 1 give spans 0 to 3 and
			// 3 to 4, so a roll of 3.5 falls in the second.
			item.DropNumLow = totalWeight;
			totalWeight += weight;
			item.DropNumHigh = totalWeight;
			dropPool.Add(item);
		}
		if (dropPool.Count == 0)
		{
			return;
		}

		float ranDropNumber = Random.Range(0f, totalWeight);
		// The last item in the pool is the fallback when no item claims the roll, such as a roll
		// equal to totalWeight.
		Item itemToDrop = dropPool[dropPool.Count - 1];
		for (int i = 0; i < dropPool.Count; i++)
		{
			if (dropPool[i].CheckForItemDrop(ranDropNumber))
			{
				itemToDrop = dropPool[i];
				break;
			}
		}
		DropItem(itemToDrop, iCanDropItemsAndGold);
	}

	public void HandleBonusSpecificItemDrop(Item item, ICanDropItemsAndGold iCanDropItemsAndGold, bool fromChest)
	{
		if (item != null)
		{
			DropItem(ResolveItem(item), iCanDropItemsAndGold);
		}
	}

	/// <summary>
	/// Only forgets the pickup object; any gold or item recorded for it can still be collected.
	/// </summary>
	public void RemovePickupableFromCollection(PickupableGeneric pickupable)
	{
		_pickupablesCollection.Remove(pickupable);
	}

	//the hero took a gold pickup placed by this handler: the gold is the level's and the player's
	public int CollectGoldPickup(GameObject pickupableGO)
	{
		int gold;
		// An unknown or already collected pickup pays 0.
		if (pickupableGO == null || !_goldOnPickupables.TryGetValue(pickupableGO, out gold))
		{
			return 0;
		}
		_goldOnPickupables.Remove(pickupableGO);
		AddLevelGold(gold);
		return gold;
	}

	//gold the hero earned in the level (a pickup, a tutorial's reward): the level's and the player's
	public void AddLevelGold(int gold)
	{
		// Level gold and coins rise together, and the coins are saved at once.
		_levelGold += gold;
		_coins += gold;
		Save();
	}

	public Item CollectItemPickup(GameObject pickupableGO)
	{
		Item item;
		if (pickupableGO == null || !_itemsOnPickupables.TryGetValue(pickupableGO, out item))
		{
			return null;
		}
		_itemsOnPickupables.Remove(pickupableGO);
		// The item joins the level's loot and gains one possessed copy; a second call for the same
		// pickup returns null.
		_levelItems.Add(item);
		item.ChangeNumPossessed(1);
		Save();
		return item;
	}

	private void DropItem(Item item, ICanDropItemsAndGold iCanDropItemsAndGold)
	{
		PickupableGeneric pickupable = PlacePickupable(_itemPickupablePrefab, iCanDropItemsAndGold.PositionToDropItem, PickupableType.Item);
		if (pickupable != null)
		{
			pickupable.Item = item;
			_itemsOnPickupables[pickupable.gameObject] = item;
		}
	}

	/// <summary>
	/// The prefab must carry a PickupableGeneric; otherwise the new object is destroyed and nothing
	/// is recorded.
	/// </summary>
	private PickupableGeneric PlacePickupable(GameObject prefab, Vector3 position, PickupableType pickupableType)
	{
		if (prefab == null)
		{
			Debug.LogWarning("ItemHandler: no " + pickupableType + " pickup prefab set");
			return null;
		}
		GameObject pickupableGO = Instantiate(prefab, position, Quaternion.identity) as GameObject;
		PickupableGeneric pickupable = pickupableGO.GetComponent<PickupableGeneric>();
		if (pickupable == null)
		{
			Debug.LogWarning("ItemHandler: the " + pickupableType + " pickup prefab has no PickupableGeneric");
			Destroy(pickupableGO);
			return null;
		}
		pickupable.PickupableType = pickupableType;
		pickupable.ItemHandler = this;
		pickupable.LevelToKeep = 0;
		_pickupablesCollection.Add(pickupable);
		return pickupable;
	}
	#endregion

	#region save and load
	public void Save()
	{
		AccountManager.SetKeyInt(KeyCoins, _coins);
		AccountManager.SetKeyInt(KeyDiamonds, _diamonds);
		AccountManager.SetKeyInt(KeyPowerBoosts, _powerBoosts);
		AccountManager.SetKeyInt(KeyPowerBoostsInUse, _powerBoostsInUse);

		// Every ItemSlot value is written, with an empty name standing for an empty slot.
		foreach (ItemSlot itemSlot in System.Enum.GetValues(typeof(ItemSlot)))
		{
			Item equipped = GetEquippedItem(itemSlot);
			AccountManager.SetKeyString(KeyEquippedPrefix + itemSlot, equipped != null ? equipped.gameObject.name : string.Empty);
		}

		List<string> itemNamesSaved = new List<string>();
		// An item whose Serialize returns null writes no keys and is left out of the saved name
		// list.
		foreach (Item item in GetAllItems())
		{
			Hashtable itemHashtable = item.Serialize();
			if (itemHashtable == null)
			{
				continue;
			}
			string itemName = item.gameObject.name;
			itemNamesSaved.Add(itemName);
			foreach (DictionaryEntry entry in itemHashtable)
			{
				// Every value from Serialize must be a string, since it is cast before saving.
				AccountManager.SetKeyString(KeyItemPrefix + itemName + "." + entry.Key, (string)entry.Value);
			}
		}
		// Item GameObject names must not contain a newline, as Load splits this list on it.
		AccountManager.SetKeyString(KeyItemsSaved, string.Join("\n", itemNamesSaved.ToArray()));
		// PlayerPrefs.Save writes the keys to disk now instead of waiting for the application to
		// quit.
		PlayerPrefs.Save();
	}

	public void Load()
	{
		_coins = AccountManager.GetKeyInt(KeyCoins, _startingCoins);
		_diamonds = AccountManager.GetKeyInt(KeyDiamonds, _startingDiamonds);
		_powerBoosts = AccountManager.GetKeyInt(KeyPowerBoosts, 0);
		_powerBoostsInUse = AccountManager.GetKeyInt(KeyPowerBoostsInUse, 0);

		// Every item is reset first, so an item missing from the save ends up not possessed.
		List<Item> items = GetAllItems();
		for (int i = 0; i < items.Count; i++)
		{
			items[i].SetNumPossessedToZero();
			items[i].ResetItemNewness();
		}

		// An empty saved list splits into one empty name, which the loop skips.
		string[] itemNamesSaved = AccountManager.GetKeyString(KeyItemsSaved, string.Empty).Split('\n');
		for (int i = 0; i < itemNamesSaved.Length; i++)
		{
			Item item = itemNamesSaved[i] != string.Empty ? FindItemByName(itemNamesSaved[i], items) : null;
			if (item == null)
			{
				continue;
			}
			Hashtable itemHashtable = new Hashtable();
			for (int k = 0; k < ItemSaveKeys.Length; k++)
			{
				// Keys absent from the save are left out of the table rather than stored as null.
				string value = AccountManager.GetKeyString(KeyItemPrefix + itemNamesSaved[i] + "." + ItemSaveKeys[k], null);
				if (value != null)
				{
					itemHashtable[ItemSaveKeys[k]] = value;
				}
			}
			// A failing item is logged and skipped so the remaining items still load.
			try
			{
				item.Deserialize(itemHashtable);
			}
			catch (System.Exception e)
			{
				Debug.LogWarning("ItemHandler: could not load item " + itemNamesSaved[i] + ": " + e.Message);
			}
		}

		foreach (ItemSlot itemSlot in System.Enum.GetValues(typeof(ItemSlot)))
		{
			string itemName = AccountManager.GetKeyString(KeyEquippedPrefix + itemSlot, string.Empty);
			Item item = itemName != string.Empty ? FindItemByName(itemName, itemSlot) : null;
			// A saved equipped name counts only if that item is still possessed; otherwise the
			// slot loads empty.
			SetEquippedItem(itemSlot, item != null && item.NumPossessed > 0 ? item : null);
		}
	}
	#endregion
}
