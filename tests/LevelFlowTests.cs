/*
 * Provides the in-level helpers shared by the screen and flow tests, then checks the level's flow
 * from start to end. InLevelWithGUI adds shortcuts on top of InLevel: the level singleton, a
 * fixed-damage kill, a timed death, a potion pick-up, killing the other enemies, and completing
 * the level. LevelFlowTests chains these helpers with button clicks and simulated time. Through
 * them it follows lives, diamonds, checkpoints, score records in AccountManager and restarts
 * through the scene loader. Die and CompleteTheLevel rely on fixed waits, so the assertions built
 * on them depend on the level's revive and completion timings.
 */
using UnityEngine;
using Xunit;

// The in-game scene with its GUI: the hero walks (is put) about, dies, the player taps buttons.
public abstract class InLevelWithGUI : InLevel
{
	protected LevelControlInGame Level { get { return LevelControlInGame.Instance; } }

	/// <summary>
	/// Deals 100 damage with the given attacker as the source. The kill tests show the creeps die
	/// from it and the hero is credited with power and score.
	/// </summary>
	protected static void Kill(Actor actor, Actor by) { actor.TakeDamage(by, 100f, DamageType.normal, by, actor.transform.position); }

	// The hero dies (once its revival's invincibility is over); what it is a while later.
	protected ActorState Die()
	{
		// The first 2.5 s lets any revival invincibility wear off. 10000 damage then kills
		// outright, and the second 2.5 s covers the revive. The result is Idle while lives remain
		// and Corpse once they are spent.
		Engine.Run(2.5f);
		Hero.TakeDamage(Creep, 10000f, DamageType.normal, Creep, Vector3.zero);
		Engine.Run(2.5f);
		return Hero.State;
	}

	// A potion dropped by a creep and picked up (what PickupableGeneric hands on when the hero touches it).
	protected static ItemHandler PickUpPotion()
	{
		ItemHandler items = ItemHandler.Instance;
		// Drops the ItemHandler's first child Item as if it came from the first NPCGeneric found,
		// then picks up the resulting pickupable. This puts one potion among the level's items,
		// which the death and level complete grids list.
		items.HandleBonusSpecificItemDrop(items.GetComponentInChildren<Item>(), Object.FindObjectOfType<NPCGeneric>(), false);
		ItemMoneyPickupController.Instance.PickupItem(Object.FindObjectOfType<PickupableGeneric>().gameObject);
		return items;
	}

	// The level's other enemies go, killed by one another: the hero gains nothing from them.
	protected void KillTheOtherEnemies()
	{
		foreach (Actor enemy in ActorListController.Instance.GetActorArr(Hero.EnemyTeams))
		{
			// Each enemy damages itself, so the hero is credited with none of these kills, and
			// power and score stay where the creep kills left them.
			enemy.TakeDamage(enemy, 1000f, DamageType.normal, enemy, enemy.transform.position);
		}
	}

	protected void CompleteTheLevel()
	{
		// The two creeps are killed by the hero, so the score comes from them alone. The end
		// trigger completes the level only once no enemies live, and it needs more than 0.5 s
		// there, as the checkpoint test shows; 1.1 s is enough.
		Kill(Creeps[0], Hero);
		Kill(Creeps[1], Hero);
		KillTheOtherEnemies();
		Walk(Scenes.EndPosition);
		Engine.Run(1.1f);
	}
}

// The level's flow: its start, power and score, pause, death and lives, checkpoints, the end, secrets.
public class LevelFlowTests : InLevelWithGUI
{
	[Fact]
	public void GlobalSettingsHandsOnTheLevelsSettingsAndLives()
	{
		Assert.Null(Object.FindObjectOfType<GlobalSettings>());
		Assert.Same(Hero, Level.ControlledHero);
		Assert.Equal(4f, Level.TossYMult);
		Assert.Equal(2, Level.LivesPerDiamondUsed);
		Assert.Equal(500f, TouchInterpreter.Instance.FireWallScreenThreshold);
		Assert.Equal(1, PowerLevelController.Instance.GetPowerLevelForPower(100f)); // {0, 100, 250, 500}: level 1 at 100
		// two lives: the first death costs one and the hero is back, the second shows the death screen
		Assert.Equal(ActorState.Idle, Die());
		Assert.Equal(ActorState.Corpse, Die());
		Assert.True(Shown("DeathGroup"));
	}

