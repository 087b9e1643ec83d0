// Stands in for the engine's UnityEngine.Object: base of every engine object (name, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string objName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed;
			bool bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			// Uses the short type name, where Unity prints the full one, as in "Cube
			// (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			StandIn.DestroyLater(obj);
		}

		/// <summary>
		/// Does nothing in this stub, while Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)StandIn.Clone(original);
		}

		public static Object Instantiate(Object original)
		{
			return StandIn.Clone(original);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in StandIn.ObjectsNow())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				lock (go.components)
				{
					foreach (Component c in go.components)
					{
						if (!c.destroyed && type.IsInstanceOfType(c))
							found.Add(c);
					}
				}
			}
			return found.ToArray();
		}
	}
}
