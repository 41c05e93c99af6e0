/*
 * Checks the level's interactive objects where the scene places them: breakables, boulders, timed
 * traps, the aggro group, the moving platform, ragdolls and the camera zone. Each test finds its
 * objects by type or name and places the hero or a creep beside them. It then hits or knocks the
 * objects and advances simulated time before asserting on health, actor state, the walkable graph
 * and whether objects were destroyed. Creeps that serve only as targets get an aggro range of 0,
 * so they stay where they are put. The trap tests reload the level through Load with a private
 * field changed in the callback.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The level's objects, met where the level places them.
public class LevelObjectsTests : InLevel
{
	[Fact]
	public void TheBarrelAndTheTreeMarkTheGraphWhileStandingAndBreakIntoWhatFallsHitsOnceAndStays()
	{
		BreakableNoReplace barrel = Object.FindObjectOfType<BreakableNoReplace>();
		BreakablePre tree = Object.FindObjectOfType<BreakablePre>();
		Vector3 barrelAt = barrel.transform.position, treeAt = tree.transform.position;
		// While standing, the barrel and the tree block the walkable graph where they stand.
		Assert.False(Walkable(barrelAt) || Walkable(treeAt));
		// 10 damage makes the barrel kinematic without breaking it. A further 30 breaks it, frees
		// its spot in the graph and turns isKinematic off again.
		Hit(barrel, 10f);
		Assert.True(barrel.rigidbody.isKinematic);
		Hit(barrel, 30f);
		Assert.True(Walkable(barrelAt));
		Assert.False(barrel.rigidbody.isKinematic);

		// knocked by a blow (that strikes the trunk too), the tree falls before it onto the creep standing there
		Creep.AggroRange = 0f;
		// The creep stands 1.5 units in front of the tree, opposite the blow's origin 2 units
		// behind it, so the falling tree lands on the creep.
		Creep.transform.position = treeAt + Vector3.forward * 1.5f;
		tree.GetKnockedBack(treeAt + Vector3.back * 2f, 10f, 2f, null);
		Engine.Step();
		// One frame after the tree is knocked, the same blow is given to the BreakablePost.
		Object.FindObjectOfType<BreakablePost>().GetKnockedBack(treeAt + Vector3.back * 2f, 10f, 2f, null);
		Engine.Run(0.2f);
		Assert.True(tree == null);
		// The fall leaves the creep at 75 and knocked back. Three seconds later its health is
		// still 75, the barrel is destroyed, and the single post still blocks the graph.
		Assert.Equal(75f, Creep.CurrentHealth);
		Assert.Equal(ActorState.BeingKnockedBack, Creep.State);
		Engine.Run(3f);
		Assert.Equal(75f, Creep.CurrentHealth);
		Assert.True(barrel == null);
		Assert.False(Walkable(Assert.Single(All<BreakablePost>()).transform.position));
	}

	[Fact]
	public void BouldersRollWhenStartedKnockBackAndDamageWhatTheyHitThenSinkAndVanish()
	{
		RollingBoulder boulder = Named<RollingBoulder>("Boulder").Single(), lurking = Named<RollingBoulder>("LurkingBoulder").Single();
		Engine.Run(2.1f);
		// Within 2.1 s, two spawned boulders are rolling on their own.
		Assert.Equal(2, All<RollingBoulder>().Count(b => b.name == "SpawnedBoulder(Clone)" && b.Rolling));
		Creep.AggroRange = 0f;
		Creep.transform.position = boulder.transform.position + new Vector3(0f, -1f, -5f);
		// Hitting the pedestal starts its boulder. The creep placed 5 units ahead of it and 1
		// below is hit within 0.3 s, dropping to 80 health and knocked back. Within 4 s the
		// boulder has been destroyed.
		Hit(Object.FindObjectOfType<RollingBoulderPedestal>(), 5f);
		Assert.True(boulder.Rolling);
		Engine.Run(0.3f);
		Assert.Equal(80f, Creep.CurrentHealth);
		Assert.Equal(ActorState.BeingKnockedBack, Creep.State);
		Engine.Run(4f);
		Assert.True(boulder == null);

		Assert.False(lurking.Rolling);
		// The lurking boulder starts rolling within 0.3 s of the hero being put 8 units from it.
		Hero.transform.position = lurking.transform.position + new Vector3(0f, -1f, -8f);
		Engine.Run(0.3f);
		Assert.True(lurking.Rolling);
	}

	[Theory]
	[InlineData(TrapTimedAttackType.GenericProjectile)]
	[InlineData(TrapTimedAttackType.EnergyBeam)]
	[InlineData(TrapTimedAttackType.Chopper)]
	public void TheTrapAttacksTheNearestEnemyInRangeAfterItsDelayWithItsWeapon(TrapTimedAttackType attackType)
	{
		// The level is reloaded with the trap's private _attackType set by the callback, so one
		// test body covers all three weapons.
		Load(() => Scenes.Set(Object.FindObjectOfType<TrapTimedAttack>(), "_attackType", attackType));
		TrapTimedAttack trap = Object.FindObjectOfType<TrapTimedAttack>();
		Hero.transform.position = trap.transform.position + new Vector3(0f, 0f, 6f);
		OtherCreep.AggroRange = 0f;
		OtherCreep.transform.position = trap.transform.position + new Vector3(1.5f, 0f, 6f); // the trap's own team, beside the hero
		// No damage lands in the first 0.4 s, although the hero is already the target. By 2 s the
		// hero has lost more than 5, while the creep on the trap's team is untouched.
		Engine.Run(0.4f);
		Assert.Equal(100f, Hero.CurrentHealth);
		Assert.Equal(Hero, trap.CurrentTarget);
		Engine.Run(1.6f);
		Assert.True(Hero.CurrentHealth < 95f);
		Assert.Equal(100f, OtherCreep.CurrentHealth);
		if (attackType == TrapTimedAttackType.EnergyBeam)
		{
			Hero.transform.position += new Vector3(0f, 0f, 30f); // out of range: the trap loses its target while its beam is on, then dies
			Engine.Run(1f);
			Assert.Equal(ActorState.FinishingEnergyBeam, trap.State);
			Hit(trap, 1000f);
			Engine.Step();
			Assert.True(trap == null);
		}
		// Only the projectile is checked for its rhythm: 10 damage per shot, with a second shot
		// within a further 1.5 s.
		if (attackType != TrapTimedAttackType.GenericProjectile) return;
		Assert.Equal(90f, Hero.CurrentHealth);
		Engine.Run(1.5f);
		Assert.Equal(80f, Hero.CurrentHealth);
	}

	[Fact]
	public void AnUntargettableTrapTakesNoDamageATargettableOneDiesAndDropsLoot()
	{
		// With _goldDropRate set to 100 before the load, the trap's death leaves a pickup at its
		// exact position.
		Load(() => Scenes.Set(Object.FindObjectOfType<GlobalSettings>(), "_goldDropRate", 100f));
		TrapTimedAttack trap = Object.FindObjectOfType<TrapTimedAttack>();
		Vector3 at = trap.transform.position;
		// While _invincibleUntargettable is set, 1000 damage leaves the trap alive. Once it is
		// cleared, the same blow destroys the trap.
		Scenes.Set(trap, "_invincibleUntargettable", true);
		Hit(trap, 1000f);
		Engine.Step();
		Assert.True(trap != null);
		Scenes.Set(trap, "_invincibleUntargettable", false);
		Hit(trap, 1000f);
		Engine.Step();
		Assert.True(trap == null);
		Assert.Contains(All<PickupableGeneric>(), p => p.transform.position == at);
	}

	[Fact]
	public void TheAggroGroupWakesAllItsMembersThePlatformCarriesItsRiderAndADyingCreepBecomesARagdoll()
	{
		NPCGeneric[] members = Named<NPCGeneric>("GroupCreep");
		NPCGeneric rider = Named<NPCGeneric>("Rider").Single();
		Hero.transform.position = members[0].transform.position + new Vector3(0f, 0f, -6f);
		// One second near the first member sets every member on the hero, and no AggroGroup is
		// left. The rider meanwhile is within 0.3 of (40, 0.2, 7).
		Engine.Run(1f);
		Assert.All(members, m => Assert.Equal(Hero, m.CurrentTarget));
		Assert.Empty(All<AggroGroup>());
		Assert.InRange(Vector3.Distance(new Vector3(40f, 0.2f, 7f), rider.transform.position), 0f, 0.3f);

		// Killing the rider spawns a RagDollControl for it whose rigidbodies all start moving
		// upward. The ragdoll is destroyed within 11 s.
		Hit(rider, 1000f);
		RagDollControl ragDoll = Object.FindObjectOfType<RagDollControl>();
		Assert.Equal(rider, ragDoll.Actor);
		Assert.All(ragDoll.GetComponentsInChildren<Rigidbody>(), rb => Assert.True(rb.velocity.y > 0f));
		Engine.Run(11f);
		Assert.True(ragDoll == null);
	}

	[Fact]
	public void LeavingTheCameraZoneGivesTheMainCameraItsOwnViewBackAndAGroundTapWalksTheHero()
	{
		Vector3 zone = Position("CameraZone");
		// The hero starts 3 units before the zone, and a tap 3 past it walks the hero through.
		// After 3 s the camera's field of view is back at 60 and its pitch at 50.2, to 3 and 1
		// decimal places. A further tap 7 past the zone walks the hero to within 0.1 of that
		// point.
		Walk(zone + Vector3.back * 3f);
		Touches.Tap(OnScreen(zone + Vector3.forward * 3f));
		Engine.Run(3f);
		Assert.Equal(60f, Camera.main.fieldOfView, 3);
		Assert.Equal(50.2f, Camera.main.transform.eulerAngles.x, 1);
		Touches.Tap(OnScreen(zone + Vector3.forward * 7f));
		Engine.Run(1.5f);
		Assert.True(Vector3.Distance(zone + Vector3.forward * 7f, Hero.transform.position) < 0.1f);
	}

	[Fact]
	public void TheHeroStepsOntoThePlatformRidesItAndWalksOffIt()
	{
		// The rider is made passive. The tap lands on the platform at height 0.2, and a second
		// later the hero has been carried more than 2 units. A tap at (30, 0, 10) then walks the
		// hero off.
		Named<NPCGeneric>("Rider").Single().AggroRange = 0f;
		Walk(new Vector3(32f, 0f, 10f));
		Touches.Tap(OnScreen(new Vector3(37f, 0.2f, 10f)));
		Engine.Run(2f);
		Vector3 standing = Hero.transform.position;
		Assert.Equal(0.2f, standing.y, 2);
		Engine.Run(1f);
		Assert.True(Vector3.Distance(standing, Hero.transform.position) > 2f); // carried round
		Touches.Tap(OnScreen(new Vector3(30f, 0f, 10f)));
		Engine.Run(4f);
		Assert.True(Vector3.Distance(new Vector3(30f, 0f, 10f), Hero.transform.position) < 0.1f);
	}
}
