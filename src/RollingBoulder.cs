/*
 * Makes a boulder that sits still until something starts it rolling, then damages, knocks back or
 * breaks what it hits, and removes itself once it has nearly stopped. Rolling begins in one of
 * three ways: at Start, through a polling coroutine that waits for an enemy in range, or on damage
 * or knockback. Physics can also start it when it is pushed fast enough. Collisions reach
 * HandleCollision from its own collider or from a secondary trigger collider, depending on one
 * flag. An optional pedestal and a HandleGraphAndRushKnockBack component are cleaned up when
 * rolling starts.
 */
using UnityEngine;
using System.Collections;

public class RollingBoulder : MonoBehaviour, ICanFallDie, ICanKnockBack, IDie, IKnockBackable, ITakeDamage {

	[SerializeField]
	private Team _team = Team.B;	
	[SerializeField]
	private float _aggroRangeSqrMag = 100.0f;	
	[SerializeField]
	private float _targetSearchFrequency = 0.1f;	
	[SerializeField]
	private InitiateCondition _initiateCondition;

	private Vector3 _rollDirection = Vector3.zero;
	[SerializeField]
	private float _initialForce = 200.0f;
	[SerializeField]
	private float _knockBackVelocity = 3.0f;
	[SerializeField]
	private float _knockBackYVelocity = 2.0f;
	[SerializeField]
	private float _damageOnContact = 0.0f;
	[SerializeField]
	private bool _killNPCOnContact = false;
	[SerializeField]
	private bool _causeKnockBack = true;
	[SerializeField]
	private bool _friendlyFireTargetSearch = false;

	private float _destroySelfThreshold = 2.0f;
	/// <summary>
	/// Compared against the squared speed, so rolling starts once speed exceeds about 2.24 units
	/// per second.
	/// </summary>
	private float _beginRollingVelocityThreshold = 5;	
	/// <summary>
	/// Also a squared-speed limit, so the boulder counts as stopped below 1 unit per second.
	/// </summary>
	private float _destroySelfVelocityThreshold = 1.0f;	

	[SerializeField]
	private GameObject _rollDirectionGO;
	[SerializeField]
	private ActionOnCollision _actionOnCollison;	
	[SerializeField]
	private RollingBoulderSecondaryCollider _secondaryCollider;	
	[SerializeField]
	private bool _useSecondaryColliderDamageKnockBack = true;	
	[SerializeField]
	private bool _presetDirection = false;	

	/// <summary>
	/// Whatever just knocked this boulder, kept for half a second so that HandleCollision does not
	/// hit it back.
	/// </summary>
	private ICanKnockBack _iCanKnockBack;

	private bool _directionSetExternally;

	private bool _rolling = false;
	public bool Rolling
	{
		get { return _rolling; }	
	}

	private AIController _aiController;
	private TeamController _teamController;
	private Team _enemyTeams;

	private RollingBoulderPedestal _rollingBoulderPedestal;
	public RollingBoulderPedestal RollingBoulderPedestal
	{
		set { _rollingBoulderPedestal = value; }
	}

	private bool _clearOfPedestal;

	private enum InitiateCondition
	{
		OnDamage,
		Immediate,
		TargetInRange,
	}
	private enum ActionOnCollision
	{
		Nothing,
		DieIfBreakable,
		Die,
	}

	private SoundsController _soundsController;
	private AudioSource _soundRollingLoop;

	private float _destroySelfTracker = 0;
	private bool _flaggedForDestroy = false;

#region setup

	/// <summary>
	/// Flattens the direction to the ground plane but does not renormalise it.
	/// </summary>
	public void SetRollDirection(Vector3 direction)
	{
		_directionSetExternally = true;
		_rollDirection = direction;
		_rollDirection.y = 0;
	}

	public void SetInitiateConditionToImmediate()
	{
		_initiateCondition = InitiateCondition.Immediate;
	}

	/// <summary>
	/// Awake only prepares state; Start reads the initiate condition, so a spawner that switches it
	/// to Immediate after instantiating still makes the boulder roll at once.
	/// </summary>
	void Awake ()
	{
		_soundsController = SoundsController.Instance;

		if (!_directionSetExternally)
		{
			if (_presetDirection && _rollDirectionGO != null)
			{
				_rollDirection = _rollDirectionGO.transform.position - transform.position;
				_rollDirection = _rollDirection.normalized;
				_rollDirection.y = 0;
			}
			else
				_rollDirection = Vector3.forward;
		}
		
		if (_initiateCondition == InitiateCondition.TargetInRange)
		{
			_aiController = AIController.Instance;		
			if (!_friendlyFireTargetSearch)
			{
				_teamController = TeamController.Instance;
				_enemyTeams = _teamController.GetEnemyTeams(_team);
			}
			else
				_enemyTeams = Team.All;
		}
		// With the flag off, the trigger child is removed and OnCollisionEnter handles contacts
		// instead; with it on, the child is linked so that it forwards its triggers.
		if (!_useSecondaryColliderDamageKnockBack && _secondaryCollider != null)
		{
			Destroy(_secondaryCollider.gameObject);
		}
		else if (_secondaryCollider != null)
			_secondaryCollider.RollingBoulder = this;
		if (_rollDirectionGO != null)
			Destroy(_rollDirectionGO);
	}

