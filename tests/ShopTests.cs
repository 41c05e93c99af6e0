using System.Linq;
using UnityEngine;
using Xunit;

// The start menu scene (Scenes.BuildStartMenu), tapped as a player taps it.
public abstract class InStartMenu : Play
{
	protected InStartMenu() { Store.ResetForTest(); }

	// The menu, on a saved game holding these coins and diamonds (else the starting ones).
	protected static void Menu(int coins = -1, int diamonds = -1)
	{
		if (coins >= 0) PlayerPrefs.SetInt("Coins", coins);
		if (diamonds >= 0) PlayerPrefs.SetInt("Diamonds", diamonds);
		Engine.LoadLevel(Scenes.StartMenu);
		Engine.Step();
	}

	protected static ItemHandler Items { get { return ItemHandler.Instance; } }
	protected static Item Find(string name, ItemSlot slot) { return Items.FindItemByName(name, slot); }

	protected static void Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active " + name);
		go.SendMessage("OnClick");
		Engine.Step();
	}
	// nothing went wrong in the game's code (nor warned)
	protected static void Clean()
	{
		Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception") || l.StartsWith("Error") || l.StartsWith("Warning"));
	}
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	protected static UILabel Label(string name) { return GameObject.Find(name).GetComponent<UILabel>(); }
	protected static string[] ItemButtons()
	{
		return GameObject.Find("GridPossibleItems").GetComponentsInChildren<ButtonPossibleItem>().Select(b => b.Item.Name).ToArray();
	}
	protected static UISprite Mark(string item)
	{
		ButtonPossibleItem button = GameObject.Find("GridPossibleItems").GetComponentsInChildren<ButtonPossibleItem>().Single(b => b.Item.Name == item);
		return button.transform.Find("NewEquippedIcon").GetComponent<UISprite>();
	}
	protected static void Open(string item)
	{
		ButtonPossibleItem button = GameObject.Find("GridPossibleItems").GetComponentsInChildren<ButtonPossibleItem>().Single(b => b.Item.Name == item);
		Tap(button.name);
	}
}

public class StartMenuTests : Play
{
	[Fact]
	public void TheGameRunsFromTheObbSceneThroughTheIntroToTheMenuAndStartReachesTheLevel()
	{
		Application.dataPath = "/sdcard/Android/obb/com.game/main.obb";
		Scenes.Start();
		Engine.Run(0.5f);
		Assert.Equal(Scenes.StartMenu, Application.loadedLevelName);

		// the level's intro cut scene, as a level's settings hold it
		Engine.SceneBuilder = name =>
		{
			Scenes.Build(name);
			if (name == Scenes.InGame) Scenes.Get<CutSceneInfo[]>(Object.FindObjectOfType<GlobalSettings>(), "_cutSceneInfoArr")[(int)CutScene.Intro] = new CutSceneInfo { FadeInTimeBegin = 1f };
		};
		GameObject.Find("ButtonStartCont").SendMessage("OnClick");
		Assert.NotNull(GameObject.Find("LoadingSplashGroup"));
		Engine.Step();
		Assert.Equal(Scenes.Loader, Application.loadedLevelName);
		while (Application.loadedLevelName != Scenes.InGame && Time.frameCount < 100) Engine.Step();
		Assert.Equal(Scenes.InGame, Application.loadedLevelName);
		Assert.True(LevelControlInGame.Instance.InCutSceneMode);
		Assert.NotNull(HeroControl.Instance);
		Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}
}

