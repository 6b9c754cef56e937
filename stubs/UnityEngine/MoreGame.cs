// Engine stand-in, the game scene's part: objects built from their data (a prefab's file, a scene's file) with
// the values of their components' serialized fields, as Unity's scene and prefab data carry them; the legacy
// Animation component that the HUD digits play, and the renderer's shadow switches (drawing is not rebuilt:
// they hold their values).
//
// Data of an object: {"name", "active", "tag", "layer", "position":[x,y,z], "scale":[x,y,z],
//   "components": ["TypeName" or {"type":"TypeName", "<field>": value, ...}], "children": [objects]}.
// A field's value is the JSON of its value; a reference (a component, GameObject or Transform, or an array of
// them) is the path of an object of the tree from its root ("" the root itself, "Field/Player"),
// with "#TypeName" to name which of its components, "Resources:<path>" for a prefab loaded from the data files,
// or the data of a new child object of the component's object, named after the field. A serializable class's
// value is an object of its fields' values; a list's or an array's, an array of its items' values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly JsonSerializerOptions dataOptions = new JsonSerializerOptions
		{
			IncludeFields = true,
			Converters = { new JsonStringEnumConverter() },
		};

		/// <summary>Builds a prefab (an asset, not in the scene) from its data.</summary>
		internal static GameObject BuildPrefab(JsonObject node)
		{
			GameObject root = CreatePrefab((string)node["name"] ?? "Prefab");
			var fields = new List<(Component, JsonObject)>();
			BuildData(root, node, fields);
			ApplyFields(root, fields);
			FillReferences(root);
			return root;
		}

		/// <summary>
		/// Builds a scene's objects: one root per type; where the scene's data (a JSON object of root name to object
		/// data) has the root, its children, components and field values are built from it; then all are filled, the
		/// host's wiring (if any) is applied to the roots and what it added is filled, and all are woken.
		/// </summary>
		public static GameObject[] BuildScene(Type[] managers, string data = null, Action<GameObject[]> wire = null)
		{
			JsonObject scene = data == null ? new JsonObject() : JsonNode.Parse(data).AsObject();
			var roots = new List<GameObject>();
			foreach (Type t in managers)
			{
				var go = new GameObject(t.Name);
				go.SetActive(false);
				go.AddComponent(t);
				roots.Add(go);
			}
			foreach (GameObject go in roots)
			{
				if (!(scene[go.name] is JsonObject node)) continue;
				var fields = new List<(Component, JsonObject)>();
				BuildData(go, node, fields);
				ApplyFields(go, fields);
			}
			foreach (GameObject go in roots) FillReferences(go);
			if (wire != null)
			{
				wire(roots.ToArray());
				foreach (GameObject go in roots) FillReferences(go);
			}
			foreach (GameObject go in roots) go.SetActive(true);
			return roots.ToArray();
		}

		static void BuildData(GameObject go, JsonObject node, List<(Component, JsonObject)> fields)
		{
			if (node["tag"] is JsonNode tag) go.tag = (string)tag;
			if (node["layer"] is JsonNode layer) go.layer = (int)layer;
			if (node["position"] is JsonArray p) go.transform.localPosition = new Vector3((float)p[0], (float)p[1], (float)p[2]);
			if (node["scale"] is JsonArray s) go.transform.localScale = new Vector3((float)s[0], (float)s[1], (float)s[2]);
			foreach (JsonNode entry in (JsonArray)node["components"] ?? new JsonArray())
			{
				var values = entry as JsonObject;
				string typeName = values != null ? (string)values["type"] : (string)entry;
				Type t = FindType(typeName) ?? throw new InvalidOperationException("Component type not found: " + typeName);
				Component c = go.components.FirstOrDefault(x => x.GetType() == t) ?? go.AddComponent(t);
				if (values != null) fields.Add((c, values));
			}
			foreach (JsonNode child in (JsonArray)node["children"] ?? new JsonArray())
				BuildData(CreateChild(go, (string)child["name"] ?? "GameObject"), child.AsObject(), fields);
			if (node["active"] is JsonNode a && !(bool)a) go.SetActive(false);
		}

		static void ApplyFields(GameObject root, List<(Component, JsonObject)> fields)
		{
			for (int i = 0; i < fields.Count; i++)
			{
				(Component c, JsonObject values) = fields[i];
				foreach (KeyValuePair<string, JsonNode> v in values)
				{
					if (v.Key == "type") continue;
					FieldInfo f = FindField(c.GetType(), v.Key) ?? throw new InvalidOperationException(c.GetType().Name + " has no field " + v.Key);
					f.SetValue(c, DataValue(v.Value, f.FieldType, root, c.gameObject, v.Key, fields));
				}
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			return null;
		}

		static object DataValue(JsonNode value, Type type, GameObject root, GameObject holder, string name, List<(Component, JsonObject)> fields)
		{
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var items = (JsonArray)value;
				var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				for (int i = 0; i < items.Count; i++) list.Add(DataValue(items[i], element, root, holder, name + i, fields));
				if (!type.IsArray) return list;
				var array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (!typeof(Object).IsAssignableFrom(type))
			{
				if (!(value is JsonObject members) || type.IsPrimitive || type.IsEnum || type == typeof(string)) return value.Deserialize(type, dataOptions);
				object instance = Activator.CreateInstance(type, true);
				foreach (KeyValuePair<string, JsonNode> m in members)
				{
					FieldInfo f = FindField(type, m.Key) ?? throw new InvalidOperationException(type.Name + " has no field " + m.Key);
					f.SetValue(instance, DataValue(m.Value, f.FieldType, root, holder, m.Key, fields));
				}
				return instance;
			}
			GameObject go;
			string path = value is JsonObject ? null : (string)value;
			string component = null;
			if (path != null && path.Contains('#')) { component = path.Substring(path.IndexOf('#') + 1); path = path.Substring(0, path.IndexOf('#')); }
			if (value is JsonObject node)
			{
				go = CreateChild(holder, (string)node["name"] ?? name);
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && go.GetComponent(type) == null) go.AddComponent(type);
				BuildData(go, node, fields);
			}
			else if (path.StartsWith("Resources:")) go = (GameObject)Resources.Load(path.Substring("Resources:".Length), typeof(GameObject));
			else go = (path == "" ? root.transform : root.transform.Find(path))?.gameObject;
			if (go == null) throw new InvalidOperationException("No object " + path + " under " + root.name);
			if (type == typeof(GameObject)) return go;
			Component found = component != null ? go.GetComponent(component) : go.GetComponent(type);
			return found ?? throw new InvalidOperationException(path + " carries no " + (component ?? type.Name));
		}
	}

	public partial class Component
	{
		public Animation animation => go.GetComponent<Animation>();
	}

	/// <summary>Plays the object's default clip: a change of look only.</summary>
	public partial class Animation : Behaviour
	{
		public bool Play() => isActiveAndEnabled;
	}

	public partial class Renderer
	{
		public bool castShadows = true;
		public bool receiveShadows = true;
	}
}
