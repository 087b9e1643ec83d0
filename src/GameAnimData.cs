/// <summary>
/// Tracks playback of one AnimClip as a fractional frame number. Both start methods reset the loop
/// count and begin at FrameEnd for a negative speed, otherwise at FrameStart. While playing, Update
/// saves the previous frame and advances by playSpeed times timeStep. Past either end of the clip,
/// a non-looping clip clamps there and stops, while a looping clip wraps by the clip length and
/// counts a loop: with a range of 0 to 10, frame 10.5 wraps to 0.5.
/// </summary>
public sealed class GameAnimData
{
	public bool playing;
	public int loopedCount;
	
	public float oldFrameNum;
	public float frameNum;
	public float playSpeed;
	
	public AnimClip animClip;

    public GameAnimData()
	{
	}

	protected void StartPlayBasic(PigGameObj gameObj, AnimClip newClip, float newSpeed)
	{
		loopedCount = 0;
		this.playing = true;
		this.playSpeed = newSpeed;
		this.animClip = newClip;

		if (newSpeed < 0)
		{
			this.frameNum = animClip.FrameEnd;
		}
		else
		{
			this.frameNum = animClip.FrameStart;
		}
	}

	public void StartPlay(PigGameObj gameObj, AnimClip newClip, float newSpeed)
	{
		StartPlayBasic(gameObj, newClip, newSpeed);
	}

	public void StartPlayLayered(PigGameObj gameObj, AnimClip newClip, float newSpeed)
	{
		StartPlayBasic(gameObj, newClip, newSpeed);
	}

	public void StopPlay()
	{
		this.playing = false;
	}

	public void Update(float timeStep)
	{
		if (this.playing)
		{
			this.oldFrameNum = this.frameNum;

			this.frameNum += 1 * playSpeed * timeStep;

			if (frameNum > animClip.FrameEnd)
			{
				if (!animClip.Looping)
				{
					this.frameNum = animClip.FrameEnd;
					StopPlay();
				}
				else
				{
					frameNum = frameNum - (animClip.FrameEnd - animClip.FrameStart);
					loopedCount++;
				}
			}
			else if (frameNum < animClip.FrameStart)
			{
				if (!animClip.Looping)
				{
					frameNum = animClip.FrameStart;
					StopPlay();
				}
				else
				{
					frameNum = frameNum + (animClip.FrameEnd - animClip.FrameStart);
					loopedCount++;
				}
			}
		}
	}
}
