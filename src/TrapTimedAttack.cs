/*
 * A stationary actor that attacks on a timer with one of three kinds of attack: a ranged
 * projectile, an energy beam, or a large blade that it creates once and then swings again. Awake
 * finds the singletons, destroys the blade object when it is not needed, and turns the arc marker
 * objects into eye-height points. Initialize then reads damage and health from per-power-level
 * tables, starts a repeating search for the nearest enemy, and creates base effects or the beam
 * loop sound. Each Update moves the cooldown forward and calls Attack once the cooldown has run
 * out while a target exists. The beam path goes through BeginEnergyBeam and ExecuteEnergyBeam,
 * which change the actor state and store the spell control that Update and Die later end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrapTimedAttack : Actor, ICanCastSpells, ICanDropItemsAndGold, ICreepDamageMultable, ICreepHealthMultable, ICreepProjectileHeightFindingSettable, IInvincibleUntargettable
{
    [SerializeField]    private TargettingMode _targettingMode;
    [SerializeField]    private TrapTimedAttackType _attackType;
    /// <summary>
    /// Seconds that Update counts between attacks; Update does not count them when the energy beam
    /// is permanent.
    /// </summary>
    [SerializeField]    private float _attackCooldown = 10;
    [SerializeField]    private float _initialAttackDelay;
    /// <summary>
    /// A chance in percent (0 to 100), compared in Die with Random.Range(0, 100); 30 gives about a
    /// 30% chance of an item roll.
    /// </summary>
    [SerializeField]    private float _dropRateItems = 30;
    /// <summary>
    /// Indexed by _powerLevel and clamped to the last entry, so the array needs at least one
    /// element. The blade and the beam use element 0 and pass _creepDamageMult separately.
    /// </summary>
    [SerializeField]    private float[] _damagePerPowerLevelArr;
    [SerializeField]    private DamageType _damageType;
    [SerializeField]    private float[] _healthPerPowerLevelArr;
    [SerializeField]    private float _aggroRange;
    /// <summary>
    /// When set, Attack never starts the cooldown, ExecuteEnergyBeam casts with duration -1, and
    /// the actor is not returned to Idle.
    /// </summary>
    [SerializeField]    private bool _energyBeamPermanentlyOn;
    [SerializeField]    private float _resetTargetInterval = 0.1f;
    [SerializeField]    private float _energyBeamDuration = 5f;
    [SerializeField]    private float _energyBeamChannelTime = 0.5f;
    [SerializeField]    private float _energyBeamLength = 20f;
    [SerializeField]    private float _energyBeamWidth = 0.5f;
    [SerializeField]    private EnergyBeamNoTargetRotateMode _energyBeamNoTargetRotateMode;
    /// <summary>
    /// Read only in Awake and then destroyed, so only their starting positions matter.
    /// </summary>
    [SerializeField]    private GameObject[] _energyBeamRotationArcPointGOs;
    [SerializeField]    private float _energyBeamArcEndPointApproximation = 10f;
    [SerializeField]    private bool _friendlyFire = true;
    [SerializeField]    private float _energyBeamTurnSpeed = 20f;
    [SerializeField]    private float _chopperLength = 13f;
    [SerializeField]    private float _chopperWidth = 3f;
    [SerializeField]    private float _chopperKnockBackVelocity = 10f;
    [SerializeField]    private float _chopperKnockBackYVelocity = 2f;
    [SerializeField]    private float _chopperSwingTime = 0.25f;
    [SerializeField]    private bool _chopperHasKnockBack = true;
    [SerializeField]    private ChopperBlade _chopperBlade;
    [SerializeField]    private float _maxRangeProjectile = 10f;
    [SerializeField]    private bool _rangedAttacksHaveKnockBack;
	[SerializeField]	private CreepArchetype _archetype;
	[SerializeField]	private bool _invincibleUntargettable = true;									// Ignore damage, never become target, immune to death.
	
	private GameObject _chopperBladeGO;
    private Vector3 _energyBeamEndPointOne;
    private Vector3 _energyBeamEndPointTwo;
    private ChopState _chopState;
    private float _chopperFrameRotation;
    /// <summary>
    /// Eye-height positions of the arc markers, passed to the beam in every rotate mode except
    /// Nothing.
    /// </summary>
    private Vector3[] _rotationArcArr;
    private float _creepHealthMult = 1;
    private float _creepDamageMult = 1;
    private Vector3 _targetPosAtStartOfCast;
    private Vector3 _attackInstantiateLocation;
    private ItemHandler _itemHandler;
    private AIController _aiController;
    private bool _attackOnCooldown;
    private float _attackCooldownTracker;
    /// <summary>
    /// Stays zero until SetDropRateGold is called; it uses the same percent scale as
    /// _dropRateItems.
    /// </summary>
    private float _dropRateGold;
    private float _damageFromPower;
    private float _healthFromPower;
    private bool _projectilesUseHeightFindingRayCasts;
    /// <summary>
    /// Created only for the EnergyBeam type, and the cut-scene methods touch it only for that type.
    /// </summary>
    private AudioSource _soundLaserBeamLoop;
    private float _preCutSceneSoundMaxDistance;
    /// <summary>
    /// Null until the first chopper attack; after that, each attack swings this same blade.
    /// </summary>
    private CollossalMagicBlade _blade;

    public CreepArchetype CreepArchetype{ get{ return _archetype; } }
    public bool InvincibleUntargettable{ get{ return _invincibleUntargettable; } }
    public EnergyBeamNoTargetRotateMode EnergyBeamNoTargetRotateMode { get { return _energyBeamNoTargetRotateMode; } }
    public TrapTimedAttackType TrapTimedAttackType { get { return _attackType; } }
    public Vector3 PositionToDropItem { get { return transform.position; } }
    public bool PermanentEnergyBeam { get { return _energyBeamPermanentlyOn; } }

    public void SetProjectilesUseHeightFindingRayCasts(bool use)
    {
        _projectilesUseHeightFindingRayCasts = use;
    }

    /// <summary>
    /// The argument is ignored, so this trap never ragdolls when knocked back.
    /// </summary>
    public override void SetRagDollOnKnockBack(bool ragDoll)
    {
        _ragDollOnKnockBack = false;
    }

    /// <summary>
    /// The argument is ignored, so this trap never ragdolls on death.
    /// </summary>
    public override void SetRagDollOnDeath(bool ragDoll)
    {
        _ragDollOnDeath = false;
    }

    protected override void Awake()
    {
        base.Awake();

        _aiController = AIController.Instance;
        if(_itemHandler == null)
        {
            _itemHandler = ItemHandler.Instance;
        }
        // A ChopperBlade set on the prefab is only used by the Chopper type, so other types
        // destroy it at once.
        if(_attackType != TrapTimedAttackType.Chopper)
        {
            if(_chopperBlade != null)
            {
                Destroy(_chopperBlade.gameObject);
            }
        }

        // A null marker falls back to one unit in front of the trap. Every point is then lifted to
        // eye height so that the beam arc stays level.
        _rotationArcArr = new Vector3[_energyBeamRotationArcPointGOs.Length];
        for(int index = 0; index < _energyBeamRotationArcPointGOs.Length; index +=1)
        {
            if(_energyBeamRotationArcPointGOs[index] != null)
            {
                _rotationArcArr[index] = _energyBeamRotationArcPointGOs[index].transform.position;
                Destroy(_energyBeamRotationArcPointGOs[index]);
            }
            else
            {
                _rotationArcArr[index] = transform.position + transform.forward;
            }
            _rotationArcArr[index].y = GetEyePosition().y;
        }
    }

    public override void Initialize()
    {
        base.Initialize();

        // Power levels past the end of the table reuse its last entry. For example, with 3 entries
        // and _powerLevel 5, index 2 is used.
        if(_powerLevel >= _damagePerPowerLevelArr.Length)
        {
            _damageFromPower = _damagePerPowerLevelArr[_damagePerPowerLevelArr.Length - 1];
        }
        else
        {
            _damageFromPower = _damagePerPowerLevelArr[_powerLevel];
        }
        if(_powerLevel >= _healthPerPowerLevelArr.Length)
        {
            _healthFromPower = _healthPerPowerLevelArr[_healthPerPowerLevelArr.Length - 1];
        }
        else
        {
            _healthFromPower = _healthPerPowerLevelArr[_powerLevel];
        }
		
        // Uses the multipliers as they are now; InitializeCreepHealthMult and
        // InitializeCreepDamageMult recompute the values if they are called later.
        CalculateDamage();
        CalculateHealth();
        StartCoroutine(RepeatResetTarget());

        if(_attackType == TrapTimedAttackType.EnergyBeam)
        {
            _soundLaserBeamLoop = _soundsController.CreateSoundLaserLoop(transform.position);
        }

        // There is no EnergyBeam case here; that type only gets the loop sound above.
        switch(_attackType)
        {
            case TrapTimedAttackType.Chopper:
            {
                _effectsController.CreateEffectCMBTrapBase(GetEyePosition());
            }
            break;
            case TrapTimedAttackType.GenericProjectile:
            {
                _effectsController.CreateEffectProjectileTrapBase(GetEyePosition());
            }
            break;
        }
    }

    private IEnumerator RepeatResetTarget()
    {
        // Unity's overloaded bool conversion turns false once the component is destroyed. The
        // check after the wait ends the loop if it was destroyed during the wait.
        while(this)
        {
            ResetTarget();
            yield return new WaitForSeconds(_resetTargetInterval);
            if(this == null)
            {
                yield break;
            }
        }
    }

    public void InitializeCreepHealthMult(float multiplier)
    {
        // Recomputing health also refills current health to the new total.
        _creepHealthMult = multiplier;
        CalculateHealth();
    }

    public void InitializeCreepDamageMult(float multiplier)
    {
        _creepDamageMult = multiplier;
        CalculateDamage();
    }

    protected override void Update()
    {
        // While frozen, or before _initialAttackDelay seconds since the level loaded, nothing
        // runs, and that includes the cooldown.
        if(State == ActorState.Frozen || Time.timeSinceLevelLoad <= _initialAttackDelay)
        {
            return;
        }

        if(CurrentTarget == null)
        {
            // note: disjointed from the permanent energy beam setter so that stagger/stun won't do this
            if(_spellControlEnergyBeam != null)
            {
                _spellControlEnergyBeam.TerminateBeam();
            }
            // Clearing the control lets Attack start a new beam once a target is found again.
            _spellControlEnergyBeam = null;
            return;
        }

        if(_attackOnCooldown)
        {
            if(_attackType != TrapTimedAttackType.EnergyBeam || !_energyBeamPermanentlyOn)
            {
                // With _attackCooldown at 10, the tracker passes 10 after about ten seconds of
                // unfrozen frames, and then both flags reset.
                _attackCooldownTracker += Time.deltaTime;
                if(_attackCooldownTracker >= _attackCooldown)
                {
                    _attackOnCooldown = false;
                    _attackCooldownTracker = 0;
                }
            }
        }

        // Both cases need a target, because a null target already returned above; they differ only
        // in where Attack aims.
        switch(_targettingMode)
        {
            case TargettingMode.Forward:
            {
                if(!_attackOnCooldown)
                {
                    Attack();
                }
            }
            break;
            case TargettingMode.EnemyActors:
            {
                if((CurrentTarget != null) && !_attackOnCooldown)
                {
                    Attack();
                }
            }
            break;
        }
    }

    private void Attack()
    {
        // A beam attack is skipped while a beam control is stored, and only the no-target branch
        // of Update clears it.
        if(_attackType == TrapTimedAttackType.EnergyBeam && _spellControlEnergyBeam != null)
        {
            return;
        }

        if(_attackType != TrapTimedAttackType.EnergyBeam || !_energyBeamPermanentlyOn)
        {
            _attackOnCooldown = true;
        }
        // Reset even for a permanent beam, which never uses the cooldown.
        _attackCooldownTracker = 0;

        Vector3 targetLocation = Vector3.zero;
        // Stored in a field because ExecuteEnergyBeam reads it later, after the channel delay.
        _attackInstantiateLocation = GetEyePosition();
        switch(_targettingMode)
        {
            case TargettingMode.Forward:
            {
                // Forward mode aims one unit ahead at eye height.
                targetLocation = transform.position + transform.forward;
                targetLocation.y = GetEyePosition().y;
            }
            break;
            case TargettingMode.EnemyActors:
            {
                targetLocation = CurrentTarget.GetEyePosition();
            }
            break;
        }

        switch(_attackType)
        {
            case TrapTimedAttackType.GenericProjectile:
            {
                Team teamToAffect;
                if(_friendlyFire)
                {
                    teamToAffect = Team.All;
                }
                else
                {
                    teamToAffect = EnemyTeams;
                }

                DataPackProjectileNPCRanged dataPackProjectileNPCRanged = new DataPackProjectileNPCRanged(_attackInstantiateLocation, targetLocation,
                                                                                                        _powerLevel, teamToAffect, _totalDamage, this, _projectilesUseHeightFindingRayCasts,
                                                                                                        _rangedAttacksHaveKnockBack, _damageType, _maxRangeProjectile);
                _spellController.CastProjectileNPCRanged(dataPackProjectileNPCRanged);
            }
            break;
            case TrapTimedAttackType.EnergyBeam:
            {
                StartCoroutine(BeginEnergyBeam());
            }
            break;
            case TrapTimedAttackType.Chopper:
            {
                if(_blade == null)
                {
                    // The target is flattened to feet height and turned into a unit direction.
                    // With feet at (0,0,0) and a target at (3,2,4), the result is (0.6,0,0.8).
                    Vector3 bladeDirection = targetLocation;
                    bladeDirection.y = GetFeetPosition().y;
                    bladeDirection = (bladeDirection-GetFeetPosition()).normalized;
                    // Base damage is element 0 of the table plus the creep multiplier, not
                    // _totalDamage, so the power level does not scale the blade.
                    DataPackCollossalMagicBlade dataPackBlade = new DataPackCollossalMagicBlade(this, this as ICanGainLosePower, this as ICanGetAScore, DetermineTeamToHit(_friendlyFire),
                                                                                                _damagePerPowerLevelArr[0], _creepDamageMult, _damageType, _chopperLength, _chopperWidth,
                                                                                                _chopperKnockBackVelocity, _chopperSwingTime, _chopperHasKnockBack,
                                                                                                GetFeetPosition() + transform.forward, bladeDirection);
                    _blade = _spellController.CastCollossalMagicBlade(dataPackBlade);
                }
                else
                {
                    // Calls after the first one reuse the existing blade instead of casting a new
                    // one.
                    _blade.SwingBlade();
                }
            }
            break;
        }
    }

    public override void BeginCutSceneMode()
    {
        base.BeginCutSceneMode();

        // Limits the beam loop to a 10-unit audible radius during cut scenes. EndCutSceneMode
        // restores the stored value, so it must follow a Begin call or it restores zero.
        if(_attackType == TrapTimedAttackType.EnergyBeam)
        {
            _preCutSceneSoundMaxDistance = _soundLaserBeamLoop.maxDistance;
            _soundLaserBeamLoop.maxDistance = 10f;
        }
    }

    public override void EndCutSceneMode()
    {
        base.EndCutSceneMode();

        if(_attackType == TrapTimedAttackType.EnergyBeam)
        {
            _soundLaserBeamLoop.maxDistance = _preCutSceneSoundMaxDistance;
        }
    }

    public void BladeTriggerEnter(Collider col)
    {
        BladeTriggerEnter(new ColliderInfo(col));
    }
    public void BladeTriggerEnter(Collision collision)
    {
        BladeTriggerEnter(new ColliderInfo(collision));
    }
    private void BladeTriggerEnter(ColliderInfo colliderInfo)
    {
        // Does nothing unless _chopState is Chopping.
        if(_chopState != ChopState.Chopping)
        {
            return;
        }

        if(colliderInfo.Actor != null)
        {
            // The actor is friendly when its team bits are not fully inside EnemyTeams. Such
            // actors are spared only when friendly fire is off.
            if((colliderInfo.Actor.Team & EnemyTeams) != colliderInfo.Actor.Team && !_friendlyFire)
            {
                return;
            }
        }

        if(ActorStateChecker.IsCorpseOrInCorpseTransition(colliderInfo.Actor))
        {
            return;
        }

        // Knockback, break and damage are applied in that order. Damage always uses
        // DamageType.normal, not _damageType.
        if(colliderInfo.IKnockBackable != null && _chopperHasKnockBack)
        {
            colliderInfo.IKnockBackable.GetKnockedBack(transform.position, _chopperKnockBackVelocity, _chopperKnockBackYVelocity, this);
        }
        if(colliderInfo.IBreakable != null)
        {
            colliderInfo.IBreakable.Break();
        }
        if(colliderInfo.ITakeDamage != null)
        {
            colliderInfo.ITakeDamage.TakeDamage(this, _totalDamage, DamageType.normal, this, transform.position);
        }
    }
    protected virtual void ResetTarget()
    {
        // Can set the target to null when no enemy is within _aggroRange, and Update then ends any
        // beam.
        CurrentTarget = _aiController.FindClosestEnemyInRange(transform.position, _aggroRange, EnemyTeams);
    }

    public override void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin)
    {
        // When invincible, all damage is ignored, so score and death never happen through this
        // method.
        if(!_invincibleUntargettable)
        {
            // Armor is a flat reduction. 15 damage against 5 armor removes 10 health, and 4 damage
            // against 5 armor is ignored completely.
            damage -= _armor;
            if(damage <= 0f)
            {
                return;
            }
            _currentHealth -= damage;
            if(iCanGetAScore != null)
            {
                // Only the damage left after armor is credited to the score.
                iCanGetAScore.AddToDamageDealt(damage);
            }

            if(_currentHealth <= 0)
            {
                Die(iCanGainLosePower);
            }
        }
    }

    public override void Die(ICanGainLosePower iCanGainLosePower)
    {
        if(_invincibleUntargettable)
        {
            return;
        }

        // The beam is ended only when the trap dies while firing it.
        if(State == ActorState.FinishingEnergyBeam && _spellControlEnergyBeam != null)
        {
            _spellControlEnergyBeam.TerminateBeam();
        }

        base.Die(iCanGainLosePower);
        
        if(Random.Range(0f, 100f) <= _dropRateItems)
        {
            _itemHandler.RollForItemDrop(this, null, false);
        }
        if(Random.Range(0f, 100f) <= _dropRateGold)
        {
            _itemHandler.RollForGoldDrop(this, false);
        }

        // Clears the graph impact script before this object destroys itself.
        HandleGraphAndRushKnockBack handleGraphAndRushKnockBack = null;
        handleGraphAndRushKnockBack = GetComponent<HandleGraphAndRushKnockBack>();
        if(handleGraphAndRushKnockBack != null)
        {
            handleGraphAndRushKnockBack.ClearPreviousGraphImpactDestroyScript();
        }
        DestroySelf();
    }

    private void CalculateDamage()
    {
        // For example, 20 base damage with a multiplier of 1.5 gives 30.
        _totalDamage = _damageFromPower * _creepDamageMult;
    }
    private void CalculateHealth()
    {
        // Current health is reset to full each time this runs.
        _totalHealth = _healthFromPower * _creepHealthMult;
        _currentHealth = _totalHealth;
    }

    public ItemHandler ItemHandler
    {
        set
        {
            _itemHandler = value;
        }
    }

    public void SetDropRateGold(float dropRateGold)
    {
        _dropRateGold = dropRateGold;
    }
    public void SetDropRateItems(float dropRateItems)
    {
        _dropRateItems = dropRateItems;
    }

    public override void GetKnockedBack(Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack)
    {
        // traps don't get knocked back
    }

    private IEnumerator BeginEnergyBeam()
    {
        // The beam always starts aimed straight ahead, whatever the target's position.
        _targetPosAtStartOfCast = transform.position + transform.forward;
        _targetPosAtStartOfCast.y = GetEyePosition().y;

        _stateOfActor.AttemptState(ActorState.ChargingEnergyBeam);
        // The channel time shrinks with the speed buff. 0.5 seconds with a buff total of 2 waits
        // 0.25 seconds.
        yield return new WaitForSeconds(_energyBeamChannelTime / _constrainedSpeedBuffTotal);
        if(this == null)
        {
            yield break;
        }

        // If the state was not entered, or was replaced during the wait, the beam is not cast.
        if(State == ActorState.ChargingEnergyBeam)
        {
            StartCoroutine(ExecuteEnergyBeam());
        }
    }
    private IEnumerator ExecuteEnergyBeam()
    {
        if(_energyBeamPermanentlyOn)
        {
            // This overwrites the serialized duration for the rest of this object's life. The wait
            // below then ends on the next frame, and the state stays FinishingEnergyBeam.
            _energyBeamDuration = -1;
        }

        _stateOfActor.AttemptState(ActorState.FinishingEnergyBeam);

        DataPackEnergyBeam dataPackEnergyBeam;
        // Nothing uses the shorter data pack without arc data; the three rotating modes also pass
        // the mode, the arc points and the approximation distance.
        switch(_energyBeamNoTargetRotateMode)
        {
            case EnergyBeamNoTargetRotateMode.Nothing:
            {
                dataPackEnergyBeam = new DataPackEnergyBeam(this, this as ICanGainLosePower, this as ICanGetAScore, DetermineTeamToHit(_friendlyFire),
                                                            _damagePerPowerLevelArr[0], _creepDamageMult, _damageType, _energyBeamLength, _energyBeamWidth, 
                                                            CurrentTarget, _energyBeamDuration, _attackInstantiateLocation, _energyBeamTurnSpeed, _targetPosAtStartOfCast);
                _spellControlEnergyBeam = _spellController.CastEnergyBeam(dataPackEnergyBeam);
            }
            break;
            case EnergyBeamNoTargetRotateMode.ClockWise:
            case EnergyBeamNoTargetRotateMode.AntiClockWise:
            case EnergyBeamNoTargetRotateMode.BetweenPoints:
            {
                dataPackEnergyBeam = new DataPackEnergyBeam(this, this as ICanGainLosePower, this as ICanGetAScore, DetermineTeamToHit(_friendlyFire),
                                                            _damagePerPowerLevelArr[0], _creepDamageMult, _damageType, _energyBeamLength, _energyBeamWidth, 
                                                            CurrentTarget, _energyBeamDuration, _attackInstantiateLocation, _energyBeamTurnSpeed, _targetPosAtStartOfCast,
                                                            _energyBeamNoTargetRotateMode, _rotationArcArr, _energyBeamArcEndPointApproximation);

                _spellControlEnergyBeam = _spellController.CastEnergyBeam(dataPackEnergyBeam);
            }
            break;
        }

        yield return new WaitForSeconds(_energyBeamDuration / _constrainedSpeedBuffTotal);
        if(this == null)
        {
            yield break;
        }

        // A permanent beam keeps the firing state; only timed beams go back to Idle.
        if(!_energyBeamPermanentlyOn)
        {
            _stateOfActor.AttemptState(ActorState.Idle);
        }
    }
    private IEnumerator EnergyBeamTurnTowardsTarget()
    {
        while(this)
        {
            if(State != ActorState.FinishingEnergyBeam)
            {
                yield break;
            }

            if(CurrentTarget == null)
            {
                yield return null;
                if(this == null)
                {
                    yield break;
                }

            }
            else
            {
                Vector3 targetXZ = CurrentTarget.Transform.position;
                targetXZ.y = transform.position.y;
                Quaternion targetRotation = Quaternion.LookRotation(targetXZ - GetFeetPosition(), Vector3.up);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, _energyBeamTurnSpeed * Time.deltaTime * _constrainedSpeedBuffTotal);
                yield return null;
                if(this == null)
                {
                    yield break;
                }
            }
        }
    }

    public override Vector3 GetEyePosition()
    {
        // Returns the zero vector once the component or its transform is gone.
        if(this == null || transform == null)
        {
            return Vector3.zero;
        }

        Vector3 originalPos = transform.position;
        // Adds the full collider height to the pivot. A pivot at y 1 with a 3-unit-tall collider
        // gives an eye y of 4.
        float height = collider.bounds.size.y;
        originalPos.y += height;
        return originalPos;
    }

	void OnDrawGizmosSelected ()
	{
	}
			
    /// <summary>
    /// Both modes need a live target to attack; Forward aims ahead and EnemyActors aims at the
    /// target's eyes.
    /// </summary>
    enum TargettingMode
    {
        Forward,
        EnemyActors
    }
    enum ChopState
    {
        Waiting,
        Chopping,
        PostChopWaiting,
        Retracting
    }
}
