/*
 * Fills an item detail panel from an Item and keeps it in step as the player buys, equips or pages
 * through items. SetupDisplay is the central entry point. It clears old popups, grids and floating
 * buttons, then writes the name, icon, spell and stats, decides which shop buttons show and builds
 * the price text, and finally calls SetupItemSetPerksDisplay and CheckHideShowLeftRightButtons.
 * ItemBought and ItemBoughtBack just rerun SetupDisplay. ButtonLeftRightClicked and
 * ButtonSetItemClicked pick another item and feed it back through SetupDisplay or
 * SetupInGameDisplay, so the in-game mode, the original item and the set item fields carry over
 * between calls.
 */
using UnityEngine;

public class DetailedItemDisplay : StatGridMaker {
	
	#region Public Members

	#region UILabels

	/// <summary>
	/// The name label is written twice, once as raw text and once through its UILocalize key, so
	/// the localized lookup of item.Name decides what finally shows.
	/// </summary>
	[SerializeField] private UILabel _uiLabelName;
	[SerializeField] private UILocalize _uiLabelNameLocalize;
	[SerializeField] private UILabel _uiLabelNameCostume;
	[SerializeField] private UILocalize _uiLabelNameCostumeLocalize;
	/// <summary>
	/// _uiLabelNumPosessed is only ever hidden here; the count is appended to the prefix label
	/// instead.
	/// </summary>
	[SerializeField] private UILabel _uiLabelNumPosessed;
	[SerializeField] private UILabel _uiLabelNumPosessedPrefix;
	
	#endregion
	
	/// <summary>
	/// Costumes and the other slots each have their own equip and unequip buttons; SetupDisplay
	/// shows at most one of the four, depending on ItemSlot and equipped state.
	/// </summary>
	[SerializeField] private ButtonEquip _buttonEquipItem;
	[SerializeField] private ButtonEquip _buttonEquipCostume;
	[SerializeField] private ButtonUnEquip _buttonUnEquipItem;
	[SerializeField] private ButtonUnEquip _buttonUnEquipCostume;
	[SerializeField] private ButtonSell _buttonSell;
	[SerializeField] private ButtonBuyBack _buttonBuyBack;
	[SerializeField] private ButtonBuy _buttonBuy;
	/// <summary>
	/// The real-money button is given the item only for costume slots and is shown only for unowned
	/// costumes in shop mode.
	/// </summary>
	[SerializeField] private ButtonBuyRealMoney _buttonBuyRealMoney;

	#region Tables
	
	[SerializeField] private UIGrid _uiGridItemStats;
	
	#endregion
	
	#region Icon Sprites and Labels
	
	[SerializeField] private UISprite _itemIconSprite;
	[SerializeField] private UISprite _spellIconSprite;
	[SerializeField] private UILabel _uiLabelSpellName;
	[SerializeField] private UILocalize _uiLabelSpellNameLocalize;
	[SerializeField] private GameObject _spellNameGroup;
	
	#endregion
	
	/// <summary>
	/// The sell, buy and buy back labels receive the price string built in SetupDisplay; the coin
	/// and diamond labels are only read, as prefixes for that string.
	/// </summary>
	[SerializeField] private UILabel _labelSellItem;
	[SerializeField] private UILabel _labelBuyItem;
	[SerializeField] private UILabel _labelBuyBackItem;
	[SerializeField] private UILabel _labelCoinToGetTextFrom;
	[SerializeField] private UILabel _labelDiamondToGetTextFrom;
	/// <summary>
	/// The four set slot icons are filled by SetupItemSetPerksDisplay from the items of the
	/// displayed item's set.
	/// </summary>
	[SerializeField] private UISprite _setItemIconWeapon;
	[SerializeField] private UISprite _setItemIconShield;
	[SerializeField] private UISprite _setItemIconAccessory;
	[SerializeField] private UISprite _setItemIconChestArmor;
	
	#region Set Perk Stuff
	
	[SerializeField] private UIGrid _setPerkStatsGrid;
	[SerializeField] private UISprite _setPerkSpellIcon;	
	[SerializeField] private UILabel _setHeadingLabel;
	[SerializeField] private UILocalize _setHeadingLocalize;
	[SerializeField] private UISlicedSprite _setCompletenessSlicedSprite;
	[SerializeField] private UISlicedSprite _setItemWeaponBackGround;
	[SerializeField] private UISlicedSprite _setItemShieldBackGround;
	[SerializeField] private UISlicedSprite _setItemAccessoryBackGround;
	[SerializeField] private UISlicedSprite _setItemChestArmorBackGround;
	
	#endregion
	
	[SerializeField] private GameObject _newItemPowerGroup;
	[SerializeField] private UILabel _spellQuestionMarkLabel;
	
	#region Left Right Buttons
	
	[SerializeField] private ButtonLeft _buttonLeft;
	[SerializeField] private ButtonRight _buttonRight;
	
	#endregion
	
	#region Costume Group Stuff
	
	[SerializeField] private GameObject _nonCostumeGroup;
	[SerializeField] private GameObject _costumeGroup;
	[SerializeField] private UISprite _spriteCostumePic;
	[SerializeField] private UISlicedSprite _costumeItemInfoBackGround;
	/// <summary>
	/// Parents for the floating-text buttons made for the item spell and the set perk spell; the
	/// created buttons are kept in _itemSpellFloatingTextButton and _setPerkFloatingTextButton so
	/// each can be destroyed before a new one is made.
	/// </summary>
	[SerializeField] private Transform _floatingTextButtonParentTransSetPerk;
	[SerializeField] private Transform _floatingTextButtonParentTransItemSpell;
	
	#endregion

	[SerializeField] private UILabel _labelItemCost;
	
	#endregion
	
	#region Private Members
	
