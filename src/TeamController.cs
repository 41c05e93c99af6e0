/*
 * Answers which teams are enemies of a given team. It clears the team's bits from All: A gives B,
 * B gives A, and All gives none.
 */
using UnityEngine;

public class TeamController : MonoBehaviour
{
	private static TeamController _instance;
	public static TeamController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TeamController)) as TeamController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_TeamController");
					_instance = go.AddComponent<TeamController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	// Every team is the enemy of every other team.
	public Team GetEnemyTeams(Team team)
	{
		return Team.All & ~team;
	}
}
