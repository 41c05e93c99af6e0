/*
 * Keeps four player settings in fields that Awake loads once from AccountManager, defaulting to 1
 * for the volumes and on for the two toggles. Each property setter writes its key straight to
 * AccountManager, so a value is stored as soon as it is set. Save writes all four again, saves the
 * scene's ItemHandler if there is one, and then calls PlayerPrefs.Save. VolumesLoaded becomes true
 * only after Awake has read the values.
 */
using UnityEngine;

// The player's settings, kept through AccountManager: volumes (-1 = muted), tutorials and stutter; Save also
// saves the items and money of the scene's ItemHandler.
public class SaveLoadHandler : MonoBehaviour
{
	private float _musicVolume = 1f;
	private float _effectsVolume = 1f;
	private bool _tutorialsOn = true;
	private bool _stutterOn = true;

	private static SaveLoadHandler _instance;
	public static SaveLoadHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SaveLoadHandler)) as SaveLoadHandler;
				if (_instance == null)
				{
					GameObject go = new GameObject("_SaveLoadHandler");
					_instance = go.AddComponent<SaveLoadHandler>();
				}
			}
			return _instance;
		}
	}

	public bool VolumesLoaded { get; private set; }

	public float MusicVolume
	{
		get { return _musicVolume; }
		set { _musicVolume = value; AccountManager.SetKeyFloat("MusicVolume", value); }
	}

	public float EffectsVolume
	{
		get { return _effectsVolume; }
		set { _effectsVolume = value; AccountManager.SetKeyFloat("EffectsVolume", value); }
	}

	public bool TutorialsOn
	{
		get { return _tutorialsOn; }
		set { _tutorialsOn = value; AccountManager.SetKeyInt("TutorialsOn", value ? 1 : 0); }
	}

	public bool StutterOn
	{
		get { return _stutterOn; }
		set { _stutterOn = value; AccountManager.SetKeyInt("StutterOn", value ? 1 : 0); }
	}

	void Awake()
	{
		AccountManager.Initialize(false);
		_musicVolume = AccountManager.GetKeyFloat("MusicVolume", 1f);
		_effectsVolume = AccountManager.GetKeyFloat("EffectsVolume", 1f);
		// The flags are stored as 1 or 0, and any other stored number reads as off.
		_tutorialsOn = AccountManager.GetKeyInt("TutorialsOn", 1) == 1;
		_stutterOn = AccountManager.GetKeyInt("StutterOn", 1) == 1;
		VolumesLoaded = true;
	}

	void OnDisable()
	{
		_instance = null;
	}

	public void Save()
	{
		// Assigning each field to itself runs its setter, so every key gets written, including
		// values never changed, such as the defaults on a first run.
		MusicVolume = _musicVolume;
		EffectsVolume = _effectsVolume;
		TutorialsOn = _tutorialsOn;
		StutterOn = _stutterOn;
		ItemHandler itemHandler = FindObjectOfType(typeof(ItemHandler)) as ItemHandler;
		if (itemHandler != null)
		{
			itemHandler.Save();
		}
		PlayerPrefs.Save();
	}
}
