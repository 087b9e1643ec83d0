// Stands in for the engine's player loop: the host drives frames through this class (see ENGINE contract).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class StandIn
	{
		public static List<string> DrawnStrings = new List<string>();
		public static bool QuitRequested;
		internal static List<GameObject> Objects = new List<GameObject>();
		// the game's loading threads make objects too: Objects, and each object's components, are used under their lock
		internal static GameObject[] ObjectsNow()
		{
			lock (Objects)
				return Objects.ToArray();
		}
		// set while a bundle builds a prefab: its objects stay out of the scene and are not woken
		internal static bool BuildingAsset;
		private static List<Coroutine> routines = new List<Coroutine>();
		private static List<Object> toDestroy = new List<Object>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static float fixedTime;
		private static string streamingAssetsPath;
		private static string persistentDataPath;

		public static string StreamingAssetsPath
		{
			get
			{
				if (streamingAssetsPath == null)
					streamingAssetsPath = Environment.GetEnvironmentVariable("GAME_STREAMING_ASSETS") ?? FindUp("StreamingAssets");
				return streamingAssetsPath;
			}
			set { streamingAssetsPath = value; }
		}

		public static string PersistentDataPath
		{
			get
			{
				if (persistentDataPath == null)
				{
					// Unity puts persistent data in a per-user folder, but here it sits beside
					// StreamingAssets unless GAME_PERSISTENT_DATA names another place.
					persistentDataPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA")
						?? Path.Combine(Path.GetDirectoryName(StreamingAssetsPath), "PersistentData");
				}
				Directory.CreateDirectory(persistentDataPath);
				return persistentDataPath;
			}
			set { persistentDataPath = value; }
		}

		private static string FindUp(string folder)
		{
			for (string dir = Directory.GetCurrentDirectory(); dir != null; dir = Path.GetDirectoryName(dir))
			{
				if (Directory.Exists(Path.Combine(dir, folder)))
					return Path.Combine(dir, folder);
			}
			return Path.Combine(Directory.GetCurrentDirectory(), folder);
		}

		public static void AddDrawnString(string s)
		{
			DrawnStrings.Add(s);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		public static void SetScroll(float notches)
		{
			Input.SetScroll(notches);
		}

		// one engine frame: Start, FixedUpdate at its own step, Update, coroutines, LateUpdate, destroys
		public static void Frame(float dt)
		{
			DrawnStrings.Clear();
			Time.Advance(dt);
			Input.NextFrame();
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && b.isActiveAndEnabled && !b.destroyed)
				{
					b.started = true;
					// The return value is dropped, so a Start written as an IEnumerator never runs
					// its body here, unlike Unity, which runs it as a coroutine.
					CallMethod(b, "Start");
				}
			}
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
			{
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.started && b.isActiveAndEnabled && !b.destroyed)
						CallMethod(b, "FixedUpdate");
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && b.isActiveAndEnabled && !b.destroyed)
					CallMethod(b, "Update");
			}
			StepRoutines();
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && b.isActiveAndEnabled && !b.destroyed)
					CallMethod(b, "LateUpdate");
			}
			// the render step: scripts on an enabled camera's object hear OnPreRender and OnPostRender
			foreach (MonoBehaviour b in Behaviours())
			{
				Camera cam = b.started && b.isActiveAndEnabled && !b.destroyed ? b.GetComponent<Camera>() : null;
				if (cam != null && cam.enabled)
				{
					// Both are called back to back and nothing is drawn between them, unlike
					// Unity, where the camera renders in between.
					CallMethod(b, "OnPreRender");
					CallMethod(b, "OnPostRender");
				}
			}
			// Destroys happen after the render step here, while Unity finishes them before
			// rendering.
			foreach (Object o in toDestroy.ToArray())
				DestroyNow(o);
			toDestroy.Clear();
		}

		public static void Reset()
		{
			foreach (GameObject go in ObjectsNow())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			lock (Objects)
				Objects.Clear();
			routines.Clear();
			toDestroy.Clear();
			DrawnStrings.Clear();
			QuitRequested = false;
			Time.Reset();
			fixedTime = 0f;
			Input.Reset();
			PlayerPrefs.Reset();
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in ObjectsNow())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				lock (go.components)
				{
					foreach (Component c in go.components)
					{
						if (c is MonoBehaviour b)
							list.Add(b);
					}
				}
			}
			return list;
		}

		private static void StepRoutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					c.Stop();
				else if (c.Ready())
					c.Step();
			}
			routines.RemoveAll(c => c.done);
		}

		internal static void StartRoutine(Coroutine c)
		{
			routines.Add(c);
			c.Step();
		}

		// stops the owner's coroutines running the routine, or all of them when routine is null
		internal static void StopRoutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in routines)
			{
				if (c.owner == owner && (routine == null || c.Runs(routine)))
					c.Stop();
			}
		}

		// calls a message method without arguments (Awake, Update, ...) declared on the object's class or its bases
		internal static object CallMethod(object target, string methodName)
		{
			Type type = target.GetType();
			string key = type.FullName + ":" + methodName;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (mi.Name == methodName && mi.GetParameters().Length == 0)
						{
							m = mi;
							break;
						}
					}
				}
				methods[key] = m;
			}
			if (m == null)
				return null;
			try
			{
				return m.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour b && !BuildingAsset && c.gameObject.activeInHierarchy)
				Wake(b);
		}

		private static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				CallMethod(b, "Awake");
			}
			if (b.enabled && !b.destroyed)
				CallMethod(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool now)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed)
					continue;
				if (now)
					Wake(b);
				else if (b.enabled)
					CallMethod(b, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, now);
			}
		}

		internal static void EnabledChanged(Behaviour b, bool now)
		{
			if (b is MonoBehaviour mb && mb.awoken && b.gameObject.activeInHierarchy)
				CallMethod(b, now ? "OnEnable" : "OnDisable");
		}

		internal static void DestroyLater(Object o)
		{
			if (!ReferenceEquals(o, null) && !toDestroy.Contains(o))
				toDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed)
				return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				go.destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				lock (Objects)
					Objects.Remove(go);
			}
			else if (o is Transform t)
				DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
				o.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b && b.awoken)
			{
				if (b.enabled && b.gameObject.activeInHierarchy)
					CallMethod(b, "OnDisable");
				CallMethod(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		// sets null serialized fields as the engine leaves them: empty arrays, lists and strings, new serializable objects
		internal static void InitSerializedFields(object o)
		{
			InitSerializedFields(o, 0);
		}

		private static void InitSerializedFields(object o, int depth)
		{
			for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(o) != null)
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					Type ft = f.FieldType;
					if (ft.IsArray)
						f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(o, Activator.CreateInstance(ft));
					else if (ft == typeof(string))
						f.SetValue(o, "");
					else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
						&& ft.GetConstructor(Type.EmptyTypes) != null && depth < 7)
					{
						// Nested serializable objects are made only down to depth 7 here, while
						// Unity's limit is 10.
						object v = Activator.CreateInstance(ft);
						InitSerializedFields(v, depth + 1);
						f.SetValue(o, v);
					}
				}
			}
		}
	}
}
