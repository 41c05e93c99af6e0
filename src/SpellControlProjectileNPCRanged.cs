/*
 * Pairs a controller with one NPC ranged projectile and links them both ways: the spell controller
 * ends the projectile through SpellControllerCallDestroySelf, while the projectile reports its own
 * end through ProjectileCallDestroySelf, which removes this controller from the spell controller's
 * collection.
 */
using UnityEngine;

public class SpellControlProjectileNPCRanged
{
	#region private variables
	private GameObject _projectileNPCRangedGO = null;
	private ProjectileNPCRanged _projectileNPCRanged = null;
	private SpellController _spellController = null;
	#endregion

	public SpellControlProjectileNPCRanged(GameObject projectileNPCRangedPrefab, DataPackProjectileNPCRanged dataPackProjectileNPCRanged, SpellController spellController)
	{
		_spellController = spellController;
		_projectileNPCRangedGO = GameObject.Instantiate(projectileNPCRangedPrefab, Vector3.zero, projectileNPCRangedPrefab.transform.rotation) as GameObject;
		_projectileNPCRanged = _projectileNPCRangedGO.GetComponent<ProjectileNPCRanged>();
		_projectileNPCRanged.DataPackProjectileNPCRanged = dataPackProjectileNPCRanged;
		// Set before Initialize runs, so the projectile already holds this controller during
		// initialization.
		_projectileNPCRanged.SpellControlProjectileNPCRanged = this;
		_projectileNPCRanged.Initialize();
	}
	
	public void SpellControllerCallDestroySelf()
	{
		_projectileNPCRanged.SpellControlCallDestroySelf();
	}
	
	public void ProjectileCallDestroySelf()
	{
		_spellController.RemoveSpellControlNPCProjectileRangedFromCollection(this);
	}
}
