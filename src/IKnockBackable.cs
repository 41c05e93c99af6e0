/*
 * Reports the feet position and takes a knock-back from an origin.
 */
using UnityEngine;

public interface IKnockBackable
{
	Vector3 GetFeetPosition();
	void GetKnockedBack( Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack = null );
}
