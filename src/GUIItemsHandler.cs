/*
 * Builds the shop's character stats grid from the hero's items in effect. Additive stats are
 * summed, and each cooldown value is the product of every item's multiplier. The old grid is then
 * destroyed and a new one is set up through the inherited StatGridMaker helpers. A lazily found or
 * created singleton exposes the component and a list of items sold. Start fills the grid once with
 * zero stats shown, and FillInCharacterStatsDisplay is public so it can be called again to refresh
 * the grid.
 */
using UnityEngine;
using System.Collections.Generic;

// The shop's item GUI: the items sold this visit (they may be bought back) and the character stats
// grid, which shows what the equipped items (and a completed set's perk) give the hero.
public class GUIItemsHandler : StatGridMaker
{
	/// <summary>
	/// If this is left unassigned, FillInCharacterStatsDisplay returns at once and no stats are
	/// shown.
	/// </summary>
	[SerializeField]
	private UIGrid _characterStatsGrid;
	//how many stat icons the grid holds (-1: no limit)
	[SerializeField]
	private int _characterStatsIconLimit = -1;

	/// <summary>
	/// ItemsJustSoldList returns this same list object, so callers add to and remove from it
	/// directly.
	/// </summary>
	private List<Item> _itemsJustSoldList = new List<Item>();
	private ItemHandler _itemHandler;

	private static GUIItemsHandler _instance;
	/// <summary>
	/// Looks for an existing component in the scene first, and only creates a new GameObject
	/// carrying one if none is found.
	/// </summary>
	public static GUIItemsHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GUIItemsHandler)) as GUIItemsHandler;
				if (_instance == null)
				{
					GameObject go = new GameObject("_GUIItemsHandler");
					_instance = go.AddComponent<GUIItemsHandler>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Clearing the cached reference makes the next Instance access search the scene again instead
	/// of returning a disabled component.
	/// </summary>
	void OnDisable()
	{
		_instance = null;
	}

	public List<Item> ItemsJustSoldList
	{
		get { return _itemsJustSoldList; }
	}

	void Start()
	{
		FillInCharacterStatsDisplay(true);
	}

	/// <summary>
	/// showZeroStats is passed straight to SetUpStatsGrid along with the inherited label depth and
	/// the icon limit.
	/// </summary>
	public void FillInCharacterStatsDisplay(bool showZeroStats)
	{
		if (_characterStatsGrid == null)
		{
			return;
		}
		// The singletons are also fetched here, not only in Start, because this public method can
		// be called from outside before Start has run.
		if (_iconController == null)
		{
			_iconController = IconController.Instance;
		}
		if (_itemHandler == null)
		{
			_itemHandler = ItemHandler.Instance;
		}

		float damage = 0f;
		float armor = 0f;
		float moveSpeed = 0f;
		int bonusLives = 0;
		int bonusResPets = 0;
		float damageReduction = 0f;
		float powerGain = 0f;
		// Cooldown multipliers start at 1, the identity for the products below; for example, two
		// items with hook multipliers 0.8 and 0.9 give 0.8 × 0.9 = 0.72.
		float hookCD = 1f, fireWallCD = 1f, cmbCD = 1f, teleportEvadeCD = 1f, mirrorImageCD = 1f;
		float frostNovaCD = 1f, meteorCD = 1f, meteorStormCD = 1f, globalSpellCD = 1f;

		//the equipped items and the perks of completed sets
		Item[] itemsInEffect = _itemHandler.GetEquippedItemsInEffect();
		for (int i = 0; i < itemsInEffect.Length; i++)
		{
			Item item = itemsInEffect[i];
			// Flat stats, move speed and power gain simply add up across items.
			damage += item.DamageFlat;
			armor += item.Armor;
			moveSpeed += item.MoveSpeedBuffFactor;
			bonusLives += item.BonusLives;
			bonusResPets += item.ResPetNumBuffDebuff;
			damageReduction += item.DamageReduction;
			powerGain += item.ExtraPowerGainMult;
			hookCD *= item.HookCDReductionMult;
			fireWallCD *= item.FireWallCDReductionMult;
			cmbCD *= item.CMBCDReductionMult;
			teleportEvadeCD *= item.TeleportEvadeCDReductionMult;
			mirrorImageCD *= item.MirrorImageCDReductionMult;
			frostNovaCD *= item.FrostNovaCDReductionMult;
			meteorCD *= item.MeteorCDReductionMult;
			meteorStormCD *= item.MeteorStormCDReductionMult;
			globalSpellCD *= item.GlobalSpellCDReductionMult;
		}

		// The grid is rebuilt from scratch on every call rather than updated in place.
		DestroyStatsGrid(_characterStatsGrid);
		SetUpStatsGrid(_characterStatsGrid,
			damage.ToString("0"),
			armor.ToString("0"),
			GetTextStringPercent(moveSpeed),
			bonusLives.ToString("0"),
			bonusResPets.ToString("0"),
			damageReduction.ToString("0"),
			GetTextStringPercent(powerGain),
			GetCDReductionMultString(hookCD),
			GetCDReductionMultString(fireWallCD),
			GetCDReductionMultString(cmbCD),
			GetCDReductionMultString(teleportEvadeCD),
			GetCDReductionMultString(mirrorImageCD),
			GetCDReductionMultString(frostNovaCD),
			GetCDReductionMultString(meteorCD),
			GetCDReductionMultString(meteorStormCD),
			GetCDReductionMultString(globalSpellCD),
			showZeroStats, _statsIconsLabelsDepth, null, _characterStatsIconLimit);
		// Reposition lays out the newly created icons in the UIGrid.
		_characterStatsGrid.Reposition();
	}
}
