 /*
  * Pooled projectile ball that moves at a fixed speed and removes itself, usually with a white
  * flash, when it hits a wall, a player or most other balls. StaticLoad builds two pools of 50,
  * one for gameplay and one for the editor, and marks every entry deleted. The LaunchObj overloads
  * take the first deleted entry that the current level accepts and call Launch, which sets
  * position, velocity, state and starting frame. Update moves the ball, forces its speed back to
  * flySpeed, runs the spit and idle states and counts down an optional self-destruct timer.
  * Explode and FlashDelete fill the shared FxInfoPack before asking FlashObj for the flash.
  */
 using UnityEngine;
using System.IO;

public sealed class FireBall : BallObj
{
    /// <summary>
    /// Once currentStateTime passes this in the spit state, Update clears the spitter and turns
    /// collision back on.
    /// </summary>
    private static float lastSpitterTime = 10.0f;
    private static float spitFlyFastTime = 800.0f;
    private static float spinSpeed = 0.1f;
    private static float ballScale = 2.0f;
    private static float slowDownTime = 2000f;
    /// <summary>
    /// Value loaded by SetDieAfterSpawnTimer; Update subtracts the scaled step from it and
    /// flash-deletes the ball when it reaches zero or below.
    /// </summary>
    private static float dieAfterSpawnMaxTime = 15000f;

    private const int STATE_IDLE = 0;
    private const int STATE_SPIT = 1;
    private const int STATE_DELETED = 10;

    private const int ANIMS_FIREBALL = 0;
    private const int ANIMS_MAX = 1;

    private static SpriteSheet spriteSheet;
    private static SpriteAnimShared[] spriteAnimShared;

    public const int objMax = 50;
    /// <summary>
    /// Points at whichever pool was selected last; StaticLoad leaves it on the editor pool, and
    /// each LaunchObj call reassigns it.
    /// </summary>
    private static FireBall[] objList;
    private static FireBall[] objListGame;
    private static FireBall[] objListEditor;
    /// <summary>
    /// Shared by all instances, so consecutive launches start on successive frames of the fireball
    /// animation.
    /// </summary>
    private static int nextAnimFrame;
    /// <summary>
    /// Zero means no timed self-destruct. Launch resets it to zero, so SetDieAfterSpawnTimer only
    /// takes effect when called after Launch.
    /// </summary>
    private float dieAfterSpawnTimer;
    private DelayTimer smokeTimer = new DelayTimer(100f);
    private DelayTimer trailChunkTimer = new DelayTimer(50f);
    public float playSpeed = 1.5f;
    /// <summary>
    /// Launch uses this speed for spit launches. The first Update moves the ball at this speed
    /// before the velocity is rescaled to flySpeed.
    /// </summary>
    private float spitSpeed = 0.6f;
    private float decelMag = 0.0003f;
    private float decelSlowMag = 1e-05f;
    private Vec2 forwardVec = new Vec2(0f);

    public FireBall()
    {
        // ballScale is static, so this one assignment changes the scale for every instance.
        if (MidGame.IsTablet())
        {
            ballScale = ballScaleOrig + Player.tabletExtraScale;
        }

        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = 12;
        hitHeightHalf = 20;
        // With a half width of 12 this is 144.
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        flySpeed = 0.3f;

        suckableBall = false;
        suctionBallMag = 0;

        collIgnoreFlags |= 8;
        collIgnoreFlags |= 8192;
    }

    /// <summary>
    /// While an owner holds the captured ball, the shared scale is multiplied by capturedScaleMod;
    /// in every other case ballScale is returned unchanged.
    /// </summary>
    public override float GetMyBallScale()
    {
        if (currentState == STATE_CAPTURED && specialOwnerObj != null)
        {
            return ballScale * capturedScaleMod;
        }
        else
        {
            return ballScale;
        }
    }

    /// <summary>
    /// Every state change, deletion included, turns collision on and drops the last spitter before
    /// the base class applies the state.
    /// </summary>
    public override void SetState(int newState)
    {
        CollOn(true);
        lastSpitterObj = null;

        base.SetState(newState);
    }

    /// <summary>
    /// The sheet and both pools are built once. Every call then marks all 100 entries deleted, so a
    /// reload starts with empty pools.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
            spriteSheet = new SpriteSheet("data/levelobjs.png");

        if (objListGame == null)
        {
            objListGame = new FireBall[objMax];

            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new FireBall();
                objListGame[i].LoadContent();
            }

