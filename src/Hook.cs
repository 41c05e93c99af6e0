/*
 * Flies a hook out from its caster, catches the first valid enemy it touches and carries it back.
 * Initialize needs DataPackHook set first. It copies the travel settings, builds a hand effect and
 * a copy of the caster's weapon, and hides the real weapon. FixedUpdate moves the hook outward
 * until it reaches its range or a hit turns it around, then steers it to the caster. On arrival it
 * releases the target, runs the finish attack and destroys every hook object.
 */
using UnityEngine;

public class Hook : SpellGeneric {
	
	[SerializeField] private GameObject _hookArtGO;
	private DataPackHook _dataPackHook;
	public DataPackHook DataPackHook { set{ _dataPackHook = value; } }
	private bool _returningToCaster;
	private Vector3 _direction;
	private float _hookSpeed;
	private Vector3 _castOrigin;
	private float _hookRange;
	[SerializeField] private float _casterReturnCheckRange = 1.0f;
	private IHookable _iHookable;
	private ICanHook _iCanHook;
	private GameObject _hookHandEffect, _hookProjectileEffect, _weapon;
	private TrailRenderer _trailRenderer;
	
	public override void Initialize(){
		
		_dataPackGeneric = _dataPackHook; 
		
		_direction = _dataPackHook.Direction;
		_hookSpeed = _dataPackHook.HookSpeed;
		_castOrigin = _dataPackHook.ICanCastSpells.GetEyePosition();
		_hookRange = _dataPackHook.HookRange;
		_iCanHook = _dataPackHook.ICanHook;
		
		//do generic stuff
		base.Initialize();
		
		//sound effect
		_soundsController.CreateSoundHookOut( transform.position );
		
		// The hand effect spawns at the weapon and is unparented for now. Its projectile turns to
		// face away from the direction of travel.
		_hookHandEffect = Instantiate ( _dataPackHook.HookEffect, 
			_iCanHook.WeaponGO.transform.position, _iCanHook.WeaponGO.transform.rotation ) as GameObject;
		_hookHandEffect.transform.parent = null;
		HookEffectPointers pointers = _hookHandEffect.GetComponent< HookEffectPointers >();
		Transform projectileTrans = pointers.Projectile.transform;
		projectileTrans.LookAt( projectileTrans.position - _direction );
	
		//instantiate a weapon and make it the same scale as the parent weapon
		_weapon = Instantiate ( _iCanHook.WeaponGO, _iCanHook.WeaponGO.transform.position, _iCanHook.WeaponGO.transform.rotation ) as GameObject;
				// The weapon copy takes the caster's scale, and the projectile and chain are then
				// scaled by it, so a caster at scale 2 doubles them.
				_weapon.transform.localScale = Vector3.Scale( _weapon.transform.localScale, _iCanHook.Transform.localScale );
		_weapon.transform.parent = transform;
		projectileTrans.localScale = Vector3.Scale( projectileTrans.localScale, _weapon.transform.localScale );
		pointers.Chain.localScale = Vector3.Scale( pointers.Chain.localScale, _weapon.transform.localScale );
		// The projectile moves under the hook so it travels with it. The hand part is fixed to the
		// weapon's parent at local zero.
		projectileTrans.parent = transform;
		_hookHandEffect.transform.parent = _iCanHook.WeaponGO.transform.parent;
		
		_hookHandEffect.transform.localPosition = Vector3.zero;

		projectileTrans.localPosition = Vector3.zero;
		_weapon.transform.LookAt( _weapon.transform.position + _direction );

		// NPC trails widen with the projectile: an x scale of 2 multiplies both widths by 3.
		if( _iCanHook as NPCGeneric != null ) {
			
			_weapon.transform.localPosition = Vector3.zero;
			foreach( Transform trans in _weapon.transform ){ trans.localPosition = Vector3.zero; }
			TrailRenderer trailRenderer = pointers.TrailRenderer;
			trailRenderer.startWidth *= projectileTrans.localScale.x * 1.5f;
			trailRenderer.endWidth *= projectileTrans.localScale.x * 1.5f;
		}
		
		if( _iCanHook as HeroControl != null ) {
			
			foreach( Transform trans in _weapon.transform ){ trans.localEulerAngles = new Vector3( 90.0f, 0.0f, 0.0f );  }
			projectileTrans.localScale = Vector3.Scale( _weapon.transform.localScale, new Vector3( 1.2f, 1.2f, 1.2f ) );
			_weapon.transform.localPosition = new Vector3( 0.0f, -0.19f, 0.0f );
		}
		
		_iCanHook.WeaponGO.SetActive( false );
		_trailRenderer = pointers.TrailRenderer;
		_hookProjectileEffect = projectileTrans.gameObject;
	}
	
