/*
 * Runs a spell beam that reaches out from its caster, damages what it touches and can end after a
 * set duration. Initialize copies the data pack and builds a parent object that carries the beam's
 * position and rotation. It then spawns the beam effect under that parent. Each frame, Update
 * steers beams that aren't hero-controlled, ramps a damage multiplier and casts rays; the nearest
 * valid hit sets the collider and art length and takes damage. FixedUpdate keeps the parent on the
 * caster, and destroying the parent removes the beam and effect together.
 */
using UnityEngine;
using System.Collections;

public class EnergyBeam : SpellGeneric
{
	#region SPELL
	/// <summary>
	/// DataPackEnergyBeam must be set before this runs, since every setting is read from it here;
	/// _dataPackGeneric is assigned before base.Initialize.
	/// </summary>
	public override void Initialize()
	{
		_dataPackGeneric = _dataPackEnergyBeam;
		
		_length = _dataPackEnergyBeam.Length;
		_width = _dataPackEnergyBeam.Width;
		_targetActor = _dataPackEnergyBeam.TargetActor;
		_duration = _dataPackEnergyBeam.Duration;
		_turnSpeed = _dataPackEnergyBeam.TurnSpeed;
		_initialLocation = _dataPackEnergyBeam.InitialLocation;
		_energyBeamNoTargetRotateMode = _dataPackEnergyBeam.EnergyBeamNoTargetRotateMode;
		_rotationArcArr = _dataPackEnergyBeam.RotationArcArr;
		_energyBeamArcEndPointApproximation = _dataPackEnergyBeam.EnergyBeamArcEndPointApproximation;
		_effectsController = _dataPackEnergyBeam.EffectsController;
		
		base.Initialize();
		
		// Setting up the particle effect.
		transform.parent = _iCanCastSpells.Transform;
		// The beam is moved under a new parent placed at the caster's eye, or at the beam's own
		// position if there is no caster, so later moves and turns act on the parent.
		_parentGO = new GameObject( "_energyBeamParentGO" );
		if( _iCanCastSpells != null )
		{
			_parentGO.transform.position = _iCanCastSpells.GetEyePosition();
		}
		else
		{
			_parentGO.transform.position = transform.position;
		}
		_parentGO.transform.rotation = transform.rotation;
		transform.parent = _parentGO.transform;
		PositionEnergyBeamCorrectly();
		_parentGO.transform.LookAt( _initialLocation );
		transform.Rotate( Vector3.zero );
		
		Vector3 size = Vector3.one;
		size.z = _length;
		size.x = _width;
		size.y = _width;
		
		// Creating the new effect.
		_effectGO = _effectsController.CreateEffectEnergyBeam( _parentGO.transform.position, _initialLocation );
		_effectGO.transform.parent = _parentGO.transform;
		_effectGO.transform.Rotate( new Vector3( 0.0f, 270.0f, 0.0f ) );
		
		_e_EnergyBeam_Components = _effectGO.GetComponent< E_EnergyBeam_Components >();
		_beamOffset = _e_EnergyBeam_Components.BeamOffset;
		_beamEnd = _e_EnergyBeam_Components.BeamEnd;
		_e_Control_ParticleEmitControl = _beamEnd.GetComponent< E_Control_ParticleEmitControl >();
		// End particles start off and are switched on only while ResizeAndDamage has a hit.
		_e_Control_ParticleEmitControl.SetParticlesEmit( false );
		
		// Only want the collider to span the length of the beam - not including the actors collider.
		ResizeColliderAndArt( size );
		
		if( _dataPackEnergyBeam.HeroControlEnergyBeam )
		{
			transform.localPosition = Vector3.zero;
		}
		
		StartCoroutine( DestroyAfterDuration() );
	}
	
