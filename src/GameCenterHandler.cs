/*
 * A lazily found or created singleton whose only job is to open the Game Center achievements
 * screen; disabling it clears the cached instance.
 */
using UnityEngine;

public class GameCenterHandler : MonoBehaviour
{
	private static GameCenterHandler _instance;
	public static GameCenterHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameCenterHandler)) as GameCenterHandler;
				if (_instance == null)
				{
					GameObject go = new GameObject("_GameCenterHandler");
					_instance = go.AddComponent<GameCenterHandler>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	public void ShowAchievements()
	{
		GameCenter.showAchievements();
	}
}
