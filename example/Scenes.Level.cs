// What the in-game scene holds besides the fighters: the cameras, the GUI (HUD, pause menu with its
// options and help, death and level-complete screens, cut-scene parts, popups, banner, tutorials, the
// hovering label over the first creep) and the level's triggers (a checkpoint, a secret, a tutorial
// trigger and the end), built from the game's classes with the serialized fields the scene file would hold.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Ground points of the four triggers BuildLevel places. The checkpoint and the secret lie west
	/// of the origin, the fire wall tutorial trigger lies south and the end lies east. Trigger
	/// raises a 2 x 2 x 2 box from each point.
	/// </summary>
	public static readonly Vector3 CheckpointPosition = new Vector3(-10f, 0f, 0f), SecretPosition = new Vector3(-20f, 0f, 0f),
		TutorialTriggerPosition = new Vector3(0f, 0f, -10f), EndPosition = new Vector3(20f, 0f, 0f);

	/// <summary>
	/// Fills private settings and level fields, then builds the sounds, cameras, GUI and triggers.
	/// The level objects come last. An EffectsController and an active object named Creep with an
	/// Actor must already exist in the scene, because the code looks both up and writes into them.
	/// </summary>
	public static void BuildLevel(GlobalSettings settings, LevelControlInGame level)
	{
		// A one-entry array holding 60 replaces the serialized creep power array.
		Set(settings, "_creepPowerGivenOnDeathArr", new[] { 60f });
		// Reads the object kept in settings' _lives field, then writes 2 into that object's own
		// _livesPerDiamondUsed field.
		Set(Get<object>(settings, "_lives"), "_livesPerDiamondUsed", 2);
		var flyBy = new AnimationClip { name = "IntroFlyBy" };
		// The curve path is empty, so it drives the Transform of whichever object plays the clip.
		// Its local z moves from 0 to 30 over 3 seconds.
		flyBy.SetCurve("", typeof(Transform), "localPosition.z", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 30f)));
		var intro = new CutSceneInfo { FadeInTimeBegin = 0.5f, BlackScreenDelayBegin = 0.5f, FadeOutTimeBegin = 0.5f, ColorBegin = Color.black,
			FadeInTimeEnd = 0.5f, FadeOutTimeEnd = 0.5f, ColorEnd = Color.black, HasDialogue = true,
			DialogueArr = new[] { "Beware the jackal", "Onwards" }, AnimationClip = flyBy };
		// Writes into the settings' existing cut-scene array at the Intro slot. The array must
		// already be long enough for that index.
		Get<CutSceneInfo[]>(settings, "_cutSceneInfoArr")[(int)CutScene.Intro] = intro;

		var sounds = Add<SoundsController>(new GameObject("SoundsController"));
		foreach (string clip in new[] { "_levelMusic", "_bossLeadInMusic", "_bossFightMusic", "_ambientWind" })
		{
			// Each clip is 3 seconds of silent mono sound: 3 * 44100 = 132300 samples at 44100 Hz.
			// Its name drops the leading underscore, so "_levelMusic" becomes "levelMusic".
			Set(sounds, clip, AudioClip.Create(clip.TrimStart('_'), 3 * 44100, 1, 44100, false, false));
		}
		Add<SoundLoopWind>(new GameObject("AmbientWind"));

		// the player's purse and items (kept from an earlier scene when there is one), with a potion that
		// can drop in this level
		var items = Loot("Potion");

		// The MainCamera tag is what lets Camera.main find this camera. Camera.main is used again
		// when the camera zone is built.
		var mainCam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
		mainCam.transform.position = new Vector3(0f, 12f, -10f);
		mainCam.transform.LookAt(Vector3.zero);
		mainCam.AddComponent<CameraFollow>();
		// The level plays its cut scenes through an Animation on the main camera itself.
		Set(level, "_cutSceneAnimation", mainCam.AddComponent<Animation>());

		var root = new GameObject("UI Root");
		root.AddComponent<GUIScaleController>();
		var guiCam = Add<Camera>(Child(root, "GUICamera"));
		// The GUI camera is orthographic, so the NGUI widgets under UI Root are drawn flat.
		guiCam.orthographic = true;
		Add<IconController>(Child(root, "IconController"));
		var gui = Add<GUIActivateDeactivateInGame>(Child(root, "PFA_FightSceneGUI"));
		var popupParent = Child(gui.gameObject, "PopupParent").transform;
		Add<RunTimeGUIParent>(Child(root, "RunTimeGUIParent"));
		// Finds the EffectsController already in the scene. It is given the damage and heal popup
		// prefab and the health bar prefab built below.
		var effects = Object.FindObjectOfType<EffectsController>();
		var popup = Engine.Prefab(new GameObject("PopupDamageHeal")).AddComponent<PopupDamageHeal>();
		Set(popup, "_uiLabelNumber", Label(popup.gameObject, "PopupNumber", ""));
		Set(popup, "_uiLabelGoldPrefix", Label(popup.gameObject, "PopupGoldPrefix", "+"));
		Set(popup, "_uiItemSprite", Add<UISprite>(Child(popup.gameObject, "PopupItemSprite")));
		Set(effects, "_popupDamageHealPrefab", popup.gameObject);
		var healthBar = Engine.Prefab(new GameObject("HealthBar")).AddComponent<HealthBar>();
		Set(healthBar, "_healthBarControl", Child(healthBar.gameObject, "HealthBarControl").transform);
		Set(effects, "_healthBarPrefab", healthBar.gameObject);

		// the HUD: the pause button, the level's gold and loot, the minimised tutorial
		var hud = Child(gui.gameObject, "HUD");
		// The HUD group is shared. The level keeps it, the loot controller sits on it and the
		// pause button is added to it in BuildPauseMenu.
		Set(level, "_hudGroup", hud);
		var loot = Add<ItemsMoneyGUIController>(hud);
		Set(loot, "_labelGoldLevel", Label(hud, "LabelGoldLevel", "0"));
		Set(loot, "_gridItemIcons", Add<UIGrid>(Child(hud, "GridLevelItems")));
		// Clicking this button sends ButtonHelpMinimizedClicked to the GUI object through NGUI's
		// UIButtonMessage.
		var helpMinimized = Message(hud, "ButtonHelpMinimized", gui.gameObject, "ButtonHelpMinimizedClicked");
		Set(gui, "_buttonHelpMinimized", helpMinimized);

		// The pause menu needs the HUD so that its button can sit there. The death screen shares
		// the popup parent made above.
		BuildPauseMenu(gui, hud);
		BuildDeathScreen(gui, level, popupParent);
		BuildLevelCompleteScreen(gui, level);

		// popups, alerts, the banner and the screen colour
		Set(gui, "_detailedItemDisplayGroupParent", Child(gui.gameObject, "DetailedItemDisplayParent").transform);
		Set(gui, "_detailedItemDisplayGroupPrefab", DetailedItemDisplayPrefab());
		var endless = Add<EndlessModeLevelCompleteGUI>(Child(gui.gameObject, "EndlessModeLevelCompleteGUI"));
		Set(endless, "_gridItemIcons", Add<UIGrid>(Child(endless.gameObject, "GridLevelItems")));
		endless.gameObject.SetActive(false);
		// A null controller leaves this alert without the purchase-money button. The death screen
		// builds its own alert, wired to it.
		var alertPrefab = AlertPrefab(null);
		Set(gui, "_greyOutBox", Child(gui.gameObject, "GreyOutBox"));
		Set(gui, "_popupParent", popupParent);
		Set(gui, "_genericAlertGroupPrefab", alertPrefab);
		Set(gui, "_bannerPopup", Banner(gui.gameObject));
		var textPopups = Add<TextItemPopupController>(Child(gui.gameObject, "TextItemPopupController"));
		Set(textPopups, "_popupLabel", Label(textPopups.gameObject, "PopupTextLabel", ""));
		var screenColor = Add<ScreenColorEffectsGUIController>(Child(gui.gameObject, "ScreenColorEffects"));
		Set(screenColor, "_whiteScreenSprite", Add<UISlicedSprite>(Child(screenColor.gameObject, "WhiteScreenSprite")));
		Set(level, "_screenColorEffectsGUIController", screenColor);

		// the cut scenes' skip button and dialogue
		var skip = Child(gui.gameObject, "ButtonSkipCutScene");
		skip.AddComponent<ButtonSkipCutScene>();
		// The skip button starts hidden. The level holds it through _buttonSkipCutSceneGO.
		skip.SetActive(false);
		Set(level, "_buttonSkipCutSceneGO", skip);
		foreach (string dialogue in new[] { "_cutSceneDialogueLabel", "_cutSceneDialogueLabelCenter" })
		{
			// The field name picks the object name. "_cutSceneDialogueLabel" becomes
			// CutSceneDialogueLabel and "_cutSceneDialogueLabelCenter" becomes
			// CutSceneDialogueLabelCenter. Both labels start hidden.
			var label = Label(gui.gameObject, "CutSceneDialogueLabel" + (dialogue.EndsWith("Center") ? "Center" : ""), "");
			label.gameObject.SetActive(false);
			Set(level, dialogue, label);
		}

		// tutorials: the help popup from triggers, the animated finger and fire ball hold, the power-level splashes
		Set(gui, "_guiTutorialsHandlerPrefab", TutorialsHandlerPrefab(gui.gameObject, "TutorialFromTriggerOKClicked"));
		Set(gui, "_tutorialButtonsParent", Child(gui.gameObject, "TutorialButtonsParent").transform);
		Set(gui, "_tutorialPicsParent", Child(gui.gameObject, "TutorialPicsParent").transform);
		// There are two splashes, index 0 and 1, labelled "Power level 1" and "Power level 2".
		// Each OK button keeps its splash's index in splashNum and points back to the GUI.
		var splashes = new GameObject[2];
		for (int i = 0; i < splashes.Length; i++)
		{
			splashes[i] = Child(gui.gameObject, "PowerLevelTutorialSplash" + i);
			Label(splashes[i], "PowerLevelTutorialSplashLabel" + i, "Power level " + (i + 1));
			var ok = Add<ButtonPowerLevelAnimatedTutorialSplashOk>(Child(splashes[i], "ButtonPowerLevelSplashOk" + i));
			Set(ok, "splashNum", i);
			Set(ok, "_guiActivateDeactivateInGame", gui);
		}
		Set(gui, "_animatedPowerLevelTutorialSplashArr", splashes);
		var tutorials = Add<TutorialsController>(new GameObject("TutorialsController"));
		var tapToMove = Child(gui.gameObject, "TutorialTapToMoveAnimated");
		var finger = Add<TutorialTapToMoveAnimated>(tapToMove);
		var fingerParent = Child(tapToMove, "FingerParent");
		Set(finger, "_finger", Add<UISprite>(Child(fingerParent, "Finger")));
		Set(finger, "_fingerParent", fingerParent.transform);
		Set(finger, "_guiParent", tapToMove.transform);
		Set(finger, "_animatedWorldSpaceReferenceGOName", "Hero");
		tapToMove.SetActive(false);
		// the fire ball hold tutorial's group stays until the held fire ball knocks its target back
		var fireBallHold = Group(gui.gameObject, "TutorialFireBallHoldAnimated", "Hold to charge a fire ball");
		// AnimatedTutorial is a private nested type, so it is reached by reflection.
		// Array.CreateInstance makes an array of exactly that element type, which the private
		// array field can then accept.
		var animatedType = typeof(TutorialsController).GetNestedType("AnimatedTutorial", BindingFlags.NonPublic);
		var animatedArr = System.Array.CreateInstance(animatedType, 2);
		// Each tuple gives a slot in the array, a popup kind, the group to show and a duration.
		// Tap-to-move lasts 3 seconds. Fire ball hold has 0.
		foreach (var (i, tutorialPopup, group, duration) in new[] { (0, TutorialPopup.TapToMove, tapToMove, 3f), (1, TutorialPopup.FireBallHold, fireBallHold, 0f) })
		{
			// Passing true lets Activator use a non-public parameterless constructor.
			var animated = System.Activator.CreateInstance(animatedType, true);
			Set(animated, "_tutorialPopup", tutorialPopup);
			Set(animated, "_animatedGUIGroup", group);
			Set(animated, "_duration", duration);
			animatedArr.SetValue(animated, i);
		}
		Set(tutorials, "_animatedTutorialArr", animatedArr);
		// the hovering label over the first creep (hung from a point above its head), with a hint to tap it
		var firstCreep = GameObject.Find("Creep");
		var labelPoint = Child(firstCreep, "HoveringLabelPoint");
		// Puts the label's anchor 2.5 units above the creep's origin, over its head.
		labelPoint.transform.localPosition = Vector3.up * 2.5f;
		var hoveringLabel = Add<HoveringLabel>(Child(labelPoint, "HoveringLabel"));
		Set(hoveringLabel, "_actor", firstCreep.GetComponent<Actor>());
		Set(hoveringLabel, "_labelText", "Tap it to throw a fire ball");

		// the level's triggers
		Trigger<CheckPoint>("CheckPoint", CheckpointPosition);
		Trigger<TriggerSecretFound>("TriggerSecretFound", SecretPosition);
		// This trigger alone among the four gets a field set: its popup is the fire wall tutorial.
		Set(Trigger<TutorialTrigger>("TutorialTriggerFireWall", TutorialTriggerPosition), "_tutorialPopup", TutorialPopup.FireWall);
		Trigger<EndLevelTrigger>("EndLevelTrigger", EndPosition);
		// Runs after the GUI and the triggers. The camera zone it builds reads Camera.main,
		// created above.
		BuildLevelObjects();
	}

	/// <summary>
	/// The pause menu controller and its HUD button reference each other. The pause, options and
	/// post-screenshot panels and the grey-out box all start hidden. Each panel's buttons point
	/// back to the controller.
	/// </summary>
	static void BuildPauseMenu(GUIActivateDeactivateInGame gui, GameObject hud)
	{
		var pause = Add<PauseMenuController>(Child(gui.gameObject, "PauseMenu"));
		var button = Add<ButtonPause>(Child(hud, "ButtonPause"));
		Set(button, "_pauseMenuController", pause);
		Set(pause, "_pauseButtonGO", button.gameObject);
		var panel = Child(pause.gameObject, "PausePanel");
		Set(Add<ButtonReturnToGame>(Child(panel, "ButtonReturnToGame")), "_pauseMenuController", pause);
		Set(Add<ButtonRestartLevelFromPause>(Child(panel, "ButtonRestartLevelFromPause")), "_pauseMenuController", pause);
		Set(Add<ButtonTakeScreenShot>(Child(panel, "ButtonTakeScreenShot")), "_pauseMenuController", pause);
		// These two buttons send OptionsClicked and HelpClicked to the pause menu object when
		// clicked.
		Message(panel, "ButtonOptions", pause.gameObject, "OptionsClicked");
		Message(panel, "ButtonHelp", pause.gameObject, "HelpClicked");
		panel.SetActive(false);
		Set(pause, "_pausePanel", panel);
		var options = Child(pause.gameObject, "OptionsPanel");
		Set(Add<ButtonOptionsInGameOK>(Child(options, "ButtonOptionsInGameOK")), "_pauseMenuController", pause);
		var tutorialsOnOff = Add<ButtonTutorialsOnOff>(Child(options, "ButtonTutorialsOnOff"));
		var onOff = Label(tutorialsOnOff.gameObject, "LabelTutorialsOnOff", "On");
		Set(tutorialsOnOff, "_onOffLabel", onOff);
		Set(tutorialsOnOff, "_uiLocalize", onOff.gameObject.AddComponent<UILocalize>());
		var slider = Child(options, "SliderMusic");
		// SliderMusic and the UISlider share one object. SliderMusic reads the volume through the
		// slider on its own object.
		Set(Add<SliderMusic>(slider), "_uiSliderVolume", Add<UISlider>(slider));
		OptionsSlider<SliderEffects>(options, "SliderEffects");
		options.SetActive(false);
		Set(pause, "_optionsPanel", options);
		var post = Child(pause.gameObject, "PostScreenShotPanel");
		Set(Add<ButtonPostScreenshotFaceBook>(Child(post, "ButtonPostScreenshotFaceBook")), "_pauseMenuController", pause);
		Set(Add<ButtonPostScreenshotTwitter>(Child(post, "ButtonPostScreenshotTwitter")), "_pauseMenuController", pause);
		Set(Add<ButtonPostScreenShotOK>(Child(post, "ButtonPostScreenShotOK")), "_pauseMenuController", pause);
		post.SetActive(false);
		Set(pause, "_postScreenShotPanel", post);
		var greyOut = Child(pause.gameObject, "PauseGreyOutBox");
		greyOut.SetActive(false);
		Set(pause, "_greyOutBox", greyOut);
		// Passing "HelpOKClicked" makes the help screen's OK button the pause-menu one, wired back
		// to this controller.
		Set(pause, "_guiTutorialsHandlerPrefab", TutorialsHandlerPrefab(pause.gameObject, "HelpOKClicked"));
		Set(pause, "_tutorialButtonsParent", Child(pause.gameObject, "HelpButtonsParent").transform);
		Set(pause, "_tutorialPicsParent", Child(pause.gameObject, "HelpPicsParent").transform);
	}

	/// <summary>
	/// Everything on the death screen hangs under DeathGroup, which is hidden once fully built. The
	/// screen's buttons, its alerts and the purchasing-error and diamond-store prefabs all point
	/// back to the one OnDeathGUIController.
	/// </summary>
	static void BuildDeathScreen(GUIActivateDeactivateInGame gui, LevelControlInGame level, Transform popupParent)
	{
		var death = Add<OnDeathGUIController>(Child(gui.gameObject, "OnDeathGUI"));
		Set(level, "_onDeathGUIController", death);
		var group = Child(death.gameObject, "DeathGroup");
		Label(group, "LabelYouDied", "You died");
		Set(death, "_gridItemIcons", Add<UIGrid>(Child(group, "GridDeathItems")));
		Set(Add<ButtonUseDiamonds>(Child(group, "ButtonUseDiamonds")), "_onDeathGUIController", death);
		Add<ButtonRestartLevel>(Child(group, "ButtonRestartLevel"));
		var confirm = Child(group, "ResurrectConfirmGroup");
		var ok = Add<ButtonResurrectConfirmOK>(Child(confirm, "ButtonResurrectConfirmOK"));
		Set(ok, "_onDeathGUIController", death);
		Set(Add<ButtonResurrectConfirmCancel>(Child(confirm, "ButtonResurrectConfirmCancel")), "_onDeathGUIController", death);
		var letsResurrect = Child(group, "TutorialLetsResurrectGroup");
		Set(Add<ButtonTutorialLetsResurrectOK>(Child(letsResurrect, "ButtonTutorialLetsResurrectOK")), "_onDeathGUIController", death);
		Set(death, "_deathGroup", group);
		Set(death, "_resurrectConfirmGroup", confirm);
		Set(death, "_buttonResurrectConfirmOK", ok);
		Set(death, "_tutorialLetsResurrectGroup", letsResurrect);
		// Passing the controller gives this alert's not-enough-money group a purchase button wired
		// to the death screen.
		Set(death, "_notEnoughMoneyAlertPrefab", AlertPrefab(death));
		Set(death, "_popupParent", popupParent);
		var error = Engine.Prefab(new GameObject("PurchasingError"));
		Set(Add<ButtonPurchasingErrorOK>(Child(error, "ButtonPurchasingErrorOK")), "_onDeathGUIController", death);
		Set(death, "_purchasingErrorPrefab", error);
		var purchase = Engine.Prefab(new GameObject("PurchaseDiamondsGUI"));
		Add<PurchaseDiamondsGUI>(purchase);
		var buy = Add<ButtonPurchaseDiamondsOK>(Child(purchase, "ButtonPurchaseDiamondsOK"));
		// The store's OK button buys 5 diamonds. Its price label starts empty.
		Set(buy, "_diamondsToPurchase", 5);
		Set(buy, "_labelPrice", Label(buy.gameObject, "LabelPrice", ""));
		Add<ButtonPurchaseDiamondsCancel>(Child(purchase, "ButtonPurchaseDiamondsCancel"));
		Set(death, "_purchaseDiamondsGUIPrefab", purchase);
		group.SetActive(false);
	}

	static void BuildLevelCompleteScreen(GUIActivateDeactivateInGame gui, LevelControlInGame level)
	{
		var complete = Add<LevelCompleteGUIController>(Child(gui.gameObject, "LevelCompleteGUI"));
		Set(level, "_levelCompleteGUIController", complete);
		var group = Child(complete.gameObject, "LevelCompleteGroup");
		Label(group, "LabelLevelComplete", "Level complete");
		Set(complete, "_labelScore", Label(group, "LabelScore", ""));
		Set(complete, "_labelRank", Label(group, "LabelRank", ""));
		// Three rank stars named RankStar1 to RankStar3, in order, fill the controller's rank icon
		// array.
		var stars = new GameObject[3];
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i] = Child(group, "RankStar" + (i + 1));
		}
		Set(complete, "_rankIconArr", stars);
		Set(complete, "_gridItemIcons", Add<UIGrid>(Child(group, "GridLevelCompleteItems")));
		Add<ButtonRestartLevel>(Child(group, "ButtonRestartLevel"));
		Set(Add<ButtonRiskLoot>(Child(group, "ButtonRiskLoot")), "_levelCompleteGUIController", complete);
		Add<ButtonSkipCurrentLevel>(Child(group, "ButtonSkipCurrentLevel"));
		var post = Child(complete.gameObject, "PostScoreAchievementGroup");
		Set(Add<ButtonPostScoreFaceBook>(Child(post, "ButtonPostScoreFaceBook")), "_levelCompleteGUIController", complete);
		Set(Add<ButtonPostScoreTwitter>(Child(post, "ButtonPostScoreTwitter")), "_levelCompleteGUIController", complete);
		Set(Add<ButtonPostScoreAchievementOK>(Child(post, "ButtonPostScoreAchievementOK")), "_levelCompleteGUIController", complete);
		Set(complete, "_levelCompleteGroup", group);
		Set(complete, "_postScoreAchievementGroup", post);
		Set(complete, "_loadingSplash", Group(complete.gameObject, "LoadingSplash", "Loading"));
		// Both the results group and the post-score group start hidden.
		group.SetActive(false);
		post.SetActive(false);
	}

	// A GenericAlertGroup prefab; the death screen's holds the button that opens the diamond store.
	static GameObject AlertPrefab(OnDeathGUIController death)
	{
		// Builds a generic group and a not-enough-money group. Each gets its OK button from
		// AlertOK. A grey-out box and a back panel are also set on the GenericAlertGroup.
		var alert = Engine.Prefab(new GameObject("GenericAlertGroup"));
		var group = alert.AddComponent<GenericAlertGroup>();
		var generic = Child(alert, "GenericGroup");
		var label = Label(generic, "LabelGeneric", "");
		Set(group, "_labelGeneric", label);
		Set(group, "_labelGenericLocalize", label.gameObject.AddComponent<UILocalize>());
		Set(group, "_genericGroup", generic);
		AlertOK(alert, generic);
		var notEnough = Child(alert, "NotEnoughMoneyGroup");
		Set(group, "_labelNotEnoughMoney", Label(notEnough, "LabelNotEnoughMoney", ""));
		if (death != null)
		{
			Set(Add<ButtonPurchaseMoney>(Child(notEnough, "ButtonPurchaseMoney")), "_onDeathGUIController", death);
		}
		Set(group, "_notEnoughMoneyGroup", notEnough);
		AlertOK(alert, notEnough);
		Set(group, "_buyPowerBoostsGroup", Child(alert, "BuyPowerBoostsGroup"));
		Set(group, "_greyOutBox", Add<UISlicedSprite>(Child(alert, "GreyOutBox")));
		Set(group, "_backPanel", Add<UISprite>(Child(alert, "BackPanel")));
		return alert;
	}

	static GUIInGameBannerPopup Banner(GameObject parent)
	{
		var onScreen = Child(parent, "BannerOnScreenPosition");
		var offScreen = Child(parent, "BannerOffScreenPosition");
		// The off-screen anchor sits 500 units above the parent's on-screen one. The banner moves
		// between the two.
		offScreen.transform.localPosition = new Vector3(0f, 500f, 0f);
		var banner = Add<GUIInGameBannerPopup>(Child(parent, "BannerPopup"));
		var main = Label(banner.gameObject, "BannerMainLabel", "");
		Set(banner, "_mainLabel", main);
		Set(banner, "_mainLabelLocalize", main.gameObject.AddComponent<UILocalize>());
		Set(banner, "_rewardLabel", Label(banner.gameObject, "BannerRewardLabel", ""));
		Set(banner, "_rewardNumber", Label(banner.gameObject, "BannerRewardNumber", ""));
		Set(banner, "_coinLabel", Label(banner.gameObject, "BannerCoinLabel", ""));
		Set(banner, "_background", Add<UISlicedSprite>(Child(banner.gameObject, "BannerBackground")));
		Set(banner, "_onScreenPositionTrans", onScreen.transform);
		Set(banner, "_offScreenPositionTrans", offScreen.transform);
		Set(banner, "_guiVisibilityParent", banner.gameObject);
		// The banner starts hidden. _guiVisibilityParent is its own object.
		banner.gameObject.SetActive(false);
		return banner;
	}

	// The tutorials' help screen: a button (its sprite) per skill in a grid, a group of pictures per
	// skill, and the OK button of the mode it is shown in, sending okMessage to okTarget.
	static GameObject TutorialsHandlerPrefab(GameObject okTarget, string okMessage)
	{
		// After the four fields set by name, the loop fills every still-null private UISprite or
		// GameObject field of GUITutorialsHandler with a new object. Fields of other types are
		// left as they are.
		var prefab = Engine.Prefab(new GameObject("GUITutorialsHandler"));
		var handler = prefab.AddComponent<GUITutorialsHandler>();
		var buttons = Child(prefab, "TutorialButtonsGroup");
		var grid = Add<UIGrid>(Child(buttons, "GridButtons"));
		var pics = Child(prefab, "TutorialPicsGroup");
		Set(handler, "_tutorialButtonsGroup", buttons);
		Set(handler, "_gridButtons", grid);
		Set(handler, "_tutorialPicsGroup", pics);
		Set(handler, "_scrollBar", Add<UIScrollBar>(Child(prefab, "ScrollBar")));
		foreach (FieldInfo f in typeof(GUITutorialsHandler).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
		{
			// Fields already set, and value-type fields, are skipped because GetValue returns
			// non-null for them.
			if (f.GetValue(handler) != null) continue;
			// Drops the first character and capitalises the second. A field named _spriteButtonX
			// gives the name SpriteButtonX.
			string name = char.ToUpper(f.Name[1]) + f.Name.Substring(2);
			if (f.FieldType == typeof(UISprite))
			{
				bool button = name.StartsWith("SpriteButton");
				// "SpriteButton" is 12 characters long. So SpriteButtonX gets its own ButtonX
				// object in the grid, with the sprite under it. Other sprites go under the
				// pictures group.
				f.SetValue(handler, Add<UISprite>(Child(button ? Child(grid.gameObject, "Button" + name.Substring(12)) : pics, name)));
			}
			else if (f.FieldType == typeof(GameObject))
			{
				// Groups whose name starts with TutorialGroup go under the pictures group. Other
				// GameObjects, the OK buttons among them, go under the prefab root. Each gets a
				// label showing its own name.
				var go = name.StartsWith("TutorialGroup") ? Child(pics, name) : Child(prefab, name);
				Label(go, name + "Label", name);
				f.SetValue(handler, go);
			}
		}
		// Relies on the loop having created both OK-button fields. Any message other than
		// "HelpOKClicked" selects the trigger tutorial's OK button.
		var ok = Get<GameObject>(handler, okMessage == "HelpOKClicked" ? "_pauseMenuControllerHelpGUIOKButton" : "_tutorialFromTriggerOKButtonGO");
		var message = ok.AddComponent<UIButtonMessage>();
		message.target = okTarget;
		message.functionName = okMessage;
		return prefab;
	}

	// A button wired in the scene to a method of another object.
	static GameObject Message(GameObject parent, string name, GameObject target, string functionName)
	{
		// NGUI's UIButtonMessage sends functionName to target when the button is clicked.
		var message = Add<UIButtonMessage>(Child(parent, name));
		message.target = target;
		message.functionName = functionName;
		return message.gameObject;
	}

	// A trigger box of 2 x 2 x 2 standing on the ground at the position.
	public static T Trigger<T>(string name, Vector3 position) where T : Component
	{
		var go = new GameObject(name);
		go.transform.position = position;
		var box = go.AddComponent<BoxCollider>();
		// Box centre 1 unit up with height 2, so the box spans from the position's height up to 2
		// units above it.
		box.size = new Vector3(2f, 2f, 2f);
		box.center = Vector3.up;
		box.isTrigger = true;
		// The component is added after the collider. Unity runs Awake on AddComponent for an
		// active object, so the component already finds its trigger box there.
		return go.AddComponent<T>();
	}
}
