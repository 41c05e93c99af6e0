/*
 * Adds a flat armor amount to its target on Initialize and subtracts the same amount when
 * destroyed. Destruction happens once the time counted in Update exceeds _duration; e.g. armor 5
 * and duration 3 give +5, then -5 after just over three seconds.
 */
using UnityEngine;

public class BuffArmor : MonoBehaviour {
	[SerializeField] float _armor; ///acts as a flat buff in addition to base Armor for a given npc
	[SerializeField] float _duration; 
	float _durationTracker;
	
	
	IArmorBuffable _iArmorBuffable;

	public float Armor{
		get{return _armor;}
		set{_armor = value;}
	}
	
	public float Duration{
		get{return _duration;}
		set{_duration = value;}
	}
	
	public IArmorBuffable IArmorBuffable{
		set{_iArmorBuffable = value;}
	}
	
	void Update(){
		_durationTracker += Time.deltaTime;
		if(_durationTracker > _duration){
			DestroySelf();
		}
	}
	
	public void Initialize (){
		_iArmorBuffable.ArmorBuffDebuff(_armor);
	}
	
	public void DestroySelf(){
		if(_iArmorBuffable != null){
			_iArmorBuffable.ArmorBuffDebuff(_armor * -1f);
		}
		Destroy(this.gameObject);
	}
}
