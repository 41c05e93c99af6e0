/*
 * Relays collision-enter callbacks to OnCollision subscribers, and does nothing when there are
 * none.
 */
using UnityEngine;

public class RigidBodyCollisionDetector : MonoBehaviour 
{
    public event OnCollisionDelegate OnCollision;
    public delegate void OnCollisionDelegate(Collision collision);
	
	private void OnCollisionEnter(Collision collision)
	{
		if (OnCollision != null) 
         	OnCollision(collision);
	}
}
