// Engine stand-in: Object.Instantiate as Unity does it (the whole hierarchy with its components, serialized
// fields copied, references inside the clone pointed at the cloned objects), and the host's one call that
// fills a scene object's null serialized references as scene data would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				CopyFields(so, copy, new Dictionary<Object, Object>());
				copy.name = so.name + "(Clone)";
				return copy;
			}
			GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(srcGo, null, map);
			foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
			clone.name = srcGo.name + "(Clone)";
			if (parent != null) clone.transform.SetParent(parent, false);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			Engine.SetInScene(clone, true);
			if (clone.activeInHierarchy) Engine.HierarchyActiveChanged(clone, true);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			map[src] = go;
			if (parent != null) go.transform.SetParent(parent.transform, false);
			map[src.transform] = go.transform;
			foreach (Component c in src.components.Skip(1))
			{
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go, map);
			CopyFields(src, go, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}
		static bool IsSerializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
			return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>As Unity's serializer does: null serialized fields of [Serializable] classes, arrays and
		/// lists get a new (empty) object.</summary>
		internal static void InitSerialized(object o, int depth = 0)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in SerializedFields(o.GetType()))
			{
				if (f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t))
				{
					object v;
					try { v = Activator.CreateInstance(t, true); }
					catch (MissingMethodException) { v = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
					InitSerialized(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object m) ? m : (o ? o : null);
				case string _: return v;
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(CopyValue(e, map, depth + 1));
					return nl;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || depth > 8) return v;
			object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
			if (t.IsValueType && SerializedFields(t).Length == 0) return v;
			foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}

	public static partial class Engine
	{
		/// <summary>Length given to a null serialized array that FillReferences fills.</summary>
		public static int FilledArrayLength = 1;

		/// <summary>
		/// Fills the null serialized references (Component, GameObject, asset types and arrays of them) of every
		/// component under root, as a scene's data would: the game's own component types take the scene's existing
		/// object of that type where there is one; otherwise a new blank child object carrying that component is
		/// made (named after the field) and filled the same way.
		/// </summary>
		public static void FillReferences(GameObject root)
		{
			var done = new HashSet<Component>();
			var queue = new Queue<Component>(root.GetComponentsInChildren<Component>(true));
			while (queue.Count > 0)
			{
				Component c = queue.Dequeue();
				if (!done.Add(c) || c is Transform || Depth(c.transform) > 6) continue;
				foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
				{
					Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					if (!typeof(Object).IsAssignableFrom(t) || typeof(ScriptableObject).IsAssignableFrom(t)) continue;
					object current = f.GetValue(c);
					if (f.FieldType.IsArray)
					{
						if (current != null && ((Array)current).Length > 0) continue;
						var arr = Array.CreateInstance(t, FilledArrayLength);
						for (int i = 0; i < arr.Length; i++) arr.SetValue(Make(c, t, f.Name + i, queue), i);
						f.SetValue(c, arr);
					}
					else if (!(current as Object)) f.SetValue(c, Make(c, t, f.Name, queue));
				}
			}
		}

		static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }

		static object Make(Component holder, Type t, string name, Queue<Component> queue)
		{
			if (t == typeof(GameObject)) return CreateChild(holder.gameObject, name).gameObject;
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t.Assembly.GetName().Name == "Game" || t.IsAbstract)
				{
					Object existing = AllSceneObjects().SelectMany(g => g.components).FirstOrDefault(x => t.IsInstanceOfType(x) && !x.destroyed);
					if (existing != null || t.IsAbstract) return existing;
				}
				if (t == typeof(Transform)) return CreateChild(holder.gameObject, name).transform;
				Component nc = CreateChild(holder.gameObject, name, t).GetComponent(t);
				queue.Enqueue(nc);
				return nc;
			}
			if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract)
			{
				var o = (Object)Activator.CreateInstance(t, true);
				o.name = name;
				return o;
			}
			return null;
		}
	}
}
