/*
 * Carries what a firewall spell needs from the caster to the code that builds it, in one of two
 * modes set by the constructor: an immediate wall between an origin and a destination, or a
 * delayed wall fed from a queue of locations. Caster, power, score, team and damage fields come
 * from DataPackGeneric. Effects, buffs and burn targets are attached later through setters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataPackFirewall : DataPackGeneric
{
    // Firewall
    private ICanFirewall _iCanFirewall;
    // Constrained firewall: 
    private BuffsController _buffsController;
    private IBurnable _iBurnable;
    // Firewall vars
    private Vector3 _origin, _currentDestination;
    // Queue of locations
    private Queue _locationQueue;
    private EffectsController _effectsController;


    /// <summary>
    /// Immediate mode sets no caster, caster damage or damage type, so those base properties keep
    /// their default values, and the location queue stays null.
    /// </summary>
    public DataPackFirewall(Vector3 origin, Vector3 currentDestination, ICanFirewall iCanFirewall, ICanGainLosePower iCanGainLosePower, Team enemyTeams,
                            float constrainedTotalDamageMultBuffTotal, ICanGetAScore iCanGetAScore)
    {
        _origin = origin;
        _currentDestination = currentDestination;
        _iCanFirewall = iCanFirewall;
        _iCanGainLosePower = iCanGainLosePower;
        _enemyTeams = enemyTeams;
        _damageMult = constrainedTotalDamageMultBuffTotal;
        _iCanGetAScore = iCanGetAScore;


        // Spell firewall, immediate
        FireWallType = FireWallType.Immediate;
    }

    /// <summary>
    /// Delayed mode leaves origin and destination unset, so they stay Vector3.zero.
    /// </summary>
    public DataPackFirewall(ICanCastSpells iCanCastSpells, ICanGainLosePower iCanGainLosePower, ICanGetAScore iCanGetAScore, Team enemyTeams, float casterDamage, float damageMult, DamageType damageType, 
        ICanFirewall iCanFirewall, Queue locationQueue)
    {
        _iCanCastSpells = iCanCastSpells;
        _iCanGainLosePower = iCanGainLosePower;
        _iCanGetAScore = iCanGetAScore;
        _enemyTeams = enemyTeams;
        _casterDamage = casterDamage;
        _damageMult = damageMult;
        _damageType = damageType;
        _iCanFirewall = iCanFirewall;
        _locationQueue = locationQueue;

        // Spell firewall, delayed
        FireWallType = FireWallType.Delayed;
    }

    // Firewall vars
    public EffectsController EffectsController
    {
        get { return _effectsController; }
        set { _effectsController = value; }
    }

    public FireWallType FireWallType
    {
        get; set;
    }
    public Queue LocationQueue
    {
        get { return _locationQueue; }
    }
    public Vector3 Origin
    {
        get { return _origin; }
    }
    public Vector3 CurrentDestination
    {
        get { return _currentDestination; }
    }

    public ICanFirewall ICanFirewall
    {
        get { return _iCanFirewall; }
    }

    // Constrained firewall: 
    public BuffsController BuffsController
    {
        get { return _buffsController; }
        set { _buffsController = value; }
    }
    public IBurnable IBurnable
    {
        get { return _iBurnable; }
        set { _iBurnable = value; }
    }
}
