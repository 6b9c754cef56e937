// The Unity player's part: builds each scene from the short list of the game's classes it carries (scenes
// themselves are not written), fills their references as scene data would, and runs the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameHost
{
	public const string FirstScene = "Maintenance";

	/// <summary>The singletons of the common object that Startup instantiates (they live for the whole game).</summary>
	public static readonly List<Type> CommonObjectComponents = new List<Type>
	{
		typeof(BackKeyChecker),
		typeof(AssetBundleLoader),
		typeof(NetworkLoginManager),
		typeof(Global),
		typeof(MasterData),
		typeof(SaveData),
	};

	/// <summary>Per scene, the game's own classes that the scene carries (each on its own object).</summary>
	public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
	{
		[FirstScene] = new Type[] { typeof(UICamera), typeof(MaintenanceManager) },
		["Title"] = new Type[] { typeof(TitleManager) },
	};

	/// <summary>Starts the game as Unity does: loads the first scene.</summary>
	public static void Boot()
	{
		Engine.SceneLoader = BuildScene;
		Application.LoadLevel(FirstScene);
		Engine.Frame();
	}

	static void BuildScene(string name)
	{
		if (name == FirstScene)
		{
			GameObject prefab = Engine.CreatePrefab("CommonObject", CommonObjectComponents.ToArray());
			Engine.FillReferences(prefab);
			var startup = new GameObject("Startup");
			startup.SetActive(false);
			startup.AddComponent<Startup>().CommonObject = prefab;
			startup.SetActive(true);
		}
		if (Scenes.TryGetValue(name, out Type[] objects)) Engine.BuildScene(objects);
		else Debug.LogError("Host: no scene named " + name);
	}

	/// <summary>Runs frames until the game quits or the count is reached.</summary>
	public static void Run(int frames) => Engine.RunUntil(() => Application.isQuit, frames, 1);
}
