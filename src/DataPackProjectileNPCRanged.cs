/*
 * Describes an NPC's ranged projectile: where it starts, what it aims at, how strong it is, whom
 * it hurts and with which damage type. It does not derive from DataPackGeneric and keeps a single
 * damage figure rather than caster damage and a multiplier. PrefabNum and SoundsController are
 * left for the caller to assign after construction.
 */
using UnityEngine;

public class DataPackProjectileNPCRanged 
{
    private Vector3 _origin;
    private Vector3 _target;
    /// <summary>
    /// Stays -1 unless the constructor taking maxRange is used; that one stores the passed value as
    /// is, including any negative.
    /// </summary>
    private float _maxRange = -1;
    // PowerLevel: How strong is projectile
    // Lowest is level 1
    private int _powerLevel;

    // Which teams does this damage
    private Team _enemyTeams;
    // Damage spell does, usually some factor of casters damage
    private float _damage;
    private ICanCastSpells _iCanCastSpells;
    /// <summary>
    /// Stored only at construction and exposed read-only, like origin, target and power level.
    /// </summary>
    private bool _useHeightFindingRayCasts;

    public DataPackProjectileNPCRanged(Vector3 origin, Vector3 target, int powerLevel, Team enemyTeams, float damage, ICanCastSpells iCanCastSpells, bool useHeightFindingRayCasts, bool hasKnockBack, DamageType damageType)
    {
        _origin = origin;
        _target = target;
        _powerLevel = powerLevel;
        _enemyTeams = enemyTeams;
        _damage = damage;
        _iCanCastSpells = iCanCastSpells;
        _useHeightFindingRayCasts = useHeightFindingRayCasts;
        HasKnockBack = hasKnockBack;
        DamageType = damageType;
    }
    /// <summary>
    /// Repeats every assignment of the first constructor rather than chaining to it, so a new field
    /// must be set in both.
    /// </summary>
    public DataPackProjectileNPCRanged(Vector3 origin, Vector3 target, int powerLevel, Team enemyTeams, float damage, ICanCastSpells iCanCastSpells, bool useHeightFindingRayCasts, bool hasKnockBack, DamageType damageType, 
        float maxRange)
    {
        _origin = origin;
        _target = target;
        _powerLevel = powerLevel;
        _enemyTeams = enemyTeams;
        _damage = damage;
        _iCanCastSpells = iCanCastSpells;
        _useHeightFindingRayCasts = useHeightFindingRayCasts;
        HasKnockBack = hasKnockBack;
        DamageType = damageType;
        _maxRange = maxRange;
    }

    public int PrefabNum
    {
        get; set;
    }
    public float MaxRange
    {
        get { return _maxRange; }
    }
    public DamageType DamageType
    {
        get; set;
    }
    public bool HasKnockBack
    {
        get; set;
    }
    public bool UseHeightFindingRayCasts
    {
        get { return _useHeightFindingRayCasts; }
    }
    public SoundsController SoundsController
    {
        get; set;
    }
    public ICanCastSpells ICanCastSpells
    {
        get { return _iCanCastSpells; }
    }
    public Vector3 Origin
    {
        get { return _origin; }
    }
    public Vector3 Target
    {
        get { return _target; }
    }
    public int PowerLevel
    {
        get { return _powerLevel; }
    }
    public Team EnemyTeams
    {
        get { return _enemyTeams; }
    }
    public float Damage
    {
        get { return _damage; }
    }
 
    
    

}
