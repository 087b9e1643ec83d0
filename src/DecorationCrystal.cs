/*
 * Keeps two pools of 100 spinning crystal sprites, one for the game and one for the editor, using
 * a two-frame animation cut from the player animation sheet. StaticLoad loads the sheet and builds
 * both pools once, then marks every pooled object deleted on each call. LaunchObj picks the pool
 * from PigGameBase.editorActive and hands out the first free object the current level accepts.
 * Launch gives that object a random angle, a random frozen frame and a random spin, and Update
 * turns it by spinSpeed each step.
 */
using UnityEngine;
using Rewired;

public sealed class DecorationCrystal : PigGameObj
{
    public DecorationCrystal()
    {
        anims = new SpriteAnim[1];
        spriteAnimShared = new SpriteAnimShared[1];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 20f;
        hitHeightHalf = 20f;
    }

    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0f;
        // Entering any state restarts animation 0 at playSpeed.
        PlayAnim(0, playSpeed);
    }

    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }
        if (objListGame == null)
        {
            objListGame = new DecorationCrystal[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new DecorationCrystal();
                objListGame[i].LoadContent();
            }
            objListEditor = new DecorationCrystal[objMax];
            for (int j = 0; j < objListEditor.Length; j++)
            {
                objListEditor[j] = new DecorationCrystal();
                objListEditor[j].LoadContent();
            }
        }
        objList = objListGame;
        // Every pooled object in both pools is marked deleted on each call, so calling StaticLoad
        // again clears crystals already launched.
        for (int k = 0; k < objList.Length; k++)
        {
            objList[k].SetDeleted();
        }
        objList = objListEditor;
        for (int l = 0; l < objList.Length; l++)
        {
            objList[l].SetDeleted();
        }
    }

    public override void LoadContent()
    {
        int spriteSize = 16;
        // The animation uses the 32 by 32 cell set in the constructor, with rowEnd and columnEnd
        // of 16. It has two frames starting at (0, 15).
        InitAnim(0, true, spriteSize, spriteSize, new Point(0, 15), 2);
        PlayAnim(0, playSpeed);
        pos.x = 600f;
        pos.y = 600f;
        scale.set(2f);
        origin.set(0.5f);
    }

    public static DecorationCrystal LaunchObj(Vec2 spawnPos)
    {
        if (PigGameBase.editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }
        for (int i = 0; i < objList.Length; i++)
        {
            // A slot is used only if it is free and the level's GetNewDecorObj returns 0 or more;
            // otherwise the search goes on, and null is returned when nothing fits.
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(objList[i]) >= 0)
            {
                objList[i].Launch(spawnPos);
                return objList[i];
            }
        }
        return null;
    }

    public void Launch(Vec2 spawnPos)
    {
        Spawn();
        pos.set(spawnPos);
        // The start angle is pi times NextDouble, so it falls between 0 and just under 3.1416.
        angle = 3.14159274f * (float)CalnoLioBase.Rand.NextDouble();
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        // Randomizing the frame and then stopping the animation leaves each crystal held on one of
        // its two frames.
        RandomizeAnimFrame();
        StopAnim();
        // The speed is uniform in the range 0 to 0.1 and is negated half the time. For example,
        // NextDouble 0.4 gives 0.04, which becomes -0.04 when the second draw is at or below 0.5.
        spinSpeed = (float)CalnoLioBase.Rand.NextDouble() * spinSpeedAdd;
        if (CalnoLioBase.Rand.NextDouble() > 0.5)
        {
            spinSpeed *= -1f;
        }
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        // The new animation's sharedData is stored back into the static array for this index, and
        // the next InitAnim for the same index passes it in.
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override void Update(FrameTime frameTime)
    {
        float mgStep = frameTime.GetStep() * lm;
        // The frame step is scaled by lm before it is applied, so the spin rate follows that
        // factor.
        angle += mgStep * spinSpeed;
        base.Update(frameTime);
    }

    private static float spinSpeedAdd = 0.1f;

    private const int ANIMS_IDLE = 0;

    private const int ANIMS_MAX = 1;

    private static SpriteSheet spriteSheet;

    private static SpriteAnimShared[] spriteAnimShared;

    public const int objMax = 100;

    private static DecorationCrystal[] objList = null;

    private static DecorationCrystal[] objListGame;

    private static DecorationCrystal[] objListEditor;

    public float playSpeed = 1f;

    private float spinSpeed = 0.1f;

    private Vec2 forwardVec = new Vec2(0f);
}