	/// <summary>
	/// Sets the box collider and the art from a size whose z is the beam length. For an NPC caster
	/// the collider is shortened and pushed forward by the caster's collider depth plus 0.1. For
	/// example, length 10 and extents.z 0.5 give depth 9.4 and center 5.3, which covers 0.6 to 10.
	/// </summary>
	private void ResizeColliderAndArt( Vector3 size )
	{
		// Want the collider to be the right size to cover the length of the ray.
		if( _boxCollider != null )
		{
			// Take off the length of the collider of the actors collider.
			float actorSize;
			if( _dataPackEnergyBeam.HeroControlEnergyBeam )
			{
				actorSize = 0.0f;
			}
			else
			{
				actorSize = ( _dataPackEnergyBeam.ICanCastSpells.Transform ).collider.bounds.extents.z + 0.1f;
			}
			Vector3 colliderSize = size;
			colliderSize.z -= actorSize;
			_boxCollider.size = colliderSize;
			
			Vector3 colliderCenter = new Vector3( 0.0f, 0.0f, ( colliderSize.z / 2.0f ) + actorSize );
			_boxCollider.center = colliderCenter;
		}
		
		// Setting the beam art.
		if( _beamOffset != null )
		{
			// The art's x scale takes the full length, not the shortened collider length.
			_beamOffset.transform.localScale = new Vector3( size.z, 1.0f, 1.0f );
		}
	}
	
	/// <summary>
	/// With a duration of zero or less there is no timer, so the beam stays until DestroySelf is
	/// called another way. The null check stops work on a beam destroyed during the wait.
	/// </summary>
	private IEnumerator DestroyAfterDuration()
	{
		if( _duration > 0 )
		{
			yield return new WaitForSeconds( _duration );
			if( this == null )
			{
				yield break;
			}
			DestroySelf();
		}
	}
	#endregion
	
	#region MONO_BEHAVIOUR
	void Update()
	{
		// Guide the energy beam if we aren't hero controlled.
		if( !_dataPackEnergyBeam.HeroControlEnergyBeam )
		{
			RotateTowardsTarget();
		}
		
		// With the defaults of 2 per second and a cap of 4, steady contact takes the multiplier
		// from 1 to 4 in 1.5 seconds; a new victim or a miss sets it back to 1.
		_currentDamageIncreaseForTimeMult += Time.deltaTime * _damageIncreaseForTimePerSecondMult;
		if( _currentDamageIncreaseForTimeMult > _damageIncreaseForTimeMultMax )
		{
			_currentDamageIncreaseForTimeMult = _damageIncreaseForTimeMultMax;
		}
		
		DoRayCastForLength();
	}
	
	/// <summary>
	/// Runs in Initialize and every FixedUpdate to follow the source. That is the hero's cast
	/// position, a timed trap's eye, or another caster's casting hand; a missing caster destroys
	/// the beam.
	/// </summary>
	private void PositionEnergyBeamCorrectly()
	{
		if( _dataPackEnergyBeam.HeroControlEnergyBeam == true )
		{
			_parentGO.transform.position = _iCanCastSpells.GetCastPosition();
			return;
		}
		
		// This is for an NPC.
		if( _iCanCastSpells != null )
		{
			if( _iCanCastSpells as TrapTimedAttack != null )
			{
				_parentGO.transform.position = _iCanCastSpells.GetEyePosition();
			}
			else
			{
				_parentGO.transform.position = _iCanCastSpells.GetCastingHandTrans().position;	
			}
		}
		else
		{
			DestroySelf();
		}
	}
	
	void FixedUpdate()
	{
		PositionEnergyBeamCorrectly();
	}
	
