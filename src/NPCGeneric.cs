/*
 * Spawn code fills in the multipliers, per-power-level arrays, drop rates and power level through
 * the setters and interfaces before calling Initialize, which turns them into total health and
 * damage. Each Update picks a target or the defend point, walks toward it at a level-scaled speed,
 * and starts MeleeAttackCR when in reach and off cooldown. The coroutine's two attack states make
 * Update stand still until the swing ends. Die records the time, may spawn a ragdoll, rolls for
 * drops and schedules the corpse's removal.
 */
using UnityEngine;
using System.Collections;

/*
 *  A creep: its health and damage come from its power level (set by its spawn portal or in the scene),
 *  it chases its target when aggroed and swings its melee weapon at it within reach, can be hooked, tossed
 *  and knocked back, and leaves a corpse. In defend mode it makes for the defend point, turning on an enemy
 *  that comes within its aggro range.
 */

public class NPCGeneric : Actor, IPowerLevelSettable, ICreepDamageMultable, ICreepHealthMultable, ICorpseDisappearTimeSettable,
ICanDropItemsAndGold, IHealthPerPowerLevelSettable, IDamagePerPowerLevelSettable, ICreepSpeedMultFromPowerSettable,
ILiveDespiteLifeLostSettable, ITossable, IHookable, IAggroGroupMember, IResurrectable, ICanCastSpells
{
	// SET
	[SerializeField]
	private CreepArchetype _archetype;
	[SerializeField]
	private NPCBehaviour _npcBehaviour;
	[SerializeField]
	private bool _isBoss;
	/// <summary>
	/// Read through FromPowerLevel with the creep's power level; these defaults hold a single entry
	/// each.
	/// </summary>
	[SerializeField]
	private float[] _healthPerPowerLevelArr = new float[] { 100f };
	[SerializeField]
	private float[] _damagePerPowerLevelArr = new float[] { 10f };
	[SerializeField]
	private float[] _speedMultPerPowerLevelArr = new float[] { 1f };
	[SerializeField]
	private float _moveSpeed = 3f;
	[SerializeField]
	private float _aggroRange = 20f;
	[SerializeField]
	private float _corpseDisappearTime = 10f;
	[SerializeField]
	private float _ragDollXZVelocity = 10f;
	[SerializeField]
	private float _ragDollYVelocity = 10f;
	// The ragdoll (a RagDollControl) that takes the creep's place when it dies with ragdolls on.
	[SerializeField]
	private GameObject _ragDollPrefab;
	// The melee weapon, its trigger enabled only for the swing, swung at a target within reach.
	[SerializeField]
	private KnockBackMeleeAttackWeapon _meleeWeapon;
	[SerializeField]
	private float _meleeReach = 2f;
	[SerializeField]
	private float _meleeWindUpTime = 0.4f;
	[SerializeField]
	private float _meleeSwingTime = 0.3f;
	[SerializeField]
	private float _meleeCoolDown = 1f;
	[SerializeField]
	private float _meleeKnockBackPower = 8f;
	[SerializeField]
	private float _meleeKnockBackYPower = 2f;

	// INTERNAL
	private float _creepHealthMult = 1f;
	private float _creepDamageMult = 1f;
	/// <summary>
	/// A percent chance: a rate of 25 drops when the roll from 0 to 100 is at most 25.
	/// </summary>
	private float _dropRateGold;
	private float _dropRateItems;
	private float[] _tossVelocityPerPowerLevelArr;
	private float[] _hookSpeedPerPowerLevelArr;
	private bool _liveDespiteLifeLost;
	private bool _ragDollOnToss;
	private bool _defendMode;
	private Vector3 _defendPoint;
	private ItemHandler _itemHandler;
	/// <summary>
	/// The Time.time from which the next swing may start; at zero a swing can begin at once.
	/// </summary>
	private float _nextMeleeTime;

	#region properties
	public CreepArchetype CreepArchetype { get { return _archetype; } }
	public NPCBehaviour NPCBehaviour { get { return _npcBehaviour; } set { _npcBehaviour = value; } }
	public bool IsBoss { get { return _isBoss; } }
	public float AggroRange { get { return _aggroRange; } set { _aggroRange = value; } }
	public float TossYMult { get; set; }
	public float TimeOfDeath { get; private set; }
	public Actor ResurrectCaster { get; set; }
	public EffectsController EffectsController { set { _effectsController = value; } }
	public float CorpseDisappearTime { set { _corpseDisappearTime = value; } }
	public bool LiveDespiteLifeLost { get { return _liveDespiteLifeLost; } }
	public float RagDollXZVelocity { get { return _ragDollXZVelocity; } }
	public float RagDollYVelocity { get { return _ragDollYVelocity; } }
	public Vector3 PositionToDropItem { get { return transform.position; } }
	public ItemHandler ItemHandler { set { _itemHandler = value; } }
	public AggroGroup AggroGroup { private get; set; }
	/// <summary>
	/// Only settable through an IPowerLevelSettable reference, as an explicit interface member.
	/// </summary>
	int IPowerLevelSettable.PowerLevel { set { _powerLevel = value; } }
	#endregion

	public override void Initialize()
	{
		// The multipliers must be set before this call; an array value of 100 with a health
		// multiplier of 1.5 gives 150 health.
		_totalHealth = FromPowerLevel(_healthPerPowerLevelArr) * _creepHealthMult;
		_totalDamage = FromPowerLevel(_damagePerPowerLevelArr) * _creepDamageMult;
		base.Initialize();
	}

	protected override void Update()
	{
		// During both melee states Update returns, so the creep neither moves nor starts a second
		// swing mid-attack.
		if (_cutSceneMode || !HasControlOverSelf() || _state == ActorState.BeginningMeleeAttack || _state == ActorState.KnockBackMeleeAttack)
		{
			return;
		}
		if (!ActorStateChecker.IsInTargetableState(CurrentTarget))
		{
			LookForTarget();
		}
		Vector3 destination;
		// Checked again because LookForTarget may have found no one.
		if (CurrentTarget != null && ActorStateChecker.IsInTargetableState(CurrentTarget))
		{
			destination = CurrentTarget.transform.position;
		}
		else if (_defendMode)
		{
			destination = _defendPoint;
		}
		else
		{
			return;
		}
		// Flattening the height keeps LookAt from tilting the creep and makes both distance checks
		// horizontal.
		destination.y = transform.position.y;
		// Beyond one unit it walks; closer it stays put, so it stops within one unit of its target
		// or the defend point.
		if ((destination - transform.position).sqrMagnitude > 1f)
		{
			transform.LookAt(destination);
			// With speed 3, a speed multiplier of 1 and no buffs, the creep covers 3 units per
			// second.
			transform.position = Vector3.MoveTowards(transform.position, destination, _moveSpeed * FromPowerLevel(_speedMultPerPowerLevelArr) * _constrainedSpeedBuffTotal * Time.deltaTime);
			AttemptState(ActorState.Moving);
		}
		// Compared squared: a reach of 2 means a squared distance of at most 4. A defend point
		// alone never triggers a swing, since a targetable target is required.
		if (_meleeWeapon != null && ActorStateChecker.IsInTargetableState(CurrentTarget) && Time.time >= _nextMeleeTime
			&& (destination - transform.position).sqrMagnitude <= _meleeReach * _meleeReach)
		{
			transform.LookAt(destination);
			StartCoroutine(MeleeAttackCR());
		}
	}

	// The swing: a wind-up, then the weapon strikes what it meets for the creep's damage, knocking it back.
	private IEnumerator MeleeAttackCR()
	{
		// The cooldown is set at the start, so with the defaults the next swing can begin 0.4 +
		// 0.3 + 1 = 1.7 seconds later.
		_nextMeleeTime = Time.time + _meleeWindUpTime + _meleeSwingTime + _meleeCoolDown;
		AttemptState(ActorState.BeginningMeleeAttack);
		yield return new WaitForSeconds(_meleeWindUpTime);
		// A destroyed creep compares equal to null; any state change during the wind-up, such as a
		// knock-back or death, cancels the swing.
		if (this == null || _state != ActorState.BeginningMeleeAttack)
		{
			yield break;
		}
		AttemptState(ActorState.KnockBackMeleeAttack);
		_meleeWeapon.SetToActive(true, new DataPackKnockBackMeleeAttack(this, this, this, EnemyTeams, TotalDamage, 1f, DamageType.normal,
			_meleeKnockBackPower, _meleeKnockBackYPower, transform.position));
		_meleeWeapon.collider.enabled = true;
		yield return new WaitForSeconds(_meleeSwingTime);
		// After the swing the weapon is switched off whatever the state has become, unless the
		// creep was destroyed.
		if (this == null)
		{
			yield break;
		}
		_meleeWeapon.collider.enabled = false;
		_meleeWeapon.SetToActive(false, null);
		// Returns to Idle only if nothing else changed the state during the swing.
		if (_state == ActorState.KnockBackMeleeAttack)
		{
			AttemptState(ActorState.Idle);
		}
	}

	public override void Die(ICanGainLosePower iCanGainLosePower)
	{
		// A second Die is ignored, so drops, the ragdoll and the removal are not repeated.
		if (_state == ActorState.Corpse)
		{
			return;
		}
		TimeOfDeath = Time.time;
		base.Die(iCanGainLosePower);
		if (_ragDollOnDeath && _ragDollPrefab != null)
		{
			SetUpRagDoll(iCanGainLosePower as Actor);
		}
		if (_itemHandler != null)
		{
			if (Random.Range(0f, 100f) <= _dropRateItems)
			{
				_itemHandler.RollForItemDrop(this, null, false);
			}
			if (Random.Range(0f, 100f) <= _dropRateGold)
			{
				_itemHandler.RollForGoldDrop(this, false);
			}
		}
		// The corpse is removed after the disappear time, 10 seconds by default unless the spawner
		// sets CorpseDisappearTime.
		Invoke("DestroySelf", _corpseDisappearTime);
	}

	// The ragdoll falls away from the killer; it goes when the corpse does.
	private void SetUpRagDoll(Actor killer)
	{
		GameObject ragDollGO = Instantiate(_ragDollPrefab, transform.position, transform.rotation) as GameObject;
		RagDollControl ragDollControl = ragDollGO.GetComponent<RagDollControl>();
		if (ragDollControl != null)
		{
			ragDollControl.Actor = this;
		}
		// Without a killer actor the ragdoll falls backward.
		Vector3 away = killer != null ? transform.position - killer.transform.position : -transform.forward;
		away.y = 0f;
		// An away vector of (3, 0, 4) normalizes to (0.6, 0, 0.8); with both velocities at 10 this
		// gives (6, 10, 8).
		Vector3 velocity = away.normalized * _ragDollXZVelocity + Vector3.up * _ragDollYVelocity;
		// Every body gets the same velocity, so the ragdoll flies off as one piece.
		foreach (Rigidbody ragDollRB in ragDollGO.GetComponentsInChildren<Rigidbody>())
		{
			ragDollRB.velocity = velocity;
		}
	}

	#region spawn settings
	public void InitializeCreepHealthMult(float multiplier)
	{
		_creepHealthMult = multiplier;
	}

	public void InitializeCreepDamageMult(float multiplier)
	{
		_creepDamageMult = multiplier;
	}

	public void SetHealthPerPowerLevel(float[] healthPerPowerLevelArr)
	{
		_healthPerPowerLevelArr = healthPerPowerLevelArr;
	}

	public void SetDamagePerPowerLevel(float[] damagePerPowerLevelArr)
	{
		_damagePerPowerLevelArr = damagePerPowerLevelArr;
	}

	public void SetSpeedMultPerPowerLevel(float[] speedMultPerPowerLevelArr)
	{
		_speedMultPerPowerLevelArr = speedMultPerPowerLevelArr;
	}

	public void SetLiveDespiteLifeLost(bool live)
	{
		_liveDespiteLifeLost = live;
	}

	public void SetDropRateGold(float dropRateGold)
	{
		_dropRateGold = dropRateGold;
	}

	public void SetDropRateItems(float dropRateItems)
	{
		_dropRateItems = dropRateItems;
	}

	public void SetTossVelocityPerPowerLevelArr(float[] tossVelocityPerPowerLevelArr)
	{
		_tossVelocityPerPowerLevelArr = tossVelocityPerPowerLevelArr;
	}

	public void SetHookSpeedPerPowerLevelArr(float[] hookSpeedPerPowerLevelArr)
	{
		_hookSpeedPerPowerLevelArr = hookSpeedPerPowerLevelArr;
	}

	public void SetRagDollOnToss(bool ragDollOnToss)
	{
		_ragDollOnToss = ragDollOnToss;
	}
	#endregion

	#region aggro and defend
	public void TriggerAggro(Actor target)
	{
		CurrentTarget = target;
	}

	// The closest enemy within aggro range becomes the target, and the target of the creep's aggro group.
	private void LookForTarget()
	{
		// The range is passed squared: an aggro range of 20 becomes 400.
		Actor enemy = AIController.Instance.FindClosestEnemyInRange(transform.position, _aggroRange * _aggroRange, EnemyTeams);
		if (enemy == null)
		{
			return;
		}
		TriggerAggro(enemy);
		if (AggroGroup != null)
		{
			// The rest of the aggro group takes on the same enemy.
			AggroGroup.TriggerAllMembersAggro(this, enemy);
		}
	}

	public void StartDefendMode(Vector3 defendPoint)
	{
		_defendMode = true;
		_defendPoint = defendPoint;
	}

	// The creep made it to the point it was sent to.
	public void DefendPointTriggerReached()
	{
		// With defend mode off, a creep without a target stands still, since Update returns.
		_defendMode = false;
	}
	#endregion
}
