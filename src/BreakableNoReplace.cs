/*
 * Breakable that stays in the scene as a physics body once broken. Break undoes its pathfinding
 * marks, wakes the rigidbody and pushes it, and LifeCycle later removes it once it settles or
 * falls far. _breakBegun blocks repeat breaks immediately, while _broken, which drives fading and
 * crushing damage, is set only after the body has left sleep.
 */
using UnityEngine;
using System.Collections;

public class BreakableNoReplace : BreakableBase {
	[SerializeField]
	private bool _getKnockedBackStopsRush;

	[SerializeField]
	private bool _startUsingGravity;

	private bool _breakBegun; //set at once; _broken waits for the body to wake

	protected override void Awake () {
		base.Awake();

		if (_startUsingGravity) {
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
		}

		StartCoroutine(LifeCycle());
	}
	
	private IEnumerator LifeCycle() {
		// A random start delay and random gaps afterwards spread the checks of many instances
		// across frames.
		yield return new WaitForSeconds(Random.Range(0f, .5f));

		if (this == null) {
			yield break;
		}

		while (true) {
			// Also removes objects that fell below a height of -1400, whether broken or not.
			if ((_fadeOutAfterBreak && _broken && rigidbody.IsSleeping()) ||
				transform.position.y < -1400f) {
				DestroySelf();
			}
			
			yield return new WaitForSeconds(Random.Range(.4f, .9f));

			if (this == null) {
				yield break;
			}
		}
	}

	public override void GetKnockedBack(Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack) {
		ImpactOrigin = origin;

		if (_overrideGetKnockedBackForces) {
			Break(_presetBreakForce, _presetBreakYForce);
		}
		else {
			Break(knockBackVelocity, yPower);
		}

		// Knocking it over ends the knocker's rush when configured, except when the knocker is a
		// RollingBoulder.
		if (_getKnockedBackStopsRush && iCanKnockBack != null && (iCanKnockBack as RollingBoulder) == null) {
			iCanKnockBack.StopRush();
		}
	}

	public override void Break () {
		Break(_presetBreakForce, _presetBreakYForce);
	}

	public override void Break (float breakForce, float breakYForce) {
		if (_breakBegun) {
			return;
		}
		_breakBegun = true;

		ResetTags();
		StartCoroutine(DelayAssignBrokenBool());

		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;

		Vector3 impactOriginAtFeetLevel;
		Vector3 projectileDependantProcessedDirection;

		Vector3 forceApplication = Vector3.forward;
		switch (_fallMode) {
		case FallMode.Preset:
			forceApplication = _presetFallDirection * breakForce;
			forceApplication.y = breakYForce;
			break;
		case FallMode.ProjectileDependant:
			// Example: impact at (0, 5, 0), feet at (3, 0, 4), breakForce 10 and breakYForce 4
			// give the flattened direction (0.6, 0, 0.8) and a force of (6, 4, 8).
			impactOriginAtFeetLevel = ImpactOrigin;
			impactOriginAtFeetLevel.y = GetFeetPosition().y;
			projectileDependantProcessedDirection = (GetFeetPosition() - impactOriginAtFeetLevel).normalized;
			projectileDependantProcessedDirection *= breakForce;
			forceApplication = projectileDependantProcessedDirection;
			forceApplication.y = breakYForce;
			break;
		}

		rigidbody.AddForceAtPosition(forceApplication, GetForcePosition());
	}

	private IEnumerator DelayAssignBrokenBool() {
		while (rigidbody.IsSleeping()) {
			yield return null;
			if (this == null) {
				yield break;
			}
		}
		_broken = true;
	}

	protected override void DestroySelf() {
		Destroy(gameObject);
	}

	private Vector3 GetForcePosition() {
		Vector3 vector;
		switch (_positionToApplyPresetForce) {
		case ForcePosition.Center:
		default:
			vector = collider.bounds.center;
			break;
		// Uses the transform's x and z with the collider's top y, so the push lands at the top of
		// the collider.
		case ForcePosition.TopOfCollider:
			vector = transform.position;
			vector.y = collider.bounds.max.y;
			break;
		case ForcePosition.ActualImpactPosition:
			vector = ImpactOrigin;
			break;
		}
		return vector;
	}
	private void OnCollisionEnter(Collision collision) {
		// Only a broken, moving body deals crushing damage, to anything it hits that can take
		// damage.
		if (_broken && _causeCrushingDamage) {
			ColliderInfo colliderInfo = new ColliderInfo(collision);
			if (colliderInfo.ITakeDamage != null) {
				colliderInfo.ITakeDamage.TakeDamage(this as ICanGainLosePower, _crushingDamage, DamageType.normal, 
				                                    this as ICanGetAScore, 
				                                    transform.position);
			}
		}
	}
	
}
