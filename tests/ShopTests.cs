/*
 * Drives the start menu by tapping named buttons, one frame per tap, and checks coins, diamonds,
 * owned items, labels and icon colours. InStartMenu loads the menu on a saved game and resets the
 * test store. Its helpers open a shop category, tap an item's button by its display name and press
 * a buy button. The test classes cover the shop's display, buying, selling and equipping, store
 * purchases and blessings, options and tutorials, and the loot screens reached from a level. Clean
 * is a stricter log check than Play.Dispose, and only the tests that call it get it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The start menu (Scenes.BuildStartMenu), tapped as a player taps it.
public abstract class InStartMenu : Play
{
	/// <summary>
	/// The store is reset for every test, so prices, PayForTest and the Requests list do not leak
	/// from an earlier test. The unpaid-purchase test expects exactly its own two requests.
	/// </summary>
	protected InStartMenu() { Store.ResetForTest(); }

	// The menu, on a saved game holding these coins and diamonds (else the starting 500 and 20).
	protected static void Menu(int coins = -1, int diamonds = -1)
	{
		// Any negative value leaves the saved key alone, while 0 is written, as with diamonds: 0
		// in the coins-only test.
		if (coins >= 0) PlayerPrefs.SetInt("Coins", coins);
		if (diamonds >= 0) PlayerPrefs.SetInt("Diamonds", diamonds);
		Engine.LoadLevel(Scenes.StartMenu);
		// The extra frame lets the freshly loaded menu run its start code before anything is
		// tapped.
		Engine.Step();
	}

	protected static void ToLevel()
	{
		Click("ButtonStartCont");
		WaitForLevel();
	}
	protected static void WaitForLevel()
	{
		while (Application.loadedLevelName != Scenes.InGame && Time.frameCount < 100) Engine.Step();
		Engine.Step();
	}

	protected static ItemHandler Items { get { return ItemHandler.Instance; } }
	/// <summary>
	/// Items are found by their internal names, with no spaces ("ReaperScythe"), while the shop
	/// buttons use display names ("Reaper Scythe").
	/// </summary>
	protected static Item Find(string name, ItemSlot slot) { return Items.FindItemByName(name, slot); }

	/// <summary>
	/// Holds only the current category's buttons, in grid order; the shop test compares against
	/// this order.
	/// </summary>
	protected static ButtonPossibleItem[] ItemButtons() { return GameObject.Find("GridPossibleItems").GetComponentsInChildren<ButtonPossibleItem>(); }
	protected static Color Mark(string item)
	{
		// The marker sprite's colour is compared with IconController's colours for seen, new,
		// equipped and just-sold items. Single throws if the item is not in the shown category.
		return ItemButtons().Single(b => b.Item.Name == item).transform.Find("NewEquippedIcon").GetComponent<UISprite>().color;
	}
	protected static void Open(string item) { Click(ItemButtons().Single(b => b.Item.Name == item).name); }
	/// <summary>
	/// Costumes pass ButtonBuyRealMoney as the last step in place of the coin buy button.
	/// </summary>
	protected static void Buy(string category, string item, string buy = "ButtonBuy")
	{
		Click(category);
		Open(item);
		Click(buy);
	}

	// nothing went wrong in the game's code, nor did it warn
	protected static void Clean()
	{
		// Matches the prefixes without a colon, so errors and warnings fail the test as well as
		// exceptions.
		Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception") || l.StartsWith("Error") || l.StartsWith("Warning"));
	}
}

public class StartMenuTests : InStartMenu
{
	[Fact]
	public void TheGameRunsFromTheObbSceneThroughTheIntroToTheMenuAndStartReachesTheLevel()
	{
		// Starts from the expansion-file path, as Play.StartGame does, and reaches the start menu
		// within half a second.
		Application.dataPath = "/sdcard/Android/obb/com.game/main.obb";
		Scenes.Start();
		Engine.Run(0.5f);
		Assert.Equal(Scenes.StartMenu, Application.loadedLevelName);

		// the level's intro cut scene, as its settings would hold it
		Engine.SceneBuilder = name =>
		{
			// Wraps the usual scene building so only the in-game scene gets an intro cut scene. It
			// has to be set before the start button is tapped, because the level is built during
			// the load.
			Scenes.Build(name);
			if (name == Scenes.InGame) Scenes.Get<CutSceneInfo[]>(Object.FindObjectOfType<GlobalSettings>(), "_cutSceneInfoArr")[(int)CutScene.Intro] = new CutSceneInfo { FadeInTimeBegin = 1f };
		};
		// SendMessage is used rather than Click so the splash can be checked before any frame
		// runs. After one frame the loader scene is current.
		GameObject.Find("ButtonStartCont").SendMessage("OnClick");
		Assert.True(Shown("LoadingSplashGroup"));
		Engine.Step();
		Assert.Equal(Scenes.Loader, Application.loadedLevelName);
		WaitForLevel();
		Assert.Equal(Scenes.InGame, Application.loadedLevelName);
		// The cut scene set up above puts the level into cut-scene mode as it loads.
		Assert.True(LevelControlInGame.Instance.InCutSceneMode);
		Clean();
	}

	[Fact]
	public void TheShopShowsEachSlotsItemsAndATappedItemsDetails()
	{
		Menu();
		Click("ButtonShop");
		// The shop opens on weapons.
		Assert.Equal(new[] { "Sword", "Axe", "Hook Chain", "Reaper Scythe" }, ItemButtons().Select(b => b.Item.Name));
		Click("ButtonShowAccessories");
		Assert.Equal(new[] { "Swift Ring", "Reaper Amulet", "Sealed Charm" }, ItemButtons().Select(b => b.Item.Name));
		Assert.Equal("IconSwiftRing", GameObject.Find("ItemIcon SwiftRing").GetComponent<UISprite>().spriteName);
		Assert.Equal(IconController.Instance.ItemSeenColor, Mark("Sealed Charm")); // locked

		Open("Reaper Amulet");
		Assert.Equal("Reaper Amulet", Label("LabelName").text);
		Assert.Equal(IconController.Instance.QualityEpicColor, Label("LabelName").color);
		// The comparison row shows the amulet's gain as +20% in green.
		Assert.Equal("+20%", Label("030LabelExtraPowerGainMultCompared").text);
		Assert.Equal(Color.green, Label("030LabelExtraPowerGainMultCompared").color);
		Assert.Equal("Coins 1500 Diamonds 5", Label("LabelItemCost").text);
		// An unowned item offers only the coin-and-diamond buy.
		Assert.True(Shown("ButtonBuy") && !Shown("ButtonEquip") && !Shown("ButtonBuyRealMoney"));

		// Right from the amulet lands on Swift Ring and not on the locked Sealed Charm listed
		// after it. Left returns to the amulet.
		Click("ButtonRight");
		Assert.Equal("Swift Ring", Label("LabelName").text);
		Click("ButtonLeft");
		Assert.Equal("Reaper Amulet", Label("LabelName").text);
		// The weapon slot button switches the details to Reaper Scythe.
		Click("ButtonSetItemWeapon");
		Assert.Equal("Reaper Scythe", Label("LabelName").text);
		// The stat icon is messaged directly and no frame is stepped; the popup text is set at
		// once.
		GameObject.Find("010DamageGrid").GetComponentInChildren<ButtonStatIcon>().SendMessage("OnClick");
		Assert.Equal("Damage: added to the damage of your attacks", Label("StatPopup").text);
		Clean();
	}
}

public class TradeTests : InStartMenu
{
	[Fact]
	public void BuyingTakesThePriceOwnsTheItemMarksItNewAndEquipReplacesBuy()
	{
		Menu();
		Click("ButtonShop");
		Buy("ButtonShowWeapons", "Sword");
		Item sword = Find("Sword", ItemSlot.Weapon);
		// The start's 500 coins less 100 leave 400, so the sword costs 100 coins.
		Assert.Equal(400, Items.Coins);
		Assert.Equal(1, sword.NumPossessed);
		Assert.Equal(IconController.Instance.ItemNewColor, Mark("Sword"));
		// Once the item is owned, the details offer Equip in place of Buy.
		Assert.True(Shown("ButtonEquip") && !Shown("ButtonBuy"));

		// With 400 coins and 20 diamonds the scythe cannot be bought: the alert shows and nothing
		// is taken or owned.
		Buy("ButtonShowWeapons", "Reaper Scythe");
		Assert.Equal("Not enough money!", Label("LabelNotEnoughMoney").text);
		Assert.Equal(400, Items.Coins);
		Assert.Equal(20, Items.Diamonds);
		Assert.Equal(0, Find("ReaperScythe", ItemSlot.Weapon).NumPossessed);
		Click("ButtonAlertOK");
		Assert.False(Shown("NotEnoughMoneyGroup"));
		Clean();
	}

	[Fact]
	public void ReopenedDetailsShowOnlyWhatTheItemsCodeShows()
	{
		Menu();
		Click("ButtonShop");
		Buy("ButtonShowShields", "Wooden Shield");
		Menu(); // the menu again: an owned shield is the first item whose details open
		Click("ButtonShop");
		Click("ButtonShowShields");
		Open("Wooden Shield");
		// An owned shield shows Equip and no costume buttons.
		Assert.True(Shown("ButtonEquip") && !Shown("ButtonEquipCostume") && !Shown("ButtonUnEquipCostume"));
		// Viewing the Reaper costume and then the shield again must not leave costume buttons,
		// real-money buying or price labels from the costume on the shield's details.
		Click("ButtonShowCostumes");
		Open("Reaper");
		Click("ButtonShowShields");
		Open("Wooden Shield");
		Assert.True(Shown("ButtonEquip"));
		Assert.False(Shown("ButtonEquipCostume") || Shown("ButtonUnEquipCostume") || Shown("ButtonBuyRealMoney") || Shown("LabelCoin") || Shown("LabelDiamond"));
		Clean();
	}

	[Fact]
	public void InCoinsOnlyModeTheDiamondsArePaidInCoins()
	{
		Menu(coins: 20500, diamonds: 0);
		// Coins-only mode is switched on after the menu has loaded, before the shop opens.
		Scenes.Set(Items, "_coinsOnlyMode", true);
		Click("ButtonShop");
		Open("Hook Chain");
		Assert.Equal("Coins 20400", Label("LabelItemCost").text);
		Click("ButtonBuy");
		// 20500 coins less the shown 20400 leave 100, and no diamonds are needed.
		Assert.Equal(100, Items.Coins);
		Assert.Equal(1, Find("HookChain", ItemSlot.Weapon).NumPossessed);
	}

	[Fact]
	public void SellingGivesTheSellingGoldAndTheItemCanBeBoughtBackForIt()
	{
		Menu();
		Click("ButtonShop");
		Buy("ButtonShowWeapons", "Axe");
		Item axe = Find("Axe", ItemSlot.Weapon);
		// the shop's display keeps its sell button hidden ("don't allow for any selling..Yet?"): it is tapped as it is
		Object.FindObjectOfType<DetailedItemDisplay>().GetComponentsInChildren<ButtonSell>(true)[0].SendMessage("OnClick");
		// The axe cost 300, leaving 200, and selling adds 30.
		Assert.Equal(230, Items.Coins); // a tenth of its 300 back
		Assert.Equal(0, axe.NumPossessed);
		Click("ButtonShowWeapons");
		// The sold axe is marked with the just-sold colour when the weapons tab is shown again.
		Assert.Equal(IconController.Instance.ItemJustSoldColor, Mark("Axe"));

		Open("Axe");
		// A just-sold item offers Buy Back instead of Buy.
		Assert.True(Shown("ButtonBuyBack") && !Shown("ButtonBuy"));
		Click("ButtonBuyBack");
		// Buying back costs the same 30 the sale gave: 230 becomes 200, the axe is owned again and
		// it leaves the just-sold list.
		Assert.Equal(200, Items.Coins);
		Assert.Equal(1, axe.NumPossessed);
		Assert.DoesNotContain(axe, GUIItemsHandler.Instance.ItemsJustSoldList);
		Clean();
	}

	[Fact]
	public void EquippingChangesTheSlotAndTheStatsAndTheLevelPutsTheItemsOnTheHero()
	{
		Menu(coins: 10000, diamonds: 50);
		Click("ButtonShop");
		Buy("ButtonShowWeapons", "Reaper Scythe");
		Click("ButtonEquip");
		Assert.Equal(Find("ReaperScythe", ItemSlot.Weapon), Items.EquippedWeapon);
		Assert.True(Shown("ButtonUnEquip") && !Shown("ButtonEquip"));
		// The character stats grid shows 20 damage with the scythe and 0 with no weapon.
		Assert.Equal("20", Label("GridCharacterStats/010DamageGrid/020LabelDamage").text);
		Click("ButtonUnEquip");
		Assert.Null(Items.EquippedWeapon);
		Assert.Equal("0", Label("GridCharacterStats/010DamageGrid/020LabelDamage").text);
		Click("ButtonEquip");
		Click("ButtonShowWeapons");
		Assert.Equal(IconController.Instance.ItemEquippedColor, Mark("Reaper Scythe"));
		// Buys and equips the other three pieces of the set in turn.
		foreach (var (category, item) in new[] { ("ButtonShowShields", "Reaper Shield"), ("ButtonShowAccessories", "Reaper Amulet"), ("ButtonShowArmor", "Reaper Armor") })
		{
			Buy(category, item);
			Click("ButtonEquip");
		}
		Assert.Equal("30", Label("GridCharacterStats/010DamageGrid/020LabelDamage").text); // the complete set's perk adds 10
		// From here the test store answers purchases as paid, so the costume is owned after the
		// real-money buy.
		Store.PayForTest = true;
		Buy("ButtonShowCostumes", "Reaper", "ButtonBuyRealMoney");
		// The costume's details are opened again before it is equipped.
		Open("Reaper");
		Click("ButtonEquipCostume");

		ToLevel();
		HeroControl hero = HeroControl.Instance;
		Assert.Equal(60f, hero.TotalDamage); // the level's 30 and the items' 30
		// Armor 55 is the value the damage formula below divides by (100 + 55).
		Assert.Equal(55f, hero.Armor);
		Assert.True(LevelControlInGame.Instance.HeroCanAuraBurn);
		// The costume's body, weapon and shield models are shown and the default hero body is not.
		Assert.True(Shown("ReaperBody") && Shown("ReaperWeapon") && Shown("ReaperShield") && !Shown("Hero/Body"));
		hero.TakeDamage(null, 12f, DamageType.normal, null, Vector3.zero);
		Assert.Equal(100f - 10f * 100f / 155f, hero.CurrentHealth, 3); // 2 taken off the hit, then the armor
		Assert.Equal(5f, ((SphereCollider)hero.GetComponentInChildren<AuraBurn>().collider).radius); // the perk's burning aura
		Clean();
	}
}

public class BlessingAndMoneyTests : InStartMenu
{
	[Fact]
	public void WithNoBlessingsTheBuyMenuShowsAndDiamondsBuyThemThenUseSpendsOne()
	{
		Menu();
		Click("ButtonBoostPower");
		Assert.True(Shown("BuyPowerBoostsGroup"));
		Click("ButtonBuyPowerBoostsWithDiamonds");
		// The start's 20 diamonds are cut by the economy's rate, and the blessings given come from
		// the same settings.
		Assert.Equal(20 - Items.EconomySettings.DiamondsForPowerBoostsRate, Items.Diamonds);
		Assert.Equal(Items.EconomySettings.PowerBoostsGivenFromDiamonds, Items.PowerBoosts);
		Click("ButtonBoostPower"); // with blessings (and tutorials on): the info group
		Click("ButtonBlessingInfoGroupUseBlessing");
		// Using a blessing spends one and closes the info group.
		Assert.Equal(Items.EconomySettings.PowerBoostsGivenFromDiamonds - 1, Items.PowerBoosts);
		Assert.False(Shown("BlessingInfoGroup"));
		Clean();
	}

	[Fact]
	public void WithoutEnoughDiamondsBuyingBlessingsIsGreyedOut()
	{
		Menu(diamonds: 9);
		Click("ButtonBoostPower");
		GameObject button = GameObject.Find("ButtonBuyPowerBoostsWithDiamonds");
		// With 9 diamonds the button's collider is off, so taps do nothing, and its grey-out
		// sprite is shown.
		Assert.False(button.GetComponent<BoxCollider>().enabled);
		Assert.True(button.transform.Find("SpriteGreyOut").gameObject.activeSelf);
	}

	[Fact]
	public void TheStoreAnswersUnpaidNothingIsCreditedAndThePurchasingErrorShows()
	{
		// No prices are set and PayForTest stays off, so every store purchase comes back unpaid.
		Menu();
		Click("ButtonPurchaseDiamondsStartMenu");
		Assert.Equal("50 diamonds", Label("ButtonPurchaseDiamondsOK50/LabelPrice").text); // no price from the store
		// The exchange labels show 10000 coins to a diamond, both ways. The example labels are
		// hidden.
		Assert.Equal(new[] { "10000 Coins = 1 Diamonds", "1 Diamonds = 10000 Coins" }, new[] { Text("LabelExchangeCoinsToDiamond"), Text("LabelExchangeDiamondToCoins") });
		Assert.False(Shown("LabelCoinsTextExample") || Shown("LabelDiamondsTextExample"));
		Click("ButtonPurchaseDiamondsOK50");
		// The unpaid purchase leaves 20 diamonds and shows the purchasing error.
		Assert.Equal(20, Items.Diamonds);
		Assert.Equal("Purchasing Error", Label("LabelGeneric").text);
		Click("ButtonShop");
		Buy("ButtonShowCostumes", "Reaper", "ButtonBuyRealMoney");
		Assert.Equal(0, Find("ReaperCostume", ItemSlot.Costume).NumPossessed);
		Click("ButtonBoostPower");
		// The blessings purchase button has its collider off here.
		Assert.False(GameObject.Find("ButtonPurchasePowerBoosts").GetComponent<BoxCollider>().enabled);
		// Only the two taps that reached the store are recorded, in order; the disabled blessings
		// button adds nothing.
		Assert.Equal(new[] { "purchase diamonds50", "purchase ReaperCostume" }, Store.Requests);
	}

	[Fact]
	public void PaidPurchasesCreditTheDiamondsTheCostumeAndTheBlessings()
	{
		// Prices are set before the menu loads, so the price labels read them.
		Store.SetPriceForTest("diamonds50", "$0.99");
		Store.SetPriceForTest("ReaperCostume", "$2.99");
		Store.SetPriceForTest("blessings", "$1.99");
		Store.PayForTest = true;
		Menu();
		Click("ButtonPurchaseDiamondsStartMenu");
		Assert.Equal("$0.99", Label("ButtonPurchaseDiamondsOK50/LabelPrice").text);
		Click("ButtonPurchaseDiamondsOK50");
		// 20 starting diamonds plus 50 purchased.
		Assert.Equal(70, Items.Diamonds);
		Click("ButtonShop");
		Click("ButtonShowCostumes");
		Open("Reaper");
		Assert.Equal("Buy $2.99", Label("LabelBuyRealMoney").text);
		Click("ButtonBuyRealMoney");
		Assert.Equal(1, Find("ReaperCostume", ItemSlot.Costume).NumPossessed);
		Click("ButtonBoostPower");
		Assert.Equal("$1.99", Label("ButtonPurchasePowerBoosts/LabelPrice").text);
		Click("ButtonPurchasePowerBoosts");
		Assert.Equal(Items.EconomySettings.PowerBoostsFromPurchase, Items.PowerBoosts);
		Clean();
	}
}

public class MenuOptionsTests : InStartMenu
{
	[Fact]
	public void ResetAsksToConfirmCancelKeepsAllAndOKStartsAFreshGame()
	{
		Menu();
		Click("ButtonShop");
		Buy("ButtonShowWeapons", "Sword");
		Click("ButtonOptions");
		Click("ButtonResetData");
		Assert.True(Shown("ResetDataConfirmGroup"));
		Click("ButtonResetDataCancel");
		Assert.False(Shown("ResetDataConfirmGroup"));
		// Cancel keeps the purchase: coins stay at 400.
		Assert.Equal(400, Items.Coins);

		Click("ButtonResetData");
		Click("ButtonResetDataOK");
		// OK reloads the start menu with the starting 500 coins and no sword. The saved Coins key
		// is deleted outright.
		Assert.Equal(Scenes.StartMenu, Application.loadedLevelName);
		Assert.Equal(500, Items.Coins);
		Assert.Equal(0, Find("Sword", ItemSlot.Weapon).NumPossessed);
		Assert.False(PlayerPrefs.HasKey("Coins"));
		Clean();
	}

	[Fact]
	public void TheLetsBuyLetsEquipAndBlessingsTutorialsStepThroughToTheirEnd()
	{
		// Fresh PlayerPrefs leave every tutorial pending, so the menu opens with the first
		// tutorial's prompt.
		Menu();
		Click("ButtonTutorialLetsOK");
		Assert.True(Shown("ShopGroup") && Shown("TutorialLetsBuyTapItemGroup"));
		Click("ButtonTutorialLetsBuyOK");
		Open("Sword");
		Click("ButtonBuy");
		Click("ButtonTutorialLetsBuyFinishOK");
		Assert.True(Shown("TutorialLetsEquipGroup"));
		Click("ButtonTutorialLetsOK");
		Click("ButtonTutorialLetsEquipOK");
		Assert.Equal("Sword", Label("LabelName").text);
		Assert.False(Shown("TutorialLetsEquipFinishGroup")); // "Equipped!" waits for the equip
		Click("ButtonEquip");
		Click("ButtonBoostPower");
		Click("ButtonBuyPowerBoostsWithDiamonds");
		Click("ButtonTutorialLetsEquipFinishOK");
		Assert.True(Shown("TutorialLetsUseBlessingsGroup"));
		Click("ButtonTutorialLetsOK");
		Click("ButtonBoostPower");
		Click("ButtonBlessingInfoGroupCancel");
		Assert.False(Shown("TutorialLetsUseBlessingsFinishGroup")); // "Blessed!" waits for a blessing used
		Click("ButtonBoostPower");
		Click("ButtonBlessingInfoGroupUseBlessing");
		Click("ButtonTutorialLetsUseBlessingsFinishOK");
		Assert.False(Shown("TutorialLetsUseBlessingsFinishGroup"));
		foreach (string done in new[] { "TutorialLetsBuyDone", "TutorialLetsEquipDone", "TutorialLetsUseBlessingsDone" })
			Assert.Equal(1, PlayerPrefs.GetInt(done));
		Clean();
	}
}

public class LootScreenTests : InStartMenu
{
	// Into the level (with its loot screens), where a creep's drops are taken: two swords and an axe.
	static void LevelWithLoot()
	{
		Menu();
		ToLevel();
		// The drops come from the first NPC found in the level.
		NPCGeneric creep = Object.FindObjectOfType<NPCGeneric>();
		foreach (string name in new[] { "Sword", "Axe", "Sword" })
			Items.HandleBonusSpecificItemDrop(Find(name, ItemSlot.Weapon), creep, false);
		foreach (PickupableGeneric pickup in Object.FindObjectsOfType<PickupableGeneric>())
			ItemMoneyPickupController.Instance.PickupItem(pickup.gameObject); // as the pickup does when the hero touches it
	}

	static void AssertIconsAndDetails(string grid)
	{
		// The two swords share one icon with the count 2, and the axe has its own icon, so the
		// grid holds two children.
		Assert.Equal(2, GameObject.Find(grid).transform.childCount);
		Assert.Equal("2", Label(grid + "/10LevelItemParent/LevelItemNumberLabel").text);
		Click(grid + "/20LevelItemParent/LevelItemButtonGO");
		Assert.Equal("Axe", Label("LabelName").text);
		// Loot details are read-only: no buy, sell, equip or buy-back buttons.
		Assert.False(Shown("ButtonBuy") || Shown("ButtonSell") || Shown("ButtonEquip") || Shown("ButtonBuyBack"));
		Click("ButtonRight");
		Assert.Equal("Sword", Label("LabelName").text);
	}

	[Fact]
	public void TheLevelCompleteScreenShowsTheLootAndRiskingItGoesOnToTheNextLevel()
	{
		LevelWithLoot();
		// A new GameObject sits at the world origin with a trigger box.
		var end = new GameObject("EndLevelTrigger", typeof(BoxCollider));
		((BoxCollider)end.collider).isTrigger = true;
		// The end trigger is set not to wait for the enemies, so the level completes once it is
		// touched.
		Scenes.Set(end.AddComponent<EndLevelTrigger>(), "_killEnemiesBeforeLevelComplete", false);
		Engine.Run(1.5f);
		AssertIconsAndDetails("LevelCompleteGroup/GridLevelCompleteItems");

		// Tapped by message, as at the start menu, so the splash is checked before the frame that
		// loads.
		GameObject.Find("ButtonRiskLoot").SendMessage("OnClick");
		Assert.True(Shown("LoadingSplash"));
		Engine.Step();
		Assert.Equal(Scenes.Loader, Application.loadedLevelName);
		Engine.Run(0.1f);
		Assert.Equal(Scenes.InGame, Application.loadedLevelName);
		Clean();
	}

	[Fact]
	public void TheDeathAndRespiteScreensShowTheLootAndAnUnpaidDiamondPurchaseShowsTheError()
	{
		LevelWithLoot();
		for (int life = 0; life < 2; life++)
		{
			// The damage ignores armor and kills outright each time. The loop dies twice, each
			// followed by 4.5 s of play, before the death screen is checked.
			HeroControl.Instance.TakeDamage(null, 1000f, DamageType.ignoreArmorNormal, null, Vector3.zero);
			Engine.Run(4.5f);
		}
		AssertIconsAndDetails("DeathGroup/GridDeathItems");

		OnDeathGUIController.Instance.ShowNotEnoughMoneyAlert(); // as the resurrection does without the diamonds
		Click("ButtonPurchaseMoney");
		Click("ButtonPurchaseDiamondsOK");
		// The unpaid purchase leaves the 20 diamonds.
		Assert.Equal(20, Items.Diamonds);
		Click("ButtonPurchasingErrorOK");
		Assert.False(Shown("LabelPurchasingError"));

		// Transform.Find also reaches inactive children. The endless-mode screen is switched on
		// and given a frame before its grid is checked.
		GameObject.Find("PFA_FightSceneGUI").transform.Find("EndlessModeLevelCompleteGUI").gameObject.SetActive(true);
		Engine.Step();
		AssertIconsAndDetails("EndlessModeLevelCompleteGUI/GridLevelItems");
		Clean();
	}
}
