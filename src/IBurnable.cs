using UnityEngine;

/// <summary>
/// Buffable, dying, damageable target that can be burned and reports its burn position.
/// </summary>
public interface IBurnable : IBuffable, IDie, ITakeDamage
{
    void Burn( ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore );
    Vector3 GetBurnPosition();
}
