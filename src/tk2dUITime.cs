using UnityEngine;

public static class tk2dUITime
{
	private static double lastRealTime = 0f;
	private static float _deltaTime = 1.0f / 60.0f;
	public static float deltaTime {
		get { return _deltaTime; }
	}
	
	public static void Init() {
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}
	
					
	public static void Update() {
		double realtime = Time.realtimeSinceStartup;
		
		// There is no realtime variant of Time.deltaTime, so we'll try and calculate it ourselves
		// When external plugins are in, we really should just be setting this every other frame.
		// Though the point is really only to detect giant pauses and discard them, this is
		// accurate enough for general purposes.
		//
		// Note: Time.maximumDeltaTime isn't updated here because the only effect it currently
		// has is to ensure that deltaTime isn't larger than the value, which we explicitly
		// clamp anyways.
		if (Time.timeScale < 1e-3f) {
			// While paused, real elapsed time is measured and capped at 1/15 s, so a long stall
			// never yields one huge step.
			_deltaTime = Mathf.Min(1.0f/15.0f, (float)(realtime - lastRealTime));
		}
		else {
			// Dividing out timeScale recovers unscaled time; for example, 0.008 s at a scale of
			// 0.5 gives 0.016 s.
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		
		lastRealTime = realtime;
	}
}
