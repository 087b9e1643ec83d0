/*
 * Runs a short-lived burning patch that hurts players who bump it. Each patch is created fresh by
 * LaunchObj, which runs LoadContent before Launch so the scaled hit size is set when Launch
 * computes its side points. Once gameplay runs, the patch moves from STATE_INIT to STATE_ON, which
 * spawns sizzle steam and sound. It stays on for onTime, then shrinks to nothing over shrinkTime
 * with collision off, then deletes itself. Certain ball types bumping it cut the on phase short.
 */
using UnityEngine;

/// <summary>
/// A wall block that acts as a timed floor hazard.
/// </summary>
public sealed class SalsaBurnSpot : WallBlock
{
    public float playSpeed = 0.5f;
    private static SpriteAnimationSet spriteAnimSet;
    /// <summary>
    /// Never assigned, so it keeps the default 0 and names the single slot of the animation set.
    /// </summary>
    protected static int ANIMS_IDLE;

    protected static int ANIMS_MAX = 1;

    /// <summary>
    /// onTime and shrinkTime count in Update step units. Their sum, 3500, matches the steam
    /// lifetime that SizzleParticleSpawn sets.
    /// </summary>
    private static float onTime = 3000;
    private static float shrinkTime = 500;
    private static float defaultScale = 2.5f;
    private static int nextAnimFrame;
    /// <summary>
    /// Steam starts between 30 and 24 units above the patch: -30 plus a random 0 to 6.
    /// </summary>
    private static float steamOfsY = -30;
    private static float steamOfsYAdd = 6;
    /// <summary>
    /// Equal to 250 squared. The sizzle sound plays only within 250 units of the current player.
    /// </summary>
    private static float distSqrdPlaySizzle = 62500;

    public const int STATE_INIT = 0;
    public const int STATE_ON = 5;
    public const int STATE_SHRINK = 6;
    public const int STATE_DELETED = 7;

    private float slideSpeed = 0.3f;

    private Vec2 startSide = new Vec2();
    private Vec2 diffSide = new Vec2();
    /// <summary>
    /// Launch sets this to the squared width of the patch. With the loaded half-width of 40, it is
    /// 80 squared, 6400.
    /// </summary>
    private float diffLenSquared = 1;

    public SalsaBurnSpot()
    {
        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = 8;
        hitHeightHalf = 8;
        worldType = 5;

        collFlags = 14;

        // Blocks the player from jumping again off this patch.
        playerCanJumpAgainOnMe = false;
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);

            int width = 32;
            int height = 32;

