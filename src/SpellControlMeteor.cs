/*
 * Spawns a meteor at the world origin with the prefab's rotation, assigns its data pack and
 * initializes it.
 */
using UnityEngine;


public static class SpellControlMeteor
{
	public static void Create(GameObject meteorPrefab, DataPackMeteor dataPackMeteor)
	{
		GameObject meteorGO = GameObject.Instantiate(meteorPrefab, Vector3.zero, meteorPrefab.transform.rotation) as GameObject;
		Meteor meteor = meteorGO.GetComponent<Meteor>();
		meteor.DataPackMeteor = dataPackMeteor;
		meteor.Initialize();
	}
}
