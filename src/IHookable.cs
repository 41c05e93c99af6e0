/*
 * Hook contract: state check, start with a rigidbody, end, hook point, immunity.
 */
using UnityEngine;

public interface IHookable
{
	bool InHookableState();
	bool InitiateHookedStatus( Rigidbody hookRigidbody );
	void EndHookedStatus();
	bool GetHookPoint( out Vector3 hookPoint );
	bool KnockBackImmune { get; }
}
