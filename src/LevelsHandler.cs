using UnityEngine;

// The player's progress through the levels: the highest level completed, kept through AccountManager.
// Asked to play the intro, it begins the intro cut scene of the next in-game level that loads.
public class LevelsHandler : MonoBehaviour
{
	private const string HighestLevelCompletedKey = "HighestLevelCompleted";

	private bool _playIntroOnLevelLoad;

	private static LevelsHandler _instance;
	public static LevelsHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(LevelsHandler)) as LevelsHandler;
				if (_instance == null)
				{
					GameObject go = new GameObject("_LevelsHandler");
					_instance = go.AddComponent<LevelsHandler>();
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		// the one kept from an earlier scene stays
		foreach (Object found in FindObjectsOfType(typeof(LevelsHandler)))
		{
			if (found != this)
			{
				// Only the component goes; its GameObject stays.
				Destroy(this);
				return;
			}
		}
		DontDestroyOnLoad(gameObject);
	}

	void OnDisable()
	{
		// Instance then finds or creates a live handler on its next call.
		_instance = null;
	}

	public void IncrementHighestLevelCompleted()
	{
		// A missing key reads as 0, so the first call stores 1.
		AccountManager.SetKeyInt(HighestLevelCompletedKey, AccountManager.GetKeyInt(HighestLevelCompletedKey, 0) + 1);
	}

	public void PlayIntroOnLevelLoad()
	{
		_playIntroOnLevelLoad = true;
	}

	void OnLevelWasLoaded(int level)
	{
		if (!_playIntroOnLevelLoad)
		{
			return;
		}
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		if (levelControlInGame != null)
		{
			// Cleared only once an in-game level control exists, so a load without one keeps the
			// intro pending.
			_playIntroOnLevelLoad = false;
			levelControlInGame.BeginCutSceneMode(CutScene.Intro);
		}
	}
}