	void FixedUpdate () {
		
		if( _returningToCaster ) {
			
			transform.Translate( ( _iCanHook.GetHookReturnPosition() - transform.position ).normalized * _hookSpeed * Time.deltaTime );
			// Comparing squared distances avoids a square root; with the default check range of 1,
			// the hook arrives once it is within 1 unit.
			if( ( transform.position - _iCanHook.GetHookReturnPosition() ).sqrMagnitude <= _casterReturnCheckRange * _casterReturnCheckRange ) {
				
				if( _iHookable != null ) { _iHookable.EndHookedStatus(); }
				// The finish attack runs only if the caster still controls itself, and it receives
				// null when nothing was hooked.
				if( _iCanHook != null && _iCanHook.HasControlOverSelf() ) {  
					_iCanHook.ExecuteHookFinishAttack( _iHookable ); 
				}
				if( _iCanHook != null ) { _iCanHook.WeaponGO.SetActive( true ); }
				
				Destroy ( _hookProjectileEffect );
				Destroy ( _hookHandEffect );
				DestroySelf();
			}
			
			if( _iHookable != null ) { RepositionArt(); }
		}
		else {
			transform.Translate( _direction * _hookSpeed * Time.deltaTime );
			// With a range of 10 the hook turns back at 10 units from the eye position. A trail
			// time of zero stops the trail drawing on the way back.
			if( ( transform.position - _castOrigin ).sqrMagnitude >= _hookRange * _hookRange ) {
				_returningToCaster = true;
				_trailRenderer.time = 0.0f;
			}
		}
	}
	
	void OnTriggerEnter( Collider col ) {
		
		ColliderInfo colInfo = new ColliderInfo( col );
		
		if( colInfo.IHookable != null ) {
			// The checks run in order: the target must be hookable now, the hook must still be
			// outbound, and the target must not be the caster itself.
			if( !colInfo.IHookable.InHookableState() ) { return; }
						
			if( _returningToCaster ) { return; }
			if( colInfo.IHookable == _iCanHook as IHookable ) { return; }
			
			//this assumes an actor (could be the player) has been hit which has an enemyteam/team pair
			if( colInfo.Actor == null || ( colInfo.Actor.Team & _enemyTeams ) != colInfo.Actor.Team ) { return; }
			// A mirror clone is destroyed and the hook keeps flying.
			if( colInfo.Actor.IsMirrorImageClone ) { colInfo.Actor.DestroyMirrorImage(); return; }
			
			if( colInfo.ITakeDamage != null ) {
				colInfo.ITakeDamage.TakeDamage( _iCanGainLosePower, _totalDamage, _dataPackHook.DamageType, _iCanGetAScore, transform.position );
			}
		
			// To attach, the caster must control itself, the target must not be knock-back immune
			// and InitiateHookedStatus, called last, must accept. A failed attach still sends the
			// hook back.
			if( _iCanHook != null && _iCanHook.HasControlOverSelf() && !colInfo.IHookable.KnockBackImmune && colInfo.IHookable.InitiateHookedStatus( rigidbody ) ) {
				_iHookable =  colInfo.IHookable; 
				if( _iCanHook as HeroControl != null ) { 
					_dataPackHook.AchievementsTracker.EnemiesHookedIncrement();
				} 
			}
			
			_returningToCaster = true;
			_trailRenderer.time = 0.0f;
					
			_soundsController.CreateSoundHookHit( transform.position );
		}
	}
	
	
	private void RepositionArt () {
	
		if( _hookArtGO == null ) { Debug.Log( "hook art not assigned! fix me!" ); return; }
		
		Vector3 hookPoint;

		if( _iHookable.GetHookPoint( out hookPoint ) ) { 
			_hookArtGO.transform.position = hookPoint;
		}
		
	}
	
	public void DestroySelf() {
		Destroy ( gameObject );
	}
}
