/*
 * Runs a pooled gopher enemy that digs up out of the ground, idles, grabs nearby balls or pulls
 * them in with its tongue, throws spike balls at the closest player or laughs, and then digs back
 * down. StaticLoad builds two static pools of 200 instances, one for the game and one for the
 * editor, and LaunchObj hands out deleted slots; Launch resets a slot and leaves it underground.
 * GetUnclaimedGopher and SetClaimed let a FloorGopherHole claim an underground gopher, and
 * SetStateDiggingOut brings it up. Update then drives a timed state machine in which every change
 * of state goes through SetState, which swaps the head and body animations, plays sounds and
 * toggles collision.
 */
using System;
using UnityEngine;

public sealed class MobGopherObj : WallBlock
{
    /// <summary>
    /// Uniform sprite scale applied on launch and load; Draw also uses it as the tongue's Y scale.
    /// </summary>
    private static float defaultScale = 3f;
    /// <summary>
    /// Sprite sheet shared by every instance. StaticLoad builds it once, and all three animations
    /// on each gopher are cut from it.
    /// </summary>
    private static SpriteAnimationSet spriteAnimSet;
    /// <summary>
    /// The gopher is drawn in two pieces: bodyAnim below and currentAnimation as the head above.
    /// The two play separate animation indexes, which PlayGopherAnim keeps in step.
    /// </summary>
    protected SpriteAnimation bodyAnim;
    protected SpriteAnimation tongueAnim;
    /// <summary>
    /// Idle must last longer than this before a held ball can be thrown or laughed over. It is
    /// shorter than idleWaitTimeMin, so that window always opens before the gopher digs down.
    /// </summary>
    private static float minIdleTime = 2000f;
    private static float laughTime = 2000f;
    private static float idleWaitTimeMin = 3000f;
    private static float idleWaitTimeMax = 6000f;
    /// <summary>
    /// Shared by all gophers. Launch overwrites it, and SetState uses it as the idle wait whenever
    /// the map is active or gameplay is not running.
    /// </summary>
    private static float idleWaitTimeStart = 2500f;
    /// <summary>
    /// Per-instance idle length, rolled in SetState from randNextFloat. Once currentStateTime
    /// passes it, an idle gopher digs down.
    /// </summary>
    private float idleWaitTime = 4000f;
    /// <summary>
    /// Used for both tongue phases, so the windup and the pull each last this long.
    /// </summary>
    private static float tongueGrabTime = 180f;
    private static float preThrowTime = (1000f);
    private static float throwTime = 200f;
    private static float stunnedStateTime = 6000;
    private static float digDownTime = 1200f;
    private static float digoutTime = 900f;
    private static float undergroundTime = 2000f;
    /// <summary>
    /// Time spent in STATE_GRAB after catching a ball before digging down.
    /// </summary>
    private float grabWaitTime = 500;
    /// <summary>
    /// The state values are not contiguous: 2 is skipped, and STATE_DELETED stands apart at 30.
    /// </summary>
    public const int STATE_IDLE = 0;
    public const int STATE_GRAB = 1;
    public const int STATE_STUNNED = 3;
    public const int STATE_UNDERGROUND = 4;
    public const int STATE_DIG_OUT = 5;
    public const int STATE_DIG_DOWN = 6;
    public const int STATE_PRE_TONGUE_GRAB = 7;
    public const int STATE_TONGUE_GRAB = 8;
    public const int STATE_PRE_THROW = 9;
    public const int STATE_THROWING = 10;
    public const int STATE_LAUGH = 11;
    public const int STATE_DELETED = 30;
    /// <summary>
    /// Head animation indexes. The body indexes start at BODY_ANIMS_OFFSET, so both kinds share one
    /// SpriteAnimationSet.
    /// </summary>
    private const int ANIMS_IDLE = 0;
    private const int ANIMS_GRAB = 1;
    private const int ANIMS_WITH_BALL = 2;
    private const int ANIMS_STUNNED = 3;
    private const int ANIMS_PRE_TONGUE_GRAB = 4;
    private const int ANIMS_TONGUE_GRAB = 5;
    private const int ANIMS_DIG_OUT = 6;
    private const int ANIMS_LOOK_FORWARD = 7;
    private const int ANIMS_SAD_HURT = 8;
    private const int ANIMS_BITE_DOWN = 9;
    private const int ANIMS_PRE_THROW = 10;
    private const int ANIMS_DIG_DOWN = 11;
    private const int ANIMS_TONGUE = 12;
    private const int BODY_ANIMS_OFFSET = 13;
    private const int ANIMS_BODY_IDLE = (13 + 0);
    private const int ANIMS_BODY_GRAB = (13 + 1);
    private const int ANIMS_BODY_WITH_BALL = (13 + 2);
    private const int ANIMS_BODY_STUNNED = (13 + 3);
    private const int ANIMS_BODY_DIG_OUT = (13 + 4);
    private const int ANIMS_BODY_DIG_DOWN = (13 + 5);
    private const int ANIMS_BODY_PRE_THROW = (13 + 6);
    private const int ANIMS_BODY_THROW = (13 + 7);
    private const int ANIMS_BODY_PRE_SPIT = (13 + 8);
    private const int ANIMS_BODY_SPIT = (13 + 9);
    /// <summary>
    /// Passed to SpriteAnimationSet as the animation count.
    /// </summary>
    private const int ANIMS_MAX = (13 + 9);
    /// <summary>
    /// Shared pseudo-random value that IncRandFloat steps by 0.1 and wraps to 0, so successive
    /// gophers get different idle lengths in a repeating cycle.
    /// </summary>
    public static float randNextFloat = 0f;
    /// <summary>
    /// ghostTime climbs to this value and wraps to 0. Draw divides by it to get a 0..1 green pulse
    /// for a held ball when ghosting is on.
    /// </summary>
    private static float ghostTimeMax = 30;
    private static float stunnedFxYOfs = (25);
    private float ghostTime;
    /// <summary>
    /// Head wobble used while stunned. SetState zeroes these fields when the gopher leaves
    /// STATE_STUNNED, so the head returns to rest.
    /// </summary>
    private float stunnedHeadAngle;
    private float stunnedX;
    /// <summary>
    /// Spacing between the particle puffs spawned by UpdateStunned.
    /// </summary>
    private DelayTimer stunnedFxTimer = new DelayTimer(300);
    private float stunnedHeadTime;
    /// <summary>
    /// Spacing between the dirt bursts while digging out or down. Update advances it every frame,
    /// whatever the state.
    /// </summary>
    private DelayTimer digTimer = new DelayTimer(120);
    /// <summary>
    /// Spacing between EditorDraw rebuilds of its list of target holes.
    /// </summary>
    private DelayTimer arrowUpdateTimer = new DelayTimer(1000);
    private static float headOfsY = -16;
    /// <summary>
    /// Search radius for BallCheckGrab. It is 256 units, so it is compared against 65536 when
    /// squared.
    /// </summary>
    private static float ballCheckDist = 64 * 4;
    public const int objMax = 200;
    /// <summary>
    /// Whichever pool was assigned last. LaunchObj, GetUnclaimedGopher and StaticLoad reassign it,
    /// and the static counting helpers read it.
    /// </summary>
    public static MobGopherObj[] objList;
    private static MobGopherObj[] objListGame;
    private static MobGopherObj[] objListEditor;
    private BallObj myBallObj;
    /// <summary>
    /// hasBall marks a normal captured ball, and hasOtherBallObj marks a captured BallGrabObj. Only
    /// hasBall feeds GetBallCount, but either flag blocks another capture and enables a throw or a
    /// laugh.
    /// </summary>
    private bool hasBall;
    private bool hasOtherBallObj;
    /// <summary>
    /// Hole that currently owns this gopher. Null means the gopher is free for GetUnclaimedGopher.
    /// </summary>
    private FloorGopherHole claimingHole;
    private int incrementer;
    /// <summary>
    /// Hole positions cached by EditorDraw, with at most 10 arrows. SetDeleted nulls the entries
    /// and Launch re-creates them, so EditorDraw needs a launched object.
    /// </summary>
    private Vec2[] arrowPos = new Vec2[10];
    /// <summary>
    /// Throw direction in degrees. DropBall converts it to radians to place and launch the released
    /// ball.
    /// </summary>
    private float throwAngle;
    /// <summary>
    /// Keeps growing during STATE_PRE_THROW. GetCapturedBallPos rotates by it, so the held ball
    /// circles during the windup.
    /// </summary>
    private float spinThrowAngle;
    private float tongueAngle;
    private Vec2 headOfs = new Vec2(0, -16);
    private Vec2 bodyOfs = new Vec2(0, 4);
    private Vec2 tongueOfs = new Vec2(10, -3);
    private float tongueOfsX = 32f;
    /// <summary>
    /// Horizontal stretch of the tongue sprite: 0.5 during the windup, or distance/32 while
    /// pulling, so the tongue reaches the ball.
    /// </summary>
    private float tongueScaleX = 1;
    private DelayTimer ballCheckTimer = new DelayTimer(500);
    private DelayTimer idleTimer = new DelayTimer(1000);
    private BallObj targetBall;
    private Player targetPlayer;
    public float playSpeed = 1;

