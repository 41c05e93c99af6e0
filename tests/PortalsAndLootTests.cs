/*
 * Checks spawn portals, defend and endless waves, creep loot and chests on a loaded level. Tests
 * that need other settings hand Load a callback that sets the scene's named fields through
 * Scenes.Set and Scenes.Get. Time moves only through Engine.Run and Engine.Step, so each check
 * follows a known amount of game time. Results are read back from the live objects (minions,
 * pickups, the health bar) and from ItemHandler's level loot, coins and HUD.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PortalsAndLootTests : InLevel
{
	/// <summary>
	/// Counts only living spawned minions: Unity names instantiated prefab copies "Name(Clone)",
	/// and minions that have become corpses are left out.
	/// </summary>
	static NPCGeneric[] Minions() { return All<NPCGeneric>().Where(n => n.name == "Minion(Clone)" && n.State != ActorState.Corpse).ToArray(); }
	/// <summary>
	/// Raises both drop rates so a death leaves a gold pickup and an item pickup. Every test that
	/// counts pickups from a kill relies on this.
	/// </summary>
	static void DropEverything()
	{
		Scenes.Set(Object.FindObjectOfType<GlobalSettings>(), "_goldDropRate", 100f);
		Scenes.Set(Object.FindObjectOfType<GlobalSettings>(), "_itemDropRate", 100f);
	}

	[Fact]
	public void ThePortalSpawnsUpToItsMaximumNearTheHeroCountsDeathsShowsHealthAndDiesDroppingLoot()
	{
		Load(DropEverything);
		SpawnPortal portal = Object.FindObjectOfType<SpawnPortal>();
		Vector3 mark = Scenes.PortalPosition + new Vector3(0.5f, 0f, 0.5f), near = Scenes.PortalPosition + new Vector3(7f, 0f, 0f);
		// The portal's own node is unwalkable while it stands; the same spot is checked again
		// after it dies.
		Assert.False(Walkable(mark));
		// With the hero still far away, a second of play spawns nothing.
		Engine.Run(1f);
		Assert.Empty(Minions());
		// Seven units from the portal is close enough to wake it, and two seconds later it has
		// spawned its two minions.
		Hero.transform.position = near;
		Engine.Run(2f);
		NPCGeneric[] minions = Minions();
		Assert.Equal(2, minions.Length);
		Assert.All(minions, m => Assert.True(m.Team == Team.B && m.TotalHealth == 40f && m.CurrentTarget == Hero));
		Assert.NotEqual(minions[0].transform.position, minions[1].transform.position);
		// One minion is killed, yet a second later there are two again, so the portal tops up to
		// its maximum rather than spawning only once.
		Hit(minions[0], 1000f);
		Hero.transform.position = near;
		Engine.Run(1f);
		Assert.Equal(2, Minions().Length);

		Hit(portal, 30f);
		Engine.Step();
		HealthBar bar = Object.FindObjectOfType<HealthBar>();
		// After a hit of 30 the bar's x scale is 0.7, which matches a bar that shows the share of
		// health left out of 100.
		Assert.Equal(0.7f, Scenes.Get<Transform>(bar, "_healthBarControl").localScale.x, 3);
		int pickups = All<PickupableGeneric>().Length;
		Hit(portal, 100f);
		Engine.Run(0.1f);
		// Unity's == null is also true for destroyed objects, so this shows the portal and its bar
		// were removed.
		Assert.True(portal == null && bar == null);
		Assert.True(Walkable(mark));
		// The portal's death adds a gold pickup and an item pickup to whatever lay on the ground
		// before.
		Assert.Equal(pickups + 2, All<PickupableGeneric>().Length);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DefendAndEndlessWavesBeginWhenTheHeroStartsThem(bool endless)
	{
		if (endless)
		{
			// The endless run copies wave 2 into the wave 10 field before
			// CopyDefenseDataToEndlessMode. The test then expects three endless waves from that
			// data.
			Load(() =>
			{
				Scenes.Set(Object.FindObjectOfType<SpawnController>(), "_endlessMode", true);
				SpawnPortal defending = Object.FindObjectOfType<SpawnPortal>();
				Scenes.Set(defending, "_wave10", Scenes.Get<GameObject[]>(defending, "_wave02"));
				defending.CopyDefenseDataToEndlessMode();
			});
			Assert.Equal(3, Object.FindObjectOfType<SpawnPortal>().EndlessModeWavesLength);
		}
		Engine.Run(1f);
		Assert.Empty(Minions());
		Hero.transform.position = Scenes.WavesBeginPosition;
		// Waves do not begin at once: 0.3 s after the hero reaches the start spot there are still
		// no minions, but by 3.7 s there are.
		Engine.Run(0.3f);
		Assert.Empty(Minions());
		Engine.Run(3.4f);
		Assert.NotEmpty(Minions());
		if (!endless) Assert.Equal(2, Minions().Length);
	}

	[Fact]
	public void ADyingCreepLeavesPickupsThatTheHeroTakesIntoTheLevelsLootAndTheHud()
	{
		Load(DropEverything);
		ItemsMoneyGUIController hud = Object.FindObjectOfType<ItemsMoneyGUIController>();
		Hit(Creep, 1000f);
		Engine.Step();
		Assert.Equal(2, All<PickupableGeneric>().Length);
		// Both drops land within 0.1 of the dead creep.
		Assert.All(All<PickupableGeneric>(), p => Assert.InRange(Vector3.Distance(Creep.transform.position, p.transform.position), 0f, 0.1f));

		// Another creep standing on the drops does not take them, so level gold stays 0.
		OtherCreep.transform.position = Creep.transform.position;
		Engine.Run(0.1f);
		Assert.Equal(0, ItemHandler.Instance.LevelGold);
		Hero.transform.position = Creep.transform.position;
		Engine.Step();
		int gold = ItemHandler.Instance.LevelGold;
		// Gold from one pickup lies between 1 and 100. The HUD's gold label and item grid must
		// show the same gold and the single item.
		Assert.InRange(gold, 1, 100);
		Assert.Single(ItemHandler.Instance.LevelItems);
		Assert.Equal(gold.ToString(), Scenes.Get<UILabel>(hud, "_labelGoldLevel").text);
		Assert.Equal(1, Scenes.Get<UIGrid>(hud, "_gridItemIcons").transform.childCount);
		// Taken pickups are still in the scene on the frame of pickup; they are gone 0.6 s later.
		Assert.Equal(2, All<PickupableGeneric>().Length);
		Engine.Run(0.6f);
		Assert.Empty(All<PickupableGeneric>());
		Assert.Equal(gold, ItemHandler.Instance.LevelGold);
		// Coins equal the picked gold, so this run starts with no coins.
		Assert.Equal(gold, ItemHandler.Instance.Coins);
	}

	[Fact]
	public void AChestBurstsAndDropsItsLootOneAfterAnotherOnFreeNodesAndAnItemAboveTheHerosLevelIsRefused()
	{
		Chest chest = Object.FindObjectOfType<Chest>();
		// A single hit bursts the chest, and only one pickup exists at first. After 0.4 s there
		// are three pickups, each on its own walkable spot, and the chest is destroyed.
		Hit(chest, 1f);
		Assert.Single(All<PickupableGeneric>());
		Engine.Run(0.4f);
		Vector3[] spots = All<PickupableGeneric>().Select(p => p.transform.position).ToArray();
		Assert.Equal(3, spots.Distinct().Count());
		Assert.All(spots, s => Assert.True(Walkable(s)));
		Assert.True(chest == null);

		PickupableGeneric item = All<PickupableGeneric>().Single(p => p.name.StartsWith("ItemPickup"));
		// Setting LevelToKeep to 1 puts the item above the hero's level. The hero then stands on
		// it and it stays on the ground, out of LevelItems.
		item.LevelToKeep = 1;
		Hero.transform.position = item.transform.position;
		Engine.Run(0.6f);
		Assert.True(item != null);
		Assert.Empty(ItemHandler.Instance.LevelItems);
	}
}
