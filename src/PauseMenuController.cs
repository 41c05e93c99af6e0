using UnityEngine;
using System.Collections;

// The in-game pause menu: pausing stops the game's time; from the menu the player goes back to the game,
// restarts the level, sets the options, reads the help on the hero's skills or takes a screenshot to post.
public class PauseMenuController : MonoBehaviour
{
	// SET
	[SerializeField]
	private GameObject _pausePanel;
	[SerializeField]
	private GameObject _optionsPanel;
	[SerializeField]
	private GameObject _postScreenShotPanel;
	[SerializeField]
	private GameObject _greyOutBox;
	[SerializeField]
	private GameObject _pauseButtonGO;
	[SerializeField]
	private string _screenShotFileName = "ScreenShot.png";
	// a GUITutorialsHandler, for the help
	[SerializeField]
	private GameObject _guiTutorialsHandlerPrefab;
	[SerializeField]
	private Transform _tutorialButtonsParent;
	[SerializeField]
	private Transform _tutorialPicsParent;

	private GUITutorialsHandler _guiTutorialsHandler;

	private static PauseMenuController _instance;
	public static PauseMenuController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PauseMenuController)) as PauseMenuController;
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	public void PauseButtonClicked()
	{
		// A timeScale of 0 freezes everything scaled by deltaTime, and WaitForSeconds waits until
		// time resumes.
		Time.timeScale = 0f;
		NGUITools.SetActive(_pauseButtonGO, false);
		NGUITools.SetActive(_pausePanel, true);
		SetActiveGreyOutBox(true);
	}

	public void ReturnToGameClicked()
	{
		NGUITools.SetActive(_pausePanel, false);
		NGUITools.SetActive(_optionsPanel, false);
		NGUITools.SetActive(_postScreenShotPanel, false);
		SetActiveGreyOutBox(false);
		NGUITools.SetActive(_pauseButtonGO, true);
		// Time resumes only after every panel is closed.
		Time.timeScale = 1f;
	}

	public void RestartLevelClicked()
	{
		// timeScale is global and survives a level load, so it is restored before restarting.
		Time.timeScale = 1f;
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		if (levelControlInGame != null)
		{
			levelControlInGame.RestartLevel();
		}
	}

	public void OptionsClicked()
	{
		NGUITools.SetActive(_pausePanel, false);
		NGUITools.SetActive(_optionsPanel, true);
	}

	// The options are kept and the menu shows again.
	public void OptionsOKClicked()
	{
		// Options are saved only through this OK.
		SaveLoadHandler.Instance.Save();
		NGUITools.SetActive(_optionsPanel, false);
		NGUITools.SetActive(_pausePanel, true);
	}

	// The menu is taken away for the picture, which is taken at the end of the frame; then the player
	// may post it.
	public void ButtonTakeScreenShotClicked()
	{
		NGUITools.SetActive(_pausePanel, false);
		SetActiveGreyOutBox(false);
		StartCoroutine(TakeScreenShotCR());
	}

	private IEnumerator TakeScreenShotCR()
	{
		// The menu may be destroyed while this waits, so the coroutine checks this == null after
		// each yield.
		yield return new WaitForEndOfFrame();
		if (this == null)
		{
			yield break;
		}
		Application.CaptureScreenshot(_screenShotFileName);
		yield return null;
		if (this == null)
		{
			yield break;
		}
		SetActiveGreyOutBox(true);
		NGUITools.SetActive(_postScreenShotPanel, true);
	}

	public void ButtonPostScreenShotOKClicked()
	{
		NGUITools.SetActive(_postScreenShotPanel, false);
		NGUITools.SetActive(_pausePanel, true);
	}

	// The help: the tutorials of the skills the hero has, with the help's own OK button.
	public void HelpClicked()
	{
		NGUITools.SetActive(_pausePanel, false);
		GameObject handlerGO = Instantiate(_guiTutorialsHandlerPrefab) as GameObject;
		// The help is parented under this menu with its scale reset to one.
		handlerGO.transform.parent = transform;
		handlerGO.transform.localScale = Vector3.one;
		_guiTutorialsHandler = handlerGO.GetComponent<GUITutorialsHandler>();
		_guiTutorialsHandler.Initialize(_tutorialButtonsParent, _tutorialPicsParent);
		_guiTutorialsHandler.HideButtonsForUnknownSkills();
		_guiTutorialsHandler.SetActivePauseMenuControllerOKButton(true);
	}

	public void HelpOKClicked()
	{
		if (_guiTutorialsHandler != null)
		{
			_guiTutorialsHandler.DestroySelf();
		}
		// The field is cleared even if the handler is already gone; a second OK only reopens the
		// menu.
		_guiTutorialsHandler = null;
		NGUITools.SetActive(_pausePanel, true);
	}

	public void SetActiveGreyOutBox(bool active)
	{
		NGUITools.SetActive(_greyOutBox, active);
	}
}