public class ShopTests : InStartMenu
{
	[Fact]
	public void TheShopShowsEachSlotsItemsAndATappedItemsDetails()
	{
		Menu();
		Tap("ButtonShop");
		Assert.Equal(new[] { "Sword", "Axe", "Hook Chain", "Reaper Scythe" }, ItemButtons());
		Tap("ButtonShowAccessories");
		Assert.Equal(new[] { "Swift Ring", "Reaper Amulet", "Sealed Charm" }, ItemButtons());
		Assert.Equal("IconSwiftRing", GameObject.Find("ItemIcon SwiftRing").GetComponent<UISprite>().spriteName);
		Assert.Equal(IconController.Instance.ItemSeenColor, Mark("Sealed Charm").color);

		Open("Reaper Amulet");
		Assert.Equal("Reaper Amulet", Label("LabelName").text);
		Assert.Equal(IconController.Instance.QualityEpicColor, Label("LabelName").color);
		UILabel compared = Label("030LabelExtraPowerGainMultCompared");
		Assert.Equal("+20%", compared.text);
		Assert.Equal(Color.green, compared.color);
		Assert.Equal("Coins 1500 Diamonds 5", Label("LabelItemCost").text);
		Assert.True(Shown("ButtonBuy"));
		Assert.False(Shown("ButtonEquip") || Shown("ButtonSell") || Shown("ButtonBuyRealMoney"));

		Tap("ButtonRight");
		Assert.Equal("Swift Ring", Label("LabelName").text);
		Tap("ButtonLeft");
		Assert.Equal("Reaper Amulet", Label("LabelName").text);
		Tap("ButtonSetItemWeapon");
		Assert.Equal("Reaper Scythe", Label("LabelName").text);
		Assert.Equal("incomplete", Label("LabelSetHeading").text);

		GameObject.Find("010DamageGrid").GetComponentInChildren<ButtonStatIcon>().SendMessage("OnClick");
		Assert.Equal("Damage: added to the damage of your attacks", Label("StatPopup").text);
		Clean();
	}
}

public class BuyTests : InStartMenu
{
	[Fact]
	public void BuyingTakesThePriceOwnsTheItemMarksItNewAndEquipReplacesBuy()
	{
		Menu();
		Tap("ButtonShop");
		Open("Sword");
		Tap("ButtonBuy");
		Assert.Equal(400, Items.Coins);
		Item sword = Find("Sword", ItemSlot.Weapon);
		Assert.Equal(1, sword.NumPossessed);
		Assert.Equal(ItemNewness.New, sword.NewNess);
		Assert.Equal(IconController.Instance.ItemNewColor, Mark("Sword").color);
		Assert.True(Shown("ButtonEquip"));
		Assert.False(Shown("ButtonBuy"));

		Open("Reaper Scythe");
		Tap("ButtonBuy");
		Assert.Equal("Not enough money!", Label("LabelNotEnoughMoney").text);
		Assert.Equal(400, Items.Coins);
		Assert.Equal(20, Items.Diamonds);
		Assert.Equal(0, Find("ReaperScythe", ItemSlot.Weapon).NumPossessed);
		Clean();
	}

	[Fact]
	public void InCoinsOnlyModeTheDiamondsArePaidInCoins()
	{
		Menu(coins: 20500, diamonds: 0);
		Scenes.Set(Items, "_coinsOnlyMode", true);
		Tap("ButtonShop");
		Open("Hook Chain");
		Assert.Equal("Coins 20400", Label("LabelItemCost").text);
		Tap("ButtonBuy");
		Assert.Equal(100, Items.Coins);
		Assert.Equal(1, Find("HookChain", ItemSlot.Weapon).NumPossessed);
	}

	[Fact]
	public void SellingGivesTheSellingGoldAndTheItemCanBeBoughtBackForIt()
	{
		Menu();
		Tap("ButtonShop");
		Open("Axe");
		Tap("ButtonBuy");
		Assert.Equal(200, Items.Coins);
		Item axe = Find("Axe", ItemSlot.Weapon);
		// the shop's display keeps its sell button hidden ("don't allow for any selling..Yet?"): the button is tapped as it is
		Object.FindObjectOfType<DetailedItemDisplay>().GetComponentsInChildren<ButtonSell>(true)[0].SendMessage("OnClick");
		Assert.Equal(230, Items.Coins); // a tenth of its 300
		Assert.Equal(0, axe.NumPossessed);
		Assert.Equal(ItemNewness.JustSold, axe.NewNess);
		Tap("ButtonShowWeapons");
		Assert.Equal(IconController.Instance.ItemJustSoldColor, Mark("Axe").color);

		Open("Axe");
		Assert.False(Shown("ButtonBuy"));
		Assert.Equal("BuyBackCoins 30", Label("LabelBuyBack").text);
		Tap("ButtonBuyBack");
		Assert.Equal(200, Items.Coins);
		Assert.Equal(1, axe.NumPossessed);
		Assert.DoesNotContain(axe, GUIItemsHandler.Instance.ItemsJustSoldList);
		Clean();
	}
}