    /// <summary>
    /// EDITOR_* values are fixed indexes into the editor info-button array, read by
    /// InfoBoxUpdateExtra and matched in InfoBoxEditValueExtra.
    /// </summary>
    public const int EDITOR_CLAIMING_GROUP = 8;
    public int claimingGroup = 1;
    /// <summary>
    /// The order here must match the save, load and info-box order of claimingGroup, startsWithBall
    /// and ballType.
    /// </summary>
    private static string[] editorNames = {"Group Number", "Starts With Ball", "Ball Type"};

    public const int EDITOR_STARTS_WITH_BALL = 9;
    public bool startsWithBall;
    public const int EDITOR_BALL_TYPE = 10;
    public int ballType;

    public MobGopherObj()
    {
        // The hit box half-sizes are half the 64x48 cell.
        cellWidth = 64;
        cellHeight = 48;
        hitWidthHalf = 32;
        hitHeightHalf = 24;
        worldType = 0;
        breakable = false;
        cancelsBoostOnTouch = true;

        classType = 129;
        collFlags = 7;

        soundMaxDist = 800f;
        soundFullVolume = 50f;
        soundFullVolumeMod = 1f;

        editorSinglePlacement = true;
    }

    public void Launch(Vec2 spawnPos, float newAngle)
    {
        // Spawn first, then reset position, scale and per-launch state, because this object may be
        // a reused pool slot.
        Spawn();
        pos.set(spawnPos);
        angle = newAngle;
        scale.set(defaultScale);

        throwAngle = 0f;

        ghostTime = 0f;

        // Tints the gopher by group. Groups 2, 3 and 4 become yellow, cyan and magenta; group 1
        // and any other number keep the current color.
        switch (claimingGroup)
        {
            case 1:
                //Group 1 keeps the original color.
                break;
            case 2:
                SetColor(1f, 1f, 0f, 1f);
                break;
            case 3:
                SetColor(0f, 1f, 1f, 1f);
                break;
            case 4:
                SetColor(1f, 0f, 1f, 1f);
                break;
        }

        currentAnimation = NewAnimationAndShadow(spriteAnimSet, ANIMS_IDLE, animTimePerFrame, playSpeed);
        bodyAnim = NewAnimationAndShadow(spriteAnimSet, ANIMS_BODY_IDLE, animTimePerFrame, playSpeed);
        tongueAnim = NewAnimationFull(spriteAnimSet, ANIMS_TONGUE, animTimePerFrame, playSpeed);
        // Restarts both head and body on the idle frames before the state is set below.
        PlayGopherAnim(ANIMS_IDLE, ANIMS_BODY_IDLE, playSpeed);
        hitWidthHalf = 32;
        hitHeightHalf = 24;

        targetBall = null;
        myBallObj = null;
        hasBall = false;

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        // Re-creates the arrow vectors, which SetDeleted nulled when the slot was freed.
        for (int i = 0; i < arrowPos.Length; i++)
        {
            arrowPos[i] = new Vec2(0f);
        }

        // A pre-loaded ball is captured through BallBumped. Its capture branch only runs in idle
        // or tongue states, so the gopher is put in idle first; the final SetState then sends it
        // underground.
        if (startsWithBall == true)
        {
            SetState(STATE_IDLE);
            BallObj [] loadBall = WallSpaceBigBlock.SpawnOtherBalls(pos, 0, null, false, -1, this, 1, ballType, false);
            BallBumped(loadBall[0]);
        }

        // Rolls the shared start wait. For example, randNextFloat 0.5 gives 0.5 * (6000 - 3000) +
        // 3000 = 4500, and IncRandFloat then moves the seed on for the next gopher.
        idleWaitTimeStart = (randNextFloat * (idleWaitTimeMax - idleWaitTimeMin)) + idleWaitTimeMin;
        IncRandFloat();
        SetState(STATE_UNDERGROUND);
    }

    /// <summary>
    /// Takes the first deleted slot from the editor or game pool that the current level also
    /// accepts, meaning GetNewOtherObj returns 0 or more. If the pool has no such slot it reports
    /// the failure and returns null.
    /// </summary>
    public static MobGopherObj LaunchObj(Vec2 spawnPos, float newAngle)
    {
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
            if ((objList[i].Deleted() == true) &&
                (MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0))
            {
                objList[i].Launch(spawnPos, newAngle);
                return objList[i];
            }
        }

        CouldntGetNewObj();

