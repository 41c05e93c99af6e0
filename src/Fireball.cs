using UnityEngine;

/// <summary>
/// Flies along its direction until it hits something or passes its max distance; after a hit it
/// grows to its target scale and is destroyed.
/// </summary>
public class Fireball : SpellGeneric
{
	[SerializeField] private GameObject _detachableObject;
	[SerializeField] private GameObject _hitObject;
	
	[SerializeField] private float _maxChannelDuration = 3f;
	[SerializeField] private float _explosionSpeed = 70f;
	[SerializeField] private float _minChannelForKnockBack = 1f;
	[SerializeField] private float _knockBackYStrength = 2f;
	
	// Quickly do linear interpolation based on channelFraction if no section specific attributes are set
	[SerializeField] private float[] _minSpeedPerPowerLevelArr; // Kind of overkill this since the fill speed will increase based on channel factor, but may be necessary, ignores power level scaling if not set
	[SerializeField] private float[] _maxSpeedPerPowerLevelArr; // You could also set the pseudo start and end conditions in the values of the max and min speed. 
	[SerializeField] private float[] _minScalePerPowerLevelArr;
	[SerializeField] private float[] _maxScalePerPowerLevelArr;
	[SerializeField] private float[] _minKnockBackPerPowerLevelArr;
	[SerializeField] private float[] _maxKnockBackPerPowerLevelArr;
	
	private float _defaultMinSpeed = 0.2f;
	private float _defaultMaxSpeed = 3f;
	private float _speed;
	
	private float _defaultMinScale = 1f;
	private float _defaultMaxScale = 7f;
	private float _maxDistance;
	
	private float _defaultMinKnockBack = 3f;
	private float _defaultMaxKnockBack = 10f;
	
	private Vector3 _direction;
	private Vector3 _speedV3;
	private Vector3 _origin;
	
	private float _damageFromChanneling;
	private float _timeTimesExplosionSpeed;
	private float _extraScaleTracker = 0f;
	private float _projectileLifeTracker = 0f;
	private float _scaleFromChanneling;
	private float _channelFraction;
	private float _fireBallCoolDown;
	private float _targetExplosionScale;
	private float _knockBackStrength;
	
	private bool _explosionTriggered = false;
	
	private bool _useHeightFindingRayCasts;
	private float _heightOffset = -1f;

	private ICanFireBall _iCanFireBall;

	DataPackFireball _dataPackFireball;

	private EffectsController _effectsController;

	private bool _firstDamagePopupCreated = false;
	
	public DataPackFireball DataPackFireball { set{ _dataPackFireball = value; } }
	public float MaxChannelDuration {get { return _maxChannelDuration; } }
	
	public float MaxDistance { set { _maxDistance = value; } }
	public override void Initialize()
	{
		_dataPackGeneric = _dataPackFireball;
		_iCanFireBall = _dataPackFireball.ICanFireBall;
		_origin = transform.position;
		_direction = _dataPackFireball.Direction;
		_channelFraction = _dataPackFireball.ChannelFraction;
		_maxDistance = _dataPackFireball.MaxDistance;
		_useHeightFindingRayCasts = _dataPackFireball.UseHeightFindingRayCasts;
		_fireBallCoolDown = _dataPackFireball.ICanFireBall.FireBallCoolDown;
		_effectsController = _dataPackFireball.EffectsController;
		base.Initialize();

		if(_useHeightFindingRayCasts)
			_heightOffset = _iCanFireBall.GetEyePosition().y - _iCanFireBall.GetFeetPosition().y;

		_damageFromChanneling = 0f;
		if(_channelFraction > 0) // The damage should be based on how much power the wizard used (assuming that the player is attempting to deplete power more quickly and fire more frequently)
		{
			// _damageFromChanneling is still 0 here, so this works out to
			// casterDamage*channelFraction*maxChannel/cooldown. With casterDamage 10, cooldown 1,
			// fraction 0.5 and max channel 3, that adds 15, for a base of 25 before multipliers.
			// Cooldown and both multipliers must be non-zero.
			float totalDamageTransfer = GetDamage()/_fireBallCoolDown;
			_damageFromChanneling = totalDamageTransfer*(_fireBallCoolDown + _channelFraction*_maxChannelDuration)/(_damageMult*_damageMultFromPower) - _casterDamage;
		}
		
		_speed = DetermineAttributeFromPowerLevelAndChannelFraction(_minSpeedPerPowerLevelArr, _maxSpeedPerPowerLevelArr, _defaultMinSpeed, _defaultMaxSpeed);
		_targetExplosionScale = DetermineAttributeFromPowerLevelAndChannelFraction(_minScalePerPowerLevelArr, _maxScalePerPowerLevelArr, _defaultMinScale, _defaultMaxScale);
		_knockBackStrength = DetermineAttributeFromPowerLevelAndChannelFraction(_minKnockBackPerPowerLevelArr, _maxKnockBackPerPowerLevelArr, _defaultMinKnockBack, _defaultMaxKnockBack);

		// The scale is uniform, so _speedV3 is just _direction times _speed.
		Vector3 speedKnockBackV3 = new Vector3(_speed, _speed,_speed);
		
		_speedV3 = _direction;
		_speedV3.Scale(speedKnockBackV3);
		
		// Computed after the channel bonus is set, so the stored damage includes it.
		_totalDamage = GetDamage();

		CheckForVeryCloseEnemies(); // This is here to prevent a hit being registered when the wizard immediately processes the power again (happens very quickly)
	}
	private void CheckForVeryCloseEnemies()
	{
		// The radius covers the span from the caster's eye to the cast point.
		float radiusToEye =  (_iCanCastSpells.GetEyePosition() - _iCanCastSpells.GetCastPosition()).magnitude;
		
		Collider[] spawnCols = Physics.OverlapSphere( _iCanCastSpells.GetEyePosition(), radiusToEye, 4096);
		
		for(int i=0; i < spawnCols.Length; ++i)
			OnTriggerEnter(spawnCols[i]);
	}
	
