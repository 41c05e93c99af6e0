/*
 * Takes a per-power-level speed multiplier array and exposes a CreepArchetype.
 */
using UnityEngine;

public interface ICreepSpeedMultFromPowerSettable
{
	void SetSpeedMultPerPowerLevel( float[] speedMultPerPowerLevelArr );
	CreepArchetype CreepArchetype { get; }
}