        return null;
    }

    /// <summary>
    /// Loading a level always draws from the game pool. The slot reads its saved fields first, so
    /// Launch uses the loaded position and angle.
    /// </summary>
    public static MobGopherObj LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i].Deleted() == true) &&
                (MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0))
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, objList[i].angle);
                return objList[i];
            }
        }

        CouldntGetNewObj();

        return null;
    }

    public static void StaticLoad()
    {
        // The sprite set is built only once. Each animation is a run of 32x32 frames taken left to
        // right from a sheet offset, with the column times 32 added to X.
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX,
                64, 48);
            int width = 32;
            int height = 32;

            int animOfsX = 1856;
            int animOfsY = 256;
            spriteAnimSet.InitAnimData(ANIMS_IDLE, true, new Point(animOfsX + (0 * width), animOfsY), 1, width, height);
            // Grab and idle use the same single frame.
            spriteAnimSet.InitAnimData(ANIMS_GRAB, true, new Point(animOfsX + (0 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_WITH_BALL, true, new Point(animOfsX + (0 * width), animOfsY), 2, width, height);
            spriteAnimSet.InitAnimData(ANIMS_STUNNED, true, new Point(animOfsX + (3 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_PRE_TONGUE_GRAB, true, new Point(animOfsX + (4 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_TONGUE_GRAB, true, new Point(animOfsX + (5 * width), animOfsY), 1, width, height);
            animOfsX = 1856;
            animOfsY = 288;
            spriteAnimSet.InitAnimData(ANIMS_DIG_DOWN, true, new Point(animOfsX + (3 * width), animOfsY), 1, width, height);
            animOfsX = 1856;
            animOfsY = 224;
            spriteAnimSet.InitAnimData(ANIMS_DIG_OUT, true, new Point(animOfsX + (0 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_LOOK_FORWARD, true, new Point(animOfsX + (1 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_SAD_HURT, true, new Point(animOfsX + (2 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_SAD_HURT, true, new Point(animOfsX + (2 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_BITE_DOWN, true, new Point(animOfsX + (3 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_PRE_THROW, true, new Point(animOfsX + (4 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_TONGUE, true, new Point(animOfsX + (5 * width), animOfsY), 1, width, height);
            animOfsX = 1760;
            animOfsY = 256;
            spriteAnimSet.InitAnimData(ANIMS_BODY_IDLE, true, new Point(animOfsX + (0 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_BODY_GRAB, true, new Point(animOfsX + (1 * width), animOfsY), 2, width, height);
            spriteAnimSet.InitAnimData(ANIMS_BODY_WITH_BALL, true, new Point(animOfsX + (1 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_BODY_STUNNED, true, new Point(animOfsX + (0 * width), animOfsY), 1, width, height);
            animOfsX = 1792;
            animOfsY = 224;
            spriteAnimSet.InitAnimData(ANIMS_BODY_DIG_OUT, true, new Point(animOfsX + (0 * width), animOfsY), 2, width, height);
            animOfsX = 1824;
            animOfsY = 288;
            spriteAnimSet.InitAnimData(ANIMS_BODY_PRE_THROW, true, new Point(animOfsX + (0 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_BODY_THROW, true, new Point(animOfsX + (1 * width), animOfsY), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_BODY_DIG_DOWN, true, new Point(animOfsX + (2 * width), animOfsY), 2, width, height);
        }

        // Both pools are allocated together on first call. Later calls reuse the same instances.
        if (objListGame == null)
        {
            objListGame = new MobGopherObj[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new MobGopherObj();
                objListGame[i].LoadContent();
            }

            objListEditor = new MobGopherObj[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new MobGopherObj();
                objListEditor[i].LoadContent();
            }
        }
        // Every call frees every slot in both pools. The method ends with objList on the editor
        // pool.
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }

        objList = objListEditor;

        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }
    }

    /// <summary>
    /// Returns the first index from currIndex onward of a live gopher in the current level that
    /// holds a normal ball, or -1. Passing the previous result + 1 steps through them.
    /// </summary>
    public static int GetFirstBalls(int currIndex)
    {
        for (int i = currIndex; i < objList.Length; i++)
        {
            if (objList[i] != null && objList[i].Deleted() == false && 
                objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].hasBall == true)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Reports 1 only for a normal captured ball whose CountsToBallTotal is true. A held
    /// BallGrabObj only sets hasOtherBallObj, so it never counts.
    /// </summary>
    public override int GetBallCount()
    {
        if (hasBall && myBallObj != null && myBallObj.CountsToBallTotal() == true)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public override int GetBallCountForArrow()
    {
        return 0;
    }

    /// <summary>
    /// Adds GetBallCountForArrow over live gophers in the current level, searching whichever pool
    /// objList refers to.
    /// </summary>
    public static int ActiveYellowBallCount()
    {
        int count = 0;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && objList[i].Deleted() == false &&
                objList[i].currentLevel == MidGame.CurrentLevel())
            {
                count += objList[i].GetBallCountForArrow();
            }
        }

        return count;
    }

    public static int ActiveBallCount()
    {
        int count = 0;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && objList[i].Deleted() == false &&
                objList[i].currentLevel == MidGame.CurrentLevel())
            {
                count += objList[i].GetBallCountForArrow();
            }
        }

        return count;
    }

    /// <summary>
    /// LoadContent runs once per pool instance in StaticLoad. Launch later overwrites the position
    /// and scale.
    /// </summary>
    public override void LoadContent()
    {
        //Objects are only loaded once, so temporary spawn values should go here.
        pos.x = 600;
        pos.y = 600;
        Scale(defaultScale);
        origin.set(0.5f);
    }

    /// <summary>
    /// The head plays at the speed passed in, while the body always plays at the instance's
    /// playSpeed.
    /// </summary>
    public void PlayGopherAnim(int animToPlay, int animBody, float passSpeed)
    {
        PlayAnim(animToPlay, passSpeed);
        bodyAnim.Play(animBody, playSpeed);
    }

    /// <summary>
    /// Drops all ball, hole and arrow references so a reused slot starts empty. The ball is not
    /// released into the level here.
    /// </summary>
    public override void SetDeleted()
    {
        claimingHole = null;
        hasBall = false;
        hasOtherBallObj = false;
        myBallObj = null;
        for (int i = 0; i < arrowPos.Length; i++)
        {
            arrowPos[i] = null;
        }
        base.SetDeleted();
    }

    /// <summary>
    /// Searches only the game pool. It returns the first live, unclaimed gopher in the given level
    /// and group whose current state has lasted at least undergroundTime. Only the UNDERGROUND
    /// state clears a claim, and that state has no timer of its own, so the time keeps counting
    /// there.
    /// </summary>
    public static MobGopherObj GetUnclaimedGopher(LevelObj checkLevel, int passedGroupNumber)
    {
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            //Using undergroundTime check to make sure they were created before they can be claimed.
            if (objList[i].Deleted() == false && objList[i].IsClaimed() == false &&
                objList[i].currentLevel == checkLevel && objList[i].claimingGroup == passedGroupNumber &&
                objList[i].currentStateTime >= undergroundTime)
            {
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// The first claimer wins and moves the gopher onto its own position. Further claims return
    /// false until ClearClaimed.
    /// </summary>
    public bool SetClaimed(FloorGopherHole claimer)
    {
        bool success = false;
        if (claimingHole == null)
        {
            claimingHole = claimer;
            pos.set(claimer.pos);
            success = true;
        }

        return success;
    }

    public bool IsClaimed()
    {
        bool claimed = false;
        if (claimingHole != null)
        {
            claimed = true;
        }

        return claimed;
    }

    /// <summary>
    /// Tells the owning hole to go idle before releasing it. SetState calls this on every entry to
    /// STATE_UNDERGROUND.
    /// </summary>
    public void ClearClaimed()
    {
        if (claimingHole != null)
        {
            claimingHole.SetStateIdle();
            claimingHole = null;
        }
    }

    private void DropBall()
    {
        // Does nothing unless a ball is held. Collision is switched off here and only comes back
        // on at the next SetState.
        if (hasBall == true || hasOtherBallObj == true)
        {
            CollOn(false);
            // The release point is 64 units along throwAngle. For example, throwAngle 90 puts it
            // at pos + (0, 64) once rotated.
            scrapVec1.set(64 * 1, 48 * 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(throwAngle));
            scrapVec1.add(pos);
            // Start and end are the same point, so this tests only whether the release point
            // itself touches a wall object; if it does, the ball is released at the gopher's own
            // position instead.
            lineStartPos.set(scrapVec1);
            lineEndPos.set(scrapVec1);
            PigGameObj hitObj = currentLevel.LineHitWallObjs4(lineStartPos, lineEndPos, 
                1, 129, -1, -1);
            if (hitObj != null)
            {
                scrapVec1.set(pos);
            }

            if (myBallObj != null)
            {
                myBallObj.pos.set(scrapVec1);
                // SpitBall gets a unit vector along throwAngle as its direction.
                scrapVec2.set(1f, 0f);
                MathHelp.RotateVector(scrapVec2, MathHelp.toRadians(throwAngle));
                myBallObj.SpitBall(scrapVec2.x, scrapVec2.y, this, false);
                myBallObj.DisconnectCapturedBall();
                myBallObj = null;
            }
            hasBall = false;
            hasOtherBallObj = false;
        }
    }

    /// <summary>
    /// Cycles 0, 0.1, 0.2 and so on; once the sum reaches 1 it resets to 0.
    /// </summary>
    public static void IncRandFloat()
    {
        randNextFloat += 0.1f;
        if (randNextFloat >= 1f)
        {
            randNextFloat = 0f;
        }
    }

    public void SetStateDiggingOut()
    {
        SetState(STATE_DIG_OUT);
    }

    /// <summary>
    /// The only place currentState changes. It always resets currentStateTime and turns collision
    /// on, and the states that need it off (stunned and underground) switch it off again below.
    /// </summary>
    public void SetState(int newState)
    {
        int oldState = currentState;
        if (oldState == STATE_STUNNED)
        {
            stunnedX = 0f;
            stunnedHeadAngle = 0f;
            stunnedHeadTime = 0f;
        }

        CollOn(true);
        currentState = newState;
        currentStateTime = 0;

        switch (currentState)
        {
            case STATE_IDLE:
                // A random idle length is rolled only while gameplay runs and the map is closed.
                // Otherwise the shared idleWaitTimeStart is used and the seed is not advanced.
                if (MidGame.MapActive() == false && MidGame.staticMidGame.LevelGameplayRunning() == true)
                {
                    idleWaitTime = (randNextFloat * (idleWaitTimeMax - idleWaitTimeMin)) + idleWaitTimeMin;
                    IncRandFloat();
                }
                else
                {
                    idleWaitTime = idleWaitTimeStart;
                }
                //Just in case they get stunned just before grabbing one of these.
                targetBall = null;
                headOfs.set(0, headOfsY);
                PlayGopherAnim(ANIMS_IDLE, ANIMS_BODY_IDLE, playSpeed);
                // Stored for the laugh and throw states. It can be null if no player is close.
                targetPlayer = MidGame.ClosestCurrentPlayer(pos);
                break;
            case STATE_LAUGH:
                //Just in case they get stunned just before grabbing one of these.
                targetBall = null;
                headOfs.set(0, headOfsY);
                PlayGopherAnim(ANIMS_WITH_BALL, ANIMS_BODY_IDLE, playSpeed);
                // The laugh sound's volume falls off with camera distance, between soundFullVolume
                // and soundMaxDist.
                float laughVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                PigGameObj.PlaySoundRand(MidGame.GOPHER_LAUGH_SOUND1, 5, laughVolume);
                break;
            case STATE_GRAB:
                headOfs.set(0, headOfsY);
                PlayGopherAnim(ANIMS_GRAB, ANIMS_BODY_IDLE, playSpeed);
                break;
            case STATE_DIG_DOWN:
                float digDownVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                PigGameObj.PlaySound(MidGame.GOPHER_DIG_DOWN_SOUND, digDownVolume);
                headOfs.set(0, headOfsY);
                PlayGopherAnim(ANIMS_DIG_DOWN, ANIMS_BODY_DIG_DOWN, playSpeed);
                // A balloon held while digging down is exploded and dropped here.
                PopBalloon();
                break;
            case STATE_DIG_OUT:
                float digOutVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                PigGameObj.PlaySound(MidGame.GOPHER_DIG_OUT_SOUND, digOutVolume);
                // Digging out starts with headOfs at zero. Update then moves the head with a lerp.
                headOfs.set(0, 0);
                PlayGopherAnim(ANIMS_DIG_OUT, ANIMS_BODY_DIG_OUT, playSpeed);
                break;
            case STATE_PRE_THROW:
                headOfs.set(0, headOfsY);
                PlayGopherAnim(ANIMS_PRE_THROW, ANIMS_BODY_PRE_THROW, playSpeed);
                break;
            case STATE_THROWING:
                headOfs.set(0, headOfsY);
                // The throwing state keeps the windup head frame and changes only the body frame.
                PlayGopherAnim(ANIMS_PRE_THROW, ANIMS_BODY_THROW, playSpeed);
                break;
            case STATE_PRE_TONGUE_GRAB:
                headOfs.set(0, headOfsY);
                PlayGopherAnim(ANIMS_PRE_TONGUE_GRAB, ANIMS_BODY_IDLE, playSpeed);
                break;
            case STATE_TONGUE_GRAB:
                headOfs.set(0, headOfsY);
                PlayGopherAnim(ANIMS_TONGUE_GRAB, ANIMS_BODY_IDLE, playSpeed);
                break;
            case STATE_STUNNED:
                headOfs.set(0, headOfsY);
                // A stun flashes, sprays particles (unless particles are at the lowest option),
                // plays a sound only on screen, drops any held ball, and disables collision so the
                // gopher cannot be bumped again.
                FlashEffects(pos);
                if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
                {
                    FxInfoPack.staticPack.Clear();
                    FxInfoPack.staticPack.startPos.set(pos);
                    FxInfoPack.staticPack.spawnRangeX = 16f;
                    FxInfoPack.staticPack.spawnRangeY = 16f;
                    FxInfoPack.staticPack.speedAdd = 0.02f;
                    FxInfoPack.staticPack.speedMin = 0.1f;
                    FxInfoPack.staticPack.decelSpeed = 0.00035f;
                    FxInfoPack.staticPack.launchAngleRange = 360;
                    FxInfoPack.staticPack.newIdleAnimIndex = 0;
                    FxInfoPack.staticPack.newLoopingAnim = false;
                    FxInfoPack.staticPack.randomizeFrame = true;
                    FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
                    FxInfoPack.staticPack.spinSpeedMin = 0.01f;
                    FxInfoPack.staticPack.startScale = 2f;
                    FxInfoPack.staticPack.endScale = 0f;
                    FxInfoPack.staticPack.lifetime = 1000;
                    FxChunksGeneralBig.LaunchGroupSpread(3);
                }
                if (this.OnScreen() == true)
                {
                    PigGameObj.PlaySound(MidGame.BUG_BUMPED_SOUND);
                }
                DropBall();
                CollOn(false);
                PlayGopherAnim(ANIMS_STUNNED, ANIMS_BODY_IDLE, playSpeed);
                break;
            case STATE_UNDERGROUND:
                // An underground gopher has no collision and is not drawn. ClearClaimed frees its
                // hole so a later GetUnclaimedGopher can find it again.
                CollOn(false);
                ClearClaimed();
                PlayGopherAnim(ANIMS_IDLE, ANIMS_BODY_IDLE, playSpeed);
                break;
        }
    }

    /// <summary>
    /// Picks the first ball in the level list that is live, not captured, within 256 units, and
    /// reachable by an unblocked line from the gopher. It then starts the tongue windup. At most
    /// one ball is targeted per call.
    /// </summary>
    private void BallCheckGrab()
    {
        BallObj[] tempBallList = currentLevel.ballList;
        float maxCheckDistSquared = (ballCheckDist * ballCheckDist);
        targetBall = null;
        // The collision search distance is widened to 512 squared for the line test and restored
        // to 256 squared afterwards. The restore sits after the loop, so a break still reaches it.
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;
        for (int i = 0; i < currentLevel.ballListCurr; i++)
        {
            BallObj checkBall = tempBallList[i];
            if (checkBall != null && checkBall.Deleted() == false && checkBall.IsCaptured() == false &&
                Vec2.distanceSquared(pos, checkBall.pos) < maxCheckDistSquared)
            {
                lineStartPos.set(pos);
                lineEndPos.set(checkBall.pos);
                if (currentLevel.LineHitWallObjs4(lineStartPos, lineEndPos, 1, 129, -1, -1) == null)
                {
                    targetBall = checkBall;
                    SetState(STATE_PRE_TONGUE_GRAB);
                    break;
                }
            }
        }
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
    }

    /// <summary>
    /// Throws only when the held ball is a spike ball and the closest player is within 512 units
    /// with no wall object on the line between them; otherwise the gopher laughs.
    /// </summary>
    private bool CheckSpikeThrow()
    {
        bool spikeThrow = false;
        if (myBallObj != null && myBallObj.IsSpikeBall() == true)
        {
            targetPlayer = MidGame.ClosestCurrentPlayer(pos);
            if (targetPlayer != null)
            {
                lineStartPos.set(pos);
                lineEndPos.set(targetPlayer.getTargetingPos());
                LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;
                // Beyond the widened range the line test is skipped and no throw happens.
                if (Vec2.distanceSquared(lineStartPos, lineEndPos) > LevelObj.MAXCOLLISIONDISTANCESQUARED)
                {
                    spikeThrow = false;
                }
                else if (currentLevel.LineHitWallObjs4(lineStartPos, lineEndPos, 1, 129, -1, -1) == null)
                {
                    spikeThrow = true;
                }
                LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
            }
        }

        return spikeThrow;
    }

    /// <summary>
    /// Flips the sprite by the sign of scale.x, facing right when the closest current player's
    /// targeting X is greater than the gopher's, and facing left otherwise.
    /// </summary>
    private void UpdateFacingDir(PigGameObj aimObj)
    {
        if (MidGame.ClosestCurrentPlayer(pos).getTargetingPos().x > pos.x)
        {
            scale.x = Mathf.Abs(scale.x);
        }
        else
        {
            scale.x = -Mathf.Abs(scale.x);
        }
    }

    /// <summary>
    /// Both tongue phases point the tongue at targetBall. Only the pull phase (true) stretches the
    /// tongue to the ball and pulls the ball toward the gopher; the windup uses a fixed half-length
    /// tongue.
    /// </summary>
    private void AimTongueAtBall(bool pullBall)
    {
        if (targetBall != null)
        {
            UpdateFacingDir(targetBall);
            scrapVec1.set(targetBall.pos);
            scrapVec1.subtract(pos);
            float dist = scrapVec1.length();
            tongueAngle = MathHelp.toDegrees(MathHelp.VectorToAng(scrapVec1));
            if (pullBall == true)
            {
                // A ball with this attribute has its tether broken before it is pulled.
                if (targetBall.specialAttribute == 40)
                {
                    targetBall.BreakTether();
                }
                // For example, a ball 96 units away gives scale 3, so the 32-wide tongue sprite
                // spans the gap.
                tongueScaleX = dist / 32f;
                targetBall.VelAimAtTarget(pos, 2f);
            }
            else
            {
                tongueScaleX = 0.5f;
            }
        }
    }

    public override void Update(FrameTime frameTime)
    {
        // Animations, the ghost pulse and the dig and arrow timers advance every frame. The state
        // machine and collision rectangle update only while level gameplay is running.
        float stepLength = frameTime.GetStep() * lm;
        bodyAnim.Update(frameTime);
        tongueAnim.Update(frameTime);

        ghostTime += stepLength;
        if (ghostTime > ghostTimeMax)
        {
            ghostTime = 0;
        }

        digTimer.update(stepLength);
        arrowUpdateTimer.update(stepLength);

        if (MidGame.staticMidGame.LevelGameplayRunning() == true)
        {
            currentStateTime += stepLength;

            switch (currentState)
            {
                case STATE_IDLE:
                    // Once per idleTimer period the gopher may act on a held ball (a 50% roll
                    // after minIdleTime); otherwise it toggles between idle and look-forward head
                    // frames.
                    idleTimer.update(stepLength);
                    if (idleTimer.isReady() == true)
                    {
                        idleTimer.reset();
                        if (UnityEngine.Random.Range(0f, 1f) < 0.5f && currentStateTime > minIdleTime)
                        {
                            if (hasBall == true || hasOtherBallObj == true)
                            {
                                if (CheckSpikeThrow() == true)
                                {
                                    SetState(STATE_PRE_THROW);
                                }
                                else
                                {
                                    SetState(STATE_LAUGH);
                                }
                                // This break leaves the switch, so the frame's dig-down check and
                                // ball search are skipped after the state change.
                                break;
                            }
                        }
                        if (currentAnimation.AnimIndex() == ANIMS_IDLE)
                        {
                            PlayGopherAnim(ANIMS_LOOK_FORWARD, ANIMS_BODY_IDLE, playSpeed);
                        }
                        else
                        {
                            PlayGopherAnim(ANIMS_IDLE, ANIMS_BODY_IDLE, playSpeed);
                        }
                    }

                    // Past the rolled idle wait the gopher digs down, whether or not it holds a
                    // ball.
                    if (currentStateTime >= idleWaitTime)
                    {
                        SetState(STATE_DIG_DOWN);
                    }
                    else
                    {
                        UpdateFacingDir(targetPlayer);
                        // Ball searches run only while the gopher's mouth is empty. They are
                        // spaced by ballCheckTimer, which advances only while searching.
                        if (currentStateTime > 1f && hasBall == false && hasOtherBallObj == false)
                        {
                            ballCheckTimer.update(stepLength);
                            if (ballCheckTimer.isReady() == true)
                            {
                                ballCheckTimer.reset();
                                BallCheckGrab();
                            }
                        }
                    }
                    break;
                case STATE_LAUGH:
                    if (currentStateTime >= laughTime)
                    {
                        SetState(STATE_DIG_DOWN);
                    }
                    else
                    {
                        UpdateFacingDir(targetPlayer);
                    }
                    break;
                case STATE_GRAB:
                    if (currentStateTime >= grabWaitTime)
                    {
                        SetState(STATE_DIG_DOWN);
                    }
                    break;
                case STATE_PRE_THROW:
                    UpdateFacingDir(targetPlayer);
                    spinThrowAngle += stepLength * 1f;
                    // After the windup the gopher aims at the current closest player; if there is
                    // none, it goes back to idle without throwing.
                    if (currentStateTime >= preThrowTime)
                    {
                        targetPlayer = MidGame.ClosestCurrentPlayer(pos);
                        if (targetPlayer != null)
                        {
                            scrapVec1.set(targetPlayer.getTargetingPos());
                            scrapVec1.subtract(pos);
                            // The radians-to-degrees factor gives throwAngle in degrees, which
                            // DropBall expects.
                            throwAngle = MathHelp.VectorToAng(scrapVec1) * 57.29578f;
                            // The state is set before DropBall, because SetState turns collision
                            // on and DropBall then turns it off for the throw.
                            SetState(STATE_THROWING);
                            DropBall();
                        }
                        else
                        {
                            SetState(STATE_IDLE);
                        }
                    }
                    break;
                case STATE_THROWING:
                    if (currentStateTime >= throwTime)
                    {
                        SetState(STATE_DIG_DOWN);
                    }
                    break;
                case STATE_PRE_TONGUE_GRAB:
                    AimTongueAtBall(false);
                    // After the windup the pull starts. After the pull the gopher returns to idle.
                    // If the ball arrived during the pull, BallBumped has already moved the gopher
                    // to STATE_GRAB.
                    if (currentStateTime >= tongueGrabTime)
                    {
                        SetState(STATE_TONGUE_GRAB);
                    }
                    break;
                case STATE_TONGUE_GRAB:
                    AimTongueAtBall(true);
                    if (currentStateTime >= tongueGrabTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    break;
                case STATE_DIG_OUT:
                    // Mathf.Lerp clamps its fraction, so the head rises from +16 to -16 over
                    // digoutTime and then stays there. Halfway, at 450, it is at 0.
                    float t = Mathf.Lerp(-headOfsY, headOfsY, currentStateTime / digoutTime);
                    headOfs.set(0, t);
                    if (digTimer.isReady() == true)
                    {
                        DrawDirtChunks(pos);
                        digTimer.reset();
                    }

                    if (currentStateTime >= digoutTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    break;
                case STATE_STUNNED:
                    stunnedHeadTime += stepLength;
                    // The head sways as 8 * sin(0.005 * t) sideways and tilts by three times that,
                    // so up to 24 degrees. One full sway takes about 1257 time units.
                    float trig = 0.005f * stunnedHeadTime;
                    stunnedX = (8f * Mathf.Sin(trig));
                    stunnedHeadAngle = (3f * stunnedX);
                    UpdateStunned(stepLength);
                    if (currentStateTime >= stunnedStateTime)
                    {
                        SetState(STATE_DIG_DOWN);
                    }
                    break;
                case STATE_DIG_DOWN:
                    // The reverse of digging out: the head sinks from -16 to +16 over digDownTime,
                    // then the gopher goes underground.
                    float dibDown = Mathf.Lerp(headOfsY, -headOfsY, currentStateTime / digDownTime);
                    headOfs.set(0, dibDown);
                    if (digTimer.isReady() == true)
                    {
                        DrawDirtChunks(pos);
                        digTimer.reset();
                    }

                    if (currentStateTime >= digDownTime)
                    {
                        SetState(STATE_UNDERGROUND);
                    }
                    break;
            }

            // The hit rectangle follows pos, which SetClaimed may have moved.
            collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
            UpdateCollExtents();
        }

        base.Update(frameTime);
    }

    /// <summary>
    /// Fills the shared FxInfoPack after clearing it, so settings from earlier effects do not carry
    /// over, and launches three flash sprites around startPos.
    /// </summary>
    private static void FlashEffects(Vec2 startPos)
    {
        //Effects
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(startPos);
        FxInfoPack.staticPack.spawnRangeX = 50f;
        FxInfoPack.staticPack.spawnRangeY = 50f;
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newRed = 1f;
        FxInfoPack.staticPack.newGreen = 1f;
        FxInfoPack.staticPack.newBlue = 0.5f;
        FxInfoPack.staticPack.newAlpha = 0.7f;
        FxInfoPack.staticPack.startScale = 2f;
        FxInfoPack.staticPack.endScale = 3f;
        FlashObj.LaunchGroupSpread(3);
    }

    public void OtherPillbugHit(PillBugBase otherPillbug)
    {
        
    }

    /// <summary>
    /// Answers true only while collision is on, which excludes the stunned and underground states
    /// and the time between DropBall and the next SetState.
    /// </summary>
    public bool PillbugTest(PillBugBase otherPillbug)
    {
        if (CollOn() == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a position in the shared scratch vector, so callers must use it before the next
    /// scratch write. Normally the ball sits 16 ahead of the gopher and 16 below it. During the
    /// windup it circles with radius 6 around a point 16 behind and 16 above, rotated by
    /// spinThrowAngle.
    /// </summary>
    public override Vec2 GetCapturedBallPos()
    {
        float xOfs = 16f;
        float yOfs = 16f;
        if (currentState == STATE_PRE_THROW)
        {
            scrapVec1.set(6 * 1, 6 * 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(spinThrowAngle));
            scrapVec1.add((scale.x > 0) ? -xOfs : xOfs, -yOfs);
        }
        else
        {
            scrapVec1.set((scale.x > 0) ? xOfs : -xOfs, yOfs);
        }
        scrapVec1.add(pos);
        return scrapVec1;
    }

    /// <summary>
    /// Only a ball with this attribute is treated as a BalloonBall here. It explodes and both hold
    /// flags clear.
    /// </summary>
    public void PopBalloon()
    {
        //Hurt balloons when going underground
        if (myBallObj != null && myBallObj.specialAttribute == 40)
        {
            ((BalloonBall)myBallObj).Explode();
            myBallObj = null;
            hasBall = false;
            hasOtherBallObj = false;
        }
    }

    /// <summary>
    /// An armed bomb explodes on contact, stuns the gopher unless it is underground or already
    /// stunned, and returns false without reaching the base handler.
    /// </summary>
    public override bool BallBumped(BallObj ballObj)
    {
        if (ballObj.specialAttribute == 12 || ballObj.specialAttribute == 30)
        {
            BombBall bombBall = (BombBall)ballObj;
            if (bombBall.explodeOn == true)
            {
                bombBall.Explode(this);
                if (currentState != STATE_UNDERGROUND && currentState != STATE_STUNNED)
                {
                    SetState(STATE_STUNNED);
                }
                return false;
            }
        }

        if (ballObj.IsCaptured() == false)
        {
            // Captures only in idle or tongue states, only with an empty mouth, and only when the
            // ball has no special owner. A BallGrabObj sets hasOtherBallObj instead of hasBall.
            if (currentState == STATE_IDLE || currentState == STATE_PRE_TONGUE_GRAB || 
                currentState == STATE_TONGUE_GRAB)
            {
                if (hasBall == false && hasOtherBallObj == false && ballObj.specialOwnerObj == null)
                {
                    SetState(STATE_GRAB);
                    ballObj.SetCapturedExternal(this);
                    myBallObj = ballObj;
                    if (ballObj is BallGrabObj == false)
                    {
                        hasBall = true;
                    }
                    else
                    {
                        hasOtherBallObj = true;
                    }
                }
            }
        }

        return base.BallBumped(ballObj);
    }

    /// <summary>
    /// Any positive damage is reported as a hit. A stun needs damage that carries type 56 and a
    /// gopher that is neither underground nor already stunned.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        bool successHit = false;
        if (damageInfo.damageAmount > 0)
        {
            if (damageInfo.damageAmount > 0 && damageInfo.HasDamage(56) == true &&
                currentState != STATE_UNDERGROUND && currentState != STATE_STUNNED)
            {
                SetState(STATE_STUNNED);
            }
            successHit = true;
        }
        return successHit;
    }

    /// <summary>
    /// A boosting attack stuns the gopher and crashes the player, except when the player is in
    /// subState 17. The base handler runs in every case.
    /// </summary>
    public override bool PlayerBumped(Player bumpPlayer)
    {
        if (currentState != STATE_UNDERGROUND && currentState != STATE_STUNNED &&
            bumpPlayer.IsBoostingAttack() == true)
        {
            if (bumpPlayer.subState != 17)
            {
                throwAngle = AngleToObj(bumpPlayer.pos);
                SetState(STATE_STUNNED);
                bumpPlayer.CrashedBlock(false);
            }
        }

        return base.PlayerBumped(bumpPlayer);
    }

    /// <summary>
    /// Launches one looping particle above the head each stunnedFxTimer period, unless particles
    /// are at the lowest option.
    /// </summary>
    protected void UpdateStunned(float timestep)
    {
        stunnedFxTimer.update(timestep);
        if (stunnedFxTimer.isReady() == true)
        {
            stunnedFxTimer.reset();

            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
            {
                FxInfoPack.staticPack.Clear();
                scrapVec1.set(pos);
                scrapVec1.y -= stunnedFxYOfs;
                FxInfoPack.staticPack.startPos.set(scrapVec1);
                FxInfoPack.staticPack.spawnRangeX = 50 * 0.5f;
                FxInfoPack.staticPack.spawnRangeY = 10f;
                FxInfoPack.staticPack.speedAdd = 0.03f;
                FxInfoPack.staticPack.speedMin = 0.05f;
                FxInfoPack.staticPack.launchAngleRange = 50f;
                FxInfoPack.staticPack.velLaunchAngle = 270f;
                FxInfoPack.staticPack.newIdleAnimIndex = 29;
                FxInfoPack.staticPack.newLoopingAnim = true;
                FxInfoPack.staticPack.lifetime = 2000;
                FxInfoPack.staticPack.startScale = 2f;
                FxInfoPack.staticPack.endScale = 3f;
                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }

    /// <summary>
    /// No dirt appears at the lowest particle option. Above PARTICLE_OPTION_SOME three chunks are
    /// launched, otherwise one.
    /// </summary>
    public static void DrawDirtChunks(Vec2 passPos)
    {
        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(passPos);
            FxInfoPack.staticPack.speedAdd = 0.4f;
            FxInfoPack.staticPack.speedMin = 0.1f;
            FxInfoPack.staticPack.decelSpeed = 0.0009f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
            FxInfoPack.staticPack.spinSpeedMin = 0.05f;
            FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
            FxInfoPack.staticPack.speedAddZ = 0.7f;
            FxInfoPack.staticPack.speedMinZ = 0.5f;
            FxInfoPack.staticPack.zPercentJump = 0.35f;
            FxInfoPack.staticPack.launchAngleRange = 360;
            FxInfoPack.staticPack.newIdleAnimIndex = 59;
            FxInfoPack.staticPack.playSpeed = 0.1f;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;
            FxInfoPack.staticPack.startScale = 2f;
            FxInfoPack.staticPack.endScale = 0f;
            FxInfoPack.staticPack.lifetime = 2000;
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxChunksGeneral.LaunchGroupSpread(3);
            }
            else
            {
                FxChunksGeneral.LaunchGroupSpread(1);
            }
        }
    }

    /// <summary>
    /// Body and head shadows are drawn with different shadow offsets, matching the two-piece
    /// sprite.
    /// </summary>
    public override void DrawShadow()
    {
        DrawSpriteAnimationCameraShadow(1, bodyAnim, shadowOfsHigh);
        DrawSpriteAnimationCameraShadow(1, currentAnimation, shadowOfsExtraHigh);
    }

    public override void Draw()
    {
        if (currentState == STATE_UNDERGROUND)
        {
            return;
        }

        // Stacks the shadow, the body at pos + bodyOfs, and the head at pos + headOfs shifted by
        // the stun sway, in that order.
        if (currentState != STATE_UNDERGROUND || currentLevel.ghostingOn == true)
        {
            DrawShadow();
            scrapDrawVec1.set(bodyOfs);
            scrapDrawVec1.add(pos);
            bodyAnim.Draw(0, scrapDrawVec1, angle, origin, scale, color);
            scrapDrawVec1.set(headOfs.x + stunnedX, headOfs.y);
            scrapDrawVec1.add(pos);
            currentAnimation.Draw(0, scrapDrawVec1, angle + stunnedHeadAngle, origin, scale, color);

            if (currentState == STATE_PRE_TONGUE_GRAB || currentState == STATE_TONGUE_GRAB)
            {
                // The tongue sprite is centred halfway along its stretched length, so it starts at
                // the mouth: for example, scale 3 puts the centre 0.5 * 3 * 32 = 48 units out
                // along tongueAngle.
                scrapDrawVec1.set(0.5f * tongueScaleX * tongueOfsX, 0f);
                MathHelp.RotateVector(scrapDrawVec1, MathHelp.toRadians(tongueAngle));
                scrapDrawVec1.add(headOfs);
                scrapDrawVec1.add(tongueOfs);
                scrapDrawVec1.add(pos);
                scrapDrawVec2.set(tongueScaleX, defaultScale);
                tongueAnim.Draw(0, scrapDrawVec1, tongueAngle, origin, scrapDrawVec2, color);
            }

            if (myBallObj != null)
            {
                //Doing separate checks to control when the ball should be drawn.
                if (currentLevel.ghostingOn == true)
                {
                    myBallObj.specialOwnerDraw = true;
                    float ghostFrac = ghostTime / ghostTimeMax;
                    myBallObj.Green(ghostFrac);
                    myBallObj.Scale(4);
                    myBallObj.Draw();
                    myBallObj.Scale(scale.x);
                    myBallObj.Green(1f);
                    myBallObj.specialOwnerDraw = false;
                }
                else
                {
                    // Without ghosting, the held ball is hidden while the gopher digs in or out.
                    if (currentState != STATE_DIG_DOWN && currentState != STATE_DIG_OUT)
                    {
                        myBallObj.specialOwnerDraw = true;
                        myBallObj.Draw();
                        myBallObj.specialOwnerDraw = false;
                    }
                }
            }
        }
    }

    public override void EditorDraw()
    {
        //Draw sprite of a Gopher to place.
        DrawSpriteAnimationCamera(0, currentAnimation);

        // Once per arrowUpdateTimer period, rebuilds the list of up to 10 live holes in the same
        // group, skipping holes still being placed. If none is found, the editor owner is flagged
        // with isOnTopOfObject.
        if (arrowUpdateTimer.isReady() == true)
        {
            arrowUpdateTimer.reset();
            editOwner.isOnTopOfObject = false;
            incrementer = 0;
            for (int i = 0; i < FloorGopherHole.objList.Length; i++)
            {
                if (FloorGopherHole.objList[i] != null &&
                    FloorGopherHole.objList[i].Deleted() == false &&
                    FloorGopherHole.objList[i].groupNumber == claimingGroup &&
                    (FloorGopherHole.objList[i].editOwner is EditorObjToPlace) == false)
                {
                    if (incrementer < arrowPos.Length)
                    {
                        arrowPos[incrementer].set(FloorGopherHole.objList[i].pos);
                        incrementer += 1;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (incrementer == 0)
            {
                editOwner.isOnTopOfObject = true;
            }
        }

        // The arrows come from the cached list every frame, between rebuilds.
        for (int i = 0; i < incrementer; i++)
        {
            PigGameBase.debugDraw.DrawArrow(pos, arrowPos[i], 1f, 0.3f, 0.3f);
        }

        MidGame.fontDrawerEditor.SetColor(1f, 1f, 1f, Alpha());
        // The group label is drawn at half the gopher's scale, and the font scale is set back to 1
        // afterwards.
        scrapDrawVec1.set(pos.x, pos.y);
        scrapDrawVec2.set(scale);
        scrapDrawVec2.multiply(0.5f);
        MidGame.fontDrawerEditor.Clear();
        MidGame.fontDrawerEditor.AppendFormatLocal("Group:{0}", new object[] { claimingGroup });
        MidGame.fontDrawerEditor.Scale(scrapDrawVec2);
        MidGame.fontDrawerEditor.drawString(scrapDrawVec1.x, scrapDrawVec1.y, 1f, 1f, 1f,
            2f, 5f);
        MidGame.fontDrawerEditor.Scale(1f);
    }

    /// <summary>
    /// Appends the group, starts-with-ball and ball-type fields after the base data, in the same
    /// order LoadLevelData reads them back.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int i = 0;

        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = SaveVerbose(saveStr, editorNames[i], verbose);
        saveStr = EditObj.saveValue(saveStr, claimingGroup);
        i++;
        saveStr = SaveVerbose(saveStr, editorNames[i], verbose);
        saveStr = EditObj.saveValue(saveStr, startsWithBall);
        i++;
        saveStr = SaveVerbose(saveStr, editorNames[i], verbose);
        saveStr = EditObj.saveValue(saveStr, ballType);
        i++;

        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);

        // Files older than format 36 get group 1. Below 38, startsWithBall and ballType are not
        // read and keep their current values.
        claimingGroup = 1;
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 36)
        {
            LoadVerbose(scanner, verbose);
            claimingGroup = LoadInt(scanner);
        }

        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 38)
        {
            LoadVerbose(scanner, verbose);
            startsWithBall = LoadBoolean(scanner);
            LoadVerbose(scanner, verbose);
            ballType = LoadInt(scanner);
        }
    }

    /// <summary>
    /// Adds one button per editor field in editorNames order, advancing the shared infoIndex.
    /// InfoBoxUpdateExtra reads them at the fixed indexes 8, 9 and 10, so they must land in those
    /// slots.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int i = 0;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;

        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;

        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_CLAIMING_GROUP], claimingGroup);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_STARTS_WITH_BALL], startsWithBall);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_BALL_TYPE], ballType);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_CLAIMING_GROUP:
                claimingGroup = inputButton.GetInt();
                break;
            case EDITOR_STARTS_WITH_BALL:
                startsWithBall = inputButton.GetBoolean();
                break;
            case EDITOR_BALL_TYPE:
                ballType = inputButton.GetInt();
                break;
        }
    }

    /// <summary>
    /// Copies only the three editor fields on top of the base copy. The cast requires src to be a
    /// MobGopherObj.
    /// </summary>
    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        MobGopherObj asset = (MobGopherObj)src;
        claimingGroup = asset.claimingGroup;
        startsWithBall = asset.startsWithBall;
        ballType = asset.ballType;
    }
}
