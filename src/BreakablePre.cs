/*
 * Keeps an intact breakable on the A* graph until it breaks. At start it marks its grown collider
 * bounds, and those of an optional child sphere collider, with a break-through tag or as
 * unwalkable. Damage over the threshold, Die or a knockback calls Break. Break spawns the post
 * prefab and copies this object's settings onto each BreakablePost and HandleGraphAndRushKnockBack
 * in it. It then queues a safe update that restores the stored areas and destroys this object.
 */
using UnityEngine;
using System.Collections;
using Debug=UnityEngine.Debug;
using Pathfinding;

public class BreakablePre : MonoBehaviour, IBreakable, ICanFallDie, IDie, IKnockBackable, ITakeDamage {
	[SerializeField] GameObject _breakablePostPrefab;
	[SerializeField] ImpactOnGraph _postBreakImpactOnGraph = ImpactOnGraph.NoImpact;
	[SerializeField] bool _breakOnDamage;
	[SerializeField] float _damageToBreak;
	[SerializeField] GameObject _presetFallDirectionGO;
	[SerializeField] FallMode _fallMode;
	[SerializeField] ForcePosition _forcePosition;
	[SerializeField] float _defaultFallForce =10f;
	[SerializeField] float _defaultYFallForce = 4f;
	[SerializeField] bool _fallImmediatelyOnBreak;
	[SerializeField] bool _useKnockBackForcesFromImpact;
	[SerializeField] ImpactOnGraph _initialImpactOnGraph;
	[SerializeField] ImpactOnGraph _postBreakImpactOnGraphImmoveables;
	[SerializeField] float _onHitDamage;
	[SerializeField] bool _killNPCOnContact;
	[SerializeField] bool _causeKnockBack = true;
	[SerializeField] float _knockBackPower = 10f;
	[SerializeField] bool _fadeOutAfterBreak = true;
	ICanKnockBack _iCanKnockBack;
	Vector3 _presetFallDirection;
	[SerializeField] BreakablePostDamageReaction _breakablePostDamageReaction = BreakablePostDamageReaction.KnockBackThenFadeout;
	[SerializeField] float _boundsSizeIncrease = 2;
	bool _broken;
	Bounds _prevBounds;
	Bounds _prevBoundsChild;
	bool _hasChildCollider;
	SphereCollider _childSphereCollider;

	public Vector3 KnockBackDirection{
		get;
		set;
	}

	public Vector3 ImpactOrigin{
		get;
		set;
	}

	public bool BreakOnDamage{
		get{ return _breakOnDamage; }
	}

	public FallMode FallMode{
		get{ return _fallMode; }
	}

	public bool CauseKnockBack{
		get{ return _causeKnockBack; }
	}

	public bool UseKnockBackForcesFromImpact{
		get{ return _useKnockBackForcesFromImpact; }
	}
	
	/// <summary>
	/// The fall direction points from this object toward the marker object, which is then removed;
	/// without a marker, the forward axis is used.
	/// </summary>
	void Awake(){
		if(_presetFallDirectionGO != null){
			_presetFallDirection = (_presetFallDirectionGO.transform.position - transform.position).normalized;
			Destroy(_presetFallDirectionGO);
		}
		else{
			_presetFallDirection = transform.forward;
		}

		// GetComponentInChildren also looks at this object itself, so its own collider counts if
		// it is a sphere; a found sphere gets its own graph area.
		if(_childSphereCollider == null){
			_childSphereCollider = GetComponentInChildren<SphereCollider>();
		}
		if(_childSphereCollider != null){
			_hasChildCollider = true;
		}
	}

	void Start(){
		// Graph changes are queued as an A* safe update rather than applied directly in Start.
		AstarPath.RegisterSafeUpdate(new OnVoidDelegate(SetTagOrWalkability), true);
	}

