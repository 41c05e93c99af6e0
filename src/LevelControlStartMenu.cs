using UnityEngine;

// The start menu's level control: wipes the saved game on the player's confirmed reset.
public class LevelControlStartMenu : MonoBehaviour
{
	private static LevelControlStartMenu _instance;
	public static LevelControlStartMenu Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(LevelControlStartMenu)) as LevelControlStartMenu;
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	//deletes the saved data (local and cloud) and loads the menu again, so that it is built from the fresh game
	public void ResetData()
	{
		AccountManager.Initialize(true);
		// Writes the wiped prefs to disk at once, so the reset survives a quit before the next
		// save.
		PlayerPrefs.Save();

		// Reloading rebuilds the menu from the reset data.
		if (!string.IsNullOrEmpty(Application.loadedLevelName))
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
}
