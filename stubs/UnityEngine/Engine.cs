// Engine stand-in: the part of the Unity player that runs the game's scripts. It keeps the scene's objects,
// calls the life cycle in Unity's order (Awake/OnEnable when a component becomes active, Start before its
// first Update, Update, coroutines, LateUpdate, end of frame, deferred Destroy, scene loads) and lets the
// host build scenes and run frames. Public members beyond Unity's own API are the host's and tests' hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
		static readonly List<Coroutine> running = new List<Coroutine>();
		internal static int BuildingAsset;
		static string pendingScene;
		internal static AsyncOperation pendingOperation;

		/// <summary>The host builds the named scene's objects here when the game loads a scene.</summary>
		public static Action<string> SceneLoader;
		public static int FrameCount { get; private set; }

		internal static void Register(GameObject go) { if (!sceneObjects.Contains(go)) sceneObjects.Add(go); }
		/// <summary>The scene's root objects.</summary>
		public static GameObject[] Roots() => AllSceneObjects().Where(g => g.transform.parent == null).ToArray();
		internal static IEnumerable<GameObject> AllSceneObjects() => sceneObjects.Where(g => !g.destroyed).ToArray();

		internal static void SetInScene(GameObject go, bool inScene)
		{
			go.inScene = inScene;
			if (inScene) Register(go); else sceneObjects.Remove(go);
			foreach (Transform c in go.transform.children) SetInScene(c.gameObject, inScene);
		}

		/// <summary>Creates an asset (a prefab): not in the scene, no life cycle until instantiated.</summary>
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			BuildingAsset++;
			try { return new GameObject(name, components); }
			finally { BuildingAsset--; }
		}
		/// <summary>Creates a child of an asset or scene object, in the same place as its parent.</summary>
		public static GameObject CreateChild(GameObject parent, string name, params Type[] components)
		{
			var go = new GameObject(name, false);
			go.transform.SetParent(parent.transform, false);
			if (parent.inScene) SetInScene(go, true);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		// ---- life cycle ----
		internal static void Activate(Component c)
		{
			if (!(c is MonoBehaviour mb) || !c.gameObject.inScene || c.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Invoke(mb, "Awake", null, false); }
			if (mb.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", null, false);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			if (!go.inScene) return;
			var all = new List<GameObject>();
			void Collect(GameObject g) { all.Add(g); foreach (Transform t in g.transform.children) if (t.gameObject.activeSelf) Collect(t.gameObject); }
			Collect(go);
			if (nowActive)
			{
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; Invoke(mb, "Awake", null, false); }
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.enabled && !c.destroyed) Invoke(mb, "OnEnable", null, false);
			}
			else
			{
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && mb.enabled) { StopCoroutinesOf(mb); Invoke(mb, "OnDisable", null, false); }
			}
		}

		static void StopCoroutinesOf(MonoBehaviour mb) { foreach (Coroutine c in mb.coroutines.ToArray()) c.Stop(); }

		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			if (methodCache.TryGetValue((type, name, argCount), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && (x.GetParameters().Length == argCount || (argCount == 1 && x.GetParameters().Length == 0)));
				if (m != null) break;
			}
			return methodCache[(type, name, argCount)] = m;
		}

		/// <summary>Calls a message method by name as Unity does; returns whether there was one.</summary>
		public static bool Invoke(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArg && arg != null ? 1 : 0) ?? (withArg ? FindMethod(mb.GetType(), name, 1) : null);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			object result;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return true; }
			if (result is IEnumerator routine) StartCoroutine(mb, routine, name);
			return true;
		}

		/// <summary>How an exception in a script is handled: Unity logs it and goes on; tests may rethrow.</summary>
		public static bool RethrowScriptExceptions;
		public static readonly List<Exception> ScriptExceptions = new List<Exception>();
		internal static void LogException(Exception e)
		{
			ScriptExceptions.Add(e);
			Debug.LogException(e);
			if (RethrowScriptExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
		}

		static IEnumerable<MonoBehaviour> ActiveBehaviours() =>
			AllSceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>()
				.Where(mb => mb.enabled && mb.awoken && !mb.destroyed).ToList();

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.BeginFrame();
			Physics.Step();
			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Invoke(mb, "Start", null, false); }
			foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.started && mb.isActiveAndEnabled) Invoke(mb, "Update", null, false);
			StepCoroutines(YieldKind.Update);
			foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.started && mb.isActiveAndEnabled) Invoke(mb, "LateUpdate", null, false);
			StepCoroutines(YieldKind.EndOfFrame);
			Input.EndFrame();
			ProcessDestroy();
			if (pendingScene != null) LoadScene();
		}

		/// <summary>Runs frames until the condition holds (checked after each frame) or maxFrames ran; returns the condition.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 6000, int sleepMsPerFrame = 0)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Frame();
				if (sleepMsPerFrame > 0) System.Threading.Thread.Sleep(sleepMsPerFrame);
			}
			return condition();
		}
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>The app goes to the background (true) or comes back (false): the scene's scripts get OnApplicationPause, as Unity's player sends it.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>()) Invoke(mb, "OnApplicationPause", paused, true);
		}

		/// <summary>Ends everything: a new run of the player (scene, time, coroutines, PlayerPrefs read anew, the game's statics).</summary>
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			sceneObjects.Clear(); pendingDestroy.Clear(); running.Clear();
			pendingScene = null; pendingOperation = null; FrameCount = 0;
			Application.loadedLevelName = ""; Application.isQuit = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload(); ScriptExceptions.Clear();
			ResetGameStatics();
		}

		// ---- coroutines ----
		internal enum YieldKind { Update, EndOfFrame }
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine(owner, routine, methodName);
			owner.coroutines.Add(c);
			running.Add(c);
			c.Step();  // runs to its first yield at once, as Unity does
			return c;
		}
		static void StepCoroutines(YieldKind kind)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.finished) { running.Remove(c); continue; }
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.Stop(); running.Remove(c); continue; }
				if (c.WaitsFor(kind)) c.Step();
				if (c.finished) running.Remove(c);
			}
		}
		internal static IEnumerator InvokeLater(MonoBehaviour mb, string name, float time, float repeat)
		{
			if (time > 0) yield return new WaitForSeconds(time); else yield return null;
			do
			{
				Invoke(mb, name, null, false);
				if (repeat < 0) yield break;
				yield return new WaitForSeconds(repeat);
			} while (true);
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));
		static void ProcessDestroy()
		{
			var due = pendingDestroy.Where(p => p.time <= Time.time).ToList();
			pendingDestroy.RemoveAll(p => p.time <= Time.time);
			foreach (var p in due) if (p.obj) DestroyNow(p.obj);
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) HierarchyActiveChanged(go, false);
				DestroyTree(go);
				go.transform.DetachNoEvents();
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) { StopCoroutinesOf(mb); Invoke(mb, "OnDisable", null, false); }
				if (c is MonoBehaviour mb2 && mb2.awoken) Invoke(mb2, "OnDestroy", null, false);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb) { StopCoroutinesOf(mb); if (mb.awoken) Invoke(mb, "OnDestroy", null, false); }
				c.destroyed = true;
			}
			go.destroyed = true;
			sceneObjects.Remove(go);
		}

		// ---- scenes ----
		internal static void RequestScene(string name, AsyncOperation op) { pendingScene = name; pendingOperation = op; }
		static void LoadScene()
		{
			string name = pendingScene;
			AsyncOperation op = pendingOperation;
			pendingScene = null; pendingOperation = null;
			foreach (GameObject go in AllSceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
			foreach (Coroutine c in running.Where(c => c.owner.destroyed).ToArray()) running.Remove(c);
			Application.loadedLevelName = name;
			Debug.Log("Scene loaded: " + name);
			SceneLoader?.Invoke(name);
			foreach (MonoBehaviour mb in AllSceneObjects().Where(g => g.keepOnLoad).SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>(true)).ToArray())
				Invoke(mb, "OnLevelWasLoaded", Application.loadedLevel, true);
			if (op != null) { op.progress = 1f; op.isDone = true; }
		}

		// ---- types ----
		static Dictionary<string, Type> typesByName;
		public static Type FindType(string name)
		{
			if (typesByName == null)
			{
				typesByName = new Dictionary<string, Type>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					foreach (Type t in types) if (typeof(Object).IsAssignableFrom(t)) { typesByName[t.FullName] = t; typesByName.TryAdd(t.Name, t); }
				}
			}
			typesByName.TryGetValue(name, out Type found);
			if (found == null) { typesByName = null; foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) { found = a.GetType(name); if (found != null) break; } }
			return found;
		}
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		float waitUntil;
		int lastStepFrame = -1;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner; root = routine; this.methodName = methodName;
			stack.Push(routine);
		}
		internal void Stop() { finished = true; owner.coroutines.Remove(this); }

		internal bool WaitsFor(Engine.YieldKind kind)
		{
			if (kind == Engine.YieldKind.Update && lastStepFrame == Engine.FrameCount) return false;
			switch (waiting)
			{
				case WaitForEndOfFrame _: return kind == Engine.YieldKind.EndOfFrame;
				case WaitForSeconds _: return kind == Engine.YieldKind.Update && Time.time >= waitUntil;
				case Coroutine c: return kind == Engine.YieldKind.Update && c.finished;
				case AsyncOperation op: return kind == Engine.YieldKind.Update && op.isDone;
				case WWW www: return kind == Engine.YieldKind.Update && www.isDone;
				case CustomYieldInstruction y: return kind == Engine.YieldKind.Update && !y.keepWaiting;
				default: return kind == Engine.YieldKind.Update;
			}
		}

		internal void Step()
		{
			lastStepFrame = Engine.FrameCount;
			while (!finished && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Engine.LogException(e); Stop(); return; }
				if (finished) return;
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				waiting = y;
				if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
				return;
			}
			if (stack.Count == 0) Stop();
		}
	}

	public partial class YieldInstruction { }
	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }
	public partial class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