	void Update()
	{
		if(!_explosionTriggered)
		{
			// Translate defaults to Space.Self, so _speedV3 is applied along the fireball's own
			// axes.
			transform.Translate(_speedV3*Time.deltaTime);
			if(_useHeightFindingRayCasts)
				AdjustHeightWithRayCast();

			// Squared lengths are compared so no square root is needed.
			float sqrMagDist = (transform.position - _origin).sqrMagnitude;
			if(sqrMagDist >= _maxDistance*_maxDistance)
				FadeAway();
		}
		else
		{
			// Once exploded the fireball stops moving and grows _explosionSpeed units per second;
			// a target scale of 7 at 70 per second takes 0.1 seconds.
			_timeTimesExplosionSpeed = Time.deltaTime*_explosionSpeed;
			gameObject.transform.localScale += new Vector3(_timeTimesExplosionSpeed,_timeTimesExplosionSpeed,_timeTimesExplosionSpeed);
			_extraScaleTracker += _timeTimesExplosionSpeed;
			if(_extraScaleTracker >= _targetExplosionScale)
				DestroySelf();
		}
	}
	
	private void AdjustHeightWithRayCast()
	{
		Ray adjustRay = new Ray(transform.position, Vector3.down);
		float adjustRayMaxDistance = 5f;
		RaycastHit hit;
		// If no ground is hit within 5 units, the height is left unchanged for this frame.
		if(Physics.Raycast(adjustRay, out hit, adjustRayMaxDistance, 133120))
		{
			Vector3 adjustedPosition = transform.position;
			// Keeps the fireball at the caster's eye-to-feet height above the ground it hits.
			adjustedPosition.y = hit.point.y + _heightOffset;
			transform.position = adjustedPosition;
		}
	}

