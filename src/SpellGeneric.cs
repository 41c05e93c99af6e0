/*
 * Base component for spells: Initialize copies caster, team, damage and sound settings from
 * _dataPackGeneric, which this class never assigns, so it must be set beforehand. It then picks a
 * power-level damage multiplier and computes total damage through the overridable CalculateDamage.
 */
using UnityEngine;

public class SpellGeneric : MonoBehaviour {
	[SerializeField] protected float[] _damageMultPerPowerLevelArr;
	protected Team _enemyTeams;
	protected int _powerLevel;
	protected ICanCastSpells _iCanCastSpells;
	protected ICanGainLosePower _iCanGainLosePower;
	protected ICanGetAScore _iCanGetAScore;
	protected float _damageMult = 1.0f;
	protected float _casterDamage;
	protected float _totalDamage;
	protected float _damageMultFromPower;
	protected DataPackGeneric _dataPackGeneric;
	protected DamageType _damageType;
	protected SoundsController _soundsController;
	
	#region public properties
	public float CasterDamage
	{
		set{_casterDamage = value;}
	}
	
	public Team EnemyTeams
	{
		set{_enemyTeams = value;}
	}
	
	public ICanGainLosePower ICanGainLosePower
	{
		get{return _iCanGainLosePower;}
		set{_iCanGainLosePower = value;}
	}
	public ICanGetAScore ICanGetAScore
	{
		get{return _iCanGetAScore;}
	}
	#endregion
	
	#region protected methods
	protected bool IsFriendlyActorOrCorpse(Actor actor)
	{
		// Friendly means some team flag lies outside the enemy mask: team 0b0010 with enemies
		// 0b0110 masks to 0b0010, equal, so not friendly. Corpses count too, checked even for
		// null.
		if((actor != null && (actor.Team & _enemyTeams) != actor.Team)
			|| ActorStateChecker.IsCorpseOrInCorpseTransition(actor))
		{
			return true;
		}
		return false;
	}
	
	protected virtual void CalculateDamage(){
		// Example: power multiplier 1.5, caster damage 10 and damage mult 2 give total damage 30.
		_totalDamage = _damageMultFromPower * _casterDamage * _damageMult;
	}
	#endregion
	
	#region public methods
	public virtual void Initialize()
	{
		_powerLevel = _dataPackGeneric.ICanCastSpells.PowerLevel;
		_casterDamage = _dataPackGeneric.CasterDamage;
		_damageType = _dataPackGeneric.DamageType;
		_iCanCastSpells = _dataPackGeneric.ICanCastSpells;
		_iCanGainLosePower = _dataPackGeneric.ICanGainLosePower;
		_iCanGetAScore = _dataPackGeneric.ICanGetAScore;
		_enemyTeams = _dataPackGeneric.EnemyTeams;
		_damageMult = _dataPackGeneric.DamageMult;
		_casterDamage = _dataPackGeneric.CasterDamage;
		_soundsController = _dataPackGeneric.SoundsController;
		
		// An empty array yields a multiplier of 0, so damage is 0; levels at or past the end
		// clamp, so level 5 with three entries uses index 2.
		if(_damageMultPerPowerLevelArr.Length <= 0f)
		{
			Debug.LogWarning("_damageMultPerPowerLevelArr not set: "+name);
			_damageMultFromPower = 0.0f;
		}else if(_powerLevel >= _damageMultPerPowerLevelArr.Length){
			_damageMultFromPower = _damageMultPerPowerLevelArr[_damageMultPerPowerLevelArr.Length-1];
		}else if(_damageMultPerPowerLevelArr.Length > 0){
			_damageMultFromPower = _damageMultPerPowerLevelArr[_powerLevel];
		}
		CalculateDamage();
	}
	#endregion
}
