/*
 * Checks program start-up parts apart from the menu: the intro movie, the vector parser, the asset
 * bundle checklist reader and the expansion-file check at launch. The checklist test writes local
 * and server lists into the test folder and makes it the current directory. The reader's relative
 * Assets/AssetBundles path then resolves there, and the old directory is restored afterwards. The
 * expansion-file tests set Application.dataPath before Scenes.Start to pick the branch.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void IntroPlaysTheMovieThenLoadsTheNextLevel()
	{
		// The build order is cut to two levels, so the level after the intro is "Next".
		Engine.Levels = new[] { Scenes.Intro, "Next" };
		Engine.LoadLevel(Scenes.Intro);
		Engine.Run(0.1f);
		Assert.Equal(new[] { "video.mp4" }, Handheld.MoviesPlayed);
		Assert.Equal("Next", Application.loadedLevelName);
	}

	[Fact]
	public void StringToVector3ReadsAVectorAndMarksTextItCannotRead()
	{
		Assert.Equal(new Vector3(1f, 2f, 3f), StringParser.StringToVector3("(1,2,3)"));
		// An unreadable part makes the whole result (-1, -1, -1).
		Assert.Equal(new Vector3(-1f, -1f, -1f), StringParser.StringToVector3("(1,x,3)"));
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a decimal comma
		// Under a culture whose decimal separator is a comma, dotted numbers must still parse. The
		// finally block restores the culture for later tests.
		try { Assert.Equal(new Vector3(1.5f, 2f, 3f), StringParser.StringToVector3("(1.5, 2.0, 3.0)")); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void ChecklistsAreComparedAndTheLocalListIsUpdated()
	{
		string old = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(Path.Combine(Folder, "Assets/AssetBundles"));
		File.WriteAllLines(Path.Combine(Folder, "Assets/AssetBundles/AssetBundleCheckListLocal.txt"), new[] {
			"lvl1,1,Essential,Level,Level One,1,Android",
			"sword,1,Essential,Item,Sword,2,Android" });
		File.WriteAllLines(Path.Combine(Folder, "Assets/AssetBundles/AssetBundleCheckListServer.txt"), new[] {
			"lvl1,2,Essential,Level,Level One,1,Android",
			"sword,1,Essential,Item,Sword,2,Android",
			"lvl2,1,Essential,Level,Level Two,3,Android",
			"dlc,1,DLC,Level,Extra,4,Android",
			"ios,1,Essential,Level,Iphone Only,5,Iphone" });
		try
		{
			Directory.SetCurrentDirectory(Folder);
			var reader = new AssetBundleChecklistReader();
			reader.LoadCompareCheckListsTestingMode(out var download, out var levelsReady, out var levelsToDownload, out var itemsReady);
			// Worked from the lists: lvl1 is 2 on the server and 1 locally, so it is downloaded;
			// lvl2 is new; sword has the same version and is ready. The DLC and Iphone lines are
			// left out.
			Assert.Equal(new[] { "lvl1", "lvl2" }, download.Keys);
			Assert.Equal(2, download["lvl1"].Version);
			Assert.Equal(new[] { "lvl1", "lvl2" }, levelsToDownload.Keys);
			Assert.Empty(levelsReady);
			Assert.Equal(new[] { "sword" }, itemsReady.Keys);

			reader.WriteToLocalTextFile(download);
			// The rewritten local list keeps the ready sword line first, then the downloaded lines
			// with their server versions.
			Assert.Equal(new[] { "sword,1,Essential,Item,Sword,2,Android", "lvl1,2,Essential,Level,Level One,1,Android", "lvl2,1,Essential,Level,Level Two,3,Android" },
				File.ReadAllLines("Assets/AssetBundles/AssetBundleCheckListLocal.txt"));

			// the server's checklist ends with a line break
			new AssetBundleChecklistReader().LoadCompareCheckListsServerMode("lvl1,3,Essential,Level,Level One,1,Android\r\n", out download, out levelsReady, out levelsToDownload, out itemsReady);
			// Server mode compares against the local file just written: lvl1 at 3 is newer than 2,
			// and sword stays ready.
			Assert.Equal(new[] { "lvl1" }, download.Keys);
			Assert.Equal(new[] { "sword" }, itemsReady.Keys);
		}
		finally { Directory.SetCurrentDirectory(old); }
	}
}

public class ObbTests : Play
{
	[Fact]
	public void WithTheExpansionFileTheGameGoesOnToTheIntro()
	{
		Application.dataPath = "/sdcard/Android/obb/com.game/main.obb";
		Scenes.Start();
		Engine.Step();
		// With an .obb data path the first frame goes straight to the intro.
		Assert.Equal(Scenes.Intro, Application.loadedLevelName);
	}

	[Fact]
	public void WithoutItTheFileIsAskedForAndOnResumingTheFailureShows()
	{
		Application.dataPath = "/data/app/com.game.apk";
		// The fetch counter is read first, because it is not reset between tests.
		int asked = GooglePlayDownloader.FetchCount;
		Scenes.Start();
		Engine.Run(0.1f);
		Assert.Equal(asked + 1, GooglePlayDownloader.FetchCount);
		GameObject failed = GameObject.Find("UI Root").transform.Find("DownloadFailedGroup").gameObject;
		// The failure group stays hidden until the app is paused and resumed.
		Assert.False(failed.activeSelf);

		Engine.Pause(true);
		Engine.Pause(false);
		Assert.True(failed.activeInHierarchy);
		Assert.Equal(Scenes.Obb, Application.loadedLevelName);

		Object.FindObjectOfType<ObbDownloader>().DownloadButtonClicked();
		// Retrying hides the failure group and asks for the file again.
		Assert.False(failed.activeSelf);
		Assert.Equal(asked + 2, GooglePlayDownloader.FetchCount);
	}
}
