/*
 * Spawns the colossal magic blade prefab at the caster's transform position and rotation, hands
 * the new component its data pack, initializes it and returns it to the caller.
 */
using UnityEngine;

public static class SpellControlCollossalMagicBlade
{
	public static CollossalMagicBlade Create(DataPackCollossalMagicBlade dataPackCollossalMagicBlade)
	{
		GameObject collossalMagicBladeGO = GameObject.Instantiate(dataPackCollossalMagicBlade.CollossalMagicBladePrefab, dataPackCollossalMagicBlade.ICanCastSpells.Transform.position, dataPackCollossalMagicBlade.ICanCastSpells.Transform.rotation) as GameObject;
		CollossalMagicBlade collossalMagicBlade = collossalMagicBladeGO.GetComponent<CollossalMagicBlade>();
		collossalMagicBlade.DataPackCollossalMagicBlade = dataPackCollossalMagicBlade;
		collossalMagicBlade.Initialize();
		return collossalMagicBlade;
	}
}
