/*
 * Each instance holds a playback position into one animation of a shared SpriteAnimationSet,
 * usually made through SpriteAnimationSet.NewAnimation. Update adds scaled time to an accumulator
 * and, once it passes timePerFrame, moves one frame through IncrementAnimationFrame or
 * DecrementAnimationFrame, which handle looping, bouncing and stopping at the ends. Drawing hands
 * the current animation and frame index to the set, which does the rectangle lookup. CreateSprites
 * must run before any method that indexes solnoroSprites.
 */
using UnityEngine;

/// <summary>
/// Plays one animation from a shared SpriteAnimationSet, stepping the frame index over time and
/// drawing it through the solnoroSprites this instance owns.
/// </summary>
public sealed class SpriteAnimation
{
    public static int defaultFramesPerSecond = 10;
    /// <summary>
    /// Static initializers run in text order, so defaultFramesPerSecond is already 10 here and this
    /// is 100; swapped, it would divide by 0 and give infinity.
    /// </summary>
    public static float defaultTimePerFrame = 1000f / defaultFramesPerSecond;

    public solnoroMesh[] solnoroSprites;
    private SpriteAnimationSet animSet;
    private int currentAnimationIndex;
    private int currentFrameValue;
    private float timeAccumulator;
    private float timePerFrame = 1000f / defaultFramesPerSecond;
    public bool playing;
    public bool reverseAtEnd;
    /// <summary>
    /// The sign of playSpeed picks the direction in Update; its magnitude, cached in playSpeedAbs,
    /// scales how fast time builds up.
    /// </summary>
    private float playSpeed = 1f;
    private float playSpeedAbs = 1f;

    public SpriteAnimation(SpriteAnimationSet set, float newTimePerFrame)
    {
        animSet = set;
        timePerFrame = newTimePerFrame;
    }

    public SpriteAnimation(SpriteAnimationSet set, int newAnimIndex, float newTimePerFrame)
    {
        animSet = set;
        currentAnimationIndex = newAnimIndex;
        timePerFrame = newTimePerFrame;
    }

    public SpriteAnimation(SpriteAnimationSet set, int newAnimIndex,
        float newTimePerFrame, float PlaySpeed)
    {
        animSet = set;
        currentAnimationIndex = newAnimIndex;
        timePerFrame = newTimePerFrame;
        playSpeed = PlaySpeed;
    }

    /// <summary>
    /// Copies playback state only; the animation set, the animation index and the sprites are kept.
    /// </summary>
    public void Copy(SpriteAnimation src)
    {
        currentFrameValue = src.currentFrameValue;
        timeAccumulator = src.timeAccumulator;
        playing = src.playing;
        reverseAtEnd = src.reverseAtEnd;
        timePerFrame = src.timePerFrame;
        playSpeed = src.playSpeed;
        playSpeedAbs = src.playSpeedAbs;
    }

    /// <summary>
    /// Starts the accumulator at a random fraction of timePerFrame, so instances started together
    /// advance on different updates.
    /// </summary>
    public void RandomizeTime()
    {
        timeAccumulator = (float) CalnoLioBase.Rand.NextDouble() * timePerFrame;
    }

    public void SetPlaySpeed(float newSpeed)
    {
        playSpeed = newSpeed;
        playSpeedAbs = Mathf.Abs(newSpeed);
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
        return currentAnimationIndex;
    }

    public void SetFrame(int newFrame)
    {
        currentFrameValue = newFrame;
    }

    public int AnimationCount()
    {
        return animSet.animations.Length;
    }

    /// <summary>
    /// Throws for aindex outside 0 to AnimationCount() - 1; false means that slot in the set is
    /// still null.
    /// </summary>
    public bool AnimationExists(int aindex)
    {
        return animSet.animations[aindex] != null;
    }

    public int NumFrames()
    {
        return animSet.animations[currentAnimationIndex].NumFrames();
    }

    public void ResetTimeAccumulator()
    {
        timeAccumulator = 0.0f;
    }

    public void Play(int AnimIndex, float PlaySpeed)
    {
        currentAnimationIndex = AnimIndex;
        PlayAnim(PlaySpeed);
    }

