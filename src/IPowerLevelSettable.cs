/*
 * Exposes a write-only integer power level setter.
 */
using UnityEngine;

public interface IPowerLevelSettable
{
	int PowerLevel { set; }
}
