using System.Linq;
using UnityEngine;
using Xunit;

public class LevelObjectsTests : InLevelWith
{
	[Fact]
	public void BreakablesMarkTheGraphWhileStandingAndBreakIntoWhatFallsHitsOnceAndGoesOrStays()
	{
		BreakableNoReplace barrel = null, crate = null;
		BreakablePre tree = null, stump = null;
		Level(() =>
		{
			Scenes.Graph();
			barrel = Scenes.Breakable(new Vector3(5f, 0f, 0f), ImpactOnGraph.Obstacle, 20f);
			crate = Scenes.Breakable(new Vector3(-5f, 0f, 0f), ImpactOnGraph.BreakThroughTag, 20f);
			tree = Scenes.Tree(new Vector3(0f, 0f, 6f), ImpactOnGraph.Obstacle, 25f, true);
			stump = Scenes.Tree(new Vector3(-10f, 0f, 0f), ImpactOnGraph.NoImpact, 0f, false);
		});
		Pathfinding.Node[] nodes = AstarPath.active.graphs[0].nodes;
		Assert.Equal(32, nodes.Count(n => !n.walkable));
		Assert.Equal(16, nodes.Count(n => n.tags == (int)PathHelping.PathType.Break_Through));
		Hit(barrel, 10f);
		Assert.True(barrel.rigidbody.isKinematic);
		Hit(barrel, 30f);
		crate.GetKnockedBack(Vector3.zero, 5f, 3f, null);
		Assert.Equal(16, Marked());
		Assert.False(barrel.rigidbody.isKinematic || crate.rigidbody.isKinematic);

		KnockBackMeleeAttackWeapon weapon = Scenes.MeleeWeapon(Hero);
		Hero.transform.position = new Vector3(0f, 0f, 4f);
		Creep.transform.position = new Vector3(0f, 0f, 7.5f);
		weapon.SetToActive(true, new DataPackKnockBackMeleeAttack(Hero, Hero, Hero, Hero.EnemyTeams, 0f, 1f, DamageType.normal, 10f, 2f, Hero.transform.position));
		Engine.Run(0.2f);
		Assert.True(tree == null);
		Assert.Equal(0, Marked());
		Assert.Equal(75f, Creep.CurrentHealth);
		Assert.Equal(ActorState.BeingKnockedBack, Creep.State);
		stump.Die(null);
		Engine.Run(3f);
		Assert.Equal(75f, Creep.CurrentHealth);
		Assert.True(barrel == null && crate == null);
		Assert.Single(All<BreakablePost>());
		Assert.False(Walkable(new Vector3(-10f, 0f, 0f)));
	}

	[Fact]
	public void BouldersRollWhenStartedKnockBackAndDamageWhatTheyHitThenSinkAndVanish()
	{
		RollingBoulder boulder = null, lurking = null, knocked = null;
		RollingBoulderPedestal pedestal = null;
		BreakableNoReplace barrel = null;
		Level(() =>
		{
			Scenes.Graph();
			boulder = Scenes.Boulder(new Vector3(0f, 0f, 4f), "OnDamage", 20f);
			pedestal = Scenes.Pedestal(boulder);
			lurking = Scenes.Boulder(new Vector3(30f, 0f, 0f), "TargetInRange", 0f);
			knocked = Scenes.Boulder(new Vector3(-30f, 0f, 3f), "OnDamage", 0f);
			barrel = Scenes.Breakable(new Vector3(-30f, 0f, 0f), ImpactOnGraph.NoImpact, 100f);
			Scenes.BoulderSpawner(new Vector3(-45f, 0f, 20f), 1f);
		});
		Engine.Run(1.1f);
		Assert.Equal(2, All<RollingBoulder>().Count(b => b.name == "Boulder(Clone)" && b.Rolling));
		Creep.transform.position = new Vector3(0f, 0f, 9f);
		Hit(pedestal, 5f);
		Assert.True(boulder.Rolling);
		Engine.Run(0.3f);
		Assert.Equal(80f, Creep.CurrentHealth);
		Assert.Equal(ActorState.BeingKnockedBack, Creep.State);
		Engine.Run(4f);
		Assert.True(boulder == null);

		Assert.False(lurking.Rolling);
		Hero.transform.position = new Vector3(30f, 0f, -8f);
		knocked.GetKnockedBack(new Vector3(-30f, 0f, 6f), 5f, 0f, null);
		Engine.Run(0.3f);
		Assert.True(lurking.Rolling && knocked.Rolling);
		Assert.True(barrel == null || !barrel.rigidbody.isKinematic);
	}

