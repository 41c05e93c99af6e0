/*
 * An IBuffable whose one method takes a float damage factor.
 */
using UnityEngine;

public interface IDamageFactorBuffable : IBuffable
{
	void DamageFactorBuffDebuff( float damageFactor );
}
