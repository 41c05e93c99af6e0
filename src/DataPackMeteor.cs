/*
 * Describes a meteor strike: caster, damage and team data, a target point, and whether it belongs
 * to a meteor storm.
 */
using UnityEngine;

public class DataPackMeteor : DataPackGeneric
{
    private Vector3 _destination;
    private EffectsController _effectsController;


    public DataPackMeteor(ICanCastSpells iCanCastSpells, ICanGainLosePower iCanGainLosePower, ICanGetAScore iCanGetAScore, Team enemyTeams, float casterDamage, float damageMult, DamageType damageType,
                          Vector3 destination, bool meteorStorm)
    {
        _iCanCastSpells = iCanCastSpells;
        _iCanGainLosePower = iCanGainLosePower;
        _iCanGetAScore = iCanGetAScore;
        _enemyTeams = enemyTeams;
        _casterDamage = casterDamage;
        _damageMult = damageMult;
        _damageType = damageType;
        _destination = destination;
        MeteorStorm = meteorStorm;
    }


    /// <summary>
    /// Set once in the constructor but left publicly writable.
    /// </summary>
    public bool MeteorStorm
    {
        get; set;
    }
    public EffectsController EffectsController
    {
        get { return _effectsController; }
        set { _effectsController = value; }
    }

    /// <summary>
    /// Unlike the frost nova and explosion packs, the destination has a setter, so the target point
    /// can be moved after construction.
    /// </summary>
    public Vector3 Destination
    {
        get { return _destination; }
        set { _destination = value; }
    }
}
