/*
 * An expanding flat ring that damages, slows and freezes enemies it touches while it grows.
 * Initialize picks the maximum scale from the power level and starts the effect and sound. Update
 * grows X and Z by _speed per second until the added scale reaches that maximum, then destroys
 * itself and detaches the effect. OnTriggerEnter handles each collider as it enters.
 */
using UnityEngine;

public class FrostNova : SpellGeneric
{
	[SerializeField] private float[] _maxScalePerPowerLevelArr;
	[SerializeField] private float _speed;
	[SerializeField] private float[] _frozenDurationPerPowerLevelArr;
	[SerializeField] private float[] _slowDurationPerPowerLevelArr;

	/// <summary>
	/// Starts at 1, so growth stops after the maximum minus 1 has been added: with a maximum of 6
	/// and a _speed of 10, that takes 0.5 seconds.
	/// </summary>
	private float _extraScaleTracker = 1f;
	private float _maxScaleFromPower;

	private float _timeTimesSpeed;
	private Vector3 _v3Scaler;

	private BuffsController _buffsController;
	
	private DataPackFrostNova _dataPackFrostNova;
	private EffectsController _effectsController;

	private bool _firstDamagePopupCreated = false;

	public DataPackFrostNova DataPackFrostNova { set { _dataPackFrostNova = value; } }
	public BuffsController BuffsController { set { _buffsController = value; } }
	public override void Initialize()
	{
		_dataPackGeneric = _dataPackFrostNova;
		_buffsController = _dataPackFrostNova.BuffsController;
		_effectsController = _dataPackFrostNova.EffectsController;
		base.Initialize();

		// Power levels past the end of the array use its last entry.
		if(_powerLevel >= _maxScalePerPowerLevelArr.Length)
			_maxScaleFromPower = _maxScalePerPowerLevelArr[_maxScalePerPowerLevelArr.Length-1];
		else
			_maxScaleFromPower = _maxScalePerPowerLevelArr[_powerLevel];
		// Y is 0 so the effect stays flat on the ground plane.
		_v3Scaler = new Vector3(_maxScaleFromPower,0.0f,_maxScaleFromPower);

		_effectsController.CreateEffectHeroFrostNova(gameObject, transform.position, _v3Scaler);
		_soundsController.CreateSoundFrostNova(transform.position, _speed);
	}
	void Update()
	{
		_timeTimesSpeed = Time.deltaTime*_speed;
		_v3Scaler = new Vector3(_timeTimesSpeed,0.0f,_timeTimesSpeed);
		_extraScaleTracker += _timeTimesSpeed;

		gameObject.transform.localScale += _v3Scaler;

		if(_extraScaleTracker >= _maxScaleFromPower)
			DestroySelf();
	}
	void DestroySelf()
	{
		_effectsController.DetachEffectHeroFrostNova(gameObject);
		Destroy(gameObject);
	}
	void OnTriggerEnter(Collider collider)
	{
		ColliderInfo colliderInfo = new ColliderInfo(collider);
		// don't give any hit bumps to frostnova physical object when something bumps into it
		if(IsFriendlyActorOrCorpse(colliderInfo.Actor))
			return;

		if(colliderInfo.ICanTeleportEvade != null)
		{
			if(colliderInfo.ICanTeleportEvade.CheckExecuteTeleportEvade(_iCanCastSpells)) // mainly for Shield, which is too close
				return;
		}

		// Breakables take damage here and non-breakables take it further down, so no collider is
		// damaged by both calls.
		if(colliderInfo.IBreakable != null)
		{
			colliderInfo.IBreakable.ImpactOrigin = transform.position;
			if(colliderInfo.ITakeDamage != null)
				colliderInfo.ITakeDamage.TakeDamage(_iCanGainLosePower, _totalDamage, _damageType, _iCanGetAScore, transform.position);
		}
		// Only the first target in the nova's lifetime keeps its damage popup; later targets have
		// it switched off for this hit and back on once the hit is handled.
		if(colliderInfo.IDamagePopupOnOffSettable != null)
		{
			if(_firstDamagePopupCreated)
				colliderInfo.IDamagePopupOnOffSettable.DamagePopupOn = false;
			else
				_firstDamagePopupCreated = true;
		}
		if(colliderInfo.ITakeDamage != null && colliderInfo.IBreakable == null)
			colliderInfo.ITakeDamage.TakeDamage(_iCanGainLosePower, _totalDamage, _damageType, _iCanGetAScore, transform.position);
		if(colliderInfo.IHaveATeam != null)
		{
			// Every team bit of the target must be in _enemyTeams: team 0b10 against enemies 0b110
			// passes, but team 0b11 fails.
			if((colliderInfo.IHaveATeam.Team & _enemyTeams) == colliderInfo.IHaveATeam.Team)
			{
				IColdSlowable coldSlowable = colliderInfo.Actor as IColdSlowable;
				if(coldSlowable != null)
					_buffsController.ApplyColdSlowBuff(_powerLevel, coldSlowable, GetDurationFromPower(_slowDurationPerPowerLevelArr), _enemyTeams);

				IFreezable freezable = colliderInfo.Actor as IFreezable;
				if(freezable != null)
				{
					// The direction from the target to the nova's centre, flattened and
					// normalized, is passed to the frozen buff.
					Vector3 toFrozenFrom = transform.position - freezable.Transform.position;
					toFrozenFrom.y = 0f;
					toFrozenFrom.Normalize();
					_buffsController.ApplyFrozenBuff(GetDurationFromPower(_frozenDurationPerPowerLevelArr), freezable, _enemyTeams, toFrozenFrom);
				}
			}
		}

		if(colliderInfo.IDamagePopupOnOffSettable != null)
		{
			colliderInfo.IDamagePopupOnOffSettable.DamagePopupOn = true;
		}
	}
	/// <summary>
	/// The power level is clamped into the array's range; an empty array logs a warning and gives a
	/// duration of 0.
	/// </summary>
	float GetDurationFromPower(float[] arr)
	{
		int arrSize = arr.Length;
		if(arrSize <= 0)
		{
			Debug.LogWarning("Frost Nova duration from power not set");
			return 0f;
		}
		
		int arrLocation = _powerLevel;
		if(arrLocation > arrSize - 1)
			arrLocation = arrSize - 1;
		if(arrLocation < 0)
			arrLocation = 0;
		return arr[arrLocation];
	}
}
