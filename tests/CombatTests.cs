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