    /// <summary>
    /// A positive speed starts at frame 0; zero or a negative speed starts at the last frame, ready
    /// to play backward.
    /// </summary>
    public void PlayAnim(float newPlaySpeed)
    {
        playing = true;
        playSpeed = newPlaySpeed;
        playSpeedAbs = Mathf.Abs(playSpeed);
        timeAccumulator = 0.0f;

        if (playSpeed > 0)
        {
            currentFrameValue = 0;
        }
        else
        {
            currentFrameValue = NumFrames() - 1;
        }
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
        return animSet.animations[currentAnimationIndex].Looping();
    }

    /// <summary>
    /// Steps by dir with wraparound until a non-null slot is found, e.g. Length 3, current 2, dir
    /// +1 gives 0. Wrapping sets 0 or Length - 1 rather than taking a modulo, so dir is expected to
    /// be +1 or -1. If Length tries find nothing, the index last reached is returned.
    /// </summary>
    public int GetNextAnimation(int dir)
    {
        int animIndex = currentAnimationIndex;
        for (int times = 0; times < animSet.animations.Length; ++times)
        {
            animIndex += dir;
            if (animIndex >= animSet.animations.Length)
            {
                animIndex = 0;
            }
            else if (animIndex < 0)
            {
                animIndex = animSet.animations.Length - 1;
            }

            if (animSet.animations[animIndex] != null)
            {
                break;
            }
        }

        return animIndex;
    }

    public void RandomizeFrame()
    {
        currentFrameValue = CalnoLioBase.Rand.Next(NumFrames());
    }

    /// <summary>
    /// Past the last frame, a looping animation either restarts at 0 or, with reverseAtEnd, flips
    /// playSpeed's sign and holds the last frame, so the next Update decrements; playSpeedAbs is
    /// unchanged. A non-looping animation holds the last frame and stops.
    /// </summary>
    public void IncrementAnimationFrame()
    {
        ++currentFrameValue;
        if (currentFrameValue >= NumFrames())
        {
            if (Looping())
            {
                if (reverseAtEnd)
                {
                    playSpeed = -playSpeed;
                    currentFrameValue = NumFrames() - 1;
                }
                else
                {
                    currentFrameValue = 0;
                }
            }
            else
            {
                currentFrameValue = NumFrames() - 1;
                playing = false;
            }
        }
    }

    /// <summary>
    /// Mirror of IncrementAnimationFrame at frame 0: wrap to the last frame, bounce by flipping
    /// playSpeed, or stop at 0.
    /// </summary>
    public void DecrementAnimationFrame()
    {
        --currentFrameValue;
        if (currentFrameValue < 0)
        {
            if (Looping())
            {
                if (reverseAtEnd)
                {
                    playSpeed = -playSpeed;
                    currentFrameValue = 0;
                }
                else
                {
                    currentFrameValue = NumFrames() - 1;
                }
            }
            else
            {
                currentFrameValue = 0;
                playing = false;
            }
        }
    }