public class EquipTests : InStartMenu
{
	static void Buy(string category, string item, string buy = "ButtonBuy")
	{
		Tap(category);
		Open(item);
		Tap(buy);
	}

	[Fact]
	public void EquippingChangesTheSlotAndTheStatsAndTheLevelAppliesTheItemsToTheHero()
	{
		Menu(coins: 5000, diamonds: 50);
		Tap("ButtonShop");
		Buy("ButtonShowWeapons", "Hook Chain");
		Tap("ButtonEquip");
		Item hook = Find("HookChain", ItemSlot.Weapon);
		Assert.Equal(hook, Items.EquippedWeapon);
		Assert.True(Shown("ButtonUnEquip") && !Shown("ButtonEquip"));
		Assert.Equal("20%", Label("GridCharacterStats/080HookCDReductionMultGrid/020LabelHookCDReductionMult").text);
		Tap("ButtonUnEquip");
		Assert.Null(Items.EquippedWeapon);
		Assert.True(Shown("ButtonEquip") && !Shown("ButtonUnEquip"));
		Tap("ButtonEquip");
		Tap("ButtonShowWeapons");
		Assert.Equal(IconController.Instance.ItemEquippedColor, Mark("Hook Chain").color);

		Buy("ButtonShowArmor", "Leather Armor");
		Tap("ButtonEquip");
		Assert.Equal("10", Label("GridCharacterStats/020ArmorGrid/020LabelArmor").text);
		Buy("ButtonShowAccessories", "Swift Ring");
		Tap("ButtonEquip");
		Store.PayForTest = true;
		Buy("ButtonShowCostumes", "Reaper", "ButtonBuyRealMoney");
		Open("Reaper");
		Tap("ButtonEquipCostume");

		Tap("ButtonStartCont");
		while (Application.loadedLevelName != Scenes.InGame && Time.frameCount < 100) Engine.Step();
		Engine.Step();
		HeroControl hero = HeroControl.Instance;
		Assert.Equal(10f, hero.Armor);
		Assert.Equal(1.1f, hero.SpeedMult, 3);
		Assert.Equal("HookChainWeapon(Clone)", hero.WeaponGO.name);
		Assert.True(LevelControlInGame.Instance.HeroCanHook && TouchInterpreter.Instance.HeroCanHook);
		Assert.True(Shown("ReaperBody") && Shown("ReaperShield"));
		Assert.False(Shown("Hero/Body") || Shown("ReaperWeapon"));
		hero.TakeDamage(null, 12f, DamageType.normal, null, Vector3.zero);
		Assert.Equal(90f, hero.CurrentHealth, 3); // 1 taken off the hit, then armor 10 against 100
		Clean();
	}
}

public class BlessingTests : InStartMenu
{
	[Fact]
	public void WithNoBlessingsTheBuyMenuShowsAndDiamondsBuyThemThenUseSpendsOne()
	{
		Menu();
		Tap("ButtonBoostPower");
		Assert.True(Shown("BuyPowerBoostsGroup"));
		Assert.True(GameObject.Find("ButtonBuyPowerBoostsWithDiamonds").GetComponent<BoxCollider>().enabled);
		Tap("ButtonBuyPowerBoostsWithDiamonds");
		Assert.Equal(20 - Items.EconomySettings.DiamondsForPowerBoostsRate, Items.Diamonds);
		Assert.Equal(Items.EconomySettings.PowerBoostsGivenFromDiamonds, Items.PowerBoosts);
		Assert.False(Shown("BuyPowerBoostsGroup"));

		Tap("ButtonBoostPower");
		Assert.True(Shown("BlessingInfoGroup"));
		Tap("ButtonBlessingInfoGroupUseBlessing");
		Assert.Equal(14, Items.PowerBoosts);
		Assert.False(Shown("BlessingInfoGroup"));
		Clean();
	}

	[Fact]
	public void WithoutEnoughDiamondsBuyingBlessingsIsGreyedOut()
	{
		Menu(diamonds: 9);
		Tap("ButtonBoostPower");
		GameObject button = GameObject.Find("ButtonBuyPowerBoostsWithDiamonds");
		Assert.False(button.GetComponent<BoxCollider>().enabled);
		Assert.True(button.transform.Find("SpriteGreyOut").gameObject.activeSelf);
	}
}

