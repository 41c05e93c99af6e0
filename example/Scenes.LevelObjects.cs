// The objects a level places besides its actors: the walk graph, power-ups, breakables, boulders,
// traps, spawn portals, chests, the loot's pick-ups, aggro groups and orbiting platforms; each built
// with the serialized fields its scene or prefab holds. Build them inside Engine.Deferred, as a scene
// load does, so that Awake sees them set.
using System;
using Pathfinding;
using UnityEngine;

public static partial class Scenes
{
	// The level's walk graph: a grid of nodes of 1 m around the origin.
	public static AstarPath Graph(int size = 100)
	{
		var astar = Add<AstarPath>(new GameObject("A*"));
		astar.graphs = new NavGraph[] { new GridGraph(size, size, 1f, Vector3.zero) };
		return astar;
	}

	// Sets a serialized field of an enum type the class keeps private, by the value's name.
	public static void SetEnum(object target, string field, string value)
	{
		Type type = Get<object>(target, field).GetType();
		Set(target, field, Enum.Parse(type, value));
	}

	static GameObject Solid(string name, Vector3 position, Vector3 size, int layer = 0)
	{
		var go = new GameObject(name) { layer = layer };
		go.transform.position = position;
		((BoxCollider)go.AddComponent(typeof(BoxCollider))).size = size;
		return go;
	}
	static GameObject Trigger(string name, Vector3 position, float radius)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		var sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = true;
		return go;
	}

	public static PowerUpGeneric PowerUp(string buffType, float bonus, float duration, Vector3 position)
	{
		var powerUp = Add<PowerUpGeneric>(Trigger("PowerUp" + buffType, position + Vector3.up, 0.5f));
		SetEnum(powerUp, "buffType", buffType);
		Set(powerUp, "_bonus", bonus);
		Set(powerUp, "_duration", duration);
		return powerUp;
	}

	// An aura as the actor's equipment puts it on: a trigger sphere riding on the actor.
	public static T Aura<T>(Actor actor, float radius) where T : AuraGeneric
	{
		var go = Trigger(typeof(T).Name, actor.transform.position + Vector3.up, radius);
		go.transform.parent = actor.transform;
		var aura = go.AddComponent<T>();
		aura.Actor = actor;
		aura.DamageMultPerPowerLevelArr = new[] { 1f };
		return aura;
	}

	// The wielder's weapon: a trigger box held before it.
	public static KnockBackMeleeAttackWeapon MeleeWeapon(Actor wielder)
	{
		var go = new GameObject("Weapon");
		go.transform.parent = wielder.transform;
		go.transform.localPosition = new Vector3(0f, 1f, 1.5f);
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(3f, 2f, 2f);
		box.isTrigger = true;
		return go.AddComponent<KnockBackMeleeAttackWeapon>();
	}

	// A barrel or crate: a box with a kinematic body that marks the graph while it stands.
	public static BreakableNoReplace Breakable(Vector3 position, ImpactOnGraph impact, float damageToBreak)
	{
		var go = Solid("Breakable", position + Vector3.up * 0.5f, Vector3.one);
		go.AddComponent<Rigidbody>();
		var breakable = go.AddComponent<BreakableNoReplace>();
		Set(breakable, "_initialImpactOnGraph", impact);
		Set(breakable, "_damageRequiredToBreak", damageToBreak);
		return breakable;
	}

	// A tree standing whole until it breaks into its fallen trunk (the BreakablePost prefab).
	// A trunk that stays is an obstacle on the graph where it lies.
	public static BreakablePre Tree(Vector3 position, ImpactOnGraph impact, float onHitDamage, bool fadeOut)
	{
		var post = Engine.Prefab(new GameObject("Trunk", typeof(BoxCollider), typeof(Rigidbody)));
		((BoxCollider)post.collider).size = new Vector3(1f, 4f, 1f);
		((BoxCollider)post.collider).center = Vector3.up * 2f;
		Set(post.AddComponent<BreakablePost>(), "_useSecondaryColliderMassive", false);
		if (!fadeOut) post.AddComponent<HandleGraphAndRushKnockBack>();
		var go = Solid("Tree", position, new Vector3(1f, 4f, 1f));
		((BoxCollider)go.collider).center = Vector3.up * 2f;
		var tree = go.AddComponent<BreakablePre>();
		Set(tree, "_breakablePostPrefab", post);
		Set(tree, "_initialImpactOnGraph", impact);
		Set(tree, "_onHitDamage", onHitDamage);
		Set(tree, "_fadeOutAfterBreak", fadeOut);
		Set(tree, "_breakOnDamage", true);
		Set(tree, "_damageToBreak", 10f);
		Set(tree, "_useKnockBackForcesFromImpact", true);
		Set(tree, "_postBreakImpactOnGraphImmoveables", ImpactOnGraph.Obstacle);
		return tree;
	}

	// A boulder on the boulder layer, with the trigger that finds what it rolls into.
	public static RollingBoulder Boulder(Vector3 position, string initiateCondition, float damage)
	{
		var go = new GameObject("Boulder") { layer = 15 };
		go.transform.position = position + Vector3.up;
		go.AddComponent<SphereCollider>().radius = 1f;
		go.AddComponent<Rigidbody>();
		var hit = new GameObject("BoulderHit") { layer = 15 };
		hit.transform.parent = go.transform;
		hit.transform.localPosition = Vector3.zero;
		var sphere = hit.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		var secondary = hit.AddComponent<RollingBoulderSecondaryCollider>();
		var boulder = go.AddComponent<RollingBoulder>();
		SetEnum(boulder, "_initiateCondition", initiateCondition);
		Set(boulder, "_secondaryCollider", secondary);
		Set(boulder, "_damageOnContact", damage);
		Set(boulder, "_initialForce", 1500f);
		return boulder;
	}

	public static RollingBoulderPedestal Pedestal(RollingBoulder boulder)
	{
		var go = Solid("Pedestal", boulder.transform.position - Vector3.up, new Vector3(2f, 0.2f, 2f));
		var pedestal = go.AddComponent<RollingBoulderPedestal>();
		Set(pedestal, "_rollingBoulder", boulder);
		return pedestal;
	}

	public static RollingBoulderSpawner BoulderSpawner(Vector3 position, float interval)
	{
		var prefab = Boulder(position, "OnDamage", 0f).gameObject;
		Engine.Prefab(prefab);
		var spawner = Add<RollingBoulderSpawner>(new GameObject("BoulderSpawner"));
		spawner.transform.position = position + Vector3.up;
		Set(spawner, "_boulderPrefab", prefab);
		Set(spawner, "_spawnInterval", interval);
		return spawner;
	}

	// A trap post: an actor of the creeps' team that attacks the nearest enemy in range.
	public static TrapTimedAttack Trap(Vector3 position, TrapTimedAttackType attackType, bool targettable)
	{
		var go = new GameObject("Trap") { layer = ActorLayer };
		go.transform.position = position;
		var capsule = go.AddComponent<CapsuleCollider>();
		capsule.center = Vector3.up * 0.8f;
		capsule.height = 1.6f;
		var trap = go.AddComponent<TrapTimedAttack>();
		SetEnum(trap, "_targettingMode", "EnemyActors");
		Set(trap, "_attackType", attackType);
		Set(trap, "_attackCooldown", 2f);
		Set(trap, "_initialAttackDelay", 0.5f);
		Set(trap, "_aggroRange", 100f);
		Set(trap, "_friendlyFire", false);
		Set(trap, "_damagePerPowerLevelArr", new[] { 10f });
		Set(trap, "_healthPerPowerLevelArr", new[] { 50f });
		Set(trap, "_invincibleUntargettable", !targettable);
		return trap;
	}

	// A portal that spawns the creep prefab at its spawn point.
	public static SpawnPortal Portal(Vector3 position, int maxMinions, float cooldown)
	{
		var minion = Creep("Minion", Vector3.zero);
		Engine.Prefab(minion.gameObject);
		var go = new GameObject("Portal") { layer = ActorLayer };
		go.transform.position = position;
		((BoxCollider)go.AddComponent(typeof(BoxCollider))).size = new Vector3(2f, 3f, 2f);
		var spawnPoint = Child(go, "SpawnPoint");
		spawnPoint.transform.localPosition = new Vector3(0f, 0f, -2.5f);
		var portal = go.AddComponent<SpawnPortal>();
		Set(portal, "_npcsToSpawnPrefabs", new[] { minion.gameObject });
		Set(portal, "_spawnPointGO", spawnPoint);
		Set(portal, "_spawnCooldown", cooldown);
		Set(portal, "_spawnAggroRange", 20f);
		Set(portal, "_localMaxMinionsPerPowerLevelArr", new[] { maxMinions });
		Set(portal, "_portalHealthPerPowerLevelArr", new[] { 100f });
		Set(portal, "_minionGlobalOverrideHealthPerPowerLevel", true);
		Set(portal, "_minionHealthPerPowerLevelArr", new[] { 40f, 80f });
		Set(portal, "_minionGlobalOverrideDamagePerPowerLevel", true);
		Set(portal, "_minionDamagePerPowerLevelArr", new[] { 5f });
		Set(portal, "_minionGlobalOverrideSpeedMultPerPowerLevel", true);
		Set(portal, "_minionSpeedMultPerPowerLevelArr", new[] { 1f });
		Set(portal, "_wave01", new[] { minion.gameObject, minion.gameObject });
		Set(portal, "_wave01DelaysArr", new[] { 0.5f, 1f });
		return portal;
	}

	// A defend level's point the creeps go for, and the trigger the hero walks into to begin the waves.
	public static DefendPointTrigger DefendPoint(Vector3 position)
	{
		return Add<DefendPointTrigger>(Trigger("DefendPoint", position, 1f));
	}
	public static DefendWavesBeginTrigger WavesBegin(Vector3 position)
	{
		return Add<DefendWavesBeginTrigger>(Trigger("DefendWavesBegin", position, 1f));
	}

	public static Chest Chest(Vector3 position, int goldHeaps, int items)
	{
		var go = Trigger("Chest", position + Vector3.up * 0.5f, 0.6f);
		var chest = go.AddComponent<Chest>();
		Set(chest, "_numGoldHeapsToDrop", goldHeaps);
		Set(chest, "_numItemsToDrop", items);
		return chest;
	}

	// The player's ItemHandler as the start menu leaves it: its items, and the pick-ups that drop. A
	// pick-up's sparkle and its zoom to the HUD are effects; the zoom's clip calls the pick-up back.
	public static ItemHandler Loot(params string[] itemNames)
	{
		var handler = UnityEngine.Object.FindObjectOfType<ItemHandler>() ?? Add<ItemHandler>(new GameObject("ItemHandler"));
		foreach (string itemName in itemNames)
		{
			var item = Add<Item>(Child(handler.gameObject, itemName));
			Set(item, "_name", itemName);
			Set(item, "_uiSprite", Add<UISprite>(Child(item.gameObject, "Icon")));
		}
		Set(handler, "_goldPickupablePrefab", Pickup("GoldPickup"));
		Set(handler, "_itemPickupablePrefab", Pickup("ItemPickup"));
		return handler;
	}

	static GameObject Pickup(string name)
	{
		var go = Engine.Prefab(Trigger(name, Vector3.zero, 0.5f));
		var sparkle = Add<EffectItem>(Child(go, "Sparkle"));
		var zoom = Engine.Prefab(new GameObject("ZoomToHud"));
		zoom.AddComponent<EffectItem>();
		var clip = new AnimationClip { name = "Pickup", length = 0.5f };
		clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "GetPickedUpThenDestroy" });
		zoom.AddComponent<Animation>().clip = clip;
		var pickup = go.AddComponent<PickupableGeneric>();
		Set(pickup, "_effectPickupable", sparkle);
		Set(pickup, "_zoomToHudEffect", zoom);
		return go;
	}

	// The HUD's loot display: the level's gold and the items picked up.

	public static AggroGroup AggroGroup(params NPCGeneric[] members)
	{
		var group = new GameObject("AggroGroup");
		foreach (NPCGeneric member in members) member.transform.parent = group.transform;
		return group.AddComponent<AggroGroup>();
	}

	// A kinematic platform turning about its centre, marking the graph where it lies.
	public static OrbitingPlatform Platform(Vector3 position, float degreesPerSecond)
	{
		var go = Solid("Platform", position, new Vector3(8f, 1f, 8f), TerrainLayer);
		go.AddComponent<Rigidbody>().isKinematic = true;
		var platform = go.AddComponent<OrbitingPlatform>();
		Set(platform, "rotationDirectonSpeed", new Vector3(0f, degreesPerSecond, 0f));
		Set(platform, "_rbToOrbit", go.rigidbody);
		Set(platform, "_graphColliderArr", new[] { (BoxCollider)go.collider });
		return platform;
	}

	// A ragdoll prefab: a pelvis and a chest with bodies, as RagDollCreatorCustom makes them.
	public static GameObject RagDoll()
	{
		var go = Engine.Prefab(new GameObject("RagDoll"));
		var control = go.AddComponent<RagDollControl>();
		var pelvis = Child(go, "Bip01 Pelvis");
		pelvis.transform.localPosition = Vector3.up;
		pelvis.AddComponent<SphereCollider>().radius = 0.3f;
		pelvis.AddComponent<Rigidbody>();
		var chest = Child(go, "Bip01 Spine1");
		chest.transform.localPosition = Vector3.up * 1.5f;
		chest.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.3f, 0.3f);
		chest.AddComponent<Rigidbody>();
		control.Chest = chest;
		return go;
	}
}