	void Start ()
	{	
		if (_initiateCondition == InitiateCondition.Immediate)
			BeginBoulderRoll();
		if (_initiateCondition == InitiateCondition.TargetInRange)
		{
			StartCoroutine(LookForTargetInRange());
		}
	}
#endregion

	void Update()
	{
		if (_flaggedForDestroy)
			return;
	
		// The boulder has to stay below the speed threshold for more than 2 seconds in a row; any
		// faster frame resets the timer.
		if (_rolling && rigidbody != null)
		{
			if (rigidbody.velocity.sqrMagnitude < _destroySelfVelocityThreshold)
			{
				_destroySelfTracker+= Time.deltaTime;
				if (_destroySelfTracker > _destroySelfThreshold)
				{
					CameraFollow cameraFollow = CameraFollow.Instance;
					if (cameraFollow != null)
						cameraFollow.ExternalFadeOutRequest(this.gameObject);
					// DelayDestroySelfCR sets the destroy flag before its first yield, so the
					// early return above stops these coroutines from starting again on the next
					// frame.
					StartCoroutine(DelayDestroySelfCR());
					StartCoroutine(LerpDownwardsCR());					
					if (_soundRollingLoop != null)
						_soundRollingLoop.Stop();	
				}
			}
			else
			{
				_destroySelfTracker = 0;
			}
		}
	
		if (!_rolling)
		{
			// Catches a boulder set moving by physics alone; unlike BeginBoulderRoll, no extra
			// force is added.
			if (rigidbody.velocity.sqrMagnitude > _beginRollingVelocityThreshold)
			{
// begin rolling.....
				if (_rollingBoulderPedestal != null)
					Destroy(_rollingBoulderPedestal);

				_rolling = true;
				if (rigidbody)
				{
					_soundRollingLoop = _soundsController.CreateSoundRollingBoulderLoop(transform.position);
					_soundRollingLoop.transform.parent = this.transform;
				}

				HandleGraphAndRushKnockBack graphAndRushKnockBack = GetComponent<HandleGraphAndRushKnockBack>();
				if (graphAndRushKnockBack != null)
				{	
					// Unity defers Destroy to the end of the frame, so the pedestal reference
					// still tests non-null here when a pedestal existed, and that case calls
					// DestroySelf.
					if (_rollingBoulderPedestal != null)
					{
						graphAndRushKnockBack.DestroySelf();
					}
					else
						graphAndRushKnockBack.ClearPreviousGraphImpactDestroyScript();
				}
			}
		}
	}

	/// <summary>
	/// Switches to kinematic and sinks the boulder 2 units over 0.5 seconds. Lerp clamps at the
	/// target, and the loop holds it there until DelayDestroySelfCR destroys the object.
	/// </summary>
	private IEnumerator LerpDownwardsCR()
	{
		rigidbody.isKinematic = true;
		Vector3 originalPos = transform.position;
		Vector3 targetPos = originalPos - new Vector3(0,2f,0);
		float lerpTracker = 0;
		float lerpDuration = 0.5f;
		while (this != null)
		{
			lerpTracker+= Time.deltaTime;
			transform.position = Vector3.Lerp(originalPos, targetPos, lerpTracker / lerpDuration);
			yield return null;
			if (this == null)
				yield break;
		}
	}

	private IEnumerator DelayDestroySelfCR()
	{
		_flaggedForDestroy = true;
		yield return new WaitForSeconds(0.5f);
		if (this == null)
			yield break;

		DestroySelf();
	}

	/// <summary>
	/// Polls every _targetSearchFrequency seconds (0.1 by default) and stops after the first hit,
	/// so the roll starts only once.
	/// </summary>
	private IEnumerator LookForTargetInRange()
	{
		Actor target = null;
		while (this)
		{	
			target = _aiController.FindClosestEnemyInRange(transform.position, _aggroRangeSqrMag, _enemyTeams);
			if (target != null)
			{
				BeginBoulderRoll();
				yield break;
			}

			yield return new WaitForSeconds(_targetSearchFrequency);
			
			if (this == null)
				yield break;
		}
	}

