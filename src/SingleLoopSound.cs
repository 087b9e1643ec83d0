/*
 * This is used to repress more than one looping sound at a time. Such as the waterfall that can be seperate blocks but one should be enough.
 */
public sealed class SingleLoopSound
{
    public long loopSoundId = 0;
    private float newVolume = 0;
    public Vec2 closeSound = new Vec2(0);
    private int playSoundIndex = 0;

    public SingleLoopSound(int newIndex)
    {
        playSoundIndex = newIndex;
    }

    /// <summary>
    /// Call once per source each frame before Update; keeps the loudest source's volume for this
    /// frame.
    /// </summary>
    public void UpdateClosestVolume(PigGameObj ownerObj)
    {

        float updatedVolume = ownerObj.soundFullVolumeMod * ownerObj.GetVolumeFromCamera(ownerObj.soundMaxDist, ownerObj.soundFullVolume);
        if (updatedVolume > newVolume)
        {
            newVolume = updatedVolume;
        }
    }

    /// <summary>
    /// Starts the loop at volume 0 and then sets the real volume, stops it when no source reported
    /// sound, and clears the maximum for the next frame.
    /// </summary>
    public void Update()
    {
        if (loopSoundId == 0 && newVolume > 0)
        {
            loopSoundId = PigGameObj.PlaySoundLooped(playSoundIndex);
            MidGame.soundManager.setSoundVolume(playSoundIndex, loopSoundId, 0);
        }

        if (newVolume <= 0)
        {
            StopSound();

        }

        if (loopSoundId != 0)
        {
            MidGame.soundManager.setSoundVolume(playSoundIndex, loopSoundId, newVolume);

        }

        // Reset so a frame with no UpdateClosestVolume calls stops the sound on the next Update.
        newVolume = 0;
    }

    public void StopSound()
    {
        if (loopSoundId != 0)
        {
            MidGame.soundManager.stopSound(loopSoundId);
            loopSoundId = 0;
        }
    }
}
