/*
 * Keeps one shared list of actors, found in the scene or created on first Instance access. Actors
 * join through AddToActorList or ChangeMyTeam and leave through RemoveFromActorList. Each query
 * first drops destroyed actors, then filters the rest by team.
 */
using UnityEngine;
using System.Collections.Generic;

// The living actors of the level, by team.
public class ActorListController : MonoBehaviour
{
	private List<Actor> _actorList = new List<Actor>();

	private static ActorListController _instance;
	public static ActorListController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ActorListController)) as ActorListController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_ActorListController");
					_instance = go.AddComponent<ActorListController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	public void AddToActorList(Actor actor)
	{
		if (!_actorList.Contains(actor))
		{
			_actorList.Add(actor);
		}
	}

	public void RemoveFromActorList(Actor actor)
	{
		_actorList.Remove(actor);
	}

	public void ChangeMyTeam(Actor actor, Team team)
	{
		actor.Team = team;
		AddToActorList(actor);
	}

	public Actor[] GetActorArr(Team teams)
	{
		_actorList.RemoveAll(actor => actor == null);
		// An actor matches when all of its team bits lie within teams. Asking for A|B returns
		// actors of A, of B and of A|B, but not one of A|C. An actor with no team bits matches
		// every query.
		return _actorList.FindAll(actor => (actor.Team & teams) == actor.Team).ToArray();
	}

	public SpawnPortal[] GetPortalArr(Team teams)
	{
		List<SpawnPortal> portals = new List<SpawnPortal>();
		foreach (Actor actor in GetActorArr(teams))
		{
			if (actor is SpawnPortal)
			{
				portals.Add((SpawnPortal)actor);
			}
		}
		return portals.ToArray();
	}
}