	[Fact]
	public void ACreepsStrikesKillTheHeroTwiceAndWithItsLivesGoneTheDeathScreenShows()
	{
		int deaths = 0;
		Hero.OnDeath += hero => deaths++;
		SaveLoadHandler.Instance.TutorialsOn = false; // knocked back, the hero would land in the tutorials' triggers
		// A 50 aggro range brings the creep onto the hero from afar. RunUntil gives it up to 90 s
		// to kill the hero twice: once with a life to spare, then the last time.
		Creep.AggroRange = 50f;
		Engine.Run(5f);
		Assert.True(Hero.CurrentHealth < Hero.TotalHealth);
		RunUntil(() => Shown("DeathGroup"), 90f);
		Assert.Equal(2, deaths);
		Assert.Equal(ActorState.Corpse, Hero.State);
		Assert.True(Shown("DeathGroup"));
	}

	[Fact]
	public void DeathShowsTheLevelsItemsAndDiamondsBuyLivesBackAtTheCheckpoint()
	{
		ItemHandler items = PickUpPotion();
		// Walking onto the checkpoint and back away makes the next death revive the hero there
		// instead of at the start.
		Walk(Scenes.CheckpointPosition);
		Walk(Vector3.zero);
		Assert.Equal(ActorState.Idle, Die());
		Assert.Equal(Scenes.CheckpointPosition, Hero.transform.position);
		Assert.Equal(ActorState.Corpse, Die());
		// The death screen lists the level's items, which here is the single potion, as one grid
		// child.
		Assert.Equal(items.LevelItems, OnDeathGUIController.Instance.LevelItemsArr);
		Assert.Equal(1, GameObject.Find("GridDeathItems").transform.childCount);
		// The first resurrect attempt fails for lack of diamonds and leaves the hero a corpse. The
		// store then declines the first purchase, whose error is dismissed, and only the purchase
		// after PayForTest is set goes through.
		Click("ButtonUseDiamonds");
		Click("ButtonResurrectConfirmOK");
		Assert.True(Shown("NotEnoughMoneyGroup") && Shown("DeathGroup"));
		Assert.Equal(ActorState.Corpse, Hero.State);
		Click("ButtonPurchaseMoney");
		Click("ButtonPurchaseDiamondsOK"); // the store does not take the payment
		Click("ButtonPurchasingErrorOK");
		Click("ButtonUseDiamonds");
		Click("ButtonResurrectConfirmOK");
		Click("ButtonPurchaseMoney");
		// ResetForTest runs in finally, whether or not the click throws.
		Store.PayForTest = true;
		try { Click("ButtonPurchaseDiamondsOK"); }
		finally { Store.ResetForTest(); }
		Click("ButtonUseDiamonds");
		Click("ButtonResurrectConfirmOK");
		// Four diamonds remain after the purchase and the resurrection, and the hero revives at
		// the checkpoint.
		Assert.Equal(4, items.Diamonds);
		Assert.Equal(ActorState.Idle, Hero.State);
		Assert.Equal(Scenes.CheckpointPosition, Hero.transform.position);
		Assert.False(Shown("DeathGroup") || Shown("NotEnoughMoneyGroup"));
		// two lives bought: one more death and the hero is still back
		Assert.Equal(ActorState.Idle, Die());
	}

	[Fact]
	public void TheTutorialsResurrectionIsFree()
	{
		// With the private _letsResurrectTutorial set, the second death offers the tutorial's
		// resurrection. It revives the hero without spending any diamonds, so the count stays at
		// 0.
		Scenes.Set(Level, "_letsResurrectTutorial", true);
		Die();
		Die();
		Click("ButtonTutorialLetsResurrectOK");
		Click("ButtonResurrectConfirmOK");
		Assert.Equal(ActorState.Idle, Hero.State);
		Assert.Equal(0, ItemHandler.Instance.Diamonds);
	}

