/*
 * Aura that sets burnable colliders in range on fire. It skips the aura's own actor and any actor
 * that is a corpse or being resurrected, while burnable colliders with no actor still burn. After
 * one fixed update it sets _waiting.
 */
using UnityEngine;
using System.Collections;

public class AuraBurn : AuraGeneric 
{
	protected override IEnumerator ExecuteAuraCR(ColliderInfo colliderInfo)
	{
		if(colliderInfo.IBurnable == null || colliderInfo.Actor == _actor || 
		   (colliderInfo.Actor != null && ActorStateChecker.IsInTargetableState(colliderInfo.Actor) == false))
			yield break;
		
		_buffsController.ApplyOnFireBuff(_actor as ICanGainLosePower, _actor as ICanGetAScore, colliderInfo.IBurnable, _auraDuration, CalculateTotalDamage(), _enemyTeams);	
				

		yield return new WaitForFixedUpdate();
		// Stops if the component was destroyed during the wait, since destroyed Unity objects
		// compare equal to null.
		if(this == null) yield break;
		
		_waiting = true;
	}
}
