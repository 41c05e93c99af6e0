using System.Linq;
using UnityEngine;
using Xunit;

// The in-game scene with more of a level's objects placed in it, built before the level starts.
public abstract class InLevelWith : Play
{
	protected HeroControl Hero;
	protected NPCGeneric Creep, OtherCreep;

	protected void Level(System.Action build)
	{
		Engine.SceneBuilder = name => { Scenes.Build(name); if (name == Scenes.InGame) build(); };
		Engine.LoadLevel(Scenes.InGame);
		Engine.Step();
		Hero = HeroControl.Instance;
		NPCGeneric[] creeps = Object.FindObjectsOfType<NPCGeneric>().Where(c => c.name == "Creep").ToArray();
		Creep = creeps[0];
		OtherCreep = creeps[1];
	}

	protected static int Marked() { return AstarPath.active.graphs[0].nodes.Count(n => !n.walkable || n.tags != 0); }
	protected static bool Walkable(Vector3 position) { return AstarPath.active.GetNearest(position, null).node.walkable; }
	protected static void Hit(ITakeDamage target, float damage) { target.TakeDamage(HeroControl.Instance, damage, DamageType.normal, HeroControl.Instance, Vector3.zero); }
	protected static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
}

public class BuffsTests : InLevelWith
{
	[Fact]
	public void PowerUpsBuffTheHeroThatTouchesThemUntilTheBuffsExpire()
	{
		Vector3 spot = Vector3.forward * 3f;
		Level(() =>
		{
			Scenes.PowerUp("Armor", 50f, 1f, spot);
			Scenes.PowerUp("DamageFactor", 0.5f, 1f, spot);
			Scenes.PowerUp("DamageFlat", 10f, 1f, spot);
			Scenes.PowerUp("TotalDamageMult", 1f, 1f, spot);
			Scenes.PowerUp("TotalDamageTakenMult", 1f, 1f, spot);
		});
		float damage = Hero.TotalDamage;
		Hero.transform.position = spot;
		Engine.Step();
		Assert.Empty(All<PowerUpGeneric>());
		Assert.Equal(50f, Hero.Armor);
		Assert.Equal((damage * 1.5f + 10f) * 2f, Hero.TotalDamage, 3);
		Hero.TakeDamage(null, 10f, DamageType.ignoreArmorNormal, null, Vector3.zero);
		Assert.Equal(80f, Hero.CurrentHealth, 3);

		Engine.Run(1.1f);
		Assert.Equal(0f, Hero.Armor);
		Assert.Equal(damage, Hero.TotalDamage, 3);
		Hero.TakeDamage(null, 10f, DamageType.ignoreArmorNormal, null, Vector3.zero);
		Assert.Equal(70f, Hero.CurrentHealth, 3);
	}

	[Fact]
	public void BurnsReplaceSlowsRefreshFreezesNeedControlMegaKeepsTheLongerAndCorpsesAndInvincibleAreSpared()
	{
		Level(() => { });
		BuffsController buffs = BuffsController.Instance;
		buffs.ApplyOnFireBuff(Hero, Hero, Creep, 2f, 10f, Hero.EnemyTeams);
		Engine.Run(0.5f);
		Assert.Equal(95f, Creep.CurrentHealth, 1);
		buffs.ApplyOnFireBuff(Hero, Hero, Creep, 2f, 20f, Hero.EnemyTeams);
		Engine.Run(0.5f);
		Assert.Single(Creep.GetComponentsInChildren<BuffOnFire>());
		Assert.Equal(85f, Creep.CurrentHealth, 0);

		buffs.ApplyColdSlowBuff(0, OtherCreep, 1f, Hero.EnemyTeams);
		Assert.Equal(0.5f, OtherCreep.SpeedMult);
		Engine.Run(0.8f);
		buffs.ApplyColdSlowBuff(0, OtherCreep, 1f, Hero.EnemyTeams);
		Engine.Run(0.8f);
		Assert.Equal(0.5f, OtherCreep.SpeedMult);
		Engine.Run(0.3f);
		Assert.Equal(1f, OtherCreep.SpeedMult);

		buffs.ApplyFrozenBuff(1f, OtherCreep, Hero.EnemyTeams, Vector3.forward);
		Creep.GetKnockedBack(Vector3.zero, 1f, 0f);
		buffs.ApplyFrozenBuff(1f, Creep, Hero.EnemyTeams, Vector3.forward);
		Assert.Equal(ActorState.Frozen, OtherCreep.State);
		Assert.Null(Creep.GetBuffFromCollection(BuffType.Frozen));
		Engine.Run(1.1f);
		Assert.NotEqual(ActorState.Frozen, OtherCreep.State);

		buffs.ApplyMegaBuff(Hero, 2f);
		Assert.Equal(1.5f, Hero.transform.localScale.x);
		buffs.ApplyMegaBuff(Hero, 1f);
		Engine.Run(1.5f);
		Assert.Equal(1.5f, Hero.transform.localScale.x);
		Engine.Run(0.6f);
		Assert.Equal(1f, Hero.transform.localScale.x);

		Hit(OtherCreep, 1000f);
		Creep.Invincible = true;
		buffs.ApplyOnFireBuff(Hero, Hero, OtherCreep, 2f, 10f, Hero.EnemyTeams);
		buffs.ApplyColdSlowBuff(0, Creep, 1f, Hero.EnemyTeams);
		Engine.Step();
		Assert.Null(OtherCreep.GetBuffFromCollection(BuffType.OnFire));
		Assert.Equal(1f, Creep.SpeedMult);
	}

