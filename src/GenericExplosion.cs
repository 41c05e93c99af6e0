/*
 * A spell effect that grows uniformly every frame, damages whatever non-friendly damageable thing
 * it overlaps, and then destroys itself. DataPackGenericExplosion must be set before Initialize,
 * which reads speed and size from it and hands it to the base class as _dataPackGeneric.
 */
using UnityEngine;

public class GenericExplosion : SpellGeneric {
		
		private DataPackGenericExplosion _dataPackGenericExplosion;
		
		private float _explosionSpeed;
		private float _maxExplosionScale;
		
		private float _extraScaleTracker;
		private float _timeTimesExplosionSpeed;
		
		
		public DataPackGenericExplosion DataPackGenericExplosion{
				set{ _dataPackGenericExplosion = value; }
		}//DataPackGenericExplosion
	
		public override void Initialize(){
				_dataPackGeneric = _dataPackGenericExplosion; //stuff needed for base initialize
				
				_explosionSpeed = _dataPackGenericExplosion.ExplosionSpeed;
				_maxExplosionScale = _dataPackGenericExplosion.MaxExplosionScale;
				
				base.Initialize();
		}//Initialize
		
		
		// Update is called once per frame
		private void Update () {
				_timeTimesExplosionSpeed = Time.deltaTime * _explosionSpeed;
				
				gameObject.transform.localScale += new Vector3(_timeTimesExplosionSpeed, _timeTimesExplosionSpeed, _timeTimesExplosionSpeed);
				
				_extraScaleTracker += _timeTimesExplosionSpeed;
				
				// The limit is on growth added, not on absolute scale: a speed of 10 and a max of
				// 5 end after about 0.5 s, with each axis 5 larger than at the start.
				if(_extraScaleTracker >= _maxExplosionScale){
						DestroySelf();
				}//if
				
		}//Update
		
		private void OnTriggerEnter(Collider collider){
				ColliderInfo colliderInfo = new ColliderInfo(collider);
				
				// Friendliness is checked only when the collider resolves to an actor; damageable
				// targets without one take damage.
				if(colliderInfo.Actor != null){
						//if it's friendly
						if(IsFriendlyActorOrCorpse(colliderInfo.Actor)){
							//no friendly fire
							return;
						}//if
				}//if
				
				if(colliderInfo.ITakeDamage != null){
			  		colliderInfo.ITakeDamage.TakeDamage(_iCanGainLosePower, _totalDamage, _damageType, _iCanGetAScore, transform.position);
				}//if
		}//OnTriggerEnter
	
		private void DestroySelf(){
				Destroy(gameObject);
		}//DestroySelf
		
}//GenericExplosion