	[Theory]
	[InlineData(TrapTimedAttackType.GenericProjectile)]
	[InlineData(TrapTimedAttackType.EnergyBeam)]
	[InlineData(TrapTimedAttackType.Chopper)]
	public void TrapsAttackTheNearestEnemyInRangeAfterTheirDelayWithTheirWeapon(TrapTimedAttackType attackType)
	{
		TrapTimedAttack trap = null;
		Level(() => trap = Scenes.Trap(new Vector3(0f, 0f, -6f), attackType, false));
		Engine.Run(0.4f);
		Assert.Equal(100f, Hero.CurrentHealth);
		Assert.Equal(Hero, trap.CurrentTarget);
		Engine.Run(1.6f);
		Assert.True(Hero.CurrentHealth < 95f);
		if (attackType != TrapTimedAttackType.GenericProjectile) return;
		Assert.Equal(90f, Hero.CurrentHealth);
		Engine.Run(1.5f);
		Assert.Equal(80f, Hero.CurrentHealth);
	}

	[Fact]
	public void AnUntargettableTrapTakesNoDamageATargettableOneDiesAndDropsLoot()
	{
		TrapTimedAttack post = null, turret = null;
		Level(() =>
		{
			Scenes.Loot("Sword");
			Scenes.Set(Object.FindObjectOfType<GlobalSettings>(), "_goldDropRate", 100f);
			post = Scenes.Trap(new Vector3(20f, 0f, 0f), TrapTimedAttackType.GenericProjectile, false);
			turret = Scenes.Trap(new Vector3(-20f, 0f, 0f), TrapTimedAttackType.GenericProjectile, true);
		});
		Hit(post, 1000f);
		Hit(turret, 1000f);
		Engine.Step();
		Assert.True(post != null && turret == null);
		Assert.Contains(All<PickupableGeneric>(), p => p.transform.position == new Vector3(-20f, 0f, 0f));
	}

	[Fact]
	public void AggroGroupsWakeAllTheirMembersPlatformsCarryTheirRidersAndDyingCreepsBecomeRagdolls()
	{
		NPCGeneric near = null, far = null, farther = null, rider = null;
		Level(() =>
		{
			Scenes.Graph();
			near = Scenes.Creep("Near", new Vector3(0f, 0f, -15f));
			far = Scenes.Creep("Far", new Vector3(0f, 0f, -40f));
			farther = Scenes.Creep("Farther", new Vector3(5f, 0f, -45f));
			Scenes.AggroGroup(near, far, farther);
			Scenes.Platform(new Vector3(30f, 0.5f, 0f), 90f);
			rider = Scenes.Creep("Rider", new Vector3(33f, 1f, 0f));
			Scenes.Set(All<NPCGeneric>().First(n => n.name == "Creep"), "_ragDollPrefab", Scenes.RagDoll());
		});
		Engine.Run(1f);
		Assert.All(new[] { near, far, farther }, m => Assert.Equal(Hero, m.CurrentTarget));
		Assert.Empty(All<AggroGroup>());
		Assert.InRange(Vector3.Distance(new Vector3(30f, 1f, -3f), rider.transform.position), 0f, 0.3f);

		Hit(Creep, 1000f);
		RagDollControl ragDoll = Object.FindObjectOfType<RagDollControl>();
		Assert.Equal(Creep, ragDoll.Actor);
		Assert.All(ragDoll.GetComponentsInChildren<Rigidbody>(), rb => Assert.True(rb.velocity.y > 0f));
		Engine.Run(11f);
		Assert.True(ragDoll == null);
	}
}
