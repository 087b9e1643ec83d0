/*
 * Axis-aligned bounds kept as min and max corners, from which the center, half-size and
 * half-diagonal radius are derived.
 */
using UnityEngine;


public sealed class CollExtents
{
	static private Vec2 diff = new Vec2(0f);
	
	public Vec2 max = new Vec2 (0f);
	public Vec2 min = new Vec2 (0f);
	private int lastMsUpdate = -1;
	
	public bool ValidInfo()
	{
		return true;
	}
	
	public float GetRadius()
	{
		diff.set (max);
		diff.subtract (min);
		return 0.5f * diff.length ();
	}

	public void GetInfo(Vec2 center, Vec2 halfSize)
	{
		// Example: min (0,0) and max (4,2) give center (2,1) and half-size (2,1).
		center.set((max.x + min.x) * 0.5f, (max.y + min.y) * 0.5f);
		halfSize.set(max.x - center.x, max.y - center.y);
	}

	public void Reset()
	{
		if (!ValidInfo())
		{
			min.set(CollHelp.megaNumber, CollHelp.megaNumber);
			max.set(min);
			max.negate();
		}
	}
}
