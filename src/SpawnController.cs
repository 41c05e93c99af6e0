using UnityEngine;
using System.Collections;

/*
 *  Defend mode: once the waves may begin, every spawn portal sends its next wave; a wave is over when
 *  the portals have nothing left to spawn for it and the creeps they spawned are dead, and the next
 *  follows after a pause, until no portal has anything for the next wave (in endless mode the waves never
 *  run out). Only so many of the portals' creeps are alive at once. Until the waves begin, the portals
 *  spawn when the hero comes near; once begun, only the waves spawn, and after the last nothing more.
 */

public class SpawnController : MonoBehaviour
{
	// SET
	[SerializeField]
	private int _maxDefendMinionsAlive = 8;
	[SerializeField]
	private float _delayBetweenWaves = 3f;
	/// <summary>
	/// The portals map wave numbers 0 to 9. Any other number logs a warning and uses their first
	/// wave.
	/// </summary>
	[SerializeField]
	private int _maxWaves = 10; // the portals hold ten waves
	[SerializeField]
	private bool _endlessMode;

	// INTERNAL
	private bool _defendMode;
	private bool _wavesBegun;

	private static SpawnController _instance;
	public static SpawnController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SpawnController)) as SpawnController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_SpawnController");
					_instance = go.AddComponent<SpawnController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	// The portals of the hero's enemies spawn toward the hero once it is in their range (each portal
	// keeps to its cooldown and its maximum of minions); once the defend waves have begun, they do the spawning.
	void Update()
	{
		HeroControl hero = HeroControl.Instance;
		// Once the waves have begun, proximity spawning stops for good and only the waves spawn.
		if (hero == null || _wavesBegun)
		{
			return;
		}
		// Each portal checks its own cooldown, minion cap and range inside SpawnMinion.
		foreach (SpawnPortal portal in ActorListController.Instance.GetPortalArr(hero.EnemyTeams))
		{
			portal.SpawnMinion(hero.transform.position);
		}
	}

	public void InitiateDefendMode()
	{
		_defendMode = true;
	}

	/// <summary>
	/// Later calls only set defend mode again; the waves start once.
	/// </summary>
	public void DefendWavesCanBegin()
	{
		_defendMode = true;
		if (_wavesBegun)
		{
			return;
		}
		_wavesBegun = true;
		StartCoroutine(DefendWavesCR());
	}

	public bool CanSpawnMoreDefendMinions()
	{
		// The cap counts living minions from all portals. Example: with the default 8 and 8 alive,
		// no portal spawns until one dies.
		return _defendMode && CountDefendMinionsAlive() < _maxDefendMinionsAlive;
	}

	private IEnumerator DefendWavesCR()
	{
		// In endless mode the wave number keeps rising; it only drives each portal's bonus growth.
		for (int wave = 0; _endlessMode || wave < _maxWaves; wave++)
		{
			// The portal list is fetched fresh each wave. The wave then tracks the portals present
			// when it began.
			SpawnPortal[] portalArr = ActorListController.Instance.GetPortalArr(Team.All);
			bool anythingToSpawn = false;
			foreach (SpawnPortal portal in portalArr)
			{
				if (_endlessMode)
				{
					portal.BeginEndlessWave(wave, this);
					// Endless waves always count as having something, so the loop ends only when
					// this object is destroyed.
					anythingToSpawn = true;
				}
				else if (portal.BeginWave(wave, this))
				{
					anythingToSpawn = true;
				}
			}
			if (!anythingToSpawn)
			{
				break;
			}
			// Waits at least one frame before the wave is judged over.
			do
			{
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			while (WaveInProgress(portalArr));

			yield return new WaitForSeconds(_delayBetweenWaves);
			if (this == null)
			{
				yield break;
			}
		}
		// After the last wave, CanSpawnMoreDefendMinions turns false for every portal.
		_defendMode = false;
	}

	private bool WaveInProgress(SpawnPortal[] portalArr)
	{
		foreach (SpawnPortal portal in portalArr)
		{
			// A dead or dying portal no longer holds the wave open, even with minions still due.
			if (portal != null && !ActorStateChecker.IsCorpseOrInCorpseTransition(portal) && portal.CheckEnemiesLeftToSpawn())
			{
				return true;
			}
		}
		// With nothing left to spawn, the wave stays open until every portal-spawned minion is
		// dead.
		return CountDefendMinionsAlive() > 0;
	}

	// The living creeps the portals spawned (the level's other creeps aside).
	private int CountDefendMinionsAlive()
	{
		int count = 0;
		foreach (SpawnPortal portal in ActorListController.Instance.GetPortalArr(Team.All))
		{
			count += portal.LocalMinionCount;
		}
		return count;
	}
}
