/*
 * Contract for receiving a creep damage multiplier at initialization.
 */
using UnityEngine;

public interface ICreepDamageMultable
{
    void InitializeCreepDamageMult( float multiplier );
}