public class RealMoneyTests : InStartMenu
{
	[Fact]
	public void TheStoreAnswersUnpaidNothingIsCreditedAndThePurchasingErrorShows()
	{
		Menu();
		Tap("ButtonPurchaseDiamondsStartMenu");
		Assert.Equal("50 diamonds", Label("ButtonPurchaseDiamondsOK50/LabelPrice").text);
		Tap("ButtonPurchaseDiamondsOK50");
		Assert.Equal(20, Items.Diamonds);
		Assert.False(Shown("PurchaseDiamondsGUI"));
		Assert.Equal("Purchasing Error", Label("LabelGeneric").text);

		Tap("ButtonShop");
		Tap("ButtonShowCostumes");
		Open("Reaper");
		Assert.Equal("Buy", Label("LabelBuyRealMoney").text);
		Tap("ButtonBuyRealMoney");
		Assert.Equal(0, Find("ReaperCostume", ItemSlot.Costume).NumPossessed);

		Tap("ButtonBoostPower");
		Assert.False(GameObject.Find("ButtonPurchasePowerBoosts").GetComponent<BoxCollider>().enabled);
		Assert.Equal(new[] { "purchase diamonds50", "purchase ReaperCostume" }, Store.Requests);
	}

	[Fact]
	public void PaidPurchasesCreditTheDiamondsTheCostumeAndTheBlessings()
	{
		Store.SetPriceForTest("diamonds50", "$0.99");
		Store.SetPriceForTest("ReaperCostume", "$2.99");
		Store.SetPriceForTest("blessings", "$1.99");
		Store.PayForTest = true;
		Menu();
		Tap("ButtonPurchaseDiamondsStartMenu");
		Assert.Equal("$0.99", Label("ButtonPurchaseDiamondsOK50/LabelPrice").text);
		Tap("ButtonPurchaseDiamondsOK50");
		Assert.Equal(70, Items.Diamonds);

		Tap("ButtonShop");
		Tap("ButtonShowCostumes");
		Open("Reaper");
		Assert.Equal("Buy $2.99", Label("LabelBuyRealMoney").text);
		Tap("ButtonBuyRealMoney");
		Assert.Equal(1, Find("ReaperCostume", ItemSlot.Costume).NumPossessed);

		Tap("ButtonBoostPower");
		Assert.Equal("$1.99", Label("ButtonPurchasePowerBoosts/LabelPrice").text);
		Tap("ButtonPurchasePowerBoosts");
		Assert.Equal(Items.EconomySettings.PowerBoostsFromPurchase, Items.PowerBoosts);
		Clean();
	}
}

public class ResetDataTests : InStartMenu
{
	[Fact]
	public void ResetAsksToConfirmCancelKeepsAllAndOKStartsAFreshGame()
	{
		Menu();
		Tap("ButtonShop");
		Open("Sword");
		Tap("ButtonBuy");
		Tap("ButtonOptions");
		Tap("ButtonResetData");
		Assert.True(Shown("ResetDataConfirmGroup"));
		Tap("ButtonResetDataCancel");
		Assert.False(Shown("ResetDataConfirmGroup"));
		Assert.Equal(400, Items.Coins);

		Tap("ButtonResetData");
		Tap("ButtonResetDataOK");
		Assert.Equal(Scenes.StartMenu, Application.loadedLevelName);
		Assert.Equal(500, Items.Coins);
		Assert.Equal(0, Find("Sword", ItemSlot.Weapon).NumPossessed);
		Assert.False(PlayerPrefs.HasKey("Coins"));
		Clean();
	}
}

