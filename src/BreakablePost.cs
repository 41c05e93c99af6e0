/*
 * Drives one loose post after a breakable has broken. A hit or knockback starts a physics fall
 * along a chosen direction, and while falling the post damages or knocks back what it touches.
 * Once its rigidbody sleeps, later hits shove it or make it fade out. BreakablePre fills its
 * settings through the setters before Start, where the force point is computed, and removal may
 * wait for an A* safe update that restores the graph area first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug=UnityEngine.Debug;
using Pathfinding;

public class BreakablePost: MonoBehaviour, ICanFallDie, IDie, IKnockBackable, ITakeDamage{
	float _fallForce;
	float _fallYForce;
	float _onHitDamage;
	bool _killNPCOnContact;
	Vector3 _fallDir;
	FallMode _fallMode = FallMode.ProjectileDependant;
	ForcePosition _forcePosition;
	/// <summary>
	/// Set once the rigidbody first sleeps; from then on hits get the settled reactions instead of
	/// a fall, and contacts no longer deal damage.
	/// </summary>
	bool _finishedFalling;
	/// <summary>
	/// The knocker that caused the break; HandleCollision ignores contacts with it.
	/// </summary>
	ICanKnockBack _iCanKnockBack;
	bool _useKnockBackForcesFromImpact;
	ImpactOnGraph _impactOnGraph = ImpactOnGraph.NoImpact;
	Vector3 _presetFallDirection;
	Vector3 _impactOrigin = Vector3.back;
	Vector3 _forcePos;
	bool _falling;
	float _knockBackVelocity;
	float _knockBackYPower;
	float _boundsSizeIncrease;
	HandleGraphAndRushKnockBack _handleGraphAndRushKnockBack;
	bool _handleGraphAndRushKnockBackSet;
	bool _causeKnockBack;
	bool _fadeOutAfterBreak;
	[SerializeField] bool _useSecondaryColliderMassive = true;

	[SerializeField] protected SecondaryColliderMassive _secondaryColliderMassive;

	int _breakThroughDestructableTag = AstarTags.BREAK_THROUGH_DESTRUCTABLES;
	bool _waitBeforeDestroySelf;
	float _knockBackPower;
	BreakablePostDamageReaction _damageReaction;
	/// <summary>
	/// These lists make sure each target is damaged or knocked back at most once per post, even
	/// across several contact frames.
	/// </summary>
	List<ITakeDamage> _alreadyDamagedList = new List<ITakeDamage>();
	List<IKnockBackable> _alreadyKnockedBackList = new List<IKnockBackable>();
	bool _preBreakOnDamage;
	float _preBreakDamageToBreak;
	int _defaultTag;
	Bounds _prevBounds;

	public Vector3 KnockBackDirection{
		get;
		set;
	}

	public ICanKnockBack ICanKnockBack{
		set{ _iCanKnockBack = value; }
	}


	public float PreBreakDamageToBreak{
		set{ _preBreakDamageToBreak = value; }
	}
	

	public bool PreBreakOnDamage{
		set{ _preBreakOnDamage = value; }
	}

	public BreakablePostDamageReaction BreakablePostDamageReaction{
		set{ _damageReaction = value; }
	}
	

	public bool FadeOutAfterBreak{
		set{ _fadeOutAfterBreak = value; }
	}
	

	public bool CauseKnockBack{
		set{ _causeKnockBack = value; }
	}


	public float KnockBackPower{
		set{ _knockBackPower = value; }
	}

	public bool UseKnockBackForcesFromImpact{
		set{ _useKnockBackForcesFromImpact = value; }
	}

	public bool KillNPCOnContact{
		set{ _killNPCOnContact = value; }
	}

	public float OnHitDamage{
		set{ _onHitDamage = value; }
	}

	public float DefaultFallForce{
		set{ _fallForce = value; }
	}
	
	public float DefaultYKnockBackForce{
		set{ _fallYForce = value; }
	}

	public ImpactOnGraph ImpactOnGraph{
		set{ _impactOnGraph = value; }
	}
	
	public Vector3 ImpactOrigin{
		set{ _impactOrigin = value; }
	}

	public Vector3 PresetFallDirection{
		set{ _presetFallDirection = value; }
	}

	public FallMode FallMode{
		set{ _fallMode = value; }
	}

	public ForcePosition ForcePosition{
		set{ _forcePosition = value; }
	}
	
	
	public float BoundsSizeIncrease{
		set{ _boundsSizeIncrease = value; }
	}
	
	public HandleGraphAndRushKnockBack HandleGraphAndRushKnockBack{
		set{ _handleGraphAndRushKnockBack = value;
			_handleGraphAndRushKnockBackSet = true;
		}
	}
	

	/// <summary>
	/// With the secondary collider turned off its object is removed; otherwise it gets a back
	/// reference. When none is assigned, the flag is cleared so OnCollisionEnter handles contacts
	/// directly.
	/// </summary>
	void Awake(){
		if(!_useSecondaryColliderMassive && _secondaryColliderMassive != null){
		Destroy (_secondaryColliderMassive.gameObject);
		}
		else if(_secondaryColliderMassive != null){
			_secondaryColliderMassive.BreakablePost = this;
		}
		else{
			_useSecondaryColliderMassive = false;
		}
	}

	void Start(){
		_forcePos = GetForcePosition();
	}

	/// <summary>
	/// The first FixedUpdate that finds the body asleep, even one before any fall, marks the post
	/// as settled and moves later pushes to the top of the collider. A pending fade-out is cleared
	/// before DestroySelf, so it runs only once.
	/// </summary>
	void FixedUpdate(){
		if(rigidbody.IsSleeping()){
			_falling = false;
			_finishedFalling = true;
			_fallMode = FallMode.ProjectileDependant;
			if(_forcePosition != ForcePosition.TopOfCollider){
				_forcePosition = ForcePosition.TopOfCollider;
				_forcePos = GetForcePosition();

			}

			if(_useSecondaryColliderMassive){
				if(_secondaryColliderMassive != null){
					Destroy(_secondaryColliderMassive);
				}
				_useSecondaryColliderMassive = false;
			}

			if(_fadeOutAfterBreak){
				_fadeOutAfterBreak = false;
				DestroySelf();
			}
		}
	}

	/// <summary>
	/// With no KnockBackDirection, the direction runs from the impact point, flattened to the
	/// post's height, to the post. Impact (0,5,-3) and post (0,1,0) give (0,0,1). With impact
	/// forces and a y power of 4, the origin drops to y=-3 and the direction becomes (0,0.8,0.6),
	/// tilting the fall upward.
	/// </summary>
	void InitiateFall(){
		_falling = true;
		switch(_fallMode){
			case(FallMode.Preset):
				_fallDir = _presetFallDirection;
				break;
			case(FallMode.ProjectileDependant):
				if(KnockBackDirection == Vector3.zero){
					Vector3 impactOrigin = _impactOrigin;
					impactOrigin.y = transform.position.y;
					if(_useKnockBackForcesFromImpact){
						impactOrigin.y -= _knockBackYPower;
					}
					_fallDir = (transform.position - impactOrigin).normalized;
				}
				else{
					_fallDir = KnockBackDirection;
				}
			break;
		}
		if(_useKnockBackForcesFromImpact){
			if(_knockBackVelocity > 0){
				rigidbody.velocity = _fallDir * _knockBackVelocity;
			}
			else{
				rigidbody.AddForceAtPosition(_fallDir * _fallForce, _forcePos);
			}
		}
		else{
			rigidbody.AddForceAtPosition(_fallDir * _fallForce, _forcePos);
		}
	}

	/// <summary>
	/// Center, and any unlisted mode, use the bounds centre; TopOfCollider keeps the transform's x
	/// and z and takes the top of the bounds as y.
	/// </summary>
	Vector3 GetForcePosition(){
		Vector3 forcePosition;
		switch(_forcePosition){
			case(ForcePosition.Center):
			default:
				forcePosition = collider.bounds.center;
			break;
			
			case(ForcePosition.TopOfCollider):
				forcePosition = transform.position;
				forcePosition.y = collider.bounds.max.y;
			break;
		}
		return forcePosition;
	}

	/// <summary>
	/// An upright post falls from damage only when pre-break is on and the hit reaches the
	/// threshold; a falling post ignores damage, and a settled one reacts per _damageReaction.
	/// </summary>
	public void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin){
		if(!_falling && !_finishedFalling && _preBreakOnDamage && damage >= _preBreakDamageToBreak){
			InitiateFall();
		}
		else if(!_falling && _finishedFalling){
			switch(_damageReaction){
				case(BreakablePostDamageReaction.Nothing):
				break;

				case(BreakablePostDamageReaction.KnockBack):
					GetKnockedBack(damageOrigin, _fallForce, _fallYForce, this as ICanKnockBack);
				break;
				
				case(BreakablePostDamageReaction.KnockBackThenFadeout):
					GetKnockedBack(damageOrigin, _fallForce, _fallYForce, this as ICanKnockBack);
					StartCoroutine(DelayedSwitchOnFadeOutAfterSleep());
				break;
			}

		}
		
	}

	/// <summary>
	/// Sets the fade flag one frame later, so the FixedUpdate sleep check destroys the post once it
	/// rests after the knockback. The null check covers a post destroyed in that frame.
	/// </summary>
	IEnumerator DelayedSwitchOnFadeOutAfterSleep(){
		yield return null;
		if(this == null){
			yield break;
		}
		if(this){
			_fadeOutAfterBreak = true;
		}
	}


	public void Die(ICanGainLosePower iCanGainLosePower){

	}

	/// <summary>
	/// Only an upright post starts its fall here, keeping the given velocity and y power when
	/// impact forces are used. A settled post is pushed again instead, and a falling one ignores
	/// the call.
	/// </summary>
	public void GetKnockedBack(Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack){
		if(!_falling){
			if(!_finishedFalling){
				if(_useKnockBackForcesFromImpact){
					_knockBackVelocity = knockBackVelocity;
					_knockBackYPower = yPower;
				}
					
				InitiateFall();
			}
			else{
				GetKnockedBackPostFall(origin, knockBackVelocity, yPower, iCanKnockBack);
			}

		}
	}

	/// <summary>
	/// Pushes a settled post at twice the given velocity. Origin (0,0,-2) and a post at the world
	/// origin with y power 1 give the direction (0,1,2) normalised, about (0,0.45,0.89). A graph
	/// obstacle is not moved; the knocker's rush is stopped instead.
	/// </summary>
	void GetKnockedBackPostFall(Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack){
		switch(_impactOnGraph){
			
			case(ImpactOnGraph.BreakThroughTag):
			case(ImpactOnGraph.NoImpact):
				origin.y -= yPower;
				Vector3 dir = (transform.position - origin).normalized;
				rigidbody.AddForceAtPosition(dir * knockBackVelocity * 2, GetForcePosition());
			break;
			
			case(ImpactOnGraph.Obstacle):
				if(iCanKnockBack != null){
				iCanKnockBack.StopRush();
				}
			break;
		}
	}


	
	public Vector3 GetFeetPosition(){
		return transform.position;
	}

	void OnCollisionEnter(Collision collision){
		if(_useSecondaryColliderMassive){
			return;
		}
		HandleCollision(collision);
	}

	public void HandleCollision(Collision collision){

		ColliderInfo colliderInfo = new ColliderInfo(collision);
		HandleCollision(colliderInfo);
	}

	public void HandleCollision(Collider col){
		ColliderInfo colliderInfo = new ColliderInfo(col);
		HandleCollision(colliderInfo);
	}

	void HandleCollision(ColliderInfo colliderInfo){

		if(_finishedFalling){
			return;
		}
		
		if(_iCanKnockBack != null && colliderInfo.ICanKnockBack == _iCanKnockBack){ 
			return;
		}

		if(colliderInfo.RollingBoulder == null && colliderInfo.GameObject.layer == 15){ ///rolling boulder layer
			return;
		}
		
		// The origin is the post's position at the target's feet height with no y power, so the
		// target is pushed horizontally away.
		if(_causeKnockBack){
			if(colliderInfo.IKnockBackable != null && !_alreadyKnockedBackList.Contains(colliderInfo.IKnockBackable)){
				Vector3 origin = transform.position;
				origin.y = colliderInfo.IKnockBackable.GetFeetPosition().y;
				colliderInfo.IKnockBackable.GetKnockedBack(origin, _knockBackPower, 0, this as ICanKnockBack);
				_alreadyKnockedBackList.Add(colliderInfo.IKnockBackable);
			}
		}
		// A non-boss NPC is killed outright when contact kills are on; otherwise positive on-hit
		// damage is dealt. The target is recorded even when nothing was applied, so it is not
		// checked again.
		if(colliderInfo.ITakeDamage != null && !_alreadyDamagedList.Contains(colliderInfo.ITakeDamage)){
			if(_killNPCOnContact && colliderInfo.Actor is NPCGeneric && !((NPCGeneric)colliderInfo.Actor).IsBoss){
				colliderInfo.ITakeDamage.Die(this as ICanGainLosePower);
			}
			else if(_onHitDamage > 0){
				colliderInfo.ITakeDamage.TakeDamage(null, _onHitDamage, DamageType.normal, null, transform.position);
			}
			_alreadyDamagedList.Add(colliderInfo.ITakeDamage);
		}
	}

	public void FallDie(){
		DestroySelf();
	}

	/// <summary>
	/// When the post affects the graph, destruction waits for an A* safe update so ApplyTags can
	/// restore the area first.
	/// </summary>
	void DestroySelf(){
		if(_impactOnGraph != ImpactOnGraph.NoImpact){
			_waitBeforeDestroySelf = true;
			AstarPath.RegisterSafeUpdate(new OnVoidDelegate(ApplyTags), true);
		}
		else{
			FinishDestroySelf();
		}
	}

	void FinishDestroySelf(){
		Destroy(gameObject);
	}

	public void UpdateGraphForObstacle(){
		if(!this){
			return;
		}
		
		Bounds bounds = collider.bounds;
		bounds.Encapsulate(_prevBounds);
		AstarPath.active.UpdateGraphs(bounds);
	}

	
	/// <summary>
	/// Grows the bounds on each axis, e.g. size (1,3,1) with 2 becomes (3,5,3). While a destroy is
	/// pending, the box gets _defaultTag or becomes walkable. Otherwise it gets the break-through
	/// tag or becomes unwalkable.
	/// </summary>
	public void ApplyTags(){
		
		if(!this){
			return;
		}
		
		Vector3 newSize = collider.bounds.size;
		newSize.x += _boundsSizeIncrease;
		newSize.y += _boundsSizeIncrease;
		newSize.z += _boundsSizeIncrease;
		Bounds bounds = new Bounds(collider.bounds.center, newSize);
		GraphUpdateObject guo = new GraphUpdateObject(bounds);
		guo.updatePhysics = false;
		guo.requiresFloodFill = false;
		switch(_impactOnGraph){
			
			case(ImpactOnGraph.BreakThroughTag):
			guo.modifyTag = true;
			if(_waitBeforeDestroySelf){
				guo.setTag = _defaultTag;
			}
			else{
				guo.setTag = _breakThroughDestructableTag;
			}
			break;
			
			case(ImpactOnGraph.Obstacle):
			guo.modifyWalkability = true;
			if(_waitBeforeDestroySelf){
				guo.setWalkability = true;
			}
			else{
				guo.setWalkability = false;
			}
			break;
		}
		AstarPath.active.UpdateGraphs(guo);

		_prevBounds = bounds;

		if(_handleGraphAndRushKnockBackSet){
			_handleGraphAndRushKnockBack.ResetTagOrWalkability();
		}

		if(_waitBeforeDestroySelf){
			FinishDestroySelf();
		}

	}


}
