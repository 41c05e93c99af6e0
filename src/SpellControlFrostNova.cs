/*
 * Spawns a frost nova at the pack's destination with the prefab's rotation, assigns its data pack
 * and initializes it.
 */
using UnityEngine;

public static class SpellControlFrostNova
{
	public static void Create(GameObject frostnovaPrefab, DataPackFrostNova dataPackFrostNova)
	{
		GameObject frostnovaGO = GameObject.Instantiate(frostnovaPrefab, dataPackFrostNova.Destination, frostnovaPrefab.transform.rotation) as GameObject;
		FrostNova frostnova = frostnovaGO.GetComponent<FrostNova>();
		frostnova.DataPackFrostNova = dataPackFrostNova;
		frostnova.Initialize();
	}
}
