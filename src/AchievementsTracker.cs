using UnityEngine;

// Counts what achievements are made of; the counts are kept with the saved data.
public class AchievementsTracker : MonoBehaviour
{
	private static AchievementsTracker _instance;
	public static AchievementsTracker Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(AchievementsTracker)) as AchievementsTracker;
				if (_instance == null)
				{
					GameObject go = new GameObject("_AchievementsTracker");
					_instance = go.AddComponent<AchievementsTracker>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	public int EnemiesElectrocuted { get { return AccountManager.GetKeyInt("EnemiesElectrocuted", 0); } }
	public int EnemiesHooked { get { return AccountManager.GetKeyInt("EnemiesHooked", 0); } }
	public int EnemiesOnFire { get { return AccountManager.GetKeyInt("EnemiesOnFire", 0); } }

	public void EnemiesElectrocutedIncrement()
	{
		AccountManager.SetKeyInt("EnemiesElectrocuted", EnemiesElectrocuted + 1);
	}

	public void EnemiesHookedIncrement()
	{
		AccountManager.SetKeyInt("EnemiesHooked", EnemiesHooked + 1);
	}

	public void EnemiesOnFireIncrement()
	{
		AccountManager.SetKeyInt("EnemiesOnFire", EnemiesOnFire + 1);
	}
}
