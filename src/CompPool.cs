using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of components, each on its own game object: Spawn activates a free one or makes a new
/// one, Despawn deactivates it for reuse.
/// </summary>
public sealed class CompPool<T> where T : Component
{
	private Stack<T> free;

	public CompPool(int capacity)
	{
		free = new Stack<T>(capacity);
	}

	public T Spawn()
	{
		if (free.Count > 0)
		{
			T instance = free.Pop();
			instance.gameObject.SetActive(true);
			return instance;
		}
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	public void Despawn(T instance)
	{
		instance.gameObject.SetActive(false);
		free.Push(instance);
	}
}
