// Engine stand-in: Time, Debug, Application, PlayerPrefs, Resources, Input, Screen, SystemInfo and the script
// attributes. Stands in for the Unity player's services; values the game reads back are real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static partial class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float smoothDeltaTime => deltaTime;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeSinceLevelLoad => time;
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount => Engine.FrameCount;
		/// <summary>The fixed length of one frame, in seconds.</summary>
		public static float FrameLength = 1f / 60f;
		internal static void BeginFrame()
		{
			unscaledDeltaTime = FrameLength;
			deltaTime = FrameLength * timeScale;
			time += deltaTime; unscaledTime += FrameLength; realtimeSinceStartup += FrameLength;
		}
		internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0; timeScale = 1f; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static partial class Debug
	{
		public static bool isDebugBuild => true;
		/// <summary>Every line logged, for the host and tests to read back.</summary>
		public static readonly List<string> Lines = new List<string>();
		public static bool Quiet = Environment.GetEnvironmentVariable("UNITY_LOG_QUIET") == "1";
		static void Write(string kind, object message)
		{
			string line = kind + message;
			lock (Lines) { Lines.Add(line); if (Lines.Count > 20000) Lines.RemoveRange(0, 10000); }
			if (!Quiet) Console.WriteLine(line);
		}
		public static void Log(object message) => Write("", message);
		public static void Log(object message, Object context) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogWarning(object message, Object context) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogError(object message, Object context) => Write("Error: ", message);
		public static void LogException(Exception e) => Write("Exception: ", e);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
		public static void Break() { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Japanese = 22, English = 10, Unknown = 43 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static partial class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel => 0;
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static bool isMobilePlatform => false;
		public static bool isQuit { get; internal set; }
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage => SystemLanguage.Japanese;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string version => "1.0.0";
		public static string persistentDataPath => PlayerPrefs.Folder;
		public static string temporaryCachePath => Path.Combine(PlayerPrefs.Folder, "Cache");
		public static string dataPath => AppContext.BaseDirectory;
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static bool runInBackground { get; set; }
		/// <summary>URLs the game asked the platform to open.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void LoadLevel(string name) => Engine.RequestScene(name, null);
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.RequestScene(name, op); return op; }
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
		public static void Quit()
		{
			isQuit = true;
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>()) Engine.Invoke(mb, "OnApplicationQuit", null, false);
			Debug.Log("Application.Quit");
		}
	}

	public static partial class PlayerPrefs
	{
		/// <summary>The folder that holds the saved prefs: the setting PLAYERPREFS_DIR, else ./PlayerPrefs.</summary>
		public static string Folder => Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") is string d && d != "" ? d : Path.GetFullPath("PlayerPrefs");
		static string FilePath => Path.Combine(Folder, "playerprefs.json");
		static Dictionary<string, JsonElement> values;

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}
		internal static void Reload() => values = null;
		static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static partial class Resources
	{
		/// <summary>The folder of the project's data files (copied beside the program as Resources/).</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
			NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
		};

		public static Object Load(string path) => Load(path, null);
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type;
			if (loaded.TryGetValue(key, out Object cached) && cached) return cached;
			string file = Path.Combine(Folder, path + ".json");
			Object result;
			if (File.Exists(file))
			{
				JsonObject root = JsonNode.Parse(File.ReadAllText(file)).AsObject();
				if (type == typeof(GameObject) || root.ContainsKey("components")) result = Engine.BuildPrefab(root);
				else
				{
					Type t = root["$type"] is JsonNode n ? Engine.FindType((string)n) : type;
					root.Remove("$type");
					result = (Object)root.Deserialize(t, options);
					Cloner.InitSerialized(result);
				}
			}
			else if (type == null || type == typeof(GameObject) || type.IsAbstract) return null;
			else result = (Object)Activator.CreateInstance(type, true);   // art: a blank placeholder
			result.name = Path.GetFileName(path);
			return loaded[key] = result;
		}
		public static T[] LoadAll<T>(string path) where T : Object => new T[0];
		public static void UnloadUnusedAssets() { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static partial class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] currentTouches = new Touch[0];
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; }
		public static Vector3 acceleration => Vector3.zero;
		public static Touch[] touches => currentTouches.ToArray();
		public static int touchCount => currentTouches.Length;
		public static Touch GetTouch(int index) => currentTouches[index];
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

		/// <summary>Host/test hook: a key (or mouse button) goes down now and stays held until ReleaseKey.</summary>
		public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); }
		public static void ReleaseKey(KeyCode key) { held.Remove(key); up.Add(key); }
		/// <summary>Host/test hook: the touches of the coming frames.</summary>
		public static void SetTouches(params Touch[] value) => currentTouches = value ?? new Touch[0];
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); currentTouches = new Touch[0]; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static partial class Screen
	{
		public static int width => 640;
		public static int height => 960;
		public static float dpi => 326f;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}
	public static partial class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static partial class SystemInfo
	{
		public static string deviceModel => "StandIn";
		public static string deviceName => "StandIn";
		public static string deviceUniqueIdentifier => "standin-device";
		public static string operatingSystem => Environment.OSVersion.ToString();
		public static string processorType => "x86_64";
		public static int systemMemorySize => 2048;
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
	}
}