public class MenuTutorialTests : InStartMenu
{
	[Fact]
	public void TheLetsBuyLetsEquipAndBlessingsTutorialsStepThroughToTheirEnd()
	{
		Menu();
		Assert.True(Shown("TutorialLetsBuyGroup"));
		Tap("ButtonTutorialLetsOK");
		Assert.True(Shown("ShopGroup") && Shown("TutorialLetsBuyTapItemGroup"));
		Tap("ButtonTutorialLetsBuyOK");
		Assert.True(Shown("TutorialLetsBuyTapBuyGroup"));
		Open("Sword");
		Tap("ButtonBuy");
		Assert.False(Shown("DetailedItemDisplay(Clone)"));
		Tap("ButtonTutorialLetsBuyFinishOK");

		Assert.True(Shown("TutorialLetsEquipGroup"));
		Tap("ButtonTutorialLetsOK");
		Tap("ButtonTutorialLetsEquipOK");
		Assert.Equal("Sword", Label("LabelName").text);
		Tap("ButtonEquip");
		Tap("ButtonBoostPower");
		Tap("ButtonBuyPowerBoostsWithDiamonds");
		Tap("ButtonTutorialLetsEquipFinishOK");

		Assert.True(Shown("TutorialLetsUseBlessingsGroup"));
		Tap("ButtonTutorialLetsOK");
		Tap("ButtonTutorialLetsUseBlessingsFinishOK");
		Assert.False(Shown("TutorialLetsUseBlessingsFinishGroup"));
		foreach (string done in new[] { "TutorialLetsBuyDone", "TutorialLetsEquipDone", "TutorialLetsUseBlessingsDone" })
			Assert.Equal(1, PlayerPrefs.GetInt(done));
		Clean();
	}
}

public class LootScreenTests : InStartMenu
{
	// From the menu into the level (with its loot screens), where a creep's drops are taken: two swords and an axe.
	static void LevelWithLoot()
	{
		Menu();
		Engine.SceneBuilder = name => { Scenes.Build(name); if (name == Scenes.InGame) Scenes.BuildLootScreens(); };
		Tap("ButtonStartCont");
		while (Application.loadedLevelName != Scenes.InGame && Time.frameCount < 100) Engine.Step();
		Engine.Step();
		NPCGeneric creep = Object.FindObjectOfType<NPCGeneric>();
		foreach (string name in new[] { "Sword", "Axe", "Sword" })
			Items.HandleBonusSpecificItemDrop(Find(name, ItemSlot.Weapon), creep, false);
		// what a pickup does when the hero touches it
		foreach (PickupableGeneric pickup in Object.FindObjectsOfType<PickupableGeneric>())
			ItemMoneyPickupController.Instance.PickupItem(pickup.gameObject);
	}

	static void AssertIconsAndDetails(string screen)
	{
		Assert.Equal(2, GameObject.Find(screen + "/GridLevelItems").transform.childCount);
		Assert.Equal("2", Label(screen + "/GridLevelItems/10LevelItemParent/LevelItemNumberLabel").text);
		Tap(screen + "/GridLevelItems/20LevelItemParent/LevelItemButtonGO");
		Assert.Equal("Axe", Label("LabelName").text);
		Assert.False(Shown("ButtonBuy") || Shown("ButtonSell") || Shown("ButtonEquip") || Shown("ButtonBuyBack"));
		Tap("ButtonRight");
		Assert.Equal("Sword", Label("LabelName").text);
	}

	[Fact]
	public void TheLevelCompleteScreenShowsTheLootAndRiskingItGoesOnToTheNextLevel()
	{
		LevelWithLoot();
		var end = new GameObject("EndLevelTrigger", typeof(BoxCollider));
		((BoxCollider)end.collider).isTrigger = true;
		Scenes.Set(end.AddComponent<EndLevelTrigger>(), "_killEnemiesBeforeLevelComplete", false);
		Engine.Run(1.5f);
		AssertIconsAndDetails("LevelCompleteGroup");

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
		HeroControl hero = HeroControl.Instance;
		for (int life = 0; life < 2; life++)
		{
			hero.TakeDamage(null, 1000f, DamageType.ignoreArmorNormal, null, Vector3.zero);
			Engine.Run(4.5f);
		}
		AssertIconsAndDetails("DeathGroup");

		OnDeathGUIController.Instance.ShowNotEnoughMoneyAlert(); // as the resurrection does without the diamonds
		Tap("ButtonPurchaseMoney");
		Tap("ButtonPurchaseDiamondsOK50");
		Assert.Equal(20, Items.Diamonds);
		Tap("ButtonPurchasingErrorOK");
		Assert.False(Shown("LabelPurchasingError"));

		GameObject.Find("UI Root InGame").transform.Find("EndlessModeLevelCompleteGUI").gameObject.SetActive(true);
		Engine.Step();
		AssertIconsAndDetails("EndlessModeLevelCompleteGUI");
		Clean();
	}
}
