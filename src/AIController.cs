using UnityEngine;

public class AIController : MonoBehaviour
{
	private ActorListController _actorListController;

	private static AIController _instance;
	public static AIController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(AIController)) as AIController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_AIController");
					_instance = go.AddComponent<AIController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	void Awake()
	{
		_actorListController = ActorListController.Instance;
	}

	// The closest targetable actor of the enemy teams whose squared distance is within rangeSqrMag.
	public Actor FindClosestEnemyInRange(Vector3 position, float rangeSqrMag, Team enemyTeams)
	{
		Actor closest = null;
		float closestSqrMag = rangeSqrMag;
		foreach (Actor actor in _actorListController.GetActorArr(enemyTeams))
		{
			if (!ActorStateChecker.IsInTargetableState(actor))
			{
				continue;
			}
			float sqrMag = (actor.transform.position - position).sqrMagnitude;
			if (sqrMag <= closestSqrMag)
			{
				closest = actor;
				closestSqrMag = sqrMag;
			}
		}
		return closest;
	}
}
