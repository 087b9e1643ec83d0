using System.Collections.Generic;

/// <summary>
/// Pool of plain mesh objects (sprite and text meshes): Spawn hands out a free one or makes a new
/// one, Despawn takes it back for reuse.
/// </summary>
public sealed class MeshPool<T> where T : class, new()
{
	private Stack<T> free;
	private int spawned;

	/// <summary>
	/// capacity only sizes the free list; objects are made as they are first needed.
	/// </summary>
	public MeshPool(int capacity)
	{
		free = new Stack<T>(capacity);
	}

	public T Spawn()
	{
		spawned++;
		if (free.Count > 0)
		{
			return free.Pop();
		}
		return new T();
	}

	public void Despawn(T instance)
	{
		spawned--;
		free.Push(instance);
	}

	public string LogCount()
	{
		return typeof(T).Name + " spawned " + spawned + " free " + free.Count;
	}
}
