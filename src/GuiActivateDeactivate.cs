/*
 * Runs the start menu's panels from button callbacks, opening and closing groups with
 * NGUITools.SetActive and rebuilding the shop's item buttons for the chosen slot. A buy is
 * detected indirectly. A snapshot of every item's NumPossessed is taken before a buy can happen,
 * and BuyButtonClicked compares the current counts against it to find whose count grew. The three
 * tutorials advance through BeginNextTutorial, which reads the done flags stored through
 * AccountManager and checks the player's state. ItemEquipped and BlessingUsed close a tutorial's
 * loop only when its finish group is armed. Other singletons are fetched lazily and cached.
 */
using UnityEngine;
using System.Collections.Generic;

// The start menu's hub: the shop's item grid and detailed item display, options, legal notice, reset data,
// diamonds purchase, blessings, alerts, the loading splash and the start menu tutorials (let's buy, let's
// equip, let's use blessings).
public class GuiActivateDeactivate : DetailedItemDisplayMaker
{
	#region Groups

	/// <summary>
	/// Each group is shown and hidden only through NGUITools.SetActive; a group left unassigned
	/// makes those calls act on null.
	/// </summary>
	[SerializeField] private GameObject _shopGroup;
	[SerializeField] private GameObject _optionsGroup;
	[SerializeField] private GameObject _legalGroup;
	[SerializeField] private GameObject _resetDataConfirmGroup;
	[SerializeField] private GameObject _blessingInfoGroup;
	[SerializeField] private GameObject _loadingSplashGroup;
	/// <summary>
	/// If this is unassigned, PurchaseDiamondsClicked only logs a warning.
	/// </summary>
	[SerializeField] private PurchaseDiamondsGUI _purchaseDiamondsGUI;

	#endregion

	#region Shop

	/// <summary>
	/// Every child of this grid is destroyed and recreated each time RefreshItemButtons runs.
	/// </summary>
	[SerializeField] private UIGrid _gridPossibleItems;
	//a ButtonPossibleItem (its GuiActivateDeactivate set to this, not a child of the grid) copied once per
	//item of the shown slot
	[SerializeField] private GameObject _buttonPossibleItemPrefab;

	#endregion

	#region Alerts

	/// <summary>
	/// Without this prefab, CreateAlertGroup returns null and CreateGenericDialogue only logs the
	/// message.
	/// </summary>
	[SerializeField] private GameObject _genericAlertGroupPrefab;
	/// <summary>
	/// If this is unset, AlertParent falls back to this object's own transform.
	/// </summary>
	[SerializeField] private Transform _alertParent;

	#endregion

	#region Tutorials

	/// <summary>
	/// Each tutorial steps through its groups in order: an opening popup, then its tap prompts,
	/// then a finish group. Its End method hides all of them and stores the done flag.
	/// </summary>
	[SerializeField] private GameObject _tutorialLetsBuyGroup;
	[SerializeField] private GameObject _tutorialLetsBuyTapItemGroup;
	[SerializeField] private GameObject _tutorialLetsBuyTapBuyGroup;
	[SerializeField] private GameObject _tutorialLetsBuyFinishGroup;
	[SerializeField] private GameObject _tutorialLetsEquipGroup;
	[SerializeField] private GameObject _tutorialLetsEquipTapEquipGroup;
	[SerializeField] private GameObject _tutorialLetsEquipFinishGroup;
	[SerializeField] private GameObject _tutorialLetsUseBlessingsGroup;
	[SerializeField] private GameObject _tutorialLetsUseBlessingsFinishGroup;

	#endregion

	/// <summary>
	/// AccountManager keys; a stored value of 1 means done, and any other value or a missing key
	/// means not done.
	/// </summary>
	private const string TutorialLetsBuyDoneKey = "TutorialLetsBuyDone";
	private const string TutorialLetsEquipDoneKey = "TutorialLetsEquipDone";
	private const string TutorialLetsUseBlessingsDoneKey = "TutorialLetsUseBlessingsDone";

