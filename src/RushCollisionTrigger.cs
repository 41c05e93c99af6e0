/*
 * Passes every object entering this trigger to the linked NPCGeneric's HandleCollision. The NPC
 * can be set in the inspector or through the setter.
 */
using UnityEngine;

public class RushCollisionTrigger : MonoBehaviour {


	[SerializeField]
	private NPCGeneric _npcGeneric;

	void OnTriggerEnter(Collider col)
	{
		_npcGeneric.HandleCollision(col);
	}

	public NPCGeneric NPCGeneric
	{
		set { _npcGeneric = value; }
	}
}
