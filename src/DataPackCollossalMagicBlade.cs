/*
 * Bundles the inputs for a blade-swing spell. It holds the fields inherited from DataPackGeneric
 * (caster, power and score interfaces, enemy teams, damage values and type) plus blade length and
 * width, knockback, swing time, location and direction. The constructor fixes all of these, and
 * they are read-only afterwards, except the prefab, which callers assign separately.
 */
using UnityEngine;

public class DataPackCollossalMagicBlade : DataPackGeneric
{
	/// <summary>
	/// The constructor does not set this, so it stays null until assigned through
	/// CollossalMagicBladePrefab.
	/// </summary>
	private GameObject _cmbPrefab;
	private float _length;
	private float _width;
	private float _knockBackPower;
	private float _swingTime;
	private bool _hasKnockBack;
	private Vector3 _location;
	private Vector3 _direction;

	public DataPackCollossalMagicBlade(ICanCastSpells iCanCastSpells, 
	              ICanGainLosePower iCanGainLosePower, 
	              ICanGetAScore iCanGetAScore, 
	              Team enemyTeams,
                  float casterDamage, 
	              float damageMult, 
	              DamageType damageType,
	              float length,
	              float width,
	              float knockBackPower,
	              float swingTime,
	              bool hasKnockBack,
	              Vector3 location,
	              Vector3 direction)
	{
		// The shared spell fields belong to DataPackGeneric and are assigned directly here.
		_iCanCastSpells=iCanCastSpells;
		_iCanGainLosePower=iCanGainLosePower;
		_iCanGetAScore=iCanGetAScore;
		_enemyTeams=enemyTeams;
		_casterDamage=casterDamage;
		_damageMult=damageMult;
		_damageType=damageType;

		_length=length;
		_width=width;
		_knockBackPower=knockBackPower;
		_swingTime=swingTime;
		_hasKnockBack=hasKnockBack;
		_location=location;
		// Stored as passed, without normalizing.
		_direction=direction;
	}

	public Vector3 Location {
		get {
			return _location;
		}
	}

	public Vector3 Direction {
		get {
			return _direction;
		}
	}

	public GameObject CollossalMagicBladePrefab {
		get {
			return _cmbPrefab;
		}
		set {
			_cmbPrefab = value;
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

	public float KnockBackPower {
		get {
			return _knockBackPower;
		}
	}

	public float SwingTime {
		get {
			return _swingTime;
		}
	}

	public bool HasKnockBack {
		get {
			return _hasKnockBack;
		}
	}
}
