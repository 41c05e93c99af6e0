/*
 * Produces boulders at its own position forever, one per interval, each set to roll at once along
 * a direction taken from an optional marker object.
 */
using UnityEngine;
using System.Collections;

public class RollingBoulderSpawner : MonoBehaviour {

	[SerializeField]
	private GameObject _boulderPrefab;

	private Vector3 _rollDirection;
	[SerializeField]
	private GameObject _rollDirectionGO;
	[SerializeField]
	private float _spawnInterval = 2.0f;

	void Awake()
	{
		if (_rollDirectionGO != null)
		{
			// The y part is left as is here; SetRollDirection clears it on each boulder.
			_rollDirection = _rollDirectionGO.transform.position - transform.position;
			_rollDirection = _rollDirection.normalized;
			Destroy(_rollDirectionGO);
		}
		else
			_rollDirection = Vector3.forward;
	}

	void Start()
	{
		if (_boulderPrefab != null)
			StartCoroutine(RepeatSpawnBoulder());
	}

	private IEnumerator RepeatSpawnBoulder()
	{
		while (this)
		{
			// A prefab without a RollingBoulder is still spawned but keeps its own settings.
			GameObject go = Instantiate(_boulderPrefab, transform.position, transform.rotation) as GameObject;
			RollingBoulder rollingBoulder = go.GetComponent<RollingBoulder>();
			if (rollingBoulder != null)
			{
				rollingBoulder.SetInitiateConditionToImmediate();
				rollingBoulder.SetRollDirection(_rollDirection);
			}
			yield return new WaitForSeconds(_spawnInterval);
			if (this == null)
				yield break;
		}
	}

}
