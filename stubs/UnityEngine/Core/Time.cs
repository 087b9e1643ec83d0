// Stands in for the engine's UnityEngine.Time: advanced by StandIn.Frame at the host's fixed step.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float time;
		public static float unscaledTime;
		public static float timeScale = 1f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		// the host's steps, not the wall clock, so that runs repeat exactly
		public static float realtimeSinceStartup
		{
			get { return unscaledTime; }
		}

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = System.Math.Min(dt, maximumDeltaTime) * timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
