/*
 * Slow aura that gives an enemy cold-slowable actor in its trigger a cold slow buff scaled by the
 * owner's power level and lasting AuraDuration, then waits one physics step before setting
 * _waiting.
 */
using UnityEngine;
using System.Collections;

public class AuraSlow : AuraGeneric {

	protected override IEnumerator ExecuteAuraCR (ColliderInfo colliderInfo) {
		//slow is applied regardless of the distance between the actors
		Actor actor = colliderInfo.Actor;
		IColdSlowable iColdSlowable = actor as IColdSlowable;
		if (iColdSlowable != null) {
			if (_friendlyFire || (actor.Team & _enemyTeams) == actor.Team) {
				_buffsController.ApplyColdSlowBuff(_actor.PowerLevel, iColdSlowable, _auraDuration, _enemyTeams);
			}
		}
		yield return new WaitForFixedUpdate();
		if (this == null) {
			yield break;
		}
		_waiting = true;
	}
}
