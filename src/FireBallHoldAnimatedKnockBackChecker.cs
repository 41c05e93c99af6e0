/*
 * Removes this tutorial object when it is knocked back and ignores the knockback values. If
 * tutorials are on, it also ends the animated fireball-hold tutorial and hands its reward to the
 * in-game GUI. A coroutine does this work at the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class FireBallHoldAnimatedKnockBackChecker : MonoBehaviour, ICanFallDie, IKnockBackable
{
	#region IKNOCKBACKABLE
	public void GetKnockedBack( Vector3 origin, float knockBackVelocity, float yPower, ICanKnockBack iCanKnockBack )
	{
		// Nasty workaround as NonPhysic knockback doesn't trigger when animation steps with animator.
		StartCoroutine( NonPhysicsStepRespondCR() );	
	}
	#endregion
	
	private IEnumerator NonPhysicsStepRespondCR()
	{
		// wait until after update so it's really nonphysic
		yield return new WaitForEndOfFrame();
		// Stops if the object was destroyed during the wait.
		if( this == null )
		{
			yield break;
		}
		
		if( SaveLoadHandler.Instance.TutorialsOn == true )
		{
			_tutorialsController = TutorialsController.Instance;
			_tutorialsController.EndFireBallHoldAnimatedTutorial();
			GUIActivateDeactivateInGame.Instance.EndAnimatedFireBallHoldTutorial( _tutorialsController.FireBallHoldTutorialReward );
		}
		
		Destroy( gameObject );
	}
	
	#region ICANFALLDIE
	public Vector3 GetFeetPosition()
	{
		return transform.position;
	}
	
	/// <summary>
	/// Left empty, so a fall-death trigger leaves this object alone.
	/// </summary>
	public void FallDie()
	{
	}
	#endregion
	
	private TutorialsController _tutorialsController = null;
	private GUIActivateDeactivateInGame _guiActivateDeactivateInGame = null;
}
