// Stand-in for the engine's Instantiate: copies a GameObject hierarchy with its components and their saved fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly object Skip = new object();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!(original is GameObject) && !(original is Component))
			{
				var o = (Object)Activator.CreateInstance(original.GetType(), true);
				Copy(original, o, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				o.name = original.name + "(Clone)";
				return o;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Tree(src, map);
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform))
				{
					Copy(c, kv.Value, map);
					if (c is Behaviour b) ((Behaviour)kv.Value)._enabled = b._enabled;
				}
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.localRotation = rotation ?? src.transform.rotation;
			Driver.Changed(copy, false);
			return (Object)map[original];
		}

		static GameObject Tree(GameObject g, Dictionary<object, object> map)
		{
			var n = new GameObject(g.name) { layer = g.layer, tag = g.tag };
			n.activeSelfField = g.activeSelfField;
			map[g] = n;
			Transform s = g.transform, t = n.transform;
			map[s] = t;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			foreach (Component c in g.components.Skip(1)) map[c] = n.Attach(c.GetType());
			foreach (Transform child in s)
			{
				Tree(child.gameObject, map).transform.SetParent(t, false);
			}
			return n;
		}

		static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		// the fields the engine would save: of scripts public or [SerializeField] ones, of engine classes all but its own bookkeeping
		static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] f)) return f;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(fi =>
					!fi.IsDefined(typeof(NonSerializedAttribute)) && !fi.IsInitOnly && (t.Assembly == typeof(Object).Assembly || fi.IsPublic || fi.IsDefined(typeof(SerializeField)))));
			return fields[type] = list.ToArray();
		}

		static void Copy(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = Value(f.GetValue(src), map, f.DeclaringType.Assembly == typeof(Object).Assembly);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		static object Value(object v, Dictionary<object, object> map, bool engine)
		{
			// A struct is copied whole, whether or not it is serializable; Unity copies only
			// serializable structs and leaves the others at their default.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, engine), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(Value(x, map, engine));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsSubclassOf(typeof(Delegate)))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				Copy(v, n, map);
				return n;
			}
			return engine ? v : Skip;
		}
	}
}
