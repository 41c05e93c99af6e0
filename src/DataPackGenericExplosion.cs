/*
 * Bundles an explosion's caster, damage and team data with where it starts, how fast it grows and
 * how large it may get; every value is taken as given, with no checks on speed or scale.
 */
using UnityEngine;

public class DataPackGenericExplosion : DataPackGeneric
{
    private Vector3 _origin;
    /// <summary>
    /// Both are stored unchanged, so a zero or negative value reaches whatever reads them.
    /// </summary>
    private float _explosionSpeed, _maxExplosionScale;


    public DataPackGenericExplosion(ICanCastSpells iCanCastSpells, ICanGainLosePower iCanGainLosePower, ICanGetAScore iCanGetAScore, Team enemyTeams, float casterDamage, float damageMult, DamageType damageType, 
        Vector3 origin, float explosionSpeed, float maxExplosionScale)
    {
        _iCanCastSpells = iCanCastSpells;
        _iCanGainLosePower = iCanGainLosePower;
        _iCanGetAScore = iCanGetAScore;
        _enemyTeams = enemyTeams;
        _casterDamage = casterDamage;
        _damageMult = damageMult;
        _damageType = damageType;
        _origin = origin;
        _explosionSpeed = explosionSpeed;
        _maxExplosionScale = maxExplosionScale;
    }

    public Vector3 Origin
    {
        get { return _origin; }
    }
    public float ExplosionSpeed
    {
        get { return _explosionSpeed; }
    }
    public float MaxExplosionScale
    {
        get { return _maxExplosionScale; }
    }

}
