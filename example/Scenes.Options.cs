// The options and services pieces of the menus, built from the game's classes: the start menu's options panel
// (volume sliders, tutorials and stutter toggles, Google Play Games sign-in with its Play Games button and
// popout, Game Center, legal notice, rate us, reset data, save testing).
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
}
