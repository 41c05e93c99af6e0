/*
 * One Die method, which receives an ICanGainLosePower argument.
 */
using UnityEngine;

public interface IDie
{
	void Die( ICanGainLosePower iCanGainLosePower );
}
