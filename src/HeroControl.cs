using UnityEngine;
using System.Collections;

/*
 *  The hero: the actor the player controls, of team A. It walks where the player taps (TouchInterpreter),
 *  casts the spells, hooks, picks up what drops and triggers checkpoints and the end of the level.
 */

public class HeroControl : Actor, ICanCastSpells, ICanFireBall, ICanFirewall, ICanHeal, ICanHook, IHookable, ICanTriggerEndLevel, ICanEquip,
ICanPickupGold, ICanPickupItems, ICanMove
{
	// SET
	[SerializeField]
	private float _fireBallCoolDown = 0.5f;
	[SerializeField]
	private GameObject _weaponGO;
	[SerializeField]
	private Transform _castingHandTrans;
	// the hero's own body and shield art, and each costume's parts (per Costume value, inactive until worn)
	[SerializeField]
	private GameObject _bodyGO;
	[SerializeField]
	private GameObject _shieldGO;
	[SerializeField]
	private GameObject[] _costumeBodyGOArr;
	[SerializeField]
	private GameObject[] _costumeWeaponGOArr;
	[SerializeField]
	private GameObject[] _costumeShieldGOArr;

	// what the equipped items give (ICanEquip)
	private float _damageReduction;
	private float _extraPowerGainMult;
	private int _resPetNum;
	private bool _hasRegen;
	private bool _canEnergyBeam;
	private bool _canTeleportEvade;
	private bool _canMeteorStorm;
	private bool _canCMB;
	private float _cmbLength, _cmbWidth, _cmbKnockBackPower, _cmbSwingTime;
	private float _hookCoolDownMult = 1f, _fireWallCoolDownMult = 1f, _cmbCoolDownMult = 1f, _teleportEvadeCoolDownMult = 1f;
	private float _mirrorImageCoolDownMult = 1f, _frostNovaCoolDownMult = 1f, _meteorCoolDownMult = 1f, _meteorStormCoolDownMult = 1f;
	private float _globalSpellCoolDownMult = 1f;
	private bool _weaponOverwritesCostume;

	// what the player's touches set going
	private Vector3 _moveDestination;
	private float _fireBallReadyTime;

	private static HeroControl _instance;
	public static HeroControl Instance
	{
		get
		{
			if (_instance == null)
			{
				// Null when no hero is in the scene; OnDisable clears the cache.
				_instance = FindObjectOfType(typeof(HeroControl)) as HeroControl;
			}
			return _instance;
		}
	}

	public HeroControl()
	{
		// Set in the constructor, so the team is A before Awake or Initialize runs.
		_team = Team.A;
	}

	void OnDisable()
	{
		_instance = null;
	}

	#region properties
	public float FireBallCoolDown { get { return _fireBallCoolDown; } }
	public GameObject FireWallLookAtTarget { get; set; }
	public SpellControlFireWall SpellControlFireWall { get; set; }
	public Vector3 Position { get { return transform.position; } }
	public GameObject WeaponGO { get { return _weaponGO; } }
	#endregion

	// The hero's damage and armor are the level's.
	public override void Initialize()
	{
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		if (levelControlInGame != null)
		{
			// The damage is replaced by the level's, unlike the armor.
			_totalDamage = levelControlInGame.HeroBaseDamage;
			_armor += levelControlInGame.HeroBaseArmor; // on top of what the equipped items gave
		}
		base.Initialize();
	}

	// Power turns into power levels at the thresholds PowerLevelController holds.
	public override void GainPower(float powerGained)
	{
		// Example: an extra power gain mult of 0.25 turns 10 power into 12.5.
		base.GainPower(powerGained * (1f + _extraPowerGainMult));
		// Capped at the max power level; the power level only ever rises here.
		int powerLevel = Mathf.Min(PowerLevelController.Instance.GetPowerLevelForPower(_power), _maxPowerLevel);
		if (powerLevel > _powerLevel)
		{
			MakeAdjustmentsForNewPowerLevel(powerLevel);
		}
	}

	#region the player's actions
	// ICanMove: the hero walks to the destination.
	public void MoveToWaypoint(Vector3 destination)
	{
		// Ignored while the hero has no control over itself.
		if (!HasControlOverSelf())
		{
			return;
		}
		_moveDestination = destination;
		AttemptState(ActorState.Moving);
	}

	// Walking, the hero's velocity is the level's move speed, as its power level and speed buffs make it, per
	// second of each physics step (200 × 0.02 s: 4 m/s), until it reaches the destination.
	protected override void EndFixedUpdateMoving()
	{
		if (_state != ActorState.Moving || rigidbody == null)
		{
			return;
		}
		Vector3 toDestination = _moveDestination - transform.position;
		// Flattened, so the hero walks level and LookAt below never tilts it.
		toDestination.y = 0f;
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		float speedMult = FromPowerLevel(levelControlInGame.HeroSpeedMultFromPowerLevelArr, 1f);
		float speed = levelControlInGame.HeroBaseMoveSpeed * speedMult * _constrainedSpeedBuffTotal * Time.deltaTime;
		// Only downward vertical velocity is kept: gravity still pulls, but the hero is never
		// lifted.
		float yVelocity = Mathf.Min(0f, rigidbody.velocity.y);
		if (toDestination.magnitude <= speed * Time.deltaTime)
		{
			// Close enough: the hero snaps to the destination, keeping its fall, and goes idle.
			transform.position += toDestination;
			rigidbody.velocity = Vector3.up * yVelocity;
			AttemptState(ActorState.Idle);
			return;
		}
		transform.LookAt(transform.position + toDestination);
		rigidbody.velocity = toDestination.normalized * speed + Vector3.up * yVelocity;
	}

	protected override void Update()
	{
		// A fire ball finishes when its cool down runs out; a fire wall, once its creator is gone.
		if ((_state == ActorState.FinishingFireball && Time.time >= _fireBallReadyTime)
		    || (_state == ActorState.FinishingFireWall && (SpellControlFireWall == null || SpellControlFireWall.FireWallCreatorGO == null)))
		{
			AttemptState(ActorState.Idle);
		}
	}

	// The fire ball charges once its cool down is over.
	public bool BeginChargingFireball()
	{
		// false tells the caller that no charge began, during a cool down or without control.
		if (!HasControlOverSelf() || Time.time < _fireBallReadyTime)
		{
			return false;
		}
		// Stops the walk before the state changes, so the hero doesn't slide while charging.
		StopWalking();
		AttemptState(ActorState.ChargingFireball);
		return true;
	}

	// The charged fire ball flies at the target within the level's fire ball range, no more often than its
	// cool down; held, its channel fraction is the part of the longest channel that it was held.
	public void CastFireball(Vector3 target, float heldTime)
	{
		// Only a charge started by BeginChargingFireball is cast.
		if (_state != ActorState.ChargingFireball || Time.time < _fireBallReadyTime)
		{
			return;
		}
		AttemptState(ActorState.FinishingFireball);
		// Example: cast at 10.0 s with a 0.5 s cool down, the next charge may begin at 10.5 s.
		_fireBallReadyTime = Time.time + _fireBallCoolDown;
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		// Example: held 0.6 s of a 1.2 s longest channel gives 0.5; held longer, 1.
		float channelFraction = Mathf.Clamp01(heldTime / _spellController.FireballMaxChannelDuration);
		_spellController.CastFireball(new DataPackFireball(this, this, this, EnemyTeams, TotalDamage, 1f, DamageType.fire, this, GetCastPosition(), target,
			channelFraction, levelControlInGame.FireBallRange, levelControlInGame.HeroProjectilesFindHeightWithRayCasts));
	}

	// The fire wall is laid from the first location along those that follow, as they are queued.
	public void BeginFireWall(Queue locationQueue)
	{
		if (!HasControlOverSelf())
		{
			return;
		}
		StopWalking();
		AttemptState(ActorState.ChargingFireWall);
		// Kept so Update can tell when the wall is done and end FinishingFireWall.
		SpellControlFireWall = _spellController.CastFireWall(new DataPackFirewall(this, this, this, EnemyTeams, TotalDamage, 1f, DamageType.fire, this,
			locationQueue));
	}

	public void FinishFireWall()
	{
		if (_state == ActorState.ChargingFireWall)
		{
			AttemptState(ActorState.FinishingFireWall);
		}
	}

	private void StopWalking()
	{
		if (_state == ActorState.Moving && rigidbody != null)
		{
			// The vertical velocity is kept, so a falling hero keeps falling.
			rigidbody.velocity = Vector3.up * rigidbody.velocity.y;
		}
	}
	#endregion

	public override Transform GetCastingHandTrans()
	{
		// Spells leave from the hero itself when no casting hand is set.
		return _castingHandTrans != null ? _castingHandTrans : transform;
	}

	// The drag of the shield bash tutorial begins at the hero.
	public Vector3 GetShieldBashAnimatedTutorialBeginPosition()
	{
		return transform.position;
	}

	// A creep reached the point the hero defends: the point is lost, and with it a life.
	public void DefendPointTriggerReached()
	{
		Die(null);
	}

	// A pick-up hands over what it carries once it has flown to the HUD; the level's gold and items and
	// the HUD were credited through ItemMoneyPickupController the moment it was touched.
	public void PickUpGold(int goldAmount)
	{
	}

	public void PickUpItem(PickedUpItem pickedUpItem)
	{
	}

	public Vector3 GetHookReturnPosition()
	{
		return GetCastPosition();
	}

	// The hooked enemy has been pulled in: the hero is free to act again.
	public void ExecuteHookFinishAttack(IHookable iHookable)
	{
		if (_state == ActorState.FinishingHook)
		{
			AttemptState(ActorState.Idle);
		}
	}

	// Damage reduction is taken off every hit, unless the hit ignores it.
	public override void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin)
	{
		if (damageType != DamageType.IgnoreDamageReductionNormal)
		{
			// Example: 10 damage with 3 reduction takes 7; with 12 reduction it takes 0, never
			// less.
			damage = Mathf.Max(0f, damage - _damageReduction);
		}
		base.TakeDamage(iCanGainLosePower, damage, damageType, iCanGetAScore, damageOrigin);
	}

	#region ICanEquip: what the equipped items give at the level's start
	public void BonusLivesBuffDebuff(int lives)
	{
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		if (levelControlInGame != null)
		{
			// Bonus lives go straight to the level's lives.
			levelControlInGame.AddToLevelLives(lives);
		}
	}

	/// <summary>
	/// These add up over all equipped items.
	/// </summary>
	public void ResPetNumBuffDebuff(int resPetNum) { _resPetNum += resPetNum; }
	public void DamageReductionBuffDebuff(float damageReduction) { _damageReduction += damageReduction; }
	public void ExtraPowerGainMultBuffDebuff(float extraPowerGainMult) { _extraPowerGainMult += extraPowerGainMult; }
	public bool HasRegen { set { _hasRegen = value; } }
	public void GrantKnockBackImmunity() { _knockBackImmune = true; }
	public void InitializeEnergyBeam() { _canEnergyBeam = true; }
	public void InitializeTeleportEvade() { _canTeleportEvade = true; }
	public void InitializeMeteorStorm() { _canMeteorStorm = true; }

	public void InitializeCollossalMagicBlade(float length, float width, float knockBackPower, float swingTime)
	{
		_canCMB = true;
		_cmbLength = length;
		_cmbWidth = width;
		_cmbKnockBackPower = knockBackPower;
		_cmbSwingTime = swingTime;
	}

	/// <summary>
	/// These multiply: two items of 0.8 leave a cool down mult of 0.64.
	/// </summary>
	public void AlterHookCoolDownReduction(float cooldownReductionMult) { _hookCoolDownMult *= cooldownReductionMult; }
	public void AlterFireWallCoolDownReduction(float cooldownReductionMult) { _fireWallCoolDownMult *= cooldownReductionMult; }
	public void AlterCMBCoolDownReduction(float cooldownReductionMult) { _cmbCoolDownMult *= cooldownReductionMult; }
	public void AlterTeleportEvadeCoolDownReduction(float cooldownReductionMult) { _teleportEvadeCoolDownMult *= cooldownReductionMult; }
	public void AlterMirrorImageCoolDownReduction(float cooldownReductionMult) { _mirrorImageCoolDownMult *= cooldownReductionMult; }
	public void AlterFrostNovaCoolDownReduction(float cooldownReductionMult) { _frostNovaCoolDownMult *= cooldownReductionMult; }
	public void AlterMeteorCoolDownReduction(float cooldownReductionMult) { _meteorCoolDownMult *= cooldownReductionMult; }
	public void AlterMeteorStormCoolDownReduction(float cooldownReductionMult) { _meteorStormCoolDownMult *= cooldownReductionMult; }
	public void AlterGlobalSpellCoolDownReduction(float cooldownReductionMult) { _globalSpellCoolDownMult *= cooldownReductionMult; }

	// The auras: a trigger sphere around the hero; empty damage arrays take the level's defaults.
	public void InitializeAuraBurn(float[] dpsPerPowerLevel, float duration, float radius)
	{
		AuraBurn aura = AddAura<AuraBurn>(radius);
		// A null or empty array takes the level's default.
		aura.DamageMultPerPowerLevelArr = dpsPerPowerLevel != null && dpsPerPowerLevel.Length > 0 ? dpsPerPowerLevel : LevelControlInGame.Instance.DamageMultPerPowerLevelArrBurnAuraDefault;
		aura.AuraDuration = duration;
	}

	public void InitializeAuraColdSlow(float radius)
	{
		AddAura<AuraSlow>(radius);
	}

	public void InitializeAuraLightning(float radius, float[] dpsPerPowerLevel, float minDelay, float maxDelay, float minDamageMult, float maxDamageMult)
	{
		AuraLightning aura = AddAura<AuraLightning>(radius);
		aura.DamageMultPerPowerLevelArr = dpsPerPowerLevel != null && dpsPerPowerLevel.Length > 0 ? dpsPerPowerLevel : LevelControlInGame.Instance.DamageMultPerPowerLevelArrLightningAuraDefault;
		aura.MinDelay = minDelay;
		aura.MaxDelay = maxDelay;
		aura.MinDamageMult = minDamageMult;
		aura.MaxDamageMult = maxDamageMult;
	}

	private T AddAura<T>(float radius) where T : AuraGeneric
	{
		GameObject auraGO = new GameObject(typeof(T).Name);
		// On the hero's layer, so the aura meets what the hero meets.
		auraGO.layer = gameObject.layer;
		// Parented at the hero's centre, so it follows the hero.
		auraGO.transform.parent = transform;
		auraGO.transform.localPosition = Vector3.zero;
		SphereCollider sphere = auraGO.AddComponent<SphereCollider>();
		// A trigger: it senses actors without pushing them.
		sphere.isTrigger = true;
		sphere.radius = radius;
		T aura = auraGO.AddComponent<T>();
		// Set right after AddComponent, before the aura's first update.
		aura.Actor = this;
		return aura;
	}

	// A weapon item's weapon takes the place of the hero's; over a costume's weapon only when it says so.
	public void CheckAssignNewWeaponGO(GameObject weaponPrefab, bool overWriteCostume)
	{
		if (weaponPrefab == null)
		{
			return;
		}
		GameObject weaponGO = Instantiate(weaponPrefab) as GameObject;
		if (_weaponGO != null)
		{
			// The new weapon takes the old one's parent and local pose; without an old weapon it
			// goes under the hero.
			weaponGO.transform.parent = _weaponGO.transform.parent;
			weaponGO.transform.localPosition = _weaponGO.transform.localPosition;
			weaponGO.transform.localRotation = _weaponGO.transform.localRotation;
			Destroy(_weaponGO);
		}
		else
		{
			weaponGO.transform.parent = transform;
		}
		_weaponGO = weaponGO;
		// Once any weapon overwrote the costume, it stays so for every later SetCostume.
		_weaponOverwritesCostume |= overWriteCostume;
	}

	// The costume's body, weapon and shield take the place of the hero's own, as far as the costume says.
	public void SetCostume(Costume costume, bool costumeBody, bool costumeWeapon, bool costumeShield)
	{
		if (costumeBody)
		{
			SwapArt(ref _bodyGO, _costumeBodyGOArr, costume);
		}
		// A costume's weapon is skipped once an item weapon has overwritten it.
		if (costumeWeapon && !_weaponOverwritesCostume)
		{
			SwapArt(ref _weaponGO, _costumeWeaponGOArr, costume);
		}
		if (costumeShield)
		{
			SwapArt(ref _shieldGO, _costumeShieldGOArr, costume);
		}
	}

	private static void SwapArt(ref GameObject worn, GameObject[] costumeGOArr, Costume costume)
	{
		// A costume without art for this part, or out of the array's range, leaves the current art
		// on.
		if (costumeGOArr == null || (int)costume >= costumeGOArr.Length || costumeGOArr[(int)costume] == null)
		{
			return;
		}
		if (worn != null)
		{
			// The old art is hidden, not destroyed.
			worn.SetActive(false);
		}
		worn = costumeGOArr[(int)costume];
		worn.SetActive(true);
	}
	#endregion
}