	/// <summary>
	/// The box is the collider bounds grown on every axis, e.g. size (2,4,2) with an increase of 2
	/// gives (4,6,4). Only obstacle mode asks for a flood fill, since walkability changes
	/// connectivity while a tag does not. The box is stored so the reset covers the same area.
	/// </summary>
	void SetTagOrWalkability(){
		if(!this){
			return;
		}
		Vector3 newSize = collider.bounds.size;
		newSize.x += _boundsSizeIncrease;
		newSize.y += _boundsSizeIncrease;
		newSize.z += _boundsSizeIncrease;
		Bounds bounds = new Bounds(collider.bounds.center, newSize);
		GraphUpdateObject guo = new GraphUpdateObject(bounds);
		guo.requiresFloodFill = false;
		switch(_initialImpactOnGraph){
			
			case(ImpactOnGraph.BreakThroughTag):
				guo.modifyTag = true;
				guo.setTag = AstarTags.BREAK_THROUGH_DESTRUCTABLES;
			break;
			
			case(ImpactOnGraph.Obstacle):
				guo.requiresFloodFill = true;
				guo.modifyWalkability = true;
				guo.setWalkability = false;
			break;
		}
		guo.updatePhysics = false;
		AstarPath.active.UpdateGraphs(guo);
		
		_prevBounds = bounds;

		// The child sphere gets the same marking in its own grown box.
		if(_childSphereCollider != null){

			newSize = _childSphereCollider.bounds.size;
			newSize.x += _boundsSizeIncrease;
			newSize.y += _boundsSizeIncrease;
			newSize.z += _boundsSizeIncrease;
			bounds = new Bounds(_childSphereCollider.bounds.center, newSize);
			guo = new GraphUpdateObject(bounds);
			guo.requiresFloodFill = false;
			switch(_initialImpactOnGraph){
			case(ImpactOnGraph.BreakThroughTag):
				guo.modifyTag = true;
				guo.setTag = AstarTags.BREAK_THROUGH_DESTRUCTABLES;
				break;
			
			case(ImpactOnGraph.Obstacle):
				guo.requiresFloodFill = true;
				guo.modifyWalkability = true;
				guo.setWalkability = false;
				break;
			}

			guo.updatePhysics = false;
			AstarPath.active.UpdateGraphs(guo);

			_prevBoundsChild = bounds;
		}
	}

