/*
 * Takes an array of power given on death, one per power level.
 */
using UnityEngine;

public interface IPowerGivenOnDeathPerPowerLevelSettable
{
	void SetPowerGivenOnDeathPerPowerLevel( float[] powerGivenOnDeathPerPowerLevelArr );
}