	/// <summary>
	/// These singletons are fetched lazily in SetupDisplay, except _guiItemsHandler, which Awake
	/// sets.
	/// </summary>
	private ItemHandler _itemHandler;
	private StatPopupController _statPopupController;
	private GUIItemsHandler _guiItemsHandler;
	
	/// <summary>
	/// Items of the current set by slot, filled in SetupItemSetPerksDisplay and read by
	/// ButtonSetItemClicked; they are nulled when the set has no perk or the item has no set.
	/// </summary>
	private Item _itemSetWeapon;
	private Item _itemSetShield;
	private Item _itemSetAccessory;
	private Item _itemSetChestArmor;
	
	/// <summary>
	/// Once SetupInGameDisplay sets a mode, later SetupDisplay calls from the arrows or the set
	/// icons keep hiding the shop buttons.
	/// </summary>
	private InGameItemDisplayMode _inGameDisplayMode;
	private LevelCompleteGUIController _levelCompleteGUIController;
	private OnDeathGUIController _onDeathGUIController;

	/// <summary>
	/// The item the panel was opened for; together with the flag below it decides whether the
	/// arrows show for other items.
	/// </summary>
	private Item _originalDisplayCreationItem;
	private bool _hideLeftRightButtonsIfNotOriginalMode = false;
	
	/// <summary>
	/// True when the opening item was unowned, so arrow cycling in shop mode walks unowned items;
	/// false makes it walk owned ones.
	/// </summary>
	private bool _showShopItemsMode;
	
	/// <summary>
	/// Depth passed to every stats grid built here.
	/// </summary>
	[SerializeField] private int _guiDepth = 14;
	
	private GameObject _setPerkFloatingTextButton;
	private GameObject _itemSpellFloatingTextButton;

	/// <summary>
	/// The last item given to SetupDisplay; ButtonLeftRightClicked finds it in the cycle list to
	/// pick its neighbour.
	/// </summary>
	private Item _currentlyDisplayedItem;
	
	#endregion
	
	/// <summary>
	/// SetupDisplay fetches its other singletons lazily but reads _guiItemsHandler without a null
	/// check for buy back and price, so Awake must have run before the first SetupDisplay.
	/// </summary>
	private void Awake () {
		//gui items handler must be awake BEFORE we come around - we use its list of just sold items to see whether or not to show buy back button
		_guiItemsHandler = GUIItemsHandler.Instance;
	}
	
	private void SetHiddenText (UILabel uiLabel) {
		uiLabel.text = "???";
	}
	
	/// <summary>
	/// Widens to float so ints get the same sign prefix, e.g. 5 gives "+5".
	/// </summary>
	private void SetText (UILabel uiLabel, int intNum) {
		SetText(uiLabel, (float)intNum);
	}
	
	/// <summary>
	/// Signed format with at most two decimals: 2 gives "+2", 0.333 gives "+0.33" and -1.5 gives
	/// "-1.5"; zero counts as positive and shows "+0".
	/// </summary>
	private void SetText (UILabel uiLabel, float floatNum) {
		if (floatNum >= 0) {
			SetText(uiLabel, "+" + floatNum.ToString("0.##"));
		}
		else {
			SetText(uiLabel, floatNum.ToString("0.##"));
		}
	}
	
	/// <summary>
	/// Takes a fraction and shows it as a percent: 0.125 gives "+12.5%" and -0.05 gives "-5%".
	/// </summary>
	private void SetTextPercent(UILabel uiLabel, float floatNum) {
		if (floatNum >= 0) {
			SetText(uiLabel, "+" + (floatNum * 100).ToString("0.##") + "%");
		}
		else {
			SetText(uiLabel, (floatNum * 100).ToString("0.##") + "%");
		}	
	}
	
	private void SetText (UILabel uiLabel, string str) {
		uiLabel.text = str;
	}
	
	private void DisableTable(UITable uiTable) {
		NGUITools.SetActive(uiTable.gameObject, false);
	}
	
	private void ColorSprite(UISprite uiSprite, Color color) {
		uiSprite.color = color;
	}
	
	/// <summary>
	/// Colours the prefix with the stock colour when the count is above zero, then writes the
	/// localized "Hero Stock:" text plus the count into that one label, so 3 gives the localized
	/// prefix followed by " 3". The font is set first so the localized text renders in the current
	/// language's font.
	/// </summary>
	public void SetNumPossessed (int numPossessed) {
		if (numPossessed > 0) {
			_uiLabelNumPosessedPrefix.color = _iconController.StockMoreThanOneColor;
		}
		else {
			_uiLabelNumPosessedPrefix.color = Color.white;
		}
		_uiLabelNumPosessedPrefix.font = Localization.instance.currentFont;
		_uiLabelNumPosessedPrefix.text = Localization.instance.Get("Hero Stock:");
		
		_uiLabelNumPosessedPrefix.text += " " + numPossessed.ToString();
		NGUITools.SetActive(_uiLabelNumPosessed.gameObject, false);
	}

	/// <summary>
	/// The mode is stored before SetupDisplay because SetupDisplay branches on it; the final
	/// DisableButtonsForInGame runs for every mode, including Nothing.
	/// </summary>
	public void SetupInGameDisplay (Item item, InGameItemDisplayMode mode) {
		_inGameDisplayMode = mode;
		SetupDisplay(item);
		DisableButtonsForInGame();
	}
	
	/// <summary>
	/// Arms the arrow check, so from now on the arrows show only while the displayed item is this
	/// one. The possession test picks the pool the arrows cycle through; an item with NumPossessed
	/// 0 turns on shop items mode.
	/// </summary>
	public void SetOriginalDisplayCreationItem (Item item) {
		_originalDisplayCreationItem = item;
		_hideLeftRightButtonsIfNotOriginalMode = true;
		
		//used to determine whether or not to launch the item display in shop items mode - or not
		if (item.NumPossessed > 0) {
			_showShopItemsMode = false;
		}
		else {
			_showShopItemsMode = true;
		}
	}
	
