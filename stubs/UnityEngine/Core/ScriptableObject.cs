// Stands in for the engine's UnityEngine.ScriptableObject: data assets made by CreateInstance or loaded from bundles.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			StandIn.InitSerializedFields(o);
			StandIn.CallMethod(o, "Awake");
			StandIn.CallMethod(o, "OnEnable");
			return o;
		}
	}
}
