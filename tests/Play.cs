// Each test starts a fresh engine and a fresh PlayerPrefs file; tests run one at a time, as the
// engine is one per process.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		Directory.CreateDirectory(Folder);
		PlayerPrefs.Folder = Folder;
		Engine.Reset();
		Engine.Levels = Scenes.BuildOrder;
		Engine.SceneBuilder = Scenes.Build;
		Application.OpenedURLs.Clear();
		Handheld.MoviesPlayed.Clear();
		Debug.Lines.Clear();
	}

	// No test may leave an exception in the log: the frame loop logs what the game's code throws.
	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(Folder, true);
		Assert.DoesNotContain(Debug.Lines, line => line.StartsWith("Exception: "));
	}
}