	/// <summary>
	/// Leaves none of the buy, sell, equip or unequip buttons active.
	/// </summary>
	private void DisableButtonsForInGame () {
		NGUITools.SetActive(_buttonBuy.gameObject, false);
		NGUITools.SetActive(_buttonBuyBack.gameObject, false);
		NGUITools.SetActive(_buttonSell.gameObject, false);
		NGUITools.SetActive(_buttonEquipItem.gameObject, false);
		NGUITools.SetActive(_buttonEquipCostume.gameObject, false);
		NGUITools.SetActive(_buttonUnEquipItem.gameObject, false);
		NGUITools.SetActive(_buttonUnEquipCostume.gameObject, false);
		NGUITools.SetActive(_buttonBuyRealMoney.gameObject, false);
	}
	
	/// <summary>
	/// Rebuilds the whole panel for one item. Order matters: old popups and floating buttons are
	/// destroyed before new ones are made, and the equipped item in the same slot is looked up
	/// before the stats grid so stats can be compared against it. The set perks and arrow
	/// visibility are refreshed last.
	/// </summary>
	public void SetupDisplay (Item item) {
		//these items may not have been Initialized
		if (_statPopupController == null) {
			_statPopupController = StatPopupController.Instance;
		}
		
		if (_itemHandler == null) {
			_itemHandler = ItemHandler.Instance;
		}
		
		if (_iconController == null) {
			_iconController = IconController.Instance;
		}
		
		// Stays null for slots the switch below does not handle, and the comparison grid then
		// receives null.
		Item equippedItem = null;
		int numPossessed = item.NumPossessed;
		
		_currentlyDisplayedItem = item;
		
		// Clears stat popups from the previous item so they do not linger over the new one.
		_statPopupController.DestroyPopups();
		
		if (item.ItemSlot == ItemSlot.Costume) {
			NGUITools.SetActive(_costumeGroup, true);
			NGUITools.SetActive(_nonCostumeGroup, false);
		}
		else {
			NGUITools.SetActive(_nonCostumeGroup, true);
			NGUITools.SetActive(_costumeGroup, false);
		}
		
		NGUITools.SetActive(_newItemPowerGroup.gameObject, false);
		
		// Every button is pointed at the new item before any is shown, so a click acts on the
		// displayed item.
		_buttonBuy.ItemToBuy = item;
		_buttonBuyBack.ItemToBuyBack = item;
		_buttonEquipItem.ItemToEquip = item;
		_buttonEquipCostume.ItemToEquip = item;
		_buttonSell.ItemToSell = item;
		_buttonUnEquipItem.ItemToUnEquip = item;
		_buttonUnEquipCostume.ItemToUnEquip = item;
		

		switch (item.ItemSlot) {
		case ItemSlot.Accessory:
			equippedItem = _itemHandler.EquippedAccessory;
			break;
		
		case ItemSlot.Shield:
			equippedItem = _itemHandler.EquippedShield;
			break;
		
		case ItemSlot.Weapon:
			equippedItem = _itemHandler.EquippedWeapon;
			break;
		
		case ItemSlot.Armor:
			equippedItem = _itemHandler.EquippedChestArmor;
			break;

		case ItemSlot.Costume:
			equippedItem = _itemHandler.EquippedCostume;
			break;
		
		default:
			Debug.Log("default called for itemslot switch/case, fix me");
			break;
		}
		
		SetText(_uiLabelName, item.Name);
		_uiLabelNameLocalize.key = item.Name;
		_uiLabelNameLocalize.Localize();
		
		// Colour by quality; Nothing and Common share white, and a quality not listed keeps the
		// previous colour.
		switch (item.ItemQuality) {
		case ItemQuality.Poor:
			_uiLabelName.color = _iconController.QualityPoorColor;
			break;
			
		case ItemQuality.Nothing:
		case ItemQuality.Common:
			_uiLabelName.color = Color.white;
			break;
			
		case ItemQuality.UnCommon:
			_uiLabelName.color = _iconController.QualityUnCommonColor;
			break;
			
		case ItemQuality.Rare:
			_uiLabelName.color = _iconController.QualityRareColor;
			break;
			
		case ItemQuality.Epic:
			_uiLabelName.color = _iconController.QualityEpicColor;
			break;
			
		case ItemQuality.Legendary:
			_uiLabelName.color = _iconController.QualityLegendaryColor;
			break;
		}

		// The costume label is filled even for non-costume items, keyed on the name plus "
		// Costume".
		SetText(_uiLabelNameCostume, item.Name + " Costume");
		_uiLabelNameCostumeLocalize.key = item.Name + " Costume";
		_uiLabelNameCostumeLocalize.Localize();
		
		//also determine the item's icon sprite
		if (item.ItemSlot != ItemSlot.Costume) {
			// Costume items get no icon here; they use the screenshot set later.
			_itemIconSprite.spriteName = item.UISprite.spriteName;
			_itemIconSprite.MakePixelPerfect();
		}
		
		// The previous spell floating button is destroyed before a new one may be created below,
		// so at most one exists.
		if (_itemSpellFloatingTextButton != null) {
			Destroy(_itemSpellFloatingTextButton);
		}
		
		// Locked items show a question mark and "???" instead of their spell.
		if (item.ItemShopState == ItemShopState.Locked) {
			NGUITools.SetActive(_spellIconSprite.gameObject, false);
			NGUITools.SetActive(_spellQuestionMarkLabel.gameObject, true);
			NGUITools.SetActive(_spellNameGroup, true);
			_uiLabelSpellName.text = "???";
			_uiLabelSpellNameLocalize.key = "???";
			_uiLabelSpellNameLocalize.Localize();
		}
		else {
			NGUITools.SetActive(_spellQuestionMarkLabel.gameObject, false);
			
			// Without a power, the icon and the name group are hidden and no floating button is
			// made.
			if (item.HeroPowerToConfer == HeroPower.Nothing) {
				NGUITools.SetActive(_spellIconSprite.gameObject, false);
				NGUITools.SetActive(_spellNameGroup, false);
			}
			else {
				NGUITools.SetActive(_spellIconSprite.gameObject, true);
				NGUITools.SetActive(_spellNameGroup, true);
				
				// The same sprite name drives both the icon and the floating-text button.
				string spriteName = _iconController.GetIconNameFromHeroPower(item.HeroPowerToConfer);
				_spellIconSprite.spriteName = spriteName;
				_itemSpellFloatingTextButton = MakeButtonForFloatingTextForPower(_floatingTextButtonParentTransItemSpell, spriteName);
				
				// The English spell names below double as localization keys through
				// _uiLabelSpellNameLocalize; a power missing from the switch leaves an empty key
				// after the warning.
				string spellName = string.Empty;
				
				switch (item.HeroPowerToConfer) {
				
				case HeroPower.Nothing:
					spellName = "None";
					break;
				
				case HeroPower.BurnAura:
					spellName = "Fire Aura";
					break;
				
				case HeroPower.ColdSlowAura:
					spellName = "Cold Aura";
					break;
				
				case HeroPower.CollossalMagicBlade:
					spellName = "Collossal Blade";
					break;
				
				case HeroPower.EnergyBeam:
					spellName = "Arcane Beam";
					break;
				
				case HeroPower.FireWall:
					spellName = "Fire Wall";
					break;
				
				case HeroPower.FrostNova:
					spellName = "Frost Nova";
					break;
				
				case HeroPower.Hook:
					spellName = "Hook";
					break;
				
				case HeroPower.KBImmunity:
					spellName = "KnockBack Immunity";
					break;
				
				case HeroPower.Leap:
					spellName = "Leap";
					break;
				
				case HeroPower.LightningAura:
					spellName = "Lightning Aura";
					break;
				
				case HeroPower.MirrorImage:
					spellName = "Mirror Image";
					break;
				
				case HeroPower.Regen:
					spellName = "Regeneration";
					break;
				
				case HeroPower.Resurrect:
					spellName = "Resurrection";
					break;
				
				case HeroPower.ShieldBash:
					spellName = "Shield Bash";
					break;
				
				case HeroPower.TeleportEvade:
					spellName = "Evasive Teleport";
					break;
				
				case HeroPower.MeteorStorm:
					spellName = "Meteor Storm";
					break;

				default:
					Debug.LogWarning("unassigned hero power to confer switch/case called, fix me!");
					break;
				}
				
				_uiLabelSpellName.text = spellName;
				_uiLabelSpellNameLocalize.key = spellName;
				_uiLabelSpellNameLocalize.Localize();
			}
		}
        
		
		// Old stat rows are removed before either grid variant is built.
		DestroyStatsGrid(_uiGridItemStats);
		
		if (item.ItemSlot != ItemSlot.Costume) {
			
			//HIDDEN + FIRST TIME SEEN
			if (item.ItemShopState == ItemShopState.HiddenStats && item.NewNess == ItemNewness.NeverOwned || item.ItemShopState == ItemShopState.Locked) {
				// Because && binds tighter than ||, hidden stats are used for (HiddenStats and
				// NeverOwned) or for any Locked item; a HiddenStats item that was owned before
				// gets the normal comparison grid.
				SetUpHiddenStatsGrid(_uiGridItemStats, item, _guiDepth);
			}
			else {
				SetUpStatsGridWithComparison(_uiGridItemStats, item, equippedItem, _guiDepth);
				
				var vPos = _uiGridItemStats.transform.localPosition;
				
				// Wider grids shift left: with maxPerLine 4 and 6 stat rows the grid sits at x
				// -110, and with 3 rows at -60.
				if (_uiGridItemStats.transform.childCount > _uiGridItemStats.maxPerLine) {
					vPos.x = -110f;
				}
				else {
					vPos.x = -60f;
				}
				
				_uiGridItemStats.transform.localPosition = vPos;
			}
			
			// Repositions after the rows and the x offset are final so the grid lays out the new
			// rows.
			_uiGridItemStats.Reposition();
			
			// Costume items skip both the stats and the stock line.
			SetNumPossessed(numPossessed);
		}
		
		// These back references let the buttons refresh this panel after they act.
		_buttonBuy.DetailedItemDisplay = this;
		_buttonEquipItem.DetailedItemDisplay = this;
		_buttonEquipCostume.DetailedItemDisplay = this;
		_buttonUnEquipItem.DetailedItemDisplay = this;
		_buttonUnEquipCostume.DetailedItemDisplay = this;
		
		_buttonBuy.ItemToBuy = item;
		_buttonSell.ItemToSell = item;
		_buttonBuyBack.ItemToBuyBack = item;

		if (item.ItemSlot == ItemSlot.Costume) {
			_buttonBuyRealMoney.Item = item;
		}

		// In shop mode, owned items get equip or unequip buttons and unowned ones get buy, buy
		// back or real-money buy; the other modes hide them all.
		if (_inGameDisplayMode == InGameItemDisplayMode.Nothing) {
			//for a first time seen item to be purchased its numpossessed will be 0
			if (item.NumPossessed > 0) {
				
				if (item.ItemSlot == ItemSlot.Costume) {
					NGUITools.SetActive(_buttonSell.gameObject, false);
				}
				else {
					if (item.NumPossessed > 1) {
						NGUITools.SetActive(_buttonSell.gameObject, false);
					}
					else {
						//don't allow for any selling..Yet?
						if (_itemHandler.CheckIfItemEquipped(item)) {
							NGUITools.SetActive(_buttonSell.gameObject, false);
						}
						else {
							NGUITools.SetActive(_buttonSell.gameObject, false);
						}
					}
				}

				NGUITools.SetActive(_buttonBuyRealMoney.gameObject, false);
				
				NGUITools.SetActive(_buttonBuy.gameObject, false);
				NGUITools.SetActive(_buttonBuyBack.gameObject, false);
				
				// Equipped state decides between unequip and equip, and costumes use their own
				// button of each pair.
				if (_itemHandler.CheckIfItemEquipped(item)) {
					if (item.ItemSlot == ItemSlot.Costume) {
						NGUITools.SetActive(_buttonUnEquipCostume.gameObject, true);
						RefreshCostumeCheckBoxes();
					}
					else {
						NGUITools.SetActive(_buttonUnEquipItem.gameObject, true);
					}
					NGUITools.SetActive(_buttonEquipItem.gameObject, false);
					NGUITools.SetActive(_buttonEquipCostume.gameObject, false);
				}
				else {
					NGUITools.SetActive(_buttonUnEquipItem.gameObject, false);
					NGUITools.SetActive(_buttonUnEquipCostume.gameObject, false);
					
					if (item.ItemSlot == ItemSlot.Costume) {
						NGUITools.SetActive(_buttonEquipCostume.gameObject, true);
					}
					else {
						NGUITools.SetActive(_buttonEquipItem.gameObject, true);
					}
				}
			}
			else {
				// Unowned costumes are offered only for real money; other items offer buy back if
				// ItemsJustSoldList holds them, and otherwise buy unless they are locked.
				if (item.ItemSlot == ItemSlot.Costume) {
					NGUITools.SetActive(_buttonBuyBack.gameObject, false);
					NGUITools.SetActive(_buttonBuy.gameObject, false);
					
					NGUITools.SetActive(_buttonBuyRealMoney.gameObject, true);
				}
				else {
					NGUITools.SetActive(_buttonBuyRealMoney.gameObject, false);
					
					if (_guiItemsHandler.ItemsJustSoldList.Contains(item)) {
						NGUITools.SetActive(_buttonBuyBack.gameObject, true);
						NGUITools.SetActive(_buttonBuy.gameObject, false);
					}
					else {
						NGUITools.SetActive(_buttonBuyBack.gameObject, false);
						
						if (item.ItemShopState == ItemShopState.Locked) {
							NGUITools.SetActive(_buttonBuy.gameObject, false);
						}
						else {
							NGUITools.SetActive(_buttonBuy.gameObject, true);
						}
					}
				}
				
				NGUITools.SetActive(_buttonSell.gameObject, false);
				NGUITools.SetActive(_buttonEquipItem.gameObject, false);
				NGUITools.SetActive(_buttonEquipCostume.gameObject, false);
				NGUITools.SetActive(_buttonUnEquipItem.gameObject, false);
				NGUITools.SetActive(_buttonUnEquipCostume.gameObject, false);
			}
			
			// Owned or just-sold items show the sell value from ItemHandler; others show the shop
			// price. For example, GoldValue 200 at PurchaseFromShopRate 1.5 gives 300 gold and
			// DiamondCost 10 at rate 1 gives 10 diamonds. In coins only mode with a conversion of
			// 50, that becomes 800 gold and 0 diamonds.
			int valueToSellGold = 0;
			int valueToSellDiamonds = 0;
			string stringCoinToGetTextFrom = string.Empty;
			
			if (item.NumPossessed > 0) {
				valueToSellGold = _itemHandler.GetGoldFromSelling(item);
			}
			else if (_guiItemsHandler.ItemsJustSoldList.Contains(item)) {
				valueToSellGold = _itemHandler.GetGoldFromSelling(item);
			}
			else {
				// The int cast drops fractions, so 201 × 1.5 = 301.5 becomes 301.
				valueToSellGold = (int)(item.GoldValue * _itemHandler.EconomySettings.PurchaseFromShopRate);
				valueToSellDiamonds = (int)(item.DiamondCost * _itemHandler.EconomySettings.PurchaseFromShopRateDiamonds);
				
				if (_itemHandler.CoinsOnlyMode) {
					valueToSellGold += valueToSellDiamonds * _itemHandler.EconomySettings.DirectValueConversionDiamondsToCoins;
					valueToSellDiamonds = 0;
				}
			}
			
			
			// With 300 gold and 10 diamonds the result is coin text " 300", a space, then diamond
			// text " 10". Diamonds alone start with a line break, and both at zero give coin text
			// " 0".
			if (valueToSellGold > 0) {
				stringCoinToGetTextFrom = stringCoinToGetTextFrom + _labelCoinToGetTextFrom.text + " " + valueToSellGold.ToString();
			}
			
			if (valueToSellDiamonds > 0) {
				if (valueToSellGold <= 0) {
					stringCoinToGetTextFrom += "\r\n";
				}
				else {
					stringCoinToGetTextFrom += " ";
				}
				stringCoinToGetTextFrom = stringCoinToGetTextFrom + _labelDiamondToGetTextFrom.text + " " + valueToSellDiamonds.ToString();
			}
			
			if (valueToSellGold == 0 && valueToSellDiamonds == 0) {
				stringCoinToGetTextFrom = _labelCoinToGetTextFrom.text + " 0";
			}
			
			// The buy label's font is reset before its localized text is written, so the word
			// renders in the current language's font.
			_labelBuyItem.font = Localization.instance.currentFont;
			_labelBuyItem.text = Localization.instance.Get("Buy");
			
			_labelItemCost.text = stringCoinToGetTextFrom;
			_labelSellItem.text = Localization.instance.Get("Sell") + stringCoinToGetTextFrom;
			_labelBuyBackItem.text = Localization.instance.Get("BuyBack") + stringCoinToGetTextFrom;
		}
		else {
			DisableButtonsForInGame();
		}
		
		// Runs in every mode so the set section matches the displayed item.
		SetupItemSetPerksDisplay(item.ItemSet);
		
		if (item.ItemSlot == ItemSlot.Costume) {
			//this is safe to do here because we cannot enter this code if we are in "hidden" mode
			//in hidden mode we make another branch of the costume group show up
			string screenShotName = _iconController.GetScreenShotNameForCostume(item.Costume);
			// An empty screenshot name leaves the previous picture in place.
			if (screenShotName != string.Empty) {
				_spriteCostumePic.spriteName = screenShotName;
				_spriteCostumePic.MakePixelPerfect();
			}
		}
		
		CheckHideShowLeftRightButtons(item);
		
		// In shop mode the stock labels filled by SetNumPossessed are hidden again; in-game modes
		// keep them.
		if (_inGameDisplayMode == InGameItemDisplayMode.Nothing) {
			NGUITools.SetActive(_uiLabelNumPosessed.gameObject, false);
			NGUITools.SetActive(_uiLabelNumPosessedPrefix.gameObject, false);
		}
		NGUITools.SetActive(_spellNameGroup, false);
	}
	
