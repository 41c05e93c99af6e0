/*
 * Packages a thrown hook: caster, damage and team data, plus the throw direction, speed, range,
 * thrown weapon, ICanHook receiver, sound controller and achievement tracker, all passed in up
 * front. The hook effect and effects controller are filled in later through setters.
 */
using UnityEngine;

public class DataPackHook : DataPackGeneric
{
    private Vector3 _direction;
    private float _hookSpeed, _hookRange;
    private EffectsController _effectsController;
    private ICanHook _iCanHook;
    private GameObject _weaponToThrow;

    public DataPackHook(ICanCastSpells iCanCastSpells, ICanGainLosePower iCanGainLosePower, ICanGetAScore iCanGetAScore, Team enemyTeams, float casterDamage, float damageMult, DamageType damageType,
                        Vector3 direction, float range, float hookSpeed, ICanHook iCanHook, SoundsController soundsController, GameObject weaponToThrow, AchievementsTracker achievementsTracker)
    {
        _iCanCastSpells = iCanCastSpells;
        _iCanGainLosePower = iCanGainLosePower;
        _iCanGetAScore = iCanGetAScore;
		_enemyTeams = enemyTeams;
		_casterDamage = casterDamage;
        _damageMult = damageMult;
        _damageType = damageType;
        // Sets the inherited sound controller, so SoundsController returns what the caller passed.
        _soundsController = soundsController;

		_direction = direction;
        // The range goes into the hook's own field, not the base _range, so the inherited Range
        // property stays 0 for this pack.
        _hookRange = range;
        _hookSpeed = hookSpeed;
        _iCanHook = iCanHook;
        _weaponToThrow = weaponToThrow;
        AchievementsTracker = achievementsTracker;
    }

    public AchievementsTracker AchievementsTracker
    {
        get; set;
    }
    public GameObject WeaponToThrow
    {
        get { return _weaponToThrow; }
    }
    /// <summary>
    /// Not assigned in the constructor, so it is null until set.
    /// </summary>
    public GameObject HookEffect
    {
        get; set;
    }
    public ICanHook ICanHook
    {
        get { return _iCanHook; }
    }
    public Vector3 Direction
    {
        get { return _direction; }
    }
    public float HookSpeed
    {
        get { return _hookSpeed; }
    }
    public EffectsController EffectsController
    {
        get { return _effectsController; }
        set { _effectsController = value; }
    }
    public float HookRange
    {
        get { return _hookRange; }
    }
}
