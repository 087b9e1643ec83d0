/*
 * Draws a swaying leaf that can be tied to a WallSquashBlock. Launching with an owner stores the
 * leaf in the block's ownedLeaf, and updateWither then dims, shrinks and shakes the leaf. Each
 * LaunchObj overload creates a new object, loads its two single-frame leaf sprites, registers it
 * with the current level and launches it. Launch picks random values for the sway angle, sway
 * speed, leaf sprite, position offset and start time. Update advances the sway only outside the
 * editor. Draw places the sprite at the end of a 20-unit arm turned by the sway angle, adds the
 * shake offset and then restores pos.
 */
using UnityEngine;

public sealed class DecorationSquashLeaves : PigGameObj
{
    public DecorationSquashLeaves()
    {
        anims = new SpriteAnim[2];
        spriteAnimShared = new SpriteAnimShared[2];
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 20f;
        hitHeightHalf = 20f;
        worldType = 8;
    }

    public void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0f;
    }

    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
    }

    public override void LoadContent()
    {
        int spriteSheetKey = 64;
        int spriteIndex = 47;
        // Two single-frame leaf sprites sit at columns 47 and 48 of row 2, using the 32 by 32 cell
        // and a rowEnd and columnEnd of 64.
        InitAnim(0, true, spriteSheetKey, spriteSheetKey, new Point(spriteIndex, 2), 1);
        spriteIndex++;
        InitAnim(1, true, spriteSheetKey, spriteSheetKey, new Point(spriteIndex, 2), 1);
        spriteIndex++;
        PlayAnim(0, playSpeed);
        pos.x = 600f;
        pos.y = 600f;
        scale.set(2f);
    }

    public static DecorationSquashLeaves LaunchObj(Vec2 spawnPos, WallSquashBlock passedOwner)
    {
        DecorationSquashLeaves obj = new DecorationSquashLeaves();
        obj.LoadContent();
        if (MidGame.CurrentLevel().GetNewDecorObj(obj) >= 0)
        {
            obj.Scale(2f);
            obj.Launch(spawnPos, passedOwner);
            return obj;
        }
        return null;
    }

    public static DecorationSquashLeaves LaunchObj(Vec2 spawnPos)
    {
        DecorationSquashLeaves obj = new DecorationSquashLeaves();
        obj.LoadContent();
        if (MidGame.CurrentLevel().GetNewDecorObj(obj) >= 0)
        {
            obj.Scale(2f);
            obj.Launch(spawnPos);
            return obj;
        }
        return null;
    }

    public static DecorationSquashLeaves LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        DecorationSquashLeaves obj = new DecorationSquashLeaves();
        obj.LoadContent();
        if (MidGame.CurrentLevel().GetNewDecorObj(obj) >= 0)
        {
            obj.LoadLevelData(scanner, verbose);
            // LoadLevelData fills pos, and Launch then adds its random offset to that position.
            obj.Launch(obj.pos);
            return obj;
        }
        return null;
    }

    public void Launch(Vec2 spawnPos, WallSquashBlock passedOwner)
    {
        // The owner is linked before the launch and holds this leaf from then on.
        passedOwner.ownedLeaf = this;
        Launch(spawnPos);
    }

    public void Launch(Vec2 spawnPos)
    {
        Spawn();
        pos.set(spawnPos);
        angle = 0f;
        origin.set(0.5f, 0.65f);
        // leafAng starts between 0 and 30, and rotSpeed is between 0.75 and 1.0.
        leafAng = (float)CalnoLioBase.Rand.NextDouble() * 30f;
        rotSpeed = (float)CalnoLioBase.Rand.NextDouble() / 4f + 0.75f;
        findLeafAltAng(leafAng);
        SetState(STATE_IDLE);
        // Next(2) picks leaf sprite 0 or 1. Both sprites have one frame, so stopping the animation
        // afterwards shows a fixed image.
        PlayAnim(CalnoLioBase.Rand.Next(2), 1f);
        MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 10f);
        pos.add(PigGameObj.scrapVec1);
        // The collision rectangle uses spawnPos, not the offset pos.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        RandomizeAnimFrame();
        StopAnim();
        currentStateTime = 2000f * (float)CalnoLioBase.Rand.NextDouble();
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override void Update(FrameTime frameTime)
    {
        float mgStep = frameTime.GetStep() * lm;
        currentStateTime += mgStep;
        // In the editor the sway is frozen at its current angles.
        if (!PigGameBase.editorActive)
        {
            leafAng = findLeafAng(mgStep);
            leafAltAng = findLeafAltAng(leafAng);
        }
        base.Update(frameTime);
    }

    public void updateWither(float updatedColor, Vec2 passedShake)
    {
        // One value drives every color channel, the alpha and the scale. For example, 0.5 halves
        // brightness and opacity and draws the leaf at scale 1 instead of 2.
        color.r = updatedColor;
        color.g = updatedColor;
        color.b = updatedColor;
        color.a = updatedColor;
        scale.set(2f * updatedColor);
        shakePos.set(passedShake);
    }

    public float findLeafAng(float timestep)
    {
        // The angle moves back and forth between 0 and 30 at 0.02 × rotSpeed per step unit. A full
        // sweep at rotSpeed 1 takes about 1500 step units. The direction flips only after a limit
        // is reached, so the angle can pass a limit by up to one step.
        if (leafAng >= leafAngMax && !reverseRot)
        {
            reverseRot = true;
        }
        else if (leafAng <= leafAngMin && reverseRot)
        {
            reverseRot = false;
        }
        if (reverseRot)
        {
            return leafAng - timestep * 0.02f * rotSpeed;
        }
        return leafAng + timestep * 0.02f * rotSpeed;
    }

    public float findLeafAltAng(float passedAng)
    {
        // The alternate angle is always 90 degrees ahead of the sway angle.
        return passedAng + 90f;
    }

    public override void Draw()
    {
        oldPos.set(pos);
        // pos is shifted by the shake only while drawing and is put back at the end, so Update and
        // collision see the unshaken position.
        pos.add(shakePos);
        // Sprite 1 turns both its arm and its image by leafAng − 30, around a point 8 units left
        // of and 8 units below pos. Sprite 0 turns its arm by leafAltAng but its image by leafAng.
        // For example, leafAng 15 gives an arm turned by 105 degrees and an image turned by 15.
        if (currentAnim.AnimIndex() == 1)
        {
            PigGameObj.scrapVec1.set(20f, 0f);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(leafAng - 30f));
            PigGameObj.scrapVec2.set(pos.x - 8f, pos.y + 8f);
            PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
            currentAnim.Draw(PigGameObj.scrapVec1, leafAng - 30f, origin, scale, color);
        }
        else
        {
            PigGameObj.scrapVec1.set(20f, 0f);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(leafAltAng));
            PigGameObj.scrapVec2.set(pos.x, pos.y);
            PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
            currentAnim.Draw(PigGameObj.scrapVec1, leafAng, origin, scale, color);
        }
        pos.set(oldPos);
    }

    private const int ANIMS_LEAVES_1 = 0;

    private const int ANIMS_LEAVES_2 = 1;

    private const int ANIMS_MAX = 2;

    private const int STATE_IDLE = 0;

    private static SpriteSheet spriteSheet = null;

    private static SpriteAnimShared[] spriteAnimShared;

    public const int objMax = 100;

    private bool reverseRot = false;

    private float leafAngMin = 0f;

    public float playSpeed = 1f;

    private float rotSpeed = 1f;

    private float leafAng = 15f;

    private float leafAltAng = 15f;

    private float leafAngMax = 30f;

    private Vec2 shakePos = new Vec2(0f);

    private Vec2 oldPos = new Vec2(0f);
}
