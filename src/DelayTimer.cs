/*
 * Counts down a delay in milliseconds: last starts at delay, each update call subtracts elapsed
 * time, and the timer is ready once last reaches zero or below. Nothing clamps last, so it keeps
 * going negative until reset, readyUp or a randomize call sets it again.
 */
using UnityEngine;

public sealed class DelayTimer
{
	// delays are in milliseconds
	public const float DELAY_ONE_SECOND = 1000f;

	public DelayTimer(float delay)
	{
		this.delay = delay;
		reset();
	}

	public float GetTime()
	{
		return last;
	}

	public void Delay(float value)
	{
		delay = value;
	}

	public float Delay()
	{
		return delay;
	}

	public void RandomizeInternalTimer()
	{
		// Starts the countdown anywhere in [0, delay), so timers created together fire at
		// staggered times.
		last = (float)CalnoLioBase.Rand.NextDouble() * delay;
	}

	/// <param name="minimumTimePercent">
	/// A float percent between 0-1.
	/// </param>
	/// <returns>
	/// An internal timer between minimumTimePercent -1 percent of delay
	/// </returns>
	public void RandomizeInternalTimer(float minimumTimePercent)
	{
		// Converts the percent to milliseconds and truncates to int; with delay 1000 and 0.25 the
		// start lands in [250, 1000).
		RandomizeInternalTimer((int)(minimumTimePercent * delay));
	}

	/// <param name="minimumTime"></param>
	/// <returns>
	/// An internal timer between minimumTime - delay
	/// </returns>
	public void RandomizeInternalTimer(int minimumTime)
	{
		// Uniform between minimumTime and delay; a minimumTime above delay gives values between
		// delay and minimumTime instead.
		last = (float)CalnoLioBase.Rand.NextDouble() * (delay - (float)minimumTime) + minimumTime;
	}

	public void update(FrameTime frameTime)
	{
		// Uses the speed-scaled step, so pausing or slowing the FrameTime holds or slows this
		// timer.
		last -= frameTime.GetStep();
	}

	public void update(float amount)
	{
		last -= amount;
	}

	public bool isReady()
	{
		if (last <= 0)
		{
			return true;
		}

		return false;
	}

	public bool GreaterThanZero()
	{
		if (last > 0)
		{
			return true;
		}

		return false;
	}

	public void readyUp()
	{
		last = 0;
	}

	public void reset()
	{
		last = delay;
	}

	public void reset(float setDelay)
	{
		last = setDelay;
	}

	public void resetRand(float randNormalPercent)
	{
		// Deterministic: delay 1000 and 0.3 leave last at 700, so the timer reads 30% done.
		last = delay - (randNormalPercent) * (delay);
	}

	public float percentDone()
	{
		if (delay <= 0)
		{
			return 0;
		}
		if (last <= 0)
		{
			return 1;
		}
		else
		{
			// With delay 1000 and last 250 this gives 0.75; a last above delay, possible after
			// reset(float), gives a negative value.
			return (1 - (float)last / (float)delay);
		}
	}

	public float percentDonePower(int power)
	{
		// Multiplies the fraction in power more times, giving fraction^(power+1): 0.5 with power 2
		// returns 0.125.
		float start = percentDone();
		float ret = start;
		for (int i = 0; i < power; i++)
		{
			ret *= start;
		}
		return ret;
	}

	public static int getSeconds(DelayTimer subject)
	{
		// Floors, so a negative last of -500 reports -1 second.
		return (int)Mathf.Floor(subject.last / 1000);
	}

	private float last;
	private float delay;

}