            objListEditor = new FireBall[objMax];

            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new FireBall();
                objListEditor[i].LoadContent();
            }
        }

        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();

        objList = objListEditor;

        for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();

    } // end of staticLoad()


    public override void LoadContent()
    {
        const int DRAW_SIZE = 64;

        InitAnim(ANIMS_FIREBALL, true, DRAW_SIZE, DRAW_SIZE,
            new Point(58, 1), 2);

        PlayAnim(ANIMS_FIREBALL, playSpeed);

        pos.x = 600;
        pos.y = 600;

        scale.set(GetMyBallScale());
        origin.set(0.5f);
    } // end of loadContent()


    /// <summary>
    /// Uses the editor pool when the editor is active. An entry qualifies only if it is deleted and
    /// GetNewBallObj returns zero or more. When no entry qualifies, CouldntGetNewObj runs and the
    /// method returns null, so callers must check the result.
    /// </summary>
    public static FireBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle,
        float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj)
    {
        if (PigGameBase.editorActive)
            objList = objListEditor;
        else
            objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
            {
                objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpitterObj);
                return objList[i];
            }
        }
        CouldntGetNewObj();
        return null;
    }

    /// <summary>
    /// Always draws from the game pool. LoadLevelData fills position, angle and velocity from the
    /// scanner, and Launch is then called with those values and no spit; a zero velocity in the
    /// file gives a stationary idle ball.
    /// </summary>
    public static FireBall LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos.x, objList[i].pos.y, objList[i].angle, objList[i].vel.x, objList[i].vel.y, false, null);
                return objList[i];
            }
        }
        CouldntGetNewObj();
        return null;
    }

    public void SetDieAfterSpawnTimer()
    {
        dieAfterSpawnTimer = dieAfterSpawnMaxTime;
    }

    public void Launch(float spawnPosX,
        float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj)
    {
        // BallHit skips exploding when the other ball carries this same value, so two such balls
        // do not destroy each other.
        specialAttribute = 48;
        dieAfterSpawnTimer = 0;

        pos.set(spawnPosX, spawnPosY);
        Spawn();

        partType = -1;
        collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        stuckInsideSameCount = 0;
        hadPlayerCollision = false;

        // A zero direction cannot be normalized, so it becomes a stationary idle ball.
        if (newDirX == 0 && newDirY == 0)
        {
            vel.set(0f);
            SetState(STATE_IDLE);
        }
        else
        {
            vel.x = newDirX;
            vel.y = newDirY;
            // Only the direction is kept. For example, (3, 4) becomes (0.6, 0.8), and a non-spit
            // launch at flySpeed 0.3 gives (0.18, 0.24).
            vel.normalize();

            if (spit)
            {
                vel.multiply(spitSpeed);
                SetState(STATE_SPIT);
            }
            else
            {
                vel.multiply(flySpeed);
                SetState(STATE_IDLE);
            }
        }

        // HitWallBounce restores from these copies, so they must hold the spawn values before the
        // first collision can happen.
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);

        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        // The counter goes back to 0 once it reaches the animation's frame count.
        if (nextAnimFrame >= currentAnim.NumFrames())
            nextAnimFrame = 0;

        // These must be assigned after the SetState calls above, because SetState clears
        // lastSpitterObj.
        lastSpitterObj = newSpitterObj;
        originalSpitterObj = newSpitterObj;
    } // end of launch()

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd,
		Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
            newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0,
            rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// The ball is removed without the flash that Explode would show, and the method reports true.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        SetDeleted();

        return true;
    }

    public override void BallHit(BallObj otherBallObj)
    {
        // A ball with this attribute is cast to IceCubeObj and set melting before the base
        // collision runs.
        if (otherBallObj.specialAttribute == 28)
        {
            ((IceCubeObj)otherBallObj).melting = true;
        }

        base.BallHit(otherBallObj);

        // The fireball explodes unless the other ball carries the same attribute value that Launch
        // gives fireballs.
        if (otherBallObj.specialAttribute != 48)
            Explode();
    } // end of ballHit()


    /// <summary>
    /// Damages the player, destroys the fireball with a flash, and returns false.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
        player.OutsideDamage();

        Explode();

        return false;
    } // end of hitPlayerCheck()


    public override void HitWallEffects(Vec2 hitPos, Vec2 hitNormal, PigGameObj hitObj)
    {
        base.HitWallEffects(hitPos, hitNormal, hitObj);
        Explode();
    } // end of hitWallEffects()

    /// <summary>
    /// Only the first wall hit in a frame reflects the velocity; later hits in the same frame just
    /// snap back to the saved position. If the ball starts the frame inside a wall, it returns to
    /// the saved position. It is reflected only on the first such frame with no player collision;
    /// otherwise it gets the saved velocity back. Update clears hadWallCollision each frame and
    /// resets the counter only after a frame with no wall hit.
    /// </summary>
    public override void HitWallBounce(CollHit collHit)
    {
        if (!hadWallCollision)
        {
            if (collHit.startInside)
            {
                if (this.stuckInsideSameCount == 0)
                {
                    if (!this.hadPlayerCollision)
                    {
                        this.stuckInsideSameCount++;
                        this.pos.set(kh);
                        MathHelp.ReflectVector(vel, collHit.normal, vel,
                            collHit.bounceBallFactor, collHit.frictionBall);
                    }
                    else
                    {
                        this.pos.set(kh);
                        this.vel.set(oldVel);
                    }
                }
                else
                {
                    this.pos.set(kh);
                    this.vel.set(oldVel);
                }
            }
            else
            {
                // The ball is moved by the hit point minus the shared lineEndPos, that is, by
                // however far the hit fell short of the line end.
                PigGameObj.pushVec.set(collHit.pos);
                PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
                this.pos.add(PigGameObj.pushVec);

                MathHelp.ReflectVector(vel, collHit.normal, vel,
                    collHit.bounceBallFactor, collHit.frictionBall);
                // Adding the normal moves the ball one normal length clear of the surface.
                this.pos.add(collHit.normal);
            }
        }
        else
        {
            this.pos.set(kh);
        }

        this.UpdateCollExtents();
        this.hadWallCollision = true;
    } // end of hitWallBounce()


    /// <summary>
    /// The deleted check makes a second hit in the same frame spawn no second flash. The method
    /// returns whether the ball exploded.
    /// </summary>
    private bool Explode()
    {
        if (!deleted)
        {
            FlashDelete();
            vel.set(0f);
            return true;
        }
        return false;
    } // end of explode()


    private void FlashDelete()
    {
        // LaunchGroupSpread reads all its settings from the shared pack. Clearing it first stops
        // values left by earlier callers from leaking into this flash.
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_WHITE;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.startScale = 3;
        FxInfoPack.staticPack.endScale = 3;
        FlashObj.LaunchGroupSpread(1);

        SetDeleted();
    } // end of flashDelete()


    /// <summary>
    /// Barf hits have no effect on a fireball.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
    } // end of barfedOn()

    /// <summary>
    /// Base deletion runs first, then the deleted state; through SetState this also re-enables
    /// collision and clears the spitter.
    /// </summary>
    public override void SetDeleted()
    {
        base.SetDeleted();
        SetState(STATE_DELETED);
    } // end of setDeleted()


    public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
    {
        SetDeleted();
    }


    public override void OutOfBounds()
    {
        // Leaving the bounds removes the ball with the same flash as a collision.
        FlashDelete();
    } // end of outOfBounds()


    public override void Update(FrameTime frameTime)
    {
        // This scaled step drives the movement, the state time and the self-destruct countdown.
        float workTime = frameTime.GetStep() * lm;

        currSpeed = 0;

        // Movement, rotation and the pulse run only while gameplay is running or on a menu level.
        // Otherwise the ball stays in place, but the rest of Update still runs.
        if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
        {
            angle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
            float pulseSpeed = 4;
            // The two axes pulse out of phase around 2.5: x goes between 2.1 and 2.9 at rate 0.02,
            // and y between 1.9 and 3.1 at rate 0.028.
            float fs = 0.4f * Mathf.Sin(currentStateTime * 0.005f * pulseSpeed) + 2.5f;
            float fsy = 0.6f * Mathf.Sin(currentStateTime * 0.007f * pulseSpeed) + 2.5f;
            scale.set(fs, fsy);
            currSpeed = vel.length();

            currentStateTime += workTime;

            // After a frame with no wall hit, the counter is cleared and the position and velocity
            // are saved. During a run of inside-wall frames the saved values stay frozen, so
            // HitWallBounce keeps restoring the last good state.
            if (!hadWallCollision)
            {
                stuckInsideSameCount = 0;
            }
            if (stuckInsideSameCount == 0)
            {
                if (!hadWallCollision)
                {
                    kh.set(pos);
                }
                oldVel.set(vel);
            }
            // Clearing these flags here means any collision recorded after this point belongs to
            // the current frame only.
            hadWallCollision = false;
            hadPlayerCollision = false;

            pos.add(workTime * vel.x, workTime * vel.y);
        }

        // The speed returns to flySpeed every frame, whatever the reflections or a spit launch did
        // to it.
        vel.normalize();
        vel.multiply(flySpeed);

        switch (currentState)
        {
            case STATE_SPIT:
                if (currentStateTime > lastSpitterTime)
                {
                    lastSpitterObj = null;
                    CollOn(true);
                }
                break;
            case STATE_IDLE:
                WatchBounds();
                break;
        }

        // The countdown is active only when positive, so the default zero never triggers it.
        if (dieAfterSpawnTimer > 0)
        {
            dieAfterSpawnTimer -= workTime;
            if (dieAfterSpawnTimer <= 0)
            {
                FlashDelete();
            }
        }

        // The collision box follows the new position and ignores rotation.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtentsNoAngle();

        base.Update(frameTime);
    } // end of update()

} // end of class FireBall
