/*
 * Lightning aura that strikes enemy actors in its trigger at random intervals. A strike needs
 * _readyToStrike, which a hit clears and RefreshStrikeCycle sets again after a random delay
 * between MinDelay and MaxDelay. Each strike plays an effect and a sound, counts an electrocution
 * and deals the owner's table-scaled damage times a random factor.
 */
using UnityEngine;
using System.Collections;

public class AuraLightning : AuraGeneric {
	
	private float _minDelay;
	private float _maxDelay;
	
	private float _minDamageMult;
	private float _maxDamageMult;
	
	private EffectsController _effectsController;
	private SoundsController _soundsController;
	private AchievementsTracker _achievementsTracker;
	
	private bool _readyToStrike = true;
	
	public float MinDamageMult {
		set {
			_minDamageMult = value;
		}
	}
	
	public float MaxDamageMult {
		set {
			_maxDamageMult = value;
		}
	}

	public float MinDelay {
		set {
			_minDelay = value;
		}
	}
	
	public float MaxDelay {
		set {
			_maxDelay = value;
		}
	}
	
	protected override void Awake() {
		base.Awake();
		
		_effectsController = EffectsController.Instance;
		_soundsController = SoundsController.Instance;
		_achievementsTracker = AchievementsTracker.Instance;
	}

	protected override void Start() {
		base.Start();
		StartCoroutine(RefreshStrikeCycle());
	}
	
	protected override IEnumerator ExecuteAuraCR (ColliderInfo colliderInfo) {
		if (!_readyToStrike) {
			yield break;
		}
		
		if (colliderInfo.ITakeDamage == null || colliderInfo.Actor == _actor) {
			yield break;
		}

        Actor hitActor = colliderInfo.Actor;
		// Repeats the team mask check and also requires the target to be in a targetable state.
		if (hitActor != null 
				&& (hitActor.Team & _enemyTeams) == hitActor.Team 
				&& ActorStateChecker.IsInTargetableState(hitActor)) {
			_effectsController.CreateEffectLightningStrike(hitActor); 
			_soundsController.CreateSoundLightningStrike(hitActor.GetHealthBarPosition());
			_readyToStrike = false;
			
			_achievementsTracker.EnemiesElectrocutedIncrement();
			
			// Example: CalculateTotalDamage gives 20 and the factor range is 0.5 to 1.5, so the
			// hit deals between 10 and 30.
			float damage = CalculateTotalDamage() * Random.Range(_minDamageMult, _maxDamageMult);

			colliderInfo.ITakeDamage.TakeDamage(_actor as ICanGainLosePower, 
			                                    damage,
			                                    DamageType.normal,
			                                    _actor as ICanGetAScore, 
			                                    _actor.GetFeetPosition());
		}
		
		// Set even when nothing was struck, so stay-triggered attempts pause until the base cycle
		// clears the flag.
		_waiting = true;
	}

	private IEnumerator RefreshStrikeCycle() {
		while (this != null) {
			float delay = Random.Range(_minDelay, _maxDelay);
			yield return new WaitForSeconds(delay);

			if (this == null) {
				yield break;
			}
	
			_readyToStrike = true;
		}
	}
	

}
