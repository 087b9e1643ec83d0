// Stands in for the engine's Instantiate: deep copy of a GameObject tree, its components and their serialized values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class StandIn
	{
		private static MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject srcRoot = original is GameObject g ? g : original is Component c ? c.gameObject : null;
			if (srcRoot == null)
			{
				// Copies every field as it stands, so arrays and lists stay shared with the
				// original, unlike Unity, which gives the clone new copies of serialized values.
				Object copy = (Object)memberwise.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			List<GameObject> made = new List<GameObject>();
			GameObject root = CloneTree(srcRoot, null, map, made);
			root.name = srcRoot.name + "(Clone)";
			foreach (GameObject go in made)
			{
				foreach (Component k in go.components)
					CopyFields(k, map);
			}
			foreach (GameObject go in made)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component k in go.components.ToArray())
				{
					if (k is MonoBehaviour b && !b.destroyed)
						Wake(b);
				}
			}
			return (Object)map[original];
		}

		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject dst = (GameObject)memberwise.Invoke(src, null);
			dst.components = new List<Component>();
			map[src] = dst;
			made.Add(dst);
			foreach (Component c in src.components)
			{
				if (c.destroyed)
					continue;
				// Every field is carried over, private unserialized ones included, unlike Unity,
				// where those keep the values the constructor gives.
				Component k = (Component)memberwise.Invoke(c, null);
				k.gameObject = dst;
				if (k is MonoBehaviour b)
				{
					b.awoken = false;
					b.started = false;
				}
				dst.components.Add(k);
				map[c] = k;
			}
			Transform t = (Transform)map[src.transform];
			dst.transform = t;
			t.parentTransform = parent;
			t.children = new List<Transform>();
			if (parent != null)
				parent.children.Add(t);
			lock (Objects)
				Objects.Add(dst);
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, t, map, made);
			return dst;
		}

		// copies the fields that components declare, re-pointing references into the cloned tree
		private static void CopyFields(object o, Dictionary<object, object> map)
		{
			for (Type t = o.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Transform); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(o, CopyValue(f.GetValue(o), map, 0));
				}
			}
		}

		private static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate)
				return v;
			object done;
			if (map.TryGetValue(v, out done))
				return done;
			if (v is Object || depth > 7)
				return v;
			if (v is Array a)
			{
				Array b = (Array)a.Clone();
				map[v] = b;
				for (int i = 0; i < b.Length; i++)
					b.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return b;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList list = (IList)Activator.CreateInstance(type);
				map[v] = list;
				foreach (object e in src)
					list.Add(CopyValue(e, map, depth + 1));
				return list;
			}
			if (!type.IsDefined(typeof(SerializableAttribute), false))
				return v;
			object copy = memberwise.Invoke(v, null);
			map[v] = copy;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, CopyValue(f.GetValue(copy), map, depth + 1));
			}
			return copy;
		}
	}
}
