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
