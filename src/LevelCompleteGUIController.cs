using UnityEngine;

// The level-complete screen: score, rank and the items picked up this level (an icon per item with its
// count, a tap shows its details), the post-score popup and risking the loot on the next level.
// Shown by LevelControlInGame through ShowLevelComplete.
public class LevelCompleteGUIController : InGameItemButtonGridMaker
{
	[SerializeField]
	private GameObject _levelCompleteGroup;

	[SerializeField]
	private UILabel _labelScore;

	[SerializeField]
	private UILabel _labelRank;

	// one icon per rank (e.g. stars): the first "rank" of them are shown
	[SerializeField]
	private GameObject[] _rankIconArr = new GameObject[0];

	// offers to post the score (Facebook, Twitter) or just OK
	[SerializeField]
	private GameObject _postScoreAchievementGroup;

	[SerializeField]
	private GameObject _loadingSplash;

	private Item[] _levelItemsArr = new Item[0];

	private ItemHandler _itemHandler;

	private static LevelCompleteGUIController _instance;
	public static LevelCompleteGUIController Instance
	{
		get
		{
			if (_instance == null)
			{
				// Unlike ItemMoneyPickupController, nothing is created here. Instance is null when
				// the scene has none.
				_instance = FindObjectOfType(typeof(LevelCompleteGUIController)) as LevelCompleteGUIController;
			}
			return _instance;
		}
	}

	// the items picked up this level, as shown on the screen (duplicates included)
	public Item[] LevelItemsArr
	{
		get
		{
			return _levelItemsArr;
		}
	}

	void Awake()
	{
		// The screen, popup and splash start hidden until ShowLevelComplete is called.
		SetActiveIfSet(_levelCompleteGroup, false);
		SetActiveIfSet(_postScoreAchievementGroup, false);
		SetActiveIfSet(_loadingSplash, false);
	}

	void OnDisable()
	{
		_instance = null;
	}

	public void ShowLevelComplete(float score, int rank)
	{
		if (_itemHandler == null)
		{
			_itemHandler = ItemHandler.Instance;
		}

		Item[] levelItems = _itemHandler.LevelItems;
		// The array is copied, so pick-ups made after this call do not change the screen's list. A
		// null list shows as empty.
		_levelItemsArr = levelItems != null ? (Item[])levelItems.Clone() : new Item[0];

		SetActiveIfSet(_levelCompleteGroup, true);

		if (_labelScore != null)
		{
			_labelScore.text = score.ToString("0");
		}
		if (_labelRank != null)
		{
			_labelRank.text = rank.ToString();
		}
		// The first rank icons are shown. For example, rank 2 with 3 icons shows two, and a rank
		// above the icon count shows all of them.
		for (int i = 0; i < _rankIconArr.Length; i++)
		{
			SetActiveIfSet(_rankIconArr[i], i < rank);
		}

		SetupItemsPickedUpButtons(_levelItemsArr);

		SetActiveIfSet(_postScoreAchievementGroup, true);
	}

	private void HideLevelComplete()
	{
		SetActiveIfSet(_postScoreAchievementGroup, false);
		SetActiveIfSet(_levelCompleteGroup, false);
	}

	// OK, or after posting to Facebook/Twitter: the post-score popup closes, the screen stays
	public void ButtonPostScoreAchievementOKClicked()
	{
		SetActiveIfSet(_postScoreAchievementGroup, false);
	}

	// Risk the loot: instead of taking it home, go straight on into the next level with the loot still at
	// stake (the same load as the start menu's continue: the SceneLoader loads the in-game scene).
	public void ButtonRiskLootClicked()
	{
		HideLevelComplete();
		// The splash stays up while Application.LoadLevel replaces the scene.
		SetActiveIfSet(_loadingSplash, true);

		PlayerPrefs.SetString("LevelToLoad", "InGame");
		Application.LoadLevel("SceneLoader");
	}

	/// <summary>
	/// Unset fields are skipped, so a scene may leave any of these groups out.
	/// </summary>
	private static void SetActiveIfSet(GameObject go, bool active)
	{
		if (go != null)
		{
			NGUITools.SetActive(go, active);
		}
	}
}
