using UnityEngine;

// The in-game scene's GUI (PFA_FightSceneGUI): the in-game item display (DetailedItemDisplayMaker), alerts
// and banners, tutorial popups from triggers and their minimised help button, the animated power-level
// tutorial splashes and the end of the animated fire-ball-hold tutorial.
public class GUIActivateDeactivateInGame : DetailedItemDisplayMaker
{
	// up while a modal popup holds the game (AppropriateAlertSender then makes a dialogue, not a banner)
	[SerializeField]
	private GameObject _greyOutBox;

	[SerializeField]
	private Transform _popupParent;

	// a GenericAlertGroup
	[SerializeField]
	private GameObject _genericAlertGroupPrefab;

	[SerializeField]
	private GUIInGameBannerPopup _bannerPopup;

	[SerializeField]
	private string _fireBallHoldTutorialCompleteKey = "Tutorial Complete!";

	[SerializeField]
	private GameObject[] _animatedPowerLevelTutorialSplashArr = new GameObject[0];

	// a GUITutorialsHandler, for the tutorial popups from triggers
	[SerializeField]
	private GameObject _guiTutorialsHandlerPrefab;

	[SerializeField]
	private Transform _tutorialButtonsParent;

	[SerializeField]
	private Transform _tutorialPicsParent;

	// where a tutorial popup shrinks to; tapping it brings the tutorial back
	[SerializeField]
	private GameObject _buttonHelpMinimized;

	private GUITutorialsHandler _guiTutorialsHandler;
	private TutorialPopup _minimizedTutorialPopup;
	private bool _modalPopupUp;
	private float _timeScaleBeforeModalPopup = 1f;

