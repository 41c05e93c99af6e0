/*
 * Start passes the public settings held at that moment to every actor that ActorListController
 * lists, and then calls each actor's Initialize. Start also hooks the hero's OnDeath, so each
 * death starts a delayed coroutine. That coroutine revives the hero at _latestCheckpoint while
 * _levelLives is above zero, or else opens the death screen, where UseDiamonds can buy lives. A
 * cut scene runs as one coroutine whose waits all go through WaitUnlessCutSceneSkippedCR, so the
 * skip button only sets a flag that each wait checks. Completion is guarded by two flags:
 * _levelCompleteBegun lets only the first request start the delay, and _levelComplete stops later
 * deaths from costing lives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 *  The in-game scene's hub. GlobalSettings hands it the level's settings, and at the start it hands them
 *  on to the actors placed in the level. It keeps the hero's lives and latest checkpoint, brings the
 *  hero back or shows the death screen, runs the cut scenes and completes the level (score, rank, save,
 *  level-complete screen).
 */

public class LevelControlInGame : MonoBehaviour
{
	// SET
	[SerializeField]
	private string _levelID; // the key the level's best score, damage and rank are kept under; the scene's name when empty
	/// <summary>
	/// Clamped in GetGameLevelMult, so a value past either end of the array uses that end's entry.
	/// </summary>
	[SerializeField]
	private int _gameLevel; // index into CreepGameLevelHealthMultArr and CreepGameLevelDamageMultArr
	/// <summary>
	/// Seconds between the hero's death and either the revive or the death screen.
	/// </summary>
	[SerializeField]
	private float _reviveDelay = 2f;
	/// <summary>
	/// Seconds of invincibility after a revive; zero or less gives none.
	/// </summary>
	[SerializeField]
	private float _reviveInvincibleTime = 2f;
	/// <summary>
	/// The full wait counted from the last kill; DelayThenLevelComplete subtracts the time already
	/// passed since that NPC died.
	/// </summary>
	[SerializeField]
	private float _levelCompleteDelayAfterLastKill = 2f;
	/// <summary>
	/// GetRankForScore compares the score against each entry; with these defaults a score of 1200
	/// reaches 0 and 1000 but not 2500, which gives rank 2.
	/// </summary>
	[SerializeField]
	private float[] _scoreNeededForRankArr = new float[] { 0f, 1000f, 2500f };
	/// <summary>
	/// Added in CompleteLevel before the score is read, so it can raise both the rank and the saved
	/// best score.
	/// </summary>
	[SerializeField]
	private float _perfectRunScoreBonus;
	/// <summary>
	/// Only used when the dialogue timing is automatic and the clip ends no later than the dialogue
	/// delay: the cut scene then lasts the delay plus the line count times this value.
	/// </summary>
	[SerializeField]
	private float _secondsPerDialogueLine = 3f;
	/// <summary>
	/// PayDiamondsForLives checks Diamonds against this price and then takes it away.
	/// </summary>
	[SerializeField]
	private int _diamondsPerLivesBought = 1; // what UseDiamonds pays for LivesPerDiamondUsed lives
	[SerializeField]
	private bool _letsResurrectTutorial; // the death screen shows the tutorial's free resurrection
	[SerializeField]
	private OnDeathGUIController _onDeathGUIController;
	[SerializeField]
	private LevelCompleteGUIController _levelCompleteGUIController;
	[SerializeField]
	private GameObject _hudGroup;
	[SerializeField]
	private GameObject _buttonSkipCutSceneGO;
	[SerializeField]
	private UILabel _cutSceneDialogueLabel;
	[SerializeField]
	private UILabel _cutSceneDialogueLabelCenter;
	/// <summary>
	/// Each cut scene's clip is added to this Animation under its name and played, and EndCutScene
	/// stops it.
	/// </summary>
	[SerializeField]
	private Animation _cutSceneAnimation;
	[SerializeField]
	private ScreenColorEffectsGUIController _screenColorEffectsGUIController;

	// what the hero can do in this level (items turn some of them on)
	[SerializeField]
	private bool _heroCanAuraBurn;
	[SerializeField]
	private bool _heroCanAuraColdSlow;
	[SerializeField]
	private bool _heroCanAuraLightning;
	[SerializeField]
	private bool _heroCanCMB;
	[SerializeField]
	private bool _heroCanEnergyBeam;
	[SerializeField]
	private bool _heroCanFireWall = true;
	[SerializeField]
	private bool _heroCanFrostNova = true;
	[SerializeField]
	private bool _heroCanHook;
	[SerializeField]
	private bool _heroCanKnockBackImmunity;
	[SerializeField]
	private bool _heroCanLeap;
	[SerializeField]
	private bool _heroCanMeteor = true;
	[SerializeField]
	private bool _heroCanMeteorStorm;
	[SerializeField]
	private bool _heroCanMirrorImage;
	[SerializeField]
	private bool _heroCanRegenerate;
	[SerializeField]
	private bool _heroCanResurrect = true;
	[SerializeField]
	private bool _heroCanShieldBash = true;
	[SerializeField]
	private bool _heroCanTeleport = true;
	[SerializeField]
	private bool _heroCanTeleportEvade;

