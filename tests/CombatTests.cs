/*
 * Tests of combat in the loaded level. InLevel loads the in-game scene before every test and
 * offers helpers to cast, move the hero, step the frame loop and find objects; each test class
 * under it drives one part of play. Spells go through SpellController.Instance with a data pack
 * naming the hero as caster, its enemy teams and the damage. Engine.Run then advances time, and
 * the asserts check health, state, position and which objects remain. The numbers rest on creeps
 * starting at 100 health, as TheLevelStartsCleanly checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The in-game scene the program loads, with its hero at the origin, two creeps ahead of it and the
// level's objects out of their reach.
public abstract class InLevel : Play
{
	protected HeroControl Hero;
	protected NPCGeneric[] Creeps;

	/// <summary>
	/// xUnit makes a new instance for every [Fact], so each test starts on a newly loaded level
	/// with no tuning.
	/// </summary>
	protected InLevel()
	{
		Load(() => { });
	}

	// The level loaded, tune changing its objects' settings before they wake (as another level's scene would hold them).
	protected void Load(System.Action tune)
	{
		// tune runs right after the InGame scene is built, so its changes are in place when the
		// next Step wakes the objects; other scenes are built as they are.
		Engine.SceneBuilder = name => { Scenes.Build(name); if (name == Scenes.InGame) tune(); };
		Engine.LoadLevel(Scenes.InGame);
		Engine.Step();
		Hero = HeroControl.Instance;
		// Every component named Creep; Creep and OtherCreep are the first two of them.
		Creeps = Named<NPCGeneric>("Creep");
	}

	protected NPCGeneric Creep { get { return Creeps[0]; } }
	protected NPCGeneric OtherCreep { get { return Creeps[1]; } }

	/// <summary>
	/// A channelFraction of 0 casts uncharged; maxDistance is 50 unless given, and SpellTests
	/// passes 5 to leave a far creep out of reach.
	/// </summary>
	protected void CastFireball(Vector3 at, float channelFraction, float maxDistance = 50f)
	{
		SpellController.Instance.CastFireball(new DataPackFireball(Hero, Hero, Hero, Hero.EnemyTeams, Hero.TotalDamage, 1f, DamageType.fire,
			Hero, Hero.GetCastPosition(), at, channelFraction, maxDistance, false));
	}

	/// <summary>
	/// Moves the hero at once, then runs 0.1 s so that what it touches there, such as a pickup,
	/// takes effect.
	/// </summary>
	protected void Walk(Vector3 position) { Hero.transform.position = position; Engine.Run(0.1f); }
	/// <summary>
	/// Counts 0.02 s per step and stops at whichever comes first, done or the time: 1 s gives at
	/// most 50 steps.
	/// </summary>
	protected static void RunUntil(System.Func<bool> done, float seconds) { for (float t = 0f; t < seconds && !done(); t += 0.02f) Engine.Step(); }
	protected static T[] Named<T>(string name) where T : Component { return All<T>().Where(c => c.name == name).ToArray(); }
	protected static Vector3 Position(string name) { return GameObject.Find(name).transform.position; }
	/// <summary>
	/// The main camera's screen position, with the depth dropped.
	/// </summary>
	protected static Vector2 OnScreen(Vector3 world) { Vector3 p = Camera.main.WorldToScreenPoint(world); return new Vector2(p.x, p.y); }
	/// <summary>
	/// Whether the pathfinding node nearest the position is walkable.
	/// </summary>
	protected static bool Walkable(Vector3 position) { return AstarPath.active.GetNearest(position, null).node.walkable; }
	/// <summary>
	/// The hero is both the one who deals the hit and the one credited with it.
	/// </summary>
	protected static void Hit(ITakeDamage target, float damage) { target.TakeDamage(HeroControl.Instance, damage, DamageType.normal, HeroControl.Instance, Vector3.zero); }
	protected static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
}

public class CombatTests : InLevel
{
	[Fact]
	public void TheLevelStartsCleanly()
	{
		Engine.Run(1f);
		// After a second, no logged line begins with Exception or Error.
		Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception") || l.StartsWith("Error"));
		Assert.Equal(2, Creeps.Length);
		Assert.Equal(100f, Creep.CurrentHealth);
	}
}

public class SpellTests : InLevel
{
	[Fact]
	public void AFireballFliesToACreepExplodesAndDamagesIt()
	{
		Vector3 start = Creep.transform.position;
		CastFireball(Creep.GetEyePosition(), 0f);
		var fireball = Object.FindObjectOfType<Fireball>();
		Engine.Run(0.1f);
		// After 0.1 s the fireball has already moved ahead toward the creeps.
		Assert.True(fireball.transform.position.z > 0f);
		Engine.Run(5f);
		// The uncharged fireball takes exactly TotalDamage and leaves the creep within 0.1 of
		// where it stood.
		Assert.Equal(100f - Hero.TotalDamage, Creep.CurrentHealth, 3);
		Assert.True(Vector3.Distance(start, Creep.transform.position) < 0.1f);
		Assert.True(fireball == null);
	}

	[Fact]
	public void AChannelledFireballKnocksBackAndFriendsAndFarTargetsAreSpared()
	{
		// A Team A creep behind the hero at z -6, initialized after its team is set.
		var friend = Scenes.Creep("Friend", new Vector3(0f, 0f, -6f));
		friend.Team = Team.A;
		friend.Initialize();
		CastFireball(friend.GetEyePosition(), 0f);
		// A max distance of 5 leaves the second creep out of reach.
		CastFireball(Creeps[1].GetEyePosition(), 0f, 5f);
		// Half channelled, this fireball knocks the first creep back past z 13.
		CastFireball(Creep.GetEyePosition(), 0.5f);
		Engine.Run(3f);
		Assert.Equal(100f, friend.CurrentHealth);
		Assert.Equal(100f, Creeps[1].CurrentHealth);
		Assert.True(Creep.CurrentHealth < 100f);
		Assert.True(Creep.transform.position.z > 13f);
		Assert.Empty(Object.FindObjectsOfType<Fireball>());
	}

	[Fact]
	public void AFrostNovaDamagesChillsAndFreezesTheEnemiesItReaches()
	{
		// The creep stands 3 ahead of the hero's nova, and AggroRange 0 keeps it from closing in.
		Creep.transform.position = new Vector3(0f, 0f, 3f);
		Creep.AggroRange = 0f;
		SpellController.Instance.CastFrostNova(new DataPackFrostNova(Hero, Hero, Hero, Hero.EnemyTeams, Hero.TotalDamage, 1f, DamageType.ice, Hero.transform.position));
		Engine.Run(0.5f);
		Assert.Equal(100f - Hero.TotalDamage, Creep.CurrentHealth, 3);
		Assert.Equal(ActorState.Frozen, Creep.State);
		Assert.NotNull(Creep.GetBuffFromCollection(BuffType.ColdSlow));
		Assert.Equal(0.5f, Creep.SpeedMult, 3);
		// The other creep is out of the nova's reach.
		Assert.Equal(100f, Creeps[1].CurrentHealth);
		Assert.Empty(Object.FindObjectsOfType<FrostNova>());
		Engine.Run(2f);
		// The freeze ends within 2.5 s, and the chill within 4.5 s.
		Assert.Equal(ActorState.Idle, Creep.State);
		Engine.Run(2f);
		Assert.Null(Creep.GetBuffFromCollection(BuffType.ColdSlow));
		Assert.Equal(1f, Creep.SpeedMult, 3);
	}
}

public class FireWallTests : InLevel
{
	[Fact]
	public void AFireWallIsLaidAlongItsPointsSetsCreepsOnFireAndIsRemoved()
	{
		// The points make two legs, 8 and 18 long, and the wall laid along them ends up as 10
		// sections.
		var points = new System.Collections.Queue(new object[] { new Vector3(-4f, 0f, 12f), new Vector3(4f, 0f, 12f), new Vector3(4f, 0f, 30f) });
		SpellControlFireWall fireWall = SpellController.Instance.CastFireWall(new DataPackFirewall(Hero, Hero, Hero, Hero.EnemyTeams, Hero.TotalDamage, 1f,
			DamageType.fire, Hero, points));
		Engine.Run(3f);
		Assert.Equal(10, Object.FindObjectsOfType<FireWallSection>().Length);
		Assert.NotNull(Creep.GetBuffFromCollection(BuffType.OnFire));
		// The burning creep has lost at least half its health but is still alive.
		Assert.InRange(Creep.CurrentHealth, 1f, 50f);

		fireWall.DestroyFireWall();
		// One step after DestroyFireWall, every section is gone.
		Engine.Step();
		Assert.Empty(Object.FindObjectsOfType<FireWallSection>());
	}
}

public class MoreSpellTests : InLevel
{
	[Fact]
	public void AnExplosionGrowsIntoTheCreepsAndDamagesEnemiesOnly()
	{
		// The hero stands near the blast at (0, 1, 13) but is no enemy of it; AggroRange 0 keeps
		// the creeps where they are.
		Hero.transform.position = new Vector3(1f, 0f, 12f);
		Creeps[0].AggroRange = Creeps[1].AggroRange = 0f;
		SpellController.Instance.CastDelayedExplosion(new DataPackGenericExplosion(Hero, Hero, Hero, Hero.EnemyTeams, 40f, 1f, DamageType.normal,
			new Vector3(0f, 1f, 13f), 10f, 6f));
		Engine.Run(1f);
		// Within 1 s each creep has lost the 40 damage, and the hero has lost none.
		Assert.Equal(60f, Creeps[0].CurrentHealth, 3);
		Assert.Equal(60f, Creeps[1].CurrentHealth, 3);
		Assert.Equal(Hero.TotalHealth, Hero.CurrentHealth);
		Assert.Empty(Object.FindObjectsOfType<GenericExplosion>());
	}

	[Fact]
	public void TheColossalBladeSwingsDownOnWhatIsBeforeIt()
	{
		Creep.transform.position = new Vector3(0f, 0f, 4f);
		Creep.AggroRange = 0f;
		SpellController.Instance.CastCollossalMagicBlade(new DataPackCollossalMagicBlade(Hero, Hero, Hero, Hero.EnemyTeams, 50f, 1f, DamageType.normal,
			8f, 1f, 5f, 0.5f, true, Hero.transform.position, Vector3.forward));
		// Nothing is struck in the first second; by the second the blade has taken 50 and pushed
		// the creep past z 4.5.
		Engine.Run(1f);
		Assert.Equal(100f, Creep.CurrentHealth);
		Engine.Run(1f);
		Assert.Equal(50f, Creep.CurrentHealth, 3);
		Assert.True(Creep.transform.position.z > 4.5f);
	}

	[Fact]
	public void TheEnergyBeamStopsAtItsTargetAndBurnsHarderTheLongerItHolds()
	{
		SpellControlEnergyBeam beam = SpellController.Instance.CastEnergyBeam(new DataPackEnergyBeam(Hero, Hero, Hero, Hero.EnemyTeams, 10f, 1f,
			DamageType.normal, 30f, 1f, Hero.GetCastPosition(), Creep.GetEyePosition(), true));
		Engine.Run(1f);
		float firstSecond = 100f - Creep.CurrentHealth;
		// A box shorter than 13 shows that the beam ends at the creep rather than reaching past
		// it.
		Assert.True(((BoxCollider)beam.EnergyBeam.collider).size.z < 13f);
		Engine.Run(1f);
		// The damage grows the longer the beam holds: the second second costs over 1.5 times the
		// first.
		Assert.True(100f - Creep.CurrentHealth - firstSecond > firstSecond * 1.5f);
		Assert.Equal(100f, Creeps[1].CurrentHealth);
		beam.TerminateBeam();
		Engine.Step();
		// Once terminated, the beam object is destroyed after one step.
		Assert.True(beam.EnergyBeam == null);
	}

	[Fact]
	public void TheHookPullsACreepBackToTheHero()
	{
		// back to a frozen hero, a hook that caught nothing still gives the weapon back
		BuffsController.Instance.ApplyFrozenBuff(2f, Hero, Team.All, Vector3.forward);
		SpellController.Instance.CastHook(new DataPackHook(Hero, Hero, Hero, Hero.EnemyTeams, 10f, 1f, DamageType.normal, Vector3.right, 6f, 20f,
			Hero, SoundsController.Instance, Hero.WeaponGO, AchievementsTracker.Instance));
		Engine.Run(1f);
		Assert.Equal(ActorState.Frozen, Hero.State);
		Assert.Empty(Object.FindObjectsOfType<Hook>());
		Assert.True(Hero.WeaponGO.activeSelf);
		// This runs past the hero's 2 s freeze before the second hook.
		Engine.Run(1.5f);

		SpellController.Instance.CastHook(new DataPackHook(Hero, Hero, Hero, Hero.EnemyTeams, 10f, 1f, DamageType.normal, Vector3.forward, 15f, 20f,
			Hero, SoundsController.Instance, Hero.WeaponGO, AchievementsTracker.Instance));
		Engine.Run(0.7f);
		// Cast forward over 15, the hook catches the creep ahead within 0.7 s and deals its 10.
		Assert.Equal(ActorState.BeingHooked, Creep.State);
		Assert.Equal(90f, Creep.CurrentHealth, 3);
		Engine.Run(1.5f);
		Assert.Empty(Object.FindObjectsOfType<Hook>());
		// Once the hook is gone, the creep has no parent and has been pulled back below z 4.
		Assert.Null(Creep.transform.parent);
		Assert.True(Creep.transform.position.z < 4f);
		Assert.True(Hero.WeaponGO.activeSelf);
	}
}

public class CreepAttackTests : InLevel
{
	SpellController Spells { get { return SpellController.Instance; } }

	void Fire(NPCGeneric creep)
	{
		// The creep fires from its eye at the hero's eye for 10 normal damage against its enemy
		// teams.
		Spells.CastProjectileNPCRanged(new DataPackProjectileNPCRanged(creep.GetEyePosition(), Hero.GetEyePosition(), 0, creep.EnemyTeams,
			10f, creep, false, false, DamageType.normal));
	}

	[Fact]
	public void ACreepsProjectileHitsTheHeroAndIsGone()
	{
		Fire(Creep);
		Engine.Run(2f);
		Assert.Equal(Hero.TotalHealth - 10f, Hero.CurrentHealth, 3);
		Assert.Empty(Object.FindObjectsOfType<ProjectileNPCRanged>());
		// Scenes.Get reads the controller's private list by name, and the projectile's control has
		// left it too.
		Assert.Empty(Scenes.Get<System.Collections.IList>(Spells, "_spellControlProjectileNPCRangedList"));
	}

	[Fact]
	public void AWallStopsAProjectile()
	{
		// A box 10 wide, 4 high and 1 deep at z 6 stands across the shot's path to the hero, who
		// keeps all its health.
		var wall = new GameObject("Wall", typeof(BoxCollider)) { layer = 14 };
		wall.transform.position = new Vector3(0f, 1f, 6f);
		((BoxCollider)wall.collider).size = new Vector3(10f, 4f, 1f);
		Fire(Creep);
		Engine.Run(2f);
		Assert.Equal(Hero.TotalHealth, Hero.CurrentHealth);
		Assert.Empty(Object.FindObjectsOfType<ProjectileNPCRanged>());
	}
}

public class MeteorAndHealTests : InLevel
{
	[Fact]
	public void AMeteorFallsAndDamagesTheEnemiesWhereItLands()
	{
		SpellController.Instance.CastMeteor(new DataPackMeteor(Hero, Hero, Hero, Hero.EnemyTeams, 40f, 1f, DamageType.fire, Creep.transform.position, false));
		var meteor = Object.FindObjectOfType<Meteor>();
		// The meteor starts higher than 10 and is gone within 1 s, taking 40 from each creep near
		// where it lands and nothing from the hero.
		Assert.True(meteor.transform.position.y > 10f);
		Engine.Run(1f);
		Assert.True(meteor == null);
		Assert.Equal(60f, Creeps[0].CurrentHealth, 3);
		Assert.Equal(60f, Creeps[1].CurrentHealth, 3);
		Assert.Equal(Hero.TotalHealth, Hero.CurrentHealth);
	}

	[Fact]
	public void HealingAddsHealthEverySecondUntilItEnds()
	{
		Creep.TakeDamage(Hero, 50f, DamageType.normal, Hero, Hero.transform.position);
		SpellControlHeal heal = SpellController.Instance.CastHeal(Hero, Creep);
		Engine.Run(1f);
		// After one second the creep has the 50 left by the hit, plus 10 and the hero's total
		// damage healed.
		Assert.Equal(50f + 10f + Hero.TotalDamage, Creep.CurrentHealth, 0);
		heal.EndHealing();
		Engine.Run(1f);
		Assert.InRange(Creep.CurrentHealth, 90f, 91f);
		Assert.Null(Creep.GetBuffFromCollection(BuffType.Heal));
	}
}

public class DeathTests : InLevel
{
	[Fact]
	public void ACreepAtNoHealthDiesGivesItsKillerPowerAndScoreAndItsCorpseGoes()
	{
		Actor dead = null;
		Creep.OnDeath += actor => dead = actor;
		Creep.TakeDamage(Hero, 60f, DamageType.normal, Hero, Hero.transform.position);
		Assert.Null(dead);
		// The second 60 goes past the 100 health: the kill gives 60 power and 20 score, and all
		// 120 dealt is counted, overkill included.
		Creep.TakeDamage(Hero, 60f, DamageType.normal, Hero, Hero.transform.position);
		Assert.Same(Creep, dead);
		Assert.Equal(ActorState.Corpse, Creep.State);
		Assert.Equal(60f, Hero.Power);
		Assert.Equal(20f, Hero.Score);
		Assert.Equal(120f, Hero.DamageDealtThisLevel);

		// A hit on the corpse gives no more power.
		Creep.TakeDamage(Hero, 60f, DamageType.normal, Hero, Hero.transform.position);
		Assert.Equal(60f, Hero.Power);
		// The corpse is still there at 4.5 s and gone by 5.5 s.
		Engine.Run(4.5f);
		Assert.False(Creep == null);
		Engine.Run(1f);
		Assert.True(Creep == null);
	}
}

public class ColliderInfoTests : InLevel
{
	/// <summary>
	/// A bare object with a box collider and one T, so ColliderInfo can find only what T itself
	/// provides.
	/// </summary>
	static ColliderInfo InfoOn<T>() where T : Component
	{
		var go = new GameObject(typeof(T).Name, typeof(BoxCollider));
		go.AddComponent<T>();
		return new ColliderInfo(go.collider);
	}

	[Fact]
	public void WhatWasStruckIsSortedByWhatItIs()
	{
		var creep = new ColliderInfo(Creep.collider);
		// The creep's collider resolves to the creep for every role it plays, but not as
		// breakable.
		Assert.Same(Creep, creep.Actor);
		Assert.Same(Creep, creep.ITakeDamage);
		Assert.Same(Creep, creep.IKnockBackable);
		Assert.Same(Creep, creep.IBurnable);
		Assert.Same(Creep, creep.IHookable);
		Assert.Null(creep.IBreakable);

		var breakable = InfoOn<BreakableNoReplace>();
		Assert.NotNull(breakable.IBreakable);
		Assert.Null(breakable.Actor);
		Assert.NotNull(InfoOn<RollingBoulder>().RollingBoulder);
		Assert.NotNull(InfoOn<Chest>().Chest);
		// The level's ground gives nothing that takes damage or can be knocked back.
		var ground = new ColliderInfo(GameObject.Find("Ground").collider);
		Assert.Null(ground.ITakeDamage);
		Assert.Null(ground.IKnockBackable);
	}
}

public class KnockBackTests : InLevel
{
	[Fact]
	public void AKnockedBackCreepRecoversAndWalksAgainItsLabelGoesAndAnImmuneHeroStandsFast()
	{
		// A hovering label under the creep's LabelAnchor/CreepLabel, tied to the creep through its
		// private _actor field.
		var label = Scenes.Child(Scenes.Child(Creep.gameObject, "LabelAnchor"), "CreepLabel").AddComponent<HoveringLabel>();
		Scenes.Set(label, "_actor", Creep);
		Creep.CurrentTarget = Hero;
		Engine.Step();
		Creep.GetKnockedBack(Hero.transform.position, 10f, 2f);
		Assert.Equal(ActorState.BeingKnockedBack, Creep.State);
		Engine.Step();
		// The label is destroyed one step after the knock-back starts.
		Assert.True(label == null);
		RunUntil(() => Creep.State != ActorState.BeingKnockedBack, 3f);
		Assert.Equal(ActorState.RecoveringFromKnockBack, Creep.State);
		Vector3 landed = Creep.transform.position;
		// While recovering, the creep stays within 0.1 of where it landed for 0.4 s, then walks
		// toward its target, the hero, and its z falls.
		Engine.Run(0.4f);
		Assert.InRange(Vector3.Distance(landed, Creep.transform.position), 0f, 0.1f);
		Engine.Run(0.3f);
		Assert.Equal(ActorState.Moving, Creep.State);
		Assert.True(Creep.transform.position.z < landed.z);

		// an item's knock-back immunity: nothing knocks the hero back
		Hero.GrantKnockBackImmunity();
		Vector3 standing = Hero.transform.position;
		Hero.GetKnockedBack(Creep.transform.position, 10f, 2f);
		// Being immune, the hero neither changes state nor moves.
		Engine.Run(0.2f);
		Assert.Equal(ActorState.Idle, Hero.State);
		Assert.Equal(standing, Hero.transform.position);
	}
}
