/*
 * Runs one diner pillbug: it sits at a chair, scans a short line in front of it for a fully
 * prepared sushi plate, holds that plate bobbing in front while eating for a fixed time, then
 * empties the plate and sits again. Instances come from two fixed pools, one for gameplay and one
 * for the level editor, and LaunchObj hands out the first deleted slot the current level accepts.
 * StaticLoad must run before any LaunchObj call, and the sprite sheet must be loaded before
 * LoadContent builds the animations. SetState picks the animation, flip and sound for each state,
 * and Update drives the sitting and eating states. Most damage, ball and collision reactions
 * replace the diner with a PillBugOnFoot at the same spot and delete the diner; SetDeleted frees
 * any claimed chair and held plate.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public sealed class PillBugDiner : PillBugBase
{
    /// <summary>
    /// Shared by every instance; StaticLoad creates it once, before the pools are built, because
    /// LoadContent passes it to each SpriteAnim.
    /// </summary>
    private static SpriteSheet spriteSheet;
    private static SpriteAnimShared[] spriteAnimShared;
    /// <summary>
    /// Base scale for both axes; the x scale is negated, not changed in size, to mirror the sprite
    /// when facing left.
    /// </summary>
    public static float defaultScale = 3.1f;

    /// <summary>
    /// Facing offsets are added to a base animation index, so top=0, bottom=1 and both sides=2
    /// select the up, down and side variants; left (3) is folded into right by PlayAnimBySide.
    /// </summary>
    const int FACING_TOP_OFFSET = 0;
    const int FACING_BOT_OFFSET = 1;
    const int FACING_SIDE_OFFSET = 2;
    const int FACING_RIGHT_OFFSET = 2;
    const int FACING_LEFT_OFFSET = 3;
    const int SITTING_OFFSET = 0;
    const int EATING_OFFSET = 3;

    /// <summary>
    /// Sitting animations use indices 0 to 2 and eating animations 3 to 5, so base plus facing
    /// offset lands in the right group; the array holds ANIMS_MAX slots, and LoadContent fills only
    /// these six.
    /// </summary>
    const int ANIMS_SITTING_UP = 0;
    const int ANIMS_SITTING_DOWN = 1;
    const int ANIMS_SITTING_SIDE = 2;
    const int ANIMS_EATING_UP = 3;
    const int ANIMS_EATING_DOWN = 4;
    const int ANIMS_EATING_SIDE = 5;
    const int ANIMS_MAX = 9;

    public const int STATE_SITTING = 101;
    public const int STATE_EATING = 102;
    // set by a bug that walks up to a free chair, just before it sits down there
    public const int STATE_WALK_INTO_FRAME = 103;
    const int IGNORE_FLAG_NONE = 0;

    /// <summary>
    /// Size of each of the two pools, so at most 100 diners can be live in gameplay and 100 in the
    /// editor at once.
    /// </summary>
    public const int objMax = 100;
    /// <summary>
    /// Points at whichever pool the last StaticLoad or LaunchObj call worked on; LaunchObj
    /// reassigns it before every search.
    /// </summary>
    static PillBugDiner[] objList;
    static PillBugDiner[] objListGame;
    static PillBugDiner[] objListEditor;
    public WallBleacher targetChair;
    /// <summary>
    /// Distance from the diner's position to the held plate's centre along the facing axis while
    /// eating.
    /// </summary>
    static float plateOffsetDist = 48f;
    public SushiPlate grabbedPlate;
    public float playSpeed = 1f;
    private float subStateTimer;
    /// <summary>
    /// Handle of the looping eating sound; zero means no loop is playing, which onPause and
    /// UpdateEatSound both test.
    /// </summary>
    private long loopSoundId;
    private int eatingSoundId;
    private int facingSide = FACING_SIDE_OFFSET; // Uses FACING_XXXX_OFFSET above but should be looked up at the time of sitting based on the angle of the chair
    /// <summary>
    /// How long the eating state lasts, compared against currentStateTime in Update before the
    /// plate is emptied.
    /// </summary>
    private float eatingWaitTime = 6000f;

    /// <summary>
    /// Limits reactions to other pillbugs to one per 3000 units of timer time; reset only when a
    /// usable hit normal is found.
    /// </summary>
    private DelayTimer pillbugHitTimer = new DelayTimer(3000f);
    private DelayTimer targetTestTimer = new DelayTimer(500f);
    /// <summary>
    /// Unit vector pointing from the last pillbug that hit this one toward this one.
    /// </summary>
    private Vec2 lastNormalHit = new Vec2();
    /// <summary>
    /// Period between squish pulses while eating.
    /// </summary>
    private DelayTimer squishExtraTimer = new DelayTimer(200f);

    /// <summary>
    /// Builds one pool entry; StaticLoad calls LoadContent on it right after. hitWidthSquared comes
    /// to 30 × 30 = 900.
    /// </summary>
    public PillBugDiner()
    {
        classType = 174;
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32; // Adjust for non square pixels
        cellHeight = 32;
        hitWidthHalf = 30f;
        hitHeightHalf = 30f;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        worldType = 4;

        // Speed expressed per thousandth of the 400 figure, giving 0.4 per time unit.
        flySpeed = 400.00f /1000f;

        collIgnoreFlags = IGNORE_FLAG_NONE;
    }

    // Init
    public override void SetState(int newState)
    {
        // Every state change turns collision back on and restarts the state clock at zero, which
        // the eating timeout depends on.
        CollOn(true);
        lastSpitterObj = null;
        currentState = newState;
        currentStateTime = 0f;
        if (newState != STATE_EATING) onPause(); // Leaving eating stops the eating loop
        
        // Reapplies the mirror from the current facing, so a diner seated facing left keeps its
        // flip across state changes.
        if(facingSide == FACING_LEFT_OFFSET)
        {
            Scale(-defaultScale, defaultScale);
        }
        else
        {
            Scale(defaultScale, defaultScale);
        }

        switch (currentState)
        {
            case STATE_SITTING:
                vel.set(0f);
                // PlayAnimBySide adds the facing offset, so this resolves to SITTING_UP,
                // SITTING_DOWN or SITTING_SIDE.
                PlayAnimBySide(ANIMS_SITTING_UP);

                break;
            case STATE_EATING:
                // The loop sound is started only when the diner is visible; if it is off screen
                // loopSoundId stays zero and UpdateEatSound does nothing.
                if(OnScreen() == true)
                {
                    // Stops any loop left from an earlier eat before a new one replaces the
                    // handle.
                    StopSound(loopSoundId);

                    float soundVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                    // Rand.Next(3) yields 0, 1 or 2, so one of three consecutive sound ids
                    // starting at BUG_EAT_SOUND1 is chosen.
                    eatingSoundId = MidGame.BUG_EAT_SOUND1 + CalnoLioBase.Rand.Next(3); // Random select between 3 sound effects
                    loopSoundId = PlaySound(eatingSoundId, soundVolume);
                }

                PlayAnimBySide(ANIMS_EATING_UP);
                break;

            case STATE_PLAYER_HIT:
                break;
            case STATE_WALL_HIT_WAIT:
                break;
            // Hand-off to an on-foot pillbug: the diner is deleted even if the on-foot pool
            // returns null, in which case the bug just disappears.
            case STATE_STUNNED:
                {
                    PillBugOnFoot myPillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
                    if (myPillBugOnFoot != null)
                        myPillBugOnFoot.StunMeBasic();
                    SetDeleted();
                }
                break;
            // BarfedOn spawns a traumatized on-foot bug and deletes this diner.
            case STATE_TRAUMATIZED: 
                BarfedOn();
                break;
            // Same hand-off as stunned, but the on-foot bug is put into the darted state itself.
            case STATE_DARTED:
                {
                    PillBugOnFoot myPillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
                    if (myPillBugOnFoot != null)
                        myPillBugOnFoot.SetState(STATE_DARTED);
                    SetDeleted();
                }
                break;
            case STATE_DRUNK:
                break;
            // BurnMe hands the burn to an on-foot bug and deletes this diner.
            case STATE_ON_FIRE:
                BurnMe();
                break;
            // The on-foot bug takes the knocked-up state; the diner is removed.
            case STATE_KNOCKED_UP:
                {
                    PillBugOnFoot myPillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
                    if (myPillBugOnFoot != null)
                        myPillBugOnFoot.SetState(STATE_KNOCKED_UP);
                    SetDeleted();
                }
                break;
        }
    }

    /// <summary>
    /// Picks the facing variant of a base animation. Example: facingSide 3 (left) is folded to 2,
    /// so PlayAnimBySide(ANIMS_EATING_UP) plays index 3 + 2 = 5, the side eating animation, and the
    /// negative x scale mirrors it.
    /// </summary>
    public void PlayAnimBySide(int basePassedAnim)
    {
        int animOffsetFacingIndex = facingSide;

        if(animOffsetFacingIndex == FACING_RIGHT_OFFSET || animOffsetFacingIndex == FACING_LEFT_OFFSET) animOffsetFacingIndex = FACING_RIGHT_OFFSET; // Because the flip will be on the x-axis the right left animations are the same

        PlayAnim(basePassedAnim + animOffsetFacingIndex, playSpeed);
    }

    // Only called at start of game
    public static void StaticLoad()
    {
        // Load up texture sheet
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/playeranims.png");
        }

        // Allocate two sets of pillbugs, one for game play use and
        // one for level editor use
        if (objListGame == null)
        {
            // Allocate game play objects
            objListGame = new PillBugDiner[objMax];
            // Constructor then LoadContent for each slot, so every pooled object already has its
            // animations built.
            for (int i = 0; i < objListGame.Length; ++i)
            {
                objListGame[i] = new PillBugDiner();
                objListGame[i].LoadContent();
            }
            // Allocate level editor objects
            objListEditor = new PillBugDiner[objMax];
            for (int i = 0; i < objListEditor.Length; ++i)
            {
                objListEditor[i] = new PillBugDiner();
                objListEditor[i].LoadContent();
            }
        }
        // Flag all pillbugs as deleted
        objList = objListGame;
        for (int i = 0; i < objList.Length; ++i)
            objList[i].SetDeleted();
        // Leaves objList pointing at the editor pool; LaunchObj reselects the pool anyway.
        objList = objListEditor;
        for (int i = 0; i < objList.Length; ++i)
            objList[i].SetDeleted();
    }

	/// <summary>
	/// Cuts six two-frame 32×32 animations from the sheet. The sitting row is at y 864 with up,
	/// down and side starting at x 288, 352 and 416 (each advance is 2 × 32 = 64); the eating row
	/// repeats those x positions at y 992.
	/// </summary>
	public override void LoadContent()
	{
        cellWidth = 32; // Adjust for non squared pixels, the height is native but the width isn't
        cellHeight = 32;

        int startXSL = 288;
        int startYSL = 864;
        int numFramesSL = 2;

        int animIndex = ANIMS_SITTING_UP;

        anims[animIndex] = new SpriteAnim(
            spriteAnimShared[animIndex],
            animIndex,
            true,
            spriteSheet,
            cellWidth,
            cellHeight,
            0,
            new Point(startXSL, startYSL), // Move up
            numFramesSL,
            animTimePerFrame);
        startXSL += (numFramesSL * cellWidth);

        animIndex = ANIMS_SITTING_DOWN;
        anims[animIndex] = new SpriteAnim(
            spriteAnimShared[animIndex],
            animIndex,
            true,
            spriteSheet,
            cellWidth,
            cellHeight,
            0,
            new Point(startXSL, startYSL),
            numFramesSL,
            animTimePerFrame);
        startXSL += (numFramesSL * cellWidth);
        
        animIndex = ANIMS_SITTING_SIDE;
        anims[animIndex] = new SpriteAnim(
            spriteAnimShared[animIndex],
            animIndex,
            true,
            spriteSheet,
            cellWidth,
            cellHeight,
            0,
            new Point(startXSL, startYSL),
            numFramesSL,
            animTimePerFrame);



        // Returns to the first column on the eating row so each eating animation lines up under
        // its sitting counterpart.
        startXSL = 288;
        startYSL = 992;

        animIndex = ANIMS_EATING_UP;
        anims[animIndex] = new SpriteAnim(
            spriteAnimShared[animIndex],
            animIndex,
            true,
            spriteSheet,
            cellWidth,
            cellHeight,
            0,
            new Point(startXSL, startYSL), // Move up
            numFramesSL,
            animTimePerFrame);
        startXSL += (numFramesSL * cellWidth);

        animIndex = ANIMS_EATING_DOWN;
        anims[animIndex] = new SpriteAnim(
            spriteAnimShared[animIndex],
            animIndex,
            true,
            spriteSheet,
            cellWidth,
            cellHeight,
            0,
            new Point(startXSL, startYSL),
            numFramesSL,
            animTimePerFrame);
        startXSL += (numFramesSL * cellWidth);
        
        animIndex = ANIMS_EATING_SIDE;
        anims[animIndex] = new SpriteAnim(
            spriteAnimShared[animIndex],
            animIndex,
            true,
            spriteSheet,
            cellWidth,
            cellHeight,
            0,
            new Point(startXSL, startYSL),
            numFramesSL,
            animTimePerFrame);


        // Placeholder position; Launch overwrites it when the object is handed out.
        pos.x = 600;
        pos.y = 600;
        Scale(defaultScale);
        // Origin below centre, so the drawn sprite sits lower on the diner's position.
        origin.set(0.5f, 0.6f); // Move toward the bottom of the pillbug sprite
	}


    // Create new object with a starting position
    public static PillBugDiner LaunchObj(Vec2 newSpawnPos)
    {

        // Check which object list is being used
        if (PigGameBase.editorActive == true)
            objList = objListEditor;
        else
            objList = objListGame;

        // Search for deleted object
        for (int i = 0; i < objList.Length; ++i)
        {
            if (objList[i].Deleted() == true && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].Launch(newSpawnPos);
                return objList[i]; // Return reference to object
            }
        }

        return null; // Return non valid object index
    }

    // Passed a line read in from a level data file, use the StringReader scanner to get the data you want
    // This is for loading from a file
    public static PillBugDiner LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;

        // Search for deleted object
        for (int i = 0; i < objList.Length; ++i)
        {
            if (objList[i].Deleted() == true && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                // Load the data from the start, parsing
                objList[i].LoadLevelData(scanner, verbose);
                // Launch the object
                objList[i].Launch(objList[i].pos); // use this pos because the load will be restoring the pos

                return objList[i]; // Return reference to object
            }
        }

        return null; // Return non valid object index
    }
  
    /// <summary>
    /// Diners cannot be eaten by the pig.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }
    /// <summary>
    /// Resets a pooled slot for reuse at newPos: collision rectangle, hit bookkeeping, facing to
    /// the side, and the sitting state. facingSide is set before SetState so the scale comes out
    /// unflipped.
    /// </summary>
    public void Launch(Vec2 newPos)
	{
        specialAttribute = 20;

        Spawn();
        partType = -1;
        pos.set(newPos);
        // The collision rectangle is rebuilt from the new position before UpdateCollExtents reads
        // it.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        stuckInsideSameCount = 0;
        hadPlayerCollision = false;

        defaultScaleX = defaultScale;

        lastNormalHit.set(0f);

        lastHitPillBug = null;

        onTopWall = false;

        CollOn(true);
        vel.set(0f);
        facingSide = FACING_SIDE_OFFSET;
        SetState(PillBugDiner.STATE_SITTING);

        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);

        // Outside the editor the chair and plate references are cleared so a reused slot does not
        // carry links from its previous life.
        if (PigGameBase.editorActive == false)
        {
            targetChair = null;
            grabbedPlate = null;
            PlayAnimBySide(ANIMS_SITTING_UP);
        }
        else
        {
            PlayAnimBySide(ANIMS_SITTING_UP);
        }

        angle = 0f;
        // Volume falloff range used by GetVolumeFromCamera for the eating sound.
        soundMaxDist = 800f;
        soundFullVolume = 200f;
	}

    // Called from player when colliding with
    public override void KnockMeOutOfWay(PigGameObj damagerObj)
    {
        //Try to move me out the way a bit
        PillBugOnFoot myPillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
        if (myPillBugOnFoot != null)
            myPillBugOnFoot.SpitMe(damagerObj, true, 0);
        SetDeleted();
    }

    public override void BurnMe()
    {
        PillBugOnFoot myPillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
        if (myPillBugOnFoot != null)
            myPillBugOnFoot.BurnMe();
        SetDeleted();
    }

    /// <summary>
    /// Passes the flattening object on to a fresh on-foot bug; unlike SetState, this bypasses the
    /// state switch so the effect happens at once.
    /// </summary>
    public void FlattenMe(PigGameObj hitObj)
    {
        PillBugOnFoot myPillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
        if (myPillBugOnFoot != null)
            myPillBugOnFoot.FlattenMe(hitObj);
        SetDeleted();
    }

    /// <summary>
    /// The held plate is passed as the barfing object SICK_COUNT_MAX times while grabbedPlate is
    /// still set; SetDeleted afterwards clears it and resets the plate to empty. Nothing is
    /// repeated if the on-foot pool is full.
    /// </summary>
    public void plateBarf()
    {
        PillBugOnFoot myPillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
        for (int i = 0; myPillBugOnFoot != null && i < SICK_COUNT_MAX; ++i)
        {
            myPillBugOnFoot.BarfedOn(Vec2.ZERO, pos, grabbedPlate, null);
        }
        SetDeleted();
    }

    public void BarfedOn() // For debug method call
    {
        BarfedOn(Vec2.ZERO, pos, null, null);
    }
    /// <summary>
    /// Ignores the normal, hit position and barfer; any barf hit swaps the diner for a traumatized
    /// on-foot bug.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
        // Throw up an on foot pill bug
        PillBugOnFoot myPillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
        if (myPillBugOnFoot != null)
            myPillBugOnFoot.SetState(STATE_TRAUMATIZED);
        SetDeleted();
    }

    /// <summary>
    /// Returns true when it handled the hit. An instigator with classType 813 always darts the
    /// diner. Otherwise positive damage is matched against the flags in the order written, and only
    /// the first match acts; positive damage with no matching flag still returns true without any
    /// change.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        bool returnValue = false;

        if (damageInfo.instigator != null && damageInfo.instigator.classType == 813)
        {
            SetState(PillBugDiner.STATE_DARTED);
            returnValue = true;
        }
        else if (damageInfo.damageAmount > 0)
        {
            if(damageInfo.HasDamage(64) == true)
            {
                SetState(STATE_KNOCKED_UP);
            }
            else if (damageInfo.HasDamage(8) == true)
            {
                BurnMe();
            }
            else if (damageInfo.HasDamage(256) == true)
            {
                FlattenMe(damageInfo.damager); // Don't send state, sometimes it's a fall (license plate crush), kill me dead immediately
            }
            else if (damageInfo.HasDamage(56) == true)
            {
                SetState(STATE_STUNNED);
            }
            else if (damageInfo.HasDamage(2) == true)
            {
               SetState(STATE_KNOCKED_UP);
            }
            returnValue = true;
        }

        return returnValue;
    }

	/// <summary>
	/// Diners ignore player contact tests and wall bounces.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
    }

	public override void HitWallBounce(CollHit collHit)
	{
	}

    public Vec2 VecFromFacing()
    {
        return VecFromFacing(facingSide);
    }

    // Fills an appropriate vector to be used as the normal a bar hit produces
    public Vec2 VecFromFacing(int facingSidePassed)
    {
        PigGameObj.scrapVec1.set(0f);
        switch (facingSidePassed)
        {
            case FACING_TOP_OFFSET:
                PigGameObj.scrapVec1.set(0f, -1f);
                break;
            case FACING_BOT_OFFSET:
                PigGameObj.scrapVec1.set(0f, 1f);
                break;
            case FACING_RIGHT_OFFSET:
                PigGameObj.scrapVec1.set(1f, 0f);
                break;
            case FACING_LEFT_OFFSET:
                PigGameObj.scrapVec1.set(-1f, 0f);
                break;
        }
        return PigGameObj.scrapVec1;
    }

    /// <summary>
    /// Reacts only to three ball attributes. For attribute 1 the hit normal is the ball velocity
    /// reversed: a ball moving at (3, 0) gives (-3, 0). Other attributes are ignored.
    /// </summary>
    public override void BallHit(BallObj otherBallObj) // Cover in sauce
    {
        if (otherBallObj.specialAttribute == 1)
        {
            PigGameObj.scrapVec1.set(otherBallObj.vel);
            PigGameObj.scrapVec1.negate();
            BarfedOn(PigGameObj.scrapVec1, pos, otherBallObj, null);
        }
        else if (otherBallObj.specialAttribute == 29) // player boink ball
        {
            // The drunk state has no setup in SetState, so this only changes currentState and
            // resets the state clock.
            SetState(STATE_DRUNK);
        }
        else if (otherBallObj.specialAttribute == 36)
        {
            BurnMe();
        }
    }

    /// <summary>
    /// Records the hit at most once per pillbug timer period. Example: self at (10, 0), other at
    /// (0, 0) gives normal (1, 0) and a flash at the midpoint (5, 0). When both positions coincide
    /// no normal exists and the timer is not reset, so the next contact can try again.
    /// </summary>
    public override void OtherPillbugHit(PillBugBase otherPillbug)
    {
        if(pillbugHitTimer.isReady() == true)
        {
            lastHitPillBug = otherPillbug;

            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.subtract(otherPillbug.pos);
            if(PigGameObj.scrapVec1.isZero() == false)
            {
                lastNormalHit.set(PigGameObj.scrapVec1);
                lastNormalHit.normalize();
                pillbugHitTimer.reset();

                // Flash effects near collision point
                PigGameObj.scrapVec1.set(pos);
                PigGameObj.scrapVec1.add(otherPillbug.pos);
                PigGameObj.scrapVec1.multiply(0.5f);
                PillBugBase.FlashEffects(PigGameObj.scrapVec1);
            }
        }

        // The knock-out checks run on every contact regardless of the hit timer.
        if(otherPillbug.classType == 94 && otherPillbug.currentState == PillBugBallerina.STATE_SPINNING) // Special case, knock this pillbug out of way
        {
            KnockMeOutOfWay(otherPillbug);
        }
        else if(otherPillbug.currentState == STATE_FLYING_FACE_FORWARD)
        {
            KnockMeOutOfWay(otherPillbug); 
        }
    }

    /// <summary>
    /// The diner is deleted only if the eight-ball pool produced a ball; otherwise it stays as it
    /// is.
    /// </summary>
    void ConvertToSpaceBall()
    {
        EightBall spaceEight = EightBall.LaunchObj(pos.x, pos.y, 0f, 0f, 0f, false, 5, null);
        if (spaceEight != null)
        {
            // Don't make a sound if the sauce ball is off screen
            if (OnScreen() == true)
            {
                PlaySound(MidGame.GLUTTON_BALL_CONVERT_SOUND);
            }
            spaceEight.ConvertToPillbugSpaceBall(barfBlobCount);
            // Gives the new ball a small random push so it does not sit perfectly still.
            MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 0.1f);
            spaceEight.AddExternalVelocity(PigGameObj.scrapVec1);
            FlashEffects(pos);
            // Expire this object
            SetDeleted();
        }
    }

    /// <summary>
    /// Hands a new ball straight to the player's mouth and deletes the diner; nothing happens if
    /// the ball pool is exhausted.
    /// </summary>
    void ConvertToBallInPigMouth(Player playerObj) // this is for the dev cheat
    {
        EightBall plainEight = EightBall.LaunchObj(pos.x, pos.y, 0f, 0f, 0f, false, 5, null);
        if (plainEight != null)
        {
            // Don't make a sound if the sauce ball is off screen
            if (OnScreen() == true)
            {
                PlaySound(MidGame.GLUTTON_BALL_CONVERT_SOUND);
            }
            playerObj.EatThisBall(plainEight);

            // With no sickness the earlier barfBlobCount is kept; otherwise it becomes sickCount ×
            // barfBlobMod.
            if (sickCount > 0)
            {
                barfBlobCount = sickCount * barfBlobMod;
            }
            plainEight.ConvertToPillbugInPigMouth(barfBlobCount, currentState == STATE_BARFING_BIG);
            // Expire this object
            SetDeleted();
        }
    }

    /// <summary>
    /// Maps the chair angle in degrees to a facing: [45, 135) faces down, [135, 225) faces left
    /// with the sprite mirrored, [225, 315) faces up, and anything else, including negatives and
    /// 315 or more, faces right. Example: angle 180 gives left and x scale -3.1. The chair must be
    /// a WallBleacher because of the cast, and it is marked claimed until SetDeleted releases it.
    /// </summary>
    public void DoSitDown(PigGameObj myNewChair)
    {
        float facingAngle = myNewChair.angle;

        if (facingAngle >= 45.0f && facingAngle < 135.0f)
        {
            facingSide = FACING_BOT_OFFSET;
            Scale(defaultScale, defaultScale);
        }
        else if(facingAngle >= 135.0f && facingAngle < 225.0f)
        {
            facingSide = FACING_LEFT_OFFSET;
            Scale(-defaultScale, defaultScale);
        }
        else if (facingAngle >= 225.0f && facingAngle < 315.0f)
        {
            facingSide = FACING_TOP_OFFSET;
            Scale(defaultScale, defaultScale);
        }
        else
        {
            facingSide = FACING_RIGHT_OFFSET;
            Scale(defaultScale, defaultScale);
        }

        targetChair = (WallBleacher)myNewChair;
        targetChair.isClaimed = true;
        // The diner snaps onto the chair position, which SittingUpdate then searches forward from.
        pos.set(myNewChair.pos);

        SetState(PillBugDiner.STATE_SITTING);
    }

    void HitWallReaction(PigGameObj hitBlock)
    {
    }

	public override bool HitPlayerCheck(Player player)
    {
        return false;
    }

    /// <summary>
    /// Releases the chair claim and returns the held plate to its default scale and empty state
    /// before the base deletion. The final SetState stops the eating loop sound through onPause,
    /// since the new state is not eating.
    /// </summary>
    public override void SetDeleted()
    {
        if (targetChair != null)
        {
            targetChair.isClaimed = false;
            targetChair = null;
        }

        if(grabbedPlate != null)
        {
            grabbedPlate.isGrabbed = false;
            grabbedPlate.scale.set(SushiPlate.defaultScale);
            grabbedPlate.SetState(SushiPlate.STATE_EMPTY); // Reset the plate, it could be half eaten
            grabbedPlate = null;
        }

        base.SetDeleted();

        SetState(STATE_DELETED);
    }

    /// <summary>
    /// Casts a 64-unit line held 64 units ahead of the diner across its facing. Example: facing
    /// down at (100, 100) the line runs from (68, 164) to (132, 164); facing right it runs from
    /// (164, 132) to (164, 68). The hit is cast to SushiPlate only after its classType is confirmed
    /// as 166. Returns true once a plate is grabbed.
    /// </summary>
    private bool SittingUpdate()
    {
        PigGameObj.scrapVec1.set(pos);
        PigGameObj.scrapVec2.set(pos);

        float searchSideDist = 32.0f;
        float searchForwardDist = 64.0f;

        switch (facingSide)
        {
            case FACING_TOP_OFFSET:
                PigGameObj.scrapVec1.set(pos.x - searchSideDist, pos.y - searchForwardDist);
                PigGameObj.scrapVec2.set(pos.x + searchSideDist, pos.y - searchForwardDist);
                break;
            case FACING_BOT_OFFSET:
                PigGameObj.scrapVec1.set(pos.x - searchSideDist, pos.y + searchForwardDist);
                PigGameObj.scrapVec2.set(pos.x + searchSideDist, pos.y + searchForwardDist);
                break;
            case FACING_LEFT_OFFSET:
                PigGameObj.scrapVec1.set(pos.x - searchForwardDist, pos.y + searchSideDist);
                PigGameObj.scrapVec2.set(pos.x - searchForwardDist, pos.y - searchSideDist);
                break;
            case FACING_RIGHT_OFFSET:
                PigGameObj.scrapVec1.set(pos.x + searchForwardDist, pos.y + searchSideDist);
                PigGameObj.scrapVec2.set(pos.x + searchForwardDist, pos.y - searchSideDist);
                break;
        }

        PigGameBase.debugDraw.DrawLine(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 1f, 1f, 1f);
        PigGameObj rayResult = currentLevel.LineHitFloorTopObjs(
             PigGameObj.scrapVec1,
             PigGameObj.scrapVec2,
             8,
             -1,
             -1,
             166);

        // The plate reference is kept only when the plate is fully prepared. Otherwise the
        // method returns false without marking the plate as grabbed.
        if(rayResult != null && rayResult.classType == 166)
        {
            if(((SushiPlate)rayResult).isFullyPrepared == true)
            {
                grabbedPlate = (SushiPlate)rayResult;
                grabbedPlate.isGrabbed = true;
                // The plate's own movement is stopped so it follows the diner only through the
                // positions EatingUpdate sets.
                grabbedPlate.vel.setZero();

                if (currentState != PillBugDiner.STATE_EATING)
                {
                    SetState(PillBugDiner.STATE_EATING);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Needs grabbedPlate to be set, as SittingUpdate does before entering eating. The plate sits
    /// plateOffsetDist (48) ahead and bobs by up to ±2 on each axis using sines of the state time,
    /// with periods of about 314 and 286 time units so the wobble does not repeat exactly. For side
    /// facings the along-facing wobble goes on x and the other on y.
    /// </summary>
    private void EatingUpdate(float timestep)
    {
        UpdateEatSound();

        float amountSlow = 0.02f;
        float amountFast = 0.022f;

        float vertVelMod = (Mathf.Sin(amountSlow * currentStateTime)) * 2.0f;
        float horzVelMod = (Mathf.Sin(amountFast * currentStateTime)) * 2.0f;


        squishExtraTimer.update(timestep);
        if(squishExtraTimer.isReady())
        {
            squishExtraTimer.reset();

            // Both branches start the same squish; the pulse repeats each time the 200-unit timer
            // fires.
            if(facingSide == FACING_RIGHT_OFFSET || facingSide == FACING_LEFT_OFFSET) StartSquishInY(1.0f, 1.0f);
            else  StartSquishInY(1.0f, 1.0f);
        }
        switch (facingSide)
        {
            case FACING_TOP_OFFSET:
                grabbedPlate.pos.set(pos.x + horzVelMod, pos.y - plateOffsetDist + vertVelMod);
                break;
            case FACING_BOT_OFFSET:
                grabbedPlate.pos.set(pos.x + horzVelMod, pos.y + plateOffsetDist + vertVelMod);
                break;
            case FACING_LEFT_OFFSET:
                grabbedPlate.pos.set(pos.x - plateOffsetDist + vertVelMod, pos.y + horzVelMod);
                break;
            case FACING_RIGHT_OFFSET:
                grabbedPlate.pos.set(pos.x + plateOffsetDist + vertVelMod, pos.y + horzVelMod);
                break;
        }
        // The plate's eaten-chunk drawing is advanced here each eating frame.
        grabbedPlate.DrawChunks(timestep);
    }

    /// <summary>
    /// The step is scaled by lm. Only base.Update is governed by the editor check; the
    /// gameplay-running test below is a separate statement, so the state clock advances whenever a
    /// level is running, in the editor too.
    /// </summary>
    public override void Update(FrameTime frameTime)
	{
        float timestep = frameTime.GetStep() * lm;
        float prevStateTimeVal = currentStateTime;
        // Track total time in this state and animate if should
        if(!PigGameBase.editorActive)
            base.Update(frameTime);
            if (PigGameBase.staticGame.LevelGameplayRunning() == true)
            {
                currentStateTime += timestep;
            }

        // Both timers tick every frame, even in the editor.
        targetTestTimer.update(timestep);
        pillbugHitTimer.update(timestep);

        if(PigGameBase.editorActive == false)
        {
            // The state machine and squish run only outside the editor, so placed diners stay
            // still while editing.
            UpdateSquish(frameTime);
            // STATE MACHINE
            switch (currentState)
            {
                case PillBugDiner.STATE_SITTING:
                    {
                        SittingUpdate();
                        break;
                    }
                case PillBugDiner.STATE_EATING:
                    {
                        EatingUpdate(timestep);

                        // Check to see when we're done eating 
                        if (currentStateTime >= eatingWaitTime)
                        {

                            if(grabbedPlate.IsBarfedOn() == true)
                            {
                                plateBarf();
                            }
                            else
                            {
                                grabbedPlate.isGrabbed = false;
                                grabbedPlate.scale.set(SushiPlate.defaultScale);
                                grabbedPlate.SetState(SushiPlate.STATE_EMPTY);
                                grabbedPlate = null;
                                SetState(PillBugDiner.STATE_SITTING);
                            }
                        }
                        break;
                    }

                case STATE_PLAYER_HIT:
                    {
                        break;
                    }
            }

            // Caps speed at suckInSpeedMax by rescaling the velocity to exactly that length,
            // keeping its direction.
            if(currSpeed > suckInSpeedMax)
            {
                currSpeed = suckInSpeedMax;
                vel.normalize();
                vel.multiply(currSpeed);
            }
        }
        // Rework coll rectangles
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// Stops the eating loop if one is playing and clears the handle so it is not stopped twice;
    /// SetState calls this on every change away from eating.
    /// </summary>
    public override void onPause()
    {
        if(loopSoundId != 0)
        {
            StopSound(loopSoundId);
            loopSoundId = 0;
        }
    }

    /// <summary>
    /// Tracks the camera each frame so the loop gets quieter as the diner leaves view; skipped when
    /// gameplay is not running or no loop was started.
    /// </summary>
    private void UpdateEatSound()
    {
        if (PigGameBase.staticGame.LevelGameplayRunning() == true && loopSoundId != 0)
        {
            float soundVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
            MidGame.soundManager.setSoundVolume(eatingSoundId, loopSoundId, soundVolume);
        }
    }

    /// <summary>
    /// Writes three debug lines at x 300: state at y 330, animation at 365, scale at 400. The y is
    /// captured before lineStart advances by 35. A state or animation with no case prints only its
    /// label.
    /// </summary>
    public void pillBugDebugger()
    {
        PigGameObj.scrapDrawVec1.set(300, 300); // Hard coded

        PigGameBase.fontDrawer.color = new Color(1f, 1f, 1f, 1f);

        PigGameBase.fontDrawer.Clear();

        float leftSide = 300f;
        float lineStart = 330;
        float lineAdvance = 35f;

        // State
        PigGameBase.fontDrawer.Append("Current State:");
        PigGameBase.fontDrawer.Append(" ");
        switch (currentState)
        {
            case STATE_IDLE:
                PigGameBase.fontDrawer.Append("STATE_IDLE");
                break;
            case STATE_PLAYER_HIT:
                PigGameBase.fontDrawer.Append("STATE_PLAYER_HIT");
                break;
            case STATE_START_UP:
                PigGameBase.fontDrawer.Append("STATE_START_UP");
                break;
            case STATE_IDLE_UP:
                PigGameBase.fontDrawer.Append("STATE_IDLE_UP: ERROR: Non-allowed state");
                break;
            case STATE_IDLE_DOWN:
                PigGameBase.fontDrawer.Append("STATE_IDLE_DOWN: ERROR: Non-allowed state");
                break;
            case STATE_IDLE_LEFT:
                PigGameBase.fontDrawer.Append("STATE_IDLE_LEFT: ERROR: Non-allowed state");
                break;
            case STATE_IDLE_RIGHT:
                PigGameBase.fontDrawer.Append("STATE_IDLE_RIGHT: ERROR: Non-allowed state");
                break;
            case STATE_WALL_HIT_WAIT:
                PigGameBase.fontDrawer.Append("STATE_WALL_HIT_WAIT");
                break;
            case STATE_SETUP_WAIT:
                PigGameBase.fontDrawer.Append("STATE_SETUP_WAIT: ERROR: Non-allowed state");
                break;
            case STATE_STUNNED:
                PigGameBase.fontDrawer.Append("STATE_STUNNED: ERROR: Non-allowed state");
                break;
            case STATE_ATTACK_WAIT:
                PigGameBase.fontDrawer.Append("STATE_ATTACK_WAIT");
                break;
            case STATE_TRAUMATIZED:
                PigGameBase.fontDrawer.Append("STATE_TRAUMATIZED: ERROR: Non-allowed state");
                break;
            case STATE_CLEANING:
                PigGameBase.fontDrawer.Append("STATE_CLEANING: ERROR: Non-allowed state");
                break;
            case STATE_DARTED:
                PigGameBase.fontDrawer.Append("STATE_DARTED: ERROR: Non-allowed state");
                break;
            case STATE_DRUNK:
                PigGameBase.fontDrawer.Append("STATE_DRUNK");
                break;
            case STATE_SITTING:
                PigGameBase.fontDrawer.Append("STATE_SITTING");
                break;
            case STATE_EATING:
                PigGameBase.fontDrawer.Append("STATE_EATING");
                break;
        }
        PigGameObj.scrapDrawVec1.set(leftSide, lineStart);
        lineStart += lineAdvance;
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);

        //Base Anim Index
        PigGameBase.fontDrawer.Clear();

        PigGameBase.fontDrawer.Append("Current Anim:");
        PigGameBase.fontDrawer.Append(" ");
        // Only the six built animation indices have names; any other index prints only the label.
        switch (GetAnimIndex())
        {
            
            case ANIMS_SITTING_UP:
                PigGameBase.fontDrawer.Append("ANIMS_SITTING_UP");
                break;
            case ANIMS_SITTING_SIDE:
                PigGameBase.fontDrawer.Append("ANIMS_SITTING_SIDE");
                break;
            case ANIMS_SITTING_DOWN:
                PigGameBase.fontDrawer.Append("ANIMS_SITTING_DOWN");
                break;
            case ANIMS_EATING_UP:
                PigGameBase.fontDrawer.Append("ANIMS_EATING_UP");
                break;
            case ANIMS_EATING_SIDE:
                PigGameBase.fontDrawer.Append("ANIMS_EATING_SIDE");
                break;
            case ANIMS_EATING_DOWN:
                PigGameBase.fontDrawer.Append("ANIMS_EATING_DOWN");
                break;
        }
        PigGameObj.scrapDrawVec1.set(leftSide, lineStart);
        lineStart += lineAdvance;
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);

        // Scale
        PigGameBase.fontDrawer.Clear();

        PigGameBase.fontDrawer.Append("Current Scale:");
        PigGameBase.fontDrawer.Append(" ");
        PigGameBase.fontDrawer.Append(scale.x + ", " + scale.y );
        PigGameObj.scrapDrawVec1.set(leftSide, lineStart);
        lineStart += lineAdvance;
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
    }

	/// <summary>
	/// Draws at most once until drawComplete is cleared again. The held plate is drawn after the
	/// diner's own sprite, plus debug markers toward lt.
	/// </summary>
	public override void Draw()
	{
        if (drawComplete == false)
        {
            PigGameObj.PrepScrapDrawVecsCamera(pos, kl, scale, kl);
            currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);

            PigGameBase.debugDraw.DrawLine(pos, lt, 0f, 1f, .5f);
            PigGameBase.debugDraw.DrawRect(lt, 10f, 10f, 0f, 0f, 1f, .5f);

            drawComplete = true;

            if(grabbedPlate != null)
            {
                grabbedPlate.DrawSpriteAnimCamera(grabbedPlate.currentAnim, 0);
            }
        }
    }

    /// <summary>
    /// Diners draw no shadow.
    /// </summary>
    public override void DrawShadow()
    {
    }
}
