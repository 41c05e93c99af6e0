/*
 * Marks the area covered by this object's collider on the A* pathfinding graph, either tagging
 * nodes as break-through or making them unwalkable, and stops any knock-back-capable actor that
 * collides with it. Graph edits run only inside callbacks queued with
 * AstarPath.RegisterSafeUpdate. Start queues the first edit, ResetTagOrWalkability queues a
 * recompute, and ClearPreviousGraphImpactDestroyScript queues an undo of the last edit followed by
 * removal of the component. The bounds of the last edit are kept so that the undo covers the same
 * area.
 */
using UnityEngine;
using Pathfinding;

[RequireComponent (typeof (Collider))]
public class HandleGraphAndRushKnockBack : MonoBehaviour {

	[SerializeField]
	ImpactOnGraph _impactOnGraph;

	public ImpactOnGraph ImpactOnGraph{
		set {
			_impactOnGraph = value;
		}
	}

	[SerializeField]
	float _boundsSizeIncrease = 1.0f;
	public float BoundsSizeIncrease {
		set {
			_boundsSizeIncrease = value;
		}
	}

	Bounds _prevBounds;
	/// <summary>
	/// True while a recompute is queued, so repeated ResetTagOrWalkability calls queue at most one
	/// callback.
	/// </summary>
	bool _registeringForSafeUpdate;

	void Start(){
		AstarPath.RegisterSafeUpdate (SetTagOrWalkability, true);
	}

	void SetTagOrWalkability(){
		if (!this) {
			// This means that we have been destroyed.
			return;
		}

		// Cleared before the edit so that later reset requests can queue a new update.
		_registeringForSafeUpdate = false;

		var bounds = collider.bounds;
		var bSize = bounds.size;
		// The growth is added to the full size, so 1.0 adds 0.5 on each side: a 2x2x2 collider
		// becomes a 3x3x3 box.
		bSize.x += _boundsSizeIncrease;
		bSize.y += _boundsSizeIncrease;
		bSize.z += _boundsSizeIncrease;
		var bnds = new Bounds (collider.bounds.center, bSize);
		var guo = new GraphUpdateObject (bnds);
	
		switch (_impactOnGraph) {
		case ImpactOnGraph.BreakThroughTag:
			guo.modifyTag = true;
			guo.setTag = (int)PathHelping.PathType.Break_Through;
			// Need to set this to False for making dynamic obstacles around.
			guo.requiresFloodFill = false;
			break;
		case ImpactOnGraph.Obstacle:
			guo.modifyWalkability = true;
			guo.setWalkability = false;
			break;
		}

		guo.updatePhysics = false;
		AstarPath.active.UpdateGraphs (guo);
		// Stored so that ClearAndDestroy reverts exactly this box, even if the collider has moved
		// since.
		_prevBounds = bnds;
	}

	void OnCollisionEnter(Collision collision) {
		ColliderInfo collInfo = new ColliderInfo(collision);

		// Only actors that implement ICanKnockBack are stopped; other collisions are ignored.
		var rusher = collInfo.Actor as ICanKnockBack;
		if (rusher != null) {
			rusher.StopRush();
		}
	}

	public void ResetTagOrWalkability(){
		if (!_registeringForSafeUpdate) {
			_registeringForSafeUpdate = true;
			AstarPath.RegisterSafeUpdate (SetTagOrWalkability, true);
		}
	}

	public void ClearPreviousGraphImpactDestroyScript() {
		AstarPath.RegisterSafeUpdate (ClearAndDestroy, true);
	}

	void ClearAndDestroy(){
		if (!this) {
			// This means that we have been destroyed.
			return;
		}
	
		// Restores the Base tag or walkability over the stored box before the component removes
		// itself.
		var guo = new GraphUpdateObject (_prevBounds);
		switch (_impactOnGraph) {
		case ImpactOnGraph.BreakThroughTag:
			guo.modifyTag = true;
			guo.setTag = (int)PathHelping.PathType.Base;
			break;
		case ImpactOnGraph.Obstacle:
			guo.modifyWalkability = true;
			guo.setWalkability = true;
			break;
		}
		
		guo.updatePhysics = false;
		AstarPath.active.UpdateGraphs (guo);

		DestroySelf();
	}

	public void DestroySelf() {
		// Removes only this component; the GameObject and its collider stay.
		Destroy (this);
	}
}
