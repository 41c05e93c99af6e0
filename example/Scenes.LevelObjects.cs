// The objects the in-game level places besides its hero, creeps and triggers, each once, along a detour
// south of the start and out of reach of it: the walk graph, power-up, breakable and tree, boulders,
// trap, the spawn portal with the defend point and its waves' trigger, chest, aggro group, orbiting
// platform, the camera zone, music, announcement and cut-scene triggers, the tap-to-move and fire ball
// hold tutorials, and the group whose creeps' deaths complete the level; each built with the serialized
// fields its scene or prefab holds.
using System;
using Pathfinding;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The defend point is 10 units north of the portal. The waves' trigger is 12 units east of the
	/// defend point.
	/// </summary>
	public static readonly Vector3 PortalPosition = new Vector3(-40f, 0f, -40f), DefendPointPosition = new Vector3(-40f, 0f, -30f),
		WavesBeginPosition = new Vector3(-28f, 0f, -30f);

	static void BuildLevelObjects()
	{
		var astar = Add<AstarPath>(new GameObject("A*"));
		astar.graphs = new NavGraph[] { new GridGraph(100, 100, 1f, Vector3.zero) };

		Set(Trigger<TutorialTrigger>("TutorialTriggerTapToMove", new Vector3(0f, 0f, -20f)), "_tutorialPopup", TutorialPopup.TapToMove);
		Set(Trigger<TutorialTrigger>("TutorialTriggerFireBallHold", new Vector3(-10f, 0f, -20f)), "_tutorialPopup", TutorialPopup.FireBallHold);
		// 2 tall and centred 1 up, so it stands on the ground 8 units south of its tutorial
		// trigger.
		Solid("FireBallHoldTarget", new Vector3(-10f, 1f, -28f), new Vector3(1f, 2f, 1f)).AddComponent<FireBallHoldAnimatedKnockBackChecker>();
		PowerUp("Armor", 50f, 3f, new Vector3(10f, 0f, -20f));
		Chest(new Vector3(20f, 0f, -20f), 2, 1);
		// Next to the chest at (20, -20).
		Breakable(new Vector3(19.5f, 0f, -21.5f), ImpactOnGraph.Obstacle, 20f);
		Tree(new Vector3(30f, 0f, -30f), ImpactOnGraph.Obstacle, 25f);
		// Its pedestal sits 1 unit below the boulder's centre, on the ground under it.
		Pedestal(Boulder("Boulder", new Vector3(0f, 0f, -40f), "OnDamage", 20f));
		Boulder("LurkingBoulder", new Vector3(-20f, 0f, -45f), "TargetInRange", 0f);
		BoulderSpawner(new Vector3(-45f, 0f, 40f), 2f);
		Trap(new Vector3(40f, 0f, -25f), TrapTimedAttackType.GenericProjectile);
		Portal();
		AggroGroup(Creep("GroupCreep", new Vector3(25f, 0f, 30f)), Creep("GroupCreep", new Vector3(35f, 0f, 35f)));
		// The top is at -0.3 + 0.5 = 0.2, the height the rider starts at. The rider is 3 units off
		// the centre, inside the platform's 4-unit half-width.
		Platform(new Vector3(40f, -0.3f, 10f), 90f);
		var rider = Creep("Rider", new Vector3(43f, 0.2f, 10f));
		rider.AggroRange = 8f;
		Set(rider, "_ragDollPrefab", RagDoll());

		CameraZone(new Vector3(10f, 0f, 25f));
		Set(Trigger<MusicTrigger>("MusicTrigger", new Vector3(-10f, 0f, 25f)), "_backGroundMusic", BackGroundMusic.BossFightJackal);
		Set(Trigger<TriggerAnnouncement>("TriggerAnnouncement", new Vector3(20f, 0f, -10f)), "_announcementText", "The bridge is out");
		Trigger<CutSceneTrigger>("CutSceneTrigger", new Vector3(0f, 0f, 25f));
		// Collects only the NPCGeneric objects that exist when this line runs, so every creep must
		// be made before it.
		Set(Add<LevelCompleteGroup>(new GameObject("BossGroup")), "_levelCompleteNPCArr", UnityEngine.Object.FindObjectsOfType<NPCGeneric>());
	}

	// Sets a serialized field of an enum type the class keeps private, by the value's name.
	static void SetEnum(object target, string field, string value)
	{
		// Reads the current value to learn the enum type, so the field must already hold a value.
		// Enum.Parse throws on a name the enum does not have.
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

	static void PowerUp(string buffType, float bonus, float duration, Vector3 position)
	{
		// Hangs 1 unit above the given point with a 0.5 radius. The object is named from the buff,
		// for example "PowerUpArmor".
		var powerUp = Add<PowerUpGeneric>(Trigger("PowerUp" + buffType, position + Vector3.up, 0.5f));
		SetEnum(powerUp, "buffType", buffType);
		Set(powerUp, "_bonus", bonus);
		Set(powerUp, "_duration", duration);
	}

	// The wielder's weapon: a trigger box held before it, solid only while it is swung.
	static void MeleeWeapon(NPCGeneric wielder)
	{
		var go = Child(wielder.gameObject, "Weapon");
		// 1.5 units in front of the wielder at height 1. The box is 3 wide and starts disabled.
		go.transform.localPosition = new Vector3(0f, 1f, 1.5f);
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(3f, 2f, 2f);
		box.isTrigger = true;
		box.enabled = false;
		Set(wielder, "_meleeWeapon", go.AddComponent<KnockBackMeleeAttackWeapon>());
	}

	// A barrel: a box with a kinematic body that marks the graph while it stands.
	static void Breakable(Vector3 position, ImpactOnGraph impact, float damageToBreak)
	{
		// Raised by half its unit size, so it rests on the ground.
		var go = Solid("Breakable", position + Vector3.up * 0.5f, Vector3.one);
		go.AddComponent<Rigidbody>();
		var breakable = go.AddComponent<BreakableNoReplace>();
		Set(breakable, "_initialImpactOnGraph", impact);
		Set(breakable, "_damageRequiredToBreak", damageToBreak);
	}

	// A tree standing whole until it breaks into its fallen trunk (the BreakablePost prefab), which stays
	// as an obstacle on the graph where it lies.
	static void Tree(Vector3 position, ImpactOnGraph impact, float onHitDamage)
	{
		var post = Engine.Prefab(new GameObject("Trunk", typeof(BoxCollider), typeof(Rigidbody)));
		((BoxCollider)post.collider).size = new Vector3(1f, 4f, 1f);
		((BoxCollider)post.collider).center = Vector3.up * 2f;
		Set(post.AddComponent<BreakablePost>(), "_useSecondaryColliderMassive", false);
		post.AddComponent<HandleGraphAndRushKnockBack>();
		var go = Solid("Tree", position, new Vector3(1f, 4f, 1f));
		((BoxCollider)go.collider).center = Vector3.up * 2f;
		var tree = go.AddComponent<BreakablePre>();
		Set(tree, "_breakablePostPrefab", post);
		Set(tree, "_initialImpactOnGraph", impact);
		Set(tree, "_onHitDamage", onHitDamage);
		Set(tree, "_fadeOutAfterBreak", false);
		Set(tree, "_breakOnDamage", true);
		Set(tree, "_damageToBreak", 10f);
		Set(tree, "_useKnockBackForcesFromImpact", true);
		Set(tree, "_postBreakImpactOnGraphImmoveables", ImpactOnGraph.Obstacle);
	}

	// A boulder on the boulder layer, with the trigger that finds what it rolls into.
	static RollingBoulder Boulder(string name, Vector3 position, string initiateCondition, float damage)
	{
		var go = new GameObject(name) { layer = 15 };
		// 1 unit up with a radius of 1, so it rests on the ground. The hit trigger shares layer 15
		// and the centre.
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

	static void Pedestal(RollingBoulder boulder)
	{
		var go = Solid("Pedestal", boulder.transform.position - Vector3.up, new Vector3(2f, 0.2f, 2f));
		Set(go.AddComponent<RollingBoulderPedestal>(), "_rollingBoulder", boulder);
	}

	static void BoulderSpawner(Vector3 position, float interval)
	{
		// A whole boulder is built at the spawner's point and then used as the prefab that the
		// spawner copies.
		var prefab = Boulder("SpawnedBoulder", position, "OnDamage", 0f).gameObject;
		Engine.Prefab(prefab);
		var spawner = Add<RollingBoulderSpawner>(new GameObject("BoulderSpawner"));
		spawner.transform.position = position + Vector3.up;
		Set(spawner, "_boulderPrefab", prefab);
		Set(spawner, "_spawnInterval", interval);
	}

	// A trap post: an actor of the creeps' team that attacks the nearest enemy in range (10 m: the range is
	// taken as a squared one); targettable, so that the level's enemies can all be killed.
	static void Trap(Vector3 position, TrapTimedAttackType attackType)
	{
		var go = new GameObject("Trap") { layer = ActorLayer };
		go.transform.position = position;
		var capsule = go.AddComponent<CapsuleCollider>();
		// 1.6 tall and centred at 0.8, so the capsule stands from the ground up.
		capsule.center = Vector3.up * 0.8f;
		capsule.height = 1.6f;
		var trap = go.AddComponent<TrapTimedAttack>();
		SetEnum(trap, "_targettingMode", "EnemyActors");
		Set(trap, "_attackType", attackType);
		Set(trap, "_attackCooldown", 2f);
		Set(trap, "_initialAttackDelay", 0.5f);
		// 100 is 10 squared.
		Set(trap, "_aggroRange", 100f);
		Set(trap, "_friendlyFire", false);
		Set(trap, "_damagePerPowerLevelArr", new[] { 10f });
		Set(trap, "_healthPerPowerLevelArr", new[] { 50f });
		Set(trap, "_invincibleUntargettable", false);
	}

	// The spawn portal: it spawns the creep prefab at its spawn point toward the hero who comes near, and,
	// the level holding a defend point, its waves make for that point once the hero walks into the waves'
	// trigger; its creeps turn only on an enemy close by.
	static void Portal()
	{
		// Built at the origin and made a prefab. The portal and both waves spawn copies of it.
		var minion = Creep("Minion", Vector3.zero);
		Engine.Prefab(minion.gameObject);
		var go = new GameObject("SpawnPortal") { layer = ActorLayer };
		go.transform.position = PortalPosition;
		((BoxCollider)go.AddComponent(typeof(BoxCollider))).size = new Vector3(2f, 3f, 2f);
		var spawnPoint = Child(go, "SpawnPoint");
		// 2 units in front of the portal along +z.
		spawnPoint.transform.localPosition = new Vector3(0f, 0f, 2f);
		var portal = go.AddComponent<SpawnPortal>();
		Set(portal, "_npcsToSpawnPrefabs", new[] { minion.gameObject });
		Set(portal, "_spawnPointGO", spawnPoint);
		Set(portal, "_spawnCooldown", 0.5f);
		Set(portal, "_spawnAggroRange", 15f);
		Set(portal, "_minionAggroRange", 8f);
		Set(portal, "_localMaxMinionsPerPowerLevelArr", new[] { 2 });
		Set(portal, "_portalHealthPerPowerLevelArr", new[] { 100f });
		foreach (string minionArr in new[] { "Health", "Damage", "SpeedMult" })
		{
			Set(portal, "_minionGlobalOverride" + minionArr + "PerPowerLevel", true);
		}
		// Two minion health values, 40 and 80. The other minion arrays hold one value each.
		Set(portal, "_minionHealthPerPowerLevelArr", new[] { 40f, 80f });
		Set(portal, "_minionDamagePerPowerLevelArr", new[] { 5f });
		Set(portal, "_minionSpeedMultPerPowerLevelArr", new[] { 1f });
		Set(portal, "_wave01", new[] { minion.gameObject, minion.gameObject });
		// One delay per spawn in the wave, so this array matches the wave's length of two.
		Set(portal, "_wave01DelaysArr", new[] { 0.5f, 1f });
		Set(portal, "_wave02", new[] { minion.gameObject });
		Set(portal, "_wave02DelaysArr", new[] { 0.5f });
		Trigger<DefendPointTrigger>("DefendPointTrigger", DefendPointPosition);
		Trigger<DefendWavesBeginTrigger>("DefendWavesBeginTrigger", WavesBeginPosition);
	}

	static void Chest(Vector3 position, int goldHeaps, int items)
	{
		// A 0.6-radius trigger half a unit above the ground.
		var chest = Trigger("Chest", position + Vector3.up * 0.5f, 0.6f).AddComponent<Chest>();
		Set(chest, "_numGoldHeapsToDrop", goldHeaps);
		Set(chest, "_numItemsToDrop", items);
	}

	// The player's ItemHandler as the start menu leaves it: its items, and the pick-ups that drop. A
	// pick-up's sparkle and its zoom to the HUD are effects; the zoom's clip calls the pick-up back.
	// Kept from level to level, it gets the level's items once.
	static ItemHandler Loot(params string[] itemNames)
	{
		var handler = UnityEngine.Object.FindObjectOfType<ItemHandler>() ?? Add<ItemHandler>(new GameObject("ItemHandler"));
		foreach (string itemName in itemNames)
		{
			// Items already under the handler are skipped, so a handler kept from an earlier level
			// never holds two items of one name.
			if (handler.transform.Find(itemName) != null) continue;
			var item = Add<Item>(Child(handler.gameObject, itemName));
			Set(item, "_name", itemName);
			Set(item, "_uiSprite", Add<UISprite>(Child(item.gameObject, "Icon")));
		}
		// The pick-up prefabs are made again on each call.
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
		var clip = new AnimationClip { name = "Pickup" };
		// The x scale shrinks from 1 to 0 in 0.5 s, and the event at 0.5 s fires as the shrink
		// ends.
		clip.SetCurve("", typeof(Transform), "localScale.x", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0f)));
		clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "GetPickedUpThenDestroy" });
		zoom.AddComponent<Animation>().clip = clip;
		var pickup = go.AddComponent<PickupableGeneric>();
		Set(pickup, "_effectPickupable", sparkle);
		Set(pickup, "_zoomToHudEffect", zoom);
		return go;
	}

	static void AggroGroup(params NPCGeneric[] members)
	{
		var group = new GameObject("AggroGroup");
		foreach (NPCGeneric member in members)
		{
			member.AggroRange = 8f;
			// Members are moved under the group before AggroGroup is added, so its Awake already
			// finds them as children.
			member.transform.parent = group.transform;
		}
		group.AddComponent<AggroGroup>();
	}

	// A kinematic platform turning about its centre, its top a step above the ground (the hero steps onto
	// it), marking the graph where it lies.
	static void Platform(Vector3 position, float degreesPerSecond)
	{
		// On the terrain layer, with its top half a unit above the given point.
		var go = Solid("Platform", position, new Vector3(8f, 1f, 8f), TerrainLayer);
		go.AddComponent<Rigidbody>().isKinematic = true;
		var platform = go.AddComponent<OrbitingPlatform>();
		Set(platform, "rotationDirectonSpeed", new Vector3(0f, degreesPerSecond, 0f));
		Set(platform, "_rbToOrbit", go.rigidbody);
		Set(platform, "_graphColliderArr", new[] { (BoxCollider)go.collider });
	}

	// A ragdoll prefab: a pelvis and a chest with bodies, as RagDollCreatorCustom makes them.
	static GameObject RagDoll()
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

	// A camera zone: inside it the camera moves from the zone's zero point to a nearer view looking at the
	// hero, and back to the hero's usual view (the main camera's offset, rotation and field of view) on leaving.
	static void CameraZone(Vector3 position)
	{
		var trigger = Trigger<CameraMiniTransitionTrigger>("CameraZone", position);
		trigger.transform.parent = new GameObject("CameraZoneParent").transform;
		Transform zero = Child(trigger.gameObject, "Zero").transform, near = Child(trigger.gameObject, "Near").transform;
		Transform back = Child(trigger.gameObject, "Back").transform;
		Camera main = Camera.main;
		// 6 up and 4 south of the zone's zero point, looking at a point 1 above it.
		near.position = zero.position + new Vector3(0f, 6f, -4f);
		near.LookAt(zero.position + Vector3.up);
		// Keeps the main camera's offset from the hero. A camera at (0, 12, -10) with the hero at
		// the origin puts back 12 up and 10 south of zero. This needs a HeroControl and a tagged
		// main camera.
		back.position = zero.position + main.transform.position - UnityEngine.Object.FindObjectOfType<HeroControl>().transform.position;
		back.rotation = main.transform.rotation;
		Set(trigger, "_zeroPosition", zero);
		Set(trigger, "_newPosition", near);
		Set(trigger, "_returnPosition", back);
		Set(trigger, "_returnFov", main.fieldOfView);
	}
}
