/*
 * Runs a turnstile built from wall blocks. A center block spawns up to four arms of child blocks
 * on its first gameplay update, then swings them around itself when a player bumps an arm or, if
 * set to auto-spin, continuously. Each child keeps a reference to its center and copies the
 * center's angle plus its own fixed offset every update. Only the center moves arm positions,
 * through RotateArm, which also casts a line along each arm to detect hits. Those hits stop the
 * spin and push balls or other objects. Editor members save, load and edit the four arm lengths
 * and two rotation flags, with lengths capped at the arm array size.
 */
using UnityEngine;

public sealed class WallTurnBlocks : WallBlock
{
    public WallTurnBlocks()
    {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16.0f;
        hitHeightHalf = 16.0f;

        // Each arm holds at most 5 blocks. InfoBoxEditValueExtra uses these array lengths as the
        // editor maximum for the matching length.
        wallArmUp = new WallTurnBlocks[5];
        wallArmDown = new WallTurnBlocks[5];
        wallArmLeft = new WallTurnBlocks[5];
        wallArmRight = new WallTurnBlocks[5];

        classType = 140;
        collFlags = 5;
        classFlags |= 512 | 8192;
        editorSinglePlacement = true;
    }

    /// <summary>
    /// Shared start-frame counter, advanced and wrapped by each Launch so that blocks begin on
    /// staggered frames.
    /// </summary>
    private static int nextAnimFrame = 0;

    private static SpriteAnimationSet spriteAnimSet;
    /// <summary>
    /// Animated sprites used when autoRotates is set. The static counterparts are 7 for the center,
    /// 8 for an arm bar and 11 for an arm end.
    /// </summary>
    public const int ANIMS_MIDDLE_TURN = 1;
    public const int ANIMS_BAR_TURN = 2;
    public const int ANIMS_END_TURN = 3;

    /// <summary>
    /// StartRotation sets spinSpeed to ±startSpinSpeed. After the spinMoveMin delay, Update slows
    /// it by spinSpeedDecel through MathHelp.Decel.
    /// </summary>
    private static float startSpinSpeed = 0.1f;
    private static float spinSpeedDecel = 0.01f;

    /// <summary>
    /// spinMoveCount counts turning frames since the last StartRotation. Deceleration begins only
    /// once the count exceeds spinMoveMin: after a reset to 0, the count reaches 3 on the third
    /// frame, which is the first that decelerates.
    /// </summary>
    private int spinMoveMin = 2;
    private float spinSpeed;
    private int spinMoveCount;

    private static float turnTimeStart = 15.0f * 60.0f;

    public float playSpeed = 1.0f/24.0f;

    private WallTurnBlocks[] wallArmUp = new WallTurnBlocks[5];
    private WallTurnBlocks[] wallArmDown = new WallTurnBlocks[5];
    private WallTurnBlocks[] wallArmLeft = new WallTurnBlocks[5];
    private WallTurnBlocks[] wallArmRight = new WallTurnBlocks[5];

    /// <summary>
    /// oldPos holds the previous frame's position. oldPos2 holds the last position that differed
    /// from it, updated at the end of Update.
    /// </summary>
    private Vec2 oldPos = new Vec2();
    private Vec2 oldPos2 = new Vec2();

    public const int objMax = 500;

    const int STATE_INIT = 0;
    const int STATE_IDLE = 1;
    const int STATE_DO_TURN = 2;
    /// <summary>
    /// Every transition restarts currentStateTime, including a transition back into the same state.
    /// </summary>
    public void SetState(int newState)
    {
        int oldState = currentState;
        currentState = newState;
        currentStateTime = 0.0f;
        switch (currentState)
        {
            case STATE_IDLE:
                break;

            case STATE_DO_TURN:
                break;
        }
    }

    /// <summary>
    /// angleOfs is this arm's direction in degrees relative to the center's angle. centerBlock is
    /// null only for a center. previousBlock and nextBlock chain the blocks along an arm.
    /// </summary>
    private float angleOfs = 0.0f;
    private WallTurnBlocks centerBlock;
    private WallTurnBlocks previousBlock;
    private WallTurnBlocks nextBlock;