	// INTERNAL
	private HeroControl _controlledHero;
	/// <summary>
	/// Starts at zero and is decremented before HeroDeathCR checks it, so without AddToLevelLives
	/// the first death goes straight to the death screen (0 becomes -1).
	/// </summary>
	private int _levelLives;
	/// <summary>
	/// Set to the hero's starting position in Start and moved by UpdateLatestCheckpoint.
	/// </summary>
	private Vector3 _latestCheckpoint;
	/// <summary>
	/// The all-secrets reward in CompleteLevel needs at least one registered secret and a found
	/// count at or above this total.
	/// </summary>
	private int _secretsTotal;
	private int _secretsFound;
	/// <summary>
	/// Set by the first DelayThenLevelComplete call and never reset, so every later request is
	/// ignored.
	/// </summary>
	private bool _levelCompleteBegun;
	/// <summary>
	/// Once true, OnHeroDeath costs no life, and ReviveInvincibilityCR leaves the hero invincible.
	/// </summary>
	private bool _levelComplete;
	private List<HoveringLabel> _hoveringLabelList = new List<HoveringLabel>();
	/// <summary>
	/// A snapshot of the actors taken when a cut scene starts, so the actors that end cut-scene
	/// mode are exactly those that began it, even if the actor list changes in between.
	/// </summary>
	private List<Actor> _cutSceneActorList = new List<Actor>();

