using System.Linq;
using UnityEngine;
using Xunit;

// The in-game scene, with its hero at the origin and two creeps ahead of it.
public abstract class InLevel : Play
{
	protected HeroControl Hero;
	protected NPCGeneric[] Creeps;

	protected InLevel()
	{
		Engine.LoadLevel(Scenes.InGame);
		Engine.Step();
		Hero = HeroControl.Instance;
		Creeps = Object.FindObjectsOfType<NPCGeneric>();
	}

	protected NPCGeneric Creep { get { return Creeps[0]; } }
}

public class CombatTests : InLevel
{
	[Fact]
	public void TheLevelStartsCleanly()
	{
		Engine.Run(1f);
		Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception") || l.StartsWith("Error"));
		Assert.Equal(2, Creeps.Length);
		Assert.Equal(100f, Creep.CurrentHealth);
	}
}

public class SpellTests : InLevel
{
	void CastFireball(Vector3 at, float channelFraction, float maxDistance = 50f)
	{
		SpellController.Instance.CastFireball(new DataPackFireball(Hero, Hero, Hero, Hero.EnemyTeams, Hero.TotalDamage, 1f, DamageType.fire,
			Hero, Hero.GetCastPosition(), at, channelFraction, maxDistance, false));
	}

	[Fact]
	public void AFireballFliesToACreepExplodesAndDamagesIt()
	{
		Vector3 start = Creep.transform.position;
		CastFireball(Creep.GetEyePosition(), 0f);
		var fireball = Object.FindObjectOfType<Fireball>();
		Engine.Run(0.1f);
		Assert.True(fireball.transform.position.z > 0f);
		Engine.Run(5f);
		Assert.Equal(100f - Hero.TotalDamage, Creep.CurrentHealth, 3);
		Assert.True(Vector3.Distance(start, Creep.transform.position) < 0.1f);
		Assert.True(fireball == null);
	}
}
