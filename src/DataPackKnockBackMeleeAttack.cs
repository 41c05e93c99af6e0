/*
 * Carries a melee hit that knocks its target back, with the caster, damage and team data plus the
 * push strengths and where the wielder stood.
 */
using UnityEngine;

public class DataPackKnockBackMeleeAttack : DataPackGeneric 
{
    /// <summary>
    /// Vector3 is a struct, so this holds a copy of the wielder's position at construction and does
    /// not follow later movement.
    /// </summary>
    private Vector3 _wielderPosition;
    // KnockBack
    private float _knockBackPower, _knockBackYPower;


    public DataPackKnockBackMeleeAttack(ICanCastSpells iCanCastSpells, ICanGainLosePower iCanGainLosePower, ICanGetAScore iCanGetAScore, Team enemyTeams, float casterDamage, float damageMult, DamageType damageType,
                                        float knockBackPower, float knockBackYPower, Vector3 wielderPosition)
    {
        _iCanCastSpells = iCanCastSpells;
        _iCanGainLosePower = iCanGainLosePower;
        _iCanGetAScore = iCanGetAScore;
        _enemyTeams = enemyTeams;
        _casterDamage = casterDamage;
        _damageMult = damageMult;
        _damageType = damageType;
        _knockBackPower = knockBackPower;
        _knockBackYPower = knockBackYPower;
        _wielderPosition = wielderPosition;
    }



    public Vector3 WielderPosition
    {
        get { return _wielderPosition; }
    }
    public float KnockBackPower
    {
        get { return _knockBackPower; }
    }
    public float KnockBackYPower
    {
        get { return _knockBackYPower; }
    }
}
