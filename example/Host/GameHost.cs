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
		typeof(FacebookController),
	};

	/// <summary>Per scene, the game's own classes that the scene carries (each on its own object).</summary>
	public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
	{
		[FirstScene] = new Type[] { typeof(UICamera), typeof(MaintenanceManager) },
		["Title"] = new Type[] { typeof(TitleManager) },
		["MainMenu"] = new Type[] { typeof(UICamera), typeof(MenuManager), typeof(MenuHomeMeter), typeof(MenuOptionDialogManager) },
	};

	/// <summary>Per scene, what its scene file holds beyond the classes (MenuScene.cs), set on the filled objects before they wake.</summary>
	public static readonly Dictionary<string, Action<GameObject[]>> SceneData = new Dictionary<string, Action<GameObject[]>>
	{
		["MainMenu"] = MenuScene.Wire,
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
		if (!Scenes.TryGetValue(name, out Type[] objects)) Debug.LogError("Host: no scene named " + name);
		else if (!SceneData.TryGetValue(name, out Action<GameObject[]> data)) Engine.BuildScene(objects);
		else
		{
			var roots = new List<GameObject>();
			foreach (Type t in objects)
			{
				var go = new GameObject(t.Name);
				go.SetActive(false);
				go.AddComponent(t);
				roots.Add(go);
			}
			foreach (GameObject go in roots) Engine.FillReferences(go);
			data(roots.ToArray());
			foreach (GameObject go in roots) Engine.FillReferences(go);
			foreach (GameObject go in roots) go.SetActive(true);
		}
	}

	/// <summary>Runs frames until the game quits or the count is reached.</summary>
	public static void Run(int frames) => Engine.RunUntil(() => Application.isQuit, frames, 1);
}
