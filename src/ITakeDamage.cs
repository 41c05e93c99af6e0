/*
 * Extends IDie with TakeDamage, carrying source, amount, type, scorer and origin.
 */
using UnityEngine;

public interface ITakeDamage : IDie
{
	void TakeDamage( ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin );
}
