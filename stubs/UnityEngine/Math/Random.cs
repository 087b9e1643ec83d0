// Stands in for the engine's UnityEngine.Random: one shared pseudo-random sequence.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random rng = new System.Random();

		// min inclusive, max exclusive; returns min when max <= min
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		// min and max both inclusive
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(rng.Next(0, 16777217) / 16777216.0);
		}
	}
}