	private void RotateTowardsTarget()
	{
		if( Time.deltaTime <= 0 )
		{
			return;
		}
		
		Quaternion lookRotation;
		
		// Only NPC casters that have a target track it, turning at most _turnSpeed degrees per
		// second toward the target's eye.
		if( _targetActor != null && _iCanCastSpells as NPCGeneric != null )
		{
			lookRotation = Quaternion.LookRotation( _targetActor.GetEyePosition() - _parentGO.transform.position, Vector3.up );
			if( lookRotation != _parentGO.transform.rotation )
			{
				_parentGO.transform.rotation = Quaternion.RotateTowards( _parentGO.transform.rotation, lookRotation, _turnSpeed * Time.deltaTime );
			}
			return;
		}
		
		switch( _energyBeamNoTargetRotateMode )
		{
		// The beam's own right side moves with the beam, so aiming at it gives a steady spin at
		// _turnSpeed degrees per second.
		case EnergyBeamNoTargetRotateMode.ClockWise:
			lookRotation = Quaternion.LookRotation( transform.right, Vector3.up );
			_parentGO.transform.rotation = Quaternion.RotateTowards( _parentGO.transform.rotation, lookRotation, _turnSpeed * Time.deltaTime );
			break;
		case EnergyBeamNoTargetRotateMode.AntiClockWise:
			lookRotation = Quaternion.LookRotation( transform.right * -1.0f, Vector3.up );
			_parentGO.transform.rotation = Quaternion.RotateTowards( _parentGO.transform.rotation, lookRotation, _turnSpeed * Time.deltaTime );
			break;
		// Sweeps back and forth through the arc points and steps on when within the approximation
		// angle. With three points the targets run 0, 1, 2, 2, 1, 0, 0, 1, because stepping past
		// an end clamps back to that end and reverses the direction.
		case EnergyBeamNoTargetRotateMode.BetweenPoints:
			lookRotation = Quaternion.LookRotation( _rotationArcArr[ _rotationArcIndex ] - _parentGO.transform.position, Vector3.up );
			_parentGO.transform.rotation = Quaternion.RotateTowards( _parentGO.transform.rotation, lookRotation, _turnSpeed * Time.deltaTime );
			if( Quaternion.Angle( lookRotation, _parentGO.transform.rotation ) < _energyBeamArcEndPointApproximation )
			{
				if( _rotationIndexIncrement )
				{
					_rotationArcIndex++;
				}
				else
				{
					_rotationArcIndex--;
				}
				if( _rotationArcIndex >= _rotationArcArr.Length )
				{
					_rotationArcIndex = _rotationArcArr.Length - 1;
					_rotationIndexIncrement = false;
				}
				if( _rotationArcIndex <= -1 )
				{
					_rotationArcIndex = 0;
					_rotationIndexIncrement = true;
				}
			}
			break;
		}
	}
	#endregion
	
	#region PUBLIC_METHODS
	/// <summary>
	/// Only hero-controlled beams take outside aiming; other beams are steered by
	/// RotateTowardsTarget.
	/// </summary>
	public void LookAt( Vector3 destination )
	{
		if( _dataPackEnergyBeam.HeroControlEnergyBeam )
		{
			_parentGO.transform.LookAt( destination );
		}
	}
	
	/// <summary>
	/// Destroying the parent also removes the beam and the effect, which are its children.
	/// </summary>
	public void DestroySelf()
	{
		Destroy( _parentGO );
	}
	#endregion
	