	[Fact]
	public void KillsGivePowerLevelsAndScoreAndTheLevelKeepsTheBest()
	{
		Kill(Creeps[0], Hero);
		// Each creep kill gives 60 power, 20 score and 100 damage dealt. One kill gives 60, under
		// the 100 that level 1 needs; two give 120.
		Assert.Equal(60f, Hero.Power);
		Assert.Equal(0, Hero.PowerLevel); // under the 100 that level 1 needs
		Kill(Creeps[1], Hero);
		Assert.Equal(1, Hero.PowerLevel); // 120: over 100, under 250
		Assert.Equal(40f, Hero.Score);
		Assert.Equal(200f, Hero.DamageDealtThisLevel);
		CompleteTheLevel();
		Assert.Equal(40f, Level.LevelJustCompletedScore);
		Assert.Equal(1, Level.LevelJustCompletedLevelRank);
		PlayerPrefs.Folder = Folder; // read back from the file, as a later run would
		// After CompleteTheLevel, the best score, damage and rank are saved under game-wide keys.
		Assert.Equal(40f, AccountManager.GetKeyFloat("HighestScoreInGame", 0f));
		Assert.Equal(200f, AccountManager.GetKeyFloat("HighestDamageInGame", 0f));
		Assert.Equal(1, AccountManager.GetKeyInt("HighestRankInGame", 0));
	}