            spriteAnimSet.InitAnimData(ANIMS_IDLE, true, new Point(992, 1152), 1, width, height);
        }
    }

    public override void LoadContent()
    {
        pos.x = 800;
        pos.y = 800;

        scale.set(defaultScale);
        origin.set(0.5f);

        hitWidthHalf = 16;
        hitHeightHalf = 16;

        // The half-size is scaled by the default scale: 16 x 2.5 gives 40 in each axis. Launch
        // overwrites the placeholder pos.
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();
        pos.set(spawnPos);
        angle = newAngle;

        scale.set(defaultScale);

        // startSide is the patch's left edge rotated by angle. diffSide runs from there to the
        // right edge, so it spans 2 x hitWidthHalf along the patch's axis.
        startSide.set(-hitWidthHalf, 0f);
        MathHelp.RotateVector(startSide, MathHelp.toRadians(angle));
        startSide.add(pos);

        PigGameObj.scrapVec1.set(hitWidthHalf, 0f);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
        PigGameObj.scrapVec1.add(pos);

        diffSide.set(PigGameObj.scrapVec1);
        diffSide.subtract(startSide);

        diffLenSquared = diffSide.length2();

        currentAnimation = NewAnimationFull(spriteAnimSet, ANIMS_IDLE, animTimePerFrame, playSpeed);

        // The collision rect is rotated to match the patch's angle.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
        UpdateCollExtents();

        SetState(STATE_INIT);
    }

    /// <summary>
    /// Unlike pooled objects, each call builds a new patch. It returns null, without launching,
    /// when the level refuses to register it.
    /// </summary>
    public static SalsaBurnSpot LaunchObj(Vec2 spawnPos, float newAngle)
    {
        SalsaBurnSpot newObj = new SalsaBurnSpot();
        newObj.LoadContent();

        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newObj) >= 0)
        {
            newObj.Launch(spawnPos, newAngle);
            return newObj;
        }

        return null;
    }

    /// <summary>
    /// A live patch deals 1 damage of type 8 to the player, with the patch as instigator. It
    /// returns true whether or not it dealt damage.
    /// </summary>
    public override bool PlayerBumped(Player bumpPlayer)
    {
        if (ObjBumped(bumpPlayer))
        {
            DamageInfo.staticDamage.Clear();
            DamageInfo.staticDamage.instigator = this;
            DamageInfo.staticDamage.damageAmount = 1;
            DamageInfo.staticDamage.damageType = 8;
            bumpPlayer.DamageHit(DamageInfo.staticDamage);
        }

        return true;
    }

    public override bool BallBumped(BallObj bumpBall)
    {
        // Only balls whose classType is one of these two values start the shrink. A patch already
        // shrinking or deleted is left alone, so its timer and scale do not restart.
        if (bumpBall.classType == 843
            || bumpBall.classType == 812)
        {
            if (currentState != STATE_SHRINK && currentState != STATE_DELETED)
            {
                SetState(STATE_SHRINK);
            }
        }

        return true;
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        return bumpPlayer.testAirSuck;
    }

    public override bool ObjBumped(PigGameObj bumpObj)
    {
        if (deleted == false)
            return true;

        return false;
    }

    public void SizzleParticleSpawn()
    {
        if (OnScreen())
        {
            PigGameObj.scrapVec1.set(pos);

            // The sound needs the patch both on screen and near the current player. The particles
            // below ignore both checks.
            float viewDistSquared = PigGameObj.scrapVec1.distanceSquared(MidGame.CurrentPlayer().pos);

            if (viewDistSquared < distSqrdPlaySizzle)
            {
                PigGameObj.PlaySoundRand(MidGame.FRYING_PAN_START1_SOUND, 2);
            }
        }

        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.startPos.y += steamOfsY + (float)(CalnoLioBase.Rand.NextDouble()) * steamOfsYAdd;

            FxInfoPack.staticPack.newIdleAnimIndex = 37;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;

            FxInfoPack.staticPack.startScale = scale.x;
            FxInfoPack.staticPack.endScale = scale.y;

            FxInfoPack.staticPack.lifetime = onTime + 500;
            FxInfoPack.staticPack.attachMatchAngle = false;
            FxInfoPack.staticPack.newOwner = this;

            FxChunksGeneral.LaunchGroupSpread(1);

            // The pack is not cleared, so these two chunks reuse the steam settings. Only the
            // start point changes: back to pos with no offset, spread over 30 units.
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.spawnRangeX = 30;
            FxInfoPack.staticPack.spawnRangeY = 30;

            FxChunksGeneral.LaunchGroupSpread(2);
        }
    }

    /// <summary>
    /// Every state change zeroes the state time. Entering SHRINK turns collision off so players
    /// stop being hurt. Entering ON spawns the sizzle effects once.
    /// </summary>
    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0;

        switch (currentState)
        {
            case STATE_SHRINK:
                CollOn(false);
                break;
            case STATE_ON:
                SizzleParticleSpawn();
                break;
            default:
                break;
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        float step = frameTime.GetStep() * lm;

        // The state clock runs only while gameplay is running, so pausing extends the patch's
        // life.
        if (MidGame.staticMidGame.LevelGameplayRunning())
        {
            currentStateTime += step;

            switch (currentState)
            {
                case STATE_INIT:
                    SetState(STATE_ON);
                    break;
                case STATE_ON:
                    if (currentStateTime > onTime)
                    {
                        SetState(STATE_SHRINK);
                    }

                    break;
                case STATE_SHRINK:
                    // Mathf.Lerp clamps currPer to 0 to 1. At 250 steps into the shrink, currPer
                    // is 0.5 and the scale is 1.25, and past 500 it stays at 0.
                    float currPer = currentStateTime / shrinkTime;
                    float currScale = UnityEngine.Mathf.Lerp(defaultScale, 0, currPer);
                    Scale(currScale, currScale);

                    if (currentStateTime > shrinkTime)
                    {
                        SetState(STATE_DELETED);
                    }

                    break;
                // SetDeleted runs one frame after the shrink ends.
                case STATE_DELETED:
                    SetDeleted();
                    break;
                default:
                    break;
            }
        }
    }

    public override void Draw()
    {
        base.Draw();
    }
}
