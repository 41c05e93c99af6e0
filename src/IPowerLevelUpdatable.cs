/*
 * One method passes a new integer power level to an implementer.
 */
using UnityEngine;

public interface IPowerLevelUpdatable
{
	void UpdatePowerLevel( int powerLevel );
}
