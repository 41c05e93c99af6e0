// The in-game scene: the level's settings and controllers, the spell and buff prefabs they hold,
// the ground, the hero and two creeps with their melee weapons; the cameras, GUI and triggers (Scenes.Level.cs)
// and the level's objects (Scenes.LevelObjects.cs).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The ground is placed on TerrainLayer and every actor made by Body on ActorLayer. Unity layer
	/// indices run from 0 to 31, so both values must stay in that range.
	/// </summary>
	public const int TerrainLayer = 11, ActorLayer = 12;

	/// <summary>
	/// Builds the in-game scene in order: settings and controllers first, then the ground and the
	/// actors. BuildLevel runs last because it receives the settings and level control made here.
	/// </summary>
	public static void BuildInGame()
	{
		var settings = Add<GlobalSettings>(new GameObject("GlobalSettings"));
		// Both arrays hold one entry per power level, four here. They are kept the same length so
		// that each index lines up across them: index 2, for example, pairs 250 power needed with
		// a 1.2 hero speed multiplier.
		Set(settings, "_powerNeededForLevelArr", new[] { 0f, 100f, 250f, 500f });
		Set(settings, "_heroSpeedMultFromPowerLevelArr", new[] { 1f, 1.1f, 1.2f, 1.3f });
		// The two aura damage tables hold a single entry of 1, a multiplier that leaves damage
		// unchanged.
		Set(settings, "_damageMultPerPowerLevelArrBurnAuraDefault", new[] { 1f });
		Set(settings, "_damageMultPerPowerLevelArrLightningAuraDefault", new[] { 1f });
		var level = new GameObject("LevelControlInGame").AddComponent<LevelControlInGame>();
		new GameObject("SpawnController").AddComponent<SpawnController>();
		BuildSpellController();
		BuildBuffsController();
		// The box is 1 high and centred at y -0.5, so its top face lies at y 0 (-0.5 + 0.5). That
		// is the height where Body stands each actor's feet.
		var ground = new GameObject("Ground", typeof(BoxCollider), typeof(MeshRenderer), typeof(MipMapBiasSet)) { layer = TerrainLayer };
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		((BoxCollider)ground.collider).size = new Vector3(200f, 1f, 200f);
		// The hero starts at the origin, and the creeps below are placed relative to that point.
		Hero(Vector3.zero);
		// The creeps stand 12 and about 14.3 units (the square root of 3² + 14²) from the hero's
		// start. Both distances are beyond their aggro range of 8.
		foreach (NPCGeneric creep in new[] { Creep("Creep", new Vector3(0f, 0f, 12f)), Creep("Creep", new Vector3(3f, 0f, 14f)) })
			creep.AggroRange = 8f;
		BuildLevel(settings, level);
	}

	public static HeroControl Hero(Vector3 position)
	{
		var hero = Body<HeroControl>("Hero", position);
		// The weapon object is set here, before Wardrobe runs. Wardrobe then sets the body and
		// shield and the costume parts that replace all three.
		Set(hero, "_weaponGO", Child(hero.gameObject, "Weapon"));
		Wardrobe(hero);
		return hero;
	}

	public static NPCGeneric Creep(string name, Vector3 position)
	{
		// Each creep gets single-entry tables of 100 health and 20 damage, then a melee weapon.
		var creep = Body<NPCGeneric>(name, position);
		Set(creep, "_healthPerPowerLevelArr", new[] { 100f });
		Set(creep, "_damagePerPowerLevelArr", new[] { 20f });
		MeleeWeapon(creep);
		return creep;
	}

	// An actor standing on the ground: a capsule of height 2 with its feet at the position.
	static T Body<T>(string name, Vector3 position) where T : Actor
	{
		var go = new GameObject(name) { layer = ActorLayer };
		go.transform.position = position;
		var capsule = go.AddComponent<CapsuleCollider>();
		// Unity's default capsule is 2 high with radius 0.5. Centring it one unit up puts its
		// bottom at the object's origin, so the feet sit exactly at the given position.
		capsule.center = Vector3.up;
		// Frozen rotation keeps physics from tipping the upright capsule over.
		go.AddComponent<Rigidbody>().freezeRotation = true;
		// The actor component is added last, once its collider and rigidbody already exist on the
		// object.
		return go.AddComponent<T>();
	}

	static void BuildSpellController()
	{
		var spells = Add<SpellController>(new GameObject("SpellController"));
		var fireball = Prefab<Fireball>("Fireball", 0.5f);
		var trail = Child(fireball.gameObject, "Trail");
		trail.AddComponent<ParticleEmitter>();
		// GetComponents runs after AddComponent, so the emitter array includes the emitter just
		// added. Swapping the two lines would hand the control an empty array.
		trail.AddComponent<E_Control_ParticleEmitControl>()._pEmitters = trail.GetComponents<ParticleEmitter>();
		Set(fireball, "_detachableObject", trail);
		Set(fireball, "_hitObject", Engine.Prefab(new GameObject("FireballHit")));
		// The speed tables hold one entry each: a minimum of 20 and a maximum of 40.
		Set(fireball, "_minSpeedPerPowerLevelArr", new[] { 20f });
		Set(fireball, "_maxSpeedPerPowerLevelArr", new[] { 40f });
		Set(spells, "_fireballPrefab", fireball.gameObject);

		var nova = Prefab<FrostNova>("FrostNova", 0.5f);
		Set(nova, "_maxScalePerPowerLevelArr", new[] { 10f });
		Set(nova, "_speed", 20f);
		Set(nova, "_frozenDurationPerPowerLevelArr", new[] { 2f });
		Set(nova, "_slowDurationPerPowerLevelArr", new[] { 4f });
		Set(spells, "_frostNovaPrefab", nova.gameObject);

		var section = Prefab<FireWallSection>("FireWallSection", 1f);
		var creator = Engine.Prefab(new GameObject("FireWallCreator")).AddComponent<FireWallCreator>();
		Set(creator, "_firewallSectionPrefab", section.gameObject);
		Set(creator, "_speed", 20f);
		Set(spells, "_fireWallCreatorPrefab", creator.gameObject);

		Set(spells, "_genericExplosionPrefab", Prefab<GenericExplosion>("GenericExplosion", 0.5f).gameObject);
		Set(spells, "_meteorPrefab", Prefab<Meteor>("Meteor", 1f).gameObject);
		// The blade and the beam take box triggers, so the radius argument of 0 is not used.
		Set(spells, "_collossalMagicBladePrefab", Prefab<CollossalMagicBlade>("CollossalMagicBlade", 0f, true).gameObject);
		var beam = Prefab<EnergyBeam>("EnergyBeam", 0f, true);
		// The beam was made with box set, so its collider is the BoxCollider that Prefab added.
		Set(beam, "_boxCollider", beam.collider);
		Set(spells, "_energyBeamPrefab", beam.gameObject);
		// This projectile is built by hand rather than through Prefab. It gets a sphere trigger
		// with Unity's default radius of 0.5 and no damage multiplier table.
		var projectile = Engine.Prefab(new GameObject("ProjectileNPCRanged", typeof(SphereCollider))).AddComponent<ProjectileNPCRanged>();
		((SphereCollider)projectile.collider).isTrigger = true;
		Set(projectile, "_speedPerPowerLevel", new[] { 10f });
		var art = Child(projectile.gameObject, "Art");
		art.AddComponent<E_Control_StopEmitDetachDestroy>();
		Set(projectile, "_artObject", art);
		Set(spells, "_projectileNPCRangedPrefabArr", new[] { projectile.gameObject });
		var hook = Prefab<Hook>("Hook", 0.5f);
		// The hook carries a kinematic rigidbody, which moves only when script moves it, not under
		// physics forces.
		hook.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Set(hook, "_hookArtGO", Child(hook.gameObject, "HookArt"));
		Set(spells, "_hookPrefab", hook.gameObject);
		var hookEffect = Engine.Prefab(new GameObject("HookEffect"));
		// The hook effect's pointers hold its projectile child, that child's trail renderer and
		// the chain child's transform.
		var pointers = hookEffect.AddComponent<HookEffectPointers>();
		var hookProjectile = Child(hookEffect, "Projectile");
		Set(pointers, "_projectile", hookProjectile);
		Set(pointers, "_trailRenderer", hookProjectile.AddComponent<TrailRenderer>());
		Set(pointers, "_chain", Child(hookEffect, "Chain").transform);
		Set(spells, "_hookEffectPrefab", hookEffect);
	}

	// A spell prefab: its trigger (a sphere, or a box the spell sizes) and a damage multiplier of 1 at every power level.
	static T Prefab<T>(string name, float radius, bool box = false) where T : SpellGeneric
	{
		var go = Engine.Prefab(new GameObject(name));
		Collider trigger = box ? (Collider)go.AddComponent<BoxCollider>() : go.AddComponent<SphereCollider>();
		// Only a sphere gets the radius. With box set, the box keeps its default size and the
		// radius is ignored.
		if (!box) ((SphereCollider)trigger).radius = radius;
		trigger.isTrigger = true;
		var spell = go.AddComponent<T>();
		Set(spell, "_damageMultPerPowerLevelArr", new[] { 1f });
		return spell;
	}

	static void BuildBuffsController()
	{
		var buffs = Add<BuffsController>(new GameObject("BuffsController"));
		Set(buffs, "_effectsController", Add<EffectsController>(new GameObject("EffectsController")));
		// Quantities per buff: heal 10, cold slow -0.5 and aura slow -0.3. On fire, frozen and
		// mega get 0.
		Set(buffs, "_healBuffPrefab", Buff<BuffHeal>(BuffType.Heal, 10f));
		Set(buffs, "_onFireBuffPrefab", Buff<BuffOnFire>(BuffType.OnFire, 0f));
		Set(buffs, "_coldSlowBuffPrefab", Buff<BuffColdSlow>(BuffType.ColdSlow, -0.5f));
		Set(buffs, "_frozenBuffPrefab", Buff<BuffFrozen>(BuffType.Frozen, 0f));
		Set(buffs, "_auraSlowBuffPrefab", Buff<BuffAuraSlow>(BuffType.AuraSlow, -0.3f));
		// These five are bare prefabs: an object named after the type, carrying that one
		// component, with no fields set.
		Set(buffs, "_damageFactorBuffPrefab", Plain<BuffDamageFactor>());
		Set(buffs, "_totalDamageMultBuffPrefab", Plain<BuffTotalDamageMult>());
		Set(buffs, "_totalDamageTakenMultBuffPrefab", Plain<BuffTotalDamageTakenMult>());
		Set(buffs, "_armorBuffPrefab", Plain<BuffArmor>());
		Set(buffs, "_damageFlatBuffPrefab", Plain<BuffDamageFlat>());
		Set(buffs, "_megaBuffPrefab", Buff<BuffMega>(BuffType.Mega, 0f));
	}

	static GameObject Plain<T>() where T : Component
	{
		return Engine.Prefab(new GameObject(typeof(T).Name, typeof(T)));
	}

	static GameObject Buff<T>(BuffType type, float quantity) where T : BuffGenericInGame
	{
		// The buff's type and a single-entry quantity table are set on the prefab. Its GameObject,
		// not the component, is handed back.
		var buff = Engine.Prefab(new GameObject(typeof(T).Name)).AddComponent<T>();
		Set(buff, "_buffType", type);
		Set(buff, "_quantityPerPowerLevelArr", new[] { quantity });
		return buff.gameObject;
	}
}