    public void Update(FrameTime frameTime)
    {
        if (playing == false)
        {
            return;
        }

        // Advances at most one frame per call and then drops any leftover time. With timePerFrame
        // 100, speed 2 and a step of 16, it adds 32 per call and moves a frame on the fourth call
        // at 128. Equal to timePerFrame does not advance, and speed 0 builds time without moving.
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

            timeAccumulator = 0.0f;
        }
    }

    public void CreateSprites(int count)
    {
        // Replaces any earlier array without destroying its sprites.
        solnoroSprites = new solnoroMesh[count];

        for (int n = 0; n < count; ++n)
        {
            solnoroSprites[n] = BatchQuad.CreateSprite();
        }
    }

    public void ChangeToWorld()
    {
        for (int n = 0; n < solnoroSprites.Length; ++n)
        {
            solnoroSprites[n].SetWorld();
        }
    }

    public void ChangeToUI()
    {
        for (int n = 0; n < solnoroSprites.Length; ++n)
        {
            solnoroSprites[n].SetUI();
        }
    }

    /// <summary>
    /// Entries become null but the array stays, so SpriteCount still reports the old length.
    /// </summary>
    public void DestorySprites()
    {
        for (int n = 0; n < solnoroSprites.Length; ++n)
        {
            BatchQuad.DestroySprite(solnoroSprites[n]);
            solnoroSprites[n] = null;
        }
    }

    public void SetupSprite(int spriteIndex, bool isUI, int renderMode)
    {
        animSet.SetupSprite(solnoroSprites[spriteIndex], isUI, renderMode);
    }

    public void SetupSprite(int spriteIndex, bool isUI, Vec2 origin, int renderMode,
        Vec2 pos, float rotation, Vec2 scale,
        float red, float green, float blue, float alpha)
    {
        // 360 - rotation turns the angle the other way about z.
        Quaternion spriteRotation = Quaternion.Euler(0, 0, 360 - rotation);
        Vector3 spriteScale = new Vector3(scale.x, scale.y, 0.0f);
        Color color = new Color(red, green, blue, alpha);

        animSet.SetupSprite(solnoroSprites[spriteIndex], isUI, currentAnimationIndex,
            CurrentFrame(), origin, renderMode, pos, spriteRotation, spriteScale, color);
    }

    public void SetupSprite(int spriteIndex, bool isUI, Vec2 origin, int renderMode,
        Vec2 pos, float rotation, Vec2 scale,
        Color color)
    {
        Quaternion spriteRotation = Quaternion.Euler(0, 0, 360 - rotation);
        Vector3 spriteScale = new Vector3(scale.x, scale.y, 0.0f);

        animSet.SetupSprite(solnoroSprites[spriteIndex], isUI, currentAnimationIndex,
            CurrentFrame(), origin, renderMode, pos, spriteRotation, spriteScale, color);
    }

    public Rectangle GetCurrentRect()
    {
        return animSet.animations[currentAnimationIndex].Frames[CurrentFrame()];
    }

    public void Draw(int spriteIndex, Vec2 pos, float rotation, Vec2 origin, Vec2 scale,
        float red, float green, float blue, float alpha)
    {
        // Builds the z-axis quaternion (0, 0, sin(θ/2), cos(θ/2)) for θ = 360 - rotation, the same
        // turn as the Euler form above; rotation 90 gives θ/2 = 135°, so z ≈ 0.707, w ≈ -0.707.
        float radrotation = ((360 - rotation) / 2) * Mathf.Deg2Rad;
        Quaternion spriteRotation = new Quaternion(0, 0, Mathf.Sin(radrotation), Mathf.Cos(radrotation));
        Vector3 spriteScale = new Vector3(scale.x, scale.y, 0.0f);
        Color color = new Color(red, green, blue, alpha);

        animSet.Draw(solnoroSprites[spriteIndex], currentAnimationIndex, CurrentFrame(), origin,
            pos, spriteRotation, spriteScale, color);
    }

    public void Draw(int spriteIndex, Vec2 pos, float rotation, Vec2 origin, Vec2 scale,
        Color color)
    {
        float radrotation = ((360 - rotation) / 2) * Mathf.Deg2Rad;
        Quaternion spriteRotation = new Quaternion(0, 0, Mathf.Sin(radrotation), Mathf.Cos(radrotation));
        Vector3 spriteScale = new Vector3(scale.x, scale.y, 0.0f);

        animSet.Draw(solnoroSprites[spriteIndex], currentAnimationIndex, CurrentFrame(), origin, 
            pos, spriteRotation, spriteScale, color);
    }

    /// <summary>
    /// -1 tells apart "CreateSprites not called" from an empty array.
    /// </summary>
    public int SpriteCount()
    {
        if (solnoroSprites == null)
        {
            return -1;
        }

        return solnoroSprites.Length;
    }

    public void RedrawSprite(int spriteIndex)
    {
        solnoroSprites[spriteIndex].Draw();
    }

    public void AddQuad(BatchQuad.DrawMode mode, int spriteIndex,
        Vec2 pos,
        float angle,
        Vec2 origin,
        Color color,
        Vec2 scale)
    {
        solnoroMesh sprite = solnoroSprites[spriteIndex];
        animSet.AddQuad(mode, sprite, currentAnimationIndex, CurrentFrame(), 
            pos, angle, origin, color, scale);
    }
}