	private static GUIActivateDeactivateInGame _instance;
	/// <summary>
	/// The instance is found by searching the scene the first time it is needed. It is null if none
	/// exists, and it is cleared on disable so the next scene searches again.
	/// </summary>
	public static GUIActivateDeactivateInGame Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GUIActivateDeactivateInGame)) as GUIActivateDeactivateInGame;
			}
			return _instance;
		}
	}

	public GameObject GreyOutBox
	{
		get
		{
			return _greyOutBox;
		}
	}

	public Vector3 HelpMinimizeButtonPosition
	{
		get
		{
			return _buttonHelpMinimized.transform.position;
		}
	}

	void Awake()
	{
		// The scene starts with no grey box, help button or splash showing.
		SetActiveIfSet(_greyOutBox, false);
		SetActiveIfSet(_buttonHelpMinimized, false);
		for (int i = 0; i < _animatedPowerLevelTutorialSplashArr.Length; i++)
		{
			SetActiveIfSet(_animatedPowerLevelTutorialSplashArr[i], false);
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	#region Alerts and banners

	// a dialogue that fades out by itself (also while paused)
	public void CreateGenericDialogue(string alertMessage)
	{
		GameObject alertGO = Instantiate(_genericAlertGroupPrefab) as GameObject;
		alertGO.GetComponent<GenericAlertGroup>().InitiateGenericAlertGroup(alertMessage, _popupParent);
	}

	// a banner that slides on screen, waits and slides off
	public void PopupBanner(string alertMessage)
	{
		_bannerPopup.InitializeBannerMessage(alertMessage);
	}

	#endregion

	#region Tutorials

	// the hero knocked the target back with a held fire ball: the animated tutorial is done, its reward shows
	public void EndAnimatedFireBallHoldTutorial(int reward)
	{
		_bannerPopup.InitializeBannerReward(_fireBallHoldTutorialCompleteKey, reward);
	}

	public void ShowAnimatedPowerLevelTutorialSplash()
	{
		// With no splashes, return before pausing. Otherwise time would stay at 0 with no OK
		// button to restore it.
		if (_animatedPowerLevelTutorialSplashArr.Length == 0)
		{
			return;
		}
		BeginModalPopup();
		for (int i = 0; i < _animatedPowerLevelTutorialSplashArr.Length; i++)
		{
			SetActiveIfSet(_animatedPowerLevelTutorialSplashArr[i], i == 0);
		}
	}

	// OK on splash splashNum: the next splash, or back to the game after the last
	public void AnimatedPowerLevelTutorialSplashFinished(int splashNum)
	{
		// An out-of-range splashNum hides nothing, but the next index is still worked out. For
		// example, with three splashes, OK on splash 2 gives 3, which ends the modal popup.
		if (splashNum >= 0 && splashNum < _animatedPowerLevelTutorialSplashArr.Length)
		{
			SetActiveIfSet(_animatedPowerLevelTutorialSplashArr[splashNum], false);
		}

		int nextSplashNum = splashNum + 1;
		if (nextSplashNum >= 0 && nextSplashNum < _animatedPowerLevelTutorialSplashArr.Length)
		{
			SetActiveIfSet(_animatedPowerLevelTutorialSplashArr[nextSplashNum], true);
		}
		else
		{
			EndModalPopup();
		}
	}

	public void ShowTutorialFromTrigger(TutorialPopup tutorialPopup)
	{
		// Only one tutorial handler exists at a time. The old one goes before the new one is made.
		if (_guiTutorialsHandler != null)
		{
			_guiTutorialsHandler.DestroySelf();
		}
		SetActiveIfSet(_buttonHelpMinimized, false);

		GameObject handlerGO = Instantiate(_guiTutorialsHandlerPrefab) as GameObject;
		// Reparenting keeps world scale, so local scale is reset to one under this GUI.
		handlerGO.transform.parent = transform;
		handlerGO.transform.localScale = Vector3.one;
		_guiTutorialsHandler = handlerGO.GetComponent<GUITutorialsHandler>();
		_guiTutorialsHandler.Initialize(_tutorialButtonsParent, _tutorialPicsParent);
		_guiTutorialsHandler.InitiateTutorialFromTriggerMode(tutorialPopup);

		BeginModalPopup();
	}

	// OK on a tutorial popup from a trigger: the game goes on and the popup shrinks to the help button
	public void TutorialFromTriggerOKClicked()
	{
		// Time must resume first. The shrink is driven by Time.deltaTime, which stays 0 while
		// Time.timeScale is 0.
		EndModalPopup();
		if (_guiTutorialsHandler != null)
		{
			_guiTutorialsHandler.LerpAndShrinkToBotLeft();
		}
	}

	// the shrunk tutorial popup has reached the help button
	public void BringUpButtonHelpMinimized(TutorialPopup tutorialPopup)
	{
		_minimizedTutorialPopup = tutorialPopup;
		// The handler destroys itself right after this call, so its reference is dropped here.
		_guiTutorialsHandler = null;
		SetActiveIfSet(_buttonHelpMinimized, true);
	}

	public void ButtonHelpMinimizedClicked()
	{
		ShowTutorialFromTrigger(_minimizedTutorialPopup);
	}

	#endregion

	private void BeginModalPopup()
	{
		// The scale is recorded only when no modal popup is up, so a second popup does not store 0
		// as the value to restore. A stored 0 becomes 1.
		if (!_modalPopupUp)
		{
			_timeScaleBeforeModalPopup = Time.timeScale > 0f ? Time.timeScale : 1f;
			_modalPopupUp = true;
		}
		Time.timeScale = 0f;
		SetActiveIfSet(_greyOutBox, true);
	}

	private void EndModalPopup()
	{
		// With no popup up, the time scale is left alone but the grey box is still hidden.
		if (_modalPopupUp)
		{
			Time.timeScale = _timeScaleBeforeModalPopup;
			_modalPopupUp = false;
		}
		SetActiveIfSet(_greyOutBox, false);
	}

	/// <summary>
	/// Unassigned inspector fields are skipped instead of throwing.
	/// </summary>
	private static void SetActiveIfSet(GameObject go, bool active)
	{
		if (go != null)
		{
			NGUITools.SetActive(go, active);
		}
	}
}