	private static LevelControlInGame _instance;
	/// <summary>
	/// Looks up the scene's instance once and caches it; returns null when none exists, and
	/// OnDisable clears the cache so the next access searches again.
	/// </summary>
	public static LevelControlInGame Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(LevelControlInGame)) as LevelControlInGame;
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	#region settings from GlobalSettings
	/// <summary>
	/// Start reads these once to hand them to the actors, so a later change only reaches code that
	/// reads them afterwards, such as LivesPerDiamondUsed in UseDiamonds or CutSceneInfoArr in
	/// BeginCutSceneMode.
	/// </summary>
	public float[] HeroSpeedMultFromPowerLevelArr { get; set; }
	public float CorpseDisappearTime { get; set; }
	public float GoldDropRate { get; set; }
	public float ItemDropRate { get; set; }
	public int LivesPerDiamondUsed { get; set; }
	public bool ActorsRagDollOnKnockBack { get; set; }
	public bool ActorsRagDollOnDeath { get; set; }
	public bool ActorsRagDollOnToss { get; set; }
	public bool NPCsSurviveDespiteHeroLifeLost { get; set; }
	public PerPowerLevel[] CreepArchetypeHealthPerPowerLevelArr { get; set; }
	public PerPowerLevel[] CreepArchetypeDamagePerPowerLevelArr { get; set; }
	public PerPowerLevel[] CreepArchetypeSpeedPerPowerLevelArr { get; set; }
	public float[] TossVelocityPerPowerLevelArr { get; set; }
	public float TossYMult { get; set; }
	public float[] HookSpeedPerPowerLevelArr { get; set; }
	public float[] CreepPowerGivenOnDeathPerPowerLevelArr { get; set; }
	public SpellsMaxRangeSetting SpellsMaxRangeSetting { get; set; }
	public bool NPCProjectilesFindHeightWithRayCasts { get; set; }
	public bool HeroProjectilesFindHeightWithRayCasts { get; set; }
	public bool NPCRayWithTerrainMaskBeforeProjectiles { get; set; }
	public bool NonKnockBackFallDeathGivesPowerPackageToHero { get; set; }
	public bool DeathWithoutICanGainLosePowerGivesPowerPackageToHero { get; set; }
	public int MaxCreepPowerLevel { get; set; }
	/// <summary>
	/// Indexed by the CutScene value in GetCutSceneInfo.
	/// </summary>
	public CutSceneInfo[] CutSceneInfoArr { get; set; }
	public float ArmorHalfWayPoint { get; set; }
	public float HeroBaseDamage { get; set; }
	public float HeroBaseArmor { get; set; }
	public float HeroBaseMoveSpeed { get; set; }
	public float ScoreGivenOnCreepDeath { get; set; }
	public float[] CreepGameLevelHealthMultArr { get; set; }
	public float[] CreepGameLevelDamageMultArr { get; set; }
	public float[] DamageMultPerPowerLevelArrBurnAuraDefault { get; set; }
	public float[] DamageMultPerPowerLevelArrLightningAuraDefault { get; set; }
	public float FireBallRange { get; set; }
	public float FrostNovaRange { get; set; }
	public float MeteorRange { get; set; }
	public float TeleportRange { get; set; }
	#endregion

	#region hero abilities
	public bool HeroCanAuraBurn { get { return _heroCanAuraBurn; } set { _heroCanAuraBurn = value; } }
	public bool HeroCanAuraColdSlow { get { return _heroCanAuraColdSlow; } set { _heroCanAuraColdSlow = value; } }
	public bool HeroCanAuraLightning { get { return _heroCanAuraLightning; } set { _heroCanAuraLightning = value; } }
	public bool HeroCanCMB { get { return _heroCanCMB; } set { _heroCanCMB = value; } }
	public bool HeroCanEnergyBeam { get { return _heroCanEnergyBeam; } set { _heroCanEnergyBeam = value; } }
	public bool HeroCanFireWall { get { return _heroCanFireWall; } set { _heroCanFireWall = value; } }
	public bool HeroCanFrostNova { get { return _heroCanFrostNova; } set { _heroCanFrostNova = value; } }
	public bool HeroCanHook { get { return _heroCanHook; } set { _heroCanHook = value; } }
	public bool HeroCanKnockBackImmunity { get { return _heroCanKnockBackImmunity; } set { _heroCanKnockBackImmunity = value; } }
	public bool HeroCanLeap { get { return _heroCanLeap; } set { _heroCanLeap = value; } }
	public bool HeroCanMeteor { get { return _heroCanMeteor; } set { _heroCanMeteor = value; } }
	public bool HeroCanMeteorStorm { get { return _heroCanMeteorStorm; } set { _heroCanMeteorStorm = value; } }
	public bool HeroCanMirrorImage { get { return _heroCanMirrorImage; } set { _heroCanMirrorImage = value; } }
	public bool HeroCanRegenerate { get { return _heroCanRegenerate; } set { _heroCanRegenerate = value; } }
	public bool HeroCanResurrect { get { return _heroCanResurrect; } set { _heroCanResurrect = value; } }
	public bool HeroCanShieldBash { get { return _heroCanShieldBash; } set { _heroCanShieldBash = value; } }
	public bool HeroCanTeleport { get { return _heroCanTeleport; } set { _heroCanTeleport = value; } }
	public bool HeroCanTeleportEvade { get { return _heroCanTeleportEvade; } set { _heroCanTeleportEvade = value; } }
	#endregion

	#region level state
	public HeroControl ControlledHero
	{
		get
		{
			// Fetched again whenever the cached hero has been destroyed.
			if (_controlledHero == null)
			{
				_controlledHero = HeroControl.Instance;
			}
			return _controlledHero;
		}
	}

	public bool InCutSceneMode { get; private set; }
	public bool CutSceneSkipped { get; private set; }
	public float LevelJustCompletedScore { get; private set; }
	public int LevelJustCompletedLevelRank { get; private set; }

	private string LevelID
	{
		// When _levelID is empty, the loaded scene's name is used as the key for the level's
		// records.
		get { return string.IsNullOrEmpty(_levelID) ? Application.loadedLevelName : _levelID; }
	}
	#endregion

	void Start()
	{
		// With no hero, HandSettingsToActors still runs, and every actor, compared against null,
		// is handled as a creep.
		HeroControl hero = ControlledHero;
		if (hero != null)
		{
			_latestCheckpoint = hero.transform.position;
			hero.OnDeath += OnHeroDeath;
		}
		HandSettingsToActors(hero);
	}

	void OnDestroy()
	{
		if (_controlledHero != null)
		{
			// Removes the subscription made in Start, so the hero no longer calls into a destroyed
			// controller.
			_controlledHero.OnDeath -= OnHeroDeath;
		}
	}

	#region settings to the actors
	// The actors placed in the level get the level's settings, then are initialized; those spawned later
	// get them from their spawn portal.
	private void HandSettingsToActors(HeroControl hero)
	{
		ItemHandler itemHandler = ItemHandler.Instance;
		foreach (Actor actor in ActorListController.Instance.GetActorArr(Team.All))
		{
			// Each actor gets its own try block, so one actor that throws is logged while the
			// remaining actors still get their settings and Initialize.
			try
			{
				// Every actor, the hero included, gets ArmorHalfWayPoint. Initialize runs only
				// after all settings are in place.
				actor.ArmorHalfWayPoint = ArmorHalfWayPoint;
				if (actor != hero)
				{
					HandSettingsToCreep(actor, itemHandler);
				}
				actor.Initialize();
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	/// <summary>
	/// Applies each setting through whichever interfaces the actor implements. The checks are
	/// independent rather than chained, so an actor that implements several gets every matching
	/// setting.
	/// </summary>
	private void HandSettingsToCreep(Actor actor, ItemHandler itemHandler)
	{
		actor.MaxPowerLevel = MaxCreepPowerLevel;
		actor.NonKnockBackFallDeathGivesPowerPackageToHero = NonKnockBackFallDeathGivesPowerPackageToHero;
		actor.DeathWithoutICanGainLosePowerGivesPowerPackageToHero = DeathWithoutICanGainLosePowerGivesPowerPackageToHero;
		actor.SetRagDollOnKnockBack(ActorsRagDollOnKnockBack);
		actor.SetRagDollOnDeath(ActorsRagDollOnDeath);
		actor.SetScoreGivenOnDeath(ScoreGivenOnCreepDeath);
		// A null or empty array leaves the actor's own values in place.
		if (CreepPowerGivenOnDeathPerPowerLevelArr != null && CreepPowerGivenOnDeathPerPowerLevelArr.Length > 0)
		{
			actor.SetPowerGivenOnDeathPerPowerLevel(CreepPowerGivenOnDeathPerPowerLevelArr);
		}

		ICorpseDisappearTimeSettable iCorpseDisappearTimeSettable = actor as ICorpseDisappearTimeSettable;
		if (iCorpseDisappearTimeSettable != null)
		{
			iCorpseDisappearTimeSettable.CorpseDisappearTime = CorpseDisappearTime;
		}
		ICreepHealthMultable iCreepHealthMultable = actor as ICreepHealthMultable;
		if (iCreepHealthMultable != null)
		{
			// A missing or empty multiplier array gives 1, which leaves health unscaled.
			iCreepHealthMultable.InitializeCreepHealthMult(GetGameLevelMult(CreepGameLevelHealthMultArr));
		}
		ICreepDamageMultable iCreepDamageMultable = actor as ICreepDamageMultable;
		if (iCreepDamageMultable != null)
		{
			iCreepDamageMultable.InitializeCreepDamageMult(GetGameLevelMult(CreepGameLevelDamageMultArr));
		}
		IHealthPerPowerLevelSettable iHealthPerPowerLevelSettable = actor as IHealthPerPowerLevelSettable;
		if (iHealthPerPowerLevelSettable != null)
		{
			float[] arr = GetArchetypeArr(CreepArchetypeHealthPerPowerLevelArr, iHealthPerPowerLevelSettable.CreepArchetype);
			if (arr != null)
			{
				iHealthPerPowerLevelSettable.SetHealthPerPowerLevel(arr);
			}
		}
		IDamagePerPowerLevelSettable iDamagePerPowerLevelSettable = actor as IDamagePerPowerLevelSettable;
		if (iDamagePerPowerLevelSettable != null)
		{
			float[] arr = GetArchetypeArr(CreepArchetypeDamagePerPowerLevelArr, iDamagePerPowerLevelSettable.CreepArchetype);
			if (arr != null)
			{
				iDamagePerPowerLevelSettable.SetDamagePerPowerLevel(arr);
			}
		}
		ICreepSpeedMultFromPowerSettable iCreepSpeedMultFromPowerSettable = actor as ICreepSpeedMultFromPowerSettable;
		if (iCreepSpeedMultFromPowerSettable != null)
		{
			float[] arr = GetArchetypeArr(CreepArchetypeSpeedPerPowerLevelArr, iCreepSpeedMultFromPowerSettable.CreepArchetype);
			if (arr != null)
			{
				iCreepSpeedMultFromPowerSettable.SetSpeedMultPerPowerLevel(arr);
			}
		}
		ILiveDespiteLifeLostSettable iLiveDespiteLifeLostSettable = actor as ILiveDespiteLifeLostSettable;
		if (iLiveDespiteLifeLostSettable != null)
		{
			iLiveDespiteLifeLostSettable.SetLiveDespiteLifeLost(NPCsSurviveDespiteHeroLifeLost);
		}
		ITossable iTossable = actor as ITossable;
		if (iTossable != null)
		{
			iTossable.SetRagDollOnToss(ActorsRagDollOnToss);
		}
		ICanDropItemsAndGold iCanDropItemsAndGold = actor as ICanDropItemsAndGold;
		if (iCanDropItemsAndGold != null)
		{
			iCanDropItemsAndGold.ItemHandler = itemHandler;
			iCanDropItemsAndGold.SetDropRateGold(GoldDropRate);
			iCanDropItemsAndGold.SetDropRateItems(ItemDropRate);
		}
		ICreepProjectileHeightFindingSettable iCreepProjectileHeightFindingSettable = actor as ICreepProjectileHeightFindingSettable;
		if (iCreepProjectileHeightFindingSettable != null)
		{
			iCreepProjectileHeightFindingSettable.SetProjectilesUseHeightFindingRayCasts(NPCProjectilesFindHeightWithRayCasts);
		}

		NPCGeneric npc = actor as NPCGeneric;
		if (npc != null)
		{
			npc.TossYMult = TossYMult;
			npc.SetTossVelocityPerPowerLevelArr(TossVelocityPerPowerLevelArr);
			npc.SetHookSpeedPerPowerLevelArr(HookSpeedPerPowerLevelArr);
		}
		// A portal keeps the full per-archetype arrays and the toss and hook settings for the
		// minions it spawns later.
		SpawnPortal portal = actor as SpawnPortal;
		if (portal != null)
		{
			portal.SetArchetypeCreepHealthPerPowerLevelArr(CreepArchetypeHealthPerPowerLevelArr);
			portal.SetArchetypeCreepDamagePerPowerLevelArr(CreepArchetypeDamagePerPowerLevelArr);
			portal.SetArchetypeCreepSpeedPerPowerLevelArr(CreepArchetypeSpeedPerPowerLevelArr);
			portal.MinionTossYMult = TossYMult;
			portal.MinionTossVelocityPerPowerLevelArr = TossVelocityPerPowerLevelArr;
			portal.MinionHookSpeedPerPowerLevelArr = HookSpeedPerPowerLevelArr;
			portal.MinionRagDollOnToss = ActorsRagDollOnToss;
		}
	}

	/// <summary>
	/// Returns the entry for _gameLevel. For example, with [1, 1.5, 2], a _gameLevel of 5 clamps to
	/// index 2 and gives 2, and a negative value gives 1.
	/// </summary>
	private float GetGameLevelMult(float[] multArr)
	{
		if (multArr == null || multArr.Length == 0)
		{
			return 1f;
		}
		return multArr[Mathf.Clamp(_gameLevel, 0, multArr.Length - 1)];
	}

	// The level's array for this archetype, or null when the level has none (the actor keeps its own).
	private float[] GetArchetypeArr(PerPowerLevel[] perArchetypeArr, CreepArchetype archetype)
	{
		// The archetype's enum value is the index into the per-archetype array.
		int index = (int)archetype;
		if (perArchetypeArr == null || index >= perArchetypeArr.Length || perArchetypeArr[index] == null)
		{
			return null;
		}
		float[] arr = perArchetypeArr[index].FloatArr;
		// An empty FloatArr counts as none, so the actor keeps its own values.
		return arr.Length > 0 ? arr : null;
	}
	#endregion

	#region lives and checkpoints
	public void AddToLevelLives(int lives)
	{
		// Not clamped, so a negative argument takes lives away.
		_levelLives += lives;
	}

	public void UpdateLatestCheckpoint(Vector3 position)
	{
		_latestCheckpoint = position;
	}

	// A death costs a life; while lives are left the hero comes back at the latest checkpoint, otherwise
	// the death screen shows.
	private void OnHeroDeath(Actor hero)
	{
		// After completion a death costs no life and starts no revive.
		if (_levelComplete)
		{
			return;
		}
		// The decrement happens before the delay. For example, with 2 lives the hero drops to 1
		// and is revived; with 1 life the hero drops to 0 and the death screen follows.
		_levelLives--;
		StartCoroutine(HeroDeathCR());
	}

	private IEnumerator HeroDeathCR()
	{
		yield return new WaitForSeconds(_reviveDelay);
		// Stops if this controller was destroyed during the wait.
		if (this == null)
		{
			yield break;
		}
		// The count is read after the wait, so lives added during the delay still count.
		if (_levelLives > 0)
		{
			ReviveHeroAtLatestCheckpoint();
		}
		else if (_onDeathGUIController != null)
		{
			_onDeathGUIController.ShowDeathScreen(_letsResurrectTutorial);
		}
	}

	// From the death screen: diamonds buy LivesPerDiamondUsed lives and the hero comes back; free in the tutorial.
	public void UseDiamonds(bool tutorialMode)
	{
		HeroControl hero = ControlledHero;
		// Acts only on a corpse, so a second tap after the hero is already back buys nothing.
		if (hero == null || hero.State != ActorState.Corpse)
		{
			return;
		}
		// In tutorial mode no diamonds are checked or taken.
		if (!tutorialMode && !PayDiamondsForLives())
		{
			return;
		}
		// The revive itself costs no life; the next death subtracts one from the bought lives.
		_levelLives += LivesPerDiamondUsed;
		ReviveHeroAtLatestCheckpoint();
	}

	// Without enough diamonds the death screen shows the not-enough-money alert instead.
	private bool PayDiamondsForLives()
	{
		ItemHandler itemHandler = ItemHandler.Instance;
		// For example, with 0 diamonds and a price of 1, the alert shows, nothing is taken and no
		// revive follows.
		if (itemHandler.Diamonds < _diamondsPerLivesBought)
		{
			if (_onDeathGUIController != null)
			{
				_onDeathGUIController.ShowNotEnoughMoneyAlert();
			}
			return false;
		}
		itemHandler.Diamonds -= _diamondsPerLivesBought;
		return true;
	}

	private void ReviveHeroAtLatestCheckpoint()
	{
		HeroControl hero = ControlledHero;
		if (hero == null)
		{
			return;
		}
		// Enemy NPCs are cleared before the hero reappears at the checkpoint.
		RemoveCreepsThatDieWithHeroLife(hero);
		hero.transform.position = _latestCheckpoint;
		if (hero.rigidbody != null)
		{
			// Zeroing both velocities keeps momentum from before the death from carrying the hero
			// away from the checkpoint.
			hero.rigidbody.velocity = Vector3.zero;
			hero.rigidbody.angularVelocity = Vector3.zero;
		}
		hero.AttemptState(ActorState.BeingRessurected);
		hero.AttemptState(ActorState.Idle);
		// Heals by TotalHealth once the hero has asked to leave the Corpse state.
		hero.AcceptHealing(hero.TotalHealth);
		// The hero is added back to ActorListController, so later lookups through it, such as the
		// cut scene's actor snapshot, include the hero again.
		ActorListController.Instance.AddToActorList(hero);
		if (_reviveInvincibleTime > 0f)
		{
			StartCoroutine(ReviveInvincibilityCR(hero));
		}
	}

	private void RemoveCreepsThatDieWithHeroLife(HeroControl hero)
	{
		// Only the hero's enemy teams are checked. NPCs whose LiveDespiteLifeLost is true stay;
		// HandSettingsToCreep set that flag from NPCsSurviveDespiteHeroLifeLost.
		foreach (Actor actor in ActorListController.Instance.GetActorArr(hero.EnemyTeams))
		{
			NPCGeneric npc = actor as NPCGeneric;
			if (npc != null && !npc.LiveDespiteLifeLost)
			{
				npc.DestroySelf();
			}
		}
	}

	private IEnumerator ReviveInvincibilityCR(HeroControl hero)
	{
		hero.Invincible = true;
		yield return new WaitForSeconds(_reviveInvincibleTime);
		if (this == null || hero == null)
		{
			yield break;
		}
		// After completion the hero stays invincible, as CompleteLevel set.
		if (!_levelComplete)
		{
			hero.Invincible = false;
		}
	}

	public void RestartLevel()
	{
		// Resets the time scale before loading, so the reloaded scene does not keep whatever scale
		// was in force.
		Time.timeScale = 1f;
		// SceneLoader reads the LevelToLoad key; the current scene's name reloads this level.
		PlayerPrefs.SetString("LevelToLoad", Application.loadedLevelName);
		Application.LoadLevel("SceneLoader");
	}
	#endregion

	#region secrets and labels
	public void AddToSecretsTotal()
	{
		_secretsTotal++;
	}

	public void AddToSecretsFound()
	{
		_secretsFound++;
	}

	public void AddToHoveringLabelCollection(HoveringLabel hoveringLabel)
	{
		// Destroyed labels are pruned first, and the Contains check keeps each label in the list
		// once.
		_hoveringLabelList.RemoveAll(label => label == null);
		if (!_hoveringLabelList.Contains(hoveringLabel))
		{
			_hoveringLabelList.Add(hoveringLabel);
		}
	}

	private void TurnHoveringLabels(bool on)
	{
		_hoveringLabelList.RemoveAll(label => label == null);
		foreach (HoveringLabel hoveringLabel in _hoveringLabelList)
		{
			if (on)
			{
				hoveringLabel.TurnOn();
			}
			else
			{
				hoveringLabel.TurnOff();
			}
		}
	}
	#endregion

	#region cut scenes
	// The screen fades to the cut scene's colour, the clip plays (with its dialogue) while every actor
	// waits in cut-scene mode, then the screen fades again and the game goes on. Skipping ends it at once.
	public void BeginCutSceneMode(CutScene cutScene)
	{
		// A second cut scene is ignored while one is running, and CutScene.Nothing never plays.
		if (InCutSceneMode || cutScene == CutScene.Nothing)
		{
			return;
		}
		CutSceneInfo info = GetCutSceneInfo(cutScene);
		if (info == null)
		{
			return;
		}
		StartCoroutine(CutSceneCR(info));
	}

	public void ButtonSkipCutSceneClicked()
	{
		if (InCutSceneMode)
		{
			// Only sets the flag; each wait loop in the cut-scene coroutines sees it on its next
			// frame and ends.
			CutSceneSkipped = true;
		}
	}

	private CutSceneInfo GetCutSceneInfo(CutScene cutScene)
	{
		int index = (int)cutScene;
		if (CutSceneInfoArr == null || index >= CutSceneInfoArr.Length)
		{
			return null;
		}
		return CutSceneInfoArr[index];
	}

	private IEnumerator CutSceneCR(CutSceneInfo info)
	{
		InCutSceneMode = true;
		// The flag is cleared only here, so after a skip it stays true until the next cut scene
		// begins.
		CutSceneSkipped = false;
		_cutSceneActorList.Clear();
		_cutSceneActorList.AddRange(ActorListController.Instance.GetActorArr(Team.All));
		foreach (Actor actor in _cutSceneActorList)
		{
			actor.BeginCutSceneMode();
		}
		TurnHoveringLabels(false);
		NGUITools.SetActive(_hudGroup, false);
		NGUITools.SetActive(_buttonSkipCutSceneGO, true);
		if (_screenColorEffectsGUIController != null)
		{
			_screenColorEffectsGUIController.InitiateCutSceneScreenColorEffect(info.FadeInTimeBegin, info.BlackScreenDelayBegin, info.FadeOutTimeBegin, info.ColorBegin);
		}

		// The clip starts only after the opening fade-in time has passed.
		yield return StartCoroutine(WaitUnlessCutSceneSkippedCR(info.FadeInTimeBegin));
		if (this == null)
		{
			yield break;
		}

		if (!CutSceneSkipped)
		{
			AnimationClip clip = info.AnimationClip;
			if (_cutSceneAnimation != null && clip != null)
			{
				// A clip with an empty name is registered under "CutScene".
				string clipName = string.IsNullOrEmpty(clip.name) ? "CutScene" : clip.name;
				_cutSceneAnimation.AddClip(clip, clipName);
				_cutSceneAnimation.Play(clipName);
			}
			// The dialogue waits for the black-screen delay unless it is drawn in front of the
			// black screen.
			float dialogueDelay = info.PutDialogueInFrontOfBlackScreenBegin ? 0f : info.BlackScreenDelayBegin;
			float length = GetCutSceneLength(info, dialogueDelay);
			if (info.HasDialogue)
			{
				// The dialogue gets the cut scene's length minus its delay, so the lines end when
				// the cut scene does.
				StartCoroutine(CutSceneDialogueCR(info, dialogueDelay, length - dialogueDelay));
			}
			yield return StartCoroutine(WaitUnlessCutSceneSkippedCR(length));
			if (this == null)
			{
				yield break;
			}
		}

		// A skip jumps past the closing fade as well, straight to EndCutScene.
		if (!CutSceneSkipped)
		{
			if (_screenColorEffectsGUIController != null)
			{
				_screenColorEffectsGUIController.InitiateCutSceneScreenColorEffect(info.FadeInTimeEnd, 0f, info.FadeOutTimeEnd, info.ColorEnd);
			}
			yield return StartCoroutine(WaitUnlessCutSceneSkippedCR(info.FadeInTimeEnd));
			if (this == null)
			{
				yield break;
			}
		}

		EndCutScene();
	}

	/// <summary>
	/// Examples: with manual timing, a 5 s clip, a delay of 1 and a largest end time of 6 give
	/// max(5, 7) = 7. With automatic timing, a 2 s clip, a delay of 3, 4 lines and 3 s per line
	/// give 3 + 12 = 15, while a 10 s clip with the same delay stays at 10.
	/// </summary>
	private float GetCutSceneLength(CutSceneInfo info, float dialogueDelay)
	{
		float length = info.AnimationClip != null ? info.AnimationClip.length : 0f;
		string[] dialogueArr = info.DialogueArr;
		if (!info.HasDialogue || dialogueArr == null || dialogueArr.Length == 0)
		{
			return length;
		}
		if (info.ManualDialogueTiming && info.ManualDialogueEndTimesArr != null && info.ManualDialogueEndTimesArr.Length > 0)
		{
			return Mathf.Max(length, dialogueDelay + Mathf.Max(info.ManualDialogueEndTimesArr));
		}
		if (length <= dialogueDelay)
		{
			return dialogueDelay + dialogueArr.Length * _secondsPerDialogueLine;
		}
		return length;
	}

	private IEnumerator WaitUnlessCutSceneSkippedCR(float duration)
	{
		float tracker = 0f;
		while (tracker < duration && !CutSceneSkipped)
		{
			// Uses scaled time, so a time scale of zero holds the wait.
			tracker += Time.deltaTime;
			yield return null;
			if (this == null)
			{
				yield break;
			}
		}
	}

	// The lines show one after the other: at their own times, or sharing the time evenly.
	private IEnumerator CutSceneDialogueCR(CutSceneInfo info, float delay, float duration)
	{
		string[] dialogueArr = info.DialogueArr;
		// The center label is used only when the cut scene asks for it and the label exists.
		UILabel label = info.TextInScreenCenter && _cutSceneDialogueLabelCenter != null ? _cutSceneDialogueLabelCenter : _cutSceneDialogueLabel;
		if (dialogueArr == null || dialogueArr.Length == 0 || label == null)
		{
			yield break;
		}
		if (info.PutDialogueInFrontOfBlackScreenBegin && _screenColorEffectsGUIController != null)
		{
			// Puts the text one depth above the screen-colour sprite, so the fade does not cover
			// it.
			label.depth = _screenColorEffectsGUIController.ScreenColorSpriteDepth + 1;
		}
		float[] startTimesArr = info.ManualDialogueStartTimesArr;
		float[] endTimesArr = info.ManualDialogueEndTimesArr;
		float lineTime = duration / dialogueArr.Length;
		// The tracker starts at minus the delay, so all line times count from after the delay. For
		// example, a delay of 1, a duration of 6 and 3 lines give 2 s per line; the first line
		// shows from 1 s to 3 s after the coroutine starts.
		float tracker = -delay;
		for (int i = 0; i < dialogueArr.Length; i++)
		{
			float start = lineTime * i;
			float end = lineTime * (i + 1);
			// Manual times are used for a line only when both arrays reach its index; otherwise
			// the line takes its even share.
			if (info.ManualDialogueTiming && startTimesArr != null && endTimesArr != null && i < startTimesArr.Length && i < endTimesArr.Length)
			{
				start = startTimesArr[i];
				end = endTimesArr[i];
			}
			while (tracker < start)
			{
				// On a skip or the end of the cut scene, the current line is hidden and the
				// remaining lines are dropped.
				if (!InCutSceneMode || CutSceneSkipped)
				{
					NGUITools.SetActive(label.gameObject, false);
					yield break;
				}
				tracker += Time.deltaTime;
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			// Dialogue entries are localization keys, looked up when the line is shown.
			label.text = Localization.instance.Get(dialogueArr[i]);
			NGUITools.SetActive(label.gameObject, true);
			while (tracker < end)
			{
				if (!InCutSceneMode || CutSceneSkipped)
				{
					NGUITools.SetActive(label.gameObject, false);
					yield break;
				}
				tracker += Time.deltaTime;
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			NGUITools.SetActive(label.gameObject, false);
		}
	}

	/// <summary>
	/// Undoes CutSceneCR's setup. It also runs after a skip, because the coroutine falls through to
	/// it.
	/// </summary>
	private void EndCutScene()
	{
		if (_cutSceneAnimation != null)
		{
			_cutSceneAnimation.Stop();
		}
		foreach (Actor actor in _cutSceneActorList)
		{
			// Actors destroyed during the cut scene are skipped.
			if (actor != null)
			{
				actor.EndCutSceneMode();
			}
		}
		_cutSceneActorList.Clear();
		if (_cutSceneDialogueLabel != null)
		{
			NGUITools.SetActive(_cutSceneDialogueLabel.gameObject, false);
		}
		if (_cutSceneDialogueLabelCenter != null)
		{
			NGUITools.SetActive(_cutSceneDialogueLabelCenter.gameObject, false);
		}
		NGUITools.SetActive(_buttonSkipCutSceneGO, false);
		NGUITools.SetActive(_hudGroup, true);
		TurnHoveringLabels(true);
		InCutSceneMode = false;
	}
	#endregion

	#region level complete
	public void DelayThenLevelComplete(float delay, NPCGeneric lastKilled)
	{
		// Only the first request starts the countdown.
		if (_levelCompleteBegun)
		{
			return;
		}
		_levelCompleteBegun = true;
		StartCoroutine(DelayThenLevelCompleteCR(delay));
	}

	// The level is complete a while after the last of its NPCs died.
	public void DelayThenLevelComplete(NPCGeneric lastKilled)
	{
		float delay = _levelCompleteDelayAfterLastKill;
		if (lastKilled != null)
		{
			// For example, with a 2 s setting and an NPC that died 0.5 s ago, the wait is 1.5 s;
			// if it died 3 s ago, the value -1 is clamped to 0.
			delay -= Time.time - lastKilled.TimeOfDeath;
		}
		DelayThenLevelComplete(Mathf.Max(0f, delay), lastKilled);
	}

	private IEnumerator DelayThenLevelCompleteCR(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (this == null)
		{
			yield break;
		}
		// a hero who died meanwhile must be back first
		HeroControl hero = ControlledHero;
		// Waits frame by frame while the hero is a corpse, so completion never happens if the hero
		// stays dead.
		while (hero != null && hero.State == ActorState.Corpse)
		{
			yield return null;
			if (this == null)
			{
				yield break;
			}
		}
		CompleteLevel();
	}

	private void CompleteLevel()
	{
		// Set first, so OnHeroDeath ignores any death from here on.
		_levelComplete = true;
		string levelID = LevelID;
		float score = 0f;
		int rank = 0;
		HeroControl hero = ControlledHero;
		if (hero != null)
		{
			// The hero is made invincible for the rest of the level.
			hero.Invincible = true;
			if (_secretsTotal > 0 && _secretsFound >= _secretsTotal)
			{
				hero.AssignAllSecretsFound(levelID);
			}
			// The bonus is added before the score is read, so it counts toward the rank and the
			// saved best score.
			if (hero.CheckRewardAssignPerfectRun(levelID))
			{
				hero.AddToScore(_perfectRunScoreBonus);
			}
			score = hero.Score;
			rank = GetRankForScore(score);
			hero.CheckAssignHighestScore(levelID, score);
			hero.CheckAssignHighestDamage(levelID, hero.DamageDealtThisLevel);
			hero.CheckAssignHighestRank(levelID, rank);
		}
		LevelJustCompletedScore = score;
		LevelJustCompletedLevelRank = rank;
		// Progress is raised and saved even when no hero exists, with a score and rank of 0.
		LevelsHandler.Instance.IncrementHighestLevelCompleted();
		SaveLoadHandler.Instance.Save();
		if (_levelCompleteGUIController != null)
		{
			_levelCompleteGUIController.ShowLevelComplete(score, rank);
		}
	}

	// The rank is the number of score thresholds reached.
	private int GetRankForScore(float score)
	{
		// The rank is one more than the last index whose threshold the score reaches; with
		// ascending thresholds this equals the count reached. A score of 0 against the default
		// thresholds gives 1, and a negative score gives 0.
		int rank = 0;
		if (_scoreNeededForRankArr == null)
		{
			return rank;
		}
		for (int i = 0; i < _scoreNeededForRankArr.Length; i++)
		{
			if (score >= _scoreNeededForRankArr[i])
			{
				rank = i + 1;
			}
		}
		return rank;
	}
	#endregion
}
