/*
 * Tests of the buffs that BuffsController puts on the hero and the creeps of the loaded level.
 * Each test applies buffs or auras, advances time with Engine.Run or Engine.Step, and checks
 * armor, damage, health, speed, scale or state against numbers worked out from the buff durations.
 * The hero, Creep and OtherCreep come from InLevel, whose constructor loads the level again for
 * every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuffsTests : InLevel
{
	[Fact]
	public void APowerUpAndTheOtherBuffsChangeTheHerosValuesUntilTheyExpire()
	{
		float damage = Hero.TotalDamage;
		// Stepping onto the power-up picks it up: the pickup is gone and the hero has 50 armor
		// until the buffs run out.
		Walk(Position("PowerUpArmor"));
		Assert.Empty(All<PowerUpGeneric>());
		Assert.Equal(50f, Hero.Armor);
		BuffsController buffs = BuffsController.Instance;
		buffs.ApplyDamageFactorBuff(Hero, 0.5f, 3f);
		buffs.ApplyDamageFlatBuff(Hero, 10f, 3f);
		buffs.ApplyTotalDamageMultBuff(Hero, 1f, 3f);
		buffs.ApplyTotalDamageTakenMultBuff(Hero, 1f, 3f);
		// Factor 0.5 gives ×1.5, flat adds 10 and total mult 1 doubles, so a base of 10 would give
		// (15 + 10) × 2 = 50.
		Assert.Equal((damage * 1.5f + 10f) * 2f, Hero.TotalDamage, 3);
		Hero.TakeDamage(null, 10f, DamageType.ignoreArmorNormal, null, Vector3.zero);
		// Taken mult 1 doubles the 10 armor-ignoring damage, so 100 drops to 80; after expiry the
		// same hit costs 10, leaving 70.
		Assert.Equal(80f, Hero.CurrentHealth, 3);

		// Just past the 3 s that all four buffs last.
		Engine.Run(3.1f);
		Assert.Equal(0f, Hero.Armor);
		Assert.Equal(damage, Hero.TotalDamage, 3);
		Hero.TakeDamage(null, 10f, DamageType.ignoreArmorNormal, null, Vector3.zero);
		Assert.Equal(70f, Hero.CurrentHealth, 3);
	}

	[Fact]
	public void BurnsReplaceSlowsRefreshFreezesNeedControlMegaKeepsTheLongerAndCorpsesAndInvincibleAreSpared()
	{
		BuffsController buffs = BuffsController.Instance;
		buffs.ApplyOnFireBuff(Hero, Hero, Creep, 2f, 10f, Hero.EnemyTeams);
		Engine.Run(0.5f);
		Assert.Equal(95f, Creep.CurrentHealth, 1);
		// The first burn costs 5 in 0.5 s; this stronger one replaces it rather than stacking, so
		// 0.5 s more at 20 a second leaves 85 and one BuffOnFire.
		buffs.ApplyOnFireBuff(Hero, Hero, Creep, 2f, 20f, Hero.EnemyTeams);
		Engine.Run(0.5f);
		Assert.Single(Creep.GetComponentsInChildren<BuffOnFire>());
		Assert.Equal(85f, Creep.CurrentHealth, 0);

		buffs.ApplyColdSlowBuff(0, OtherCreep, 1f, Hero.EnemyTeams);
		Assert.Equal(0.5f, OtherCreep.SpeedMult);
		Engine.Run(0.8f);
		// Reapplied at 0.8 s, the 1 s slow now ends at 1.8 s: still 0.5 at 1.6 s and back to 1 at
		// 1.9 s.
		buffs.ApplyColdSlowBuff(0, OtherCreep, 1f, Hero.EnemyTeams);
		Engine.Run(0.8f);
		Assert.Equal(0.5f, OtherCreep.SpeedMult);
		Engine.Run(0.3f);
		Assert.Equal(1f, OtherCreep.SpeedMult);

		buffs.ApplyFrozenBuff(1f, OtherCreep, Hero.EnemyTeams, Vector3.forward);
		Creep.GetKnockedBack(Vector3.zero, 1f, 0f);
		// The creep being knocked back takes no freeze, while OtherCreep stays frozen for its 1 s.
		buffs.ApplyFrozenBuff(1f, Creep, Hero.EnemyTeams, Vector3.forward);
		Assert.Equal(ActorState.Frozen, OtherCreep.State);
		Assert.Null(Creep.GetBuffFromCollection(BuffType.Frozen));
		Engine.Run(1.1f);
		Assert.NotEqual(ActorState.Frozen, OtherCreep.State);

		buffs.ApplyMegaBuff(Hero, 2f);
		Assert.Equal(1.5f, Hero.transform.localScale.x);
		// The shorter second Mega does not cut the first short: scale stays 1.5 until just past 2
		// s.
		buffs.ApplyMegaBuff(Hero, 1f);
		Engine.Run(1.5f);
		Assert.Equal(1.5f, Hero.transform.localScale.x);
		Engine.Run(0.6f);
		Assert.Equal(1f, Hero.transform.localScale.x);

		// A dead creep takes no burn, and an invincible one takes no slow.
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
		// as the hero's items confer them; no damage of their own: the level's defaults
		Hero.InitializeAuraBurn(new float[0], 1f, 20f);
		Hero.InitializeAuraColdSlow(20f);
		Engine.Run(1f);
		// Both creeps, inside radius 20, are burned within a second; the slow reaches the creep
		// but not the hero.
		Assert.True(Creep.CurrentHealth < 80f && OtherCreep.CurrentHealth < 80f);
		Assert.Equal(0.5f, Creep.SpeedMult);
		Assert.Equal(1f, Hero.SpeedMult);

		foreach (AuraGeneric aura in Hero.GetComponentsInChildren<AuraGeneric>()) aura.DestroySelf();
		Engine.Run(1.5f);
		float health = Creep.CurrentHealth + OtherCreep.CurrentHealth;
		Assert.Equal(1f, Creep.SpeedMult);
		Hero.InitializeAuraLightning(20f, new float[0], 1f, 1f, 0.5f, 0.5f);
		// Each strike takes half the hero's total damage from one creep: the first after 0.5 s,
		// the next a second later.
		Engine.Run(0.5f);
		Assert.Equal(health - Hero.TotalDamage * 0.5f, Creep.CurrentHealth + OtherCreep.CurrentHealth, 1);
		Engine.Run(1f);
		Assert.Equal(health - Hero.TotalDamage, Creep.CurrentHealth + OtherCreep.CurrentHealth, 1);
	}

	[Fact]
	public void ACreepsSwingKnocksTheHeroBackAwayFromItAndDamagesItOnceAndATossedBodyDamagesWhatItLandsOn()
	{
		Creep.transform.position = new Vector3(1f, 0f, 2f);
		// Set at (1, 0, 2), the creep swings, and the hero flies toward negative z and x, away
		// from it.
		RunUntil(() => Hero.State == ActorState.BeingKnockedBack, 1f);
		Assert.True(Hero.rigidbody.velocity.z < -5f && Hero.rigidbody.velocity.x < 0f);
		float health = Hero.CurrentHealth;
		Assert.True(health < Hero.TotalHealth);
		Engine.Run(0.3f);
		// Nothing more is lost in the next 0.3 s, so the swing hits only once.
		Assert.Equal(health, Hero.CurrentHealth);

		var tossed = new GameObject("TossedBody", typeof(SphereCollider));
		((SphereCollider)tossed.collider).isTrigger = true;
		// The tossed Creep body, a trigger put just above OtherCreep, deals 15 to both of them,
		// knocks OtherCreep back and is destroyed.
		tossed.AddComponent<TossKnockBackDamage>().Initialize(Creep, true, 15f, Hero, Hero, Hero.EnemyTeams);
		tossed.transform.position = OtherCreep.transform.position + Vector3.up;
		Engine.Run(0.1f);
		Assert.Equal(85f, OtherCreep.CurrentHealth, 1);
		Assert.Equal(ActorState.BeingKnockedBack, OtherCreep.State);
		Assert.Equal(85f, Creep.CurrentHealth, 1);
		Assert.True(tossed == null);
	}
}
