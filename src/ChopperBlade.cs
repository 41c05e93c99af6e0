/*
 * Passes trigger entries on the blade to the TrapTimedAttack given through its property; until
 * that is set, entries are ignored.
 */
using UnityEngine;

public class ChopperBlade : MonoBehaviour
{
	private TrapTimedAttack _trapTimedAttack;
	
	public TrapTimedAttack TrapTimedAttack
	{
		set
		{
			_trapTimedAttack = value;
		}
	}
	
	private void OnTriggerEnter(Collider col)
	{
		if(_trapTimedAttack != null)
		{
			_trapTimedAttack.BladeTriggerEnter(col);
		}
		
	}
}