	private ItemHandler _itemHandler;
	private IconController _iconController;
	private SaveLoadHandler _saveLoadHandler;

	/// <summary>
	/// Defaults to weapons, so the first shop opening shows weapons. The slot is kept across
	/// closes, so reopening the shop returns to the same category.
	/// </summary>
	private ItemSlot _lastShownItemSlot = ItemSlot.Weapon;
	/// <summary>
	/// FindBoughtItem checks this item before any other.
	/// </summary>
	private Item _lastClickedItem;
	/// <summary>
	/// The let's equip tutorial reopens this item, and PlayerHasAnItem treats any value here as
	/// proof of ownership.
	/// </summary>
	private Item _lastBoughtItem;

	//how many of each item the player held before the last buy could happen: tells which item a buy added
	//(not retaken on showing items: ButtonBuy shows them again between the buy and BuyButtonClicked)
	private Dictionary<Item, int> _numPossessedSnapshot = new Dictionary<Item, int>();

	//tutorials asked for with the tutorial button run one after the other, done or not
	private bool _replayingTutorials;

	//the let's equip or let's use blessings finish group, shown once an item is equipped or a blessing used
	private GameObject _tutorialFinishGroupWaitingForAct;

	/// <summary>
	/// Unlike the other handlers' Instance, this never creates a component, so it is null when the
	/// scene has none.
	/// </summary>
	private static GuiActivateDeactivate _instance;
	public static GuiActivateDeactivate Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GuiActivateDeactivate)) as GuiActivateDeactivate;
			}
			return _instance;
		}
	}

	//true while the let's buy tutorial waits for the player to tap a buy button
	public bool TutorialLetsBuyTapBuyButtonActive
	{
		get;
		private set;
	}

	void OnDisable()
	{
		_instance = null;
	}

	/// <summary>
	/// The item buttons are built only if the grid is already active in the hierarchy. The snapshot
	/// is taken next so that a first buy can be detected. Tutorials begin only when the save says
	/// they are on.
	/// </summary>
	void Start()
	{
		if (_gridPossibleItems != null && _gridPossibleItems.gameObject.activeInHierarchy)
		{
			ShowItems(_lastShownItemSlot);
		}

		TakeNumPossessedSnapshot();

		if (SaveLoadHandlerInstance.TutorialsOn)
		{
			BeginNextTutorial(null);
		}
	}

	#region Shop and items

	/// <summary>
	/// Acts as a toggle: it closes the shop and detailed display when the shop is open, and
	/// otherwise reopens the last category.
	/// </summary>
	public void ShopButtonClicked()
	{
		if (_shopGroup != null && _shopGroup.activeSelf)
		{
			CloseShop();
		}
		else
		{
			ShowItems(_lastShownItemSlot);
		}
	}

	public void ShowWeaponsClicked()
	{
		ShowItems(ItemSlot.Weapon);
	}

	public void ShowArmorClicked()
	{
		ShowItems(ItemSlot.Armor);
	}

	public void ShowShieldsClicked()
	{
		ShowItems(ItemSlot.Shield);
	}

	public void ShowAccessoriesClicked()
	{
		ShowItems(ItemSlot.Accessory);
	}

	public void ShowCostumesClicked()
	{
		ShowItems(ItemSlot.Costume);
	}

	/// <summary>
	/// A null item is ignored. The snapshot is retaken here so that a buy made from this detailed
	/// display is measured against the counts as they are now.
	/// </summary>
	public void PossibleItemClicked(Item item)
	{
		if (item == null)
		{
			return;
		}

		_lastClickedItem = item;
		TakeNumPossessedSnapshot();

		DetailedItemDisplay detailedItemDisplay = CreateActivateDetailedItemDisplayGroup();
		detailedItemDisplay.SetOriginalDisplayCreationItem(item);
		detailedItemDisplay.SetupDisplay(item);
	}

	//ButtonBuy calls this after every buy attempt
	public void BuyButtonClicked()
	{
		// A null result means no count grew, for example on a failed buy; every update below is
		// then skipped, but the snapshot is still retaken.
		Item boughtItem = FindBoughtItem();

		if (boughtItem != null)
		{
			_lastBoughtItem = boughtItem;

			// The detailed display is told about the buy only while it is open.
			if (_detailedItemDisplay != null && _detailedItemDisplay.gameObject.activeSelf)
			{
				_detailedItemDisplay.ItemBought(boughtItem);
			}

			// With no shop group assigned, the grid is treated as always visible and refreshed
			// anyway.
			if (_shopGroup == null || _shopGroup.activeSelf)
			{
				RefreshItemButtons();
			}

			// The let's buy tutorial moves to its finish group only after a buy actually added an
			// item.
			if (TutorialLetsBuyTapBuyButtonActive)
			{
				TutorialLetsBuyTapBuyButtonActive = false;
				NGUITools.SetActive(_tutorialLetsBuyTapBuyGroup, false);
				NGUITools.SetActive(_tutorialLetsBuyFinishGroup, true);
			}
		}

		// Retaking the snapshot after every attempt makes the next buy compare against the new
		// counts; for example, an item going from 1 to 2 leaves a snapshot of 2, so a further buy
		// to 3 is detected again.
		TakeNumPossessedSnapshot();
	}

	//ButtonEquip calls this once an item is equipped
	public void ItemEquipped()
	{
		// This has an effect only while the let's equip finish group is armed by
		// TutorialLetsEquipOKClicked; other equips do nothing here.
		ShowTutorialFinishGroupWaitingForAct(_tutorialLetsEquipFinishGroup);
	}

	//ItemHandler calls this once a blessing is used
	public void BlessingUsed()
	{
		ShowTutorialFinishGroupWaitingForAct(_tutorialLetsUseBlessingsFinishGroup);
	}

	//shows again the items of the last category button tapped, as a tap on it would
	public void EmulateLastClickedShowItemButton()
	{
		ShowItems(_lastShownItemSlot);
	}

	/// <summary>
	/// The steps run in this order: remember the slot, open the shop, close any detailed display,
	/// then rebuild the buttons for that slot.
	/// </summary>
	private void ShowItems(ItemSlot itemSlot)
	{
		_lastShownItemSlot = itemSlot;

		NGUITools.SetActive(_shopGroup, true);
		CloseDetailedItemDisplay();
		RefreshItemButtons();
	}

	private void CloseShop()
	{
		CloseDetailedItemDisplay();
		NGUITools.SetActive(_shopGroup, false);
	}

	private void CloseDetailedItemDisplay()
	{
		if (_detailedItemDisplay != null)
		{
			NGUITools.SetActive(_detailedItemDisplay.gameObject, false);
		}
	}

	//one ButtonPossibleItem per item of the shown slot, in the shop order, with its new/seen/sold/equipped/locked mark
	private void RefreshItemButtons()
	{
		if (_gridPossibleItems == null || _buttonPossibleItemPrefab == null)
		{
			Debug.LogWarning("GuiActivateDeactivate: no possible item grid or button to show items with");
			return;
		}

		// Children are gathered into a list before any change, since detaching them while
		// enumerating the transform would change the enumeration. Destroy only takes effect at the
		// end of the frame, so detaching first keeps the old buttons out of the Reposition below.
		List<Transform> oldButtons = new List<Transform>();
		foreach (Transform child in _gridPossibleItems.transform)
		{
			oldButtons.Add(child);
		}
		for (int i = 0; i < oldButtons.Count; i++)
		{
			oldButtons[i].parent = null;
			Destroy(oldButtons[i].gameObject);
		}

		if (_iconController == null)
		{
			_iconController = IconController.Instance;
		}

		List<Item> items = GetShownItems(_lastShownItemSlot);

		for (int i = 0; i < items.Count; i++)
		{
			Item item = items[i];

			// Each copy is parented under the grid with zero local position and unit scale, so the
			// grid alone decides its place.
			GameObject buttonGO = Instantiate(_buttonPossibleItemPrefab) as GameObject;
			buttonGO.transform.parent = _gridPossibleItems.transform;
			buttonGO.transform.localPosition = Vector3.zero;
			buttonGO.transform.localScale = Vector3.one;

			item.SetupRepresentativeButton(buttonGO, _iconController);
			NGUITools.SetActive(buttonGO, true);

			SetItemButtonMark(item, buttonGO.GetComponent<ButtonPossibleItem>());
		}

		_gridPossibleItems.Reposition();
	}

	private void SetItemButtonMark(Item item, ButtonPossibleItem button)
	{
		// Marks take precedence in this order: locked, then equipped (owned and equipped), then
		// newness. For example, an item that is New and also equipped shows as equipped. A locked
		// item is restyled through the item itself rather than through the button.
		if (item.ItemShopState == ItemShopState.Locked)
		{
			item.SetButtonAppearanceToLocked();
			return;
		}

		if (item.NumPossessed > 0 && ItemHandlerInstance.CheckIfItemEquipped(item))
		{
			button.SetEquippedEffect();
			return;
		}

		switch (item.NewNess)
		{
		case ItemNewness.New:
			button.SetNewEffect();
			break;

		case ItemNewness.JustSold:
			button.SetJustSoldEffect();
			break;

		default:
			button.SetSeenEffect();
			break;
		}
	}

	//the items of a slot that the shop knows of (no ItemShopState.Nothing), sorted by their shop order
	private List<Item> GetShownItems(ItemSlot itemSlot)
	{
		// A null array gives an empty list. Null entries, items whose state is Nothing and
		// repeated references are all skipped.
		List<Item> shownItems = new List<Item>();
		Item[] items = ItemHandlerInstance.GetPossibleItemsArr(itemSlot);

		if (items == null)
		{
			return shownItems;
		}

		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] != null && items[i].ItemShopState != ItemShopState.Nothing && !shownItems.Contains(items[i]))
			{
				shownItems.Add(items[i]);
			}
		}

		//insertion sort keeps items of the same order where they were
		for (int i = 1; i < shownItems.Count; i++)
		{
			// This sorts in ascending shop order. For example, orders 3, 1, 2 become 1, 3, 2 after
			// the first pass and 1, 2, 3 after the second.
			Item item = shownItems[i];
			int j = i - 1;
			while (j >= 0 && ShopOrder(shownItems[j]) > ShopOrder(item))
			{
				shownItems[j + 1] = shownItems[j];
				j--;
			}
			shownItems[j + 1] = item;
		}

		return shownItems;
	}

	private static int ShopOrder(Item item)
	{
		// A missing or unparseable order leaves 0, because TryParse sets its out value to 0 on
		// failure, so such items sort before any positive order.
		int order = 0;
		int.TryParse(item.OrderForShopHero, out order);
		return order;
	}

	/// <summary>
	/// The snapshot covers every ItemSlot value, not only the slot shown, so a buy from any
	/// category is found. It is keyed by Item reference.
	/// </summary>
	private void TakeNumPossessedSnapshot()
	{
		_numPossessedSnapshot.Clear();

		foreach (ItemSlot itemSlot in System.Enum.GetValues(typeof(ItemSlot)))
		{
			Item[] items = ItemHandlerInstance.GetPossibleItemsArr(itemSlot);
			if (items == null)
			{
				continue;
			}
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] != null)
				{
					_numPossessedSnapshot[items[i]] = items[i].NumPossessed;
				}
			}
		}
	}

	private Item FindBoughtItem()
	{
		//the item last looked at first, then any other whose stock grew
		if (_lastClickedItem != null && _numPossessedSnapshot.ContainsKey(_lastClickedItem)
			&& _lastClickedItem.NumPossessed > _numPossessedSnapshot[_lastClickedItem])
		{
			return _lastClickedItem;
		}

		// Dictionary enumeration order is unspecified, so if several counts grew, any one of them
		// may be returned. An item missing from the snapshot is never found.
		foreach (KeyValuePair<Item, int> pair in _numPossessedSnapshot)
		{
			if (pair.Key != null && pair.Key.NumPossessed > pair.Value)
			{
				return pair.Key;
			}
		}

		return null;
	}

	#endregion

	#region Options, legal, reset data

	/// <summary>
	/// Closing the options also hides the reset confirmation and saves through SaveLoadHandler.
	/// Opening them always starts with the confirmation hidden.
	/// </summary>
	public void OptionsClicked()
	{
		if (_optionsGroup != null && _optionsGroup.activeSelf)
		{
			NGUITools.SetActive(_resetDataConfirmGroup, false);
			NGUITools.SetActive(_optionsGroup, false);
			SaveLoadHandlerInstance.Save();
		}
		else
		{
			NGUITools.SetActive(_optionsGroup, true);
			NGUITools.SetActive(_resetDataConfirmGroup, false);
		}
	}

	public void ButtonLegalClicked()
	{
		NGUITools.SetActive(_legalGroup, true);
	}

	public void ButtonLegalOKClicked()
	{
		NGUITools.SetActive(_legalGroup, false);
	}

	public void ResetDataClicked()
	{
		NGUITools.SetActive(_resetDataConfirmGroup, true);
	}

	public void ResetDataCancelClicked()
	{
		NGUITools.SetActive(_resetDataConfirmGroup, false);
	}

	//LevelControlStartMenu.ResetData has wiped the saved data and reloads the menu: nothing here may save again
	public void ResetDataOKClicked()
	{
		NGUITools.SetActive(_resetDataConfirmGroup, false);
		NGUITools.SetActive(_optionsGroup, false);
		CloseShop();
		// The tutorial groups are only hidden here; no done flag is written.
		EndAllTutorialGroups();
	}

	#endregion

	#region Diamonds, blessings, alerts

	public void PurchaseDiamondsClicked()
	{
		if (_purchaseDiamondsGUI == null)
		{
			Debug.LogWarning("GuiActivateDeactivate: no purchase diamonds group");
			return;
		}

		//active first: the buttons are looked up among the active children
		NGUITools.SetActive(_purchaseDiamondsGUI.gameObject, true);
		_purchaseDiamondsGUI.GuiActivateDeactivate = this;

		// Inactive children are included, so every cancel button gets this menu as its handler,
		// even one that is not shown yet.
		ButtonPurchaseDiamondsCancel[] cancelButtons = _purchaseDiamondsGUI.GetComponentsInChildren<ButtonPurchaseDiamondsCancel>(true);
		for (int i = 0; i < cancelButtons.Length; i++)
		{
			cancelButtons[i].GuiActivateDeactivate = this;
		}
	}

	//the purchase itself went through PurchasesHandler from the button
	public void OnPurchaseDiamondsOK()
	{
		ClosePurchaseDiamonds();
	}

	public void OnPurchaseDiamondsCancel()
	{
		ClosePurchaseDiamonds();
	}

	private void ClosePurchaseDiamonds()
	{
		if (_purchaseDiamondsGUI != null)
		{
			NGUITools.SetActive(_purchaseDiamondsGUI.gameObject, false);
		}
	}

	public void ShowBlessingInfoGroup()
	{
		NGUITools.SetActive(_blessingInfoGroup, true);
	}

	public void CloseBlessingInfoGroup()
	{
		NGUITools.SetActive(_blessingInfoGroup, false);
	}

	public void ActivateBuyPowerBoostsMenu()
	{
		GenericAlertGroup alertGroup = CreateAlertGroup();
		if (alertGroup != null)
		{
			alertGroup.InitiateBuyPowerBoostsAlertGroup(AlertParent);
		}
	}

	public void CreateGenericDialogue(string alertMessage)
	{
		GenericAlertGroup alertGroup = CreateAlertGroup();
		if (alertGroup != null)
		{
			alertGroup.InitiateGenericAlertGroup(alertMessage, AlertParent);
		}
		else
		{
			Debug.Log("Alert: " + alertMessage);
		}
	}

	private GenericAlertGroup CreateAlertGroup()
	{
		if (_genericAlertGroupPrefab == null)
		{
			Debug.LogWarning("GuiActivateDeactivate: no generic alert group prefab");
			return null;
		}

		// Each alert is a new copy of the prefab, activated before it is initialized with
		// AlertParent as its parent.
		GameObject alertGO = Instantiate(_genericAlertGroupPrefab) as GameObject;
		NGUITools.SetActive(alertGO, true);
		return alertGO.GetComponent<GenericAlertGroup>();
	}

	private Transform AlertParent
	{
		get
		{
			return _alertParent != null ? _alertParent : transform;
		}
	}

	#endregion

	#region Play Game Services, loading

	/// <summary>
	/// This only opens achievements when already signed in; otherwise it logs and makes no attempt
	/// to sign in.
	/// </summary>
	public void PlayGameServicesClicked()
	{
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.showAchievements();
		}
		else
		{
			Debug.Log("GuiActivateDeactivate: not signed in to Google Play Game Services");
		}
	}

	public void TurnOnLoadingSplashScreen()
	{
		// The detailed item display is closed before the splash is shown.
		CloseDetailedItemDisplay();
		NGUITools.SetActive(_loadingSplashGroup, true);
	}

	#endregion

	#region Tutorials

	//the tutorial button plays the start menu tutorials again from the start
	public void TutorialButtonClicked()
	{
		// The replay flag makes BeginNextTutorial ignore the done flags and the player's state, so
		// all three tutorials run in order. It is cleared when the blessings tutorial ends or when
		// BeginNextTutorial finds nothing more to start.
		_replayingTutorials = true;
		EndAllTutorialGroups();
		BeginTutorial(TutorialLetsOK.LetsBuy);
	}

	//the OK on each tutorial's opening popup
	public void TutorialLetsOKClicked(TutorialLetsOK tutorialLetsOK)
	{
		// For let's buy, the shop opens on the last category with the tap-an-item prompt. For
		// let's equip, the tap-equip prompt is shown. For let's use blessings, the finish group is
		// armed so that BlessingUsed can show it.
		switch (tutorialLetsOK)
		{
		case TutorialLetsOK.LetsBuy:
			NGUITools.SetActive(_tutorialLetsBuyGroup, false);
			ShowItems(_lastShownItemSlot);
			NGUITools.SetActive(_tutorialLetsBuyTapItemGroup, true);
			break;

		case TutorialLetsOK.LetsEquip:
			NGUITools.SetActive(_tutorialLetsEquipGroup, false);
			NGUITools.SetActive(_tutorialLetsEquipTapEquipGroup, true);
			break;

		case TutorialLetsOK.LetsUseBlessings:
			NGUITools.SetActive(_tutorialLetsUseBlessingsGroup, false);
			_tutorialFinishGroupWaitingForAct = _tutorialLetsUseBlessingsFinishGroup;
			break;
		}
	}

	//"tap an item" read: now the tutorial waits for a buy
	public void TutorialLetsBuyOKClicked()
	{
		// The snapshot is retaken so that the buy being waited for is measured from this moment.
		NGUITools.SetActive(_tutorialLetsBuyTapItemGroup, false);
		NGUITools.SetActive(_tutorialLetsBuyTapBuyGroup, true);
		TutorialLetsBuyTapBuyButtonActive = true;
		TakeNumPossessedSnapshot();
	}

	/// <summary>
	/// The done flag is stored with no check that a buy happened, and the chain then moves on to
	/// let's equip.
	/// </summary>
	public void EndLetsBuyTutorial()
	{
		TutorialLetsBuyTapBuyButtonActive = false;
		NGUITools.SetActive(_tutorialLetsBuyGroup, false);
		NGUITools.SetActive(_tutorialLetsBuyTapItemGroup, false);
		NGUITools.SetActive(_tutorialLetsBuyTapBuyGroup, false);
		NGUITools.SetActive(_tutorialLetsBuyFinishGroup, false);
		SetTutorialDone(TutorialLetsBuyDoneKey);
		BeginNextTutorial(TutorialLetsOK.LetsBuy);
	}

	//"tap equip" read: the item just bought comes up with its equip button
	public void TutorialLetsEquipOKClicked()
	{
		// If nothing has been bought, no item view is opened, but the finish group is still armed,
		// so equipping any item completes the step.
		NGUITools.SetActive(_tutorialLetsEquipTapEquipGroup, false);

		if (_lastBoughtItem != null)
		{
			_lastShownItemSlot = _lastBoughtItem.ItemSlot;
			ShowItems(_lastShownItemSlot);
			PossibleItemClicked(_lastBoughtItem);
		}

		_tutorialFinishGroupWaitingForAct = _tutorialLetsEquipFinishGroup;
	}

	/// <summary>
	/// Only the armed group is shown. Clearing it first means a second equip or blessing does not
	/// show the group again.
	/// </summary>
	private void ShowTutorialFinishGroupWaitingForAct(GameObject finishGroup)
	{
		if (_tutorialFinishGroupWaitingForAct == finishGroup)
		{
			_tutorialFinishGroupWaitingForAct = null;
			NGUITools.SetActive(finishGroup, true);
		}
	}

	public void EndLetsEquipTutorial()
	{
		NGUITools.SetActive(_tutorialLetsEquipGroup, false);
		NGUITools.SetActive(_tutorialLetsEquipTapEquipGroup, false);
		NGUITools.SetActive(_tutorialLetsEquipFinishGroup, false);
		SetTutorialDone(TutorialLetsEquipDoneKey);
		BeginNextTutorial(TutorialLetsOK.LetsEquip);
	}

	public void EndLetsUseBlessingsTutorial()
	{
		NGUITools.SetActive(_tutorialLetsUseBlessingsGroup, false);
		NGUITools.SetActive(_tutorialLetsUseBlessingsFinishGroup, false);
		SetTutorialDone(TutorialLetsUseBlessingsDoneKey);
		_replayingTutorials = false;
	}

	//after the one just ended (null: none yet), the next start menu tutorial not yet done and of use now
	private void BeginNextTutorial(TutorialLetsOK? endedTutorial)
	{
		// Example: if let's buy is done, let's equip is not, and no item is owned, nothing starts.
		// If let's buy and let's equip are done, let's use blessings is not, and PowerBoosts is 2,
		// let's use blessings starts.
		if (endedTutorial == null)
		{
			if (!IsTutorialDone(TutorialLetsBuyDoneKey))
			{
				BeginTutorial(TutorialLetsOK.LetsBuy);
				return;
			}
			endedTutorial = TutorialLetsOK.LetsBuy;
		}

		if (endedTutorial == TutorialLetsOK.LetsBuy)
		{
			if (_replayingTutorials || (!IsTutorialDone(TutorialLetsEquipDoneKey) && PlayerHasAnItem()))
			{
				BeginTutorial(TutorialLetsOK.LetsEquip);
				return;
			}
			// An unfinished let's equip tutorial, one that cannot start yet because no item is
			// owned, also holds back let's use blessings.
			if (!IsTutorialDone(TutorialLetsEquipDoneKey))
			{
				return;
			}
			endedTutorial = TutorialLetsOK.LetsEquip;
		}

		if (endedTutorial == TutorialLetsOK.LetsEquip)
		{
			if (_replayingTutorials || (!IsTutorialDone(TutorialLetsUseBlessingsDoneKey) && ItemHandlerInstance.PowerBoosts > 0))
			{
				BeginTutorial(TutorialLetsOK.LetsUseBlessings);
				return;
			}
		}

		_replayingTutorials = false;
	}

	/// <summary>
	/// Only each tutorial's opening popup is shown here; the later steps are driven by the OK
	/// callbacks.
	/// </summary>
	private void BeginTutorial(TutorialLetsOK tutorial)
	{
		switch (tutorial)
		{
		case TutorialLetsOK.LetsBuy:
			TutorialLetsBuyTapBuyButtonActive = false;
			NGUITools.SetActive(_tutorialLetsBuyGroup, true);
			break;

		case TutorialLetsOK.LetsEquip:
			NGUITools.SetActive(_tutorialLetsEquipGroup, true);
			break;

		case TutorialLetsOK.LetsUseBlessings:
			NGUITools.SetActive(_tutorialLetsUseBlessingsGroup, true);
			break;
		}
	}

	/// <summary>
	/// This hides every tutorial group and disarms the waiting states, but leaves the done flags
	/// and _replayingTutorials untouched.
	/// </summary>
	private void EndAllTutorialGroups()
	{
		TutorialLetsBuyTapBuyButtonActive = false;
		_tutorialFinishGroupWaitingForAct = null;
		NGUITools.SetActive(_tutorialLetsBuyGroup, false);
		NGUITools.SetActive(_tutorialLetsBuyTapItemGroup, false);
		NGUITools.SetActive(_tutorialLetsBuyTapBuyGroup, false);
		NGUITools.SetActive(_tutorialLetsBuyFinishGroup, false);
		NGUITools.SetActive(_tutorialLetsEquipGroup, false);
		NGUITools.SetActive(_tutorialLetsEquipTapEquipGroup, false);
		NGUITools.SetActive(_tutorialLetsEquipFinishGroup, false);
		NGUITools.SetActive(_tutorialLetsUseBlessingsGroup, false);
		NGUITools.SetActive(_tutorialLetsUseBlessingsFinishGroup, false);
	}

	/// <summary>
	/// Checks _lastBoughtItem first as a shortcut, then any item with NumPossessed above 0 in any
	/// slot.
	/// </summary>
	private bool PlayerHasAnItem()
	{
		if (_lastBoughtItem != null)
		{
			return true;
		}

		foreach (ItemSlot itemSlot in System.Enum.GetValues(typeof(ItemSlot)))
		{
			Item[] items = ItemHandlerInstance.GetPossibleItemsArr(itemSlot);
			if (items == null)
			{
				continue;
			}
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] != null && items[i].NumPossessed > 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool IsTutorialDone(string key)
	{
		return AccountManager.GetKeyInt(key, 0) == 1;
	}

	/// <summary>
	/// PlayerPrefs.Save writes the flag to disk at once rather than waiting for the next
	/// SaveLoadHandler save.
	/// </summary>
	private void SetTutorialDone(string key)
	{
		AccountManager.SetKeyInt(key, 1);
		PlayerPrefs.Save();
	}

	#endregion

	/// <summary>
	/// Looked up on first use and cached; if ItemHandler.Instance returns null, the next access
	/// tries the lookup again.
	/// </summary>
	private ItemHandler ItemHandlerInstance
	{
		get
		{
			if (_itemHandler == null)
			{
				_itemHandler = ItemHandler.Instance;
			}
			return _itemHandler;
		}
	}

	private SaveLoadHandler SaveLoadHandlerInstance
	{
		get
		{
			if (_saveLoadHandler == null)
			{
				_saveLoadHandler = SaveLoadHandler.Instance;
			}
			return _saveLoadHandler;
		}
	}
}
