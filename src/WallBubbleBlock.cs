/*
 * Runs a pooled bubble wall block that pops when damaged, sets its four grid neighbours to a timed
 * exploding state, and can release balls, a disguise or a powerup when it pops. StaticLoad builds
 * two fixed pools once, one for gameplay and one for the editor, and marks every entry deleted;
 * the LaunchObj overloads then reuse deleted entries and choose the pool, and Launch resets each
 * reused block. Damage from players, balls or another explosion goes through DamageHit or
 * OutsideExplode into Explode. Update runs the timed states and the shake, and Draw shows that
 * shake by moving pos for a moment. The save, load and editor code must all keep the same five
 * fields in the same order.
 */
using System;
using System.IO;

public sealed class WallBubbleBlock : WallBreakableBlock
{
	public const int ANIMS_IDLE = 0;
	/// <summary>
	/// Shared by every pooled block and built only once, by the first StaticLoad call.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet = null;
	public const int STATE_IDLE = 0;
	public const int STATE_EXPLODING = 1;
	public const int STATE_BOUNCED = 2;
    /// <summary>
    /// Idle animation speed; the bounced and exploding states ease from bouncedPlaySpeed back
    /// toward this value.
    /// </summary>
    public float playSpeed = 1.0f / 24;
    /// <summary>
    /// Grid offsets of the four neighbours; Launch rewrites them as absolute positions 64 units
    /// from pos, which matches the 32-pixel cell drawn at scale 2.
    /// </summary>
    public Vec2[] neighborPos = new Vec2[] { new Vec2(64, 0), new Vec2(-64, 0), new Vec2(0, 64), new Vec2(0, -64) };
    /// <summary>
    /// State-time delay before a block in STATE_EXPLODING pops itself in Update, so a chain of
    /// neighbours pops one link at a time.
    /// </summary>
    public float explodeTimer = 100;
    protected float wallHitSpeedBounce = 1.5f;
    /// <summary>
    /// Scratch reference used only inside ExplodeNeighbors, and cleared again by it and by
    /// SetDeleted.
    /// </summary>
    WallBubbleBlock explodeBlock;
    const float bouncedTime = 800;	//0.8 seconds
    const float bouncedPlaySpeed = 2;


    //data
    private float shakeSize = 0;
    private float shakeSpeed = 0.06f;
    private bool shakeSide = false;
    private Vec2 shakePos = new Vec2();


	/// <summary>
	/// Points at whichever pool was selected last, objListGame or objListEditor; the static
	/// counting and search methods read whichever one that is.
	/// </summary>
	public static WallBubbleBlock[] objList = null;
    static WallBubbleBlock[] objListGame = null;
    static WallBubbleBlock[] objListEditor = null;

    /// <summary>
    /// Fixed size of each pool; when no deleted entry can be placed, LaunchObj calls
    /// CouldntGetNewObj and returns null.
    /// </summary>
    static int objMax = 1800;

    int shapeType = 0;

    static int nextAnimFrame = 0;

    /// <summary>
    /// Number of balls released on popping; it starts at ballsLaunchedMax, and the editor keeps it
    /// between 0 and that value.
    /// </summary>
    int ballCountLaunch = ballsLaunchedMax;
    SpriteAnimation ballInsideAnim = null;
    static int ballsLaunchedMax = 1;

    /// <summary>
    /// -1 means no disguise or powerup is released; the editor allows -1 up to a fixed maximum.
    /// </summary>
    int disguiseType = -1;
    int powerupType = -1;
	public WallBubbleBlock()
	{
		classType = 163;

		cellWidth = 32;
		cellHeight = 32;

        hitWidthHalf = 16;
        hitHeightHalf = 16;

		worldType = 1;

        SetMaterialAttributes();
        cancelsBoostOnTouch = false;

        // Collision flag mask passed on to the base collision code.
        collFlags = 71;
	}

    public const int EDITOR_HAS_BALLS = 8;
    public const int EDITOR_BALL_TYPE = 9;
    public const int EDITOR_BALL_COUNT = 10;
    public const int EDITOR_DISGUISE = 11;
    public const int EDITOR_POWERUP = 12;
    /// <summary>
    /// Labels in the same order as the saved fields and as the EDITOR_ indices from
    /// EDITOR_HAS_BALLS on; SaveEditorData and InfoBoxPopulateExtra walk this array by position.
    /// </summary>
    static string[] editorNames = new string[] { "Has Balls", "Ball Type", "Ball Count", "Disguise", "Powerup" };

