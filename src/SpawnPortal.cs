/*
 * Acts as a destructible portal actor that instantiates minion and boss prefabs, configures each
 * one from its own settings, and keeps its own power-scaled health. SpawnActor is the single
 * pipeline every spawn goes through: it copies power level, multipliers, per-power-level arrays,
 * drop rates, rag doll flags and team onto the new actor, then initializes it and tracks it until
 * its OnDeath fires. Spawns come from three paths: SpawnMinion on demand near a hero (cooldown,
 * cap and range gated), SpawnBoss, and Update, which drives timed defend waves after BeginWave or
 * randomly paced endless waves after BeginEndlessWave. _currentDefendWave, _defendModePaused and
 * _spawnController are the shared state those two wave paths read. Awake must run before
 * Initialize, and Die re-registers ApplyTags so the A* graph reopens the portal's area before a
 * one-frame deferred destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 *  This NPC controls the creation, spawning, destruction and health of the Minions, including bosses
 */

public class SpawnPortal : Actor, ICanDropItemsAndGold, ICorpseDisappearTimeSettable, ICreepDamageMultable, ICreepHealthMultable, ICreepSpeedMultFromPowerSettable, 
IDamagePerPowerLevelSettable, IHealthPerPowerLevelSettable, IInvincibleUntargettable, ILiveDespiteLifeLostSettable, IPowerGivenOnDeathPerPowerLevelSettable,
IPowerLevelUpdatable
{
	/// <summary>
	/// Inspector config for endless mode: the bounds for the random gap between single endless
	/// spawns, and the pool of waves that BeginEndlessWave picks from at random each wave.
	/// CopyDefenseDataToEndlessMode can rebuild the pool from the ten defend waves.
	/// </summary>
	[System.Serializable]
	private class EndlessModeInfo
	{
		[SerializeField]
		private float _minRandomDelay = .5f;
		[SerializeField]
		private float _maxRandomDelay = 1.5f;
		[SerializeField]
		private EndlessWave[] _waves = new EndlessWave[0];

        public EndlessModeInfo()
        {

        }

        /// <summary>
        /// Used as the exclusive upper bound of Random.Range(int, int) in BeginEndlessWave, so with
        /// 3 waves the chosen index is 0, 1 or 2.
        /// </summary>
        public int WavesLength
        {
            get
            {
                return _waves.Length;
            }
        }

        public EndlessWave[] Waves
        {
            get
            {
                return _waves;
            }
            set
            {
                _waves = value;
            }
        }

        /// <summary>
        /// Paired with MaxRandomDelay in Random.Range(float, float), which includes both ends, so
        /// with the defaults each gap falls between 0.5 and 1.5 seconds.
        /// </summary>
        public float MinRandomDelay
        {
            get
            {
                return _minRandomDelay;
            }
        }

        public float MaxRandomDelay
        {
            get
            {
                return _maxRandomDelay;
            }
        }
	}

	/// <summary>
	/// One candidate set of minion prefabs for an endless wave; BeginEndlessWave skips null entries
	/// when it fills the spawn list.
	/// </summary>
	[System.Serializable]
	private class EndlessWave
	{
		[SerializeField]
		private GameObject[] _minions;

        public EndlessWave()
        {

        }

        public GameObject[] Minions
        {
            get
            {
                return _minions;
            }
            set
            {
                _minions = value;
            }
        }
	}

	// INTERNAL
	private float _defendSpawnDelayTracker;

	/// <summary>
	/// Assigned only by BeginWave and BeginEndlessWave. Update tests _currentDefendWave &gt;= 0
	/// before calling CanSpawnMoreDefendMinions, and that field leaves -1 only in those same two
	/// methods, so this reference is not dereferenced before a wave begins.
	/// </summary>
	private SpawnController _spawnController;
    /// <summary>
    /// Seconds to wait before the next single endless spawn. It is rerolled after each endless
    /// spawn and again at the start of each endless wave.
    /// </summary>
    private float _endlessRandomSpawnDelay;
	/// <summary>
	/// Accumulates deltaTime between endless spawns and is reset only when a spawn happens;
	/// BeginEndlessWave resets _defendSpawnDelayTracker, not this one.
	/// </summary>
	private float _endlessSpawnDelayTracker;

	// OVERVIEW
	// SET
	[SerializeField]
	private EndlessModeInfo _endlessModeInfo = new EndlessModeInfo();

	/// <summary>
	/// Prefab pool for SpawnMinion, which picks one entry uniformly at random on each call.
	/// </summary>
	[SerializeField]
	private GameObject[] _npcsToSpawnPrefabs;
	/// <summary>
	/// Seconds after any SpawnActor call before SpawnMinion may spawn again. Update counts it only
	/// when the defend spawning branch is not active.
	/// </summary>
	[SerializeField]
	private float _spawnCooldown;
	/// <summary>
	/// Percent chance from 0 to 100. Die compares it against Random.Range(0, 100), so 30 drops on
	/// roughly 30% of deaths; the same value is forwarded to every minion that can drop items.
	/// </summary>
	[SerializeField]
	private float _dropRateItems = 30f;
	/// <summary>
	/// Example: a collider 2 x 2 x 2 with 0.5 here gives a graph update box of 2.5 x 2.5 x 2.5
	/// around the same center.
	/// </summary>
	[SerializeField]
	private float _tagBoundIncrease = 0.5f; // Used for A* recalculation
	// initialized to 1f, used for Hard Mode
	private float _creepHealthMult = 1f;
	// initialized to 1f, used for Hard Mode
	private float _creepDamageMult = 1f;
	/// <summary>
	/// Exposed through CreepArchetype; the portal's own archetype, separate from the archetype each
	/// minion reports for the table lookups in SpawnActor.
	/// </summary>
	[SerializeField]
	private CreepArchetype _archetype;
	[SerializeField]
	private DropPool _dropPool;
	/// <summary>
	/// A marker object whose position Awake reads once before destroying it; afterwards only
	/// _spawnPointLocation is used.
	/// </summary>
	[SerializeField]
	private GameObject _spawnPointGO;
	/// <summary>
	/// SpawnMinion refuses when the hero is at or beyond this distance from the portal; the range
	/// is also drawn as a selection gizmo.
	/// </summary>
	[SerializeField]
	private float _spawnAggroRange = 20f;
	/// <summary>
	/// Copied onto each NPCGeneric minion as its AggroRange.
	/// </summary>
	[SerializeField]
    private float _minionAggroRange = 20f;
	/// <summary>
	/// When one of these three minion flags is true, SpawnActor hands the portal's own inspector
	/// array to minions; when false, it looks the array up in the archetype table using the
	/// minion's own CreepArchetype.
	/// </summary>
	[SerializeField]
	private bool _minionGlobalOverrideHealthPerPowerLevel;
	[SerializeField]
	private bool _minionGlobalOverrideDamagePerPowerLevel;
	[SerializeField]
	private bool _minionGlobalOverrideSpeedMultPerPowerLevel;
	/// <summary>
	/// When true, SetHealthPerPowerLevel ignores incoming arrays and the inspector's
	/// _portalHealthPerPowerLevelArr is kept.
	/// </summary>
	[SerializeField]
	private bool _portalGlobalOverrideHealthPerPowerLevel;
	/// <summary>
	/// NoOverride passes through the value given to SetLiveDespiteLifeLost; Live and Die force it
	/// to true or false regardless of that value.
	/// </summary>
	[SerializeField]
	private GlobalOverrideLiveDespiteHeroDeath _minionGlobalOverrideLiveDespiteHeroLifeLost;
	// initialized to false
    private bool _minionLiveDespiteHeroLifeLost = false;
	/// <summary>
	/// Minion cap per power level, clamped to the array ends. It is read only once, in Initialize,
	/// so a later UpdatePowerLevel does not change the cap.
	/// </summary>
	[SerializeField]
	private int[] _localMaxMinionsPerPowerLevelArr;
	/// <summary>
	/// When true, spawned actors receive _minionGlobalOverrideScoreGivenOnDeathFloat as their score
	/// instead of the portal's own _scoreGivenOnDeath.
	/// </summary>
	[SerializeField]
	private bool _minionGlobalOverrideScoreGivenOnDeath;
	[SerializeField]
	private float _minionGlobalOverrideScoreGivenOnDeathFloat;

	// PRIVATE FIELDS
	private List<Actor> _localMinionList = new List<Actor>();
	/// <summary>
	/// Compared with the living minion count in SpawnMinion. When the per-level array is empty this
	/// is 0, and since a count is never below 0, SpawnMinion then never spawns.
	/// </summary>
	private int _localMaxMinions;
	// initialized to false
	private bool _minionRagDollOnKnockBack = false;
	// initialized to defaults below
	private bool _minionRagDollOnDeath= false;
	/// <summary>
	/// Forwarded to each spawned actor that implements ICorpseDisappearTimeSettable.
	/// </summary>
	private float _corpseDisappearTime = 10f;
	/// <summary>
	/// Stored by SetPowerGivenOnDeathPerPowerLevel and passed unchanged to each spawned actor,
	/// which picks its own entry by its own power level.
	/// </summary>
	private float[] _powerGivenOnDeathPerPowerLevelArr;
	/// <summary>
	/// Handed to StartDefendMode on NPCGeneric minions spawned while _defendMode is true.
	/// </summary>
	private Vector3 _defendPoint = Vector3.zero;

    /// <summary>
    /// Used for minions only when _minionGlobalOverrideHealthPerPowerLevel is true; the damage and
    /// speed arrays below follow their matching flags the same way.
    /// </summary>
    [SerializeField]
    private float[] _minionHealthPerPowerLevelArr;
    [SerializeField]
    private float[] _minionDamagePerPowerLevelArr;
    [SerializeField]
    private float[] _minionSpeedMultPerPowerLevelArr;
    /// <summary>
    /// Portal base health by power level. AssignHealthFromPowerLevel clamps the index into range
    /// but reads entry 0 at minimum, so the array needs at least one entry.
    /// </summary>
    [SerializeField]
    private float[] _portalHealthPerPowerLevelArr;
    [SerializeField]
    private float[] _portalDamagePerPowerLevelArr;
    /// <summary>
    /// Cached spawn point position; also the fallback location when defend or endless spawns find
    /// no free spot.
    /// </summary>
    private Vector3 _spawnPointLocation;
    /// <summary>
    /// Cooldown bookkeeping: SpawnActor sets _onSpawnCooldown, and Update adds deltaTime here until
    /// _spawnCooldown is reached, then clears both.
    /// </summary>
    private float _spawnCDTracker;
    /// <summary>
    /// Percent chance set only through SetDropRateGold; used by Die and forwarded to minions that
    /// can drop.
    /// </summary>
    private float _dropRateGold;
    private bool _onSpawnCooldown;
    private int _length;
    /// <summary>
    /// Scratch fields that hold the most recent spawn only and are overwritten on the next call.
    /// </summary>
    private int _randomPrefabIndex; 
    private GameObject _instantiatedGO;
    private Actor _actor;
    private IPowerLevelSettable iPowerLevelSettable; // necessary because Tier2Boss and Tier3Boss don't inherit from NPCDestroyable
    /// <summary>
    /// Each interface field below holds the last spawned actor cast to that interface, or null if
    /// the actor lacks it; none of them track minions beyond a single SpawnActor call.
    /// </summary>
    private ICreepDamageMultable iCreepDamageMultable;
    private ICreepHealthMultable iCreepHealthMultable;
    private ICreepSpeedMultFromPowerSettable _iCreepSpeedMultFromPowerSettable;
    private ICorpseDisappearTimeSettable iCorpseDisappearTimeSettable;
    private ICanDropItemsAndGold _iCanDropItemsAndGold;
    private ItemHandler _itemHandler;
    private IPowerGivenOnDeathPerPowerLevelSettable _iPowerGivenOnDeathPerPowerLevelSettable;
    private IHealthPerPowerLevelSettable _iHealthPerPowerLevelSettable;
    private IDamagePerPowerLevelSettable _iDamagePerPowerLevelSettable;
    private ILiveDespiteLifeLostSettable _iLiveDespiteLifeLostSettable;
    /// <summary>
    /// Set true by Die. While true, ApplyTags marks the portal's bounds walkable and DestroySelf
    /// defers itself; ApplyTags resets it to false after its graph update.
    /// </summary>
    private bool _waitBeforeDestroySelf = false;
    /// <summary>
    /// Archetype tables indexed by the minion's (int)CreepArchetype. They must be set through the
    /// SetArchetype... methods before spawning any minion whose matching override flag is false.
    /// </summary>
    private PerPowerLevel[] _creepArchetypeHealthPerPowerLevelArr;
    private PerPowerLevel[] _creepArchetypeDamagePerPowerLevelArr;
    private PerPowerLevel[] _creepArchetypeSpeedPerPowerLevelArr;
    /// <summary>
    /// Base health for the current power level before _creepHealthMult is applied.
    /// </summary>
    private float _healthFromPower;
    /// <summary>
    /// Created lazily on the first hit that does not kill, and destroyed on death.
    /// </summary>
    private HealthBar _healthBar;
    private bool _minionRagDollOnToss;
    private float[] _minionTossVelocityPerPowerLevelArr;
    private float[] _minionHookSpeedPerPowerLevelArr;
    /// <summary>
    /// Optional component looked up in Awake; UpdatePowerLevel feeds it the ratio of power level to
    /// max power level.
    /// </summary>
    E_Control_ModifyMaterialColorLevelUp _modifyMaterialLevel;
    private float _minionTossYMult;
    /// <summary>
    /// Defend mode gates Update's delay-driven spawning and StartDefendMode on minions. Endless
    /// mode, once set by BeginEndlessWave, is not cleared anywhere here and takes precedence in
    /// Update.
    /// </summary>
    private bool _defendMode;
    private bool _endlessMode;
    /// <summary>
    /// Added to the base creep multipliers for endless spawns. Example: BeginEndlessWave with waves
    /// 0, 1 and 2 gives health +2.0 and damage +4.6, so with base 1 a minion gets multipliers 3.0
    /// and 5.6.
    /// </summary>
    private float _endlessWaveHealthMult;
    private float _endlessWaveDamageMult;
    /// <summary>
    /// Prefabs still to spawn in the current endless wave. Each spawn removes its entry, so the
    /// count reaching 0 means the wave is exhausted.
    /// </summary>
    private List<GameObject> _endlessWaveEnemyList = new List<GameObject>();
    /// <summary>
    /// Reset to -1 at the start of each endless wave.
    /// </summary>
    private int _lastAlreadySpawnedMinionIndex = -1;
    /// <summary>
    /// Per-wave increments applied by each BeginEndlessWave after wave 0.
    /// </summary>
    private float _endlessWaveHealthMultAddition = 1.0f;
    private float _endlessWaveDamageMultAddition = 2.3f;

    /// <summary>
    /// Living minions spawned here, since MinionDeath removes each one as it dies.
    /// </summary>
    public int LocalMinionCount
    {
        get { return _localMinionList.Count; }
    }

    /// <summary>
    /// Each delay array is index-paired with the prefab array of the same wave: entry i is the
    /// number of unpaused seconds after BeginWave at which slot i spawns.
    /// </summary>
    public float[] Wave01DelaysArr
    {
        get { return _wave01DelaysArr; }
    }

    public float[] Wave02DelaysArr
    {
        get { return _wave02DelaysArr; }
    }

    public float[] Wave03DelaysArr
    {
        get { return _wave03DelaysArr; }
    }

    public float[] Wave04DelaysArr
    {
        get { return _wave04DelaysArr; }
    }

    public float[] Wave05DelaysArr
    {
        get { return _wave05DelaysArr; }
    }

    public float[] Wave06DelaysArr
    {
        get { return _wave06DelaysArr; }
    }

    public float[] Wave07DelaysArr
    {
        get { return _wave07DelaysArr; }
    }

    public float[] Wave08DelaysArr
    {
        get { return _wave08DelaysArr; }
    }

    public float[] Wave09DelaysArr
    {
        get { return _wave09DelaysArr; }
    }

    public float[] Wave10DelaysArr
    {
        get { return _wave10DelaysArr; }
    }

    /// <summary>
    /// These arrays change at runtime, because ClearMinionArrSlot nulls each slot once its prefab
    /// has spawned.
    /// </summary>
    public GameObject[] Wave01
    {
        get
        {
            return _wave01;
        }
    }

    public GameObject[] Wave02
    {
        get
        {
            return _wave02;
        }
    }

    public GameObject[] Wave03
    {
        get
        {
            return _wave03;
        }
    }

    public GameObject[] Wave04
    {
        get
        {
            return _wave04;
        }
    }

    public GameObject[] Wave05
    {
        get
        {
            return _wave05;
        }
    }

    public GameObject[] Wave06
    {
        get
        {
            return _wave06;
        }
    }

    public GameObject[] Wave07
    {
        get
        {
            return _wave07;
        }
    }

    public GameObject[] Wave08
    {
        get
        {
            return _wave08;
        }
    }

    public GameObject[] Wave09
    {
        get
        {
            return _wave09;
        }
    }

    public GameObject[] Wave10
    {
        get
        {
            return _wave10;
        }
    }

    public bool MinionGlobalOverrideScoreGivenOnDeath
    {
        get
        {
            return _minionGlobalOverrideScoreGivenOnDeath;
        }
    }

    /// <summary>
    /// Also makes SpawnActor put each NPCGeneric minion into defend mode at the last DefendPoint
    /// set.
    /// </summary>
    public bool DefendMode
    {
        set
        {
            _defendMode = value;
        }
    }

    public Vector3 DefendPoint
    {
        set
        {
            _defendPoint = value;
        }
    }

    /// <summary>
    /// For each wave, the delay array length decides which indices Update checks, and
    /// SpawnDefendMinions uses those indices on the prefab array, so every delay index needs a
    /// matching prefab slot.
    /// </summary>
    [SerializeField]
    private float[] _wave01DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave01 = new GameObject[0];
    [SerializeField]
    private float[] _wave02DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave02 = new GameObject[0];
    [SerializeField]
    private float[] _wave03DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave03 = new GameObject[0];
    [SerializeField]
    private float[] _wave04DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave04 = new GameObject[0];
    [SerializeField]
    private float[] _wave05DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave05 = new GameObject[0];
    [SerializeField]
    private float[] _wave06DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave06 = new GameObject[0];
    [SerializeField]
    private float[] _wave07DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave07 = new GameObject[0];
    [SerializeField]
    private float[] _wave08DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave08 = new GameObject[0];
    [SerializeField]
    private float[] _wave09DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave09 = new GameObject[0];
    [SerializeField]
    private float[] _wave10DelaysArr = new float[0];
    [SerializeField]
    private GameObject[] _wave10 = new GameObject[0];
    /// <summary>
    /// Starts paused with no wave (-1); BeginWave and BeginEndlessWave unpause and set the wave.
    /// </summary>
    private bool _defendModePaused = true;
    private int _currentDefendWave = -1;

    /// <summary>
    /// When true, TakeDamage ignores every hit.
    /// </summary>
    [SerializeField]
    private bool _invincibleUntargettable;
    public bool InvincibleUntargettable
    {
        get
        {
            return _invincibleUntargettable;
        }
    }

    public float MinionTossYMult
    {
        set
        {
            _minionTossYMult = value;
        }
    }

    public float[] MinionHookSpeedPerPowerLevelArr
    {
        set
        {
            _minionHookSpeedPerPowerLevelArr = value;
        }
    }

    public float[] MinionTossVelocityPerPowerLevelArr
    {
        set
        {
            _minionTossVelocityPerPowerLevelArr = value;
        }
    }

    public bool MinionRagDollOnToss
    {
        set 
        {

            _minionRagDollOnToss = value;
        }
    }

    /// <summary>
    /// Besides the portal's own spawn and health bar effects, this controller is also passed to
    /// each NPCGeneric minion.
    /// </summary>
    public EffectsController EffectsController
    {
        set 
        {
            _effectsController = value;
        }
    }

    public CreepArchetype CreepArchetype
    {
        get { return _archetype; }
    }

    public bool PortalGlobalOverrideHealthPerPowerLevel
    {
        get 
        {
            return _portalGlobalOverrideHealthPerPowerLevel;
        }
    }

    public bool MinionGlobalOverrideHealthPerPowerLevel
    {
        get 
        {
            return _minionGlobalOverrideHealthPerPowerLevel;
        }
    }

    public bool MinionGlobalOverrideDamagePerPowerLevel
    {
        get 
        {
            return _minionGlobalOverrideDamagePerPowerLevel;
        }
    }

    public bool MinionGlobalOverrideSpeedMultPerPowerLevel
    {
        get
        {
            return _minionGlobalOverrideSpeedMultPerPowerLevel;
        }
    }

    public Vector3 PositionToDropItem
    {
        get { return this.transform.position; }
    }

    /// <summary>
    /// Percent from 0 to 100, applied both to the portal's own death and to each minion spawned
    /// afterwards.
    /// </summary>
    public void SetDropRateGold(float dropRateGold)
    {
        _dropRateGold = dropRateGold;
    }

    public void SetDropRateItems(float dropRateItems)
    {
        _dropRateItems = dropRateItems;
    }

    public DropPool DropPool
    {
        get { return _dropPool; }
    }

    public ItemHandler ItemHandler
    {
        set { _itemHandler = value; }
    }

    public float CorpseDisappearTime
    {
        set
        {
            _corpseDisappearTime = value;
        }
    }            

    public void InitializeCreepHealthMult(float multiplier)
    {
        _creepHealthMult = multiplier;
    }

    public void InitializeCreepDamageMult(float multiplier)
    {
        _creepDamageMult = multiplier;
    }

    /// <summary>
    /// Keeps the portal itself from rag dolling and stores the requested value for minions; only
    /// actors spawned after this call receive it.
    /// </summary>
    public override void SetRagDollOnKnockBack(bool ragDoll)
    {
        _ragDollOnKnockBack = false;
        _minionRagDollOnKnockBack = ragDoll;
    }

    /// <summary>
    /// Same split as knock back: the portal is forced off, and the value is stored for future
    /// minions.
    /// </summary>
    public override void SetRagDollOnDeath(bool ragDoll)
    {
        _ragDollOnDeath = false;
        _minionRagDollOnDeath = ragDoll;
    }

    /// <summary>
    /// Only stores the array; health is not recomputed until the next AssignHealthFromPowerLevel,
    /// which Initialize and UpdatePowerLevel call.
    /// </summary>
    public void SetHealthPerPowerLevel(float[] healthPerPowerLevelArr)
    {
        if (!_portalGlobalOverrideHealthPerPowerLevel)
        {
            _portalHealthPerPowerLevelArr = healthPerPowerLevelArr;
        }
    }
    public void SetDamagePerPowerLevel(float[] damagePerPowerLevelArr)
    {
        // SpawnPortals won't do damage unless we give them attack capability
    }
    public void SetSpeedMultPerPowerLevel(float[] speedMultPerPowerLevelArr)
    {
        // Spawn Portals don't move
    }

    /// <summary>
    /// These tables are read in SpawnActor for minions whose override flag is off.
    /// </summary>
    public void SetArchetypeCreepHealthPerPowerLevelArr(PerPowerLevel[] creepArchetypeHealthPerPowerLevelArr)
    {
        _creepArchetypeHealthPerPowerLevelArr = creepArchetypeHealthPerPowerLevelArr;
    }

    public void SetArchetypeCreepDamagePerPowerLevelArr(PerPowerLevel[] creepArchetypeDamagePerPowerLevelArr)
    {
        _creepArchetypeDamagePerPowerLevelArr = creepArchetypeDamagePerPowerLevelArr;
    }

    public void SetArchetypeCreepSpeedPerPowerLevelArr(PerPowerLevel[] creepArchetypeSpeedPerPowerLevelArr)
    {
        _creepArchetypeSpeedPerPowerLevelArr = creepArchetypeSpeedPerPowerLevelArr;
    }

    /// <summary>
    /// Always stores the array for minions, but sets the portal's own reward only without a global
    /// override. Example: with an array of 3 entries, power level 5 reads index 2 and -1 reads
    /// index 0; an empty array leaves _powerGivenOnDeath unchanged.
    /// </summary>
    public override void SetPowerGivenOnDeathPerPowerLevel(float[] powerGivenOnDeathPerPowerLevelArr)
    {
        _powerGivenOnDeathPerPowerLevelArr = powerGivenOnDeathPerPowerLevelArr;
        if (!_globalOverridePowerGivenOnDeathPerPowerLevel && powerGivenOnDeathPerPowerLevelArr.Length > 0)
        {
            int index = _powerLevel;
            if (index < 0)
            {
                index = 0;
            }
            if (index >= powerGivenOnDeathPerPowerLevelArr.Length)
            {
                index = powerGivenOnDeathPerPowerLevelArr.Length - 1;
            }
            _powerGivenOnDeath = powerGivenOnDeathPerPowerLevelArr[index];
        }
    }

    /// <summary>
    /// Stores the value for minions through the override switch; the portal itself is not affected.
    /// </summary>
    public void SetLiveDespiteLifeLost(bool live)
    {
        switch (_minionGlobalOverrideLiveDespiteHeroLifeLost)
        {
            case GlobalOverrideLiveDespiteHeroDeath.NoOverride:
                _minionLiveDespiteHeroLifeLost = live;
                break;
            case GlobalOverrideLiveDespiteHeroDeath.Live:
                _minionLiveDespiteHeroLifeLost = true;
                break;
            case GlobalOverrideLiveDespiteHeroDeath.Die:
                _minionLiveDespiteHeroLifeLost = false;
                break;
        }
    }

    /// <summary>
    /// The spawn point must be read before its marker is destroyed. The item handler falls back to
    /// the global instance only if none was assigned already.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (_itemHandler == null)
        {
            _itemHandler = global::ItemHandler.Instance;
        }
        _modifyMaterialLevel = gameObject.GetComponent<E_Control_ModifyMaterialColorLevelUp>();
        _spawnPointLocation = GetSpawnPointLocation();
        // After this, GetSpawnPointLocation can no longer be used, so the cached
        // _spawnPointLocation is the only source of the spawn point.
        Destroy(_spawnPointGO);
    }

    /// <summary>
    /// The cap is taken from the power level current at this point. ApplyTags then runs with
    /// _waitBeforeDestroySelf false, which blocks the portal's area in the A* graph. Health starts
    /// at full (fraction 1).
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        _localMaxMinions = DetermineLocalMaxMinions();
        AstarPath.RegisterSafeUpdate(ApplyTags, true);

        AssignHealthFromPowerLevel(1f);
    }

    /// <summary>
    /// Clamps the power level into the array. Example: {2, 4, 6} at power level 5 gives 6, and at
    /// level -1 gives 2.
    /// </summary>
    private int DetermineLocalMaxMinions()
    {
        if (_localMaxMinionsPerPowerLevelArr.Length == 0)
        {
            Debug.LogWarning("Local Max Minions Arr length == 0, fix me");
            return 0;
        }

        int index = _powerLevel;
        if (index >= _localMaxMinionsPerPowerLevelArr.Length)
        {
            index = _localMaxMinionsPerPowerLevelArr.Length - 1;
        }
        if (index < 0)
        {
            index = 0;
        }
        return _localMaxMinionsPerPowerLevelArr[index];
    }

    private Vector3 GetSpawnPointLocation()
    {
        return _spawnPointGO.transform.position;
    }

    /// <summary>
    /// Order of priority: cut scene does nothing; endless mode runs its own pacing and returns;
    /// otherwise defend spawning if active, and only if not, the SpawnMinion cooldown advances.
    /// </summary>
    protected override void Update()
    {
        if (_cutSceneMode)
        {
            return;
        }
        if (_endlessMode)
        {
            // Spawns one minion each time the random delay elapses. Example: a delay of 1.2 s
            // spawns on the frame the tracker passes 1.2, then resets the tracker and rolls a new
            // delay.
            if (_defendModePaused == false && _currentDefendWave >= 0 && _spawnController.CanSpawnMoreDefendMinions() == true && _endlessWaveEnemyList.Count > 0)
            {
                _endlessSpawnDelayTracker += Time.deltaTime;
                if (_endlessSpawnDelayTracker > _endlessRandomSpawnDelay)
                {
                    _endlessSpawnDelayTracker = 0f;
                    _endlessRandomSpawnDelay = Random.Range(_endlessModeInfo.MinRandomDelay, _endlessModeInfo.MaxRandomDelay);
                    SpawnEndlessModeMinions(1);
                }
            }
            return;
        }
        // Defend spawning runs only while _defendMode is set, unpaused, a wave has begun, and the
        // controller allows more defend minions; time while the controller refuses is not counted.
        if (_defendMode == true && _defendModePaused == false && _currentDefendWave >= 0 && _spawnController.CanSpawnMoreDefendMinions() == true)
        {
            _defendSpawnDelayTracker += Time.deltaTime;
            float[] delayArr = GetDelayArrFromWaveNum(_currentDefendWave);
            // Collects every slot whose delay has passed, including ones already spawned in
            // earlier frames; SpawnDefendMinions skips those because their prefab slots are null.
            // Example: delays {0, 2, 2, 5} with the tracker at 2.1 gives indices 0, 1 and 2.
            List<int> toSpawnIndexList = new List<int>();
            for (int i = 0; i < delayArr.Length; i++)
            {
                if (_defendSpawnDelayTracker > delayArr[i])
                {
                    toSpawnIndexList.Add(i);
                }
            }

            if (_endlessMode)
            {
                int startIndex = _lastAlreadySpawnedMinionIndex + 1;
                int minionsToSpawn = 0;
                for (int i = startIndex; i < delayArr.Length; i++)
                {
                    if (_defendSpawnDelayTracker > delayArr[i])
                    {
                        minionsToSpawn++;
                        _lastAlreadySpawnedMinionIndex = i;
                    }
                    else
                    {
                        break;
                    }
                }

                SpawnEndlessModeMinions(minionsToSpawn);
            }
            else
            {
                SpawnDefendMinions(toSpawnIndexList);
            }
        }
        else
        {
            // Example: with _spawnCooldown 3, SpawnMinion is blocked until 3 seconds of non-defend
            // frames have accumulated since the last spawn.
            if (_onSpawnCooldown == true)
            {
                _spawnCDTracker += Time.deltaTime;
                if (_spawnCDTracker >= _spawnCooldown)
                {
                    _spawnCDTracker = 0f;
                    _onSpawnCooldown = false;
                }
            }
        }
    }

    /// <summary>
    /// Bypasses the cooldown, cap and range checks that SpawnMinion applies, and spawns with the
    /// portal's rotation. It returns false only during cut scenes.
    /// </summary>
    public bool SpawnBoss(GameObject boss)
    {
        if (_cutSceneMode)
        {
            return false;
        }
        Vector3 spawnLocation;
        Quaternion rot = transform.rotation;
        spawnLocation = GetOpenSpawnLocation(boss);
        SpawnActor(boss, spawnLocation, rot);
        return true;
    }

    /// <summary>
    /// Returns false without spawning when on cooldown, at the cap, with the hero out of range, in
    /// a cut scene, or when no free spot is found; a spawned minion faces the hero.
    /// </summary>
    public bool SpawnMinion(Vector3 heroPosition)
    {
        if (_onSpawnCooldown == true || _localMinionList.Count >= _localMaxMinions
            || CheckInSpawnRange(heroPosition) == false || _cutSceneMode)
        {
            return false;
        }
        _length = _npcsToSpawnPrefabs.Length;
        // Random.Range with ints excludes the upper bound, so any index of the prefab array can be
        // chosen.
        _randomPrefabIndex = Random.Range(0, _length);
        Vector3 spawnLocation = GetOpenSpawnLocation(_npcsToSpawnPrefabs[_randomPrefabIndex]);
        // Vector3.zero is the "no free spot" result of GetOpenSpawnLocation.
        if (spawnLocation == Vector3.zero)
        {
            return false;
        }
        Quaternion rot = Quaternion.LookRotation(heroPosition - spawnLocation);
        SpawnActor(_npcsToSpawnPrefabs[_randomPrefabIndex], spawnLocation, rot);
        return true;
    }

    /// <summary>
    /// Every setting is pushed onto the new actor before _actor.Initialize, so the minion
    /// initializes with the portal's values. Every call, including boss and wave spawns, starts the
    /// SpawnMinion cooldown.
    /// </summary>
    private void SpawnActor(GameObject actorPrefab, Vector3 instantiationLocation, Quaternion instantiationRotation)
    {
        _instantiatedGO = Instantiate(actorPrefab, instantiationLocation, instantiationRotation) as GameObject;
        _actor = _instantiatedGO.GetComponent<Actor>();
        // Actors without the interface keep whatever power level their prefab has.
        iPowerLevelSettable = _actor as IPowerLevelSettable;
        if (iPowerLevelSettable != null)
        {
            iPowerLevelSettable.PowerLevel = _powerLevel;
        }
        iCreepDamageMultable = _actor as ICreepDamageMultable;
        if (iCreepDamageMultable != null)
        {
            // The endless bonus is added, not multiplied. Example: base 1 plus an endless bonus of
            // 2.3 gives 3.3.
            float totalDamageMult = _creepDamageMult;
            if (_endlessMode)
            {
                totalDamageMult += _endlessWaveDamageMult;
            }
            iCreepDamageMultable.InitializeCreepDamageMult(totalDamageMult);
        }
        iCreepHealthMultable = _actor as ICreepHealthMultable;
        if (iCreepHealthMultable != null)
        {
            float totalHealthMult = _creepHealthMult;
            if (_endlessMode)
            {
                totalHealthMult += _endlessWaveHealthMult;
            }
            iCreepHealthMultable.InitializeCreepHealthMult(totalHealthMult);
        }
        iCorpseDisappearTimeSettable = _actor as ICorpseDisappearTimeSettable;
        if (iCorpseDisappearTimeSettable != null)
        {
            iCorpseDisappearTimeSettable.CorpseDisappearTime = _corpseDisappearTime;
        }

        // The portal's armor curve setting is copied onto each actor it spawns.
        _actor.ArmorHalfWayPoint = _armorHalfWayPoint;

        _iCanDropItemsAndGold = _actor as ICanDropItemsAndGold;
        if (_iCanDropItemsAndGold != null)
        {
            _iCanDropItemsAndGold.ItemHandler = _itemHandler;
            _iCanDropItemsAndGold.SetDropRateGold(_dropRateGold);
            _iCanDropItemsAndGold.SetDropRateItems(_dropRateItems);
        }

        // Without the override, the lookup uses the minion's own archetype, so the archetype table
        // needs an entry at that enum value.
        _iHealthPerPowerLevelSettable = _actor as IHealthPerPowerLevelSettable;
        if (_iHealthPerPowerLevelSettable != null)
        {
            if (_minionGlobalOverrideHealthPerPowerLevel)
            {
                _iHealthPerPowerLevelSettable.SetHealthPerPowerLevel(_minionHealthPerPowerLevelArr);
            }
            else
            {
                // find their health per power level arr that's saved in global controller
                _iHealthPerPowerLevelSettable.SetHealthPerPowerLevel(_creepArchetypeHealthPerPowerLevelArr[((int)_iHealthPerPowerLevelSettable.CreepArchetype)].FloatArr);
            }
        }

        _iDamagePerPowerLevelSettable = _actor as IDamagePerPowerLevelSettable;
        if (_iDamagePerPowerLevelSettable != null)
        {
            if (_minionGlobalOverrideDamagePerPowerLevel)
            {
                _iDamagePerPowerLevelSettable.SetDamagePerPowerLevel(_minionDamagePerPowerLevelArr);
            }
            else
            {
                // find their damage per power level arr that's saved in global controller
                _iDamagePerPowerLevelSettable.SetDamagePerPowerLevel(_creepArchetypeDamagePerPowerLevelArr[((int)_iDamagePerPowerLevelSettable.CreepArchetype)].FloatArr);
            }
        }

        _iCreepSpeedMultFromPowerSettable = _actor as ICreepSpeedMultFromPowerSettable;
        if (_iCreepSpeedMultFromPowerSettable != null)
        {
            if (_minionGlobalOverrideSpeedMultPerPowerLevel)
            {
                _iCreepSpeedMultFromPowerSettable.SetSpeedMultPerPowerLevel(_minionSpeedMultPerPowerLevelArr);
            }
            else
            {
                // find their speed per power level arr that's saved in global controller
                _iCreepSpeedMultFromPowerSettable.SetSpeedMultPerPowerLevel(_creepArchetypeSpeedPerPowerLevelArr[((int)_iCreepSpeedMultFromPowerSettable.CreepArchetype)].FloatArr);
            }
        }

        // Assigned without a cast, so each spawned actor receives the power-given array.
        _iPowerGivenOnDeathPerPowerLevelSettable = _actor;
        if (_iPowerGivenOnDeathPerPowerLevelSettable != null)
        {
            _iPowerGivenOnDeathPerPowerLevelSettable.SetPowerGivenOnDeathPerPowerLevel(_powerGivenOnDeathPerPowerLevelArr);
        }

        _iLiveDespiteLifeLostSettable = _actor as ILiveDespiteLifeLostSettable;
        if(_iLiveDespiteLifeLostSettable != null)
        {
            _iLiveDespiteLifeLostSettable.SetLiveDespiteLifeLost(_minionLiveDespiteHeroLifeLost);
        }
        _actor.SetRagDollOnKnockBack(_minionRagDollOnKnockBack);
        _actor.SetRagDollOnDeath(_minionRagDollOnDeath);
        _actor.NonKnockBackFallDeathGivesPowerPackageToHero = _nonKnockBackFallDeathGivesPowerPackageToHero;
        _actor.DeathWithoutICanGainLosePowerGivesPowerPackageToHero = _deathWithoutICanGainLosePowerGivesPowerPackageToHero;
        // The portal's own score on death is the default for minions unless the global override is
        // enabled.
        float scoreGivenOnDeath = _scoreGivenOnDeath;
        if (_minionGlobalOverrideScoreGivenOnDeath)
        {
            scoreGivenOnDeath = _minionGlobalOverrideScoreGivenOnDeathFloat;
        }
        _actor.SetScoreGivenOnDeath(scoreGivenOnDeath);
        _actorListController.ChangeMyTeam(_actor, Team);

        // NPCGeneric minions also get effects, toss and hook arrays, aggro range, achievements
        // tracking and, in defend mode, the defend point.
        NPCGeneric checkNpc = _actor as NPCGeneric;
        if (checkNpc != null)
        {
            checkNpc.EffectsController = _effectsController;
            checkNpc.SetTossVelocityPerPowerLevelArr(_minionTossVelocityPerPowerLevelArr);
            checkNpc.TossYMult = _minionTossYMult;
            checkNpc.SetHookSpeedPerPowerLevelArr(_minionHookSpeedPerPowerLevelArr);
            checkNpc.AggroRange = _minionAggroRange;
            checkNpc.AchievementsTracker = AchievementsTracker;
            if (_defendMode)
            {
                checkNpc.StartDefendMode(_defendPoint);
            }
        }

        ITossable checkTossable = _actor as ITossable;
        if (checkTossable != null)
        {
            checkTossable.SetRagDollOnToss(_minionRagDollOnToss);
        }

        _actor.MaxPowerLevel = _maxPowerLevel;
        _actor.SoundsController = _soundsController;

        // The actor is tracked and subscribed before Initialize, so a death raised during or after
        // initialization still removes it from the list.
        _localMinionList.Add(_actor);
        _actor.OnDeath += MinionDeath;
        _actor.Initialize();
        _onSpawnCooldown = true;
        _soundsController.CreateSoundSpawnMinion(instantiationLocation);
        _effectsController.CreateEffectPortalSpawn(instantiationLocation);
    }

    /// <summary>
    /// Compares squared distances, avoiding a square root. Example: range 20 compares against 400,
    /// so a hero exactly 20 units away is out of range.
    /// </summary>
    private bool CheckInSpawnRange(Vector3 heroPosition)
    {
        if ((heroPosition - transform.position).sqrMagnitude < _spawnAggroRange * _spawnAggroRange)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Frees a slot under the minion cap for SpawnMinion.
    /// </summary>
    private void MinionDeath(Actor dyingActor)
    {
        _localMinionList.Remove(dyingActor);
    }

    /// <summary>
    /// Checks the prefab's root for a sphere, box, then capsule collider, in that order, and uses
    /// the first found; a box contributes its x size. Falls back to 0.9 with a warning.
    /// </summary>
    private float GetOverlapSphereRadiusFromCollider(GameObject npcToSpawnPrefab)
    {
        SphereCollider checkSphereCollider = npcToSpawnPrefab.GetComponent<SphereCollider>();
        if(checkSphereCollider != null)
        {
            return checkSphereCollider.radius;
        }

        BoxCollider checkBoxCollider = npcToSpawnPrefab.GetComponent<BoxCollider>();
        if(checkBoxCollider != null)
        {
            return checkBoxCollider.size.x;
        }

        CapsuleCollider checkCapsuleCollider = npcToSpawnPrefab.GetComponent<CapsuleCollider>();
        if (checkCapsuleCollider != null)
        {
            return checkCapsuleCollider.radius;
        }
        Debug.LogWarning("Basic collider not found, fix me!");
        return .9f;
    }

    /// <summary>
    /// Checks around spawn location to ensure a minion fits
    /// </summary>
    /// <returns>Correct if it fits, Vector3.zero if it doesn't fit.</returns>
    private Vector3 GetOpenSpawnLocation(GameObject npcToSpawnPrefab)
    {
        // Probes a 3 x 3 grid around the spawn point with step s = radius * 2.1, visiting offsets
        // (0,0), (+s,0), (+s,+s), (0,+s), (-s,+s), (-s,0), (-s,-s), (0,-s), (+s,-s). Example:
        // radius 0.5 gives s = 1.05.
        float enemyRadius;
        Collider[] intersecting = new Collider[0];

        enemyRadius = GetOverlapSphereRadiusFromCollider(npcToSpawnPrefab);

        Vector3 availableLocation = _spawnPointLocation;

        for (int i = 0; i < 9; i++)
        {
            switch (i)
            {
                case 0:
                    break;
                case 1:
                    {
                        availableLocation.x += enemyRadius * 2.1f;
                        break;
                    }
                case 2:
                    {
                        availableLocation.z += enemyRadius * 2.1f;
                        break;
                    }
                case 3:
                case 4:
                    {
                        availableLocation.x -= enemyRadius * 2.1f;
                        break;
                    }
                case 5:
                case 6:
                    {
                        availableLocation.z -= enemyRadius * 2.1f;
                        break;
                    }
                case 7:
                case 8:
                    {
                        availableLocation.x += enemyRadius * 2.1f;
                        break;
                    }
            }
            // Returns the first probe point where a sphere of the prefab's radius overlaps nothing
            // on the given layer mask.
            intersecting = Physics.OverlapSphere(availableLocation, enemyRadius, 36864);
            if (intersecting.Length == 0)
            {
                return availableLocation;
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// This method is used to determine how big of a hit the portal should take.
    /// </summary>
    /// <param name="damage">the calculated damage dealt.</param>
    public override void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin)
    {
        // Armor is a flat reduction. Example: 10 damage against 3 armor deals 7; a hit of 3 or
        // less is ignored entirely and adds nothing to the attacker's damage dealt.
        if (_invincibleUntargettable == false)
        {
            damage -= _armor;
            if (damage <= 0f)
            {
                return;
            }
            _currentHealth -= damage;
            if (iCanGetAScore != null)
            {
                iCanGetAScore.AddToDamageDealt(damage);
            }
            if (_currentHealth <= 0f)
            {
                // The health bar is removed after Die as well as inside it; both checks guard
                // against a null bar.
                Die(iCanGainLosePower);
                if (_healthBar != null)
                {
                    _healthBar.DestroySelf();
                }
            }
	        else
            {
                // Create Health bar here!
                if (_healthBar == null)
                {
                    // The bar shows the current health as a fraction of total health.
                    _healthBar = _effectsController.CreateEffectHealthBar(this, _currentHealth / _totalHealth);
                }
                else
                {
                    _healthBar.UpdateHealthBar(_currentHealth / _totalHealth);
                }
            }
        }
    }

    /// <summary>
    /// The flag is set before ApplyTags is registered so the graph update marks the portal's area
    /// walkable. Drops are rolled after base.Die, and DestroySelf then defers because of the same
    /// flag.
    /// </summary>
    public override void Die(ICanGainLosePower iCanGainLosePower)
    {
        _waitBeforeDestroySelf = true;
        AstarPath.RegisterSafeUpdate(ApplyTags, true);
        if(_healthBar != null)
        {
            _healthBar.DestroySelf();
        }
        base.Die(iCanGainLosePower);
        // Each drop type gets its own independent roll against its percent rate.
        if (Random.Range(0f, 100f) <= _dropRateItems)
        {
            _itemHandler.RollForItemDrop(this, null, false);
        }
        if (Random.Range(0f, 100f) <= _dropRateGold)
        {
            _itemHandler.RollForGoldDrop(this, false);
        }
        DestroySelf();
    }

    /// <summary>
    /// Keeps the same health fraction across the change. Example: at 50 of 100 health, moving to a
    /// level with base 200 and multiplier 1 gives 100 of 200.
    /// </summary>
    public void UpdatePowerLevel(int powerLevel)
    {
        float currentHealthFraction = _currentHealth / _totalHealth;

        _powerLevel = powerLevel;
        AssignHealthFromPowerLevel(currentHealthFraction);
        if (_modifyMaterialLevel != null)
        {
            _modifyMaterialLevel.UpdateAmount((float)_powerLevel / (float)_maxPowerLevel);
        }
    }

    public void ApplyTags()
    {
        // Unity's destroyed-object check: a callback that arrives after the portal is gone does
        // nothing.
        if (!this)
        {
            return;
        }
        Vector3 modifiedSize = collider.bounds.size;
        modifiedSize.x += _tagBoundIncrease;
        modifiedSize.y += _tagBoundIncrease;
        modifiedSize.z += _tagBoundIncrease;
        Bounds gridUpdateBounds = new Bounds(collider.bounds.center, modifiedSize);
        Pathfinding.GraphUpdateObject guo = new Pathfinding.GraphUpdateObject(gridUpdateBounds);
        // Only walkability is changed; no physics rescan of the area is requested.
        guo.updatePhysics = false;
        guo.modifyWalkability = true;
        // While alive the area is marked unwalkable; after Die it is reopened. The flag is cleared
        // afterwards, which lets the deferred DestroySelf finish.
        if (_waitBeforeDestroySelf)
        {
            guo.setWalkability = true;
        }
        else
        {
            guo.setWalkability = false;
        }
        AstarPath.active.UpdateGraphs(guo);
        _waitBeforeDestroySelf = false;
    }

    /// <summary>
    /// The portal does not move when hit; it only tells the knocker to stop its rush.
    /// </summary>
    public override void GetKnockedBack(Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack)
    {
        if (iCanKnockBack != null)
        {
            iCanKnockBack.StopRush();
        }
    }

    /// <summary>
    /// Nothing to finish because the portal never moves.
    /// </summary>
    protected override void EndFixedUpdateMoving()
    {
    }

    /// <summary>
    /// While the flag is set, destruction is retried on the next frame. Because ApplyTags clears
    /// the flag, the retry repeats each frame until the graph update has run, and then
    /// base.DestroySelf executes.
    /// </summary>
    public override void DestroySelf()
    {
        if (_waitBeforeDestroySelf)
        {
            StartCoroutine(DestroySelfDelay());
            return;
        }
        base.DestroySelf();
    }

    // needed delay since A* recalculation takes 2-3 frames (this hack exists because update graphs has no delay)
    private IEnumerator DestroySelfDelay()
    {
        // Waits one frame, then stops if Unity has already destroyed this object in the meantime.
        yield return null;
        if (this == null)
        {
            yield break;
        }
        if (this)
        {
            DestroySelf();
        }
    }

    /// <summary>
    /// Shows the spawn aggro radius in the editor when the portal is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, _spawnAggroRange);
    }

    /// <summary>
    /// Example: an array {100, 200} at power level 3 is clamped to index 1 and gives 200.
    /// </summary>
    private void AssignHealthFromPowerLevel(float currentHealthFraction)
    {
        int index = _powerLevel;
        if (index >= _portalHealthPerPowerLevelArr.Length)
        {
            index = _portalHealthPerPowerLevelArr.Length - 1;
        }
        if (index < 0)
        {
            index = 0;
        }
        _healthFromPower = _portalHealthPerPowerLevelArr[index];
        CalculateHealth(currentHealthFraction);
    }

    /// <summary>
    /// Example: base 200 with _creepHealthMult 1.5 gives a total of 300, and a fraction of 0.5
    /// gives 150 current health.
    /// </summary>
    private void CalculateHealth(float currentHealthFraction)
    {
        _totalHealth = _healthFromPower * _creepHealthMult;
        _currentHealth = _totalHealth * currentHealthFraction;
        if (_healthBar != null)
        {
            _healthBar.UpdateHealthBar(currentHealthFraction);
        }
    }

    /// <summary>
    /// Picks prefabs at random without replacement, removing each after it spawns. When no free
    /// spot is found, it spawns at the raw spawn point instead of skipping. Update only calls it
    /// with 1 after checking that the list is not empty.
    /// </summary>
    private void SpawnEndlessModeMinions(int minionsToSpawn)
    {
        for (int i = 0; i < minionsToSpawn; i++)
        {
            int rngIndex = Random.Range(0, _endlessWaveEnemyList.Count);
            Vector3 spawnLocation = GetOpenSpawnLocation(_endlessWaveEnemyList[rngIndex]);
            if (spawnLocation == Vector3.zero)
            {
                spawnLocation = _spawnPointLocation;
            }
            SpawnActor(_endlessWaveEnemyList[rngIndex], spawnLocation, this.transform.rotation);
            _endlessWaveEnemyList.RemoveAt(rngIndex);
        }
    }

    /// <summary>
    /// Slots already nulled are skipped, so each prefab slot spawns once per wave. As in endless
    /// mode, a blocked spawn falls back to the spawn point.
    /// </summary>
    private void SpawnDefendMinions(List<int> toSpawnIndexList)
    {
        GameObject[] minionArr = GetMinionArrFromWaveNum(_currentDefendWave);
        // spawn them in!
        for (int i = 0; i < toSpawnIndexList.Count; i++)
        {
            if (minionArr[toSpawnIndexList[i]] == null)
            {
                continue;
            }
            Vector3 spawnLocation = GetOpenSpawnLocation(minionArr[toSpawnIndexList[i]]);
            if (spawnLocation == Vector3.zero)
            {
                spawnLocation = _spawnPointLocation;
            }
            SpawnActor(minionArr[toSpawnIndexList[i]], spawnLocation, this.transform.rotation);
            // Clearing the slot is what stops the next frame's delay scan from spawning it again.
            ClearMinionArrSlot(toSpawnIndexList[i]);
        }
    }

    /// <summary>
    /// While paused, Update stops accumulating wave time, so wave delays count unpaused seconds
    /// only.
    /// </summary>
    public void PauseDefendMode()
    {
        _defendModePaused = true;
    }

    public void UnPauseDefendMode()
    {
        _defendModePaused = false;
    }

    /// <summary>
    /// Wave 0 resets the endless bonuses to 0; every later call stacks another +1.0 health and +2.3
    /// damage onto them. It then picks a random endless wave, fills the spawn list from its
    /// non-null prefabs, and rolls the first delay.
    /// </summary>
    public void BeginEndlessWave(int actualWaveNum, SpawnController spawnController)
    {
        _spawnController = spawnController;
        _endlessMode = true;
        _endlessWaveEnemyList.Clear();
        _lastAlreadySpawnedMinionIndex = -1;
        _defendSpawnDelayTracker = 0f;
        _defendModePaused = false;

        if(actualWaveNum == 0)
        {
            _endlessWaveHealthMult = 0f;
            _endlessWaveDamageMult = 0f;
        }
        else
        {
            _endlessWaveHealthMult += _endlessWaveHealthMultAddition;
            _endlessWaveDamageMult += _endlessWaveDamageMultAddition;
        }

        // Uses _endlessWaveEnemyList == fill it with potential minions
        int waveNum = Random.Range(0, _endlessModeInfo.WavesLength);
        // In endless mode this holds the chosen endless wave index; Update only needs it to be at
        // least 0.
        _currentDefendWave = waveNum;
        GameObject[] minionArr = _endlessModeInfo.Waves[waveNum].Minions;
        for (int i = 0; i < minionArr.Length; i++)
        {
            if (minionArr[i] != null)
            {
                _endlessWaveEnemyList.Add(minionArr[i]);
            }
        }
        _endlessRandomSpawnDelay = Random.Range(_endlessModeInfo.MinRandomDelay, _endlessModeInfo.MaxRandomDelay);
    }

    /// <summary>
    /// Returns false if there are no enemies to spawn in this wave, or no waves (no minion arr filled in)
    /// </summary>
    public bool BeginWave(int waveNumber, SpawnController spawnController)
    {
        // Once BeginEndlessWave has run, _endlessMode stays true, so the return value here
        // reflects the endless list instead of this wave's arrays.
        _spawnController = spawnController;
        _currentDefendWave = waveNumber;
        _defendSpawnDelayTracker = 0f;
        _defendModePaused = false;

        return CheckEnemiesRemainingForWave(waveNumber);
    }

    public bool CheckEnemiesLeftToSpawn()
    {
        return CheckEnemiesRemainingForWave(_currentDefendWave);
    }

    /// <summary>
    /// Null slots, whether empty in the inspector or already spawned, count as nothing left.
    /// Example: {null, prefab} returns true, and {null, null} returns false.
    /// </summary>
    public bool CheckEnemiesRemainingForWave(int waveNumber)
    {
        if(_endlessMode)
        {
            if(_endlessWaveEnemyList.Count > 0)
            {
                return true;
            }
            return false;
        }

        GameObject[] minionArr = GetMinionArrFromWaveNum(waveNumber);
        for (int i = 0; i < minionArr.Length; i++)
        {
            if (minionArr[i] != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Maps 0 through 9 to _wave01 through _wave10; any other number, including -1, logs a warning
    /// and returns wave 1.
    /// </summary>
    private GameObject[] GetMinionArrFromWaveNum(int waveNumber)
    {
        switch (waveNumber)
        {
            case 0:
                return _wave01;
            case 1:
                return _wave02;
            case 2:
                return _wave03;
            case 3:
                return _wave04;
            case 4:
                return _wave05;
            case 5:
                return _wave06;
            case 6:
                return _wave07;
            case 7:
                return _wave08;
            case 8:
                return _wave09;
            case 9:
                return _wave10;
            default:
                Debug.LogWarning("asking for wave number > 9, this is a problem!");
                return _wave01;
        }
    }

    /// <summary>
    /// Same mapping as the prefab lookup, so the delay and prefab arrays always come from the same
    /// wave.
    /// </summary>
    private float[] GetDelayArrFromWaveNum(int waveNumber)
    {
        switch (waveNumber)
        {
            case 0:
                return _wave01DelaysArr;
            case 1:
                return _wave02DelaysArr;
            case 2:
                return _wave03DelaysArr;
            case 3:
                return _wave04DelaysArr;
            case 4:
                return _wave05DelaysArr;
            case 5:
                return _wave06DelaysArr;
            case 6:
                return _wave07DelaysArr;
            case 7:
                return _wave08DelaysArr;
            case 8:
                return _wave09DelaysArr;
            case 9:
                return _wave10DelaysArr;
            default:
                Debug.LogWarning("asking for wave number > 9, this is a problem!");
                return _wave01DelaysArr;
        }
    }

	/// <summary>
	/// Uses _currentDefendWave rather than a parameter, so it must run while the wave whose slot is
	/// being cleared is still the current one.
	/// </summary>
	private void ClearMinionArrSlot(int index)
	{
		switch (_currentDefendWave)
		{
			case 0:
				_wave01[index] = null;
				break;
			case 1:
				_wave02[index] = null;
				break;
			case 2:
				_wave03[index] = null;
				break;
			case 3:
				_wave04[index] = null;
				break;
			case 4:
				_wave05[index] = null;
				break;
			case 5:
				_wave06[index] = null;
				break;
			case 6:
				_wave07[index] = null;
				break;
			case 7:
				_wave08[index] = null;
				break;
			case 8:
				_wave09[index] = null;
				break;
			case 9:
				_wave10[index] = null;
				break;
			default:
				Debug.LogWarning("asking for wave number > 9, this is a problem!");
				break;
		}
	}

    public int EndlessModeWavesLength
    {
        get
        {
            return _endlessModeInfo.WavesLength;
        }
    }

	/// <summary>
	/// Takes two passes over the ten defend waves. The first counts those with a non-zero length;
	/// the second copies each into a compacted array with the nulls removed. Example: wave01 {A,
	/// null, B}, wave02 {}, wave03 {C} give two endless waves, [A, B] and [C]. Slots already nulled
	/// by spawning are dropped as well.
	/// </summary>
	public void CopyDefenseDataToEndlessMode()
	{
		int wavesSize = 0;
		for (int i = 0; i < 10; i++)
		{
			if (GetMinionArrFromWaveNum(i).Length > 0)
			{
				wavesSize++;
			}
		}
		_endlessModeInfo.Waves = new EndlessWave[wavesSize];
		int waveIndex = -1;
		// foreach wavenumber, get the array from it. 
		for (int i = 0; i < 10; i++)
		{
			GameObject[] minionArr = GetMinionArrFromWaveNum(i);
			// count it, making sure to increment as necessary only if not null
			int count = 0;
			for (int j = 0; j < minionArr.Length; j++)
			{
				if (minionArr[j] != null)
				{
					count++;
				}
			}
			// Uses the same length test as the counting pass, which keeps waveIndex below
			// wavesSize. A wave whose slots are all null still gets an entry, with an empty minion
			// array.
			if (minionArr.Length > 0)
			{
				waveIndex++;
				_endlessModeInfo.Waves[waveIndex] = new EndlessWave();
				_endlessModeInfo.Waves[waveIndex].Minions = new GameObject[count];
                // add it to the next free index
                int minionIndex = 0;
                for (int j = 0; j < minionArr.Length; j++)
                {
                    if (minionArr[j] != null)
                    {
                        _endlessModeInfo.Waves[waveIndex].Minions[minionIndex] = minionArr[j];
                        minionIndex++;
                    }
                }
            }
		}
	}
}
