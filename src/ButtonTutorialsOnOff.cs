/*
 * Flips the saved TutorialsOn flag on each click and shows it as a localized On or Off label.
 */
using UnityEngine;

public class ButtonTutorialsOnOff : MonoBehaviour
{
	[SerializeField] private UILabel _onOffLabel;

	[SerializeField] private UILocalize _uiLocalize;

	private SaveLoadHandler _saveLoadHandler;

	private void Awake()
	{
		// SetButtonLabel reads this handler, so the label can only be set after Awake has run.
		if (_saveLoadHandler == null)
		{
			_saveLoadHandler = SaveLoadHandler.Instance;
		}
		SetButtonLabel();
	}

	public void SetButtonLabel()
	{
		if (_saveLoadHandler.TutorialsOn)
		{
			_onOffLabel.text = "On";
			// Changing the key and calling Localize makes the label show the translated text.
			_uiLocalize.key = "On";
			_uiLocalize.Localize();
		}
		else
		{
			_onOffLabel.text = "Off";
			_uiLocalize.key = "Off";
			_uiLocalize.Localize();
		}
	}

	private void OnClick()
	{
		_saveLoadHandler.TutorialsOn = !_saveLoadHandler.TutorialsOn;
		SetButtonLabel();
	}
}