    public static void StaticLoad()
    {
        if(spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
            int row = 19;
            int col = 2;

            // The static sprites sit on row 19, columns 2 to 4. The animated turn sprites sit on
            // row 35, columns 11 to 13.
            spriteAnimSet.InitAnimData(7, true, 64, 64, 32, 32, new Point(col, row), 1); col++;
            spriteAnimSet.InitAnimData(8, true, 64, 64, 32, 32, new Point(col, row), 1); col++;
            spriteAnimSet.InitAnimData(11, true, 64, 64, 32, 32, new Point(col, row), 1); col++;

            row = 35;
            col = 11;

            spriteAnimSet.InitAnimData(1, true, 64, 64, 32, 32, new Point(col, row), 1); col++;
            spriteAnimSet.InitAnimData(2, true, 64, 64, 32, 32, new Point(col, row), 1); col++;
            spriteAnimSet.InitAnimData(3, true, 64, 64, 32, 32, new Point(col, row), 1); col++;
        }
    }
    public override void LoadContent()
    {
        pos.x = 800.0f;
        pos.y = 800.0f;

        scale.set(2.0f);
        origin.set(0.5f);

        // The scaled half-size is 16 × 2 = 32, giving a 64 by 64 box.
        hitWidthHalf = 16.0f;
        hitHeightHalf = 16.0f;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();

        pos.set(spawnPos);
        oldPos.set(pos);
        oldPos2.set(pos);
        // Angle starts at 0 whatever newAngle is, so arm offsets are measured from zero.
        angle = 0.0f;
        spinSpeed = 0.0f;
        spinMoveCount = 0;

        currentAnimation = spriteAnimSet.NewAnimation(7, animTimePerFrame, playSpeed);

        SetAnimFrame(nextAnimFrame);
        nextAnimFrame++;
        if (nextAnimFrame >= currentAnimation.NumFrames())
            nextAnimFrame = 0;

        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        // Arms are not built here. STATE_INIT builds them on the first gameplay update, after
        // LoadLevelData has already set the lengths.
        SetState(STATE_INIT);
    }
    public static WallTurnBlocks LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallTurnBlocks newBlock = new WallTurnBlocks();
        newBlock.LoadContent();
        // The block must get both a wall slot and a hit-ball slot. A failure in either returns
        // null before any level data is read.
        if (MidGame.CurrentLevel().GetNewWallObj(newBlock) < 0)
            return null;
        if (MidGame.CurrentLevel().GetNewHitBallObj(newBlock) < 0)
            return null;

        newBlock.LoadLevelData(scanner, verbose);

