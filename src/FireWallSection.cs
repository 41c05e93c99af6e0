/*
 * A single burning section that gives an on-fire buff to burnable actors entering its trigger and
 * removes itself after _fireWallSectionDuration seconds. DataPackFirewall must be set before
 * Initialize, which links the spell data, attaches a flame effect and handles actors already
 * overlapping at spawn, for whom no trigger-enter event fires.
 */
using UnityEngine;

public class FireWallSection : SpellGeneric
{
	[SerializeField] private float _fireWallSectionDuration = 15.0f; // common time for things to wait before destruction
	private BuffsController _buffsController;
	private float _destroyTracker = 0f;
	[SerializeField] private float _onFireBuffDuration = 10.0f;
	
	private DataPackFirewall _dataPackFirewall;

	private GameObject _flameEffectGO;
	private E_Control_ParticleEmitControl _flameParticleEmitControl;
	
	public DataPackFirewall DataPackFirewall { set{ _dataPackFirewall = value; } }

	public override void Initialize()
	{
		_dataPackGeneric = _dataPackFirewall;
		_buffsController = _dataPackFirewall.BuffsController;
		base.Initialize();
		_flameEffectGO = _dataPackFirewall.EffectsController.CreateEffectFlame(transform.position);
		_flameEffectGO.transform.parent = transform;
		
		_flameParticleEmitControl = _flameEffectGO.GetComponent<E_Control_ParticleEmitControl>();
		
		// The radius comes from a capsule or sphere collider; other collider types leave it at 0.
		CapsuleCollider cCol = collider as CapsuleCollider;
		SphereCollider sCol = collider as SphereCollider;
		float radius = 0f;
		if(cCol != null)
			radius = cCol.radius;
		if(sCol != null)
			radius = sCol.radius;
		
		// Colliders already inside the radius at spawn are passed to OnTriggerEnter by hand.
		Collider[] spawnCols = Physics.OverlapSphere( transform.position, radius, 4096);

		for(int i=0; i < spawnCols.Length; ++i)
			OnTriggerEnter(spawnCols[i]);
	}
	void OnTriggerEnter(Collider col) 
	{
		ColliderInfo colliderInfo = new ColliderInfo(col);
		
		if(ActorStateChecker.IsCorpseOrInCorpseTransition(colliderInfo.Actor))
			return;
		
		// Make sure the player can't just run away
		if(colliderInfo.Actor as HeroControl == null)
		{
			// Only non-hero actors may teleport-evade and so escape the buff.
			if(colliderInfo.ICanTeleportEvade != null)
			{
				if(colliderInfo.ICanTeleportEvade.CheckExecuteTeleportEvade(_iCanCastSpells)) 
					return;
			}
		}
		
		IBurnable burnable = colliderInfo.Actor;
		if(burnable != null)
		{
			_buffsController.ApplyOnFireBuff(_iCanGainLosePower, _iCanGetAScore, burnable, _onFireBuffDuration, _totalDamage, _enemyTeams);
		}
	}
	void Update()
	{
		// Accumulates frame time; with the default 15, the section goes after 15 seconds.
		_destroyTracker += Time.deltaTime;
		if(_destroyTracker >= _fireWallSectionDuration)
			DestroySelf();
	}
	public void DestroySelf()
	{
		// The flame is detached and stops emitting, so its particles fade over 2 seconds instead
		// of vanishing with the section.
		if(_flameParticleEmitControl != null)
		{
			_flameParticleEmitControl.SetParticlesEmit(false);
			_flameEffectGO.transform.parent = null;
			Destroy(_flameEffectGO, 2f);
		}
		Destroy(gameObject);
	}
}
