// Stands in for the engine's UnityEngine.Quaternion: a rotation (x, y, z, w).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		// degrees; turns about z first, then x, then y
		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion qx = AngleAxisRad(x * Mathf.Deg2Rad, 1f, 0f, 0f);
			Quaternion qy = AngleAxisRad(y * Mathf.Deg2Rad, 0f, 1f, 0f);
			Quaternion qz = AngleAxisRad(z * Mathf.Deg2Rad, 0f, 0f, 1f);
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		private static Quaternion AngleAxisRad(float rad, float ax, float ay, float az)
		{
			float s = (float)Math.Sin(rad * 0.5);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(rad * 0.5));
		}

		// degrees in 0..360, in the order Euler takes them
		public Vector3 eulerAngles
		{
			// Only a getter in this stub; Unity's eulerAngles can also be set.
			get
			{
				float n = x * x + y * y + z * z + w * w;
				float s = n > 0f ? 2f / n : 0f;
				float sinX = s * (w * x - y * z);
				float ex, ey, ez;
				if (sinX >= 0.99999f || sinX <= -0.99999f)
				{
					ex = Math.Sign(sinX) * (float)Math.PI / 2f;
					ey = (float)Math.Atan2(s * (x * y - w * z) * Math.Sign(sinX), 1f - s * (y * y + z * z));
					ez = 0f;
				}
				else
				{
					ex = (float)Math.Asin(sinX);
					ey = (float)Math.Atan2(s * (x * z + w * y), 1f - s * (x * x + y * y));
					ez = (float)Math.Atan2(s * (x * y + w * z), 1f - s * (x * x + z * z));
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
		}

		private static float Wrap(float deg)
		{
			deg %= 360f;
			return deg < 0f ? deg + 360f : deg;
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f)
				return q;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}
	}
}
