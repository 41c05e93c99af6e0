/*
 * Destroys its object once the rigidbody has moved at 3 units per second or more and then fallen
 * asleep; a body that never reached that speed stays.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FadeOnSleep : MonoBehaviour
{
	#region MONO_BEHAVIOUR
	void FixedUpdate()
	{
		if( rigidbody.velocity.sqrMagnitude >= ( _velocityThreshold * _velocityThreshold ) )
		{
			_hasMoved = true;
		}
		if( _hasMoved && rigidbody.IsSleeping() == true )
		{
			DestroySelf();
		}
	}
	#endregion
	
	#region PUBLIC_METHODS
	public void DestroySelf()
	{
		Destroy( gameObject );
	}
	#endregion
	
	#region PRIVATE_VARIABLES
	private bool _hasMoved = false;
	private float _velocityThreshold = 3.0f;
	#endregion
}