        newBlock.Launch(newBlock.pos, newBlock.angle);
        return newBlock;
    }
    public static WallTurnBlocks LaunchObj(Vec2 spawnPos, float newAngle)
    {
        WallTurnBlocks newBlock = new WallTurnBlocks();
        newBlock.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(newBlock) < 0)
            return null;
        if (MidGame.CurrentLevel().GetNewHitBallObj(newBlock) < 0)
            return null;

        newBlock.Launch(spawnPos, newAngle);
        return newBlock;
    }

    /// <summary>
    /// Only a center spins, so arm blocks ignore the call. Calling again while already turning
    /// keeps the state and its timer, but restores full speed and restarts the deceleration delay.
    /// </summary>
    void StartRotation(float newDir)
    {
        if (centerBlock != null)
        {
            return;
        }

        if (currentState != STATE_DO_TURN)
            SetState(STATE_DO_TURN);

        spinSpeed = newDir * startSpinSpeed;
        spinMoveCount = 0;
    }

    /// <summary>
    /// Only a center handles this. Setting the count to spinMoveMin means the next turning frame
    /// already passes the deceleration threshold.
    /// </summary>
    void StopRotation()
    {
        if (centerBlock != null)
        {
            return;
        }

        if (currentState != STATE_IDLE)
            SetState(STATE_IDLE);

        spinSpeed = 0.0f;
        spinMoveCount = spinMoveMin;
    }

    /// <summary>
    /// Turns on a temporary pass-through. While ignoringPlayer is set, Update switches collision
    /// off and clears the flag when ignorePlayerTimer is ready.
    /// </summary>
    public override bool PlayerStuckInMe()
    {
        
        ignoringPlayer = true;
        ignorePlayerTimer.reset();
        return true;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        if (ignoringPlayer == true)
            return false;

        // Only arm blocks react to bumps, and the rotation request always goes to the center
        // block, since centerBlock is set here. A bump on a center block does nothing.
        if (centerBlock != null)
        {
            PigGameObj.scrapVec1.set(bumpPlayer.pos);
            PigGameObj.scrapVec1.subtract(pos);
            PigGameObj.scrapVec1.normalize();

            PigGameObj.scrapVec3A.Set(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 0.0f);

            PigGameObj.scrapVec2.set(1.0f);
            MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(centerBlock.angle + angleOfs));

            PigGameObj.scrapVec3B.Set(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 0.0f);

            // The z component of the cross product is ax·by − ay·bx, computed from the direction
            // to the player and a vector rotated to the arm's world angle. Its sign picks the
            // spin: positive gives +1, otherwise −1. For example, (0, −1) × (1, 1) gives 0·1 −
            // (−1)·1 = 1, so the spin is +1.
            PigGameObj.scrapVec3C = Vector3.Cross(PigGameObj.scrapVec3A, PigGameObj.scrapVec3B);

            float dir = -1.0f;
            if (PigGameObj.scrapVec3C.z > 0)
                dir = 1.0f;

            if (centerBlock == null)
            {
                StartRotation(dir);
            }
            else
            {
                centerBlock.StartRotation(dir);
            }
        }

        return false;
    }

    /// <summary>
    /// Builds newLength blocks stepping 64 units (cellWidth × 2) from the center. The step moves x
    /// by xDir and y by −yDir, so yDir = 1 moves toward smaller y. From (800, 800), an up arm of
    /// length 2 gets blocks at (800, 736) and (800, 672).
    /// </summary>
    private void InitArm(WallTurnBlocks[] wallArm, int newLength, int xDir, int yDir)
    {
        if (newLength > 0)
        {
            PigGameObj.scrapVec1.set(pos);

            WallTurnBlocks lastBlock = this;
            for (int i = 0; i < newLength; i++)
            {
                PigGameObj.scrapVec1.x += cellWidth * 2 * xDir;
                PigGameObj.scrapVec1.y -= cellWidth * 2 * yDir;
                wallArm[i] = WallTurnBlocks.LaunchObj(PigGameObj.scrapVec1, 0.0f);
                wallArm[i].centerBlock = this;

                // Up arms use offset 270, down arms 90 and left arms 180. Right arms keep 0.
                if (yDir > 0)
                    wallArm[i].angleOfs = 270;
                else if (yDir < 0)
                    wallArm[i].angleOfs = 90;

                if (xDir < 0)
                    wallArm[i].angleOfs = 180.0f;

                wallArm[i].previousBlock = lastBlock;
                // Moving each child straight to idle keeps it out of STATE_INIT. Its default
                // wallLengthUp of 5 would otherwise make it build arms of its own.
                wallArm[i].SetState(STATE_IDLE);

                // The last block gets the end sprite and the rest get the bar sprite. For
                // counterclockwise auto-spin, scale.y is negated to mirror the sprite.
                if (i >= (newLength - 1))
                {
                    if (autoRotates)
                    {
                        wallArm[i].PlayAnim(ANIMS_END_TURN, 1.0f);
                        if (!rotatesClockwise)
                        {
                            wallArm[i].scale.y = -1.0f * wallArm[i].scale.y;
                        }
                    }
                    else
                        wallArm[i].PlayAnim(11, 1.0f);
                }
                else if (autoRotates)
                {
                    wallArm[i].PlayAnim(ANIMS_BAR_TURN, 1.0f);
                    if (!rotatesClockwise)
                    {
                        wallArm[i].scale.y = -1.0f * wallArm[i].scale.y;
                    }
                }
                else
                    wallArm[i].PlayAnim(8, 1.0f);

                // On the first step lastBlock is this center, whose centerBlock is null, so the
                // center's nextBlock is set too. With several arms, the last arm built (right, if
                // any) is the one that ends up there.
                if (lastBlock != centerBlock)
                {
                    lastBlock.nextBlock = wallArm[i];
                }
                lastBlock = wallArm[i];
            }
        }
    }

    private void RotateArm(WallTurnBlocks[] wallArm)
    {
        int validCount = 0;
        for(int i = 0; i < wallArm.Length; i++)
        {
            if (wallArm[i] == null)
                continue;

            // Block i sits at distance (i + 1) × 64 along the center's angle plus the arm's
            // offset. Block 0 is 64 units out and block 4 is 320 units out.
            PigGameObj.scrapVec2.set((i + 1) * cellWidth * 2, 0.0f);
            MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(angle + wallArm[i].angleOfs));
            PigGameObj.scrapVec2.add(pos);
            wallArm[i].pos.set(PigGameObj.scrapVec2);
            validCount++;
        }

        if(validCount > 0)
        {
            // The probe line starts 48 units along the arm and is offset sideways by 33 or −31
            // units, with the side chosen by the sign of spinSpeed.
            if(spinSpeed > 0.0f)
                PigGameObj.lineStartPos.set(cellWidth + 16, cellWidth + 1);
            else
                PigGameObj.lineStartPos.set(cellWidth + 16, -cellWidth + 1);
            MathHelp.RotateVector(PigGameObj.lineStartPos, MathHelp.toRadians(angle + wallArm[0].angleOfs));
            PigGameObj.lineStartPos.add(pos);

            // The line runs for validCount × 64 − 24 units along the arm. Five blocks give 296.
            PigGameObj.lineEndPos.set(validCount * cellWidth * 2 - 24.0f, 0.0f);
            MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(angle + wallArm[0].angleOfs));
            PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1.0f, 0.0f, 0.0f);

            const int checkMask = 5;

            PigGameObj hitObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, checkMask, 8, 140, -1, -1, -1, false, true, false, this);
            // Any hit stops the spin, except an uncaptured-ball test that fails. A pill bug is
            // pushed and still stops the spin. A free ball is nudged and also stops it, but a
            // captured ball lets the spin continue. A hit with no object also stops it.
            if (CollHelp.resultCollHit.hit)
            {
                bool applySpinEffect = true;
                if (hitObj != null)
                {
                    if ((hitObj.classFlags & 256) != 0)
                    {
                        PillBugBase hitPill = ((PillBugBase)hitObj);
                        if (hitPill != null)
                        {
                            OtherBumpedByTurner(hitObj, CollHelp.resultCollHit.pos);
                        }
                    }
                    else if ((hitObj.classFlags & 1) != 0)
                    {
                        BallObj hitBall = ((BallObj)hitObj);
                        if (hitBall != null && (!hitBall.IsCaptured()))
                        {
                            BallBumpedByTurner(hitBall, CollHelp.resultCollHit.pos, angle + wallArm[0].angleOfs);
                        }
                        else
                        {
                            applySpinEffect = false;
                        }
                    }
                }

                if (applySpinEffect)
                {
                    spinSpeed = 0.0f;
                    // Going idle here makes Update skip this frame's angle step, because Update
                    // rechecks the state after the four RotateArm calls. The remaining arms are
                    // still repositioned in this frame.
                    SetState(STATE_IDLE);
                }
            }
        }

    }

    /// <summary>
    /// Arm blocks defer to their center, so they report rotating only while the center is in
    /// STATE_DO_TURN.
    /// </summary>
    bool IsRotating()
    {
        if (centerBlock == null)
            return currentState == STATE_DO_TURN;
        return centerBlock.IsRotating();
    }

    public void BallBumpedByTurner(BallObj bumpBall, Vec2 hitPos, float useAngle)
    {
        if (bumpBall == null)
            return;

        if (IsRotating() == false)
            return;

        if (bumpBall.IsCaptured() == true)
            return;

        PigGameObj.scrapVec1.set(hitPos);
        float slideDist = 0.25f;

        PigGameObj.scrapVec2.set(0.2f, 0.0f);
        // The push direction is perpendicular to the arm, +90° or −90° by spin sign. scrapVec2
        // becomes a 0.2-long vector that way.
        float newAngle = useAngle + ((spinSpeed > 0.0f) ? 90.0f : (-90.0f));
        MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(newAngle));

        PigGameObj.scrapVec1.multiply(slideDist);

        PigGameObj.scrapVec1.set(bumpBall.pos);
        PigGameObj.scrapVec1.subtract(hitPos);
        // The push and the velocity change are applied only when the ball is not exactly at the
        // hit point. The collision flag and moving-list entry are set either way.
        if (!PigGameObj.scrapVec1.isZero())
        {
            PigGameObj.scrapVec1.normalize();
            PigGameObj.scrapVec1.multiply(0.2f);
            bumpBall.pos.add(PigGameObj.scrapVec2);

            bumpBall.vel.set(PigGameObj.scrapVec2);
        }
        bumpBall.hadWallCollision = true;
        bumpBall.AddToMovingList();
    }

    public void OtherBumpedByTurner(PigGameObj otherObj, Vec2 hitPos)
    {
        if (otherObj == null)
            return;

        if (IsRotating() == false)
            return;

        PigGameObj.scrapVec1.set(hitPos);
        float slideDist = 0.25f;
        PigGameObj.scrapVec1.multiply(slideDist);

        // Pushes the object away from this block's position twice, by 0.2 each time. The second
        // push is recomputed from the moved position, for about 0.4 in total.
        PigGameObj.scrapVec1.set(otherObj.pos);
        PigGameObj.scrapVec1.subtract(pos);
        if (!PigGameObj.scrapVec1.isZero())
        {
            PigGameObj.scrapVec1.normalize();
            PigGameObj.scrapVec1.multiply(0.2f);
            otherObj.pos.add(PigGameObj.scrapVec1);

            PigGameObj.scrapVec2.set(otherObj.pos);
            PigGameObj.scrapVec2.subtract(pos);
            if (!PigGameObj.scrapVec2.isZero())
            {
                PigGameObj.scrapVec2.normalize();
                PigGameObj.scrapVec2.multiply(0.2f);
                otherObj.pos.add(PigGameObj.scrapVec2);
            }
        }
    }


    /// <summary>
    /// Both collision answers are the inverse of collOn, so they return true while collision is
    /// switched off, such as during the player pass-through.
    /// </summary>
    public override bool BallBumped(BallObj bumpBall)
    {
        return !collOn;
    }

    public override bool ObjBumped(PigGameObj bumpedObj)
    {
        return !collOn;
    }

    /// <summary>
    /// InfoBoxUpdateExtra reads these fixed button slots. They must line up with the slots
    /// InfoBoxPopulateExtra fills, in editorNames order.
    /// </summary>
    public const int EDITOR_WALL_UP = 8;
    public const int EDITOR_WALL_DOWN = 9;
    public const int EDITOR_WALL_LEFT = 10;
    public const int EDITOR_WALL_RIGHT = 11;
    public const int EDITOR_AUTO_ROTATES = 12;
    public const int EDITOR_ROTATES_CLOCKWISE = 13;

    static string[] editorNames = new string[]{
"Length Up",
"Length Down",
"Length Left",
"Length Right",
"Auto-Spins",
"Clockwise"
};
    /// <summary>
    /// Lengths count blocks per arm, from 0 up to the arm array length of 5.
    /// </summary>
    private int wallLengthUp = 5;
    private int wallLengthDown = 0;
    private int wallLengthLeft = 0;
    private int wallLengthRight = 0;
    private bool autoRotates = false;
    private bool rotatesClockwise = false;
    public override void Update(FrameTime frameTime)
    {
        // In the editor, all gameplay below is skipped and only the position history at the end
        // runs.
        base.Update(frameTime);

        float dt = frameTime.GetStep() * lm;

        if (!PigGameBase.editorActive)
        {
            currentStateTime += dt;

            CollOn(!ignoringPlayer);

            if (ignoringPlayer)
            {
                ignorePlayerTimer.update(dt);
                if (ignorePlayerTimer.isReady())
                {
                    ignoringPlayer = false;
                }
            }

            if (centerBlock != null)
            {
                // Children take their angle from the center each frame. Their positions are set by
                // the center's RotateArm.
                angle = angleOfs + centerBlock.angle;
            }

            switch (currentState)
            {
                case STATE_INIT:
                    if (autoRotates)
                        PlayAnim(ANIMS_MIDDLE_TURN, 1.0f);
                    else
                        PlayAnim(7, 1.0f);
                    // Arms are built in the order up, down, left, right. Then the level's wall
                    // list is re-sorted to include the new blocks.
                    InitArm(wallArmUp, wallLengthUp, 0, 1);
                    InitArm(wallArmDown, wallLengthDown, 0, -1);
                    InitArm(wallArmLeft, wallLengthLeft, -1, 0);
                    InitArm(wallArmRight, wallLengthRight, 1, 0);
                    MidGame.CurrentLevel().SortWallList();
                    SetState(STATE_IDLE);
                    break;

                case STATE_IDLE:
                    if (autoRotates)
                    {
                        // An auto-spinner restarts as soon as it is idle, so after any stop,
                        // including one from a collision, it turns again on the next frame.
                        float dir = rotatesClockwise ? 1.0f : -1.0f;
                        StartRotation(dir);
                    }
                    break;

                case STATE_DO_TURN:
                    // Only the center advances rotation, and only while level gameplay is running.
                    if (PigGameBase.staticGame.LevelGameplayRunning() && centerBlock == null)
                    {
                        RotateArm(wallArmUp);
                        RotateArm(wallArmDown);
                        RotateArm(wallArmLeft);
                        RotateArm(wallArmRight);

                        if (currentState == STATE_DO_TURN)
                        {
                            angle += spinSpeed * dt;
                            spinMoveCount++;
                            if (spinMoveCount > spinMoveMin && spinSpeed != 0.0f)
                            {
                                // Once the speed reaches zero the block goes idle, which lets an
                                // auto-spinner restart.
                                spinSpeed = MathHelp.Decel(spinSpeed, dt, spinSpeedDecel);
                                if (spinSpeed == 0.0f)
                                {
                                    SetState(STATE_IDLE);
                                }
                            }
                        }
                    }
                    break;
            }

            // The collision box is rebuilt every frame at the current position, ignoring angle, so
            // moved arm blocks collide where they now are.
            collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
            UpdateCollExtentsNoAngle();
        }

        if (!pos.equalTo(oldPos))
            oldPos2.set(oldPos);
        oldPos.set(pos);
    }

    public override void DrawShadow()
    {
        DrawSpriteAnimationCameraShadow(0, currentAnimation, PigGameObj.shadowOfsHigh);
    }
    public override void Draw()
    {
        DrawSpriteAnimationCamera(0, currentAnimation);
    }

    public override void EditorDraw()
    {
        base.EditorDraw();

        float len = 64;
        // Each arrow is 32 + 64 × length long; an up length of 5 draws 352. Down, left and up
        // point at 90, 180 and 270 degrees, and right at 0 in a paler color.
        if (wallLengthDown > 0)
            PigGameBase.debugDraw.DrawArrow(pos, 90, 32 + len * wallLengthDown, 1.0f, 0.3f, 0.3f);
        if (wallLengthLeft > 0)
            PigGameBase.debugDraw.DrawArrow(pos, 180, 32 + len * wallLengthLeft, 1.0f, 0.3f, 0.3f);
        if (wallLengthUp > 0)
            PigGameBase.debugDraw.DrawArrow(pos, 270, 32 + len * wallLengthUp, 1.0f, 0.3f, 0.3f);
        if (wallLengthRight > 0)
            PigGameBase.debugDraw.DrawArrow(pos, 0, 32 + len * wallLengthRight, 1.0f, 0.7f, 0.7f);

        if (autoRotates)
        {
            MidGame.fontDrawerEditor.SetColor(1.0f, 1.0f, 1.0f, Alpha());
            PigGameObj.scrapDrawVec1.set(pos);
            PigGameObj.scrapDrawVec2.set(scale);
            PigGameObj.scrapDrawVec2.multiply(0.5f);
            MidGame.fontDrawerEditor.Clear();
            MidGame.fontDrawerEditor.AppendLocal(rotatesClockwise ? "Clockwise" : "C-Clockwise");
            MidGame.fontDrawerEditor.Scale(PigGameObj.scrapDrawVec2);
            MidGame.fontDrawerEditor.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1.0f, 1.0f, 1.0f, 2.0f, 5.0f);
            MidGame.fontDrawerEditor.Scale(1.0f);
        }
    }
    /// <summary>
    /// Writes up, down, left, right, autoRotates and clockwise, each after its verbose label.
    /// LoadLevelData reads them back in exactly this order.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int editor = 0;
        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editor], verbose);
        saveStr = EditObj.saveValue(saveStr, wallLengthUp);
        editor++;

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editor], verbose);
        saveStr = EditObj.saveValue(saveStr, wallLengthDown);
        editor++;

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editor], verbose);
        saveStr = EditObj.saveValue(saveStr, wallLengthLeft);
        editor++;

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editor], verbose);
        saveStr = EditObj.saveValue(saveStr, wallLengthRight);
        editor++;

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editor], verbose);
        saveStr = EditObj.saveValue(saveStr, autoRotates);
        editor++;

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editor], verbose);
        saveStr = EditObj.saveValue(saveStr, rotatesClockwise);
        editor++;
        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);

        PigGameObj.LoadVerbose(scanner, verbose);
        wallLengthUp = PigGameObj.LoadInt(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        wallLengthDown = PigGameObj.LoadInt(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        wallLengthLeft = PigGameObj.LoadInt(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        wallLengthRight = PigGameObj.LoadInt(scanner);

        // Files older than version 37 carry no rotation flags, so both keep their current values
        // (false by default).
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 37)
        {
            PigGameObj.LoadVerbose(scanner, verbose);
            autoRotates = PigGameObj.LoadBoolean(scanner);
            PigGameObj.LoadVerbose(scanner, verbose);
            rotatesClockwise = PigGameObj.LoadBoolean(scanner);
        }
    }
    /// <summary>
    /// Fills six consecutive slots from infoIndex, four integer boxes then two boolean boxes, and
    /// leaves infoIndex just past them.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int editor = 0;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editor], infoIndex); editor++; infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editor], infoIndex); editor++; infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editor], infoIndex); editor++; infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editor], infoIndex); editor++; infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[editor], infoIndex); editor++; infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[editor], infoIndex); editor++; infoIndex++;
        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_WALL_UP], wallLengthUp);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_WALL_DOWN], wallLengthDown);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_WALL_LEFT], wallLengthLeft);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_WALL_RIGHT], wallLengthRight);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_AUTO_ROTATES], autoRotates);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_ROTATES_CLOCKWISE], rotatesClockwise);

    }

    /// <summary>
    /// Clamps to the range 0 to max and sets updateInfoButton whenever it changes the value. For
    /// example, −2 becomes 0, and 9 with max 5 becomes 5.
    /// </summary>
    private int capArmLen(int testSize, int max)
    {
        if (testSize < 0)
        {
            testSize = 0;
            updateInfoButton = true;
        }
        else if (testSize > max)
        {
            testSize = max;
            updateInfoButton = true;
        }
        return testSize;
    }
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_WALL_UP:
                wallLengthUp = inputButton.GetInt();
                int upMax = wallArmUp.Length;
                wallLengthUp = capArmLen(wallLengthUp, upMax);
                break;

            case EDITOR_WALL_DOWN:
                wallLengthDown = inputButton.GetInt();
                int dnMax = wallArmDown.Length;
                wallLengthDown = capArmLen(wallLengthDown, dnMax);
                break;

            case EDITOR_WALL_LEFT:
                wallLengthLeft = inputButton.GetInt();
                int leftMax = wallArmLeft.Length;
                wallLengthLeft = capArmLen(wallLengthLeft, leftMax);
                break;

            case EDITOR_WALL_RIGHT:
                wallLengthRight = inputButton.GetInt();
                int rightMax = wallArmRight.Length;
                wallLengthRight = capArmLen(wallLengthRight, rightMax);
                break;

            case EDITOR_AUTO_ROTATES:
                autoRotates = inputButton.GetBoolean();
                break;

            case EDITOR_ROTATES_CLOCKWISE:
                rotatesClockwise = inputButton.GetBoolean();
                break;
        }
    }

    public override void Copy(PigGameObj src)
    {
        base.Copy(src);

        // The cast throws InvalidCastException if src is not a WallTurnBlocks. Only editor
        // settings are copied, not arms or spin state.
        WallTurnBlocks theSrc = (WallTurnBlocks)src;

        wallLengthUp = theSrc.wallLengthUp;
        wallLengthDown = theSrc.wallLengthDown;
        wallLengthLeft = theSrc.wallLengthLeft;
        wallLengthRight = theSrc.wallLengthRight;
        autoRotates = theSrc.autoRotates;
        rotatesClockwise = theSrc.rotatesClockwise;
    }
}
