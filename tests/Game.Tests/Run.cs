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

/// <summary>A run against the game server stand-in on loopback, open and at the game's version.</summary>
public abstract class ServerRun : Run
{
	static readonly string Server = GameServerStandIn.Start();

	protected ServerRun()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", Server);
		GameServerStandIn.MaintenanceBody = null;
		GameServerStandIn.RequiredVersion = null;
	}

	/// <summary>Runs frames until the condition holds (the server's answers take real time); fails with the scripts' exceptions.</summary>
	protected static void Until(Func<bool> condition, int frames = 12000) => Assert.True(Engine.RunUntil(condition, frames, 1), string.Join("\n", Engine.ScriptExceptions));
}
