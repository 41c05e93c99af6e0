/*
 * Adds flat _damage to its target on Initialize and removes the same amount when destroyed. The
 * timer check is strictly greater, so a duration of 0 ends on the first frame with elapsed time.
 * The target must be set before Initialize.
 */
using UnityEngine;

public class BuffDamageFlat : MonoBehaviour {
	[SerializeField] float _damage; ///acts as a flat buff in addition to base Damage for a given hitprojectile
	[SerializeField] float _duration; 
	float _durationTracker;
	
	
	IDamageFlatBuffable _iDamageFlatBuffable;

	public float Damage{
		get{return _damage;}
		set{_damage = value;}
	}
	
	public float Duration{
		get{return _duration;}
		set{_duration = value;}
	}
	
	public IDamageFlatBuffable IDamageFlatBuffable{
		set{_iDamageFlatBuffable = value;}
	}
	
	void Update(){
		_durationTracker += Time.deltaTime;
		if(_durationTracker > _duration){
			DestroySelf();
		}
	}
	
	public void Initialize (){
		_iDamageFlatBuffable.DamageFlatBuffDebuff(_damage);
	}
	
	public void DestroySelf(){
		if(_iDamageFlatBuffable != null){
			_iDamageFlatBuffable.DamageFlatBuffDebuff(_damage * -1f);
		}
		Destroy(this.gameObject);
	}
}
