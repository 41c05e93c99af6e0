using System;

/// <summary>
/// Base for the spell data packs. Only derived constructors fill these fields, so any field a
/// derived class skips keeps its default (null, 0 or the default Team).
/// </summary>
public class DataPackGeneric
{
    // Constructors
    // ICanCastSpells: hero, spell, etc.
    // Used for line firewall, frost nova, seeker missile, firewall, and seismic leap
    protected ICanCastSpells _iCanCastSpells;
    // ICanGainLosePower: hero
    protected ICanGainLosePower _iCanGainLosePower;
    // For resurrect, raise skeleton, line firewall, frost nova
    protected ICanGetAScore _iCanGetAScore;
    // Which enemy teams does the damage affect?
    protected Team _enemyTeams;
    // Caster damage
    // For regular: Does NOT count affects of Constrained (i.e. Generic/HeroAttack) damage mult buffs
    protected float _casterDamage;
    // Constrained buff: damage mult
    protected float _damageMult;
    protected DamageType _damageType;
    protected float _range;
    protected SoundsController _soundsController;

    // **Don't make abstract, because then derived classes would have to override, even when using properties
    public DataPackGeneric() { }

    // Sound controller
    public SoundsController SoundsController
    {
        get { return _soundsController; }
        set { _soundsController = value; }
    }
    public DamageType DamageType
    {
        get { return _damageType; }
    }
    // ICanCastSpells: hero, spell, etc.
    public ICanCastSpells ICanCastSpells
    {
        get { return _iCanCastSpells; }
    }
    // Constrained damage multiplier
    public float DamageMult
    {
        get { return _damageMult; }
    }
    // CasterDamage: Does not include damage mult buffs
    public float CasterDamage
    {
        get { return _casterDamage; }
    }
    public ICanGainLosePower ICanGainLosePower
    {
        get { return _iCanGainLosePower; }
    }
    // Which enemy teams does the damage affect?
    public Team EnemyTeams
    {
        get { return _enemyTeams; }
    }
    // For resurrect and raise skeleton
    public ICanGetAScore ICanGetAScore
    {
        get { return _iCanGetAScore; }
    }
    public float Range
    {
        get { return _range; }
    }
}
