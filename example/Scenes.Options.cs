// The options and services pieces of the menus, built from the game's classes: the start menu's options panel
// (volume sliders, tutorials and stutter toggles, Google Play Games sign-in with its Play Games button and
// popout, Game Center, legal notice, rate us, reset data, save testing).
using UnityEngine;

public static partial class Scenes
{
	// The start menu's options panel (inactive until the options button opens it) and the legal notice, held by gui.
	static void OptionsPanel(GameObject root, GuiActivateDeactivate gui)
	{
		var options = Child(root, "OptionsGroup");
		options.SetActive(false);
		Set(gui, "_optionsGroup", options);
		OptionsSlider<SliderMusic>(options, "SliderMusic");
		OptionsSlider<SliderEffects>(options, "SliderEffects");
		OptionsToggle<ButtonTutorialsOnOff>(options, "ButtonTutorialsOnOff");
		OptionsToggle<ButtonStutter>(options, "ButtonStutter");
		Button<ButtonSaveTesting>(options, "ButtonSaveTesting", "Save", gui);

		var signIn = Child(options, "ButtonSignInOut");
		var signInLabel = Label(signIn, "SignInOutLabel", "Sign In");
		var signInOut = Add<ButtonSignInOut>(signIn);
		Set(signInOut, "_signInOutLabel", signInLabel);
		Set(signInOut, "_uiLocalize", Add<UILocalize>(signInLabel.gameObject));
		// the Play Games button, shown only to a signed-in player, holds the popout with the player's name
		var playGames = Button<ButtonPlayGameServices>(options, "ButtonPlayGameServices", "Play Games", gui).gameObject;
		var popout = Child(playGames, "GooglePlayPopoutGroup");
		Add<GooglePlayLoginName>(Label(popout, "GooglePlayLoginName", "").gameObject);
		Button<ButtonShowGooglePlayAchievements>(popout, "ButtonShowGooglePlayAchievements", "Achievements", gui);
		Button<ButtonShowGooglePlayLeaderboards>(popout, "ButtonShowGooglePlayLeaderboards", "Leaderboards", gui);
		Set(signInOut, "_playGameServicesButton", playGames);
		Set(signInOut, "_googlePlayPopoutGroup", popout);

		Button<ButtonShowGameCenter>(options, "ButtonShowGameCenter", "Game Center", gui);
		Button<ButtonRateUs>(options, "ButtonRateUs", "Rate Us", gui);
		Button<ButtonLegal>(options, "ButtonLegal", "Legal", gui);
		Button<ButtonResetData>(options, "ButtonResetData", "Reset Data", gui);
		Set(gui, "_resetDataConfirmGroup", Popup(options, "ResetDataConfirmGroup", "Delete all saved data?", gui,
			("ButtonResetDataOK", typeof(ButtonResetDataOK), "OK"), ("ButtonResetDataCancel", typeof(ButtonResetDataCancel), "Cancel")));
		Set(gui, "_legalGroup", Popup(root, "LegalGroup", "Legal notice", gui, ("ButtonLegalOK", typeof(ButtonLegalOK), "OK")));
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
