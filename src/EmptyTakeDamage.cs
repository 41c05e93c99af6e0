/*
 * Accepts damage and death calls and ignores them, so the object can be hit with no effect.
 */
using UnityEngine;

public class EmptyTakeDamage : MonoBehaviour, IDie, ITakeDamage 
{
	#region IDieITakeDamage
	public void TakeDamage( ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin)
	{}
	
	public void Die( ICanGainLosePower iCanGainLosePower )
	{}
	#endregion
}
