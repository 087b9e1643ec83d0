/*
 * Plays back one sprite animation instance on top of a SpriteAnimShared, which holds the frame
 * layout, frame count and looping flag and does the drawing. Several SpriteAnim objects can point
 * at the same shared data, while each keeps its own frame, time accumulator, speed and playing
 * flag. Update or UpdateTIMESTEP adds time scaled by the absolute play speed and steps at most one
 * frame once timePerFrame is passed. The sign of playSpeed picks the direction, and looping and
 * reverseAtEnd decide what happens at either end. Each Draw overload forwards the current frame to
 * the shared data.
 */
using System.Collections.Generic;

public sealed class SpriteAnim
{
    public int spriteIndex;
    public SpriteAnimShared sharedData;
    public int currentFrameValue;
    public static  int defaultFramesPerSecond = 10;
    /// <summary>
    /// With 10 frames per second, this is 1000 / 10, or 100 ms per frame.
    /// </summary>
    public static float defaultTimePerFrame = 1000f / defaultFramesPerSecond;

    // Render modes callers hand to the renderMode argument of Draw.
    public const int OVERRIDE_NONE = Quad.RENDER_MODE_NORMAL;
    public const int OVERRIDE_ADD_LIGHTEN = Quad.RENDER_MODE_ADD;
    public const int RENDER_MODE_NORMAL = Quad.RENDER_MODE_NORMAL;

    private float timeAccumulator = 0;
    public bool playing = false;
    public bool reverseAtEnd = false;//if true, play anim in reverse when finished

    public List<solnoroMesh> solnoroSprites = new List<solnoroMesh>();

    private float timePerFrame = 1000f / defaultFramesPerSecond;
    private float playSpeed = 1;
    private float playSpeedAbs = 1;

    /// <summary>
    /// The layout arguments are used only when no shared data is passed in. Timing always comes
    /// from newTimePerFrame, even when the shared data is reused.
    /// </summary>
    public SpriteAnim(SpriteAnimShared newSharedData, int newAnimIndex, bool newLooping, SpriteSheet spriteSheet, int frameWidth, int frameHeight, int padding, int rowEnd, int columnEnd, Point startFrame, int frames, float newTimePerFrame)
    {
        if (newSharedData == null)
        {
            newSharedData = new SpriteAnimShared(newAnimIndex, newLooping, spriteSheet, frameWidth, frameHeight, padding, rowEnd, columnEnd, startFrame, frames, newTimePerFrame);
        }
        sharedData = newSharedData;
        timePerFrame = newTimePerFrame;
    }
    public SpriteAnim(SpriteAnimShared newSharedData, int newAnimIndex, bool newLooping, SpriteSheet spriteSheet, int frameWidth, int frameHeight, int padding, Point startFrame, int frames, float newTimePerFrame)
    {
        if (newSharedData == null)
        {
            newSharedData = new SpriteAnimShared(newAnimIndex, newLooping, spriteSheet, frameWidth, frameHeight, padding, startFrame, frames, newTimePerFrame);
        }
        sharedData = newSharedData;
        timePerFrame = newTimePerFrame;
    }
    public SpriteAnim(SpriteAnimShared newSharedData, float newTimePerFrame)	//this one just copies a SpriteAnimShared reference and sets the timing
    {
        sharedData = newSharedData;
        timePerFrame = newTimePerFrame;
    }

    public SpriteAnimShared SharedData()
    {
        return sharedData;
    }

    /// <summary>
    /// Copies playback state only. The shared data and the solnoroSprites list are left as they
    /// are.
    /// </summary>
    public void Copy(SpriteAnim src)
    {
        currentFrameValue = src.currentFrameValue;
        timeAccumulator = src.timeAccumulator;
        playing = src.playing;
        reverseAtEnd = src.reverseAtEnd;
        timePerFrame = src.timePerFrame;
        playSpeed = src.playSpeed;
        playSpeedAbs = src.playSpeedAbs;
    }

    public void RandomizeTime()
    {
        // Starts partway through the current frame, so animations started together do not change
        // frames in lockstep.
        timeAccumulator = (float)CalnoLioBase.Rand.NextDouble() * timePerFrame;
    }

    public void SetPlaySpeed(float newSpeed)
    {
        playSpeed = newSpeed;
        playSpeedAbs = playSpeed < 0 ? -playSpeed : playSpeed;
    }

