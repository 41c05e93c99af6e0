/*
 * Melee hitbox that, while switched on by SetToActive, knocks back and damages objects entering
 * its trigger using the attack data passed at activation. Each victim is hit at most once per
 * activation, tracked in a list cleared on every activation. The hit sound plays at most once per
 * activation or deactivation.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class KnockBackMeleeAttackWeapon : MonoBehaviour {
	SoundsController _soundsController;
	List<object> _victimList = new List<object>();
	bool _active;
	DataPackKnockBackMeleeAttack _dataPackKnockBackMeleeAttack;
	bool _soundAlreadyMade;

	public void SetToActive(bool active, DataPackKnockBackMeleeAttack dataPackKnockBackMeleeAttack)
	{
		_active = active;
		_soundAlreadyMade = false;
		if (_active)
		{
			_dataPackKnockBackMeleeAttack = dataPackKnockBackMeleeAttack;
			_victimList.Clear();
			Debug.Log("active!");
		}
		else
		{
			Debug.Log ("not active!");
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (_active)
		{
			bool soundWorthyConnection = false;

			ColliderInfo colliderInfo = new ColliderInfo(col);

			if (colliderInfo.GameObject.layer == 11)
			{
				soundWorthyConnection = true;
			}
			
			// Skips actors whose team is not entirely inside the enemy mask (Team 0b0100 with
			// EnemyTeams 0b0011 gives 0, not equal to Team). Also skips corpses and the attacker
			// itself; colliders without an actor pass the team test.
			if ((colliderInfo.Actor != null && (colliderInfo.Actor.Team & _dataPackKnockBackMeleeAttack.EnemyTeams) != colliderInfo.Actor.Team)
				|| ActorStateChecker.IsCorpseOrInCorpseTransition(colliderInfo.Actor) || (object)colliderInfo.Actor == (object)_dataPackKnockBackMeleeAttack.ICanCastSpells)
			{
				return;
			}

			// The damage receiver is preferred as the identity key, so a collider exposing both
			// interfaces counts as one victim.
			object victim = (object)colliderInfo.ITakeDamage ?? colliderInfo.IKnockBackable;
			if (!_victimList.Contains(victim))
			{
				if (colliderInfo.IKnockBackable != null)
				{
					// The push source is the wielder's position moved to the victim's feet height,
					// so the source point is level with the victim.
					Vector3 objectTowardsKnockbackDirection = _dataPackKnockBackMeleeAttack.WielderPosition;
					objectTowardsKnockbackDirection.y = colliderInfo.IKnockBackable.GetFeetPosition().y;

					colliderInfo.IKnockBackable.GetKnockedBack(objectTowardsKnockbackDirection, _dataPackKnockBackMeleeAttack.KnockBackPower, _dataPackKnockBackMeleeAttack.KnockBackYPower, null);
					
					soundWorthyConnection = true;
				}

				if (colliderInfo.ITakeDamage != null)
				{
					colliderInfo.ITakeDamage.TakeDamage(_dataPackKnockBackMeleeAttack.ICanGainLosePower, _dataPackKnockBackMeleeAttack.CasterDamage*_dataPackKnockBackMeleeAttack.DamageMult, _dataPackKnockBackMeleeAttack.DamageType, _dataPackKnockBackMeleeAttack.ICanGetAScore, this.transform.position);

					soundWorthyConnection = true;
				}

				_victimList.Add(victim);
			}

			if (soundWorthyConnection && !_soundAlreadyMade)
			{
				if (_soundsController == null)
					_soundsController = SoundsController.Instance;
				_soundsController.CreateSoundKnockBackMeleeAttackHit(this.transform.position);
				_soundAlreadyMade = true;
			}
		}
	}
}
