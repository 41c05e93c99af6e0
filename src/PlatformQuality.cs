/*
 * Chooses a Low, Medium or High graphics level only once per component: the first read of
 * CurrentLevel trims and uppercases the device model, looks it up in the PlatformQualityData score
 * table and compares the score with two thresholds. The result is then cached in _currentLevel.
 * Instance finds the scene's component or adds one to a new object, so a level can be read without
 * any scene setup.
 */
using UnityEngine;

// The graphics level for this device: its model (SystemInfo.deviceModel) scored in PlatformQualityData.
public class PlatformQuality : MonoBehaviour
{
	public enum Level
	{
		Low,
		Medium,
		High
	}

	[SerializeField] private int _mediumMinScore = 500;
	[SerializeField] private int _highMinScore = 700;
	// Models missing from PlatformQualityData.
	[SerializeField] private Level _unknownModelLevel = Level.Medium;

	private Level _currentLevel;
	private bool _scored;

	private static PlatformQuality _instance;
	public static PlatformQuality Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PlatformQuality)) as PlatformQuality;
				if (_instance == null)
				{
					GameObject go = new GameObject("_PlatformQuality");
					_instance = go.AddComponent<PlatformQuality>();
				}
			}
			return _instance;
		}
	}

	public Level CurrentLevel
	{
		get
		{
			if (!_scored)
			{
				scoreDevice();
			}
			return _currentLevel;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	private void scoreDevice()
	{
		string model = (SystemInfo.deviceModel ?? "").Trim().ToUpperInvariant();
		int score;
		// The high threshold is checked first, so a score of 700 gives High, 650 gives Medium and
		// 499 gives Low. A model absent from the table gets _unknownModelLevel.
		if (!PlatformQualityData.PlatformScores.TryGetValue(model, out score))
		{
			_currentLevel = _unknownModelLevel;
		}
		else if (score >= _highMinScore)
		{
			_currentLevel = Level.High;
		}
		else if (score >= _mediumMinScore)
		{
			_currentLevel = Level.Medium;
		}
		else
		{
			_currentLevel = Level.Low;
		}
		_scored = true;
		Debug.Log("PlatformQuality: device model '" + model + "' graphics level " + _currentLevel);
	}
}
