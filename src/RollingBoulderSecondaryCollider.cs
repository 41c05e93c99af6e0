/*
 * Widens a boulder's reach with a trigger sphere that passes every object entering it to the
 * boulder's HandleCollision.
 */
using UnityEngine;

public class RollingBoulderSecondaryCollider : MonoBehaviour {

	private RollingBoulder _rollingBoulder;
	[SerializeField]
	private float _colliderIncrease = 0.3f;

	public RollingBoulder RollingBoulder
	{
		set 
		{ 
			// Makes the trigger 0.3 larger than the boulder's own sphere by default, for example
			// radius 1.0 becomes 1.3, so contacts register just before the solid colliders meet.
			_rollingBoulder = value; 
			SphereCollider rollingBoulderCollider = _rollingBoulder.GetComponent<SphereCollider>();
			SphereCollider thisCollider = GetComponent<SphereCollider>();
			if (rollingBoulderCollider != null && thisCollider != null)
			{
				thisCollider.radius = rollingBoulderCollider.radius + _colliderIncrease;
			}
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (_rollingBoulder != null)
			_rollingBoulder.HandleCollision(col);
	}

}
