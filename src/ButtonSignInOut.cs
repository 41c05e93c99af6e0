/*
 * Toggles the Google Play Games sign-in state and keeps its label in step. Signing out hides the
 * Play Game Services button and the popout group straight away. Signing in subscribes to
 * GPGManager's authentication events; on success the button is shown again and the label
 * refreshed.
 */
using UnityEngine;

public class ButtonSignInOut: MonoBehaviour
{
	[SerializeField] private GameObject _googlePlayPopoutGroup;
	[SerializeField] private GameObject _playGameServicesButton;
	[SerializeField] private UILabel _signInOutLabel;
	[SerializeField] private UILocalize _uiLocalize;
	
	void OnEnable()
	{
		updateButtonText();
	}

	
	private void updateButtonText()
	{
		UILabel[] labels = GetComponentsInChildren<UILabel>();

		string buttonText = GooglePlayGameServicesHandler.Instance.IsAuthenticated() ? "Sign Out" : "Sign In";
		
		// The label and the localization key both get the English text, then Localize swaps in the
		// translated string.
		_signInOutLabel.text = _uiLocalize.key = buttonText;
		_uiLocalize.Localize();
	}

		
	void OnClick()
	{
		if (GooglePlayGameServicesHandler.Instance.IsAuthenticated()) 
		{
			GooglePlayGameServicesHandler.Instance.SignOut();
			NGUITools.SetActive(_playGameServicesButton, false);
			NGUITools.SetActive(_googlePlayPopoutGroup, false);
			updateButtonText();
		}
		else
		{
			signIn();
		}
	}
	
	#region Callback methods
	
	void signIn()
	{
		GPGManager.authenticationSucceededEvent += onAuthSucceeded;
		GPGManager.authenticationFailedEvent += onAuthFailed;
		PlayGameServices.authenticate();
	}
	
	void onAuthSucceeded(string userId)
	{
		NGUITools.SetActive(_playGameServicesButton, true);
		
		cleanupCallbacks();
		
		updateButtonText();
	}
	
	void onAuthFailed(string error)
	{
		Debug.LogError(error);
		cleanupCallbacks();
	}
	
	/// <summary>
	/// This runs on either outcome, so the handlers are removed and a later authentication event
	/// does not run them again.
	/// </summary>
	void cleanupCallbacks()
	{
		GPGManager.authenticationSucceededEvent -= onAuthSucceeded;
		GPGManager.authenticationFailedEvent -= onAuthFailed;
		
	}
	#endregion
}
