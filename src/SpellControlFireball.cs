/*
 * Spawns a fireball at the pack's origin with the prefab's own rotation, then assigns the data
 * pack and initializes it.
 */
using UnityEngine;

public static class SpellControlFireball{
	public static void Create(GameObject fireballPrefab, DataPackFireball dataPackFireball){
		GameObject fireballGO = GameObject.Instantiate(fireballPrefab, dataPackFireball.Origin, fireballPrefab.transform.rotation) as GameObject;
		Fireball fireball = fireballGO.GetComponent<Fireball>();
		if(fireball == null){
			return;
		}
		fireball.DataPackFireball = dataPackFireball;
		fireball.Initialize();
	}
}
