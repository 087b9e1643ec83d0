using UnityEngine;

/// <summary>
/// Base of the service components that live on the game's root object.
/// </summary>
public abstract class Manager : MonoBehaviour
{
	public static T CreateManager<T>(GameObject owner) where T : Manager
	{
		return owner.AddComponent<T>();
	}
}