	/// <summary>
	/// Shows or hides every item picture on the panel together: the four set icons, the item icon
	/// and the costume picture.
	/// </summary>
	public void SetActiveItemIcons (bool active) {
		NGUITools.SetActive(_setItemIconWeapon.gameObject, active);
		NGUITools.SetActive(_setItemIconShield.gameObject, active);
		NGUITools.SetActive(_setItemIconAccessory.gameObject, active);
		NGUITools.SetActive(_setItemIconChestArmor.gameObject, active);
		
		NGUITools.SetActive(_itemIconSprite.gameObject, active);
		NGUITools.SetActive(_spriteCostumePic.gameObject, active);
	}
	
	private void RefreshCostumeCheckBoxes () {

	}
	
	/// <summary>
	/// Fills the set section. When ItemHandler returns the set's items, each icon goes to the slot
	/// matching its ItemSlot and is remembered in the _itemSet fields, its background shows
	/// equipped, owned or not owned, and the heading reports the set state. Otherwise the section
	/// is cleared to "No Set". The perk grid and perk spell icon come from GetItemSetPerk.
	/// </summary>
	public void SetupItemSetPerksDisplay (ItemSet itemSet) {
		Item[] items;

		if (_itemHandler.GetItemsInItemSet(itemSet, out items)) {

			//we always want the full display in the GUI window
			NGUITools.SetActive(_setItemIconWeapon.gameObject, true);
			NGUITools.SetActive(_setItemIconShield.gameObject, true);
			NGUITools.SetActive(_setItemIconAccessory.gameObject, true);
			NGUITools.SetActive(_setItemIconChestArmor.gameObject, true);
		
			// An item in a slot outside the four set slots gets no icon and no background colour.
			for (int i = 0; i < items.Length; i++) {
				//setup sprites
				Item item = items[i];
				UISlicedSprite itemBackGround = null;
				
				switch (item.ItemSlot) {
				case ItemSlot.Weapon:
					_setItemIconWeapon.spriteName = item.UISprite.spriteName;
					_setItemIconWeapon.MakePixelPerfect();
					
					_itemSetWeapon = item;
					
					itemBackGround = _setItemWeaponBackGround;
					break;
					
				case ItemSlot.Shield:
					_setItemIconShield.spriteName = item.UISprite.spriteName;
					_setItemIconShield.MakePixelPerfect();
					
					_itemSetShield = item;
					
					itemBackGround = _setItemShieldBackGround;
					break;
					
				case ItemSlot.Accessory:
					_setItemIconAccessory.spriteName = item.UISprite.spriteName;
					_setItemIconAccessory.MakePixelPerfect();
					
					_itemSetAccessory = item;
					
					itemBackGround = _setItemAccessoryBackGround;
					break;
				
				case ItemSlot.Armor:
					_setItemIconChestArmor.spriteName = item.UISprite.spriteName;
					_setItemIconChestArmor.MakePixelPerfect();
					
					_itemSetChestArmor = item;
					
					itemBackGround = _setItemChestArmorBackGround;
					break;

				}
				
				//setup backgrounds
				if (itemBackGround != null) {
					if (item.NumPossessed > 0) {
						if (_itemHandler.CheckIfItemEquipped(item)) {
							itemBackGround.color = _iconController.ItemEquippedColor;
						}
						else {
							itemBackGround.color = _iconController.ItemPossessedColor;
						}
					}
					else {
						itemBackGround.color = _iconController.ItemNotPossessedColor;
					}
				}
			}
					
			// All four owned and all four equipped gives "equipped", all four owned otherwise
			// gives "unequipped", and any one not owned gives "incomplete".
			if (_itemSetWeapon.NumPossessed > 0 && 
				_itemSetShield.NumPossessed > 0 && 
				_itemSetAccessory.NumPossessed > 0 && 
				_itemSetChestArmor.NumPossessed > 0) {
								
				if (_itemHandler.CheckIfItemEquipped(_itemSetWeapon) && 
					_itemHandler.CheckIfItemEquipped(_itemSetShield) && 
					_itemHandler.CheckIfItemEquipped(_itemSetChestArmor) && 
					_itemHandler.CheckIfItemEquipped(_itemSetAccessory)) {
					
					_setHeadingLabel.color = _iconController.ItemEquippedColor;
					_setHeadingLocalize.key = "equipped";
					_setHeadingLocalize.Localize();
				}
				else {
					_setHeadingLabel.color = _iconController.ItemPossessedColor;
					_setHeadingLocalize.key = "unequipped";
					_setHeadingLocalize.Localize();
				}			
			}
			else {
				_setHeadingLabel.color = _iconController.ItemNotPossessedColor;
				_setHeadingLocalize.key = "incomplete";
				_setHeadingLocalize.Localize();
			}
			
			
			// The old perk floating button is removed even when the new perk has no spell.
			if (_setPerkFloatingTextButton != null) {
				Destroy(_setPerkFloatingTextButton);
			}
			
			Item itemSetPerk;
			
			// The perk is itself an Item whose stats fill the perk grid without a comparison.
			if (_itemHandler.GetItemSetPerk(itemSet, out itemSetPerk)) {
				DestroyStatsGrid(_setPerkStatsGrid);
				SetUpStatsGrid(_setPerkStatsGrid, itemSetPerk, false, _guiDepth);
				
				if (itemSetPerk.HeroPowerToConfer == HeroPower.Nothing) {
					NGUITools.SetActive(_setPerkSpellIcon.gameObject, false);				
				}
				else {
					NGUITools.SetActive(_setPerkSpellIcon.gameObject, true);
					string spriteName = _iconController.GetIconNameFromHeroPower(itemSetPerk.HeroPowerToConfer);
					_setPerkSpellIcon.spriteName = spriteName;
					_setPerkFloatingTextButton = MakeButtonForFloatingTextForPower(_floatingTextButtonParentTransSetPerk, spriteName);
				}
			}
			else {
				//No Set perk to display - clear out those data points
				DestroyStatsGrid(_setPerkStatsGrid);
				NGUITools.SetActive(_setPerkSpellIcon.gameObject, false);
				
				//null out our sets
				_itemSetWeapon = null;
				_itemSetShield = null;
				_itemSetAccessory = null;
				_itemSetChestArmor = null;
			}
		}
		else {			
			// With no set, the icons are hidden, the backgrounds reset to white and the perk grid
			// and spell cleared.
			_setCompletenessSlicedSprite.color = _iconController.ItemNotPossessedColor;
			
			_setHeadingLabel.text = "No Set";
			_setHeadingLocalize.key = "No Set";
			_setHeadingLocalize.Localize();
			
			NGUITools.SetActive(_setItemIconWeapon.gameObject, false);
			NGUITools.SetActive(_setItemIconShield.gameObject, false);
			NGUITools.SetActive(_setItemIconAccessory.gameObject, false);
			NGUITools.SetActive(_setItemIconChestArmor.gameObject, false);
						
			_setItemWeaponBackGround.color = Color.white;
			_setItemShieldBackGround.color = Color.white;
			_setItemAccessoryBackGround.color = Color.white;	
			_setItemChestArmorBackGround.color = Color.white;	
			
			DestroyStatsGrid(_setPerkStatsGrid);
			NGUITools.SetActive(_setPerkSpellIcon.gameObject, false);
			if (_setPerkFloatingTextButton != null) {
				Destroy(_setPerkFloatingTextButton);
			}
			
			//null out our sets
			_itemSetWeapon = null;
			_itemSetShield = null;
			_itemSetAccessory = null;
			_itemSetChestArmor = null;
		}
	}
	
