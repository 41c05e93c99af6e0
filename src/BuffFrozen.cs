/*
 * Freezes its target for _duration. Initialize asks the target how to treat this non-stackable
 * buff, applies the frozen status only for ApplyAndNew, and destroys itself on DontApply. Any
 * other result still starts the frozen effect. DestroySelf clears the status and reverts the
 * effect's materials; OnDisable also reverts them when the object is disabled by another path.
 */
using UnityEngine;

public class BuffFrozen : BuffGenericInGame {

	IFreezable _iFreezable;

	E_Control_FrozenUnit e_Control_FrozenUnit;

	public Vector3 Direction{ get; set; }

	public override void Initialize (){

		if(_iFreezable == null || _iFreezable.Invincible){
			Destroy(gameObject);
			return;
		}

		ApplyBuffResult applyBuffResult = _iFreezable.ProcessCurrentNonStackableBuff(this);
		switch(applyBuffResult){
			case(ApplyBuffResult.ApplyAndNew):
			base.Initialize(); ///sets it good to go (see Buff for more)
			_iFreezable.ApplyFrozenStatus(true);
			break;

			case(ApplyBuffResult.DontApply):
			Destroy(gameObject);
			return;
		}

		e_Control_FrozenUnit = EffectsController.CreateEffectFrozen(_iFreezable, Direction, _duration);
	}
	
	void Update(){
		_durationTracker += Time.deltaTime;
		if(_durationTracker >= _duration){
			DestroySelf();
		}
	}

	public override void DestroySelf(){
		if(_iFreezable != null){
			_iFreezable.ApplyFrozenStatus(false);
		}
		if(e_Control_FrozenUnit != null){
			e_Control_FrozenUnit.RevertMaterialsAndDestroy();
		}
		base.DestroySelf();
	}

	public IFreezable IFreezable{
		set{_iFreezable = value;
			_iBuffable = _iFreezable;
		}
	}

	void OnDisable(){
		if(e_Control_FrozenUnit != null){
			e_Control_FrozenUnit.RevertMaterialsAndDestroy();
		}
	}
}
