/*
 * Builds localized messages and hands them to the Facebook and Twitter wrappers. A score is posted
 * as text, and the pause-menu screenshot as text plus a file path. A post's boolean result is only
 * logged when it is false; nothing is retried or shown to the player. Instance finds the component
 * or creates one.
 */
using System.IO;
using UnityEngine;

// Posts the level's score and rank, or the screenshot taken from the pause menu, to Facebook or Twitter.
public class SNSHandler : MonoBehaviour
{
	// The file Application.CaptureScreenshot writes into Application.persistentDataPath.
	[SerializeField] private string _screenShotFileName = "ScreenShot.png";

	private static SNSHandler _instance;
	public static SNSHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SNSHandler)) as SNSHandler;
				if (_instance == null)
				{
					GameObject go = new GameObject("_SNSHandler");
					_instance = go.AddComponent<SNSHandler>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	public void PostScoreFaceBook(float score, int rank)
	{
		logResult("Facebook", Facebook.post(scoreMessage(score, rank)));
	}

	public void PostScoreTwitter(float score, int rank)
	{
		logResult("Twitter", Twitter.post(scoreMessage(score, rank)));
	}

	public void PostScreenShotFaceBook()
	{
		logResult("Facebook", Facebook.post(Localization.instance.Get("ScreenShot"), screenShotPath()));
	}

	public void PostScreenShotTwitter()
	{
		logResult("Twitter", Twitter.post(Localization.instance.Get("ScreenShot"), screenShotPath()));
	}

	private string scoreMessage(float score, int rank)
	{
		// The score is rounded to a whole number: 1234.6 with rank 3 gives the localized "Score:"
		// text, " 1235 ", the localized "Rank:" text and " 3".
		return Localization.instance.Get("Score:") + " " + Mathf.RoundToInt(score) + " "
			+ Localization.instance.Get("Rank:") + " " + rank;
	}

	private string screenShotPath()
	{
		// The file name has to match the one PauseMenuController passes to CaptureScreenshot, or
		// the post points at a different file; both default to ScreenShot.png.
		return Path.Combine(Application.persistentDataPath, _screenShotFileName);
	}

	private void logResult(string network, bool posted)
	{
		if (!posted)
		{
			Debug.Log("SNSHandler: " + network + " post failed (not signed in)");
		}
	}
}