    public float GetPlaySpeed()
    {
        return playSpeed;
    }
    public int CurrentFrame()
    {
        return currentFrameValue;
    }
    public void CurrentFrame(int value)
    {
        currentFrameValue = value;
    }
    public int AnimIndex()
    {
        return sharedData.AnimIndex();
    }
    public int NumFrames()
    {
        return sharedData.NumFrames();
    }
    public void ResetTimeAccumulator()
    {
        timeAccumulator = 0;
    }
    /// <summary>
    /// Restarts from frame 0 for a positive speed, otherwise from the last frame. With a speed of 0
    /// the animation sits on the last frame, because neither update branch steps it.
    /// </summary>
    public void PlayAnim(float newPlaySpeed = 1f)
    {
        playing = true;
        playSpeed = newPlaySpeed;
		playSpeedAbs = playSpeed < 0 ? -playSpeed : playSpeed;
        timeAccumulator = 0;
        if (playSpeed > 0)
            currentFrameValue = 0;
        else
            currentFrameValue = sharedData.NumFrames() - 1;
    }
    public bool AnimDone()
    {
        return !playing;
    }
    public void StopAnim()
    {
        playing = false;
    }
    public bool Looping()
    {
        return sharedData.Looping();
    }
    /// <summary>
    /// Only an overrun past the last frame is corrected: looping wraps to 0, and non-looping holds
    /// the last frame and stops.
    /// </summary>
    public void ClampFrameNum()
    {
        if (currentFrameValue >= sharedData.NumFrames())
        {
            if (sharedData.Looping())
                currentFrameValue = 0;
            else
            {
                currentFrameValue = sharedData.NumFrames() - 1;
                playing = false;
            }
        }
    }

    public void RandomizeFrame()
    {
        currentFrameValue = CalnoLioBase.Rand.Next(sharedData.NumFrames());
    }

    /// <summary>
    /// With reverseAtEnd on a looping animation of 4 frames, stepping past frame 3 flips the speed
    /// negative and stays on frame 3. The next steps count down 2, 1, 0, so each end frame is held
    /// for two periods.
    /// </summary>
    public void IncrementAnimationFrame()
    {
        currentFrameValue++;
        if (currentFrameValue >= sharedData.NumFrames())
        {
            if (sharedData.Looping())
            {
                if (reverseAtEnd)
                {
                    playSpeed = -playSpeed;
                    currentFrameValue = sharedData.NumFrames() - 1;
                }
                else
                    currentFrameValue = 0;
            }
            else
            {


                currentFrameValue = sharedData.NumFrames() - 1;
                playing = false;

            }

        }

    }

    /// <summary>
    /// This mirrors the increment: below 0, it wraps to the last frame, bounces at frame 0, or
    /// stops at 0 for a non-looping animation.
    /// </summary>
    public void DecrementAnimationFrame()
    {
        currentFrameValue--;
        if (currentFrameValue < 0)
        {

            if (sharedData.Looping())
            {
                if (reverseAtEnd)
                {
                    playSpeed = -playSpeed;
                    currentFrameValue = 0;
                }
                else
                    currentFrameValue = sharedData.NumFrames() - 1;

            }
            else
            {


                currentFrameValue = 0;
                playing = false;

            }

        }

    }

    /// <summary>
    /// Resets the accumulator to 0 rather than subtracting, so a long step advances only one frame
    /// and drops the extra time. For example, with timePerFrame at 100, a step of 250 moves one
    /// frame. A total exactly equal to timePerFrame does not advance.
    /// </summary>
    public void UpdateTIMESTEP(float timestep)
    {
        if (playing)
        {
            timeAccumulator += playSpeedAbs * timestep;
            if (timeAccumulator > timePerFrame)
            {
                if (playSpeed > 0)
                {
                    IncrementAnimationFrame();

                }
                else if (playSpeed < 0)
                {
                    DecrementAnimationFrame();

                }

                timeAccumulator = 0;
            }
        }
    }
    /// <summary>
    /// Same stepping as UpdateTIMESTEP, but the time comes from frameTime without any lm scaling.
    /// </summary>
    public void Update(FrameTime frameTime)
    {
        if (playing)
        {
            timeAccumulator += playSpeedAbs * frameTime.GetStep();
            if (timeAccumulator > timePerFrame)
            {
                if (playSpeed > 0)
                {
                    IncrementAnimationFrame();
                }
                else if (playSpeed < 0)
                {
                    DecrementAnimationFrame();
                }

                timeAccumulator = 0;
            }
        }
    }

    public void Draw(Vec2 pos, float rotation, Vec2 origin, Vec2 scale, float red, float green, float blue, float alpha) 
    {
        sharedData.Draw(CurrentFrame(), pos, rotation, origin, scale, red, green, blue, alpha, this);
    }
    /// <summary>
    /// Draws fully opaque.
    /// </summary>
    public void Draw(Vec2 pos, float rotation, Vec2 origin, Vec2 scale, float red, float green, float blue)
    {
        Draw(pos, rotation, origin, scale, red, green, blue, 1f);
    }
    public void Draw(Vec2 pos, float rotation, Vec2 origin, Vec2 scale, UnityEngine.Color color)
    {
        sharedData.Draw(CurrentFrame(), pos, rotation, origin, scale, color, this);
    }

    public void Draw(Vec2 pos, float rotation, Vec2 origin, Vec2 scale, float red, float green, float blue, float alpha, int renderMode)
    {
        sharedData.Draw(CurrentFrame(), pos, rotation, origin, scale, red, green, blue, alpha, renderMode, this);
    }
    public void Draw(Vec2 pos, float rotation, Vec2 origin, Vec2 scale, UnityEngine.Color color, int renderMode)
    {
        sharedData.Draw(CurrentFrame(), pos, rotation, origin, scale, color, renderMode, this);
    }
}
