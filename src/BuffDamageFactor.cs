/*
 * Adds _damageFactor to its target's damage factor on Initialize and subtracts it when destroyed,
 * once counted time exceeds _duration. The target must be set before Initialize.
 */
using UnityEngine;

public class BuffDamageFactor : MonoBehaviour {
	[SerializeField] float _damageFactor; ///acts as a buff that is a percent of base damage for a given hitprojectile
	[SerializeField] float _duration;
	float _durationTracker;
	

	IDamageFactorBuffable _iDamageFactorBuffable;
	
	public float DamageFactor{
		get{return _damageFactor;}
		set{_damageFactor = value;}
	}

	public float Duration{
		get{return _duration;}
		set{_duration = value;}
	}

	public IDamageFactorBuffable IDamageFactorBuffable{
		set{_iDamageFactorBuffable = value;}
	}
	
	void Update(){
		_durationTracker += Time.deltaTime;
		if(_durationTracker > _duration){
			DestroySelf();
		}
	}
	
	public void Initialize (){
		_iDamageFactorBuffable.DamageFactorBuffDebuff(_damageFactor);
	}
	
	/// <summary>
	/// Removal uses the current value, so changing DamageFactor between the two calls leaves a
	/// remainder on the target.
	/// </summary>
	public void DestroySelf(){
		if(_iDamageFactorBuffable != null){
			_iDamageFactorBuffable.DamageFactorBuffDebuff(_damageFactor * -1f);
		}
		Destroy(this.gameObject);
	}	
}
