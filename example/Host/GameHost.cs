// The Unity player's part: builds each scene from the short list of the game's classes it carries (scenes
// themselves are not written), fills their references as scene data would, and runs the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameHost
{
	public const string FirstScene = "Maintenance";

	/// <summary>The singletons of the common object that Startup instantiates (they live for the whole game).</summary>
	public static readonly List<Type> CommonObjectComponents = new List<Type>
	{
		typeof(FacebookController),
		typeof(MitchiriIAB),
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
		[FirstScene] = new Type[] { typeof(UICamera), typeof(MaintenanceManager), typeof(AdMobManager) },
		["Title"] = new Type[] { typeof(TitleManager) },
		["MainMenu"] = new Type[] { typeof(UICamera), typeof(MenuManager), typeof(MenuHomeMeter), typeof(MenuOptionDialogManager), typeof(MenuRankingManager), typeof(MenuTrickDialogManager) },
		["Stage01"] = new Type[] { typeof(GameMainController) },
		["BonusStage"] = new Type[] { typeof(GameMainController) },
	};

	/// <summary>Per scene, what its scene file holds beyond the classes (MenuScene.cs), set on the filled objects before they wake.
	/// A scene whose objects find their parts by name has its data file instead, Scenes/&lt;scene&gt;.json (see Engine.BuildScene).</summary>
	public static readonly Dictionary<string, Action<GameObject[]>> SceneData = new Dictionary<string, Action<GameObject[]>>
	{
		["MainMenu"] = MenuScene.Wire,
	};

	/// <summary>Values that scene objects get in Unity's Inspector and the game reads (scene data is not written), by type.</summary>
	public static readonly Dictionary<Type, Action<Component>> SceneValues = new Dictionary<Type, Action<Component>>
	{
		// the ad spots per target: banners on i-mobile, the wall (stage clear, recommend) on nend, shown every few requests
		[typeof(AdMobManager)] = c => ((AdMobManager)c).adMobData = new[]
		{
			new AdMobManager.AdMobData { target = AdMobManager.AdMobData.Target.menu, type = AdMobManager.AdMobData.Type.banner, iMobileSpotID_Android = "menu" },
			new AdMobManager.AdMobData { target = AdMobManager.AdMobData.Target.result, type = AdMobManager.AdMobData.Type.banner, iMobileSpotID_Android = "result" },
			new AdMobManager.AdMobData { target = AdMobManager.AdMobData.Target.wall, type = AdMobManager.AdMobData.Type.interstitial, impressions = true, nendApyKey_Andorid = "wall", nendSpotId_Android = "wall" },
		},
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
		string file = Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".json");
		if (!Scenes.TryGetValue(name, out Type[] objects)) Debug.LogError("Host: no scene named " + name);
		else if (File.Exists(file)) Engine.BuildScene(objects, File.ReadAllText(file));
		else if (!SceneData.TryGetValue(name, out Action<GameObject[]> data))
		{
			foreach (GameObject root in Engine.BuildScene(objects))
				foreach (var values in SceneValues) if (root.GetComponent(values.Key) is Component c) values.Value(c);
		}
		else Engine.BuildScene(objects, null, data);
	}

	/// <summary>Runs frames until the game quits or the count is reached.</summary>
	public static void Run(int frames) => Engine.RunUntil(() => Application.isQuit, frames, 1);
}
