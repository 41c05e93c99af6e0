/*
 * Drops a spell from a point above its destination and, on arrival, damages what lies within a
 * sphere there. Initialize takes its destination and effects from the meteor data pack and places
 * it at the start point. Update then moves it a step each frame until it reaches the destination,
 * and Land hits each damageable once, skipping friendly actors and corpses, plays the hit effect
 * and sound, and destroys the meteor.
 */
using UnityEngine;
using System.Collections.Generic;

public class Meteor : SpellGeneric
{
	[SerializeField] private Vector3 _fallFromOffset = new Vector3(0f, 20f, 0f); // start point relative to the destination
	[SerializeField] private float _fallSpeed = 40f;
	[SerializeField] private float _radius = 5f;
	[SerializeField] private bool _hasKnockBack = true;
	[SerializeField] private float _knockBackStrength = 8f;
	[SerializeField] private float _knockBackYStrength = 2f;

	private DataPackMeteor _dataPackMeteor;
	private EffectsController _effectsController;
	private Vector3 _destination;
	private bool _landed = false;

	public DataPackMeteor DataPackMeteor { set { _dataPackMeteor = value; } }
	public override void Initialize()
	{
		// DataPackMeteor has to be set before Initialize is called, or these reads fail on a null
		// pack; the generic field is filled before base.Initialize runs.
		_dataPackGeneric = _dataPackMeteor;
		_destination = _dataPackMeteor.Destination;
		_effectsController = _dataPackMeteor.EffectsController;
		base.Initialize();

		// SpellControlMeteor instantiates at the origin: start above the destination
		transform.position = _destination + _fallFromOffset;
	}
	void Update()
	{
		if(_landed)
			return;

		// MoveTowards never overshoots, so the exact equality below is reached; with the default
		// 20-unit offset and speed 40, the fall takes half a second.
		transform.position = Vector3.MoveTowards(transform.position, _destination, _fallSpeed*Time.deltaTime);
		if(transform.position == _destination)
			Land();
	}
	void Land()
	{
		// Destroy takes effect only at the end of the frame, so the flag keeps Update from moving
		// the meteor or landing it again before then.
		_landed = true;

		List<ITakeDamage> damaged = new List<ITakeDamage>(); // an actor can have several colliders: hit it once
		Collider[] cols = Physics.OverlapSphere(_destination, _radius);
		for(int i = 0; i < cols.Length; ++i)
		{
			ColliderInfo colliderInfo = new ColliderInfo(cols[i]);
			if(colliderInfo.ITakeDamage == null || damaged.Contains(colliderInfo.ITakeDamage))
				continue;
			// Friendly actors and their corpses are skipped, but only after the null and duplicate
			// checks, so they are never added to the list.
			if(colliderInfo.Actor != null && IsFriendlyActorOrCorpse(colliderInfo.Actor))
				continue;
			damaged.Add(colliderInfo.ITakeDamage);

			if(colliderInfo.IBreakable != null)
				colliderInfo.IBreakable.ImpactOrigin = _destination;
			if(_hasKnockBack && colliderInfo.IKnockBackable != null)
			{
				// The knock-back comes from the impact point lifted to the target's own feet
				// height, so the push is mostly sideways rather than up from below.
				Vector3 kickBackPosition = _destination;
				kickBackPosition.y = colliderInfo.IKnockBackable.GetFeetPosition().y;
				colliderInfo.IKnockBackable.GetKnockedBack(kickBackPosition, _knockBackStrength, _knockBackYStrength);
			}
			colliderInfo.ITakeDamage.TakeDamage(_iCanGainLosePower, _totalDamage, _damageType, _iCanGetAScore, _destination);
		}

		if(_effectsController != null)
			_effectsController.CreateEffectHeroFireBallHit(_destination);
		if(_soundsController != null)
			_soundsController.CreateSoundFireBallHit(_destination);
		Destroy(gameObject);
	}
}
