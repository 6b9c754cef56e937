using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a new run of the player over its own PlayerPrefs folder.</summary>
public abstract class Run : IDisposable
{
	protected readonly string PrefsFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected Run()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", PrefsFolder);
		Engine.Reset();
	}

	/// <summary>A new run of the player over the same saved data: the scene and its objects start anew.</summary>
	protected void Restart() => Engine.Reset();

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(PrefsFolder)) Directory.Delete(PrefsFolder, true);
	}
}
