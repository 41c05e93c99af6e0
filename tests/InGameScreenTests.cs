/*
 * Checks what the in-game screen shows and plays around the fight, using the inherited helpers
 * (Walk, Click, Shown, Text, Engine.Run). Each test moves the hero onto a trigger or presses GUI
 * buttons, advances simulated time by fixed amounts, and then asserts on shown widgets, label
 * text, Time.timeScale, audio and object positions. Several tests first change the scene with
 * Scenes.Trigger or Scenes.Set, placing a new trigger and setting its private popup field. That
 * set-up has to come before the walk that reaches the trigger.
 */
using UnityEngine;
using Xunit;

// What the level shows and plays around the fight: cut scenes, sound, tutorials, alerts and floating
// numbers, defend mode, the camera and the screen.
public class InGameScreenTests : InLevelWithGUI
{
	[Fact]
	public void ACutSceneTriggerPlaysTheIntroUntilItIsSkipped()
	{
		Vector3 gate = Position("CutSceneTrigger");
		// The creep is set on the hero before the walk, so the distance checks below show two
		// things: the cut scene holds the creep still, and the skip releases it.
		Creep.CurrentTarget = Hero;
		Walk(gate);
		// This position is taken right after entering the trigger. The creep must stay within 0.01
		// of it through 1.2 s of dialogue, and must be more than 0.5 away from it 0.5 s after the
		// skip.
		Vector3 creepAt = Creep.transform.position;
		Assert.True(Level.InCutSceneMode);
		Assert.True(Shown("ButtonSkipCutScene") && Shown("WhiteScreenSprite") && !Shown("HUD"));
		Engine.Run(1.2f);
		Assert.Equal("Beware the jackal", Text("CutSceneDialogueLabel"));
		Assert.True(Vector3.Distance(creepAt, Creep.transform.position) < 0.01f, "moved " + Vector3.Distance(creepAt, Creep.transform.position));
		Click("ButtonSkipCutScene");
		// One frame after the skip, the level has left cut scene mode and the HUD has replaced the
		// skip button and dialogue.
		Engine.Step();
		Assert.False(Level.InCutSceneMode);
		Assert.True(Shown("HUD") && !Shown("ButtonSkipCutScene") && !Shown("CutSceneDialogueLabel"));
		Engine.Run(0.5f);
		Assert.True(Vector3.Distance(creepAt, Creep.transform.position) > 0.5f);
	}

	[Fact]
	public void MusicTriggersStartTheBossMusicTheWindLoopsAndTheSavedVolumeApplies()
	{
		// The SoundsController's own AudioSource carries the music, and it is already looping the
		// level music before any trigger.
		AudioSource music = Object.FindObjectOfType<SoundsController>().GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal("levelMusic", music.clip.name);
		Vector3 lair = Position("MusicTrigger");
		// This reference is held before the walk. After 4 s it reads null, because Unity's ==
		// treats a destroyed object as null, while a fresh object of the same name exists.
		GameObject wind = GameObject.Find("SoundAmbientWind");
		Walk(lair);
		Assert.Equal("bossFightMusic", music.clip.name);
		Engine.Run(4f);
		Assert.True(wind == null && GameObject.Find("SoundAmbientWind") != null);
		Click("ButtonPause");
		Click("ButtonOptions");
		// Setting sliderValue changes the source's volume at once, with no frame step needed.
		GameObject.Find("SliderMusic").GetComponent<UISlider>().sliderValue = 0.25f;
		Assert.Equal(0.25f, music.volume);
		GameObject.Find("SliderMusic").GetComponent<UISlider>().sliderValue = 0f;
		Assert.Equal(0f, music.volume);
		// A zero music volume is saved as -1, not 0. The options tests read this same -1 back
		// after a restart, while the slider there still shows 0.
		Assert.Equal(-1f, PlayerPrefs.GetFloat("MusicVolume"));
	}

