using UnityEngine;
using System.Collections.Generic;

/*
 *  Base of everything that fights: the hero, the creeps, the spawn portals and the traps.
 *  Team, health and armor, damage taken and dealt, power and score, buffs, knock-back, death.
 */

public class Actor : MonoBehaviour, IBurnable, ICanGainLosePower, ICanGetAScore, IHaveATeam, IPowerGivenOnDeathPerPowerLevelSettable,
IKnockBackable, ICanFallDie, ICanTeleportEvade, ICanKnockBack, IColdSlowable, IAuraSlowable, IFreezable, IHealable, IArmorBuffable,
IDamageFactorBuffable, IDamageFlatBuffable, ITotalDamageMultBuffable, ITotalDamageTakenMultBuffable, IMegaBuffable, IGeneratePopups,
IDamagePopupOnOffSettable
{
	public event System.Action<Actor> OnDeath;

	// SET
	[SerializeField]
	protected Team _team = Team.B;
	[SerializeField]
	protected float _eyeHeight = 1.5f;
	[SerializeField]
	protected float _armorHalfWayPoint = 100f;
	[SerializeField]
	protected bool _knockBackImmune;
	[SerializeField]
	protected float _knockBackRecoveryTime = 0.5f;

	// INTERNAL
	protected int _powerLevel;
	protected int _maxPowerLevel = 10;
	protected float _power;
	protected float _currentHealth = 100f;
	protected float _totalHealth = 100f;
	protected float _armor;
	protected float _totalDamage;
	protected float _powerGivenOnDeath;
	protected float _scoreGivenOnDeath;
	protected float _score;
	protected float _damageDealtThisLevel;
	protected float _damageTakenThisLevel;
	protected float _speedBuffTotal;
	protected float _constrainedSpeedBuffTotal = 1f;
	protected float _damageFactor;
	protected float _damageFlat;
	protected float _totalDamageMult;
	protected float _totalDamageTakenMult;
	protected bool _cutSceneMode;
	protected bool _ragDollOnDeath;
	protected bool _ragDollOnKnockBack;
	protected bool _globalOverridePowerGivenOnDeathPerPowerLevel;
	protected bool _nonKnockBackFallDeathGivesPowerPackageToHero;
	protected bool _deathWithoutICanGainLosePowerGivesPowerPackageToHero;
	protected ActorState _state = ActorState.Idle;
	protected Actor _stateOfActor;
	protected SoundsController _soundsController;
	protected EffectsController _effectsController;
	protected SpellController _spellController;
	protected ActorListController _actorListController;
	protected SpellControlEnergyBeam _spellControlEnergyBeam;
	protected List<IBuff> _buffList = new List<IBuff>();
	protected BuffMega _megaBuff;
	private Vector3 _preMegaScale;
	protected bool _damagePopupOn = true;
	private PopupController _popupController;
	private Rigidbody _platformRidden;
	private Vector3 _platformPosition;
	private Quaternion _platformRotation;
	private float _knockBackRecoveredTime;

	#region properties
	public Team Team { get { return _team; } set { _team = value; } }
	public Team EnemyTeams { get { return TeamController.Instance.GetEnemyTeams(_team); } }
	public ActorState State { get { return _state; } }
	public bool Invincible { get; set; }
	public int PowerLevel { get { return _powerLevel; } }
	public int MaxPowerLevel { get { return _maxPowerLevel; } set { _maxPowerLevel = value; } }
	public float Power { get { return _power; } }
	public float TotalDamage { get { return (_totalDamage * (1f + _damageFactor) + _damageFlat) * (1f + _totalDamageMult); } }
	public float CurrentHealth { get { return _currentHealth; } }
	public float TotalHealth { get { return _totalHealth; } }
	public float Armor { get { return _armor; } }
	public float ArmorHalfWayPoint { set { _armorHalfWayPoint = value; } }
	public float SpeedMult { get { return _constrainedSpeedBuffTotal; } }
	public float Score { get { return _score; } }
	public float DamageDealtThisLevel { get { return _damageDealtThisLevel; } }
	public float DamageTakenThisLevel { get { return _damageTakenThisLevel; } }
	public Actor CurrentTarget { get; set; }
	public bool KnockBackImmune { get { return _knockBackImmune; } }
	public Transform Transform { get { return transform; } }
	public bool IsMirrorImageClone { get; set; }
	public HoveringLabel HoveringLabel { get; set; }
	public Rigidbody MovingPlatformRB { get; set; }
	public SoundsController SoundsController { get { return _soundsController; } set { _soundsController = value; } }
	public AchievementsTracker AchievementsTracker { get; set; }
	public bool NonKnockBackFallDeathGivesPowerPackageToHero { set { _nonKnockBackFallDeathGivesPowerPackageToHero = value; } }
	public bool DeathWithoutICanGainLosePowerGivesPowerPackageToHero { set { _deathWithoutICanGainLosePowerGivesPowerPackageToHero = value; } }
	public bool DamagePopupOn { set { _damagePopupOn = value; } }

	// The numbers floating above the actor (damage, heals, what it picks up), made when there is one to show.
	public PopupController PopupController
	{
		get
		{
			if (_popupController == null && _effectsController != null)
			{
				_popupController = _effectsController.CreatePopupController(this);
			}
			return _popupController;
		}
	}
	#endregion

	#region lifetime
	protected virtual void Awake()
	{
		_stateOfActor = this;
		_soundsController = SoundsController.Instance;
		_effectsController = EffectsController.Instance;
		_spellController = SpellController.Instance;
		_actorListController = ActorListController.Instance;
		AchievementsTracker = AchievementsTracker.Instance;
		_actorListController.AddToActorList(this);
	}

	protected virtual void Update()
	{
	}

	protected virtual void FixedUpdate()
	{
		RideMovingPlatform();
		RecoverFromKnockBack();
		EndFixedUpdateMoving();
	}

	// Knocked back, the actor is pushed until the push has run out, then recovers for a moment and is idle.
	private void RecoverFromKnockBack()
	{
		if (_state == ActorState.BeingKnockedBack && rigidbody.velocity.sqrMagnitude < 0.01f)
		{
			AttemptState(ActorState.RecoveringFromKnockBack);
			_knockBackRecoveredTime = Time.time + _knockBackRecoveryTime;
		}
		else if (_state == ActorState.RecoveringFromKnockBack && Time.time >= _knockBackRecoveredTime)
		{
			AttemptState(ActorState.Idle);
		}
	}

	// Standing on a moving platform (MovingPlatformRB, set by the platform), the actor is carried by the
	// platform's motion since the last physics step; walking, it goes by its own steps.
	private void RideMovingPlatform()
	{
		Rigidbody platform = MovingPlatformRB;
		if (platform != null && platform == _platformRidden && _state != ActorState.Moving)
		{
			Quaternion turn = platform.rotation * Quaternion.Inverse(_platformRotation);
			transform.position = platform.position + turn * (transform.position - _platformPosition);
			transform.rotation = turn * transform.rotation;
		}
		_platformRidden = platform;
		if (platform != null)
		{
			_platformPosition = platform.position;
			_platformRotation = platform.rotation;
		}
	}

	// What an actor does at the end of each physics step while it moves; the movers override it.
	protected virtual void EndFixedUpdateMoving()
	{
	}

	public virtual void Initialize()
	{
		_currentHealth = _totalHealth;
	}

	public virtual void DestroySelf()
	{
		if (_actorListController != null)
		{
			_actorListController.RemoveFromActorList(this);
		}
		Destroy(gameObject);
	}

	protected virtual void OnDestroy()
	{
		if (_actorListController != null)
		{
			_actorListController.RemoveFromActorList(this);
		}
	}
	#endregion

	#region state
	public void AttemptState(ActorState state)
	{
		if (_state == ActorState.Corpse && state != ActorState.BeingRessurected)
		{
			return;
		}
		_state = state;
	}

	public Team DetermineTeamToHit(bool friendlyFire)
	{
		return friendlyFire ? Team.All : EnemyTeams;
	}

	public virtual void BeginCutSceneMode()
	{
		_cutSceneMode = true;
	}

	public virtual void EndCutSceneMode()
	{
		_cutSceneMode = false;
	}
	#endregion

	#region positions
	public virtual Vector3 GetEyePosition()
	{
		return transform.position + Vector3.up * _eyeHeight;
	}

	public virtual Vector3 GetCastPosition()
	{
		return GetEyePosition();
	}

	public virtual Transform GetCastingHandTrans()
	{
		return transform;
	}

	public virtual Vector3 GetFeetPosition()
	{
		return transform.position;
	}

	public virtual Vector3 GetHealthBarPosition()
	{
		return GetEyePosition() + Vector3.up * 0.5f;
	}

	public Vector3 GetBurnPosition()
	{
		return transform.position + Vector3.up * _eyeHeight * 0.5f;
	}

	public Vector3 GetPopupPosition()
	{
		return GetHealthBarPosition();
	}
	#endregion

	#region damage and death
	public virtual void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin)
	{
		if (Invincible || ActorStateChecker.IsCorpseOrInCorpseTransition(this))
		{
			return;
		}
		if (damageType != DamageType.ignoreArmorNormal && _armorHalfWayPoint + _armor > 0f)
		{
			damage *= _armorHalfWayPoint / (_armorHalfWayPoint + _armor);
		}
		damage *= 1f + _totalDamageTakenMult;
		if (damage <= 0f)
		{
			return;
		}
		_currentHealth -= damage;
		_damageTakenThisLevel += damage;
		if (_damagePopupOn && PopupController != null)
		{
			_popupController.InitializeDamage(damage);
		}
		if (iCanGetAScore != null)
		{
			iCanGetAScore.AddToDamageDealt(damage);
		}
		if (_currentHealth <= 0f)
		{
			_currentHealth = 0f;
			Die(iCanGainLosePower);
		}
	}

	public void Burn(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore)
	{
		TakeDamage(iCanGainLosePower, damage, damageType, iCanGetAScore, GetBurnPosition());
	}

	public virtual void Die(ICanGainLosePower iCanGainLosePower)
	{
		if (_state == ActorState.Corpse)
		{
			return;
		}
		_state = ActorState.Corpse;
		foreach (IBuff iBuff in _buffList.ToArray())
		{
			iBuff.DestroySelf();
		}
		if (_actorListController != null)
		{
			_actorListController.RemoveFromActorList(this);
		}
		ICanGainLosePower gainer = iCanGainLosePower;
		if (gainer == null && _deathWithoutICanGainLosePowerGivesPowerPackageToHero)
		{
			gainer = HeroControl.Instance;
		}
		if (gainer != null)
		{
			gainer.GainPower(_powerGivenOnDeath);
			ICanGetAScore scorer = gainer as ICanGetAScore;
			if (scorer != null)
			{
				scorer.AddToScore(_scoreGivenOnDeath);
			}
		}
		if (OnDeath != null)
		{
			OnDeath(this);
		}
	}

	public virtual void FallDie()
	{
		Die(_nonKnockBackFallDeathGivesPowerPackageToHero ? HeroControl.Instance : null);
	}

	public virtual void GetKnockedBack(Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack = null)
	{
		if (ActorStateChecker.IsCorpseOrInCorpseTransition(this) || rigidbody == null || _knockBackImmune)
		{
			return;
		}
		if (HoveringLabel != null)
		{
			HoveringLabel.KnockedBack();
		}
		Vector3 direction = transform.position - origin;
		direction.y = 0f;
		direction = direction.sqrMagnitude > 0f ? direction.normalized : -transform.forward;
		rigidbody.isKinematic = false;
		rigidbody.velocity = direction * knockBackVelocity + Vector3.up * yPower;
		AttemptState(ActorState.BeingKnockedBack);
	}

	// What a mega-buffed actor runs into is knocked back and damaged.
	public void HandleCollision(Collider col)
	{
		if (_megaBuff == null)
		{
			return;
		}
		ColliderInfo colliderInfo = new ColliderInfo(col);
		if (colliderInfo.Actor == null || (colliderInfo.Actor.Team & EnemyTeams) != colliderInfo.Actor.Team || ActorStateChecker.IsCorpseOrInCorpseTransition(colliderInfo.Actor))
		{
			return;
		}
		if (colliderInfo.IKnockBackable != null)
		{
			colliderInfo.IKnockBackable.GetKnockedBack(transform.position, _megaBuff.KnockBackPower, _megaBuff.KnockBackYPower, this);
		}
		if (colliderInfo.ITakeDamage != null)
		{
			colliderInfo.ITakeDamage.TakeDamage(this, _megaBuff.KnockBackDamage, DamageType.normal, this, transform.position);
		}
	}

	public virtual void StopRush()
	{
	}

	public virtual bool CheckExecuteTeleportEvade(ICanCastSpells iCanCastSpells)
	{
		return false;
	}

	public virtual void DestroyMirrorImage()
	{
		if (IsMirrorImageClone)
		{
			DestroySelf();
		}
	}

	public virtual void SetRagDollOnKnockBack(bool ragDoll)
	{
		_ragDollOnKnockBack = ragDoll;
	}

	public virtual void SetRagDollOnDeath(bool ragDoll)
	{
		_ragDollOnDeath = ragDoll;
	}

	public virtual void SetPowerGivenOnDeathPerPowerLevel(float[] powerGivenOnDeathPerPowerLevelArr)
	{
		if (_globalOverridePowerGivenOnDeathPerPowerLevel || powerGivenOnDeathPerPowerLevelArr == null || powerGivenOnDeathPerPowerLevelArr.Length == 0)
		{
			return;
		}
		_powerGivenOnDeath = FromPowerLevel(powerGivenOnDeathPerPowerLevelArr);
	}

	// The entry for the actor's power level (the last one past the array's end); whenNone for no entries.
	protected float FromPowerLevel(float[] perPowerLevelArr, float whenNone = 0f)
	{
		if (perPowerLevelArr == null || perPowerLevelArr.Length == 0)
		{
			return whenNone;
		}
		return perPowerLevelArr[Mathf.Clamp(_powerLevel, 0, perPowerLevelArr.Length - 1)];
	}

	public void SetScoreGivenOnDeath(float scoreGivenOnDeath)
	{
		_scoreGivenOnDeath = scoreGivenOnDeath;
	}
	#endregion

	#region power and score
	public virtual void GainPower(float powerGained)
	{
		_power += powerGained;
	}

	public virtual void LosePower(float powerLost, ICanGainLosePower iCanGainLosePower)
	{
		float lost = Mathf.Min(_power, powerLost);
		_power -= lost;
		if (iCanGainLosePower != null)
		{
			iCanGainLosePower.GainPower(lost);
		}
	}

	public virtual void MakeAdjustmentsForNewPowerLevel(int powerLevel)
	{
		_powerLevel = powerLevel;
	}

	public void AddToDamageDealt(float damage)
	{
		_damageDealtThisLevel += damage;
	}

	public void AddToScore(float score)
	{
		_score += score;
	}

	public void CheckAssignHighestScore(string levelID, float score)
	{
		if (score > AccountManager.GetKeyFloat("HighestScore" + levelID, 0f))
		{
			AccountManager.SetKeyFloat("HighestScore" + levelID, score);
		}
	}

	public void CheckAssignHighestDamage(string levelID, float damage)
	{
		if (damage > AccountManager.GetKeyFloat("HighestDamage" + levelID, 0f))
		{
			AccountManager.SetKeyFloat("HighestDamage" + levelID, damage);
		}
	}

	public void CheckAssignHighestRank(string levelID, int rank)
	{
		if (rank > AccountManager.GetKeyInt("HighestRank" + levelID, 0))
		{
			AccountManager.SetKeyInt("HighestRank" + levelID, rank);
		}
	}

	// A perfect run: no damage taken this level; rewarded once per level.
	public bool CheckRewardAssignPerfectRun(string levelID)
	{
		if (_damageTakenThisLevel > 0f || AccountManager.GetKeyInt("PerfectRun" + levelID, 0) == 1)
		{
			return false;
		}
		AccountManager.SetKeyInt("PerfectRun" + levelID, 1);
		return true;
	}

	public void AssignAllSecretsFound(string levelID)
	{
		AccountManager.SetKeyInt("AllSecretsFound" + levelID, 1);
	}
	#endregion

	#region hook
	public bool InHookableState()
	{
		return !ActorStateChecker.IsCorpseOrInCorpseTransition(this);
	}

	// The hooked actor travels with the hook until it is let go.
	public bool InitiateHookedStatus(Rigidbody hookRigidbody)
	{
		if (!InHookableState() || hookRigidbody == null)
		{
			return false;
		}
		transform.parent = hookRigidbody.transform;
		AttemptState(ActorState.BeingHooked);
		return true;
	}

	public void EndHookedStatus()
	{
		transform.parent = null;
		if (_state == ActorState.BeingHooked)
		{
			AttemptState(ActorState.Idle);
		}
	}

	public bool GetHookPoint(out Vector3 hookPoint)
	{
		hookPoint = GetEyePosition();
		return this != null;
	}
	#endregion

	#region buffs
	public void AddToBuffCollection(IBuff iBuff)
	{
		if (!_buffList.Contains(iBuff))
		{
			_buffList.Add(iBuff);
		}
	}

	public void RemoveFromBuffCollection(IBuff iBuff)
	{
		_buffList.Remove(iBuff);
	}

	public IBuff GetBuffFromCollection(BuffType buffType)
	{
		return _buffList.Find(iBuff => iBuff.BuffType == buffType);
	}

	public bool IsBuffInCollection(BuffType buffType)
	{
		return GetBuffFromCollection(buffType) != null;
	}

	public void DestroyBuff(BuffType buffType)
	{
		IBuff iBuff = GetBuffFromCollection(buffType);
		if (iBuff != null)
		{
			iBuff.DestroySelf();
		}
	}

	// A buff of a kind that doesn't stack: the one with the longer time left stays.
	public ApplyBuffResult ProcessCurrentNonStackableBuff(IBuff iBuff)
	{
		IBuff current = GetBuffFromCollection(iBuff.BuffType);
		if (current == null || current == iBuff)
		{
			return ApplyBuffResult.ApplyAndNew;
		}
		if (current.RemainingDuration >= iBuff.RemainingDuration)
		{
			return ApplyBuffResult.DontApply;
		}
		current.DestroySelf();
		return ApplyBuffResult.ApplyAndNew;
	}

	public void SpeedBuffDebuff(float speedFactor)
	{
		_speedBuffTotal += speedFactor;
		_constrainedSpeedBuffTotal = Mathf.Clamp(1f + _speedBuffTotal, 0.1f, 3f);
	}

	public void ArmorBuffDebuff(float armor)
	{
		_armor += armor;
	}

	public void DamageFactorBuffDebuff(float damageFactor)
	{
		_damageFactor += damageFactor;
	}

	public void DamageFlatBuffDebuff(float damage)
	{
		_damageFlat += damage;
	}

	public void TotalDamageMultBuffDebuff(float totalDamageMult)
	{
		_totalDamageMult += totalDamageMult;
	}

	public void TotalDamageTakenMultBuffDebuff(float totalDamageTakenMult)
	{
		_totalDamageTakenMult += totalDamageTakenMult;
	}

	public virtual void ApplyFrozenStatus(bool frozen)
	{
		if (frozen)
		{
			AttemptState(ActorState.Frozen);
		}
		else if (_state == ActorState.Frozen)
		{
			AttemptState(ActorState.Idle);
		}
	}

	// Frozen, knocked back, tossed or hooked actors aren't in control of themselves.
	public virtual bool HasControlOverSelf()
	{
		switch (_state)
		{
			case ActorState.Corpse:
			case ActorState.BeingRessurected:
			case ActorState.Frozen:
			case ActorState.BeingKnockedBack:
			case ActorState.RecoveringFromKnockBack:
			case ActorState.BeingTossed:
			case ActorState.BeingHooked:
				return false;
		}
		return true;
	}

	public void AcceptHealing(float healing)
	{
		if (_state == ActorState.Corpse)
		{
			return;
		}
		float healthBefore = _currentHealth;
		_currentHealth = Mathf.Min(_totalHealth, _currentHealth + healing);
		if (_currentHealth > healthBefore && PopupController != null)
		{
			_popupController.InitializeHeal(_currentHealth - healthBefore);
		}
	}

	public virtual void ApplyMegaBuff(BuffMega buffMega)
	{
		_megaBuff = buffMega;
		_preMegaScale = transform.localScale;
		transform.localScale = buffMega.ScaleTo;
	}

	public virtual void EndMegaBuff(BuffMega buffMega)
	{
		if (_megaBuff == buffMega)
		{
			_megaBuff = null;
			transform.localScale = _preMegaScale;
		}
	}
	#endregion
}
