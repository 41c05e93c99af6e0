/*
 * Takes a per-power-level damage array and exposes the implementer's CreepArchetype.
 */
using UnityEngine;

public interface IDamagePerPowerLevelSettable
{
	void SetDamagePerPowerLevel( float[] damagePerPowerLevelArr );
	CreepArchetype CreepArchetype { get; }
}