	/// <summary>
	/// The damage origin is stored first so the spawned post can fall away from it.
	/// </summary>
	public void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin){
		if(_breakOnDamage && damage >= _damageToBreak){
			ImpactOrigin = damageOrigin;
			Break ();
		}
	}
	
	public void Die(ICanGainLosePower iCanGainLosePower){
		Break ();
	}

	/// <summary>
	/// The knocker is kept and passed to the post so the post ignores collisions with it; velocity
	/// and y power are not used here.
	/// </summary>
	public void GetKnockedBack(Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack){
		ImpactOrigin = origin;

		_iCanKnockBack = iCanKnockBack;

		Break();
	}

	/// <summary>
	/// Guarded by _broken, so repeated hits spawn only one set of posts.
	/// </summary>
	public void Break(){

		if(_broken){
			return;
		}

		_broken = true;

		// The prefab takes this object's position, rotation and local scale, and every component
		// in it and its children is scanned.
		GameObject breakableposts = (GameObject)Instantiate(_breakablePostPrefab, transform.position, transform.rotation);
		breakableposts.transform.localScale = transform.localScale;
		BreakablePost breakablePost = null;
		HandleGraphAndRushKnockBack handleGraphAndRushKnockBack = null;
		Component[] components = breakableposts.GetComponentsInChildren<Component>();
		System.Collections.ArrayList ChildBreakablePosts = new System.Collections.ArrayList();
		foreach(Component component in components){
			// Settings are set right after Instantiate, before the post's Start computes its force
			// point from ForcePosition.
			if(component is BreakablePost){
				breakablePost = (BreakablePost)component;
				breakablePost.ImpactOrigin = ImpactOrigin;
				breakablePost.KnockBackDirection = KnockBackDirection;
				breakablePost.PresetFallDirection = _presetFallDirection;
				breakablePost.FallMode = _fallMode;
				breakablePost.ForcePosition = _forcePosition;
				breakablePost.BoundsSizeIncrease = _boundsSizeIncrease;
				breakablePost.ImpactOnGraph = _postBreakImpactOnGraph;
				breakablePost.DefaultFallForce = _defaultFallForce;
				breakablePost.DefaultYKnockBackForce = _defaultYFallForce;
				breakablePost.OnHitDamage = _onHitDamage;
				breakablePost.KillNPCOnContact = _killNPCOnContact;
				breakablePost.UseKnockBackForcesFromImpact = _useKnockBackForcesFromImpact;
				breakablePost.CauseKnockBack = _causeKnockBack;
				breakablePost.KnockBackPower = _knockBackPower;
				breakablePost.FadeOutAfterBreak = _fadeOutAfterBreak;
				breakablePost.BreakablePostDamageReaction = _breakablePostDamageReaction;
				breakablePost.PreBreakOnDamage = _breakOnDamage;
				breakablePost.PreBreakDamageToBreak = _damageToBreak;
				breakablePost.ICanKnockBack = _iCanKnockBack;
				
				ChildBreakablePosts.Add(breakablePost);
			}
			if(component is HandleGraphAndRushKnockBack){
				handleGraphAndRushKnockBack = (HandleGraphAndRushKnockBack)component;
				handleGraphAndRushKnockBack.BoundsSizeIncrease = _boundsSizeIncrease;
				handleGraphAndRushKnockBack.ImpactOnGraph = _postBreakImpactOnGraphImmoveables;
			}
		}

		// If several handlers exist, only the last one found is given to the posts.
		if(handleGraphAndRushKnockBack != null){
			foreach(BreakablePost bp in ChildBreakablePosts){
				bp.HandleGraphAndRushKnockBack = handleGraphAndRushKnockBack;
			}
		}

		// The graph reset and destroy run later in a safe update, after the posts are configured.
		AstarPath.RegisterSafeUpdate(new OnVoidDelegate(ResetTagsAndDestroy), true);
	}

	/// <summary>
	/// Uses the boxes stored by SetTagOrWalkability, not fresh bounds. Tags go back to basic
	/// ground, and walkability back to true with a flood fill.
	/// </summary>
	void ResetTagsAndDestroy(){

		GraphUpdateObject guo = new GraphUpdateObject(_prevBounds);
		guo.requiresFloodFill = false;
		switch(_initialImpactOnGraph){
			
			case(ImpactOnGraph.BreakThroughTag):
			guo.modifyTag = true;
			guo.setTag = AstarTags.BASIC_GROUND;
			break;
			
			case(ImpactOnGraph.Obstacle):
			guo.requiresFloodFill = true;
			guo.modifyWalkability = true;
			guo.setWalkability = true;
			break;
		}
		guo.updatePhysics = false;
		AstarPath.active.UpdateGraphs(guo);

		if(_hasChildCollider){
			guo = new GraphUpdateObject(_prevBoundsChild);
			guo.requiresFloodFill = false;
			switch(_initialImpactOnGraph){
			
			case(ImpactOnGraph.BreakThroughTag):
				guo.modifyTag = true;
				guo.setTag = AstarTags.BASIC_GROUND;
				break;
			
			case(ImpactOnGraph.Obstacle):
				guo.requiresFloodFill = true;
				guo.modifyWalkability = true;
				guo.setWalkability = true;
				break;
			}
			guo.updatePhysics = false;
			AstarPath.active.UpdateGraphs(guo);
		}

		Destroy(gameObject);
	}

	public void FallDie (){}

	public Vector3 GetFeetPosition (){
		return transform.position;
	}

}
