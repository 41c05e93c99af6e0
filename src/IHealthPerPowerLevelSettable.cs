/*
 * Takes a per-power-level health array and exposes a CreepArchetype.
 */
using UnityEngine;

public interface IHealthPerPowerLevelSettable
{
	void SetHealthPerPowerLevel( float[] healthPerPowerLevelArr );
	CreepArchetype CreepArchetype { get; }
}
