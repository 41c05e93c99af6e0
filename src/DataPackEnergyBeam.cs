/*
 * Bundles the inputs for an energy beam spell. Three constructors fill different subsets of
 * fields. The first is for a beam with a target actor, duration, turn speed and start location.
 * The second is for a hero-controlled beam: it sets HeroControlEnergyBeam and omits target,
 * duration and turn speed. The third is the first plus a no-target rotate mode, an arc of points
 * and an arc end-point approximation. Fields a constructor skips keep their defaults (null, 0,
 * Vector3.zero, false or the enum's zero value), so readers must know which constructor built the
 * object. The prefab and EffectsController are the only values settable afterwards.
 */
using UnityEngine;

public class DataPackEnergyBeam : DataPackGeneric
{
	private GameObject _energyBeamPrefab;
	private float _length;
	private float _width;
	private float _damage;
	private float _duration;
	private float _turnSpeed;
	private Vector3 _initialLocation;
	private Actor _targetActor;
	private Vector3 _castFromPosition;
	/// <summary>
	/// Set only by the third constructor; otherwise it holds the enum's zero value.
	/// </summary>
	private EnergyBeamNoTargetRotateMode _energyBeamNoTargetRotateMode;
	/// <summary>
	/// Arrays are reference types, so this keeps the caller's own array, and later changes to it
	/// show through RotationArcArr.
	/// </summary>
	private Vector3[] _rotationArcArr;
	private float _energyBeamArcEndPointApproximation;
	/// <summary>
	/// No constructor sets this; it stays null until assigned through EffectsController.
	/// </summary>
	private EffectsController _effectsController;
	/// <summary>
	/// Only the second constructor can make this true.
	/// </summary>
	private bool _heroControlEnergyBeam=false;

	/// <summary>
	/// Targeted form: leaves rotate mode, arc array, arc approximation, hero flag, prefab and
	/// effects controller at their defaults.
	/// </summary>
	public DataPackEnergyBeam(ICanCastSpells iCanCastSpells, 
	              ICanGainLosePower iCanGainLosePower, 
	              ICanGetAScore iCanGetAScore, 
	              Team enemyTeams,
	              float casterDamage, 
	              float damageMult, 
	              DamageType damageType,
	              float length,
	              float width,
	              Actor targetActor,
	              float duration,
	              Vector3 castFromPosition,
	              float turnSpeed,
	              Vector3 initialLocation
	              )
	{
		_iCanCastSpells=iCanCastSpells;
		_iCanGainLosePower=iCanGainLosePower;
		_iCanGetAScore=iCanGetAScore;
		_enemyTeams=enemyTeams;
		_casterDamage=casterDamage;
		_damageMult=damageMult;
		_damageType=damageType;
		
		_length=length;
		_width=width;
		_targetActor=targetActor;
		_duration=duration;
		_castFromPosition=castFromPosition;
		_turnSpeed=turnSpeed;
		_initialLocation=initialLocation;
	}

	/// <summary>
	/// Hero-controlled form: target actor, duration and turn speed stay null or 0, and the
	/// rotate-mode fields stay at their defaults.
	/// </summary>
	public DataPackEnergyBeam(ICanCastSpells iCanCastSpells, 
	                          ICanGainLosePower iCanGainLosePower, 
	                          ICanGetAScore iCanGetAScore, 
	                          Team enemyTeams,
	                          float casterDamage, 
	                          float damageMult, 
	                          DamageType damageType,
	                          float length,
	                          float width,
	                          Vector3 castFromPosition,
	                          Vector3 initialLocation,
	                          bool heroControlEnergyBeam
	                          )
	{
		_iCanCastSpells=iCanCastSpells;
		_iCanGainLosePower=iCanGainLosePower;
		_iCanGetAScore=iCanGetAScore;
		_enemyTeams=enemyTeams;
		_casterDamage=casterDamage;
		_damageMult=damageMult;
		_damageType=damageType;
		
		_length=length;
		_width=width;
		_castFromPosition=castFromPosition;
		_initialLocation=initialLocation;
		_heroControlEnergyBeam=heroControlEnergyBeam;
	}

	/// <summary>
	/// Same as the first constructor, plus the rotate mode, arc points and arc end-point
	/// approximation.
	/// </summary>
	public DataPackEnergyBeam(ICanCastSpells iCanCastSpells, 
	                          ICanGainLosePower iCanGainLosePower, 
	                          ICanGetAScore iCanGetAScore, 
	                          Team enemyTeams,
	                          float casterDamage, 
	                          float damageMult, 
	                          DamageType damageType,
	                          float length,
	                          float width,
	                          Actor targetActor,
	                          float duration,
	                          Vector3 castFromPosition,
	                          float turnSpeed,
	                          Vector3 initialLocation,
	                          EnergyBeamNoTargetRotateMode energyBeamNoTargetRotateMode,
	                          Vector3[] rotationArcArr,
	                          float energyBeamArcEndPointApproximation
	                          )
	{
		_iCanCastSpells=iCanCastSpells;
		_iCanGainLosePower=iCanGainLosePower;
		_iCanGetAScore=iCanGetAScore;
		_enemyTeams=enemyTeams;
		_casterDamage=casterDamage;
		_damageMult=damageMult;
		_damageType=damageType;
		
		_length=length;
		_width=width;
		_targetActor=targetActor;
		_duration=duration;
		_castFromPosition=castFromPosition;
		_turnSpeed=turnSpeed;
		_initialLocation=initialLocation;
		_energyBeamNoTargetRotateMode=energyBeamNoTargetRotateMode;
		_rotationArcArr=rotationArcArr;
		_energyBeamArcEndPointApproximation=energyBeamArcEndPointApproximation;
	}

	public bool HeroControlEnergyBeam {
		get {
			return _heroControlEnergyBeam;
		}
	}

	public EffectsController EffectsController {
		get {
			return _effectsController;
		}
		set {
			_effectsController = value;
		}
	}

	public float EnergyBeamArcEndPointApproximation {
		get {
			return _energyBeamArcEndPointApproximation;
		}
	}

	public EnergyBeamNoTargetRotateMode EnergyBeamNoTargetRotateMode {
		get {
			return _energyBeamNoTargetRotateMode;
		}
	}

	public Vector3[] RotationArcArr {
		get {
			return _rotationArcArr;
		}
	}

	public GameObject EnergyBeamPrefab {
		get {
			return _energyBeamPrefab;
		}
		set {
			_energyBeamPrefab = value;
		}
	}

	public float Length {
		get {
			return _length;
		}
	}

	public float Width {
		get {
			return _width;
		}
	}

	public float Duration {
		get {
			return _duration;
		}
	}
	
	/// <summary>
	/// This is 0 when the object was built with the hero-controlled constructor.
	/// </summary>
	public float TurnSpeed {
		get {
			return _turnSpeed;
		}
	}

	public Vector3 InitialLocation {
		get {
			return _initialLocation;
		}
	}

	public Vector3 CastFromPosition {
		get {
			return _castFromPosition;
		}
	}

	public Actor TargetActor {
		get {
			return _targetActor;
		}
	}
}
