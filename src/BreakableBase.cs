/*
 * Base for breakable props that block or retag the A* pathfinding graph while intact and restore
 * it when broken. Awake fixes the fall direction and makes the rigidbody kinematic. Start queues
 * SetTagOrWalkability, which marks padded bounds of the main collider and any child sphere
 * collider and remembers them so that ResetTags can undo the same areas later. Damage at or above
 * the threshold, death and falling route to the virtual Break and FallDie, which subclasses give
 * their behaviour.
 */
using UnityEngine;

public class BreakableBase : MonoBehaviour, IBreakable, ICanFallDie, IDie, IKnockBackable, ITakeDamage {

	[SerializeField]
	protected float _damageRequiredToBreak;

	[SerializeField]
	protected bool _breakOnDamage = true;
	[SerializeField]
	protected float _presetBreakForce = 10f;
	[SerializeField]
	protected float _presetBreakYForce = 4f;
	[SerializeField]
	protected bool _fadeOutAfterBreak = true;

	[SerializeField]
	protected bool _causeCrushingDamage;
	[SerializeField]
	protected float _crushingDamage = 100f;

	[SerializeField]
	protected bool _overrideGetKnockedBackForces;

	[SerializeField]
	protected ForcePosition _positionToApplyPresetForce;

	[SerializeField]
	protected FallMode _fallMode = FallMode.ProjectileDependant;
	[SerializeField]
	protected GameObject _presetFallDirectionGO;
	/// <summary>
	/// Horizontal unit vector toward the marker object, or transform.forward when no marker is set.
	/// </summary>
	protected Vector3 _presetFallDirection;

	[SerializeField]
	private ImpactOnGraph _initialImpactOnGraph;
	[SerializeField]
	private float _boundsSizeIncrease = 2f;
	protected float _graphUpdateDelay = .2f;
	protected bool _broken;
	private SphereCollider _childSphereCollider;
	protected bool _hasChildCollider;
	private Bounds _prevBounds;
	private Bounds _prevBoundsChild;

	public Vector3 ImpactOrigin { get; set; }

	protected virtual void Awake () {
		if (_presetFallDirectionGO != null) {
			// Flattens the marker to this object's height so the direction stays horizontal; the
			// marker is needed only once and is destroyed afterwards.
			Vector3 direction = _presetFallDirectionGO.transform.position;
			direction.y = transform.position.y;
			_presetFallDirection = (direction - transform.position).normalized;
			Destroy(_presetFallDirectionGO);
		}
		else {
			_presetFallDirection = transform.forward;
		}

		// Without a rigidbody this component removes itself; with one, the body stays kinematic
		// and gravity-free until a subclass breaks it.
		if (!rigidbody) {
			Debug.Log("RigidBody required for Breakables!");
			Destroy(this);
		}
		else {
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
		}

		if (_childSphereCollider == null) {
			_childSphereCollider = GetComponentInChildren(typeof(SphereCollider)) as SphereCollider;
		}
		
		if (_childSphereCollider != null) {
			_hasChildCollider = true;
		}
	
	}

	private void Start() {
		// Defers the graph change to a point where the pathfinding library allows graph updates.
		AstarPath.RegisterSafeUpdate(SetTagOrWalkability, true);
	}