	private float GetDamage()
	{
		// This reads _damageFromChanneling, so it returns the base-only value until that field is
		// set.
		float totalDamage = _damageFromChanneling + _casterDamage;
		totalDamage *= _damageMult;
		totalDamage *= _damageMultFromPower;
		return totalDamage;
	}
	void OnTriggerEnter(Collider collider) // Explode if we collide with terrain? or a wall or a creature.
	{
		ColliderInfo colliderInfo = new ColliderInfo(collider);
		int layer = colliderInfo.GameObject.layer;
		if(IsFriendlyActorOrCorpse(colliderInfo.Actor))
			return;

		if(colliderInfo.ICanTeleportEvade != null)
		{
			if(colliderInfo.ICanTeleportEvade.CheckExecuteTeleportEvade(_iCanCastSpells))
				return;
		}

		if(colliderInfo.Actor != null)
		{
			if(colliderInfo.Actor.IsMirrorImageClone)
			{
				colliderInfo.Actor.DestroyMirrorImage();
				return;
			}
		}

		// Only the first target hit shows a damage popup; later targets have it switched off for
		// the damage call below and back on afterwards.
		if(colliderInfo.IDamagePopupOnOffSettable != null)
		{
			if(_firstDamagePopupCreated)
				colliderInfo.IDamagePopupOnOffSettable.DamagePopupOn = false;
			else
				_firstDamagePopupCreated = true;
		}
		if(colliderInfo.IKnockBackable != null)
		{
			// only knock back if the channel time is above the threshold (this makes creatures respect the player's strength)
			if(_channelFraction*_maxChannelDuration > _minChannelForKnockBack)
			{	
				//if not a breakable (e.g., enemy) OR a actual breakable (i.e., not a breakable's LTRGBprop or damageblocker
				if (layer != 15 || colliderInfo.BreakablePre != null)
				{
					if(!_explosionTriggered)
						Explode();
				}

				Vector3 kickBackPosition = transform.position;
				kickBackPosition.y = colliderInfo.IKnockBackable.GetFeetPosition().y; // This keeps the enemies from spinning

				colliderInfo.IKnockBackable.GetKnockedBack(kickBackPosition, _knockBackStrength, _knockBackYStrength);

			}
		}
		if(colliderInfo.IBreakable != null)
		{
			// if not a breakable (e.g., enemy) OR a actual breakable (i.e., not a breakable's LTRGBprop or damageblocker
			if (layer != 15 || colliderInfo.BreakablePre != null)
			{
				if(!_explosionTriggered)
					Explode();
			}
			// The impact origin is set even when this collider does not trigger the explosion.
			colliderInfo.IBreakable.ImpactOrigin = transform.position;
		}
		// must take damageafter can determine if this is a creature that can take damage
		if(colliderInfo.ITakeDamage != null)
		{
			// Layers 15 and 21 take damage without starting the explosion.
			if(layer != 15 && layer != 21 && !_explosionTriggered)
				Explode();

			colliderInfo.ITakeDamage.TakeDamage(_iCanGainLosePower, _totalDamage, DamageType.fire, _iCanGetAScore, transform.position);
		}
		if(colliderInfo.IDamagePopupOnOffSettable != null)
		{
			colliderInfo.IDamagePopupOnOffSettable.DamagePopupOn = true;
		}
		// These layers explode the fireball even when they have no damage or knockback interface.
		if(layer == 11 || layer == 14)
		{
			if(!_explosionTriggered)
				Explode();
		}
	}
	void Explode()
	{
		// Every caller checks _explosionTriggered first; a repeated call would spawn another hit
		// object.
		DetachDestroyParticleEmitters();
		Instantiate(_hitObject, transform.position, transform.rotation);
		_explosionTriggered = true;
		
		_effectsController.CreateEffectHeroFireBallHit(transform.position);
		_soundsController.CreateSoundFireBallHit(transform.position);
	}
	void DetachDestroyParticleEmitters()
	{
		// The trail is detached and kept for 1.2 seconds so its particles outlive the projectile.
		_detachableObject.transform.parent = null;
		E_Control_ParticleEmitControl emitControl = _detachableObject.GetComponent<E_Control_ParticleEmitControl>();
		emitControl.SetParticlesEmit(false);
		Destroy(_detachableObject, 1.2f);
	}
	void FadeAway()
	{
		DetachDestroyParticleEmitters();
		DestroySelf();
	}
	float DetermineAttributeFromPowerLevelAndChannelFraction(float[] minArr, float[] maxArr, float minDefault, float maxDefault)
	{	
		float min = DetermineFloatFromPowerLevelArr(minArr);
		// -1 marks an empty array, so an authored value of -1 also falls back to the default.
		if(min == -1f)
			min = minDefault;

		float max = DetermineFloatFromPowerLevelArr(maxArr);
		if(max == -1f)
			max = maxDefault;

		// A fraction of 0 gives min and 1 gives max; the default speeds 0.2 and 3 at 0.5 give 1.6.
		return (min+(max-min)*_channelFraction); // linear interpolation
	}
	float DetermineFloatFromPowerLevelArr(float[] floatArr)
	{
		int arrSize = floatArr.Length;
		
		if(arrSize <= 0)
			return -1f;
		
		// Power levels past the end of the array use its last entry.
		int arrLocation = _powerLevel;
		if(arrLocation >= arrSize)
			arrLocation = arrSize - 1;
		
		return floatArr[arrLocation];
	}
	void DestroySelf()
	{
		Destroy(gameObject);
	}
	/// <summary>
	/// Left empty; damage is computed in Initialize.
	/// </summary>
	protected override void CalculateDamage()
	{

	}
}