	//Called from ButtonBuy when a click occurs on a buy button
	public void ItemBought (Item item) {
		//then update the GUI
		SetupDisplay(item);
	}
	
	/// <summary>
	/// Refreshes after a buy back so the buttons reflect the new ownership.
	/// </summary>
	public void ItemBoughtBack (Item item) {
		//then update the GUI
		SetupDisplay(item);
	}
	
	/// <summary>
	/// Shows the remembered set item for that slot; nothing happens when none was recorded, such as
	/// after a "No Set" display.
	/// </summary>
	public void ButtonSetItemClicked (ItemSlot itemSlot) {
		Item itemToBringUp = null;
		switch (itemSlot) {
		case ItemSlot.Weapon:
			if (_itemSetWeapon != null) {
				itemToBringUp = _itemSetWeapon;
			}
			break;
		
		case ItemSlot.Shield:
			if (_itemSetShield != null) {
				itemToBringUp = _itemSetShield;
			}
			break;
		
		case ItemSlot.Accessory:
			if (_itemSetAccessory != null) {
				itemToBringUp = _itemSetAccessory;
			}
			break;
		
		case ItemSlot.Armor:
			if (_itemSetChestArmor != null) {
				itemToBringUp = _itemSetChestArmor;
			}
			break;
		}
		
		if (itemToBringUp != null) {
			SetupDisplay(itemToBringUp);
		}
	}
	
