using UnityEngine;

public class EndLevelTrigger : MonoBehaviour 
{
	#region MONO
	/// <summary>
	/// Keeps references already assigned and only falls back to the singletons when unset.
	/// </summary>
	void Awake()
	{
		if( _actorListController == null )
		{
			_actorListController = ActorListController.Instance;
		}
		if( _levelControlInGame == null )
		{
			_levelControlInGame = LevelControlInGame.Instance;
		}
	}
	
	void OnTriggerEnter( Collider collider )
	{
		Actor actor = collider.gameObject.GetComponent<Actor>();
		
		if( actor == null )
		{
			// The trigger isn't triggered by an actor.
			return;
		}
		
		// Only actors implementing ICanTriggerEndLevel supply the enemy teams checked below.
		ICanTriggerEndLevel iCanTriggerEndLevel = actor as ICanTriggerEndLevel;
		
		if( iCanTriggerEndLevel == null )
		{
			// The trigger isn't triggered by something that can trigger the end of the level.
			return;
		}
		
		// At this point assuming the Trigger is activated by the hero.
		if( _killEnemiesBeforeLevelComplete && _actorListController.GetActorArr( iCanTriggerEndLevel.EnemyTeams ).Length > 0 )
		{
			// Level complete trigger had enemy interference and cannot end yet.
			Debug.Log( "enemies interfering with exit portal, kill them!" );
		}
		else
		{
			// Successful level complete.
			_levelControlInGame.DelayThenLevelComplete( _endLevelDelay, null );
		}
	}
	#endregion
	
	#region PRIVATE_VARIABLES
	private ActorListController _actorListController = null;
	private LevelControlInGame _levelControlInGame = null;
	#endregion
	
	#region INSPECTOR
	/// <summary>
	/// When false, the level completes even while enemies of the actor's teams remain.
	/// </summary>
	[SerializeField]
	private bool _killEnemiesBeforeLevelComplete = true;
	/// <summary>
	/// Passed straight to DelayThenLevelComplete before the level completes.
	/// </summary>
	[SerializeField]
	private float _endLevelDelay = 1.0f;
	#endregion
}
