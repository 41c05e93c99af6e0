using UnityEngine;
using Xunit;

// What the level shows and plays around the fight: cut scenes, sound, tutorials, alerts and floating
// numbers, defend mode, the camera and the screen.
public class InGameScreenTests : InLevelWithGUI
{
	[Fact]
	public void ACutSceneTriggerPlaysTheIntroUntilItIsSkipped()
	{
		Vector3 gate = new Vector3(10f, 0f, 10f);
		Scenes.Trigger<CutSceneTrigger>("CutSceneTrigger", gate);
		Creep.CurrentTarget = Hero;
		Walk(gate);
		Vector3 creepAt = Creep.transform.position;
		Assert.True(Level.InCutSceneMode);
		Assert.True(Shown("ButtonSkipCutScene") && Shown("WhiteScreenSprite") && !Shown("HUD"));
		Engine.Run(1.2f);
		Assert.Equal("Beware the jackal", Text("CutSceneDialogueLabel"));
		Assert.True(Vector3.Distance(creepAt, Creep.transform.position) < 0.01f, "moved " + Vector3.Distance(creepAt, Creep.transform.position));
		Click("ButtonSkipCutScene");
		Engine.Step();
		Assert.False(Level.InCutSceneMode);
		Assert.True(Shown("HUD") && !Shown("ButtonSkipCutScene") && !Shown("CutSceneDialogueLabel"));
		Engine.Run(0.5f);
		Assert.True(Vector3.Distance(creepAt, Creep.transform.position) > 0.5f);
	}

	[Fact]
	public void MusicTriggersStartTheBossMusicTheWindLoopsAndTheSavedVolumeApplies()
	{
		AudioSource music = Object.FindObjectOfType<SoundsController>().GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal("levelMusic", music.clip.name);
		Vector3 lair = new Vector3(10f, 0f, 10f);
		Scenes.Set(Scenes.Trigger<MusicTrigger>("MusicTrigger", lair), "_backGroundMusic", BackGroundMusic.BossFightJackal);
		GameObject wind = GameObject.Find("SoundAmbientWind");
		Walk(lair);
		Assert.Equal("bossFightMusic", music.clip.name);
		Engine.Run(4f);
		Assert.True(wind == null && GameObject.Find("SoundAmbientWind") != null);
		Click("ButtonPause");
		Click("ButtonOptions");
		GameObject.Find("SliderMusic").GetComponent<UISlider>().sliderValue = 0.25f;
		Assert.Equal(0.25f, music.volume);
		GameObject.Find("SliderMusic").GetComponent<UISlider>().sliderValue = 0f;
		Assert.Equal(0f, music.volume);
		Assert.Equal(-1f, PlayerPrefs.GetFloat("MusicVolume"));
	}

	[Fact]
	public void ATutorialTriggerShowsItsPopupOnceAndOKShrinksItToTheHelpButton()
	{
		Walk(Scenes.TutorialTriggerPosition);
		Assert.True(Shown("TutorialGroupFireWall") && Shown("GreyOutBox"));
		Assert.Equal(0f, Time.timeScale);
		Click("TutorialFromTriggerOKButtonGO");
		Engine.Run(0.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("ButtonHelpMinimized") && !Shown("TutorialGroupFireWall"));
		Click("ButtonHelpMinimized");
		Assert.True(Shown("TutorialGroupFireWall"));
		Click("TutorialFromTriggerOKButtonGO");
		Engine.Run(0.5f);
		Scenes.Set(Scenes.Trigger<TutorialTrigger>("SecondFireWallTutorial", new Vector3(10f, 0f, -10f)), "_tutorialPopup", TutorialPopup.FireWall);
		Walk(new Vector3(10f, 0f, -10f));
		Assert.False(Shown("TutorialGroupFireWall"));
		Assert.Equal(1f, Time.timeScale);
		// tutorials off in the options: no more popups
		Click("ButtonPause");
		Click("ButtonOptions");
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
		Assert.True(Shown("ButtonFireWall") && Shown("ButtonFrostNova") && !Shown("ButtonHook") && !Shown("ButtonEnergyBeam"));
		Click("PauseMenuControllerHelpGUIOKButton");
		Assert.True(Shown("PausePanel") && !Shown("ButtonFireWall"));
	}

	[Fact]
	public void TheAnimatedFingerAndThePowerLevelSplashesPlayAndClose()
	{
		Vector3 tapHere = new Vector3(10f, 0f, -10f), powerUp = new Vector3(-10f, 0f, -10f);
		Scenes.Set(Scenes.Trigger<TutorialTrigger>("TapToMoveTutorial", tapHere), "_tutorialPopup", TutorialPopup.TapToMove);
		Scenes.Set(Scenes.Trigger<TutorialTrigger>("PowerLevelTutorial", powerUp), "_tutorialPopup", TutorialPopup.PowerLevel);
		Walk(tapHere);
		Assert.True(Shown("TutorialTapToMoveAnimated") && TutorialsController.Instance.AnimatedTutorialActive);
		Engine.Run(3f);
		Assert.False(Shown("TutorialTapToMoveAnimated") || TutorialsController.Instance.AnimatedTutorialActive);
		Walk(powerUp);
		Assert.True(Shown("PowerLevelTutorialSplash0") && !Shown("PowerLevelTutorialSplash1"));
		Assert.Equal(0f, Time.timeScale);
		Click("ButtonPowerLevelSplashOk0");
		Assert.True(Shown("PowerLevelTutorialSplash1") && !Shown("PowerLevelTutorialSplash0"));
		Click("ButtonPowerLevelSplashOk1");
		Assert.False(Shown("PowerLevelTutorialSplash1"));
		Assert.Equal(1f, Time.timeScale);
	}
}
