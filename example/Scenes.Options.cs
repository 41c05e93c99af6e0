// The options and services pieces of the menus, built from the game's classes: the start menu's options panel
// (volume sliders, tutorials and stutter toggles, Google Play Games sign-in with its Play Games button and
// popout, Game Center, legal notice, rate us, reset data, save testing), and in the in-game scene the level
// complete screen with its post-score popup and the pause menu with its screenshot popup.
using UnityEngine;

public static partial class Scenes
{
	// A start menu holding only the options and services: the UI root with its GuiActivateDeactivate, the
	// start menu's level control, the Google Play Games handler and a button that opens the options.
	public static GuiActivateDeactivate OptionsStartMenu()
	{
		GuiActivateDeactivate gui = null;
		Engine.Deferred(() =>
		{
			var root = new GameObject("UI Root");
			gui = Add<GuiActivateDeactivate>(root);
			Add<LevelControlStartMenu>(new GameObject("LevelControlStartMenu"));
			Add<GooglePlayGameServicesHandler>(new GameObject("GooglePlayGameServicesHandler"));
			Set(Add<ButtonOptions>(Child(root, "ButtonOptions")), "guiActivateDeactivate", gui);
			OptionsPanel(root, gui);
		});
		return gui;
	}

	// The options panel (inactive until the options button opens it) and the legal notice, held by gui.
	public static GameObject OptionsPanel(GameObject root, GuiActivateDeactivate gui)
	{
		var options = Child(root, "OptionsGroup");
		options.SetActive(false);
		Set(gui, "_optionsGroup", options);
		OptionsSlider<SliderMusic>(options, "SliderMusic");
		OptionsSlider<SliderEffects>(options, "SliderEffects");
		OptionsToggle<ButtonTutorialsOnOff>(options, "ButtonTutorialsOnOff");
		OptionsToggle<ButtonStutter>(options, "ButtonStutter");
		Add<ButtonSaveTesting>(Child(options, "ButtonSaveTesting"));

		var signIn = Child(options, "ButtonSignInOut");
		var signInLabel = Label(signIn, "SignInOutLabel", "Sign In");
		var signInOut = Add<ButtonSignInOut>(signIn);
		Set(signInOut, "_signInOutLabel", signInLabel);
		Set(signInOut, "_uiLocalize", Add<UILocalize>(signInLabel.gameObject));
		// the Play Games button, shown only to a signed-in player, holds the popout with the player's name
		var playGames = Child(options, "ButtonPlayGameServices");
		Set(Add<ButtonPlayGameServices>(playGames), "guiActivateDeactivate", gui);
		var popout = Child(playGames, "GooglePlayPopoutGroup");
		Add<GooglePlayLoginName>(Label(popout, "GooglePlayLoginName", "").gameObject);
		Add<ButtonShowGooglePlayAchievements>(Child(popout, "ButtonShowGooglePlayAchievements"));
		Add<ButtonShowGooglePlayLeaderboards>(Child(popout, "ButtonShowGooglePlayLeaderboards"));
		Set(signInOut, "_playGameServicesButton", playGames);
		Set(signInOut, "_googlePlayPopoutGroup", popout);

		Add<ButtonShowGameCenter>(Child(options, "ButtonShowGameCenter"));
		Add<ButtonRateUs>(Child(options, "ButtonRateUs"));
		Add<ButtonLegal>(Child(options, "ButtonLegal"));
		Set(Add<ButtonResetData>(Child(options, "ButtonResetData")), "_guiActivateDeactivate", gui);
		var resetConfirm = Group(options, "ResetDataConfirmGroup", "Reset all data?");
		Set(Add<ButtonResetDataOK>(Child(resetConfirm, "ButtonResetDataOK")), "_guiActivateDeactivate", gui);
		Set(Add<ButtonResetDataCancel>(Child(resetConfirm, "ButtonResetDataCancel")), "_guiActivateDeactivate", gui);
		Set(gui, "_resetDataConfirmGroup", resetConfirm);

		var legal = Group(root, "LegalGroup", "Legal notice");
		Add<ButtonLegalOK>(Child(legal, "ButtonLegalOK"));
		Set(gui, "_legalGroup", legal);
		return options;
	}

