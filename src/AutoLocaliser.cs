/*
 * Picks the UI language on the first launch only. The stored "AutoLocalizer" key is marked "skip"
 * before the choice is made, and the system language's enum name is used when it is one of the
 * listed names, else English.
 */
using UnityEngine;

public class AutoLocaliser : MonoBehaviour {

	private void Awake() {
		if (PlayerPrefs.GetString("AutoLocalizer", "unset") == "unset") {
			DebugController.NonErrorDebugLog("autolocalizer fired");
			PlayerPrefs.SetString("AutoLocalizer", "skip");
			string systemLanguage = Application.systemLanguage.ToString();
			Debug.Log("systemLanguage: " + systemLanguage);
			switch (systemLanguage) {
			case "English":
			case "Chinese":
			case "French":
			case "German":
			case "Italian":
			case "Japanese":
			case "Korean":
			case "Portuguese":
			case "Russian":
			case "Spanish":
			case "Turkish":
				Localization.instance.currentLanguage = systemLanguage;
				break;
			default:
				Localization.instance.currentLanguage = "English";
				break;
			}
		}
		else {
			DebugController.NonErrorDebugLog("autolocalizer skipped");
		}
	}
}
