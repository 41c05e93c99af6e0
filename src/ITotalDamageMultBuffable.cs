/*
 * An IBuffable with one method taking a total damage multiplier.
 */
using UnityEngine;

public interface ITotalDamageMultBuffable : IBuffable
{
	void TotalDamageMultBuffDebuff( float totalDamageMult );
}