	[Fact]
	public void AurasAffectTheEnemiesInsideThemAboutEverySecondAndLightningStrikesOneAfterItsDelay()
	{
		Level(() => { });
		Scenes.Aura<AuraBurn>(Hero, 20f);
		Scenes.Aura<AuraSlow>(Hero, 20f);
		Engine.Run(1f);
		Assert.True(Creep.CurrentHealth < 80f && OtherCreep.CurrentHealth < 80f);
		Assert.Equal(0.5f, Creep.SpeedMult);
		Assert.Equal(1f, Hero.SpeedMult);

		foreach (AuraGeneric aura in Hero.GetComponentsInChildren<AuraGeneric>()) aura.DestroySelf();
		Engine.Run(1.5f);
		float health = Creep.CurrentHealth + OtherCreep.CurrentHealth;
		Assert.Equal(1f, Creep.SpeedMult);
		AuraLightning lightning = Scenes.Aura<AuraLightning>(Hero, 20f);
		lightning.MinDelay = lightning.MaxDelay = 1f;
		lightning.MinDamageMult = lightning.MaxDamageMult = 0.5f;
		Engine.Run(0.5f);
		Assert.Equal(health - Hero.TotalDamage * 0.5f, Creep.CurrentHealth + OtherCreep.CurrentHealth, 1);
		Engine.Run(1f);
		Assert.Equal(health - Hero.TotalDamage, Creep.CurrentHealth + OtherCreep.CurrentHealth, 1);
	}

	[Fact]
	public void AnActiveMeleeWeaponKnocksBackAndDamagesEachEnemyOnceAndATossedBodyDamagesWhatItLandsOn()
	{
		Level(() => { });
		KnockBackMeleeAttackWeapon weapon = Scenes.MeleeWeapon(Hero);
		Creep.transform.position = new Vector3(1f, 0f, 2f);
		weapon.SetToActive(true, new DataPackKnockBackMeleeAttack(Hero, Hero, Hero, Hero.EnemyTeams, 20f, 1f, DamageType.normal, 10f, 2f, Hero.transform.position));
		Engine.Step();
		Assert.Equal(ActorState.BeingKnockedBack, Creep.State);
		Assert.True(Creep.rigidbody.velocity.z > 5f && Creep.rigidbody.velocity.x > 0f);
		Engine.Run(0.3f);
		Assert.Equal(80f, Creep.CurrentHealth, 1);

		var tossed = new GameObject("TossedBody", typeof(SphereCollider));
		((SphereCollider)tossed.collider).isTrigger = true;
		tossed.AddComponent<TossKnockBackDamage>().Initialize(Creep, true, 15f, Hero, Hero, Hero.EnemyTeams);
		tossed.transform.position = OtherCreep.transform.position + Vector3.up;
		Engine.Run(0.1f);
		Assert.Equal(85f, OtherCreep.CurrentHealth, 1);
		Assert.Equal(ActorState.BeingKnockedBack, OtherCreep.State);
		Assert.Equal(65f, Creep.CurrentHealth, 1);
		Assert.True(tossed == null);
	}
}
