/*
 * Spawns a generic explosion at the pack's origin using the prefab's own rotation, then gives the
 * component its data pack and initializes it; no reference is kept.
 */
using UnityEngine;

public static class SpellControlGenericExplosion
{
	public static void Create(GameObject genericExplosionPrefab, DataPackGenericExplosion dataPackGenericExplosion)
	{
		GameObject genericExplosionGO = GameObject.Instantiate(genericExplosionPrefab, dataPackGenericExplosion.Origin, genericExplosionPrefab.transform.rotation) as GameObject;
		GenericExplosion genericExplosion = genericExplosionGO.GetComponent<GenericExplosion>();
		genericExplosion.DataPackGenericExplosion = dataPackGenericExplosion;
		genericExplosion.Initialize();
	}
}
