using UnityEngine;

// The loading scene's script: loads the level asked for in PlayerPrefs "LevelToLoad" (the start menu's
// start button and a level restart set it), or the start menu when none is.
public class SceneLoader : MonoBehaviour
{
	[SerializeField]
	private string _defaultLevel = "StartMenu";

	void Start()
	{
		string levelToLoad = PlayerPrefs.GetString("LevelToLoad", string.Empty);
		// An unset key reads as empty, so the start menu loads instead.
		if (string.IsNullOrEmpty(levelToLoad))
		{
			Debug.LogWarning("SceneLoader: no level to load, loading " + _defaultLevel);
			levelToLoad = _defaultLevel;
		}
		// Loads by scene name, so the name must be a scene in the build.
		Application.LoadLevel(levelToLoad);
	}
}