	[Fact]
	public void ATutorialTriggerShowsItsPopupOnceAndOKShrinksItToTheHelpButton()
	{
		Walk(Scenes.TutorialTriggerPosition);
		Assert.True(Shown("TutorialGroupFireWall") && Shown("GreyOutBox"));
		Assert.Equal(0f, Time.timeScale);
		// OK does not close the popup at once. After a 0.5 s run, time is back at 1 and only the
		// minimized help button is left.
		Click("TutorialFromTriggerOKButtonGO");
		Engine.Run(0.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("ButtonHelpMinimized") && !Shown("TutorialGroupFireWall"));
		// The minimized help button reopens the same fire wall popup on demand.
		Click("ButtonHelpMinimized");
		Assert.True(Shown("TutorialGroupFireWall"));
		Click("TutorialFromTriggerOKButtonGO");
		Engine.Run(0.5f);
		// This is a second trigger for the fire wall popup, built at (10, 0, -10). Walking into it
		// shows nothing and leaves time running, so a popup that was already seen does not come
		// back.
		Scenes.Set(Scenes.Trigger<TutorialTrigger>("SecondFireWallTutorial", new Vector3(10f, 0f, -10f)), "_tutorialPopup", TutorialPopup.FireWall);
		Walk(new Vector3(10f, 0f, -10f));
		Assert.False(Shown("TutorialGroupFireWall"));
		Assert.Equal(1f, Time.timeScale);
		// tutorials off in the options: no more popups
		Click("ButtonPause");
		Click("ButtonOptions");
		// With tutorials switched off in the in-game options, even the hook popup, which has not
		// been seen yet, stays hidden.
		Click("ButtonTutorialsOnOff");
		Click("ButtonOptionsInGameOK");
		Click("ButtonReturnToGame");
		Scenes.Set(Scenes.Trigger<TutorialTrigger>("HookTutorial", new Vector3(10f, 0f, 10f)), "_tutorialPopup", TutorialPopup.Hook);
		Walk(new Vector3(10f, 0f, 10f));
		Assert.False(Shown("TutorialGroupHook"));
	}

	[Fact]
	public void ThePauseMenusHelpShowsOnlyTheHerosSkills()
	{
		Click("ButtonPause");
		Click("ButtonHelp");
		// Only the hero's own skills are listed: fire wall and frost nova, not hook or energy
		// beam.
		Assert.True(Shown("ButtonFireWall") && Shown("ButtonFrostNova") && !Shown("ButtonHook") && !Shown("ButtonEnergyBeam"));
		Click("PauseMenuControllerHelpGUIOKButton");
		Assert.True(Shown("PausePanel") && !Shown("ButtonFireWall"));
	}

	[Fact]
	public void TheAnimatedFingerAndThePowerLevelSplashesPlayAndClose()
	{
		Vector3 tapHere = Position("TutorialTriggerTapToMove"), powerUp = new Vector3(-10f, 0f, -10f);
		// The power level trigger is placed at (-10, 0, -10) before any walking, so it is in the
		// scene when the hero reaches it.
		Scenes.Set(Scenes.Trigger<TutorialTrigger>("PowerLevelTutorial", powerUp), "_tutorialPopup", TutorialPopup.PowerLevel);
		Walk(tapHere);
		Assert.True(Shown("TutorialTapToMoveAnimated") && TutorialsController.Instance.AnimatedTutorialActive);
		// The animated tap-to-move finger ends by itself within 3 s and clears the controller's
		// AnimatedTutorialActive flag.
		Engine.Run(3f);
		Assert.False(Shown("TutorialTapToMoveAnimated") || TutorialsController.Instance.AnimatedTutorialActive);
		Walk(powerUp);
		// The power level splash has two pages shown one at a time. Time stays stopped until the
		// second page's OK.
		Assert.True(Shown("PowerLevelTutorialSplash0") && !Shown("PowerLevelTutorialSplash1"));
		Assert.Equal(0f, Time.timeScale);
		Click("ButtonPowerLevelSplashOk0");
		Assert.True(Shown("PowerLevelTutorialSplash1") && !Shown("PowerLevelTutorialSplash0"));
		Click("ButtonPowerLevelSplashOk1");
		Assert.False(Shown("PowerLevelTutorialSplash1"));
		Assert.Equal(1f, Time.timeScale);

		// the fire ball hold tutorial lasts until a held fire ball knocks its target back, and pays its reward
		// in coins into the level's gold, as the banner and the HUD show
		Walk(Position("TutorialTriggerFireBallHold"));
		Engine.Run(2f);
		Assert.True(Shown("TutorialFireBallHoldAnimated"));
		// Coins and power are read before the cast so the reward can be checked as a difference.
		// LevelGold goes from 0 to 100, Coins rise by 100, and Power does not change.
		int coins = ItemHandler.Instance.Coins;
		float power = Hero.Power;
		// The cast is held for 0.5 s at the target. One second later, both the target and the
		// tutorial's animation are gone.
		CastFireball(Position("FireBallHoldTarget"), 0.5f);
		Engine.Run(1f);
		Assert.False(Shown("TutorialFireBallHoldAnimated") || Shown("FireBallHoldTarget"));
		Assert.Equal("Tutorial Complete!", Text("BannerMainLabel"));
		Assert.Equal(new[] { "100", "100" }, new[] { Text("BannerRewardNumber"), Text("LabelGoldLevel") });
		Assert.Equal(new[] { 100, coins + 100 }, new[] { ItemHandler.Instance.LevelGold, ItemHandler.Instance.Coins });
		Assert.Equal(power, Hero.Power);
	}

