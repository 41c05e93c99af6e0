// Each test starts a fresh engine and a fresh PlayerPrefs file; tests run one at a time, as the
// engine is one per process.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	/// <summary>
	/// A folder of its own for each test.
	/// </summary>
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		Directory.CreateDirectory(Folder);
		// PlayerPrefs points at the fresh folder before the engine is reset and the scenes are
		// set.
		PlayerPrefs.Folder = Folder;
		Engine.Reset();
		Engine.Levels = Scenes.BuildOrder;
		Engine.SceneBuilder = Scenes.Build;
		Application.OpenedURLs.Clear();
		Handheld.MoviesPlayed.Clear();
		Debug.Lines.Clear();
	}

	// The program starting (again, on the PlayerPrefs an earlier start saved) with its expansion file, on
	// to its start menu.
	protected void StartGame()
	{
		PlayerPrefs.Folder = Folder;
		Application.dataPath = "/sdcard/Android/obb/com.game/main.obb";
		Scenes.Start();
		Engine.Run(0.5f);
	}

	// A player's view: what is shown, a tap on a button (then a frame), a label's text.
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	protected static void Click(string name)
	{
		// A button that is not shown fails the test, by name.
		Assert.True(Shown(name), name + " is not shown");
		GameObject.Find(name).SendMessage("OnClick");
		// One frame, so the click's effects apply.
		Engine.Step();
	}
	protected static UILabel Label(string name) { return GameObject.Find(name).GetComponent<UILabel>(); }
	protected static string Text(string name) { return Label(name).text; }

	// No test may leave an exception in the log: the frame loop logs what the game's code throws.
	public void Dispose()
	{
		// The engine is reset before its folder is deleted; the log is checked last, so a failing
		// check still cleans up.
		Engine.Reset();
		Directory.Delete(Folder, true);
		Assert.DoesNotContain(Debug.Lines, line => line.StartsWith("Exception: "));
	}
}
