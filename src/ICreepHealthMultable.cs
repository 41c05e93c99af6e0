/*
 * One method hands an implementer a single float multiplier at initialization.
 */
using UnityEngine;

public interface ICreepHealthMultable
{
	void InitializeCreepHealthMult( float multiplier );
}