    public override void SetMaterialAttributes()
    {
        breakable = true;
        frictionMod = 1.0f;
        frictionBallMod = 1.0f;
        bounceFactor = 500.0f;
        bounceBallFactor = 1.2f;
    }

	public static void StaticLoad()
	{
		// The sprite set and the pools are each built only once, but every call marks all pooled
		// blocks as deleted, so one call clears both the gameplay and the editor objects.
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
            int size = 64;
			spriteAnimSet.InitAnimData(ANIMS_IDLE, true, size, size, 32, 32, new Point(55, 4), 2);

        }
        if (objListGame == null)
        {
            objListGame = new WallBubbleBlock[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new WallBubbleBlock();
                objListGame[i].LoadContent();
            }
            objListEditor = new WallBubbleBlock[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new WallBubbleBlock();
                objListEditor[i].LoadContent();
            }
        }
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }
        // Both pools end up deleted, and objList is left pointing at the editor pool until a
        // LaunchObj call picks a pool again.
        objList = objListEditor;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }
    }

    /// <summary>
    /// Sums GetBallCountForArrow over live blocks in the current level of the selected pool.
    /// </summary>
    public static int ActiveYellowBallCount()
    {
        int count = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && objList[i].deleted == false && objList[i].currentLevel == MidGame.CurrentLevel())
            {
                count += objList[i].GetBallCountForArrow();
            }
        }
        return count;
    }

    /// <summary>
    /// Counts only ball types 0 and 1 in live blocks with hasBalls set, so a block with type 2 or 3
    /// adds nothing; the same test as GetBallCount but summed across the selected pool.
    /// </summary>
    public static int ActiveBallCount()
    {
        int count = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && objList[i].deleted == false && objList[i].currentLevel == MidGame.CurrentLevel()
                && objList[i].hasBalls == true)
            {
                if (objList[i].ballType == 0 || objList[i].ballType == 1)
                {
                    count += objList[i].ballCountLaunch;
                }
            }
        }
        return count;
    }

    public override int GetBallCount()
    {
        int count = 0;
        if (hasBalls == true)
        {
            if (ballType == 0 || ballType == 1)
            {
                count += ballCountLaunch;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns the first matching pool index at or after currIndex, or -1 when none is left; a
    /// caller can pass the returned index plus one to step through all matches.
    /// </summary>
    public static int GetFirstBalls(int currIndex)
    {
        
        for (int i = currIndex; i < objList.Length; i++)
        {
            if (objList[i] != null && objList[i].deleted == false && objList[i].currentLevel == MidGame.CurrentLevel()
                && objList[i].hasBalls == true)
            {
                if (objList[i].ballType == 0 || objList[i].ballType == 1)
                {
                    return i;
                }
            }
        }
        return -1;
    }


    public override void LoadContent ()
    {
        pos.x = 800;
        pos.y = 800;

        // Scale and hit size are set together: the half-extent of 16 times scale 2 gives a 32-unit
        // half-extent, so the hit box is 64 across and matches the neighbour spacing.
        scale.set( 2f );
		origin.set( 0.5f );

        hitWidthHalf = 16;
        hitHeightHalf = 16;

        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    /// <summary>
    /// Resets a pooled block for reuse: animation, shake, state, collision box, neighbour positions
    /// and yellow ball marker.
    /// </summary>
    public void Launch( Vec2 spawnPos, float newAngle )
    {
        Spawn();
        shapeType = 0;
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
        angle = newAngle;
        // Four sprite layers are set up; Draw uses layers 0, 2 and 3, and the shadow call uses
        // layer 1.
        currentAnimation.CreateSprites(4);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color );
        currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color );
        currentAnimation.SetupSprite(2, false, origin, 0, pos, angle, scale, color );
        currentAnimation.SetupSprite(3, false, origin, 0, pos, angle, scale, color );

        shakePos.set(0, 0);
        shakeSize = 0;
        shakeSide = false;


        // SetState also turns collision back on, which a reused block needs after Explode turned
        // it off.
        SetState(STATE_IDLE);

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        // Neighbour positions come from pos and not from spawnPos; the level-data overload passes
        // the loaded pos, so there the two are the same.
        float neighborDist = 64;
        neighborPos[0].set(pos.x + neighborDist, pos.y);
        neighborPos[1].set(pos.x - neighborDist, pos.y);
        neighborPos[2].set(pos.x, pos.y + neighborDist);
        neighborPos[3].set(pos.x, pos.y - neighborDist);
        explodeBlock = null;
        ClearYellowBall();
    }

	public static WallBubbleBlock LaunchObj( Vec2 spawnPos, float newAngle )
    {
        //loop through the deleted one first
        if (PigGameBase.editorActive == true)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() == true)
            {
                //if in active area keep it
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
                {
                    objList[i].Launch(spawnPos, newAngle);
                    return objList[i];
                }
            }
        }
        CouldntGetNewObj();
        return null;
    }

    public static WallBubbleBlock LaunchObj(StringReader scanner, bool verbose)
    {
        // Loading level data always fills the gameplay pool, whether or not the editor is active.
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() == true)
            {
                //if in active area keep it
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
                {
                    //preload before
                    objList[i].hasBalls = false;
                    objList[i].ballType = 0;
                    objList[i].LoadLevelData(scanner, verbose);
                    // Launch runs after loading, so the collision box and neighbour positions use
                    // the loaded position and angle.
                    objList[i].Launch(objList[i].pos, objList[i].angle);
                    return objList[i];
                }
            }
        }
        CouldntGetNewObj();
        return null;
    }


    //like when launched by another explosion
    public bool OutsideExplode(DamageInfo damageInfo)
    {
        // Skips the damage checks in DamageHit and pops the block directly.
        return Explode(damageInfo);
    }
    
    public override bool DamageHit(DamageInfo damageInfo)
    {
        // A player pops the block only with bit value 2 in damageType, for example a boost crash;
        // any non-null damager with bit value 1 pops it as well. With damageType 3 from a player
        // the first test matches; with damageType 2 from a non-player neither test matches and the
        // hit is ignored.
        if (damageInfo.damageAmount > 0 && damageInfo.damager != null
            && damageInfo.damager.isPlayer() == true)
        {
            if ((damageInfo.damageType & 2) != 0)
            {
                return Explode(damageInfo);
            }
        }

        if (damageInfo.damageAmount > 0 && damageInfo.damager != null)
        {
            if ((damageInfo.damageType & 1) != 0)
            {
                return Explode(damageInfo);
            }
        }
        return false;
    }

    protected override bool Explode(DamageInfo damageInfo)
    {

        PigGameObj instigator = null;

        bool bossAttack = false;
        // A null damageInfo comes from the timed chain in Update; instigator and bossAttack are
        // filled in here but not read again in this method.
        if (damageInfo != null)
        {
            instigator = damageInfo.instigator;
            bossAttack = damageInfo.HasDamage(4);
        }

        // The deleted check makes a second pop of the same block return false with no effects.
        if (deleted == false)
        {
            // SetState turns collision on, so CollOn(false) must come after it or the popping
            // block would stay solid.
            SetState(STATE_EXPLODING);
            CollOn(false);
            // Chunk particles are launched only above the lowest particle option, 8 of them above
            // PARTICLE_OPTION_SOME and 3 otherwise; the flash and sound below always play.
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(pos);

                FxInfoPack.staticPack.speedAdd = 0.4f;
                FxInfoPack.staticPack.speedMin = 0.2f;

                FxInfoPack.staticPack.decelSpeed = 0.0008f;

                FxInfoPack.staticPack.launchAngleRange = 360;

                FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
                FxInfoPack.staticPack.spinSpeedMin = 0.4f;

                FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
                FxInfoPack.staticPack.newIdleAnimIndex = 6;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.randomizeFrame = false;
                FxInfoPack.staticPack.startScale = scale.x;
                FxInfoPack.staticPack.endScale = scale.x;
                FxInfoPack.staticPack.lifetime = 1500;

                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
                {
                    FxChunksGeneral.LaunchGroupSpread(8);
                }
                else
                {
                    FxChunksGeneral.LaunchGroupSpread(3);
                }
            }
            // The shared pack is cleared again so the flash does not inherit the chunk settings.
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);

            FxInfoPack.staticPack.newIdleAnimIndex = 0;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.startScale = 4;
            FxInfoPack.staticPack.endScale = 4;

            FlashObj.LaunchGroupSpread(1);

            PlaySoundRand(MidGame.BUBBLE_BIG_POP_SOUND1, 2);

            ClearYellowBall();
            if (hasBalls == true)
            {
                // Maps the ball type to the attribute of the released balls: type 1 gives 1, type
                // 2 gives 8, and any other type gives 0. Attribute 8 is one of the values that
                // pops other bubbles in BallBumped.
                int ballAttribute = 0;
                if (ballType == 1)
                {
                    ballAttribute = 1;
                }
                else if (ballType == 2)
                {
                    ballAttribute = 8;
                }
                if (ballType > -1 && ballCountLaunch > 0)
                {
                    WallSpaceBigBlock.SpawnOtherBalls(pos, 0, null, true, ballAttribute, this, ballCountLaunch, -1);
                }
                if (disguiseType >= 0)
                {
                    DisguisePowerupObj newDisguise = DisguisePowerupObj.LaunchObj(pos.x, pos.y, scrapVec1.x, scrapVec1.y, false, disguiseType, false, null);
                }
                if (powerupType >= 0)
                {
                    PowerupBase newPower = PowerupBase.LaunchObj(pos.x, pos.y, 0, scrapVec1.x, scrapVec1.y, false, powerupType, null);
                }
            }

            // Neighbours are only put into STATE_EXPLODING here and pop later from Update, after
            // which this block is deleted.
            ExplodeNeighbors();
            SetDeleted();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks up a pooled block at each exact neighbour position in the current pool.
    /// </summary>
    void ExplodeNeighbors()
    {
        for (int i = 0; i < neighborPos.Length; i++)
        {
            explodeBlock = (WallBubbleBlock)FindObjByPos(objList, neighborPos[i]);
            // Neighbours that are already exploding are skipped, because SetState resets
            // currentStateTime and would restart their countdown; blocks from other levels are
            // skipped as well.
            if (explodeBlock != null && explodeBlock.currentLevel == currentLevel && explodeBlock.currentState != STATE_EXPLODING)
            {
                explodeBlock.SetState( STATE_EXPLODING );
                explodeBlock = null;
            }
        }
        explodeBlock = null;
    }

    public override void SetDeleted()
    {
        explodeBlock = null;
        base.SetDeleted();
    }

    /// <summary>
    /// Balls with special attribute 8, 31 or 38 pop a live block with type 1 damage; other balls
    /// fall through to the base bounce.
    /// </summary>
    public override bool BallBumped(BallObj ballObj)
    {
        if (ballObj.specialAttribute == 8
            || ballObj.specialAttribute == 31
            || ballObj.specialAttribute == 38)
        {
            if (!Deleted())
            {
                DamageInfo.staticDamage.Clear();
                DamageInfo.staticDamage.instigator = ballObj.lastSpitterObj;
                DamageInfo.staticDamage.damager = ballObj;

                DamageInfo.staticDamage.attackDir.set(ballObj.vel);
                DamageInfo.staticDamage.attackPos.set(ballObj.pos);
                DamageInfo.staticDamage.damageAmount = 1;
                DamageInfo.staticDamage.damageType = 1;

                DamageHit(DamageInfo.staticDamage);
                return true;
            }
        }
        return base.BallBumped(ballObj);
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        // A player who is not boost-attacking only bounces off: the block shakes and pushes back,
        // unless it is already exploding.
        if (bumpPlayer.IsBoostingAttack() == false)
        {
            if (currentState != STATE_EXPLODING)
            {
                //do normal hit
                if (bumpPlayer.GetVelocity().length() > 0.1f && currentState != STATE_BOUNCED)
                {
                    // Shake amplitude runs from 10 up to 15.
                    shakeSize = 10 + (float)(CalnoLioBase.Rand.NextDouble() * 5);

                    scrapVec1.set(bumpPlayer.pos);
                    scrapVec1.subtract(pos);
                    shakeSide = true;
                    // The shake axis follows the larger part of the player-to-block offset; a
                    // player 40 units right and 10 units below shakes the block along x.
                    if (Math.Abs(scrapVec1.x) > Math.Abs(scrapVec1.y))
                    {
                        shakePos.set(shakeSize, 0);
                    }
                    else
                    {
                        shakeSide = false;
                        shakePos.set(0, shakeSize);
                    }

                    scrapVec1.normalize();
                    // The unit offset is scaled by a negative factor with a magnitude from 1.5 up
                    // to 3, and the result is added to the player's velocity.
                    scrapVec1.multiply(-(wallHitSpeedBounce + (float)(CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce)));

                    bumpPlayer.AddExternalVelocity(scrapVec1);
                }
                SetState(STATE_BOUNCED);
            }
        }
        else
        {

            // A boost-attacking player deals type 2 damage, which pops the block through the
            // player branch of DamageHit.
            DamageInfo.staticDamage.Clear();
            DamageInfo.staticDamage.instigator = bumpPlayer;
            DamageInfo.staticDamage.damager = bumpPlayer;

            DamageInfo.staticDamage.attackDir.set(bumpPlayer.GetVelocity());

            DamageInfo.staticDamage.attackPos.set(bumpPlayer.pos);
            DamageInfo.staticDamage.damageAmount = 1;
            DamageInfo.staticDamage.damageType = 2;

            DamageHit(DamageInfo.staticDamage);
            bumpPlayer.CrashedBlock(goodCrash, this);
        }

        return false;
    }

    /// <summary>
    /// Every state change resets the state clock and turns collision on; exploding and bounced both
    /// start at bouncedPlaySpeed.
    /// </summary>
    public override void SetState(int newState)
	{
        CollOn(true);
		currentStateTime = 0;
		currentState = newState;

		switch ( currentState )
		{
		case STATE_IDLE:
            SetPlaySpeed(playSpeed);
			break;
		case STATE_EXPLODING:
            SetPlaySpeed(bouncedPlaySpeed);
			break;
        case STATE_BOUNCED:
            SetPlaySpeed(bouncedPlaySpeed);
			break;
		}
	}
	
	public override void Update( FrameTime frameTime )
	{
		// Update runs the animation every frame, but the shake, the countdowns and the state
		// changes move on only while gameplay is running.
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;

        currentAnimation.Update(frameTime);

        if (MidGame.staticMidGame.LevelGameplayRunning() == true)
        {
            switch (currentState)
            {
                case STATE_EXPLODING:
                    if (shakeSize > 0)
                    {
                        if (shakeSide == true)
                        {
                            // The shake swings as a sine of state time and shrinks by step times
                            // shakeSpeed; from 12 it falls by 0.06 per step unit and stops after
                            // 200 units.
                            shakePos.set(shakeSize * (float)Math.Sin(1.2f * currentStateTime), 0);
                        }
                        else
                        {
                            shakePos.set(0, shakeSize * (float)Math.Sin(1.2f * currentStateTime));
                        }
                        shakeSize -= step * shakeSpeed;
                    }

                    // The ratio of state time to bouncedTime eases play speed; at 400 units the
                    // ratio is 0.5, halfway from bouncedPlaySpeed toward playSpeed. The exploding
                    // state pops at 100, so here the ratio stays small.
                    SetPlaySpeed(MathHelp.Lerp(bouncedPlaySpeed, playSpeed, currentStateTime / bouncedTime));
                    // After more than explodeTimer of state time the block pops with no damage
                    // info, which in turn sets its own neighbours exploding and keeps the chain
                    // going.
                    if (currentStateTime > explodeTimer)
                    {
                        Explode(null);
                    }
                    break;
                case STATE_BOUNCED:
                    if (shakeSize > 0)
                    {

                        if (shakeSide == true)
                        {
                            shakePos.set(shakeSize * (float)Math.Sin(1.2f * currentStateTime), 0);
                        }
                        else
                        {
                            shakePos.set(0, shakeSize * (float)Math.Sin(1.2f * currentStateTime));
                        }
                        shakeSize -= step * shakeSpeed;
                    }
                    SetPlaySpeed(MathHelp.Lerp(bouncedPlaySpeed, playSpeed, currentStateTime / bouncedTime));
                    // After more than 800 units of state time a bounced block goes back to idle at
                    // the idle play speed.
                    if (currentStateTime > bouncedTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    break;
            }

        }
    }

    public override bool CanBeBouncer()
    {
        // In the break-space-block goal mode this block is never used as a bouncer.
        if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BREAK_SPACE_BLOCK)
        {
            return false;
        }
        return true;
    }



    //Drawing

    public override void EditorDraw()
    {
        // In the editor, a block with contents shows its ball, disguise and powerup icons, with
        // the bubble drawn over them at 0.3 alpha.
        if (hasBalls == true)
        {
            if (ballType > -1 && ballCountLaunch > 0)
            {
                BallSpawner.DrawOutside(ballType, pos, 0);
               
            }
            if (disguiseType > -1)
            {
                DisguiseSpawner.DrawOutside(disguiseType, pos, 0, false);
            }
            if (powerupType > -1)
            {
                PowerupSpawner.DrawOutside(powerupType, pos, 0);
            }

            currentAnimation.Draw(0, pos, angle, origin, scale, Red(), Green(), Blue(), 0.3f);
        }
        else
        {
            base.EditorDraw();
        }
    }
   

    public override void Draw()
    {
        // The shadow is drawn from sprite layer 1 before the block itself.
        DrawSpriteAnimationCameraShadow(1, currentAnimation, shadowOfsHigh );

        if (hasBalls == true)
        {
            currentAnimation.Draw(0, pos, angle, origin, scale, color);

            // While shaking, pos is saved in scrapVec1 and moved by shakePos, so the contents and
            // the top layer draw at the shaken spot; pos is put back from scrapVec1 afterwards.
            if (shakeSize > 0)
            {
                scrapVec1.set(pos);
                pos.add(shakePos);
            }

            if (ballType > -1 && ballCountLaunch > 0)
            {
                BallSpawner.DrawOutside(ballType, pos, 0);
            }
            if (disguiseType > -1)
            {
                DisguiseSpawner.DrawOutside(disguiseType, pos, 0, false);
            }
            if (powerupType > -1)
            {
                PowerupSpawner.DrawOutside(powerupType, pos, 0);
            }

            // Layer 2 is drawn over the contents at half alpha so they show through the bubble.
            currentAnimation.Draw(2, pos, angle, origin, scale, Red(), Green(), Blue(), 0.5f);
            if (shakeSize > 0)
            {
                pos.set(scrapVec1);
            }
        }
        else
        {
            // An empty block draws layer 0 in place and adds the shaken layer 2 only while
            // shaking.
            DrawSpriteAnimationCamera(0, currentAnimation);
            if (shakeSize > 0)
            {
                scrapVec1.set(pos);
                pos.add(shakePos);
                DrawSpriteAnimationCamera(2, currentAnimation);
                pos.set(scrapVec1);
            }
        }

        // Layer 3 is added only while shaking, and pos is set from scrapVec1 again at the end.
        if (shakeSize > 0)
        {
            if (hasBalls == true)
            {
                currentAnimation.Draw(3, pos, angle, origin, scale, Red(), Green(), Blue(), 0.3f);
            }
            else
            {
                DrawSpriteAnimationCamera(3, currentAnimation);
            }
            pos.set(scrapVec1);
        }
        DrawDecals();
    }

    //Save and Load Methods
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int editorIndex = 0;
        // Fields are written after the base data in the order of editorNames, and LoadLevelData
        // reads them back in this same order; changing one means changing the other.
        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = SaveVerbose(saveStr, editorNames[editorIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, hasBalls);
        editorIndex++;

        saveStr = SaveVerbose(saveStr, editorNames[editorIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, ballType);
        editorIndex++;

        saveStr = SaveVerbose(saveStr, editorNames[editorIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, ballCountLaunch);
        editorIndex++;

        saveStr = SaveVerbose(saveStr, editorNames[editorIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, disguiseType);
        editorIndex++;

        saveStr = SaveVerbose(saveStr, editorNames[editorIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, powerupType);
        editorIndex++;

        return saveStr;
    }

    override public void LoadLevelData(StringReader scanner, bool verbose)
    {
        // Reads the base data first, then the five fields in saved order; LoadVerbose reads past
        // the label when verbose is set.
        base.LoadLevelData(scanner, verbose);

        LoadVerbose(scanner, verbose);
        hasBalls = LoadBoolean(scanner);

        LoadVerbose(scanner, verbose);
        ballType = LoadInt(scanner);

        LoadVerbose(scanner, verbose);
        ballCountLaunch = LoadInt(scanner);

        LoadVerbose(scanner, verbose);
        disguiseType = LoadInt(scanner);

        LoadVerbose(scanner, verbose);
        powerupType = LoadInt(scanner);

    }
    override public EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int editorIndex = 0;
        // Adds one bool input and four int inputs starting at infoIndex, in editorNames order, and
        // moves infoIndex past each one.
        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[editorIndex], infoIndex);
        editorIndex++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorIndex], infoIndex);
        editorIndex++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorIndex], infoIndex);
        editorIndex++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorIndex], infoIndex);
        editorIndex++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editorIndex], infoIndex);
        editorIndex++;
        infoIndex++;
        return infoButtons;
    }

    /// <summary>
    /// Adds the name of the chosen ball type to the ball type button label.
    /// </summary>
    void SetupDetails(EditorButtonBase[] infoButtons, int ballNum, int _BALL_TYPE)
    {
        //spawn type
        EditorButtonInput ballInput = (EditorButtonInput)infoButtons[_BALL_TYPE];
        string scrapString = BallSpawner.GetBallString(ballNum);
        ballInput.AddToButtonName(" " + scrapString);
    }

    override public void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        // The EDITOR_ constants index infoButtons directly, so they must match the places where
        // InfoBoxPopulateExtra put the inputs.
        SetupDetails(infoButtons, ballType, EDITOR_BALL_TYPE);

        //actual text
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_HAS_BALLS], hasBalls);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_TYPE], ballType);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_COUNT], ballCountLaunch);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_DISGUISE], disguiseType);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_POWERUP], powerupType);
    }

    override public void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_HAS_BALLS:
                hasBalls = inputButton.GetBoolean();
                break;
            case EDITOR_BALL_TYPE:
                ballType = inputButton.GetInt();

                // Ball type is clamped to the range 0 to 3; a value that gets clamped sets
                // updateInfoButton so the input shows the corrected value.
                int ballMax = 3;
                if (ballType < 0)
                {
                    ballType = 0;
                    updateInfoButton = true;
                }
                else if (ballType > ballMax)
                {
                    ballType = ballMax;
                    updateInfoButton = true;
                }
                break;
            case EDITOR_BALL_COUNT:
                // Ball count is clamped to the range 0 to ballsLaunchedMax, and with
                // ballsLaunchedMax at 1 only 0 or 1 is kept.
                ballCountLaunch = inputButton.GetInt();
                if (ballCountLaunch < 0)
                {
                    ballCountLaunch = 0;
                    updateInfoButton = true;
                }
                else if (ballCountLaunch > ballsLaunchedMax)
                {
                    ballCountLaunch = ballsLaunchedMax;
                    updateInfoButton = true;
                }
                break;
            case EDITOR_DISGUISE:
                // Disguise allows -1, meaning none, up to 37; the value is clamped in a temporary
                // before it is stored.
                int disguiseMax = 37;
                int tempDisguise = inputButton.GetInt();
                if (tempDisguise < -1)
                {
                    tempDisguise = -1;
                    updateInfoButton = true;
                }
                else if (tempDisguise > disguiseMax)
                {
                    tempDisguise = disguiseMax;
                    updateInfoButton = true;
                }
                disguiseType = tempDisguise;
                break;
            case EDITOR_POWERUP:
                // Powerup allows -1, meaning none, up to 6, clamped in the same way.
                int powerMax = 6;
                int tempPower = inputButton.GetInt();
                if (tempPower < -1)
                {
                    tempPower = -1;
                    updateInfoButton = true;
                }
                else if (tempPower > powerMax)
                {
                    tempPower = powerMax;
                    updateInfoButton = true;
                }
                powerupType = tempPower;
                break;
        }


    }

    override public void Copy(PigGameObj src)
    {
        base.Copy(src);
        // The cast requires src to be a WallBubbleBlock; after the base copy, only the five editor
        // fields are copied.
        WallBubbleBlock wallBubbleBlock = (WallBubbleBlock)src;
        hasBalls = wallBubbleBlock.hasBalls;
        ballType = wallBubbleBlock.ballType;
        ballCountLaunch = wallBubbleBlock.ballCountLaunch;
        disguiseType = wallBubbleBlock.disguiseType;
        powerupType = wallBubbleBlock.powerupType;
    }
}
