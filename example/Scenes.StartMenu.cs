// The start menu: the main buttons, the shop (item grid, category buttons, the detailed item display
// and the character stats), the options panel (Scenes.Options.cs), blessings, the diamond store with its
// exchange rates, the alerts, the graphics and loading splashes and the start menu tutorials; the item
// handler with a few items of each slot (no item database exists: these stand for it) and a set with its
// perk; the icon, purchases and stat popup controllers, Google Play Game Services, the first run's
// language and the device's graphics level.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the start menu in three stages. First come the menu's controllers, then the item
	/// handler. Last comes the UI, under one root that carries both the GuiActivateDeactivate that
	/// Button and Popup wire in and the GUIItemsHandler that receives the character stats grid.
	/// </summary>
	public static void BuildStartMenu()
	{
		// Each controller is a component on its own top-level object, which is named after it.
		Add<LevelControlStartMenu>(new GameObject("LevelControlStartMenu"));
		Add<IconController>(new GameObject("IconController"));
		Add<PurchasesHandler>(new GameObject("PurchasesHandler"));
		Add<StatPopupController>(new GameObject("StatPopupController"));
		Add<GooglePlayGameServicesHandler>(new GameObject("GooglePlayGameServicesHandler"));
		Add<AutoLocaliser>(new GameObject("AutoLocaliser"));
		Add<PlatformQuality>(new GameObject("PlatformQuality"));
		// The item handler is built before the UI for two reasons. The diamond store below reads
		// its EconomySettings, and the alert prefab is handed to it at the end.
		ItemHandler handler = BuildItemHandler();

		var root = new GameObject("UI Root");
		var gui = Add<GuiActivateDeactivate>(root);
		var stats = Add<GUIItemsHandler>(root);
		var main = Child(root, "MainMenu");
		// The start button and the main-menu diamond button are added to labelled children
		// directly, not through Button. As a result, no GuiActivateDeactivate is set on either of
		// them.
		Add<ButtonStartCont>(LabelledChild(main, "ButtonStartCont", "Start / Continue"));
		Button<ButtonShop>(main, "ButtonShop", "Shop", gui);
		Button<ButtonOptions>(main, "ButtonOptions", "Options", gui);
		Button<ButtonBoostPower>(main, "ButtonBoostPower", "Blessings", gui);
		Add<ButtonPurchaseDiamondsStartMenu>(LabelledChild(main, "ButtonPurchaseDiamondsStartMenu", "Diamonds"));
		Button<ButtonTutorial>(main, "ButtonTutorial", "Tutorial", gui);

		var shop = Child(root, "ShopGroup");
		Button<ButtonShowWeapons>(shop, "ButtonShowWeapons", "Weapons", gui);
		Button<ButtonShowArmor>(shop, "ButtonShowArmor", "Armor", gui);
		Button<ButtonShowShields>(shop, "ButtonShowShields", "Shields", gui);
		Button<ButtonShowAccessories>(shop, "ButtonShowAccessories", "Accessories", gui);
		Button<ButtonShowCostumes>(shop, "ButtonShowCostumes", "Costumes", gui);
		// The possible-items grid has sorting switched on, so NGUI's UIGrid orders its children by
		// name when it repositions them.
		var grid = Add<UIGrid>(Child(shop, "GridPossibleItems"));
		grid.sorted = true;
		Set(gui, "_gridPossibleItems", grid);
		// The character stats grid sits inside the shop but is handed to the GUIItemsHandler on
		// the root, not to gui.
		Set(stats, "_characterStatsGrid", Add<UIGrid>(Child(shop, "GridCharacterStats")));
		// The shop is switched off only after all its children exist, and gui then receives a
		// reference to it.
		shop.SetActive(false);
		Set(gui, "_shopGroup", shop);

		// This is the template for the item buttons, which gui receives as a prefab. Its button
		// gets gui under the lowercase field guiActivateDeactivate, set directly here instead of
		// through Wire, along with sprites for the item icon and the new or equipped mark.
		var possibleItem = Engine.Prefab(new GameObject("ButtonPossibleItem"));
		var possibleItemButton = Add<ButtonPossibleItem>(possibleItem);
		Set(possibleItemButton, "guiActivateDeactivate", gui);
		Set(possibleItemButton, "_itemIcon", Add<UISprite>(Child(possibleItem, "ItemIcon")));
		Set(possibleItemButton, "_newEquippedIcon", Add<UISprite>(Child(possibleItem, "NewEquippedIcon")));
		Set(gui, "_buttonPossibleItemPrefab", possibleItem);
		// The detailed display has an empty parent under the root and a prefab, and both are
		// handed to gui.
		Set(gui, "_detailedItemDisplayGroupParent", Child(root, "DetailedItemDisplayParent").transform);
		Set(gui, "_detailedItemDisplayGroupPrefab", DetailedItemDisplayPrefab());

		// The options panel and the legal popup are added under the same root and wired to the
		// same gui.
		OptionsPanel(root, gui);
		// The blessing popup's Use and Cancel buttons are both wired to gui.
		Set(gui, "_blessingInfoGroup", Popup(root, "BlessingInfoGroup", "A blessing raises your power level at the next level's start",
			gui, ("ButtonBlessingInfoGroupUseBlessing", typeof(ButtonBlessingInfoGroupUseBlessing), "Use"), ("ButtonBlessingInfoGroupCancel", typeof(ButtonBlessingInfoGroupCancel), "Cancel")));
		// The loading splash is a labelled group with no buttons.
		Set(gui, "_loadingSplashGroup", Group(root, "LoadingSplashGroup", "Loading..."));
		// The diamond store reads its exchange rates from the EconomySettings that
		// BuildItemHandler put on the handler's own object.
		Set(gui, "_purchaseDiamondsGUI", PurchaseDiamonds(root, handler.GetComponent<EconomySettings>()));
		var graphics = Child(root, "GraphicsSplash");
		Set(Add<GraphicsSplashGUI>(graphics), "_labelGraphicsLevel", Label(graphics, "LabelGraphicsLevel", ""));

		// Each "Let's" group carries a ButtonTutorialLetsOK marked with its step. The tap and
		// finish groups are plain popups with their own OK buttons, and the tap-buy group has no
		// button at all.
		Set(gui, "_tutorialLetsBuyGroup", Tutorial(root, "TutorialLetsBuyGroup", "Let's buy an item!", gui, TutorialLetsOK.LetsBuy));
		Set(gui, "_tutorialLetsBuyTapItemGroup", Popup(root, "TutorialLetsBuyTapItemGroup", "Tap an item", gui, ("ButtonTutorialLetsBuyOK", typeof(ButtonTutorialLetsBuyOK), "OK")));
		Set(gui, "_tutorialLetsBuyTapBuyGroup", Group(root, "TutorialLetsBuyTapBuyGroup", "Tap Buy"));
		Set(gui, "_tutorialLetsBuyFinishGroup", Popup(root, "TutorialLetsBuyFinishGroup", "Bought!", gui, ("ButtonTutorialLetsBuyFinishOK", typeof(ButtonTutorialLetsBuyFinishOK), "OK")));
		Set(gui, "_tutorialLetsEquipGroup", Tutorial(root, "TutorialLetsEquipGroup", "Let's equip it!", gui, TutorialLetsOK.LetsEquip));
		Set(gui, "_tutorialLetsEquipTapEquipGroup", Popup(root, "TutorialLetsEquipTapEquipGroup", "Tap Equip", gui, ("ButtonTutorialLetsEquipOK", typeof(ButtonTutorialLetsEquipOK), "OK")));
		Set(gui, "_tutorialLetsEquipFinishGroup", Popup(root, "TutorialLetsEquipFinishGroup", "Equipped!", gui, ("ButtonTutorialLetsEquipFinishOK", typeof(ButtonTutorialLetsEquipFinishOK), "OK")));
		Set(gui, "_tutorialLetsUseBlessingsGroup", Tutorial(root, "TutorialLetsUseBlessingsGroup", "Let's use a blessing!", gui, TutorialLetsOK.LetsUseBlessings));
		Set(gui, "_tutorialLetsUseBlessingsFinishGroup", Popup(root, "TutorialLetsUseBlessingsFinishGroup", "Blessed!", gui, ("ButtonTutorialLetsUseBlessingsFinishOK", typeof(ButtonTutorialLetsUseBlessingsFinishOK), "OK")));

		// One alert prefab is shared: gui and the item handler both hold the same object.
		GameObject alert = AlertPrefab();
		Set(gui, "_genericAlertGroupPrefab", alert);
		Set(handler, "_genericAlertGroupPrefab", alert);
		Set(gui, "_alertParent", Child(root, "AlertParent").transform);
	}

	// The items: a few of each slot, the Reaper set (one of each slot but costumes) with its perk and costume.
	static ItemHandler BuildItemHandler()
	{
		var handler = Add<ItemHandler>(new GameObject("ItemHandler"));
		// EconomySettings sits on the handler's own object, which is where BuildStartMenu fetches
		// it with GetComponent.
		Add<EconomySettings>(handler.gameObject);
		// A new player's purse starts at 500 coins and 20 diamonds.
		Set(handler, "_startingCoins", 500);
		Set(handler, "_startingDiamonds", 20);
		// The pickup prefab is a sphere trigger with a PickupableGeneric, and the handler receives
		// its GameObject.
		var pickup = Engine.Prefab(new GameObject("ItemPickupable", typeof(SphereCollider)));
		((SphereCollider)pickup.collider).isTrigger = true;
		Set(handler, "_itemPickupablePrefab", Add<PickupableGeneric>(pickup).gameObject);
		GameObject go = handler.gameObject;
		// The arguments run: object name, shown name, slot, shop order string, quality, gold
		// value, diamond cost, then any extra fields. The sword, for example, has a gold value of
		// 100, a diamond cost of 0 and 5 flat damage.
		Item(go, "Sword", "Sword", ItemSlot.Weapon, "10", ItemQuality.Common, 100, 0, ("_damageFlat", 5f));
		Item(go, "Axe", "Axe", ItemSlot.Weapon, "20", ItemQuality.UnCommon, 300, 0, ("_damageFlat", 12f));
		// The hook chain confers the Hook power, brings its own weapon prefab and sets a hook
		// cooldown reduction multiplier of 0.8.
		Item(go, "HookChain", "Hook Chain", ItemSlot.Weapon, "30", ItemQuality.Rare, 400, 2, ("_heroPowerToConfer", HeroPower.Hook),
			("_weaponPrefab", Engine.Prefab(new GameObject("HookChainWeapon"))), ("_hookCDReductionMult", 0.8f));
		// The Reaper pieces are the scythe (weapon), shield, amulet (accessory) and armor, each
		// tagged ItemSet.Reaper, plus the costume further down.
		Item(go, "ReaperScythe", "Reaper Scythe", ItemSlot.Weapon, "40", ItemQuality.Epic, 2000, 10, ("_damageFlat", 20f), ("_itemSet", ItemSet.Reaper),
			("_weaponPrefab", Engine.Prefab(new GameObject("ReaperScytheWeapon"))));
		Item(go, "WoodenShield", "Wooden Shield", ItemSlot.Shield, "10", ItemQuality.Poor, 50, 0, ("_armor", 5f));
		Item(go, "ReaperShield", "Reaper Shield", ItemSlot.Shield, "20", ItemQuality.Epic, 1500, 5, ("_armor", 25f), ("_damageReduction", 2f), ("_itemSet", ItemSet.Reaper));
		Item(go, "SwiftRing", "Swift Ring", ItemSlot.Accessory, "10", ItemQuality.UnCommon, 200, 0, ("_moveSpeedBuffFactor", 0.1f), ("_bonusLives", 1));
		Item(go, "ReaperAmulet", "Reaper Amulet", ItemSlot.Accessory, "20", ItemQuality.Epic, 1500, 5, ("_extraPowerGainMult", 0.2f), ("_itemSet", ItemSet.Reaper));
		// The sealed charm is the only item given a shop state, and that state is Locked.
		Item(go, "SealedCharm", "Sealed Charm", ItemSlot.Accessory, "30", ItemQuality.Legendary, 5000, 0, ("_itemShopState", ItemShopState.Locked));
		Item(go, "LeatherArmor", "Leather Armor", ItemSlot.Armor, "10", ItemQuality.Common, 150, 0, ("_armor", 10f), ("_damageReduction", 1f));
		Item(go, "ReaperArmor", "Reaper Armor", ItemSlot.Armor, "20", ItemQuality.Epic, 1500, 5, ("_armor", 30f), ("_itemSet", ItemSet.Reaper));
		// Both costumes have gold and diamond values of 0.
		Item(go, "ReaperCostume", "Reaper", ItemSlot.Costume, "10", ItemQuality.Epic, 0, 0, ("_costume", Costume.Reaper), ("_itemSet", ItemSet.Reaper));
		Item(go, "DragonCostume", "Dragon", ItemSlot.Costume, "20", ItemQuality.Legendary, 0, 0, ("_costume", Costume.Dragon), ("_itemSet", ItemSet.Dragon));
		// The set perk is made like any item, as a child of the handler, and is also listed in
		// _itemSetPerks. It confers BurnAura, adds 10 flat damage and carries a one-entry burn
		// aura damage multiplier table of 0.5.
		var perk = Item(go, "ReaperSetPerk", "Reaper Set", ItemSlot.Accessory, "0", ItemQuality.Epic, 0, 0, ("_heroPowerToConfer", HeroPower.BurnAura),
			("_itemSet", ItemSet.Reaper), ("_damageFlat", 10f), ("_auraBurnDamageMultPerPowerLevelArr", new[] { 0.5f }));
		Set(handler, "_itemSetPerks", new[] { perk });
		return handler;
	}

	public static Item Item(GameObject handler, string goName, string name, ItemSlot slot, string order, ItemQuality quality, int gold, int diamonds,
		params (string field, object value)[] more)
	{
		// Item is made as a child of the handler object with a sprite named Icon plus the object
		// name, so Sword gets IconSword. The fixed fields are then set from the arguments.
		var go = Child(handler, goName);
		var icon = Add<UISprite>(go);
		icon.spriteName = "Icon" + goName;
		var item = Add<Item>(go);
		Set(item, "_uiSprite", icon);
		Set(item, "_name", name);
		Set(item, "_itemSlot", slot);
		Set(item, "_orderForShopHero", order);
		Set(item, "_itemQuality", quality);
		Set(item, "_goldValue", gold);
		Set(item, "_diamondCost", diamonds);
		// Extra pairs are applied after the fixed fields, so a pair naming one of those fields
		// overwrites it.
		foreach (var (field, value) in more) Set(item, field, value);
		return item;
	}

	// The hero's body and shield, and the costumes' parts that take their places (and the weapon's) when worn.
	public static void Wardrobe(HeroControl hero)
	{
		// The body and shield objects are set here. The hero's weapon object was already set by
		// Hero.
		Set(hero, "_bodyGO", Child(hero.gameObject, "Body"));
		Set(hero, "_shieldGO", Child(hero.gameObject, "Shield"));
		// Each part gets an array with one slot per Costume value, indexed by the value's number.
		// This requires every value to be at least 0 and below count. Slots for costumes other
		// than Reaper and Dragon stay null.
		int count = System.Enum.GetValues(typeof(Costume)).Length;
		foreach (string part in new[] { "Body", "Weapon", "Shield" })
		{
			var parts = new GameObject[count];
			foreach (Costume costume in new[] { Costume.Reaper, Costume.Dragon })
			{
				// Parts are named costume then part, such as ReaperBody or DragonShield, and they
				// start inactive.
				parts[(int)costume] = Child(hero.gameObject, costume + part);
				parts[(int)costume].SetActive(false);
			}
			// The field name follows the part: _costumeBodyGOArr, _costumeWeaponGOArr and
			// _costumeShieldGOArr.
			Set(hero, "_costume" + part + "GOArr", parts);
		}
	}

	// The detailed item display (a prefab the menu copies once): name, stock, stats, spell, set, costume,
	// price and the trade buttons, and the left/right and set-item buttons.
	static GameObject DetailedItemDisplayPrefab()
	{
		var go = Engine.Prefab(new GameObject("DetailedItemDisplay"));
		var d = Add<DetailedItemDisplay>(go);
		// The display carries its own UIPanel.
		Add<UIPanel>(go);
		// Four labels get a UILocalize beside them: the item name, the costume name, the spell
		// name and the set heading.
		var name = Label(go, "LabelName", "");
		Set(d, "_uiLabelName", name);
		Set(d, "_uiLabelNameLocalize", Add<UILocalize>(name.gameObject));
		var costume = Child(go, "CostumeGroup");
		var costumeName = Label(costume, "LabelNameCostume", "");
		Set(d, "_uiLabelNameCostume", costumeName);
		Set(d, "_uiLabelNameCostumeLocalize", Add<UILocalize>(costumeName.gameObject));
		var nonCostume = Child(go, "NonCostumeGroup");
		// The possession count label and its prefix label both start empty.
		Set(d, "_uiLabelNumPosessed", Label(go, "LabelNumPossessed", ""));
		Set(d, "_uiLabelNumPosessedPrefix", Label(go, "LabelNumPossessedPrefix", ""));
		// the trade buttons of each kind sit in the group the display shows for that kind (costume or not)
		Set(d, "_buttonEquipItem", Add<ButtonEquip>(LabelledChild(nonCostume, "ButtonEquip", "Equip")));
		Set(d, "_buttonEquipCostume", Add<ButtonEquip>(LabelledChild(costume, "ButtonEquipCostume", "Wear")));
		Set(d, "_buttonUnEquipItem", Add<ButtonUnEquip>(LabelledChild(nonCostume, "ButtonUnEquip", "Unequip")));
		Set(d, "_buttonUnEquipCostume", Add<ButtonUnEquip>(LabelledChild(costume, "ButtonUnEquipCostume", "Take off")));
		// Sell, buy back and buy each have a label that the display itself receives. For the
		// real-money button, the label goes to the button instead.
		var sell = Add<ButtonSell>(Child(go, "ButtonSell"));
		Set(d, "_labelSellItem", Label(sell.gameObject, "LabelSell", ""));
		Set(d, "_buttonSell", sell);
		var buyBack = Add<ButtonBuyBack>(Child(go, "ButtonBuyBack"));
		Set(d, "_labelBuyBackItem", Label(buyBack.gameObject, "LabelBuyBack", ""));
		Set(d, "_buttonBuyBack", buyBack);
		var buy = Add<ButtonBuy>(Child(go, "ButtonBuy"));
		Set(d, "_labelBuyItem", Label(buy.gameObject, "LabelBuy", ""));
		Set(d, "_buttonBuy", buy);
		var realMoney = Add<ButtonBuyRealMoney>(Child(go, "ButtonBuyRealMoney"));
		Set(realMoney, "_labelBuyRealMoney", Label(realMoney.gameObject, "LabelBuyRealMoney", ""));
		Set(d, "_buttonBuyRealMoney", realMoney);
		Set(d, "_uiGridItemStats", Add<UIGrid>(Child(go, "GridItemStats")));
		Set(d, "_itemIconSprite", Add<UISprite>(Child(go, "SpriteItemIcon")));
		var spell = Child(go, "SpellNameGroup");
		Set(d, "_spellNameGroup", spell);
		Set(d, "_spellIconSprite", Add<UISprite>(Child(spell, "SpriteSpellIcon")));
		var spellName = Label(spell, "LabelSpellName", "");
		Set(d, "_uiLabelSpellName", spellName);
		Set(d, "_uiLabelSpellNameLocalize", Add<UILocalize>(spellName.gameObject));
		Set(d, "_spellQuestionMarkLabel", Label(spell, "LabelSpellQuestionMark", "?"));
		Set(d, "_floatingTextButtonParentTransItemSpell", spell.transform);
		// The coin and diamond template labels are made inactive, so the display holds them
		// without showing them.
		Set(d, "_labelCoinToGetTextFrom", Hidden(Label(go, "LabelCoin", "Coins")));
		Set(d, "_labelDiamondToGetTextFrom", Hidden(Label(go, "LabelDiamond", "Diamonds")));
		Set(d, "_labelItemCost", Label(go, "LabelItemCost", ""));
		var set = Child(go, "SetGroup");
		// There is one set button per non-costume slot. The armor slot's fields use ChestArmor,
		// giving _setItemIconChestArmor and _setItemChestArmorBackGround, while its object takes
		// the enum name and becomes ButtonSetItemArmor.
		foreach (var (slot, field) in new[] { (ItemSlot.Weapon, "Weapon"), (ItemSlot.Shield, "Shield"), (ItemSlot.Accessory, "Accessory"), (ItemSlot.Armor, "ChestArmor") })
		{
			var button = Add<ButtonSetItem>(Child(set, "ButtonSetItem" + slot));
			Set(button, "_itemSlot", slot);
			Set(button, "_detailedItemDisplay", d);
			// Each set button's own sprite serves as the display's icon for that slot, and a child
			// provides the sliced background.
			Set(d, "_setItemIcon" + field, Add<UISprite>(button.gameObject));
			Set(d, "_setItem" + field + "BackGround", Add<UISlicedSprite>(Child(button.gameObject, "BackGround")));
		}
		Set(d, "_setPerkStatsGrid", Add<UIGrid>(Child(set, "GridSetPerkStats")));
		Set(d, "_setPerkSpellIcon", Add<UISprite>(Child(set, "SpriteSetPerkSpellIcon")));
		Set(d, "_floatingTextButtonParentTransSetPerk", set.transform);
		var heading = Label(set, "LabelSetHeading", "");
		Set(d, "_setHeadingLabel", heading);
		Set(d, "_setHeadingLocalize", Add<UILocalize>(heading.gameObject));
		// The set group itself carries the set-completeness sliced sprite.
		Set(d, "_setCompletenessSlicedSprite", Add<UISlicedSprite>(set));
		Set(d, "_newItemPowerGroup", Group(go, "NewItemPowerGroup", "New power!"));
		// The left and right buttons and the display each hold a reference to the other.
		var left = Add<ButtonLeft>(Child(go, "ButtonLeft"));
		Set(left, "_detailedItemDisplay", d);
		Set(d, "_buttonLeft", left);
		var right = Add<ButtonRight>(Child(go, "ButtonRight"));
		Set(right, "_detailedItemDisplay", d);
		Set(d, "_buttonRight", right);
		// The costume and non-costume groups were made early so the trade buttons could sit in
		// them. They are handed to the display only here.
		Set(d, "_costumeGroup", costume);
		Set(d, "_spriteCostumePic", Add<UISprite>(Child(costume, "SpriteCostumePic")));
		Set(d, "_costumeItemInfoBackGround", Add<UISlicedSprite>(costume));
		Set(d, "_nonCostumeGroup", nonCostume);
		return go;
	}

	// The alert (a prefab): its generic, not-enough-money and buy-blessings groups.
	static GameObject AlertPrefab()
	{
		// The alert has three groups: generic message, not enough money and buy blessings. Each
		// group has its own OK button bound to the alert's OKClicked.
		var go = Engine.Prefab(new GameObject("GenericAlertGroup"));
		var alert = Add<GenericAlertGroup>(go);
		Set(alert, "_greyOutBox", Add<UISlicedSprite>(Child(go, "GreyOutBox")));
		Set(alert, "_backPanel", Add<UISprite>(Child(go, "BackPanel")));
		var generic = Child(go, "GenericGroup");
		var label = Label(generic, "LabelGeneric", "");
		Set(alert, "_labelGeneric", label);
		Set(alert, "_labelGenericLocalize", Add<UILocalize>(label.gameObject));
		Set(alert, "_genericGroup", generic);
		AlertOK(go, generic);
		var notEnough = Child(go, "NotEnoughMoneyGroup");
		Set(alert, "_labelNotEnoughMoney", Label(notEnough, "LabelNotEnoughMoney", ""));
		// The diamond button inside the alert is given the alert itself.
		Set(Add<ButtonPurchaseDiamondsStartMenu>(LabelledChild(notEnough, "ButtonPurchaseDiamondsStartMenu", "Get diamonds")), "_genericAlertGroup", alert);
		Set(alert, "_notEnoughMoneyGroup", notEnough);
		AlertOK(go, notEnough);
		var boosts = Child(go, "BuyPowerBoostsGroup");
		Label(boosts, "LabelBuyPowerBoosts", "Get blessings");
		var withDiamonds = Add<ButtonBuyPowerBoostsWithDiamonds>(Child(boosts, "ButtonBuyPowerBoostsWithDiamonds"));
		Set(withDiamonds, "_genericAlertGroup", alert);
		// The with-diamonds button's grey-out is held by the alert. The purchase button holds its
		// own grey-out and price label.
		var greyOut = GreyOut(withDiamonds.gameObject, "With diamonds");
		Set(alert, "_buyPowerBoostsWithDiamondsColliderOffGreyOut", greyOut);
		var purchase = Add<ButtonPurchasePowerBoosts>(Child(boosts, "ButtonPurchasePowerBoosts"));
		Set(purchase, "_genericAlertGroup", alert);
		Set(purchase, "_colliderOffGreyOut", GreyOut(purchase.gameObject, "Buy"));
		Set(purchase, "_labelPrice", Label(purchase.gameObject, "LabelPrice", ""));
		Set(alert, "_buyPowerBoostsGroup", boosts);
		AlertOK(go, boosts);
		return go;
	}

	// The OK button of an alert's group: its tap calls the alert's GenericAlertGroup.OKClicked, which closes it.
	static void AlertOK(GameObject alert, GameObject group)
	{
		// Message returns the button object, which then gets the label ButtonAlertOKLabel.
		Label(Message(group, "ButtonAlertOK", alert, "OKClicked"), "ButtonAlertOKLabel", "OK");
	}

	// A button's collider, grey-out sprite, background and label, as ColliderOffGreyOut switches them.
	static ColliderOffGreyOut GreyOut(GameObject button, string text)
	{
		// The box collider goes on the button object itself. The grey-out and background sprites
		// and the label go on children.
		var greyOut = Add<ColliderOffGreyOut>(button);
		Set(greyOut, "_boxCol", Add<BoxCollider>(button));
		Set(greyOut, "_greyOutSprite", Add<UISprite>(Child(button, "SpriteGreyOut")));
		Set(greyOut, "_background", Add<UISprite>(Child(button, "Background")));
		Set(greyOut, "_label", Label(button, "Label", text));
		return greyOut;
	}

	// The diamond store: a button a pack, cancel, and the exchange rates written from the economy settings
	// with the words of the coin and diamond template labels.
	static PurchaseDiamondsGUI PurchaseDiamonds(GameObject root, EconomySettings economy)
	{
		var go = Child(root, "PurchaseDiamondsGUI");
		var purchase = Add<PurchaseDiamondsGUI>(go);
		// There are packs of 50 and 200 diamonds. Each is a button named with its count, such as
		// ButtonPurchaseDiamondsOK50, with a price label reading, for example, 50 diamonds.
		foreach (int diamonds in new[] { 50, 200 })
		{
			var button = Add<ButtonPurchaseDiamondsOK>(Child(go, "ButtonPurchaseDiamondsOK" + diamonds));
			Set(button, "_diamondsToPurchase", diamonds);
			Set(button, "_labelPrice", Label(button.gameObject, "LabelPrice", diamonds + " diamonds"));
		}
		Add<ButtonPurchaseDiamondsCancel>(LabelledChild(go, "ButtonPurchaseDiamondsCancel", "Cancel"));
		var rates = Add<ConvertCurrencyDisplay>(go);
		Set(rates, "_labelExchangeCoinsToDiamond", Label(go, "LabelExchangeCoinsToDiamond", ""));
		Set(rates, "_labelExchangeDiamondToCoins", Label(go, "LabelExchangeDiamondToCoins", ""));
		Set(rates, "_economySettings", economy);
		Set(rates, "_coinsTextExample", Label(go, "LabelCoinsTextExample", "Coins"));
		Set(rates, "_diamondsTextExample", Label(go, "LabelDiamondsTextExample", "Diamonds"));
		// The store is switched off once built, and the component, not the object, is returned.
		go.SetActive(false);
		return purchase;
	}

	static GameObject Tutorial(GameObject root, string name, string text, GuiActivateDeactivate gui, TutorialLetsOK which)
	{
		// The true argument includes inactive children, which matters because the popup group may
		// be inactive. Index 0 is the single OK button that Popup added.
		var group = Popup(root, name, text, gui, ("ButtonTutorialLetsOK", typeof(ButtonTutorialLetsOK), "OK"));
		Set(group.GetComponentsInChildren<ButtonTutorialLetsOK>(true)[0], "_tutorialLetsOK", which);
		return group;
	}

	// An inactive group with a label and buttons whose GuiActivateDeactivate field is set.
	static GameObject Popup(GameObject parent, string name, string text, GuiActivateDeactivate gui, params (string name, System.Type type, string text)[] buttons)
	{
		var group = Group(parent, name, text);
		foreach (var (buttonName, type, buttonText) in buttons)
			Wire(LabelledChild(group, buttonName, buttonText).AddComponent(type), gui);
		return group;
	}

	static T Button<T>(GameObject parent, string name, string text, GuiActivateDeactivate gui) where T : MonoBehaviour
	{
		// Adds T to a labelled child, wires it to gui and returns the component.
		return Wire(Add<T>(LabelledChild(parent, name, text)), gui);
	}

	// Sets the button's GuiActivateDeactivate field, under whichever of the two names it has (some have none).
	static T Wire<T>(T button, GuiActivateDeactivate gui) where T : Component
	{
		// Both spellings are tried. A button declaring both gets gui in both, and one declaring
		// neither is returned unchanged. Only non-public instance fields are looked up, so a
		// public field of either name is not set.
		foreach (string field in new[] { "_guiActivateDeactivate", "guiActivateDeactivate" })
			if (button.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null)
				Set(button, field, gui);
		return button;
	}

	static GameObject LabelledChild(GameObject parent, string name, string text)
	{
		var go = Child(parent, name);
		// The label child is named after its parent plus Label, for example ButtonShopLabel.
		Label(go, name + "Label", text);
		return go;
	}

	static UILabel Hidden(UILabel label)
	{
		// Returning the label lets Hidden wrap a Label call inline inside Set.
		label.gameObject.SetActive(false);
		return label;
	}
}
