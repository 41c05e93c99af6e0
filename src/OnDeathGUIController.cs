using UnityEngine;

// The death screen: the items picked up this level (an icon per item with its count, a tap shows its
// details) and resurrecting with diamonds: confirm, the not-enough-money alert, buying diamonds and the
// purchasing-error popup. Shown by LevelControlInGame through ShowDeathScreen; the resurrection itself is
// LevelControlInGame.UseDiamonds (ButtonResurrectConfirmOK).
public class OnDeathGUIController : InGameItemButtonGridMaker
{
	[SerializeField]
	private GameObject _deathGroup;

	[SerializeField]
	private GameObject _resurrectConfirmGroup;

	[SerializeField]
	private ButtonResurrectConfirmOK _buttonResurrectConfirmOK;

	// the tutorial's "let's resurrect" popup (its OK: ButtonTutorialLetsResurrectOK)
	[SerializeField]
	private GameObject _tutorialLetsResurrectGroup;

	// a GenericAlertGroup; its not-enough-money group holds ButtonPurchaseMoney
	[SerializeField]
	private GameObject _notEnoughMoneyAlertPrefab;

	[SerializeField]
	private string _notEnoughMoneyKey = "Not enough diamonds!";

	// a PurchaseDiamondsGUI with ButtonPurchaseDiamondsOK/Cancel
	[SerializeField]
	private GameObject _purchaseDiamondsGUIPrefab;

	// holds ButtonPurchasingErrorOK
	[SerializeField]
	private GameObject _purchasingErrorPrefab;

	[SerializeField]
	private Transform _popupParent;

	/// <summary>
	/// Starts empty so LevelItemsArr is never null, even before the first death screen.
	/// </summary>
	private Item[] _levelItemsArr = new Item[0];

	private ItemHandler _itemHandler;
	private GenericAlertGroup _notEnoughMoneyAlert;
	private PurchaseDiamondsGUI _purchaseDiamondsGUI;
	private GameObject _purchasingError;
	private bool _resurrectTutorialMode;

