/*
 * Bundles the inputs for a fireball. It holds the shared spell fields from DataPackGeneric plus
 * the firing interface, the origin, a unit direction toward the destination, a channel fraction, a
 * maximum distance and a flag for height-finding raycasts. Only EffectsController can change after
 * construction.
 */
using UnityEngine;

public class DataPackFireball : DataPackGeneric
{
	private Vector3 _origin;
	private Vector3 _direction;
	private float _channelFraction;
	private ICanFireBall _iCanFireBall;
	private bool _useHeightFindingRayCasts=false;
	/// <summary>
	/// Null until assigned through the setter, since no constructor sets it.
	/// </summary>
	private EffectsController _effectsController;
	/// <summary>
	/// The constructor always overwrites this float.MaxValue default with its maxDistance argument.
	/// </summary>
	private float _maxDistance=float.MaxValue;

	public float MaxDistance {
		get {
			return _maxDistance;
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

	public bool UseHeightFindingRayCasts {
		get {
			return _useHeightFindingRayCasts;
		}
	}

	public DataPackFireball(ICanCastSpells iCanCastSpells, 
	                                              ICanGainLosePower iCanGainLosePower, 
	                                              ICanGetAScore iCanGetAScore, 
	                                              Team enemyTeams,
	                                              float casterDamage, 
	                                              float damageMult, 
	                                              DamageType damageType,
	                                              ICanFireBall iCanFireBall,
	                                              Vector3 origin,
	                                              Vector3 destination,
	                                              float channelFraction,
	                                              float maxDistance,
	                            				  bool useHeightFindingRayCasts)
	{
		_iCanCastSpells=iCanCastSpells;
		_iCanGainLosePower=iCanGainLosePower;
		_iCanGetAScore=iCanGetAScore;
		_enemyTeams=enemyTeams;
		_casterDamage=casterDamage;
		_damageMult=damageMult;
		_damageType=damageType;
		_iCanFireBall=iCanFireBall;
		_origin=origin;
		// Only the direction is kept, not the destination: origin (0,0,0) and destination (3,0,4)
		// give (0.6,0,0.8). Unity's normalized returns a zero vector when the two points coincide.
		_direction=(destination-origin).normalized;
		_channelFraction=channelFraction;
		_maxDistance=maxDistance;
		_useHeightFindingRayCasts=useHeightFindingRayCasts;
	}

	public Vector3 Origin {
		get {
			return _origin;
		}
	}

	public Vector3 Direction {
		get {
			return _direction;
		}
	}

	public float ChannelFraction {
		get {
			return _channelFraction;
		}
	}

	public ICanFireBall ICanFireBall {
		get {
			return _iCanFireBall;
		}
	}
}
