/*
 * An IBuffable with one method taking a total damage-taken multiplier.
 */
using UnityEngine;

public interface ITotalDamageTakenMultBuffable : IBuffable
{
	void TotalDamageTakenMultBuffDebuff( float totalDamageTakenMult );
}