	static void OptionsSlider<T>(GameObject parent, string name) where T : MonoBehaviour
	{
		var go = Child(parent, name);
		Set(Add<T>(go), "_uiSliderVolume", Add<UISlider>(go));
	}

	static void OptionsToggle<T>(GameObject parent, string name) where T : MonoBehaviour
	{
		var go = Child(parent, name);
		var label = Label(go, name + "Label", "On");
		var toggle = Add<T>(go);
		Set(toggle, "_onOffLabel", label);
		Set(toggle, "_uiLocalize", Add<UILocalize>(label.gameObject));
	}

	// Into the loaded in-game scene: the level ends when its creeps are dead (LevelCompleteGroup); the level
	// complete screen with the post-score popup; the pause menu with its screenshot popup.
	public static void OptionsInGame()
	{
		Engine.Deferred(() =>
		{
			Set(Add<LevelCompleteGroup>(new GameObject("LevelCompleteGroup")), "_levelCompleteNPCArr", Object.FindObjectsOfType<NPCGeneric>());
			var root = new GameObject("UI Root InGame");

			var levelCompleteGUI = Child(root, "LevelCompleteGUI");
			var levelComplete = Add<LevelCompleteGUIController>(levelCompleteGUI);
			var levelCompleteGroup = Child(levelCompleteGUI, "LevelCompleteScoreGroup");
			Set(levelComplete, "_levelCompleteGroup", levelCompleteGroup);
			Set(levelComplete, "_labelScore", Label(levelCompleteGroup, "LabelScore", ""));
			Set(levelComplete, "_labelRank", Label(levelCompleteGroup, "LabelRank", ""));
			Set(levelComplete, "_gridItemIcons", Add<UIGrid>(Child(levelCompleteGroup, "GridItemIcons")));
			var postScore = Child(levelCompleteGUI, "PostScoreAchievementGroup");
			Set(levelComplete, "_postScoreAchievementGroup", postScore);
			Set(Add<ButtonPostScoreFaceBook>(Child(postScore, "ButtonPostScoreFaceBook")), "_levelCompleteGUIController", levelComplete);
			Set(Add<ButtonPostScoreTwitter>(Child(postScore, "ButtonPostScoreTwitter")), "_levelCompleteGUIController", levelComplete);
			Set(Add<ButtonPostScoreAchievementOK>(Child(postScore, "ButtonPostScoreAchievementOK")), "_levelCompleteGUIController", levelComplete);
			levelCompleteGUI.SetActive(false);
			Set(LevelControlInGame.Instance, "_levelCompleteGUIGroup", levelCompleteGUI);

			var pause = Add<PauseMenuController>(Child(root, "PauseMenu"));
			var pauseButton = Child(root, "ButtonPause");
			Set(Add<ButtonPause>(pauseButton), "_pauseMenuController", pause);
			Set(pause, "_pauseButtonGO", pauseButton);
			Set(pause, "_greyOutBox", Group(root, "GreyOutBox", ""));
			var pausePanel = Group(root, "PausePanel", "Paused");
			Set(pause, "_pausePanel", pausePanel);
			Set(Add<ButtonReturnToGame>(Child(pausePanel, "ButtonReturnToGame")), "_pauseMenuController", pause);
			Set(Add<ButtonTakeScreenShot>(Child(pausePanel, "ButtonTakeScreenShot")), "_pauseMenuController", pause);
			var postScreenShot = Group(root, "PostScreenShotPanel", "Post your screenshot");
			Set(pause, "_postScreenShotPanel", postScreenShot);
			Set(Add<ButtonPostScreenshotFaceBook>(Child(postScreenShot, "ButtonPostScreenshotFaceBook")), "_pauseMenuController", pause);
			Set(Add<ButtonPostScreenshotTwitter>(Child(postScreenShot, "ButtonPostScreenshotTwitter")), "_pauseMenuController", pause);
			Set(Add<ButtonPostScreenShotOK>(Child(postScreenShot, "ButtonPostScreenShotOK")), "_pauseMenuController", pause);
		});
	}
}
