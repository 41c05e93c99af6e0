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
}
