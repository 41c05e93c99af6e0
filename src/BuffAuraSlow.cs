/*
 * A speed change bound to its target through BuffGenericInGame. Initialize drops it for a missing
 * or invincible target; otherwise it applies _quantityFromPower, which DestroySelf reverses when
 * the duration runs out.
 */
using UnityEngine;

public class BuffAuraSlow : BuffGenericInGame {
	
	IAuraSlowable _iAuraSlowable;
	
	public IAuraSlowable IAuraSlowable{
		set{_iAuraSlowable = value;
			_iBuffable = value;
		}
	}
	
	public float CustomDuration{
		set{_duration = value;}
	}
	
	void Update(){
		_durationTracker += Time.deltaTime;
		if(_durationTracker >= _duration){
			DestroySelf();
		}
	}
	
	public override void Initialize (){

		if(_iAuraSlowable == null || _iAuraSlowable.Invincible){
			Destroy(gameObject);
			return;
		}

		base.Initialize();
		_iAuraSlowable.SpeedBuffDebuff(_quantityFromPower);

	}
	
	public override void DestroySelf(){
		if(_iAuraSlowable != null){
			_iAuraSlowable.SpeedBuffDebuff(_quantityFromPower * -1f);
		}
		base.DestroySelf();
	}
}
