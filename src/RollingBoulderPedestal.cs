/*
 * Acts as a stand for a boulder: on Awake it registers itself with the boulder, and while the
 * boulder is not rolling it passes damage and death on to it. The _rollingBoulder reference must
 * be assigned, because Awake uses it without a check.
 */
using UnityEngine;

public class RollingBoulderPedestal : MonoBehaviour, ITakeDamage, IDie {

	[SerializeField]
	private RollingBoulder _rollingBoulder;	
	
	void Awake ()
	{ 
		_rollingBoulder.RollingBoulderPedestal = this;
	}

	public void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin)
	{
		// Once the boulder rolls, hits on the pedestal no longer reach it.
		if (!_rollingBoulder.Rolling)
			_rollingBoulder.TakeDamage(iCanGainLosePower, damage, damageType, iCanGetAScore, damageOrigin);
	}

	public void Die(ICanGainLosePower iCanGainLosePower)
	{
		if (!_rollingBoulder.Rolling)
			_rollingBoulder.Die(iCanGainLosePower);

	}
}