	private static OnDeathGUIController _instance;
	/// <summary>
	/// Looked up in the scene on first use and forgotten in OnDisable, so a controller that was
	/// disabled is searched for again.
	/// </summary>
	public static OnDeathGUIController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(OnDeathGUIController)) as OnDeathGUIController;
			}
			return _instance;
		}
	}

	// the items picked up this level, as shown on the screen (duplicates included)
	public Item[] LevelItemsArr
	{
		get
		{
			return _levelItemsArr;
		}
	}

	/// <summary>
	/// All three groups start hidden; groups that are not assigned are skipped.
	/// </summary>
	void Awake()
	{
		SetActiveIfSet(_deathGroup, false);
		SetActiveIfSet(_resurrectConfirmGroup, false);
		SetActiveIfSet(_tutorialLetsResurrectGroup, false);
	}

	void OnDisable()
	{
		_instance = null;
	}

	public void ShowDeathScreen()
	{
		ShowDeathScreen(false);
	}

	// letsResurrectTutorial: the tutorial's "let's resurrect" popup comes first and the resurrection is free
	public void ShowDeathScreen(bool letsResurrectTutorial)
	{
		if (_itemHandler == null)
		{
			_itemHandler = ItemHandler.Instance;
		}

		Item[] levelItems = _itemHandler.LevelItems;
		// Clone makes a new array, so later changes to the handler's array do not change what this
		// screen shows. A null LevelItems gives an empty grid.
		_levelItemsArr = levelItems != null ? (Item[])levelItems.Clone() : new Item[0];

		SetActiveIfSet(_deathGroup, true);
		// A confirm group left open from an earlier death is closed.
		SetActiveIfSet(_resurrectConfirmGroup, false);

		SetupItemsPickedUpButtons(_levelItemsArr);

		_resurrectTutorialMode = letsResurrectTutorial;
		SetActiveIfSet(_tutorialLetsResurrectGroup, letsResurrectTutorial);
	}

	// the hero is back: the death screen and its popups close
	public void HideDeathScreen()
	{
		// Tutorial mode is cleared so that the next death is not free.
		_resurrectTutorialMode = false;
		if (_buttonResurrectConfirmOK != null)
		{
			_buttonResurrectConfirmOK.TutorialMode = false;
		}

		CloseNotEnoughMoneyAlert();
		ClosePurchaseDiamondsGUI();
		ClosePurchasingError();

		SetActiveIfSet(_tutorialLetsResurrectGroup, false);
		SetActiveIfSet(_resurrectConfirmGroup, false);
		SetActiveIfSet(_deathGroup, false);
	}

	// without enough diamonds to resurrect (called from where the diamonds are paid)
	public void ShowNotEnoughMoneyAlert()
	{
		// Only one not-enough-money alert is kept; a second call while it is up does nothing.
		if (_notEnoughMoneyAlert != null)
		{
			return;
		}

		GameObject alertGO = Instantiate(_notEnoughMoneyAlertPrefab) as GameObject;
		_notEnoughMoneyAlert = alertGO.GetComponent<GenericAlertGroup>();
		// The popup parent is passed to the alert rather than set here through InstantiatePopup.
		_notEnoughMoneyAlert.InitiateNotEnoughMoneyAlertGroup(Localization.instance.Get(_notEnoughMoneyKey), _popupParent);
	}

	// the store did not take the payment (called from PurchasesHandler)
	public void ShowPurchasingError()
	{
		// An earlier error popup is destroyed first, so at most one is held.
		ClosePurchasingError();

		_purchasingError = InstantiatePopup(_purchasingErrorPrefab);

		ButtonPurchasingErrorOK[] okButtonArr = _purchasingError.GetComponentsInChildren<ButtonPurchasingErrorOK>();
		for (int i = 0; i < okButtonArr.Length; i++)
		{
			// Every OK button in the popup reports back to this controller.
			okButtonArr[i].OnDeathGUIController = this;
		}
	}

	#region Buttons

	/// <summary>
	/// The confirm OK learns whether this resurrection is the tutorial's before the confirm opens.
	/// </summary>
	public void ResButtonClicked()
	{
		if (_buttonResurrectConfirmOK != null)
		{
			_buttonResurrectConfirmOK.TutorialMode = _resurrectTutorialMode;
		}
		SetActiveIfSet(_tutorialLetsResurrectGroup, false);
		SetActiveIfSet(_resurrectConfirmGroup, true);
	}

	// after LevelControlInGame.UseDiamonds: paid, the hero is back; not paid, the not-enough-money alert is up
	public void ResConfirmOKClicked()
	{
		SetActiveIfSet(_resurrectConfirmGroup, false);

		// _notEnoughMoneyAlert is set only by ShowNotEnoughMoneyAlert, so a non-null value keeps
		// the death screen open for buying diamonds.
		if (_notEnoughMoneyAlert == null)
		{
			HideDeathScreen();
		}
	}

	public void ResurrectCancelClicked()
	{
		SetActiveIfSet(_resurrectConfirmGroup, false);

		if (_buttonResurrectConfirmOK != null)
		{
			_buttonResurrectConfirmOK.TutorialMode = false;
		}
		// the tutorial waits for its resurrection
		SetActiveIfSet(_tutorialLetsResurrectGroup, _resurrectTutorialMode);
	}

	// the tutorial's resurrection is free
	public void TutorialBuyResurrectLetsResurrectOKClicked()
	{
		// Tutorial mode is set here even if the screen was shown without it.
		_resurrectTutorialMode = true;
		ResButtonClicked();
	}

	// from the not-enough-money alert: the diamond store opens
	public void PurchaseMoneyClicked()
	{
		// Any open alert or store is closed first, so only one store is ever up.
		CloseNotEnoughMoneyAlert();
		ClosePurchaseDiamondsGUI();

		GameObject purchaseGO = InstantiatePopup(_purchaseDiamondsGUIPrefab);
		_purchaseDiamondsGUI = purchaseGO.GetComponent<PurchaseDiamondsGUI>();
		// The store and each of its cancel buttons call back into this controller.
		_purchaseDiamondsGUI.OnDeathGUIController = this;

		ButtonPurchaseDiamondsCancel[] cancelButtonArr = purchaseGO.GetComponentsInChildren<ButtonPurchaseDiamondsCancel>();
		for (int i = 0; i < cancelButtonArr.Length; i++)
		{
			cancelButtonArr[i].OnDeathGUIController = this;
		}
	}

	// the purchase has been asked of PurchasesHandler: the store closes, the death screen stays
	public void OnPurchaseDiamondsOK()
	{
		ClosePurchaseDiamondsGUI();
	}

	public void OnPurchaseDiamondsCancel()
	{
		ClosePurchaseDiamondsGUI();
	}

	public void PurchasingErrorOKClicked()
	{
		ClosePurchasingError();
	}

	#endregion

	private GameObject InstantiatePopup(GameObject prefab)
	{
		GameObject popupGO = Instantiate(prefab) as GameObject;
		popupGO.transform.parent = _popupParent;
		// Reparenting keeps the world scale, so the local scale is reset to one under
		// _popupParent.
		popupGO.transform.localScale = Vector3.one;
		popupGO.transform.localPosition = new Vector3(0, 0, -80);
		return popupGO;
	}

	private void CloseNotEnoughMoneyAlert()
	{
		if (_notEnoughMoneyAlert != null)
		{
			// The alert is closed through its own OKClicked; the field is cleared either way.
			_notEnoughMoneyAlert.OKClicked();
		}
		_notEnoughMoneyAlert = null;
	}

	private void ClosePurchaseDiamondsGUI()
	{
		if (_purchaseDiamondsGUI != null)
		{
			// The whole store GameObject is destroyed, not just the component.
			Destroy(_purchaseDiamondsGUI.gameObject);
		}
		_purchaseDiamondsGUI = null;
	}

	private void ClosePurchasingError()
	{
		if (_purchasingError != null)
		{
			Destroy(_purchasingError);
		}
		_purchasingError = null;
	}

	/// <summary>
	/// Unassigned groups are skipped, so the screen works with any of them left empty.
	/// </summary>
	private static void SetActiveIfSet(GameObject go, bool active)
	{
		if (go != null)
		{
			NGUITools.SetActive(go, active);
		}
	}
}
