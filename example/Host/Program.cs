using System;

// Starts the game: the first scene, then frames until the game quits or the frame count (first argument).
public static class Program
{
	public static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
		GameHost.Boot();
		GameHost.Run(frames);
		Console.WriteLine("Host: stopped in scene " + UnityEngine.Application.loadedLevelName + " after " + UnityEngine.Engine.FrameCount + " frames");
	}
}
