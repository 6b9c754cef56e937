using System;

// Starts the game: the first scene, then frames until the game quits or the frame count (first argument).
// Without the setting GAME_SERVER, the game server stand-in is started on loopback and the game pointed at it.
public static class Program
{
	public static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
			Environment.SetEnvironmentVariable("GAME_SERVER", GameServerStandIn.Start());
		GameHost.Boot();
		GameHost.Run(frames);
		Console.WriteLine("Host: stopped in scene " + UnityEngine.Application.loadedLevelName + " after " + UnityEngine.Engine.FrameCount + " frames");
		GameServerStandIn.Stop();
	}
}
