// The in-game loot screens (added to the in-game scene where they are wanted): the level-complete screen
// with its risk-loot button, the death screen with its diamond store and purchasing-error popups, the
// endless mode's respite screen, and the in-game GUI whose detailed item display shows a tapped item.
using UnityEngine;

public static partial class Scenes
{
	public static void BuildLootScreens()
	{
		var level = Object.FindObjectOfType<LevelControlInGame>();
		Add<IconController>(new GameObject("IconController"));
		var root = new GameObject("UI Root InGame");
		var gui = Add<GUIActivateDeactivateInGame>(root);
		Set(gui, "_genericAlertGroupPrefab", AlertPrefab());
		Set(gui, "_popupParent", root.transform);
		Set(gui, "_detailedItemDisplayGroupParent", Child(root, "DetailedItemDisplayParent").transform);
		Set(gui, "_detailedItemDisplayGroupPrefab", DetailedItemDisplayPrefab());

		var complete = Add<LevelCompleteGUIController>(Child(root, "LevelCompleteGUI"));
		var completeGroup = Child(complete.gameObject, "LevelCompleteGroup");
		Set(complete, "_levelCompleteGroup", completeGroup);
		Set(complete, "_gridItemIcons", Add<UIGrid>(Child(completeGroup, "GridLevelItems")));
		Set(Add<ButtonRiskLoot>(LabelledChild(completeGroup, "ButtonRiskLoot", "Risk the loot")), "_levelCompleteGUIController", complete);
		Set(complete, "_loadingSplash", Group(root, "LoadingSplash", "Loading..."));
		Set(level, "_levelCompleteGUIGroup", completeGroup);

		var death = Add<OnDeathGUIController>(Child(root, "OnDeathGUI"));
		var deathGroup = Child(death.gameObject, "DeathGroup");
		Set(death, "_deathGroup", deathGroup);
		Set(death, "_gridItemIcons", Add<UIGrid>(Child(deathGroup, "GridLevelItems")));
		Set(death, "_popupParent", root.transform);
		var alert = AlertPrefab();
		Set(Add<ButtonPurchaseMoney>(LabelledChild(alert.transform.Find("NotEnoughMoneyGroup").gameObject, "ButtonPurchaseMoney", "Get diamonds")), "_onDeathGUIController", death);
		Set(death, "_notEnoughMoneyAlertPrefab", alert);
		var store = PurchaseDiamonds(Engine.Prefab(new GameObject("PurchaseDiamondsGUIPrefab")));
		store.gameObject.SetActive(true);
		Set(death, "_purchaseDiamondsGUIPrefab", store.gameObject);
		var error = Engine.Prefab(new GameObject("PurchasingError"));
		Label(error, "LabelPurchasingError", "Purchasing Error");
		Add<ButtonPurchasingErrorOK>(LabelledChild(error, "ButtonPurchasingErrorOK", "OK"));
		Set(death, "_purchasingErrorPrefab", error);
		Set(level, "_onDeathGUIGroup", deathGroup);

		var endless = Add<EndlessModeLevelCompleteGUI>(Child(root, "EndlessModeLevelCompleteGUI"));
		Set(endless, "_gridItemIcons", Add<UIGrid>(Child(endless.gameObject, "GridLevelItems")));
		endless.gameObject.SetActive(false);
	}
}
