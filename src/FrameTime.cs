/*
 * Measures each frame's length in whole milliseconds from Unity's Time.time and hands out that
 * step scaled by several speed multipliers. Update must run once per frame before anything reads a
 * step, since every step getter returns values stored there. Pause and Unpause work by zeroing and
 * restoring the multipliers, and single-step mode pauses again at the end of each Update.
 */
using UnityEngine;

public sealed class FrameTime
{
	public FrameTime()
	{
		// Both start at now, so the first Update's step is the time since construction.
		lastUpdateTime = (long)(Time.time * 1000);
		currentUpdateTime = (long)(Time.time * 1000);
	}

	//deltaTime pausing

	public void UpdateSpeedMod(float newMod)
	{
		speedMod = newMod;
		// Also records the value Unpause restores; called while paused it makes speedMod nonzero
		// even though Paused() still returns true.
		oldSpeedMod = speedMod;
	}

	public void UpdateSpeedModMedal(float newMod)
	{
		speedModMedal = newMod;
		oldSpeedModMedal = speedModMedal;
	}

	public void UpdateGameplaySpeedMod(float newMod)
	{
		gameplaySpeedMod = newMod;
		oldGameplaySpeedMod = gameplaySpeedMod;
	}

	public bool Paused()
	{
		return paused;
	}

	public void SingleStepToggle(bool turnOn)
	{
		singleStepMode = turnOn;
		// Unpausing lets time run until the next Update, which pauses again while the mode is on.
		singleStepProceed = turnOn;
		
		Unpause();
	}

	public bool GetSingleStepMode()
	{
		return singleStepMode;
	}

	public void Pause()
	{
		// The guard keeps a second Pause from saving 0 as oldSpeedMod.
		if (!paused)
		{
			oldSpeedMod = speedMod;
			paused = true;
			speedMod = 0;
			speedModMedal = 0;
		}
	}

	public void Unpause()
	{
		if (paused)
		{
			speedMod = oldSpeedMod;
			// The medal multiplier is set to 1 rather than restored, so a value from
			// UpdateSpeedModMedal is lost across a pause.
			speedModMedal = 1;
			paused = false;
		}
	}

	public void FullReset()
	{
		// gameplaySpeedMod and single-step mode are left as they are.
		speedMod = 1;
		speedModMedal = 1;
		debugSpeedMod = 1;
		paused = false;
	}

	public void Update()
	{
		{
			lastUpdateTime = currentUpdateTime;
			// Truncating to long milliseconds drops sub-millisecond time.
			currentUpdateTime = (long)(Time.time * 1000);
			lastStepExact = (double)(currentUpdateTime - lastUpdateTime);
			lastStep = lastStepExact;

			// Long frames are capped: with the default clamp of 150, a 400 ms hitch advances the
			// game by 150 while lastStepExact keeps 400.
			if (lastStep > lastStepClamp)
			{
				lastStep = lastStepClamp;
			}

			if (singleStepMode)
			{
				Pause();
			}
		}
	}

	//delta update info
	public static double lastStepClampStart = 150;
	/// <summary>
	/// Copied from the static at construction, so changing lastStepClampStart later affects only
	/// new instances.
	/// </summary>
	public double lastStepClamp = lastStepClampStart;
	public float oldSpeedModMedal = 1;
	public float oldSpeedMod = 1;
	public float speedMod = 1;
	public float speedModMedal = 1;
	public float debugSpeedMod = 1;
	public float gameplaySpeedMod = 1;
	public float oldGameplaySpeedMod = 1;

	public double timeSinceLastUpdate()
	{
		{
			return (long)(Time.time * 1000.0f) - currentUpdateTime;
		}
	}

	public long getLastUpdateTime()
	{
		{
			return lastUpdateTime;
		}
	}

	public long getCurrentUpdateTime()
	{
		{
			return currentUpdateTime;
		}
	}

	public double getLastStepExact()
	{
		{
			return lastStepExact;
		}
	}

	public double getLastStep()
	{
		{
			return lastStep;
		}
	}

	public float getExactPercent()
	{
		{
			// Uses the clamped step in seconds: 16 ms gives 0.016.
			return (float)(lastStep / 1000.0);
		}
	}

	//NOTE: only use from controllers that need it
	public float GetStepNoMod()
	{
		return (float) lastStep;
	}

	/// <returns>
	/// returns the number of milliseconds to update on
	/// This is where the medal speed and global speed modify all calculations
	/// </returns>
	public float GetStep()
	{
		// All four multipliers apply: a 16 ms step with speedMod 0.5 and the rest at 1 gives 8.
		return (speedModMedal * speedMod * gameplaySpeedMod * debugSpeedMod * (float) lastStep);
	}

	public float GetStepMedal()
	{
		// Leaves out speedMod, so slowing speedMod does not slow this step, though Pause still
		// zeroes it through speedModMedal.
		return (speedModMedal * gameplaySpeedMod * debugSpeedMod * (float)lastStep);
	}

	//NOTE: only use from player controllers that need it
	public float GetStepPlayer()
	{
		//if global time is paused, return 0
		if (speedMod * gameplaySpeedMod * debugSpeedMod <= 0)
		{
			// Returns 0 when paused; otherwise speedMod and the medal multiplier are ignored, so a
			// 16 ms step with speedMod 0.5 still gives 16.
			return 0;
		}

		//return gameplaySpeed and medal modified lastStep
		return (gameplaySpeedMod * debugSpeedMod * (float)lastStep);
	}

	public float getCurrentTime()
	{
		{
			return (long)(Time.time * 1000);
		}
	}

	//variables
	private long lastUpdateTime;
	private long currentUpdateTime;
	private double lastStepExact;
	private double lastStep;

	//singleStepMode
	private bool singleStepMode = false;
	private bool singleStepProceed = false;

	protected bool paused = false;

	private double exactPercent = 0;
}