	#region PRIVATE_METHODS
	private void DoRayCastForLength()
	{
		int layerMask = 186368;
		
		// Do a check to see if we are colliding with anything at origin first. 
		_colliderArr = Physics.OverlapSphere( _iCanCastSpells.GetEyePosition(), 0.1f, layerMask );
		for( int i = 0; i < _colliderArr.Length; i++ )
		{
			Collider col = _colliderArr[ i ];
			
			ColliderInfo colliderInfo = new ColliderInfo( col );
			
			if( colliderInfo.Actor != _iCanCastSpells )
			{
				// A team counts as friendly when it holds every bit of the caster's team.
				if( _iCanCastSpells as HeroControl != null && colliderInfo.IHaveATeam != null && 
					( colliderInfo.IHaveATeam.Team & _iCanCastSpells.Team ) == _iCanCastSpells.Team )
				{
					continue;
				}
				
				if( colliderInfo.ICanTeleportEvade !=  null && colliderInfo.ICanTeleportEvade.CheckExecuteTeleportEvade( _iCanCastSpells ) == true )
				{
					continue;
				}
				
				ResizeAndDamage( col, col.transform.position );
				return;
			}
		}
		Ray r = new Ray( _iCanCastSpells.GetEyePosition(), transform.forward );
		
		// Hero beams collect every hit and keep the nearest valid one by squared distance, so they
		// pass through teammates and evaders; RaycastAll returns hits in no set order.
		if( _iCanCastSpells as HeroControl != null )
		{
			float closestHit = -1.0f;
			RaycastHit closestHitResult = new RaycastHit();
			float distance;
			bool didHit = false;
			
			hits = Physics.RaycastAll( r, _length, layerMask );
			
			foreach( RaycastHit hit in hits )
			{
				if( hit.collider == null )
				{
					continue;
				}
				
				ColliderInfo colliderInfo = new ColliderInfo( hit.collider );
				
				if( colliderInfo.IHaveATeam != null && 
					( ( colliderInfo.IHaveATeam.Team & _iCanCastSpells.Team ) == _iCanCastSpells.Team ) )
				{					
					continue;
				}
				if( colliderInfo.ICanTeleportEvade != null && colliderInfo.ICanTeleportEvade.CheckExecuteTeleportEvade( _iCanCastSpells ) == true )
				{
					continue;
				}
				
				distance = ( _iCanCastSpells.GetEyePosition() - hit.point ).sqrMagnitude;
				if( closestHit < 0.0f || distance < closestHit )
				{	
					closestHit = distance;
					closestHitResult = hit;
					didHit = true;
				}
			}
			
			if( didHit )
			{
				ResizeAndDamage( closestHitResult );
			}
			else
			{
				ResizeColliderAndArt( new Vector3( _width, _width, _length ) );
				_e_Control_ParticleEmitControl.SetParticlesEmit( false );
				_currentDamageIncreaseForTimeMult = 1f;
				_currentVictim = null;
			}
		}
		else
		{
			RaycastHit hit;
			// NPC beams use only the first hit; if that target teleport-evades, the whole check
			// runs again.
			if( Physics.Raycast( r, out hit, _length, layerMask ) )
			{
				ColliderInfo colliderInfo = new ColliderInfo( hit.collider );
				
				if( colliderInfo.ICanTeleportEvade != null && colliderInfo.ICanTeleportEvade.CheckExecuteTeleportEvade( _iCanCastSpells ) == true )
				{
					DoRayCastForLength();
					return;
				}
				
				ResizeAndDamage( hit );
			}
			else
			{
				ResizeColliderAndArt( new Vector3( _width, _width, _length ) );
				_e_Control_ParticleEmitControl.SetParticlesEmit( false );
				_currentDamageIncreaseForTimeMult = 1f;
				_currentVictim = null;
			}
		}
	}
	
	private void ResizeAndDamage( RaycastHit hit )
	{	
		ResizeAndDamage( hit.collider, hit.point );
	}
	
