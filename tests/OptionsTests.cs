// The saved settings, language and progress, Google Play Games, Game Center and the social posts, the legal
// notice and rate us, the graphics quality, through the start menu's options and the in-game screens.
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests : Play
{
	/// <summary>
	/// Each test starts signed out of Play Games with an empty request log, so request lists and
	/// sign-in labels are checked from a known state.
	/// </summary>
	public OptionsTests()
	{
		if (PlayGameServices.isSignedIn()) PlayGameServices.signOut();
		PlayGameServices.Requests.Clear();
	}

	// The program starting (again) to its start menu; its level ends when its creeps are dead.
	void Restart()
	{
		// StartGame runs the program up to its start menu, which reads whatever an earlier start
		// saved.
		StartGame();
	}

	// The level played to its end: its creeps killed by the hero, then the level complete screen.
	static void PlayTheLevel()
	{
		// Loads the in-game scene and takes one frame for its objects. It then kills every
		// NPCGeneric at once with the hero as the attacker, and waits 3 s for the level complete
		// screen.
		Engine.LoadLevel(Scenes.InGame);
		Engine.Step();
		HeroControl hero = HeroControl.Instance;
		foreach (NPCGeneric creep in Object.FindObjectsOfType<NPCGeneric>())
			creep.TakeDamage(hero, 1000f, DamageType.normal, hero, hero.transform.position);
		Engine.Run(3f);
	}

	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	[Fact]
	public void OptionsAreSavedAndComeBackAfterARestartWithAZeroVolumeMuted()
	{
		Restart();
		Click("ButtonOptions");
		// A music slider at 0 sets the source's volume to 0 at once. The tutorials and stutter
		// toggles are each clicked once, and the second ButtonOptions click leaves the panel.
		Find<UISlider>("SliderMusic").sliderValue = 0f;
		Find<UISlider>("SliderEffects").sliderValue = 0.3f;
		Click("ButtonTutorialsOnOff");
		Click("ButtonStutter");
		Assert.Equal(0f, SoundsController.Instance.GetComponent<AudioSource>().volume);
		Click("ButtonOptions");

		Restart();
		// After the restart, the zero music volume is saved as -1 but the slider shows 0, and both
		// toggles read Off.
		Assert.Equal(-1f, SaveLoadHandler.Instance.MusicVolume);
		Assert.False(SaveLoadHandler.Instance.TutorialsOn);
		Click("ButtonOptions");
		Assert.Equal(new[] { 0f, 0.3f }, new[] { Find<UISlider>("SliderMusic").sliderValue, Find<UISlider>("SliderEffects").sliderValue });
		Assert.Equal(new[] { "Off", "Off" }, new[] { Text("ButtonTutorialsOnOffLabel"), Text("ButtonStutterLabel") });
	}

	[Fact]
	public void ProgressIsSavedAndComesBackAfterARestartAndResettingDataWipesIt()
	{
		Restart();
		ItemHandler shop = ItemHandler.Instance;
		Item sword = shop.FindItemByName("Sword", ItemSlot.Weapon), shield = shop.FindItemByName("WoodenShield", ItemSlot.Shield);
		// The sword and shield cost 150 of the 500 coins, and the boosts cost 10 of the 20
		// diamonds for 15 boosts, as the values after the restart show. Only the shield is
		// equipped, so the sword is still New.
		Assert.True(shop.AttemptBuyItem(sword) && shop.AttemptBuyItem(shield) && shop.EquipItem(shield) && shop.AttemptBuyBoostsWithDiamonds());
		PlayTheLevel();
		float score = LevelControlInGame.Instance.LevelJustCompletedScore;
		Assert.True(score > 0f);

		Restart();
		shop = ItemHandler.Instance;
		sword = shop.FindItemByName("Sword", ItemSlot.Weapon);
		shield = shop.FindItemByName("WoodenShield", ItemSlot.Shield);
		Assert.Equal(new[] { 500 - 150, 20 - 10, 15 }, new[] { shop.Coins, shop.Diamonds, shop.PowerBoosts });
		Assert.Equal(new[] { 1, 1 }, new[] { sword.NumPossessed, shield.NumPossessed });
		Assert.Equal(new[] { ItemNewness.New, ItemNewness.Seen }, new[] { sword.NewNess, shield.NewNess });
		Assert.True(shop.EquippedShield == shield && shop.EquippedWeapon == null);
		Assert.Equal(1, AccountManager.GetKeyInt("HighestLevelCompleted", 0));
		// The level's best score is saved under HighestScore followed by the scene name.
		Assert.Equal(score, AccountManager.GetKeyFloat("HighestScore" + Scenes.InGame, 0f));

		Click("ButtonOptions");
		Click("ButtonResetData");
		Click("ButtonResetDataOK");
		// Resetting data logs a cloud data reset from the Play Games handler. It also puts coins
		// and diamonds back to 500 and 20 and removes boosts, bought items and the level's score
		// key.
		Assert.Contains(Debug.Lines, l => l.StartsWith("GooglePlayGameServicesHandler: ResetCloudData"));
		Assert.Equal(new[] { 500, 20, 0, 0 }, new[] { shop.Coins, shop.Diamonds, shop.PowerBoosts, sword.NumPossessed });
		Assert.False(PlayerPrefs.HasKey("HighestScore" + Scenes.InGame));

		// what an older version saved is wiped at the next start, which saves its own version
		PlayerPrefs.SetInt("HighestLevelCompleted", 1);
		PlayerPrefs.SetFloat("Version", 0.03f);
		PlayerPrefs.Save();
		Restart();
		Assert.False(PlayerPrefs.HasKey("HighestLevelCompleted"));
		// The start after the wipe writes 0.04 as the version.
		Assert.Equal(0.04f, PlayerPrefs.GetFloat("Version", -1f));
	}

	[Fact]
	public void ASignedInPlayerHasPlayGamesUntilSigningOutAndSigningInAgainFailsOffline()
	{
		// When signed in before the start, the options show Sign Out and the player's name. The
		// Play Games button opens achievements, just as the achievements button does.
		PlayGameServices.SignInForTest("Ann");
		Restart();
		Click("ButtonOptions");
		Assert.Equal("Sign Out", Text("SignInOutLabel"));
		Assert.Equal("Ann", Text("GooglePlayLoginName"));
		Click("ButtonShowGooglePlayAchievements");
		Click("ButtonShowGooglePlayLeaderboards");
		Click("ButtonPlayGameServices");
		Assert.Equal(new[] { "showAchievements", "showLeaderboards", "showAchievements" }, PlayGameServices.Requests);

		// Signing out hides the Play Games widgets. Signing in again while offline logs an error
		// and leaves the label at Sign In.
		Click("ButtonSignInOut");
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Equal("Sign In", Text("SignInOutLabel"));
		Assert.False(Shown("ButtonPlayGameServices") || Shown("GooglePlayLoginName"));
		Click("ButtonSignInOut");
		Assert.Contains("Error: offline", Debug.Lines);
		Assert.Equal("Sign In", Text("SignInOutLabel"));
		Assert.False(Shown("ButtonPlayGameServices"));
	}

	[Fact]
	public void TheFirstStartsLanguageIsKeptAfterARestart()
	{
		// The system language is only read at the first start: a German system on the next start
		// keeps French.
		Application.systemLanguage = SystemLanguage.French;
		Restart();
		Assert.Equal("French", Localization.instance.currentLanguage);
		Application.systemLanguage = SystemLanguage.German;
		Restart();
		Application.systemLanguage = SystemLanguage.English;
		Assert.Equal("French", Localization.instance.currentLanguage);
	}

	[Fact]
	public void TheLegalNoticeOpensAndClosesAndRateUsOpensTheStorePage()
	{
		Restart();
		Click("ButtonOptions");
		Click("ButtonLegal");
		Assert.True(Shown("LegalGroup"));
		Click("ButtonLegalOK");
		Assert.False(Shown("LegalGroup"));
		Click("ButtonRateUs");
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=YOUR_APP_ID" }, Application.OpenedURLs);
	}

	[Fact]
	public void ButtonSaveTestingSavesAtOnce()
	{
		Restart();
		Click("ButtonOptions");
		// Nothing is in the prefs file before the save button is pressed. Afterwards StutterOn
		// reads 1 and Coins 500 through the test folder.
		Assert.False(PlayerPrefs.HasKey("StutterOn") || PlayerPrefs.HasKey("Coins"));
		Click("ButtonSaveTesting");
		PlayerPrefs.Folder = Folder;
		Assert.Equal(new[] { 1, 500 }, new[] { PlayerPrefs.GetInt("StutterOn", 0), PlayerPrefs.GetInt("Coins", 0) });
	}

	[Fact]
	public void GameCenterAchievementsAndTheLevelsScoreAndAScreenshotPostedToFacebookOrTwitter()
	{
		GameCenter.Requests.Clear();
		Facebook.Requests.Clear();
		Twitter.Requests.Clear();
		Restart();
		Click("ButtonOptions");
		Click("ButtonShowGameCenter");
		Assert.Equal(new[] { "showAchievements" }, GameCenter.Requests);

		PlayTheLevel();
		// Killing all creeps in PlayTheLevel scores 100 at rank 1, and the post carries exactly
		// that text.
		Assert.Equal("100", Text("LabelScore"));
		Click("ButtonPostScoreFaceBook");
		Assert.Equal("Score: 100 Rank: 1", Facebook.Requests.Single().message);
		Assert.False(Shown("PostScoreAchievementGroup"));

		Click("ButtonPause");
		Click("ButtonTakeScreenShot");
		Engine.Step();
		Click("ButtonPostScreenshotTwitter");
		// The post carries the path of the latest screenshot and closes the panel back to the
		// pause panel.
		Assert.Equal(Application.Screenshots.Last(), Twitter.Requests.Single().picturePath);
		Assert.True(!Shown("PostScreenShotPanel") && Shown("PausePanel"));
	}

	[Fact]
	public void TheDeviceModelIsScoredIntoAGraphicsLevelThatTheSplashShowsAndTheGroundsMipMapBiasIsSet()
	{
		// Each model string maps to a graphics level on a fresh start, and a model in no list gets
		// Medium.
		foreach (var (model, level) in new[] { ("samsung GT-I9505", "High"), ("SAMSUNG GALAXY S (GT-I9000M)", "Medium"), ("SAMSUNG GT-S5300", "Low"), ("NOBODY'S PHONE", "Medium") })
		{
			SystemInfo.deviceModel = model;
			Restart();
			Assert.Equal(level, Text("LabelGraphicsLevel"));
		}
		SystemInfo.deviceModel = "";

		PlayTheLevel();
		// In the level, the ground's main and bump textures both get a mip map bias of 0.5.
		Material ground = GameObject.Find("Ground").renderer.material;
		Assert.Equal(new[] { 0.5f, 0.5f }, new[] { ground.mainTexture.mipMapBias, ground.GetTexture("_BumpMap").mipMapBias });
	}
}
