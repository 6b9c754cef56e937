// Engine stand-in: the built-in components and assets the game uses (colliders with world-space trigger
// checks, Physics, Rigidbody, Renderer, Camera, AudioSource, AudioClip, textures, materials, GUI), plain
// holders of their values where Unity would draw or play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal virtual bool Overlaps(Collider other) => bounds.Intersects(other.bounds);
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
		internal override bool Overlaps(Collider other) => other is SphereCollider sc ? sc.Overlaps(this) : base.Overlaps(other);
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2); } }
		internal override bool Overlaps(Collider other)
		{
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			if (other is SphereCollider sc)
			{
				float rr = r + sc.WorldRadius;
				return (sc.transform.TransformPoint(sc.center) - c).sqrMagnitude <= rr * rr;
			}
			return other.bounds.SqrDistance(c) <= r * r;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public partial class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
		public float mass = 1f;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += force / mass;
	}

	public static partial class Physics
	{
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> ActiveColliders() => Engine.AllSceneObjects().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

		/// <summary>One physics step: overlapping colliders get OnTriggerEnter/Stay/Exit, as Unity sends them.</summary>
		internal static void Step()
		{
			List<Collider> all = ActiveColliders();
			Bounds[] box = all.Select(c => c.bounds).ToArray();   // each collider's world box, once a step
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (!a.isTrigger && !b.isTrigger) || !box[i].Intersects(box[j])) continue;
					if (a.Overlaps(b)) now.Add((a, b));
				}
			foreach (var p in now)
			{
				string msg = touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(p.Item1, p.Item2, msg);
			}
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
				if (p.Item1 && p.Item2) Send(p.Item1, p.Item2, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}
		static void Send(Collider a, Collider b, string msg)
		{
			if (a && b && a.gameObject.activeInHierarchy) foreach (MonoBehaviour mb in a.gameObject.GetComponents<MonoBehaviour>()) if (mb.enabled) Engine.Invoke(mb, msg, b, true);
			if (a && b && b.gameObject.activeInHierarchy) foreach (MonoBehaviour mb in b.gameObject.GetComponents<MonoBehaviour>()) if (mb.enabled) Engine.Invoke(mb, msg, a, true);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, -1);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
			ActiveColliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0 && c.bounds.SqrDistance(position) <= radius * radius).ToArray();
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial { get => material; set => material = value; }
		public Material[] materials { get => new[] { material }; set => material = value.FirstOrDefault(); }
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public Bounds bounds => new Bounds(transform.position, Vector3.one);
	}
	public partial class MeshRenderer : Renderer { }
	public partial class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh { get => mesh; set => mesh = value; } }
	public partial class Mesh : Object { public Vector3[] vertices = new Vector3[0]; public Vector2[] uv = new Vector2[0]; public int[] triangles = new int[0]; public Color[] colors = new Color[0]; }
	public partial class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
	public partial class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		public void SetColor(string name, Color value) => color = value;
		public Color GetColor(string name) => color;
		public void SetTexture(string name, Texture value) => mainTexture = value;
		public void SetFloat(string name, float value) { }
	}

	public partial class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectOfType<Camera>();
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f, fieldOfView = 60f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic = true;
		public Color backgroundColor = Color.black;
		public int cullingMask = -1;
		public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		float UnitsPerPixel => orthographicSize * 2f / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 d = p - transform.position; return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
	}

	public partial class AudioClip : Object
	{
		public float length = 1f;
		public int samples, frequency = 44100, channels = 2;
	}
	public partial class AudioListener : Behaviour { public static float volume { get; set; } = 1f; public static bool pause { get; set; } }
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f, pitch = 1f, time;
		public int priority = 128;
		/// <summary>Playing until the clip's length has passed (a looping clip until stopped).</summary>
		public bool isPlaying => playing && !paused && (loop || Time.time < endsAt);
		/// <summary>Clips started with PlayOneShot, newest last, for the host and tests to read back.</summary>
		public readonly List<AudioClip> OneShots = new List<AudioClip>();
		bool playing, paused;
		float endsAt, left;
		public void Play() { playing = clip != null; paused = false; time = 0; endsAt = clip == null ? 0 : Time.time + clip.length; }
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float delay) => Play();
		public void PlayOneShot(AudioClip c) => OneShots.Add(c);
		public void PlayOneShot(AudioClip c, float volumeScale) => OneShots.Add(c);
		public void Stop() { playing = paused = false; time = 0; }
		public void Pause() { if (isPlaying) { paused = true; left = endsAt - Time.time; } }
		public void UnPause() { if (paused) { paused = false; endsAt = Time.time + left; } }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public partial class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public partial class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.RGBA32;
		public byte[] Bytes = new byte[0];
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public bool LoadImage(byte[] data) { Bytes = data ?? new byte[0]; return Bytes.Length > 0; }
		public byte[] EncodeToPNG() => Bytes;
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { }
		public Color GetPixel(int x, int y) => Color.white;
	}
	public partial class TextAsset : Object { public string text = ""; public byte[] bytes = new byte[0]; }
	public partial class Font : Object { }

	public static partial class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static bool Button(Rect position, string text) => false;
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
	}
}
