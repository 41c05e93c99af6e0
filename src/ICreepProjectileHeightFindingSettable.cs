/*
 * One method turns an implementer's projectile height-finding raycasts on or off.
 */
using UnityEngine;

public interface ICreepProjectileHeightFindingSettable
{
	void SetProjectilesUseHeightFindingRayCasts( bool use );
}
