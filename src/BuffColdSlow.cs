/*
 * Applies a speed change of _quantityFromPower and a cold status effect to its target, and
 * reverses both when its time runs out. A missing or invincible target ends it at once.
 */
using UnityEngine;

public class BuffColdSlow : BuffGenericInGame {
	
	IColdSlowable _iColdSlowable;

	GameObject _coldSlowStatusEffectGO;
	
	public IColdSlowable IColdSlowable{
		set{_iColdSlowable = value;
			_iBuffable = _iColdSlowable;
		}
	}
	
	void Update(){
		_durationTracker += Time.deltaTime;
		if(_durationTracker >= _duration){
			DestroySelf();
		}
	}
	
	public override void Initialize (){
		
		if(_iColdSlowable == null || _iColdSlowable.Invincible){
			Destroy(gameObject);
			return;
		}

		base.Initialize();

		_iColdSlowable.SpeedBuffDebuff(_quantityFromPower);
		_coldSlowStatusEffectGO = EffectsController.CreateEffectColdSlowStatus(_iBuffable as Actor);

	}

	/// <summary>
	/// On a new power level, the old amount is removed before PowerLevel changes and the new one
	/// applied after, so only one contribution remains. The timer restarts either way.
	/// </summary>
	public void ReInitialize(int powerLevel, float duration){
		if(powerLevel != PowerLevel && _iColdSlowable != null){
			_iColdSlowable.SpeedBuffDebuff(_quantityFromPower * -1f);
			PowerLevel = powerLevel;
			_iColdSlowable.SpeedBuffDebuff(_quantityFromPower);
		}
		_duration = duration;
		_durationTracker = 0;
	}
	
	public override void DestroySelf(){
		if(_iColdSlowable != null){
			_iColdSlowable.SpeedBuffDebuff(_quantityFromPower * -1f);
		}


		Destroy(_coldSlowStatusEffectGO);

		base.DestroySelf();

	}
}