	[Fact]
	public void PauseStopsTimeAndTheMenuOpensOptionsAndTakesAScreenShot()
	{
		Click("ButtonPause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("PausePanel"));
		Click("ButtonOptions");
		Assert.True(Shown("OptionsPanel") && !Shown("PausePanel"));
		// The effects slider writes straight into SaveLoadHandler, before OK is pressed.
		GameObject.Find("SliderEffects").GetComponent<UISlider>().sliderValue = 0.3f;
		Assert.Equal(0.3f, SaveLoadHandler.Instance.EffectsVolume);
		Click("ButtonOptionsInGameOK");
		Assert.True(Shown("PausePanel") && !Shown("OptionsPanel"));
		// The capture is added to Application.Screenshots one frame after the click.
		int screenshots = Application.Screenshots.Count;
		Click("ButtonTakeScreenShot");
		Engine.Step();
		Assert.Equal(screenshots + 1, Application.Screenshots.Count);
		Assert.True(Shown("PostScreenShotPanel"));
		Click("ButtonPostScreenShotOK");
		Click("ButtonReturnToGame");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(!Shown("PausePanel") && Shown("ButtonPause"));
	}

	[Fact]
	public void ACheckpointPopsAndTheEndWaitsForTheEnemiesThenCompletesTheLevel()
	{
		PickUpPotion();
		Walk(Scenes.CheckpointPosition);
		Assert.Equal("Checkpoint", Text("PopupTextLabel"));
		// On reaching the checkpoint, the popup label reads Checkpoint and the checkpoint object
		// itself is hidden.
		Assert.False(Shown("CheckPoint"));
		// Reaching the end while enemies live does nothing, even after 2 s. After the kills,
		// completion takes more than 0.5 s and no more than 1.1 s on the end trigger.
		Walk(Scenes.EndPosition);
		Engine.Run(2f);
		Assert.False(Shown("LevelCompleteGroup"));
		Walk(Vector3.zero);
		Kill(Creeps[0], Hero);
		Kill(Creeps[1], Hero);
		KillTheOtherEnemies();
		Walk(Scenes.EndPosition);
		Engine.Run(0.5f);
		Assert.False(Shown("LevelCompleteGroup"));
		Engine.Run(0.6f);
		Assert.True(Shown("LevelCompleteGroup"));
		// A score of 40 gives rank 1 with a single star. HighestLevelCompleted becomes 1, and
		// skipping the level raises it to 2.
		Assert.Equal("40", Text("LabelScore"));
		Assert.Equal("1", Text("LabelRank"));
		Assert.True(Shown("RankStar1") && !Shown("RankStar2"));
		Assert.Equal(1, GameObject.Find("GridLevelCompleteItems").transform.childCount);
		Assert.Equal(1, AccountManager.GetKeyInt("HighestLevelCompleted", 0));
		Click("ButtonSkipCurrentLevel");
		Assert.Equal(2, AccountManager.GetKeyInt("HighestLevelCompleted", 0));
	}

	[Fact]
	public void LevelCompleteGroupCompletesTheLevelOnceItsCreepsAreDead()
	{
		// The group's creeps come from its private _levelCompleteNPCArr. Killing all but the first
		// leaves the level running. Once the first dies, completion comes after 1.5 s and by 2.1
		// s.
		NPCGeneric[] group = Scenes.Get<NPCGeneric[]>(Object.FindObjectOfType<LevelCompleteGroup>(), "_levelCompleteNPCArr");
		for (int i = 1; i < group.Length; i++) Kill(group[i], Hero);
		Engine.Run(3f);
		Assert.False(Shown("LevelCompleteGroup"));
		Kill(group[0], Hero);
		Engine.Run(1.5f);
		Assert.False(Shown("LevelCompleteGroup"));
		Engine.Run(0.6f);
		Assert.True(Shown("LevelCompleteGroup"));
	}

	[Fact]
	public void RestartFromPauseOrDeathReloadsTheLevelThroughTheSceneLoader()
	{
		var loaded = new System.Collections.Generic.List<string>();
		// The scene builder is replaced so each load is recorded before it is built. Every restart
		// goes through the loader scene and then the in-game scene.
		Engine.SceneBuilder = name => { loaded.Add(name); Scenes.Build(name); };
		Click("ButtonPause");
		Click("ButtonRestartLevelFromPause");
		Engine.Run(0.1f);
		Assert.Equal(new[] { Scenes.Loader, Scenes.InGame }, loaded);
		Assert.Equal(1f, Time.timeScale);
		// Hero and Creeps are looked up again after the reload, so that Die acts on the new
		// scene's actors.
		Hero = HeroControl.Instance;
		Creeps = Named<NPCGeneric>("Creep");
		Die();
		Die();
		Click("ButtonRestartLevel");
		Engine.Run(0.1f);
		Assert.Equal(new[] { Scenes.Loader, Scenes.InGame, Scenes.Loader, Scenes.InGame }, loaded);
		Assert.Equal(ActorState.Idle, HeroControl.Instance.State);
		Assert.Single(ItemHandler.Instance.GetComponentsInChildren<Item>()); // the kept ItemHandler holds the level's potion once
	}

	[Fact]
	public void SecretsFoundOfTheLevelsTotalAndAnnouncementsPopOnce()
	{
		// A second secret trigger is placed at (-20, 0, 10). Both secrets are walked through
		// before CompleteTheLevel, and AllSecretsFoundInGame ends at 1.
		Vector3 second = new Vector3(-20f, 0f, 10f), bridge = Position("TriggerAnnouncement");
		Scenes.Trigger<TriggerSecretFound>("SecondSecret", second);
		Walk(Scenes.SecretPosition);
		Assert.Equal("Secret Found!", Text("PopupTextLabel"));
		Walk(bridge);
		// 2.5 s on the trigger brings up the announcement text. After 2.5 s more, leaving and
		// stepping back onto the trigger shows no popup.
		Engine.Run(2.5f);
		Assert.Equal("The bridge is out", Text("PopupTextLabel"));
		Engine.Run(2.5f);
		Walk(Vector3.zero);
		Walk(bridge);
		Assert.False(Shown("PopupTextLabel"));
		Walk(second);
		CompleteTheLevel();
		Assert.Equal(1, AccountManager.GetKeyInt("AllSecretsFoundInGame", 0));
	}
}