	private void SetTagOrWalkability() {
		if (!this || _broken) { 
			return; 
		}

		// Pads each axis by _boundsSizeIncrease; a 1 x 2 x 1 collider with the default 2 updates a
		// 3 x 4 x 3 area around the same center.
		Vector3 size = collider.bounds.size;
		size.x += _boundsSizeIncrease;
		size.y += _boundsSizeIncrease;
		size.z += _boundsSizeIncrease;

		Bounds newBounds = new Bounds(collider.bounds.center, size);
		Pathfinding.GraphUpdateObject GUO = new Pathfinding.GraphUpdateObject(newBounds);

		switch (_initialImpactOnGraph) {
		case ImpactOnGraph.BreakThroughTag:
			GUO.modifyTag = true;
			GUO.setTag = AstarTags.BREAK_THROUGH_DESTRUCTABLES;
			break;
		case ImpactOnGraph.Obstacle:
			GUO.modifyWalkability = true;
			GUO.setWalkability = false;
			break;
		}

		GUO.updatePhysics = false;
		AstarPath.active.UpdateGraphs(GUO);

		// Kept so ResetTags restores exactly this area even if the collider has moved since.
		_prevBounds = newBounds;

		if (_childSphereCollider != null) {
			size = _childSphereCollider.bounds.size;
			size.x += _boundsSizeIncrease;
			size.y += _boundsSizeIncrease;
			size.z += _boundsSizeIncrease;

			newBounds = new Bounds(_childSphereCollider.bounds.center, size);
			GUO = new Pathfinding.GraphUpdateObject(newBounds);
			
			switch (_initialImpactOnGraph) {
			case ImpactOnGraph.BreakThroughTag:
				GUO.modifyTag = true;
				GUO.setTag = AstarTags.BREAK_THROUGH_DESTRUCTABLES;
				break;
			case ImpactOnGraph.Obstacle:
				GUO.modifyWalkability = true;
				GUO.setWalkability = false;
				break;
			}
			
			GUO.updatePhysics = false;
			AstarPath.active.UpdateGraphs(GUO);
			
			_prevBoundsChild = newBounds;
		}
	}

	protected void ResetTags() {
		if (_initialImpactOnGraph == ImpactOnGraph.NoImpact) {
			return;
		}

		Pathfinding.GraphUpdateObject GUO = new Pathfinding.GraphUpdateObject(_prevBounds);
		
		switch (_initialImpactOnGraph) {
		case ImpactOnGraph.BreakThroughTag:
			GUO.modifyTag = true;
			GUO.setTag = AstarTags.BASIC_GROUND;
			break;
		case ImpactOnGraph.Obstacle:
			GUO.modifyWalkability = true;
			GUO.setWalkability = true;
			break;
		}
		
		// Flood fill is requested only when walkability changes, since only that alters which
		// areas connect; a tag change leaves connectivity as it is.
		GUO.requiresFloodFill = _initialImpactOnGraph == ImpactOnGraph.Obstacle;
		GUO.updatePhysics = false;
		AstarPath.active.UpdateGraphs(GUO);
		
		if (_hasChildCollider) {
			GUO = new Pathfinding.GraphUpdateObject(_prevBoundsChild);
			switch (_initialImpactOnGraph) {
			case ImpactOnGraph.BreakThroughTag:
				GUO.modifyTag = true;
				GUO.setTag = AstarTags.BASIC_GROUND;
				break;
			case ImpactOnGraph.Obstacle:
				GUO.modifyWalkability = true;
				GUO.setWalkability = true;
				break;
			}
			GUO.requiresFloodFill = _initialImpactOnGraph == ImpactOnGraph.Obstacle;
			GUO.updatePhysics = false;
			AstarPath.active.UpdateGraphs(GUO);
		}
	}

	public void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin) {
		// With _damageRequiredToBreak at 50, a hit of 49.9 does nothing and a hit of 50 breaks the
		// object with the preset forces.
		if (_breakOnDamage && damage >= _damageRequiredToBreak) {
			ImpactOrigin = damageOrigin;
			Break(_presetBreakForce, _presetBreakYForce);
		}
	}

	public void Die(ICanGainLosePower iCanGainLosePower) {
		Break(_presetBreakForce, _presetBreakYForce);
	}

	public virtual void GetKnockedBack(Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack) {

	}

	public virtual void Break() {
		
	}
	
	public virtual void Break(float breakForce, float breakYForce) {
		
	}

	public virtual void FallDie() {
		DestroySelf();
	}

	protected virtual void DestroySelf() {
		Destroy(gameObject);
	}

	/// <summary>
	/// The transform origin serves as the feet position, which the subclass uses to flatten its
	/// fall direction.
	/// </summary>
	public Vector3 GetFeetPosition() {
		return transform.position;
	}
}
