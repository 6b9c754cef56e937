// The menu scene's data that Unity's scene holds and the game's code reads (the scene itself is not written):
// the screens and dialogs that only buttons open, the parts the code looks up by name or takes from a dialog's
// object, and the events the scene wires (a dialog's open/close tween ending in its OnOpenFinish/OnCloseFinish,
// a tween's onFinished). One entry per component type, applied to every such component once the scene is built.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class MainMenuScene
{
	/// <summary>The scene's objects: the manager (which names the screens and most dialogs) and the dialogs only buttons open.</summary>
	public static readonly Type[] Objects =
	{
		typeof(UICamera), typeof(MenuManager), typeof(MenuOptionDialogManager), typeof(MenuHowToPlayManager),
		typeof(MenuCampaignDialogManager), typeof(MenuRankingManager), typeof(MenuTrickDialogManager),
	};

	public static readonly Dictionary<Type, Action<Component>> Values = new Dictionary<Type, Action<Component>>
	{
		[typeof(MenuBaseDialog)] = c =>
		{
			var dialog = (MenuBaseDialog)c;
			dialog.EventOpen.Entries.Add(new DelegateUtility.Action { Target = dialog, Method = "MenuBaseDialog.OnOpenFinish" });
			dialog.EventClose.Entries.Add(new DelegateUtility.Action { Target = dialog, Method = "MenuBaseDialog.OnCloseFinish" });
		},
		[typeof(MenuManager)] = c =>
		{
			var menu = (MenuManager)c;
			menu.StartUpScene = MenuId.Home;
			Part(menu, "messageDialogBox", typeof(MenuDialogMessageBoxHandler));
			Part(menu, "dialogWeeklyRankingResult", typeof(MenuWeeklyRankingManager));
		},
		[typeof(MenuWeeklyRankingManager)] = c =>
		{
			Set(c, "DetailResource", Prefab("RankingItem", typeof(MenuRankingItem), typeof(UIDragScrollView), typeof(BoxCollider)));
			ScrollView(Get(c, "RankingViewDetail"));
		},
		[typeof(MenuStatusBar)] = c =>
		{
			var bar = (MenuStatusBar)c;
			bar.TitleTweeners = new TweenPosition[Enum.GetValues(typeof(MenuStatusBar.TitleId)).Length];
			for (int i = 0; i < bar.TitleTweeners.Length; i++) bar.TitleTweeners[i] = Tween<TweenPosition>(Engine.CreateChild(c.gameObject, "Title" + (MenuStatusBar.TitleId)i), null, null);
		},
		[typeof(MenuShopDialogManager)] = c => Set(c, "ShopItemResource", Prefab("ShopItem", typeof(MenuShopItem), typeof(UIDragScrollView))),
		[typeof(MenuShopItem)] = c =>
		{
			var button = (GameObject)Get(c, "buttonBuy");
			button.AddComponent<BoxCollider>();
			button.AddComponent<UISprite>();
		},
		[typeof(MenuHomeManager)] = c => ((MenuHomeManager)c).RootPanel.SetActive(false),
		[typeof(MenuRankingManager)] = c =>
		{
			c.transform.parent = UnityEngine.Object.FindObjectOfType<MenuHomeManager>().RootPanel.transform;	// the home screen's ranking
			Set(c, "DetailResource", Prefab("RankingItem", typeof(MenuRankingItem), typeof(UIDragScrollView), typeof(BoxCollider)));
			ScrollView(Get(c, "FriendViewDetail"));
			ScrollView(Get(c, "GlobalViewDetail"));
		},
		[typeof(MenuDialogMessageBoxHandler)] = c => c.GetComponent<MenuBaseDialog>().EventClose.Entries.Add(
			new DelegateUtility.Action { Target = (MonoBehaviour)c, Method = "MenuDialogMessageBoxHandler.OnCloseFinish" }),
		[typeof(MenuLoginBonusTableDialogManager)] = c =>
		{
			var table = (MenuLoginBonusTableDialogManager)c;
			table.Stamps = new GameObject[10];
			for (int i = 0; i < table.Stamps.Length; i++) table.Stamps[i] = Engine.CreateChild(c.gameObject, "Stamp" + (i + 1), typeof(TweenScale));
		},
		[typeof(MenuPrologueManager)] = c =>
		{
			var prologue = (MenuPrologueManager)c;
			Tween<TweenAlpha>(prologue.Background, prologue, "OnTweenFinich");
			Tween<TweenScale>(prologue.ContentsRoot, null, null);
			Tween<TweenPosition>(prologue.Tv, null, null);
			Tween<TweenScale>(prologue.Fukidasi, prologue, "OnFukidasiTweenFinich");
		},
	};

	/// <summary>Applies the scene data to every component of the built scene and of the parts it adds, filling those parts' references.</summary>
	public static void Wire(GameObject[] roots)
	{
		var wired = new HashSet<Component>();
		for (bool more = true; more;)
		{
			more = false;
			foreach (GameObject root in roots) Engine.FillReferences(root);
			foreach (GameObject root in roots)
				foreach (Component c in root.GetComponentsInChildren<Component>(true))
					if (wired.Add(c))
					{
						more = true;
						foreach (var values in Values) if (values.Key.IsInstanceOfType(c)) values.Value(c);
					}
		}
	}

	static object Get(object holder, string field) => holder.GetType().GetField(field, Fields).GetValue(holder);
	static void Set(object holder, string field, object value) => holder.GetType().GetField(field, Fields).SetValue(holder, value);
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>A prefab carrying the components, with its scene data and its references filled.</summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject prefab = Engine.CreatePrefab(name, components);
		Engine.FillReferences(prefab);
		foreach (Component c in prefab.GetComponents<Component>())
			foreach (var values in Values) if (values.Key.IsInstanceOfType(c)) values.Value(c);
		return prefab;
	}

	/// <summary>The scroll view object of a list's view (its ScrollView field) carries the scroll view and its panel.</summary>
	static void ScrollView(object view)
	{
		var go = (GameObject)Get(view, "ScrollView");
		go.AddComponent<UIScrollView>();
		go.AddComponent<UIPanel>();
	}

	/// <summary>Puts a component on the object that the holder's field names.</summary>
	static void Part(Component holder, string field, Type component) => ((Component)Get(holder, field)).gameObject.AddComponent(component);

	/// <summary>A tween on the object, not playing until the code plays it, that calls back the method when it ends.</summary>
	static T Tween<T>(GameObject go, MonoBehaviour target, string method) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.enabled = false;
		if (target != null) tween.onFinished.Add(new EventDelegate(target, method));
		return tween;
	}
}
