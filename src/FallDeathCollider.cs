/*
 * Calls FallDie on any collider with a fall-death handler that enters this trigger.
 */
using UnityEngine;

public class FallDeathCollider : MonoBehaviour
{
	private void OnTriggerEnter( Collider col )
	{
		ColliderInfo colliderInfo = new ColliderInfo( col );
				
		if( colliderInfo.ICanFallDie != null )
		{
			colliderInfo.ICanFallDie.FallDie();
		}
	}
}
