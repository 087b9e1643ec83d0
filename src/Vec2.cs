using System;

/// <summary>
/// The game's own 2D vector: a reference type whose methods change it in place, so shared
/// scratch vectors and positions are handed around and written through.
/// </summary>
public class Vec2
{
	public static readonly Vec2 ZERO = new Vec2(0f, 0f);
	public static readonly Vec2 ONE = new Vec2(1f, 1f);

	public float x;
	public float y;

	public Vec2()
	{
	}

	/// <summary>
	/// Both components set to the same value, e.g. new Vec2(2f) is a uniform scale of 2.
	/// </summary>
	public Vec2(float xy)
	{
		x = xy;
		y = xy;
	}

	public Vec2(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public Vec2(Vec2 v)
	{
		x = v.x;
		y = v.y;
	}

	/// <summary>
	/// Both components set to the same value, e.g. set(0f) clears it.
	/// </summary>
	public void set(float xy)
	{
		x = xy;
		y = xy;
	}

	public void set(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public void set(double x, double y)
	{
		this.x = (float)x;
		this.y = (float)y;
	}

	public void set(Vec2 v)
	{
		x = v.x;
		y = v.y;
	}

	public void setZero()
	{
		x = 0f;
		y = 0f;
	}

	public void add(float x, float y)
	{
		this.x += x;
		this.y += y;
	}

	public void add(Vec2 v)
	{
		x += v.x;
		y += v.y;
	}

	public void subtract(float x, float y)
	{
		this.x -= x;
		this.y -= y;
	}

	public void subtract(Vec2 v)
	{
		x -= v.x;
		y -= v.y;
	}

	public void multiply(float f)
	{
		x *= f;
		y *= f;
	}

	/// <summary>
	/// Component-wise product, e.g. an offset scaled by a (sx, sy) scale.
	/// </summary>
	public void multiply(Vec2 v)
	{
		x *= v.x;
		y *= v.y;
	}

	public void divide(float f)
	{
		x /= f;
		y /= f;
	}

	public void negate()
	{
		x = -x;
		y = -y;
	}

	/// <summary>
	/// Makes the vector unit length; a zero vector stays zero (no NaN), so a following multiply
	/// gives zero too.
	/// </summary>
	public void normalize()
	{
		float len = (float)Math.Sqrt(x * x + y * y);
		if (len != 0f)
		{
			x /= len;
			y /= len;
		}
	}

	public bool isZero()
	{
		return x == 0f && y == 0f;
	}

	public bool equalTo(Vec2 v)
	{
		return x == v.x && y == v.y;
	}

	// Callers test "!= Vec2.ZERO" to skip a zero offset, so == compares values.
	public static bool operator ==(Vec2 a, Vec2 b)
	{
		if (ReferenceEquals(a, b))
		{
			return true;
		}
		return !ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.equalTo(b);
	}

	public static bool operator !=(Vec2 a, Vec2 b)
	{
		return !(a == b);
	}

	public float length()
	{
		return (float)Math.Sqrt(x * x + y * y);
	}

	/// <summary>
	/// Squared length; callers compare it against squared distances.
	/// </summary>
	public float length2()
	{
		return x * x + y * y;
	}

	public static float length(float x, float y)
	{
		return (float)Math.Sqrt(x * x + y * y);
	}

	public static float length2(float x, float y)
	{
		return x * x + y * y;
	}

	public float dot(Vec2 v)
	{
		return x * v.x + y * v.y;
	}

	public static float dot(Vec2 a, Vec2 b)
	{
		return a.x * b.x + a.y * b.y;
	}

	public float distance(Vec2 v)
	{
		return distance(this, v);
	}

	public static float distance(Vec2 a, Vec2 b)
	{
		return (float)Math.Sqrt(distanceSquared(a, b));
	}

	public float distanceSquared(Vec2 v)
	{
		return distanceSquared(this, v);
	}

	public static float distanceSquared(Vec2 a, Vec2 b)
	{
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		return dx * dx + dy * dy;
	}

	/// <summary>
	/// Moves this vector the fraction t of the way toward target (t 0 keeps it, 1 reaches it).
	/// </summary>
	public void lerp(Vec2 target, float t)
	{
		x += (target.x - x) * t;
		y += (target.y - y) * t;
	}

	/// <summary>
	/// Sets this vector to the point the fraction t of the way from start to end; start or end
	/// may be this vector itself.
	/// </summary>
	public void lerp(Vec2 start, Vec2 end, float t)
	{
		float sx = start.x;
		float sy = start.y;
		x = sx + (end.x - sx) * t;
		y = sy + (end.y - sy) * t;
	}
}
