/*
 * Toggles the stutter setting held by SaveLoadHandler and shows it as a localized On or Off label.
 * The label is refreshed in Awake and after each click.
 */
using UnityEngine;

public class ButtonStutter: MonoBehaviour 
{
	[SerializeField] private UILabel _onOffLabel;
	[SerializeField] private UILocalize _uiLocalize;
	
	private SaveLoadHandler _saveLoadHandler;
	
	void Awake()
	{
		if (_saveLoadHandler == null)
		{
			_saveLoadHandler = SaveLoadHandler.Instance;
		}
		SetButtonLabel();
	}
	
	
	public void SetButtonLabel()
	{
		if (_saveLoadHandler.StutterOn)
		{
			_onOffLabel.text = "On";
			// Setting the key lets Localize replace the English text with its translation.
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
	
	void OnClick()
	{
		_saveLoadHandler.StutterOn = !_saveLoadHandler.StutterOn;
		SetButtonLabel();
	}
}
