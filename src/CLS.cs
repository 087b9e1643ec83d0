using System;

/// <summary>
/// Class ids of the balls a magnet pulls: plain and spike magnets both act on the ordinary balls
/// (BallObj's CLASS_BALL), spike magnets on the spike balls.
/// </summary>
public static class CLS
{
	public const int BALL_METAL_NEG = PigGameObj.CLASS_BALL;

	public const int BALL_METAL_POS = PigGameObj.CLASS_BALL;

	public const int BALL_METAL_SPIKE = EditObj.SPIKE_BALL_CLASS;
}
