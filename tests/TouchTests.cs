/*
 * Feeds screen touches to a loaded level through Touches.Tap, Hold and Drag, at screen points
 * worked out from world spots by OnScreen. Each test then lets game time pass and checks the
 * hero's state and position, the creeps' health and buffs, or spawned fire wall sections. The
 * GUI's pause buttons and the hero's deaths cover when touches are ignored.
 */
using UnityEngine;
using Xunit;

// The player's touches on the level the program loads, fed as the example feeds them.
public class TouchTests : InLevelWithGUI
{
	/// <summary>
	/// Aims one unit above the creep's position.
	/// </summary>
	Vector2 CreepOnScreen { get { return OnScreen(Creep.transform.position + Vector3.up); } }

	[Fact]
	public void ATapOnTheGroundWalksTheHeroThereAtItsSpeed()
	{
		Vector3 spot = new Vector3(-6f, 0f, 0f);
		Touches.Tap(OnScreen(spot));
		Assert.Equal(ActorState.Moving, Hero.State);
		Engine.Run(0.5f);
		Assert.Equal(-2f, Hero.transform.position.x, 0); // 200 × 1 × 0.02 s: 4 m/s
		Engine.Run(1.5f);
		Assert.Equal(ActorState.Idle, Hero.State);
		Assert.True(Vector3.Distance(spot, Hero.transform.position) < 0.1f);
		Touches.Tap(OnScreen(spot + Vector3.forward * 1.5f)); // just north of the hero: the touch's ray passes through it
		Engine.Run(1f);
		Assert.True(Vector3.Distance(spot + Vector3.forward * 1.5f, Hero.transform.position) < 0.1f);
	}

	[Fact]
	public void TappedCreepsTakeTheFireBallOncePerCoolDownAndDieAfterEnoughTaps()
	{
		Touches.Tap(CreepOnScreen);
		Assert.Equal(ActorState.FinishingFireball, Hero.State);
		Touches.Tap(CreepOnScreen); // within the cool down: nothing
		Engine.Run(1f);
		Assert.Equal(ActorState.Idle, Hero.State);
		// One fireball takes the hero's total damage off the creep's 100 health.
		Assert.Equal(100f - Hero.TotalDamage, Creep.CurrentHealth, 3);
		// Three more taps, a second apart, finish the creep.
		for (int tap = 0; tap < 3; tap++) { Touches.Tap(CreepOnScreen); Engine.Run(1f); }
		Assert.Equal(ActorState.Corpse, Creep.State);
		Assert.Equal(60f, Hero.Power);
		Assert.Equal(20f, Hero.Score);
	}

	[Fact]
	public void AHeldPressChargesTheFireBallAndItsChannelKnocksTheCreepBack()
	{
		Touches.Hold(CreepOnScreen);
		Assert.Equal(ActorState.FinishingFireball, Hero.State);
		Engine.Run(1f);
		Assert.True(Creep.CurrentHealth < 100f - Hero.TotalDamage);
		// The channel pushes the creep back past z 13.
		Assert.True(Creep.transform.position.z > 13f);
		Assert.Equal(100f, OtherCreep.CurrentHealth); // 3.6 m away, beyond the explosion's sphere
	}

	[Fact]
	public void AHeldPressOnAnObjectAimsTheFireBallAtIt()
	{
		BreakableNoReplace barrel = Object.FindObjectOfType<BreakableNoReplace>();
		// The hero first walks to a spot 5.5 units north of the barrel and 0.5 below it.
		Walk(barrel.transform.position + new Vector3(0f, -0.5f, 5.5f));
		Touches.Hold(OnScreen(barrel.transform.position));
		Engine.Run(3f);
		Assert.True(barrel == null);
		Walk(Position("TutorialTriggerFireBallHold"));
		Engine.Run(2f);
		Touches.Hold(OnScreen(Position("FireBallHoldTarget")));
		Engine.Run(1f);
		// The held fireball at the tutorial's target brings in 100 gold.
		Assert.Equal(100, ItemHandler.Instance.LevelGold);
	}

	[Fact]
	public void ALongDragLaysAFireWallAlongTheDraggedGroundAndAShortOneDoesNot()
	{
		// A 3-unit drag lays no wall. The 20-unit drag below lays 10 sections, each within 0.5 of
		// the dragged line at z 12.
		Touches.Drag(OnScreen(new Vector3(-4f, 0f, 12f)), OnScreen(new Vector3(-1f, 0f, 12f)));
		Assert.Empty(Object.FindObjectsOfType<FireWallSection>());
		Touches.Drag(OnScreen(new Vector3(-8f, 0f, 12f)), OnScreen(new Vector3(12f, 0f, 12f)));
		Assert.Equal(ActorState.FinishingFireWall, Hero.State);
		Engine.Run(3f);
		Assert.Equal(ActorState.Idle, Hero.State);
		Assert.Equal(10, Object.FindObjectsOfType<FireWallSection>().Length);
		Assert.All(Object.FindObjectsOfType<FireWallSection>(), s => Assert.InRange(s.transform.position.z, 11.5f, 12.5f));
		Assert.NotNull(Creep.GetBuffFromCollection(BuffType.OnFire));
	}

	[Fact]
	public void NothingActsWhilePausedOrOnceTheHeroIsDead()
	{
		// Touches made while paused have no effect after resuming: the creep keeps full health and
		// the hero stays at the origin.
		Click("ButtonPause");
		Touches.Tap(CreepOnScreen);
		Touches.Tap(OnScreen(new Vector3(-6f, 0f, 0f)));
		Click("ButtonReturnToGame");
		Engine.Run(1f);
		Assert.Equal(100f, Creep.CurrentHealth);
		Assert.True(Hero.transform.position.magnitude < 0.01f);
		Die(); // the first death costs a life
		Assert.Equal(ActorState.Corpse, Die());
		// Once the hero is a corpse, a tap on the creep does nothing.
		Touches.Tap(CreepOnScreen);
		Engine.Run(1f);
		Assert.Equal(100f, Creep.CurrentHealth);
	}
}
