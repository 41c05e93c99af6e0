/*
 * Holds a frost nova's caster, damage and team data plus the point it lands at; the effects and
 * buff controllers are attached after construction through setters.
 */
using UnityEngine;

public class DataPackFrostNova : DataPackGeneric
{
    private Vector3 _destination;

    // Constrained frost nova: 
    private BuffsController _buffsController;
    /// <summary>
    /// Null until assigned through EffectsController, as is the buffs controller through
    /// BuffsController.
    /// </summary>
    private EffectsController _effectsController;


    public DataPackFrostNova(ICanCastSpells iCanCastSpells, ICanGainLosePower iCanGainLosePower, ICanGetAScore iCanGetAScore, Team enemyTeams, float casterDamage, float damageMult, DamageType damageType,
                             Vector3 destination)
    {
        _iCanCastSpells = iCanCastSpells;
        _iCanGainLosePower = iCanGainLosePower;
        _iCanGetAScore = iCanGetAScore;
        _enemyTeams = enemyTeams;
        _casterDamage = casterDamage;
        _damageMult = damageMult;
        _damageType = damageType;
        _destination = destination;
    }

    public EffectsController EffectsController
    {
        get { return _effectsController; }
        set { _effectsController = value; }
    }

    /// <summary>
    /// Read-only, so the landing point is fixed once the pack is built.
    /// </summary>
    public Vector3 Destination
    {
        get { return _destination; }
    }
    // Constrained frost nova: 
    public BuffsController BuffsController
    {
        get { return _buffsController; }
        set { _buffsController = value; }
    }

}