	/// <summary>
	/// Arrows stay visible while the flag is off or while the shown item is the one the panel was
	/// opened with.
	/// </summary>
	private void CheckHideShowLeftRightButtons (Item item) {
		//"hide if not original mode" means that we check to see if we are coming from an item that we can cycle on ... or not.
		
		//so, if we came from an environment (such as the shop) where the current item being displayed wasn't friends with the item we were cycling,
		//then we cannot cycle the items, (unless we initiate that chain by pressing a left or a right button, which will set _hideLeftRightButtonsIfNotOriginalMode to false)
		if (_hideLeftRightButtonsIfNotOriginalMode && item != _originalDisplayCreationItem) {
			NGUITools.SetActive(_buttonLeft.gameObject, false);
			NGUITools.SetActive(_buttonRight.gameObject, false);
		}
		else {
			NGUITools.SetActive(_buttonLeft.gameObject, true);
			NGUITools.SetActive(_buttonRight.gameObject, true);
		}
	}
	
	/// <summary>
	/// Call after SetupDisplay, which hides this group on every run.
	/// </summary>
	public void EnableNewItemPowerGroup () {
		NGUITools.SetActive(_newItemPowerGroup.gameObject, true);
	}
	
	/** LETS THE USER CYCLE THROUGH THE ITEM LIST PER THE ITEM'S "GROUPING".
	 * IF WE COME FROM THE INGAME > ADVENTURE MENU > ITEMS ONLY group of items, then we call from the pre-made list
	 * based on the item that we just came from.
	 **/
	public void ButtonLeftRightClicked (bool right) {
		// Starts empty so a mode the switch does not set still ends in the early return below.
		Item[] items = new Item[0];
		
		// The Nothing label has no body of its own, so shop mode shares the default branch.
		switch (_inGameDisplayMode) {
		case InGameItemDisplayMode.Nothing:

		default:
			//We want only like type items
			items = _itemHandler.GetPossibleItemsArr(_currentlyDisplayedItem.ItemSlot);
			
			//but we want no locked items to display ...
			System.Collections.Generic.List<Item> testItems = new System.Collections.Generic.List<Item>();
			
			//we are in shop mode - that's right
			for (int i = 0; i < items.Length; i++) {
				// Drops Locked items and items whose shop state is Nothing before the possession
				// filter.
				if (items[i].ItemShopState != ItemShopState.Locked && items[i].ItemShopState != ItemShopState.Nothing) {
					testItems.Add(items[i]);
				}
			}
			
			//and we also need to toggle only possessed or only non possessed based on how we came in to view this item
			//also, we need to check "shop items" only mode!
			System.Collections.Generic.List<Item> correctlyPosessedTestItems = new System.Collections.Generic.List<Item>();
			// Keeps unowned items in shop items mode and owned ones otherwise, matching how the
			// panel was opened.
			for (int i = 0; i < testItems.Count; i++) {
				if (_showShopItemsMode) {
					if (testItems[i].NumPossessed <= 0) {
						correctlyPosessedTestItems.Add(testItems[i]);
					}
				}
				else {
					if (testItems[i].NumPossessed > 0) {
						correctlyPosessedTestItems.Add(testItems[i]);
					}
				}
			}
			
			items = new Item[correctlyPosessedTestItems.Count];
			correctlyPosessedTestItems.CopyTo(items);
			
			break;
			
		// In-game modes cycle through the level's item lists as given, without the shop filters.
		case InGameItemDisplayMode.LevelComplete:
			if (_levelCompleteGUIController == null) {
				_levelCompleteGUIController = LevelCompleteGUIController.Instance;
			}
			items = _levelCompleteGUIController.LevelItemsArr;
			break;
			
		case InGameItemDisplayMode.Death:
			if (_onDeathGUIController == null) {
				_onDeathGUIController = OnDeathGUIController.Instance;
			}
			items = _onDeathGUIController.LevelItemsArr;
			break;

		case InGameItemDisplayMode.EndlessLevelRespite:
			items = _itemHandler.LevelItems;
			break;
		}
		
		// Duplicates are removed, keeping the first occurrence, and the list is then ordered by
		// OrderForShopHero so the arrows follow shop order.
		System.Collections.Generic.List<Item> trimmedArrayWOutDoubles = new System.Collections.Generic.List<Item>();
		
		for (int i = 0; i < items.Length; i++) {
			if (trimmedArrayWOutDoubles.Contains(items[i]) == false) {
				trimmedArrayWOutDoubles.Add(items[i]);
			}
		}
		
		trimmedArrayWOutDoubles.Sort(CompareItemsByShopHeroOrder);
		items = new Item[trimmedArrayWOutDoubles.Count];
		trimmedArrayWOutDoubles.CopyTo(items);
		
		// With no candidates the panel stays on the current item.
		if (items.Length == 0) {
			return;
		}
		
		int indexToDisplay = -1;
		
		// Stays -1 when the current item is not in the list; stepping right then lands on index 0
		// and left on the last item.
		int indexOfCurrentlyDisplayedItem = -1;
		
		for (int i = 0; i < items.Length; i++) {
			if (items[i] == _currentlyDisplayedItem) {
				indexOfCurrentlyDisplayedItem = i;
				break;
			}
		}
		
		// Wraps at both ends: with 5 items, right from index 4 gives 0 and left from 0 gives 4.
		if (right) {
			if (indexOfCurrentlyDisplayedItem + 1 >= items.Length) {
				indexToDisplay = 0;
			}
			else {
				indexToDisplay = indexOfCurrentlyDisplayedItem + 1;
			}
		}
		else {
			if (indexOfCurrentlyDisplayedItem - 1 < 0) {
				indexToDisplay = items.Length - 1;
			}
			else {
				indexToDisplay = indexOfCurrentlyDisplayedItem - 1;
			}		
		}
		
		if (_inGameDisplayMode == InGameItemDisplayMode.Nothing) {
			//set the last toggled item to the original display creation item so it can be highlighted in the grid - like old times
			_originalDisplayCreationItem = items[indexToDisplay];//we don't care about itemdisplay mode on a shop item
			SetupDisplay(items[indexToDisplay]);
		}
		else {
			// In-game modes keep their mode so the next click cycles the same list.
			SetupInGameDisplay(items[indexToDisplay], _inGameDisplayMode);
		}
	}

	// return whether itemA appears after itemB, according to the item's OrderForShopHero
	private static int CompareItemsByShopHeroOrder(Item itemA, Item itemB) {
		// Nulls sort after every item, and two nulls compare equal.
		if (itemA == null) {
			if (itemB == null) {
				return 0;
			} else {
				return 1;
			}
		} else if (itemB == null) {
			return -1;
		}

		// TryParse leaves 0 for a null or non-numeric order, so such items sort as order 0.
		// Comparison is numeric, not textual: "12" against "3" gives 12 > 3 and returns 1.
		int numA = 0;
		int numB = 0;
		int.TryParse(itemA.OrderForShopHero, out numA);
		int.TryParse(itemB.OrderForShopHero, out numB);
		if (numA == numB) {
			return 0;
		} else if (numA > numB) {
			return 1;
		} else {
			return -1;
		}
	}	
}