	/// <summary>
	/// Damages the hit target unless it is the caster, then sizes the beam to reach the hit point.
	/// Damage is _totalDamage per second times the ramp, so 10 at the cap of 4 gives 40 per second.
	/// </summary>
	private void ResizeAndDamage( Collider col, Vector3 hitPoint )
	{
		ColliderInfo colliderInfo = new ColliderInfo( col );
		if( colliderInfo.ITakeDamage != null && colliderInfo.ITakeDamage != ( _iCanCastSpells as ITakeDamage ) )
		{
			if( colliderInfo.ITakeDamage != _currentVictim )
			{
				_currentDamageIncreaseForTimeMult = 1f;
				_currentVictim = colliderInfo.ITakeDamage;
			}
			
			// Hero beams hurt only targets with no team or whose team bits all fall within the
			// caster's EnemyTeams; other beams hurt any target.
			if( _dataPackEnergyBeam.HeroControlEnergyBeam == false || colliderInfo.IHaveATeam == null ||
				( _iCanCastSpells.EnemyTeams & colliderInfo.IHaveATeam.Team ) == colliderInfo.IHaveATeam.Team )
			{
				colliderInfo.ITakeDamage.TakeDamage( _iCanGainLosePower, _totalDamage * Time.deltaTime * _currentDamageIncreaseForTimeMult, _damageType, _iCanGetAScore, _parentGO.transform.position );
			}
		}
		
		// The length is the distance to the hit capped at _length, plus 0.3 for actors. The hero
		// gets 0.8 in all, since it receives both additions.
		float distance = Vector3.Distance( _parentGO.transform.position, hitPoint );
		if( distance >= _length )
		{
			distance = _length;
		}
		
		if( colliderInfo.Actor != null )
		{
			distance += 0.3f;
		}
		
		if( colliderInfo.Actor as HeroControl != null )
		{
			distance += 0.5f;
		}
		
		Vector3 newSize = new Vector3( _width, _width, distance );
		
		ResizeColliderAndArt( newSize );
		_e_Control_ParticleEmitControl.SetParticlesEmit( true );
	}
	
	private void OnTriggerEnter( Collider col )
	{
		ColliderInfo colliderInfo = new ColliderInfo( col );
		if( colliderInfo.Chest != null )
		{
			colliderInfo.Chest.Burst();
		}
	}
	#endregion
	
	#region PRIVATE_VARIABLES
	[SerializeField]
	private BoxCollider _boxCollider = null;
	
	private DataPackEnergyBeam _dataPackEnergyBeam = null;
	
	private UnityEngine.Vector3 _initialLocation;
	private float _length = 0.0f;
	private float _width = 0.0f;
	private float _damage = 0.0f;
	private float _duration = 0.0f;
	private float _turnSpeed = 0.0f;
	private GameObject _parentGO = null;
	private float _durationTracker = 0.0f;
	private Actor _targetActor = null;
	[SerializeField]
	private float _damageIncreaseForTimePerSecondMult = 2.0f;
	[SerializeField]
	private float _damageIncreaseForTimeMultMax = 4.0f;
	private float _currentDamageIncreaseForTimeMult = 1.0f;
	
	private EnergyBeamNoTargetRotateMode _energyBeamNoTargetRotateMode;
	private Vector3[] _rotationArcArr;
	private int _rotationArcIndex = 0;
	private bool _rotationIndexIncrement = true;
	private float _energyBeamArcEndPointApproximation = 0.0f;
	
	private EffectsController _effectsController = null;
	private GameObject _effectGO = null;
	private E_EnergyBeam_Components _e_EnergyBeam_Components = null;
	private GameObject _beamOffset = null;
	private GameObject _beamEnd = null;
	private E_Control_ParticleEmitControl _e_Control_ParticleEmitControl = null;
	
	/// <summary>
	/// A different target from this one restarts the ramp at 1.
	/// </summary>
	private ITakeDamage _currentVictim;
	#endregion
	
	#region DATAPACKS
	public DataPackEnergyBeam DataPackEnergyBeam
	{
		set
		{
			_dataPackEnergyBeam = value;
		}
	}
	
	public float Length
	{
		get
		{
			return _length;
		}
	}
	#endregion
	
	#region AI_STUFF
	/// <summary>
	/// Gives the point at full beam length along the beam's facing, whatever the beam hits.
	/// </summary>
	public Vector3 GetPositionToLookAtForNPC()
	{
		return _parentGO.transform.position + ( transform.forward * _length );
	}
	#endregion
	
	private Collider[] _colliderArr;
	private RaycastHit[] hits;
}
