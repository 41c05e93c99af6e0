/*
 * Runs an aura on a trigger collider attached to an owning actor. When another actor enters or
 * stays in the trigger and passes the corpse, invincibility and team checks, the subclass's
 * ExecuteAuraCR acts on it. Enter events execute at once. Stay events wait one frame and run only
 * while _waiting is false. Subclasses set _waiting to true after executing and WaitingCycle clears
 * it every 0.9 seconds, which throttles stay-driven executions. The owner, duration, damage table
 * and friendly-fire flag come through the write-only properties and must be set before Start runs.
 */
using UnityEngine;
using System.Collections;

public class AuraGeneric : MonoBehaviour {

	protected BuffsController _buffsController;
	
	protected Actor _actor;
	/// <summary>
	/// Bit mask of the teams the aura may affect; a target passes only if every bit of its own team
	/// lies inside this mask.
	/// </summary>
	protected Team _enemyTeams;

	protected float _auraDuration = 1f;

	protected bool _waiting;

	protected bool _friendlyFire;

	private float[] _damageMultPerPowerLevelArr;

	private Collider _actorCollider;

	public float AuraDuration {
		set {
			_auraDuration = value;
		}
	}

	public float[] DamageMultPerPowerLevelArr {
		set {
			_damageMultPerPowerLevelArr = value;
		}
	}

	public Actor Actor {
		set {
			_actor = value;
		}
	}

	public bool FriendlyFire {
		set {
			_friendlyFire = value;
		}
	}

	protected virtual void Awake () {
		_buffsController = BuffsController.Instance;
	}
	
	// Use this for initialization
	protected virtual void Start () {
		// An aura with no owner removes its whole GameObject instead of running.
		if (_actor == null) {
			DestroySelf();
			return;
		}

		_actorCollider = _actor.collider;

		if (_friendlyFire) {
			_enemyTeams = Team.All;
		}
		else {
			_enemyTeams = _actor.EnemyTeams;
		}

		StartCoroutine(WaitingCycle());
	}

	private bool ParentActorIsInAuraTriggerableState() {
		if (ActorStateChecker.IsCorpseOrInCorpseTransition(_actor)) {
			return false;
		}
		else {
			return true;
		}
	}

	private bool AuraShouldTriggerTest(Collider collider, out ColliderInfo colliderInfo) {
		colliderInfo = new ColliderInfo(collider);
		if (!ParentActorIsInAuraTriggerableState()) {
			return false;
		}
		if (colliderInfo.Actor == null || colliderInfo.Actor == _actor) {
			return false;
		}
		//checks if IInvincibleUntargettable is null first, so the property is only read
		//when the actor actually implements it
		IInvincibleUntargettable iInv = colliderInfo.Actor as IInvincibleUntargettable;
		if (iInv != null && iInv.InvincibleUntargettable) {
			return false;
		}
		// Example: a target team of 0b0110 against a mask of 0b0010 gives 0b0010 after the AND,
		// which differs from 0b0110, so the target is skipped.
		if ((colliderInfo.IHaveATeam.Team & _enemyTeams) != colliderInfo.IHaveATeam.Team) {
			return false;
		}
		return true;
	}

	private void OnTriggerEnter(Collider collider) {
		ColliderInfo colliderInfo;
		if (AuraShouldTriggerTest(collider, out colliderInfo)) {
			StartCoroutine(ExecuteAuraCR(colliderInfo));
		}
	}

	private void OnTriggerStay(Collider collider) {
		// Skips the owner's own collider before running the fuller checks.
		if (collider == _actorCollider) {
			return;
		}
		ColliderInfo colliderInfo;
		if (!_waiting && AuraShouldTriggerTest(collider, out colliderInfo)) {
			StartCoroutine(NonPhysicsTimedAuraExecuteCR(colliderInfo));
		}
	}

	private IEnumerator NonPhysicsTimedAuraExecuteCR(ColliderInfo colliderInfo) {
		// Waits a frame, then drops the call if the aura or the target's GameObject was destroyed
		// in the meantime.
		yield return null;
		if (this == null) {
			yield break;
		}
		if (colliderInfo.GameObject == null) {
			yield break;
		}
		StartCoroutine(ExecuteAuraCR(colliderInfo));
	}

	protected virtual IEnumerator ExecuteAuraCR(ColliderInfo colliderInfo) {
		return null;
	}

	private IEnumerator WaitingCycle() {
		while (this != null) {
			_waiting = false;
			yield return new WaitForSeconds(0.9f);
			if (this == null) {
				yield break;
			}
		}
	}

	protected float CalculateTotalDamage() {
		float power = _actor.TotalDamage;
		float multiplier;
		// Power levels at or past the table's end use its last entry; with three entries,
		// PowerLevel 5 reads index 2, and damage is TotalDamage times that entry.
		if (_actor.PowerLevel >= _damageMultPerPowerLevelArr.Length) {
			multiplier = _damageMultPerPowerLevelArr[_damageMultPerPowerLevelArr.Length - 1];
		}
		else {
			multiplier = _damageMultPerPowerLevelArr[_actor.PowerLevel];
		}

		return power * multiplier;
	}

	public void DestroySelf() {
		Destroy(gameObject);
	}
}