	/// <summary>
	/// Only zero or negative damage, a non-OnDamage condition, or a roll already under way are
	/// ignored.
	/// </summary>
	public void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin)
	{
		if (_initiateCondition == InitiateCondition.OnDamage && damage > 0 && !_rolling)
		{
			if (!_presetDirection)
			{
				// The roll points away from the hit. With the boulder at the origin and the hit at
				// (3,1,4), normalising gives about (-0.59,-0.20,-0.78); clearing y leaves a length
				// near 0.98, which slightly scales the force.
				_rollDirection = transform.position - damageOrigin;
				_rollDirection = _rollDirection.normalized;
				_rollDirection.y = 0;
			}
			BeginBoulderRoll();
		}
	}
	public void StopRush()
	{
		// nothing
	}

	/// <summary>
	/// The guard makes repeated triggers harmless. The force is a single push of _rollDirection
	/// times _initialForce, 200 by default.
	/// </summary>
	private void BeginBoulderRoll()
	{
		if (_rolling)
			return;
		
		if (_rollingBoulderPedestal != null)
		{
			Destroy(_rollingBoulderPedestal);
		}
		
		_rolling = true;
		if (rigidbody)
		{
			rigidbody.AddForce(_rollDirection * _initialForce);
			_soundRollingLoop = _soundsController.CreateSoundRollingBoulderLoop(transform.position);
			_soundRollingLoop.transform.parent = this.transform;
		}

		HandleGraphAndRushKnockBack graphAndRushKnockBack = GetComponent<HandleGraphAndRushKnockBack>();
		if (graphAndRushKnockBack != null)
		{	
			if (_rollingBoulderPedestal != null)
			{
				graphAndRushKnockBack.DestroySelf();
			}
			else
				graphAndRushKnockBack.ClearPreviousGraphImpactDestroyScript();
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (_useSecondaryColliderDamageKnockBack)
			return;
		HandleCollision(collision);
	}

	public void HandleCollision(Collision collision)
	{
		ColliderInfo colliderInfo = new ColliderInfo(collision);
		HandleCollision(colliderInfo);
	}
	public void HandleCollision(Collider col)
	{
		ColliderInfo colliderInfo = new ColliderInfo(col);
		HandleCollision(colliderInfo);
	}

    /// <summary>
    /// A rolling boulder cannot be knocked; instead it halts the rusher. A resting one starts
    /// rolling whatever its initiate condition is.
    /// </summary>
    public void GetKnockedBack(Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack)
	{
		if (_rolling)
		{
			if (iCanKnockBack != null)
				iCanKnockBack.StopRush();
			return;
		}

		_iCanKnockBack = iCanKnockBack;
		StartCoroutine(DelayClearICanKnockBackCR());

		if (!_presetDirection)
		{
			_rollDirection = transform.position - origin;
			_rollDirection = _rollDirection.normalized;
			_rollDirection.y = 0;
		}
		BeginBoulderRoll();
	}

	private IEnumerator DelayClearICanKnockBackCR()
	{
		yield return new WaitForSeconds(0.5f);
		if (this == null)
			yield break;

		_iCanKnockBack = null;
	}

	/// <summary>
	/// Each effect is decided on its own. The die flag collects the outcomes, and Die runs only
	/// after the sounds have played.
	/// </summary>
	private void HandleCollision(ColliderInfo colliderInfo)
	{	
		if (!_rolling)
			return;
		if (_flaggedForDestroy)
		{
			return;
		}

		// The cast to object compares references, so only the exact knocker is skipped.
		if (_iCanKnockBack != null && (_iCanKnockBack as object) == colliderInfo.ICanKnockBack)
			return;
			
		bool die = false;

		if (colliderInfo.IBreakable != null)
		{	
			colliderInfo.IBreakable.ImpactOrigin = transform.position;
			if (_actionOnCollison == ActionOnCollision.DieIfBreakable || _actionOnCollison == ActionOnCollision.Die)
				die = true;
		}

		if (_causeKnockBack)
		{
			if (colliderInfo.IKnockBackable != null)
			{
				colliderInfo.IKnockBackable.GetKnockedBack(transform.position, _knockBackVelocity, _knockBackYVelocity, this);
				if (_actionOnCollison == ActionOnCollision.Die)
					die = true;
			}
		}

		if (colliderInfo.ITakeDamage != null)
		{
			// Instant kill applies only to NPCGeneric actors. Other targets take _damageOnContact,
			// which defaults to 0.
			if (_killNPCOnContact && (colliderInfo.Actor as NPCGeneric) != null)
			{
				colliderInfo.ITakeDamage.Die(this as ICanGainLosePower);
			}
			else
				colliderInfo.ITakeDamage.TakeDamage(null, _damageOnContact, DamageType.normal, null, transform.position);
			if (_actionOnCollison == ActionOnCollision.Die)
				die = true;
		}

		// Any actor able to rush is stopped by contact, even when knockback is disabled.
		ICanKnockBack iCanKnockBack = colliderInfo.Actor as ICanKnockBack;
		if (iCanKnockBack != null)
		{
			iCanKnockBack.StopRush();
		}

		if (colliderInfo.IBreakable != null)
			_soundsController.CreateSoundBoulderHitBreakable(transform.position);
		if (colliderInfo.Actor != null)
			_soundsController.CreateSoundBoulderHitActor(colliderInfo.Actor.GetEyePosition());
		if (die)
			Die(null);	
	}

	public Vector3 GetFeetPosition()
	{
		return transform.position;
	}
	
	public void Die(ICanGainLosePower iCanGainLosePower)
	{
		DestroySelf();
	}
	public void FallDie()
	{
		DestroySelf();
	}
	/// <summary>
	/// The looping sound is a child of the boulder, so it is stopped before the object is
	/// destroyed.
	/// </summary>
	private void DestroySelf()
	{
		if (_soundRollingLoop != null)
			_soundRollingLoop.Stop();
		Destroy(this.gameObject);	
	}
}