	[Fact]
	public void CameraZonesMoveTheCameraFarGroupsSleepTheGUIScalesAndTheScreenFlashes()
	{
		Transform cam = Camera.main.transform;
		Vector3 zone = Position("CameraZone"), offset = cam.position - Hero.transform.position;
		// Inside the zone, after 1.1 s, the camera sits exactly 6 above and 4 behind the hero with
		// a 19° field of view. Walking back to the origin restores the offset recorded before
		// entering.
		Walk(zone);
		Engine.Run(1.1f);
		Assert.Equal(new Vector3(0f, 6f, -4f), cam.position - Hero.transform.position);
		Assert.Equal(19f, Camera.main.fieldOfView);
		Walk(Vector3.zero);
		Engine.Run(1.1f);
		Assert.True(Vector3.Distance(offset, cam.position - Hero.transform.position) < 0.01f);

		// A group 150 units along z is given to a new EnemyActiveOptimizer with fog-based range
		// switched off. After 3.5 s the group is inactive, and walking to z = 100 wakes it within
		// 0.5 s.
		var far = new GameObject("FarGroup");
		Scenes.Creep("FarCreep", new Vector3(0f, 0f, 150f)).transform.parent = far.transform;
		var optimizer = new GameObject("EnemyActiveOptimizer").AddComponent<EnemyActiveOptimizer>();
		optimizer._agroGroups = new[] { far };
		optimizer._fogBasedActiveRange = false;
		Engine.Run(3.5f);
		Assert.False(far.activeSelf);
		Walk(new Vector3(0f, 0f, 100f));
		Engine.Run(0.5f);
		Assert.True(far.activeSelf);

		Transform root = GameObject.Find("UI Root").transform;
		// At 640×400 the UI Root scales to 0.5. The finally block puts back 1280×720 even when the
		// assertion throws.
		try
		{
			Screen.width = 640;
			Screen.height = 400;
			Engine.Step();
			Assert.Equal(0.5f, root.localScale.x);
		}
		finally { Screen.width = 1280; Screen.height = 720; }

		var screenColor = Object.FindObjectOfType<ScreenColorEffectsGUIController>();
		UISlicedSprite flash = Scenes.Get<UISlicedSprite>(screenColor, "_whiteScreenSprite");
		// With arguments 0.2 and 0.2, the sprite is on and partly opaque at 0.1 s (alpha between
		// 0.3 and 1). By 0.5 s it is hidden.
		screenColor.InitiateNonCutSceneScreenColorEffect(0.2f, 0.2f, Color.white);
		Engine.Run(0.1f);
		Assert.True(flash.gameObject.activeSelf && flash.alpha > 0.3f && flash.alpha < 1f);
		Engine.Run(0.4f);
		Assert.False(flash.gameObject.activeSelf);
	}

