// Stands in for the engine's UnityEngine.GameObject: a named node holding components and a transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		private bool active = true;
		private Transform trans;

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
			if (!StandIn.BuildingAsset)
			{
				lock (StandIn.Objects)
					StandIn.Objects.Add(this);
			}
		}

		public Transform transform
		{
			get { return trans; }
			internal set { trans = value; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !active)
					return false;
				Transform p = trans.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (was != now)
				StandIn.ActiveChanged(this, now);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
			{
				if (componentType == typeof(RectTransform) && !(trans is RectTransform))
				{
					RectTransform rt = new RectTransform();
					rt.gameObject = this;
					rt.CopyFrom(trans);
					components[components.IndexOf(trans)] = rt;
					trans = rt;
				}
				return trans;
			}
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			StandIn.InitSerializedFields(c);
			lock (components)
				components.Add(c);
			StandIn.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			lock (components)
			{
				foreach (Component c in components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
						return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			lock (components)
			{
				foreach (Component c in components)
				{
					if (!c.destroyed && c is T t)
						found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			lock (go.components)
			{
				foreach (Component c in go.components)
				{
					if (!c.destroyed && c is T t)
						found.Add(t);
				}
			}
			foreach (Transform child in go.trans.children)
				CollectInChildren(child.gameObject, includeInactive, found);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split('/');
				GameObject root = Find(parts[0]);
				if (root == null)
					return null;
				Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			foreach (GameObject go in StandIn.ObjectsNow())
			{
				if (!go.destroyed && go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}
	}
}
