/*
 * Posts a screenshot to Facebook through the SNSHandler singleton when it is found. It then always
 * runs the screenshot OK step on PauseMenuController.
 */
using UnityEngine;

public class ButtonPostScreenshotFaceBook: MonoBehaviour 
{
	[SerializeField] private PauseMenuController _pauseMenuController;
	private SNSHandler _snsHandler;
		

	void OnClick()
	{
		if (_snsHandler == null)
		{
			_snsHandler = SNSHandler.Instance;
		}
		if (_snsHandler != null)
		{
			_snsHandler.PostScreenShotFaceBook();
		}
		
		_pauseMenuController.ButtonPostScreenShotOKClicked();
	}
}