	[Fact]
	public void AlertsAndBannersGoAwayAndNumbersAndLabelsFollowTheActors()
	{
		// With nothing holding the game, an alert shows as a banner that closes itself within 5 s.
		AppropriateAlertSender.CreateAppropriateAlert("Welcome");
		Assert.Equal("Welcome", Text("BannerMainLabel"));
		Engine.Run(5f);
		Assert.False(Shown("BannerPopup"));
		Walk(Scenes.TutorialTriggerPosition); // a popup holds the game: alerts are dialogues, and go away still
		// While the tutorial popup holds time at 0, the same call shows the generic label instead,
		// and that label still goes away after a 2 s run. The alert's OK does not restart time;
		// only the tutorial's own OK does.
		AppropriateAlertSender.CreateAppropriateAlert("Saved");
		Assert.Equal("Saved", Text("LabelGeneric"));
		Engine.Run(2f);
		Assert.False(Shown("LabelGeneric"));
		Assert.Equal(0f, Time.timeScale);
		AppropriateAlertSender.CreateAppropriateAlert("Saved");
		Click("ButtonAlertOK");
		Assert.Equal(0f, Time.timeScale);
		Click("TutorialFromTriggerOKButtonGO");

		// This sequence produces several popups: 20 damage to the hero, a heal ended after one
		// frame, 30 damage to the creep and a potion pick-up. One step later the creep's 30 shows
		// in red, the heal in green and the potion as its item sprite. After 3 s no
		// PopupDamageHeal is left.
		Hero.TakeDamage(Creep, 20f, DamageType.normal, Creep, Creep.transform.position);
		Engine.Run(1.1f);
		SpellControlHeal heal = SpellController.Instance.CastHeal(Hero, Hero);
		Engine.Step();
		heal.EndHealing();
		Creep.TakeDamage(Hero, 30f, DamageType.normal, Hero, Hero.transform.position);
		PickUpPotion();
		Engine.Step();
		// Each popup's number label is read from its private _uiLabelNumber field.
		UILabel[] numbers = System.Array.ConvertAll(Object.FindObjectsOfType<PopupDamageHeal>(), p => Scenes.Get<UILabel>(p, "_uiLabelNumber"));
		Assert.Contains(numbers, n => n.text == "30" && n.color == Color.red);
		Assert.Contains(numbers, n => n.color == Color.green);
		Assert.True(Shown("PopupItemSprite"));
		Engine.Run(3f);
		Assert.Empty(Object.FindObjectsOfType<PopupDamageHeal>());

		// A HoveringLabel bound to the creep through its private _actor field follows the creep's
		// x one frame after it moves. It is destroyed the frame after the creep dies from 1000
		// damage.
		var label = Scenes.Child(Creep.gameObject, "CreepLabel").AddComponent<HoveringLabel>();
		Scenes.Set(label, "_actor", Creep);
		Engine.Step();
		float x = label.transform.position.x;
		Creep.transform.position += Vector3.right * 3f;
		Engine.Step();
		Assert.True(label.transform.position.x > x);
		Creep.TakeDamage(Hero, 1000f, DamageType.normal, Hero, Hero.transform.position);
		Engine.Step();
		Assert.True(label == null);
	}

	[Fact]
	public void InDefendModeTheWavesBeginAtTheirTriggerAndCreepsReachingThePointCostTheHeroALife()
	{
		// The portal is found at the start because the final health bar check damages it.
		SpawnPortal portal = Object.FindObjectOfType<SpawnPortal>();
		Engine.Run(2f);
		// No minion spawns in the 2 s before the waves' trigger is reached. 0.5 s after walking
		// onto it, the first minion exists.
		Assert.Null(GameObject.Find("Minion(Clone)"));
		Walk(Scenes.WavesBeginPosition);
		Engine.Run(0.5f);
		NPCGeneric minion = GameObject.Find("Minion(Clone)").GetComponent<NPCGeneric>();
		// Within 3 s the minion is within 2 units of the defend point and the hero is a corpse. 2
		// s later the hero is Idle again, having lost a life rather than the level.
		Engine.Run(3f);
		Assert.Equal(ActorState.Corpse, Hero.State);
		Assert.True(Vector3.Distance(minion.transform.position, Scenes.DefendPointPosition) < 2f);
		Engine.Run(2f);
		Assert.Equal(ActorState.Idle, Hero.State);

		// the next wave waits for this one's creeps only (the level's own creeps live on); after the last, none come
		foreach (NPCGeneric waveCreep in Named<NPCGeneric>("Minion(Clone)")) Hit(waveCreep, 1000f);
		// 3.7 s after every wave creep is killed, exactly one live minion stands, even though
		// Creeps[0] and Creeps[1] are still alive.
		Engine.Run(3.7f);
		Assert.Single(Named<NPCGeneric>("Minion(Clone)"), m => m.State != ActorState.Corpse);
		Assert.True(Creeps[0].State != ActorState.Corpse && Creeps[1].State != ActorState.Corpse);
		foreach (NPCGeneric waveCreep in Named<NPCGeneric>("Minion(Clone)")) Hit(waveCreep, 1000f);
		// After the last wave is killed, standing 7 units from the portal for 6 s brings no live
		// minion.
		Walk(Scenes.PortalPosition + new Vector3(7f, 0f, 0f));
		Engine.Run(6f);
		Assert.DoesNotContain(Named<NPCGeneric>("Minion(Clone)"), m => m.State != ActorState.Corpse);

		// 50 damage to the portal sets the health bar's x scale to 0.5, read one frame later.
		portal.TakeDamage(Hero, 50f, DamageType.normal, Hero, Hero.transform.position);
		Engine.Step();
		Assert.Equal(0.5f, GameObject.Find("HealthBarControl").transform.localScale.x);
	}
}
