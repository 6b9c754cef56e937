using System;
using System.IO;
using System.Linq;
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

	/// <summary>A new run of the player over the same saved data (or, given a device's name, over that other device's own
	/// saved data): the scene and its objects start anew.</summary>
	protected void Restart(string device = null)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", device == null ? PrefsFolder : Path.Combine(PrefsFolder, device));
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		FB.User = null;   // the sign-in and billing stand-ins answer as by default again
		Social.SignsIn = false;
		Social.ReportedAchievements.Clear();
		OnePF.OpenIAB.Paid = false;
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

	/// <summary>The server stand-in's record of the user, whose fields a test may set as many plays would have.</summary>
	protected static object ServerRecord(uint user)
	{
		var players = (System.Collections.IEnumerable)typeof(GameServerStandIn).GetField("players", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		return players.Cast<object>().Single(p => (uint)p.GetType().GetField("Id").GetValue(p) == user);
	}

	/// <summary>Runs frames until the condition holds (the server's answers take real time); fails with the scripts' exceptions.</summary>
	protected static void Until(Func<bool> condition, int frames = 12000) => Assert.True(Engine.RunUntil(condition, frames, 1), string.Join("\n", Engine.ScriptExceptions));
}
