/*
 * Runs a quest-giving character on the world map. Each character is built from six separately
 * animated sprite parts and follows a small state machine that moves from waiting to a
 * face-to-face conversation when the player touches it. Contact is only flagged by
 * PlayerEnteredTile; the next gameplay Update finishes it in PlayerEnteredTileFinish. That method
 * picks a Talk routine from the character, the linked trigger object, the clam number, the quest
 * type or the disguise. Each Talk routine chooses a dialogue index and may mark the reward as
 * needed, and SetState pays it out once the talk ends in STATES_CONFRONT_FINISHED. StaticLoad has
 * to run before either LaunchObj, because it builds the shared sprite sheet and both 20-slot pools
 * that LaunchObj draws from.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using UnityEngine;

using Rewired;                          // Rewired Specific.

public sealed class CakeQuestNPC : MapTouchObj
{
    /// <summary>
    /// Each character owns ANIMS_PARTS_COUNT consecutive slots in anims, so a character's base is
    /// its group number times 6. For example ANIMS_HANK is 21 * 6 = 126, and Hank's legs are at 126
    /// + ANIMS_LEGS = 129.
    /// </summary>
    public const int ANIMS_PARTS_COUNT = 6;
    public const int ANIMS_KIM = 0;
    public const int ANIMS_NICK = ANIMS_KIM + ANIMS_PARTS_COUNT;
    public const int ANIMS_BIGBIZ = ANIMS_NICK + ANIMS_PARTS_COUNT;
    public const int ANIMS_ASH = ANIMS_BIGBIZ + ANIMS_PARTS_COUNT;
    public const int ANIMS_REGINALD = ANIMS_ASH + ANIMS_PARTS_COUNT;
    public const int ANIMS_LIL_GUS = ANIMS_REGINALD + ANIMS_PARTS_COUNT;
    public const int ANIMS_TOSHI = ANIMS_LIL_GUS + ANIMS_PARTS_COUNT;
    public const int ANIMS_MARV = ANIMS_TOSHI + ANIMS_PARTS_COUNT;
    public const int ANIMS_QP = ANIMS_MARV + ANIMS_PARTS_COUNT;
    public const int ANIMS_RAZZ = ANIMS_QP + ANIMS_PARTS_COUNT;
    public const int ANIMS_BILL = ANIMS_RAZZ + ANIMS_PARTS_COUNT;
    public const int ANIMS_VAL = ANIMS_BILL + ANIMS_PARTS_COUNT;
    public const int ANIMS_DON = ANIMS_VAL + ANIMS_PARTS_COUNT;
    public const int ANIMS_SCAT = ANIMS_DON + ANIMS_PARTS_COUNT;
    public const int ANIMS_CON = ANIMS_SCAT + ANIMS_PARTS_COUNT;
    public const int ANIMS_JITTERS = ANIMS_CON + ANIMS_PARTS_COUNT;
    public const int ANIMS_SISCO = ANIMS_JITTERS + ANIMS_PARTS_COUNT;
    public const int ANIMS_JUFF = ANIMS_SISCO + ANIMS_PARTS_COUNT;
    public const int ANIMS_ALTO = ANIMS_JUFF + ANIMS_PARTS_COUNT;
    public const int ANIMS_LATZ = ANIMS_ALTO + ANIMS_PARTS_COUNT;
    public const int ANIMS_SUG = ANIMS_LATZ + ANIMS_PARTS_COUNT;
    public const int ANIMS_HANK = ANIMS_SUG + ANIMS_PARTS_COUNT;
    public const int ANIMS_DOTZ = ANIMS_HANK + ANIMS_PARTS_COUNT;
    public const int ANIMS_EARNEST = ANIMS_DOTZ + ANIMS_PARTS_COUNT;
    public const int ANIMS_BIGMOMMA = ANIMS_EARNEST + ANIMS_PARTS_COUNT;
    public const int ANIMS_SLUSH = ANIMS_BIGMOMMA + ANIMS_PARTS_COUNT;

    /// <summary>
    /// Number of character groups, from ANIMS_KIM (group 0) to ANIMS_SLUSH (group 25). NPC_Names
    /// and the four offset tables each hold one entry per group in this same order.
    /// </summary>
    public const int ANIMS_CHARACTER_TOTAL = 26;

    /// <summary>
    /// animGroup is the character number (0 to 25) used to index the offset tables, NPC_Names and
    /// the dialogue tables. animGroupOffset is that number times ANIMS_PARTS_COUNT, the base slot
    /// in anims that the ANIMS_* character constants are compared against. Launch and CycleAnim
    /// always set the two together.
    /// </summary>
    private int animGroup;
	private int animGroupOffset;

    /// <summary>
    /// Part positions inside one character's six-slot block; adding one to animGroupOffset gives
    /// that part's animation slot.
    /// </summary>
    public const int ANIMS_BODY = 0;
    public const int ANIMS_FRONT_ARM = 1;
    public const int ANIMS_BACK_ARM = 2;
    public const int ANIMS_LEGS = 3;
    public const int ANIMS_HAPPY_FACE = 4;
    public const int ANIMS_SAD_FACE = 5;

    /// <summary>
    /// 26 * 6 = 156 slots. The constructor copies this into animUpMax, which is the bound CycleAnim
    /// wraps at.
    /// </summary>
    public const int ANIMS_MAX = ANIMS_CHARACTER_TOTAL * ANIMS_PARTS_COUNT;

    /// <summary>
    /// spriteSheet is loaded once, by the first StaticLoad. spriteAnimShared is allocated anew by
    /// each constructor call, and its entries are handed to every SpriteAnim that LoadContent
    /// builds.
    /// </summary>
    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;

    /// <summary>
    /// Face position relative to the body, one entry per character group in group order, in
    /// unscaled sheet pixels. StaticLoad multiplies each entry by conversionScale (1.25) once, so
    /// (14, 14) becomes (17.5, 17.5). Draw rotates the result by the body angle before adding it.
    /// </summary>
    static private Vec2[] faceOffset =
        {
        new Vec2(14, 14),
        new Vec2(14, 14),
        new Vec2(14, 14),
        new Vec2(14, 14),
        new Vec2(14, 14),
        new Vec2( 6, 4),

        new Vec2( 0, 14),
        new Vec2(-4, 10),
        new Vec2(0, 14),
        new Vec2(0, 14),
        new Vec2(0, 24),
        new Vec2(0, 14),

        new Vec2(-4, 10),
        new Vec2(0, 14),
        new Vec2(0, 14),
        new Vec2(0, 24),
        new Vec2(8, 14),
        new Vec2(6, 10),

        new Vec2(0, 14),
        new Vec2(0, 10),
        new Vec2(0, 10),
        new Vec2(0, 14),
        new Vec2(-4, 10),
        new Vec2(0, 14),

        new Vec2(2, 14),
        new Vec2(1, 24)
        };

    /// <summary>
    /// Legs position per group, scaled once in StaticLoad like faceOffset, so (8, 45) becomes (10,
    /// 56.25). For every character except Lil Gus, Draw adds it without rotation, without
    /// newBodyVec and without bobY, so the legs stay planted while the upper body tilts and bobs.
    /// </summary>
    static private Vec2[] legsOffset =
    {
        new Vec2( 8, 45),
        new Vec2( 8, 45),
        new Vec2( 8, 45),
        new Vec2( 8, 45),
        new Vec2( 8, 45),
        new Vec2( 8,50),

        new Vec2( 4, 45),
        new Vec2( 4, 45),
        new Vec2( 4, 45),
        new Vec2( -8, 45),
        new Vec2( 8, 45),
        new Vec2( 4, 45),

        new Vec2( 4, 45),
        new Vec2( 4, 45),
        new Vec2( 0, 45),
        new Vec2( 8, 45),
        new Vec2( 4, 60),

        new Vec2( 4, 45),
        new Vec2(-2, 45),
        new Vec2( 0, 45),
        new Vec2( 4, 45),
        new Vec2( 4, 45),
        new Vec2( 4, 45),

        new Vec2( 0,40),
        new Vec2( 0, 45),
        new Vec2( -8, 45)
    };

    /// <summary>
    /// Front arm position per group, scaled by 1.25 in StaticLoad and rotated with the body angle
    /// in Draw. StaticLoad walks all four offset tables with this table's Length, so every table
    /// has to keep exactly 26 entries.
    /// </summary>
    static private Vec2[] frontLeftArmOffset =
    {
        new Vec2(-14, 30),
        new Vec2(-18, 15),
        new Vec2(-40, 35),
        new Vec2(-28, 15),
        new Vec2(-28, 15),
        new Vec2(-30, 26),

        new Vec2(-6, 20),
        new Vec2(-44, 20),
        new Vec2(-25, 20),
        new Vec2(-36, 20),
        new Vec2(-44, 30),
        new Vec2(-25, 20),
        new Vec2(-25, 32),
        new Vec2(-44, 26),
        new Vec2(-40, 16),

        new Vec2(-30, 28),
        new Vec2(-80, 30),
        new Vec2(-40, 12),
        new Vec2(-36, 8),
        new Vec2(-30,16),
        new Vec2(-40, 20),
        new Vec2(-35,20),
        new Vec2(-30,20),

        new Vec2(-21,30),
        new Vec2(-64, 26),
        new Vec2(-52, 14)
    };

    /// <summary>
    /// Back arm position per group, handled the same way as frontLeftArmOffset. Its positive x
    /// values place the back arm on the opposite side of the body from the front arm's negative
    /// ones.
    /// </summary>
    static private Vec2[] backRightArmOffset =
    {
        new Vec2( 44,16),
        new Vec2( 44,  1),
        new Vec2( 55,20),
        new Vec2( 55,10),
        new Vec2( 34,10),
        new Vec2( 38,24),
        new Vec2( 40,24),

        new Vec2( 48,26),
        new Vec2( 30,20),
        new Vec2( 32,26),
        new Vec2( 55,30),
        new Vec2( 30,24),
        new Vec2( 30,16),
        new Vec2( 58,26),
        new Vec2( 48,20),
        new Vec2( 38,26),
        new Vec2( 80,24),

        new Vec2( 40,12),
        new Vec2( 34,10),
        new Vec2( 38,20),
        new Vec2( 45,24),
        new Vec2( 34,12),
        new Vec2( 36,26),
        new Vec2( 22,24),

        new Vec2( 60,26),
        new Vec2( 48,18)
    };

    /// <summary>
    /// Set from the collision pass by PlayerEnteredTile and cleared by the next Update that runs
    /// with no menu open. That Update is where the real entry logic in PlayerEnteredTileFinish
    /// runs.
    /// </summary>
    private bool playerTileCheck;

    private SpriteAnim legsAnim;
    private SpriteAnim backArmAnim;
    private SpriteAnim frontArmAnim;
    private SpriteAnim faceAnim;

    /// <summary>
    /// Current arm rotations. AnimStateUpdate eases them toward per-state targets rather than
    /// assigning them outright, so a change of state swings the arms gradually.
    /// </summary>
    private float frontArmAngle;
    private float backArmAngle;

    public float playSpeed = 1f/6f;
    /// <summary>
    /// How long ANIMS_STATE_EXCITED lasts before AnimStateUpdate drops back to ANIMS_STATE_FINE. It
    /// is measured in the same scaled timestep units that Update accumulates.
    /// </summary>
    private static float excitedAnimTime = 5000;

    /// <summary>
    /// The last wrong quest item type this character reacted to. PlayerEnteredTileFinish only
    /// starts a rejection conversation on its own when the carried type differs from this one, so
    /// walking back in with the same wrong item does not repeat it.
    /// </summary>
    private int lastBadQuestType = -1;

    /// <summary>
    /// Normalised pivot points inside the arm sprites. Launch replaces them per character; for
    /// example (0.9, 0.2) pivots near one corner, so the arm swings from its shoulder end rather
    /// than its middle.
    /// </summary>
    private Vec2 originFrontArm = new Vec2(0.5f, 0.5f);
    private Vec2 originBackArm = new Vec2(0.5f, 0.5f);
    /// <summary>
    /// Scaled to (0, 31.25) by the constructor. Draw rotates it each frame to build newBodyVec.
    /// </summary>
    private Vec2 bodyOffset = new Vec2(0, 25);
    private Vec2 newBodyVec = new Vec2(0);
    private float spinArmSpeed = 1f;

    /// <summary>
    /// Pose states. FINE, EXCITED and FINE_TALK show the happy face, while SAD and SAD_TALK show
    /// the sad one. SetState swaps between a plain state and its _TALK variant as a conversation
    /// starts and ends, so the mood is kept across a talk.
    /// </summary>
    public const int ANIMS_STATE_FINE = 0;
    public const int ANIMS_STATE_SAD = 1;
    public const int ANIMS_STATE_EXCITED = 2;
    public const int ANIMS_STATE_SAD_TALK = 3;
    public const int ANIMS_STATE_FINE_TALK = 4;

    private int animState;
    private float animStateTime;

    /// <summary>
    /// Behaviour states stepped by Update. INIT resolves links and saved progress and then moves to
    /// WAIT. WAIT moves to CONFRONT_START once the player is in the tile. The talk button moves
    /// CONFRONT_START to CONFRONT_CONTROLS_WAIT, and releasing the boost button moves that to
    /// CONFRONT. Ending the talk moves CONFRONT to CONFRONT_FINISHED, which falls back to WAIT.
    /// </summary>
    public const int STATES_INIT = 0;
    public const int STATES_WAKE_UP = 1;
    public const int STATES_WAIT = 2;
    public const int STATES_CONFRONT_START = 3;
    public const int STATES_CONFRONT_CONTROLS_WAIT = 4;
    public const int STATES_CONFRONT = 5;
    public const int STATES_CONFRONT_FINISHED = 6;

    /// <summary>
    /// Presence countdown. PlayerEnteredTileFinish sets it to 2 and every gameplay Update lowers
    /// it, so the player counts as present only while bumps keep refreshing it. When it reaches 0,
    /// PlayerExitedTile runs.
    /// </summary>
    private int playerInTileCount;

    /// <summary>
    /// Bramble counts for Hank's quest. Start is the number of live brambles in this level at the
    /// first talk, and 0 doubles as "not counted yet". Current is recounted on every later talk.
    /// LastCheck holds the count from the previous talk, so progress can be told apart from no
    /// progress.
    /// </summary>
    private int destroyBramblesCountStart;
    private int destroyBramblesCountCurrent;
    private int destroyBramblesCountLastCheck;

    /// <summary>
    /// Number of balls found in Earnest's circle at the latest talk. The quest completes only when
    /// it equals questBallCountMax (5).
    /// </summary>
    private int questBallCount;
    private int questBallCountMax = 5;
    private static int miniCakeNPCMax = 4;

    /// <summary>
    /// Earnest's target circle is centred 6 block sizes from pos along y and has a radius of 4
    /// block sizes. Draw outlines the same circle with debugDraw.
    /// </summary>
    private static float earnestBallDistY = 6f * PigGameObj.blockSizeDouble;
    private static float earnestBallRadius = 4f * PigGameObj.blockSizeDouble;

    /// <summary>
    /// Reward flow. A Talk routine that sees the quest done moves the reward from NOT_GIVEN to
    /// GIVE_NEEDED. SetState(STATES_CONFRONT_FINISHED) then pays it and sets GIVE_FINISHED. If
    /// progress was already saved, HasBeenGivenRewardLevelStart jumps straight to GIVE_FINISHED.
    /// </summary>
    public const int REWARD_STATE_NOT_GIVEN = 0;
    public const int REWARD_STATE_GIVE_NEEDED = 1;
    public const int REWARD_STATE_GIVE_FINISHED = 2;

    private int givenReward;

    /// <summary>
    /// raceFinished and puzzleFinished can also be set from outside through SetRaceIsFinished and
    /// SetPuzzleIsFinished. multiQObjsFinished is shared by the counted-delivery quests and by
    /// Hank's and Earnest's checks.
    /// </summary>
    private bool raceFinished;
    private bool puzzleFinished;
    private bool multiQObjsFinished;
    /// <summary>
    /// Launch sets this for quest types 4 and 8. Those quests need qObjAmountNeeded matching
    /// deliveries instead of one, and Draw shows a column of item icons for them.
    /// </summary>
    private bool multiQObjType;
    /// <summary>
    /// Set by the multi-delivery, bramble and ball talks. The bramble and ball talks only judge
    /// progress once it is already true, so the first conversation with those characters is always
    /// an introduction.
    /// </summary>
    private bool hasTalked;
    private int qObjAmountNeeded = 5;
    private int qObjCount;

    /// <summary>
    /// Column the Talk routines choose in the selected dialogue table. The same number means
    /// different lines in different tables; for example a completed quest is 2 in TalkQuestType but
    /// 1 in TalkRaceType.
    /// </summary>
    private int talkingIndex;
    private int talkingGroup;

    /// <summary>
    /// -1 means this character wants no quest item. Otherwise it selects the cakeQuestNPCExchange
    /// row and the icon CakeQuestObj draws.
    /// </summary>
    private int questType = -1;
    /// <summary>
    /// Resolved from prizeTriggerObjLink and questTriggerObjLink by level id. Launch and SetDeleted
    /// clear both, so a pooled instance never keeps a previous level's objects.
    /// </summary>
    private PigGameObj prizeTriggerObj;
    private PigGameObj questTriggerObj;

    private float travelTime;

    private static float mapShadowYOfs = 10;

    /// <summary>
    /// bobY is a sine value between -1 and 1, which Draw multiplies by bobYMod (3), so the upper
    /// body rises and falls by at most 3 units. bobX is only non-zero for Jitters.
    /// </summary>
    private float bobX;
    private float bobY = 2;
    private float bobYMod = 3;
    private float bobTime;
    private static float bobTimeMod = 0.0025f;
    private float mapShadowYOfsUse;

    /// <summary>
    /// collOfs shifts the collision rectangle from the position and is (0, 0) wherever it is set
    /// here. origPos keeps the spawn point for the collision rectangle.
    /// </summary>
    private Vec2 collOfs = new Vec2();
    private Vec2 origPos = new Vec2();

    /// <summary>
    /// The face is dimmed for 150 units after every 8000 units. Launch randomises the starting
    /// phase so characters do not blink together.
    /// </summary>
    private static float blinkTimeOn = 150f;
    private float blinkTimeOff = 8000;
    private bool blinkOn;
    private float blinkingTime;

    /// <summary>
    /// The collision half-size is 150 while the player is outside and 300 once inside. This gap
    /// means small movements at the edge do not toggle enter and exit every frame.
    /// </summary>
    private static int collSizeEnter = 150;
    private static int collSizeExit = 300;

    private bool animToggle;

    private static int PLAY_BUTTON = 1;

    /// <summary>
    /// Offset of the talk button from the character. Update multiplies its x by scale.x, so the
    /// button sits on whichever side the character faces.
    /// </summary>
    private Vec2 playButtonDrawOfs = new Vec2(-90, -30);
    private DelayTimer sleepTimer = new DelayTimer(1000);

    /// <summary>
    /// wakeUpTime is how long STATES_WAKE_UP lasts before Update moves to STATES_WAIT.
    /// </summary>
    private static float wakeUpTime = 1000;
    private static float confrontWaitTime = 200;
    private static float confrontMoveSpeed = 0.3f;
    private static float returnMoveSpeed = 0.1f;

    /// <summary>
    /// Interval at which Hank's legs are mirrored, giving a stepping look.
    /// </summary>
    private DelayTimer animToggleTimer = new DelayTimer(400);
    private Vec2 legsScale = new Vec2();

    /// <summary>
    /// Sprites draw at 2.5x. Offsets and bodyOffset are multiplied by half of that (1.25) when they
    /// are prepared.
    /// </summary>
    private static float defaultScale = 2.5f;
    private static float conversionScale = defaultScale/2f;

    private Vec2 vel = new Vec2(0);

    /// <summary>
    /// Two fixed pools of 20 instances each, one for play (objListGame) and one for the editor
    /// (objListEditor). objList points at whichever pool was used last, and an instance is free
    /// when Deleted() is true.
    /// </summary>
    public const int objMax = 20;
    private static CakeQuestNPC[] objList;
    private static CakeQuestNPC[] objListGame;
    private static CakeQuestNPC[] objListEditor;

    /// <summary>
    /// Restarts the pose clock and re-creates the face, arm and legs animations for the current
    /// character. It relies on animGroupOffset already being set, which is why Launch assigns it
    /// before calling this. The body animation itself is left alone.
    /// </summary>
    public void SetAnimState(int newState)
    {
        animStateTime = 0;
        animState = newState;

        switch (animState)
        {
            case ANIMS_STATE_FINE:
                faceAnim = PlayAnimExternal(animGroupOffset + ANIMS_HAPPY_FACE, 1);
                break;
            case ANIMS_STATE_SAD:
                faceAnim = PlayAnimExternal(animGroupOffset + ANIMS_SAD_FACE, 1);
                break;
            case ANIMS_STATE_EXCITED:
                faceAnim = PlayAnimExternal(animGroupOffset + ANIMS_HAPPY_FACE, 1);
                break;
            case ANIMS_STATE_SAD_TALK:
                faceAnim = PlayAnimExternal(animGroupOffset + ANIMS_SAD_FACE, 1);
                break;
            case ANIMS_STATE_FINE_TALK:
                faceAnim = PlayAnimExternal(animGroupOffset + ANIMS_HAPPY_FACE, 1);
                break;
        }
        frontArmAnim = PlayAnimExternal(animGroupOffset + ANIMS_FRONT_ARM, 1);
        backArmAnim = PlayAnimExternal(animGroupOffset + ANIMS_BACK_ARM, 1);
        legsAnim = PlayAnimExternal(animGroupOffset + ANIMS_LEGS, 1);
    }

    /// <summary>
    /// Builds an empty instance with a full 156-slot anims array. LoadContent fills the slots, and
    /// the collision box starts at the smaller entering size.
    /// </summary>
    public CakeQuestNPC()
	{
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 96;
        cellHeight = 128;

		hitWidthHalf = collSizeEnter;
		hitHeightHalf = collSizeEnter;

        worldType = 0;
        animUpMax = ANIMS_MAX;
        editorSinglePlacement = true;
        editorDoNotPlaceOnWalls = true;
        // Run once per instance, so bodyOffset goes from (0, 25) to (0, 31.25) exactly once.
        bodyOffset.multiply(conversionScale);

        collFlags = 0x02 + 0x08;

        layerType = LAYER_TYPE.GROUND_NEAR;
	}

    /// <summary>
    /// Editor helper that steps to the next or previous character. It moves in whole six-slot
    /// blocks and stops at the first block whose slot is loaded, trying at most 26 blocks. Stepping
    /// forward from 150 (Slush) reaches 156 and wraps to 0 (Kim). Stepping back from 0 goes to -6
    /// and wraps to ANIMS_SLUSH. Both animGroupOffset and animGroup then follow the chosen slot.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int wantedAnimation = currentAnim.AnimIndex();
        int found = 0;
        for (bool done = false; done == false && found < ANIMS_CHARACTER_TOTAL; found++)
        {
            // The start is currentAnim's index, which is normally a character's body slot because
            // body animations are the only ones played through PlayAnim.
            wantedAnimation += dir * ANIMS_PARTS_COUNT;
            if (wantedAnimation >= this.animUpMax) wantedAnimation = 0;
            else if (wantedAnimation < 0) wantedAnimation = ANIMS_SLUSH;
            if (anims[wantedAnimation] != null)
            {
                done = true;
                PlayAnim(wantedAnimation, currentAnim.GetPlaySpeed());
            }
        }
        // Assigned even if no loaded block was found; in that case it holds the last index that
        // was tried.
        animGroupOffset = wantedAnimation;
        animGroup = wantedAnimation / ANIMS_PARTS_COUNT;
        return wantedAnimation;
    }

    /// <summary>
    /// Used when saved progress shows this quest was already finished, and again after a finished
    /// puzzle or hidden note talk. It marks the reward as paid without awarding a pearl, fires the
    /// prize trigger again and shows the excited pose.
    /// </summary>
    private void HasBeenGivenRewardLevelStart()
    {
        givenReward = REWARD_STATE_GIVE_FINISHED;

        if (prizeTriggerObjLink != -1)
        {
            // The link is a level-wide object id. The trigger is looked up at call time rather
            // than cached from INIT.
            prizeTriggerObj = MidGame.CurrentLevel().FindObjByIdLevel(prizeTriggerObjLink);

            prizeTriggerObj.TriggerActivate();
        }

        SetAnimState(ANIMS_STATE_EXCITED);
    }
	
	/// <summary>
	/// Besides storing the state and resetting its clock, this swaps the pose in or out of its
	/// talking variant. Entering STATES_CONFRONT_FINISHED also pays any pending reward.
	/// </summary>
	public override void SetState(int newState)
	{
		currentStateTime = 0;
		currentState = newState;

        switch (currentState) 
		{
            // Leaving a talk for the button prompt returns to the plain pose, keeping the happy or
            // sad mood.
            case STATES_CONFRONT_START:

                if(animState == ANIMS_STATE_SAD_TALK)
                    SetAnimState(ANIMS_STATE_SAD);
                if (animState == ANIMS_STATE_FINE_TALK)
                    SetAnimState(ANIMS_STATE_FINE);

                break;

            // Both checks run in turn, but the first one leaves SAD_TALK, which the second does
            // not test, so at most one change happens.
            case STATES_CONFRONT:

                if (animState == ANIMS_STATE_SAD)
                    SetAnimState(ANIMS_STATE_SAD_TALK);
                if (animState == ANIMS_STATE_FINE)
                    SetAnimState(ANIMS_STATE_FINE_TALK);

                break;

            case STATES_CONFRONT_FINISHED:

                // Restores the camera zoom that STATES_CONFRONT keeps pulling in every Update.
                MidGame.staticMidGame.UpdateZoomPlayer();

                if (animState == ANIMS_STATE_SAD_TALK)
                    SetAnimState(ANIMS_STATE_SAD);
                if (animState == ANIMS_STATE_FINE_TALK)
                    SetAnimState(ANIMS_STATE_FINE);

                // Payout happens only here, after the conversation that announced success has
                // ended. A pearl is added to the pending count only when awardsPearl is set; the
                // prize trigger fires either way.
                if (givenReward == REWARD_STATE_GIVE_NEEDED)
                {
                    if (awardsPearl == true)
                    {
                        MidGame.playerProgress.PearlAddPending(1);
                    }

                    givenReward = REWARD_STATE_GIVE_FINISHED;

                    if (prizeTriggerObjLink != -1)
                    {
                        prizeTriggerObj = MidGame.CurrentLevel().FindObjByIdLevel(prizeTriggerObjLink);

                        prizeTriggerObj.TriggerActivate();
                    }
                }
                break;
        }
	}

    /// <summary>
    /// Shared setup, meant to run before levels launch this class. The sprite sheet and offset
    /// scaling are guarded by spriteSheet == null and the pools by objListGame == null, so repeated
    /// calls only mark every instance in both pools as deleted.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");

            // Every table is scaled in place by 1.25. This only happens on the first call, because
            // scaling again would grow the offsets on every reload.
            for (int i = 0; i < frontLeftArmOffset.Length; i++)
            {
                frontLeftArmOffset[i].multiply(conversionScale);
                backRightArmOffset[i].multiply(conversionScale);
                legsOffset[i].multiply(conversionScale);
                faceOffset[i].multiply(conversionScale);
            }
        }

        // Each pool holds 20 instances, the same number as objMax. Every instance loads its full
        // animation set up front.
        if (objListGame == null)
        {
            objListGame = new CakeQuestNPC[20];

            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new CakeQuestNPC();
                objListGame[i].LoadContent();
            }

            objListEditor = new CakeQuestNPC[20];

            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new CakeQuestNPC();
                objListEditor[i].LoadContent();
            }
        }

        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }

        // objList is left pointing at the editor pool; each LaunchObj reselects the pool it needs.
        objList = objListEditor;

        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }
    }

    /// <summary>
    /// Also clears the resolved trigger objects so a reused slot cannot act on objects from an
    /// earlier level.
    /// </summary>
    public override void SetDeleted()
    {
        base.SetDeleted();

        this.prizeTriggerObj = null;
        this.questTriggerObj = null;
    }

	/// <summary>
	/// Cuts all 26 characters' six parts out of levelobjs.png. Each part is a single-frame
	/// SpriteAnim at a fixed sheet rectangle. sheetX normally advances across a row part by part
	/// and carries over into the next character, with sheetX and sheetY reset only for the
	/// characters that sit elsewhere on the sheet. cellWidth and cellHeight are the inherited
	/// fields, and they are left at the last part's size once the loop ends.
	/// </summary>
	public override void LoadContent()
	{
        // Base cell size in pixels (32). Most arm heights, legs sizes and face sizes are this
        // value, and the default body width is twice it.
        int addX = 32;

        int sheetX = 704;
        int sheetY = 992;
        int animOffset = 0;

        // Trace for Kim (i = 0) starting at (704, 992). The 64-wide body ends at 768. The two
        // 16-wide arms take 768 and 784. The 32-wide legs take 800. The happy face sits at 832
        // and, because i is 0, moves sheetX on to 864 for the sad face. Character 1's body
        // therefore starts at (896, 992).
        for (int i = 0; i < ANIMS_CHARACTER_TOTAL; i++)
        {
            // Characters 21 to 25 and 17 to 20 sit in rows at y 1840, with bodies 48 pixels apart.
            // Character 16 and a few single characters have fixed positions of their own.
            if (i >= 21)
            {
                sheetX = 816 + 48 * (i - 21);
                sheetY = 1840;
            }
            else if (i >= 17)
            {
                sheetX = 624 + 48 * (i - 17);
                sheetY = 1840;
            }
            else if (i == 16)
            {
                sheetX = 560;
                sheetY = 1840;
            }
            else if (i == 6)
            {
                sheetX = 1136;
                sheetY = 1040;
            }
            else if (i == 8)
            {
                sheetX = 1088;
                sheetY = 1088;
            }
            else if (i == 5)
            {
                sheetX = 704;
                sheetY = 1088;
            }
            else if (i == 11)
            {
                sheetX = 1184;
                sheetY = 1136;
            }
            else if (i == 13)
            {
                sheetX = 1664;
                sheetY = 1104;
            }
            else if (i == 15)
            {
                sheetX = 1920;
                sheetY = 1104;
            }

            // Width 48 is used here as a pixel size.
            if (i >= 17)
                cellWidth = 48;
            else if (i == 16)
                cellWidth = 64;   // body width
            else if (i >= 6)
                cellWidth = 48;
            else
                cellWidth = 2 * addX;

            // Only character 5 (Lil Gus) has a 64-pixel-tall body; every other body is 48 tall.
            if (i == 5)
                cellHeight = 64;
            else
                cellHeight = 48;

            int animIndex = ANIMS_BODY + animOffset;

            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 1, animTimePerFrame);

            sheetX += cellWidth;


            // For characters 16 and up the arms come from a different row than their body, so
            // sheetX and sheetY are reset here. Characters below 16 read their arms just right of
            // the body.
            if (i >= 21)
            {
                sheetX = 576 + 96 * (i - 21);
                sheetY = 1808;
                cellWidth = 16;
                cellHeight = addX;
            }
            else if (i >= 17)
            {
                sheetX = 672 + 96 * (i - 17);
                sheetY = 1776;
                cellWidth = 16;
                cellHeight = addX;
            }
            else if (i == 16)
            {
                sheetX = 528;
                sheetY = 1776;
                cellWidth = addX;
            }
            else
                cellWidth = 16;

            // This runs after the branches, so the arm height is always 32 whatever a branch
            // assigned.
            cellHeight = addX;

            animIndex = ANIMS_FRONT_ARM + animOffset;
            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 1, animTimePerFrame);
            sheetX += cellWidth;

            animIndex = ANIMS_BACK_ARM + animOffset;
            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 1, animTimePerFrame);
            sheetX += cellWidth;

            animIndex = ANIMS_LEGS + animOffset;

            // Legs are 48 wide for characters 16, 5, 6 and 10, and 32 wide otherwise. Character
            // 5's legs also come from their own 48x16 spot at (768, 1120).
            if (i == 16)
            {
                cellWidth = 48;
                cellHeight = addX;
            }
            else if (i == 5)
            {
                cellWidth = 48;
                cellHeight = 16;
                sheetX = 768;
                sheetY = 1120;
            }
            else if (i == 6 || i == 10)
            {
                cellWidth = 48;
                cellHeight = addX;
            }
            else
            {
                cellWidth = addX;
                cellHeight = addX;
            }
            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 1, animTimePerFrame);
            sheetX += cellWidth;

            animIndex = ANIMS_HAPPY_FACE + animOffset;
            cellWidth = addX;
            cellHeight = addX;

            // Characters 5, 14 and 15 read their happy face from fixed positions, and 14 and 15
            // use a 16-tall cell.
            if (i == 5)
            {
                sheetX = 800;
                sheetY = 1088;
            }
            else if (i == 14)
            {
                sheetX = 1856;
                sheetY = 1136;
                cellHeight = 16;
            }
            else if (i == 15)
            {
                sheetX = 1968;
                sheetY = 1136;
                cellHeight = 16;
            }
            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 1, animTimePerFrame);

            // Only characters 0, 5 and 6 step past the happy face. For every other character the
            // sad face is cut from the same rectangle as the happy face.
            if (i == 0 || i == 6 || i == 5)
            {
                sheetX += cellWidth;
            }

            cellWidth = addX;
            cellHeight = addX;
            // The sad face is always 32x32, so characters 14 and 15 get a taller sad cell than
            // their 16-tall happy one.
            animIndex = ANIMS_SAD_FACE + animOffset;
            anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(sheetX, sheetY), 1, animTimePerFrame);
            sheetX += cellWidth;

            animOffset += ANIMS_PARTS_COUNT;
        }

        // Starts every pooled instance as Kim. Launch replaces this with the chosen character when
        // the instance is used.
        PlayAnim(ANIMS_KIM, playSpeed);
        frontArmAnim = PlayAnimExternal(ANIMS_FRONT_ARM + ANIMS_KIM, 1);
        backArmAnim = PlayAnimExternal(ANIMS_BACK_ARM + ANIMS_KIM, 1);
        legsAnim = PlayAnimExternal(ANIMS_LEGS + ANIMS_KIM, 1);
        faceAnim = PlayAnimExternal(ANIMS_HAPPY_FACE + ANIMS_KIM, 1);

        SetState(STATES_INIT);

        pos.x = 800;
        pos.y = 800;
        scale.set(defaultScale);
        origin.set(0.5f);
        collOfs.set(0, 0);

        // la is inherited, so it is only built if nothing has created it yet. Its first position
        // is the screen centre plus playButtonDrawOfs; Update moves it next to the character once
        // a player is in range.
        if(la == null)
        {
            la = new PigGameButton(null, "button_talk", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON, 0), 0);
            la.DoActive();
            la.DrawOffset(CalnoLioBase.GameWidth * 0.5f + playButtonDrawOfs.x, CalnoLioBase.GameHeight * 0.5f + playButtonDrawOfs.y);
            la.SetPadding(1, 1);
        }
    }

	/// <summary>
	/// Takes a pooled instance into use. It resets all quest progress, sets the position and
	/// facing, chooses the character from newAnimIndex, chooses the starting mood from the quest
	/// type, and picks per-character arm pivots. aimDir only matters by its sign; a saved negative
	/// scale.x comes through LaunchObj as a negative aimDir and so keeps the character facing left.
	/// </summary>
	public void Launch(Vec2 spawnPosNew, int newAnimIndex, int newQuestType, float aimDir)
	{
        Spawn();
        
        givenReward = REWARD_STATE_NOT_GIVEN;

        pos.set(spawnPosNew);
        origPos.set(spawnPosNew);
        SetState(STATES_INIT);


        prizeTriggerObj = null;
        this.questTriggerObj = null;

        questType = newQuestType;

        multiQObjType = false;
        hasTalked = false;
        // Quest types 4 and 8 are the counted-delivery quests handled by TalkQuestMultiType.
        if(questType == 4 || questType == 8)
            multiQObjType = true;

        talkingIndex = 0;

        raceFinished = false;
        puzzleFinished = false;
        multiQObjsFinished = false;

        qObjCount = 0;

        blinkOn = false;
        // A random phase between 0 and 8000 staggers blinking across instances.
        blinkingTime = (float)(CalnoLioBase.Rand.NextDouble()) * blinkTimeOff;

        playerTouched = false;

        fadeLevelActive = fadeLevel;

        fadeInTime = 0f;

        exchangeCount = 0;

        // A random phase between 0 and 2000 staggers the bobbing, so neighbouring characters do
        // not move in step.
        bobTime = ((float)(CalnoLioBase.Rand.NextDouble())) * 2000;

        // Built from origPos and the current half-size. Because it runs before SetState and the
        // rest of setup, it uses whatever hitWidthHalf the instance last had.
        collRect.FindCollRect(origPos.x + collOfs.x, origPos.y + collOfs.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();
        Scale(defaultScale);    // 2.5f

        // Only the sign of aimDir is used: negative mirrors the sprites horizontally at the same
        // 2.5 size.
        if (aimDir < 0)
            scale.x = -defaultScale;
        else
            scale.x = defaultScale;

        // legsScale is kept separately so Hank's leg flipping can mirror the legs without
        // mirroring the body.
        legsScale.set(scale);

        animToggle = false;

        PlayAnim(newAnimIndex, playSpeed);

        animGroupOffset = newAnimIndex;
        animGroup = newAnimIndex / ANIMS_PARTS_COUNT;

        // A character with a quest item (any value other than -1) starts in the sad pose; a
        // character with none starts fine.
        SetAnimState(newQuestType == -1 ? ANIMS_STATE_FINE : ANIMS_STATE_SAD);

        // Keyed on animGroupOffset, so every case must be a character base constant. Characters
        // not listed pivot their arms at the sprite centre.
        switch (this.animGroupOffset)
        {
            case CakeQuestNPC.ANIMS_JITTERS:
                originFrontArm.set(0.9f, 0.2f);
                originBackArm.set(0.1f, 0.2f);
                break;
            case CakeQuestNPC.ANIMS_JUFF:
            case CakeQuestNPC.ANIMS_ALTO:
                originFrontArm.set(0.9f, 0.2f);
                originBackArm.set(0.1f, 0.2f);
                break;
            case CakeQuestNPC.ANIMS_HANK:
                originFrontArm.set(0.9f, 0.5f);
                originBackArm.set(0.1f, 0.5f);
                break;
            case CakeQuestNPC.ANIMS_QP:
            case CakeQuestNPC.ANIMS_VAL:
            case CakeQuestNPC.ANIMS_DON:
                originFrontArm.set(0.9f, 0.4f);
                originBackArm.set(0.1f, 0.4f);
                break;
            case CakeQuestNPC.ANIMS_TOSHI:
            case CakeQuestNPC.ANIMS_LATZ:
                originFrontArm.set(0.9f, 0.2f);
                originBackArm.set(0.1f, 0.2f);
                break;
            case CakeQuestNPC.ANIMS_SUG:
                originFrontArm.set(0.9f, 0.2f);
                originBackArm.set(0.1f, 0.2f);
                break;
            case CakeQuestNPC.ANIMS_DOTZ:
                originFrontArm.set(0.9f, 0.6f);
                originBackArm.set(0.1f, 0.6f);
                break;
            case CakeQuestNPC.ANIMS_EARNEST:
                originFrontArm.set(1f, 0.5f);
                originBackArm.set(0f, 0.5f);
                break;
            default:
                originFrontArm.set(0.5f, 0.5f);
                originBackArm.set(0.5f, 0.5f);
                break;
        }
    }

    /// <summary>
    /// Toggles blinkOn after blinkTimeOff units off or blinkTimeOn units on. The clock restarts at
    /// 0 on every toggle, so leftover time beyond the threshold is dropped.
    /// </summary>
    void UpdateBlinking(float timestep)
    {
        blinkingTime += timestep;

        if (blinkOn)
        {
            if (blinkingTime > blinkTimeOn)
            {
                blinkOn = false;

                blinkingTime = 0f;
            }
        }
        else
        {
            if (blinkingTime > blinkTimeOff)
            {
                blinkOn = true;

                blinkingTime = 0f;
            }
        }
    }

    /// <summary>
    /// Rebuilds the four corner points of the collision rectangle, centred on pos plus collOfs and
    /// rotated by the body angle. It has to be called after any change to hitWidthHalf or
    /// hitHeightHalf.
    /// </summary>
    public override void UpdateCollExtents()
    {
        PigGameObj.scrapVec1.set(pos);

        PigGameObj.scrapVec1.add(collOfs);

        CollHelp.GetRectPoints(PigGameObj.scrapVec1, hitWidthHalf, hitHeightHalf, MathHelp.toRadians(angle), collRect.extentPts);
    }

    /// <summary>
    /// Launches from saved level data into the game pool. It takes the first free slot that the
    /// current level accepts as a wall object, reads that slot's fields from scanner, and launches
    /// with the position, animation index, quest type and scale it just read. It returns null when
    /// all 20 slots are taken or refused.
    /// </summary>
    static public CakeQuestNPC LaunchObj(StringReader scanner, bool verbose)
    {
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, objList[i].loadAnimIndex, objList[i].questType, objList[i].scale.x);

                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Launches with explicit values. It uses the editor pool while the editor is active and the
    /// game pool otherwise, registers the instance with the level as an other object, and returns
    /// null when no slot is available.
    /// </summary>
    static public CakeQuestNPC LaunchObj(Vec2 spawnPos, int newAnimIndex, int newQuestType, float aimDir)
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
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
            {
                objList[i].Launch(spawnPos, newAnimIndex, newQuestType, aimDir);

                return objList[i];
            }
        }

        return null; // max reached
    }

    public void SetRaceIsFinished()
    {
        raceFinished = true;
    }

    public void SetPuzzleIsFinished()
    {
        puzzleFinished = true;
    }

    #region TALK
    /// <summary>
    /// Clam quest. It scans the saved progress of every level in the current map world and area
    /// that has a clam with this character's clamNum. The reward only becomes due if at least one
    /// such level exists, every one of them has a gold medal, and saving this character's
    /// activation succeeds. When clams are found but not all gold, talkingIndex keeps its previous
    /// value.
    /// </summary>
    private void TalkClamGoldType(Player playerObj)
    {
        if(this.givenReward == REWARD_STATE_NOT_GIVEN)
        {
            bool allPearlsAreGold = true;
            bool foundClam = false;
            int searchClamNum = this.clamNum;
            // pearlWorlds is indexed by the current map world, so only levels of that world are
            // considered.
            PlayerProgressWorld searchWorld = MidGame.playerProgress.pearlWorlds[MidGame.worldIndexMap];

            for (int i = 0; i < searchWorld.levels.Length; i++)
            {
                PlayerProgressLevel prog = searchWorld.levels[i];

                if(prog != null)
                {
                    if(prog.areaType == MidGame.areaIndexMap)
                    {
                        if(prog.clamIdLevel != -1)
                        {
                            if(prog.clamNum == searchClamNum)
                            {
                                foundClam = true;
                                if (prog.medalWon != MapMedalObj.ANIMS_MEDAL_GOLD)
                                    allPearlsAreGold = false;
                            }
                        }
                    }
                }
            }

            if (foundClam == true)
            {
                if (allPearlsAreGold == true)
                {
                    // The reward is only granted when the save call returns true; a false result
                    // leads to index 3, the same line as an already-finished quest.
                    if (MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName))
                    {
                        this.talkingIndex = 2;
                        this.givenReward = REWARD_STATE_GIVE_NEEDED;
                        SetAnimState(ANIMS_STATE_EXCITED);

                        PigGameObj.PlaySound(MidGame.QUEST_ENDED_SOUND);
                    }
                    else
                        this.talkingIndex = 3;
                }
            }
        }
        else if (this.givenReward == REWARD_STATE_GIVE_FINISHED)
            this.talkingIndex = 3;
        else
            this.talkingIndex = 0;

        // Characters without a row of their own in otherQuestNPCExchange fall back to row 0.
        if(animGroup < TalkingHead.otherQuestNPCExchange.Length)
            MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.otherQuestNPCExchange[animGroup][talkingIndex], GetNPCName());
        else
            MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.otherQuestNPCExchange[0][talkingIndex], GetNPCName());
    }

    /// <summary>
    /// Single-item quest. A matching carried item saves both the item's activation, under the level
    /// that owns it, and this character's activation. It then consumes the item and makes the
    /// reward due. A wrong item gets index 1, is remembered as the last bad type and is spat back
    /// out. Carrying nothing gives 0, or 3 once the reward is finished.
    /// </summary>
    private void TalkQuestType(Player playerObj)
    {
        int capturedQuestType = playerObj.CapturedQuestType();

        if (capturedQuestType != -1 && this.givenReward == REWARD_STATE_NOT_GIVEN)
        {
            if (capturedQuestType == questType)
            {
                // The item's own activation is keyed by its owner level. If that save returns
                // false, the item is kept and index 3 is shown.
                if (MidGame.playerProgress.ActivatedObjectSave(playerObj.CapturedQuestIDLevel(), playerObj.ballCapturedObj.ownerLevel))
                {
                    MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName);

                    this.talkingIndex = 2;
                    playerObj.DestroyCapturedBallObj();

                    this.givenReward = REWARD_STATE_GIVE_NEEDED;
                    SetAnimState(ANIMS_STATE_EXCITED);

                    PigGameObj.PlaySound(MidGame.QUEST_ENDED_SOUND);
                }
                else
                    this.talkingIndex = 3;
            }
            else
            {
                this.talkingIndex = 1;
                lastBadQuestType = capturedQuestType;

                playerObj.SpitBallCaptured(false);
            }
        }
        else if (this.givenReward == REWARD_STATE_GIVE_FINISHED)
            this.talkingIndex = 3;
        else
            this.talkingIndex = 0;

        // Dialogue is skipped for quest types beyond the table; InfoBoxEditValueExtra clamps
        // editor input to this range.
        if (questType < TalkingHead.cakeQuestNPCExchange.Length)
            MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.cakeQuestNPCExchange[questType][talkingIndex], GetNPCName());
    }

    /// <summary>
    /// Counted-delivery quest. Each matching item adds one to qObjCount and is consumed. Deliveries
    /// below qObjAmountNeeded play the mid sound with index 4. Trace: at qObjCount 4 the next
    /// delivery makes 5, which is at least 5, so the quest is marked finished and the reward
    /// becomes due if the save succeeds. Wrong items are handled as in TalkQuestType.
    /// </summary>
    private void TalkQuestMultiType(Player playerObj)
    {
        hasTalked = true;

        int capturedQuestType = playerObj.CapturedQuestType();

        if (capturedQuestType != -1 && this.givenReward == REWARD_STATE_NOT_GIVEN)
        {
            if (capturedQuestType == questType)
            {
                // After all deliveries are in, further matching items are refused with index 3 and
                // are not consumed.
                if (multiQObjsFinished == false)
                {
                    qObjCount++;

                    if (qObjCount >= qObjAmountNeeded)
                        multiQObjsFinished = true;

                    if (multiQObjsFinished)
                    {
                        // Unlike TalkQuestType, the delivered item's activation is saved under the
                        // current level's file name.
                        if (MidGame.playerProgress.ActivatedObjectSave(playerObj.CapturedQuestIDLevel(), MidGame.CurrentLevel().levelFileName))
                        {
                            MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName);

                            this.talkingIndex = 2;

                            this.givenReward = REWARD_STATE_GIVE_NEEDED;
                            SetAnimState(ANIMS_STATE_EXCITED);

                            PigGameObj.PlaySound(MidGame.QUEST_ENDED_SOUND);
                        }
                    }
                    else
                    {
                        PigGameObj.PlaySound(MidGame.QUEST_MID_SOUND);
                        this.talkingIndex = 4;
                    }

                    // Every accepted delivery consumes the item, including the one that finishes
                    // the quest.
                    playerObj.DestroyCapturedBallObj();
                }
                else
                    this.talkingIndex = 3;
            }
            else
            {
                this.talkingIndex = 1;
                lastBadQuestType = capturedQuestType;

                playerObj.SpitBallCaptured(false);
            }
        }
        else if (this.givenReward == REWARD_STATE_GIVE_FINISHED)
            this.talkingIndex = 3;
        else
            this.talkingIndex = 0;

        if (questType < TalkingHead.cakeQuestNPCExchange.Length)
            MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.cakeQuestNPCExchange[questType][talkingIndex], GetNPCName());
    }

    /// <summary>
    /// Hank's bramble quest. It counts the live brambles belonging to this level. The first
    /// conversation only records the count and introduces the task. Later conversations compare
    /// with the previous count: fewer gives index 4, unchanged gives 1, and none left completes the
    /// quest. Trace: 6 at first, 2 destroyed, then talk gives 4 &lt; 6, so index 4 and LastCheck
    /// becomes 4; talking again with no change gives index 1.
    /// </summary>
    private void TalkQuestKillBrambles(Player playerObj)
    {
        // A start count of 0 also means "not counted yet", so with no brambles in the level this
        // branch runs every time and the next talk finishes at once.
        if (destroyBramblesCountStart == 0)
        {
            for (int i = 0; i < WallBrambles.objList.Length; i++)
            {
                if (WallBrambles.objList[i] != null)
                {
                    if (WallBrambles.objList[i].Deleted() == false)
                    {
                        if (WallBrambles.objList[i].currentLevel == currentLevel)
                            destroyBramblesCountStart++;
                    }
                }
            }
            destroyBramblesCountCurrent = destroyBramblesCountStart;
            destroyBramblesCountLastCheck = destroyBramblesCountCurrent;
        }
        else
        {
            // Recounted from scratch each time, because brambles are removed from the list by
            // being deleted.
            destroyBramblesCountCurrent = 0;
            for (int i = 0; i < WallBrambles.objList.Length; i++)
            {
                if (WallBrambles.objList[i] != null)
                {
                    if (WallBrambles.objList[i].Deleted() == false)
                    {
                        if (WallBrambles.objList[i].currentLevel == currentLevel)
                            destroyBramblesCountCurrent++;
                    }
                }
            }
        }

        // hasTalked is still false on the first call, so the first conversation falls through to
        // index 0.
        if (hasTalked == true && this.givenReward == REWARD_STATE_NOT_GIVEN)
        {
            if (multiQObjsFinished == false)
            {
                if (destroyBramblesCountCurrent <= 0)
                    multiQObjsFinished = true;

                if (multiQObjsFinished)
                {
                    if (MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName))
                    {
                        this.talkingIndex = 2;

                        this.givenReward = REWARD_STATE_GIVE_NEEDED;
                        SetAnimState(ANIMS_STATE_EXCITED);

                        PigGameObj.PlaySound(MidGame.QUEST_ENDED_SOUND);
                    }
                }
                else
                {
                    if (destroyBramblesCountLastCheck > destroyBramblesCountCurrent)
                    {
                        this.talkingIndex = 4;
                    }
                    else
                    {
                        this.talkingIndex = 1;
                    }

                    destroyBramblesCountLastCheck = destroyBramblesCountCurrent;
                }
            }
            else
            {
                this.talkingIndex = 3;
            }
        }
        else if (this.givenReward == REWARD_STATE_GIVE_FINISHED)
            this.talkingIndex = 3;
        else
            this.talkingIndex = 0;

        // The bounds check is made on cakeQuestNPCExchange, while the line itself comes from
        // otherQuestNPCExchange by character group.
        if (questType < TalkingHead.cakeQuestNPCExchange.Length)
            MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.otherQuestNPCExchange[animGroup][talkingIndex], GetNPCName());

        hasTalked = true;
    }

    /// <summary>
    /// Earnest's ball quest. On each talk it counts the live balls of this level whose centres lie
    /// within earnestBallRadius of the point earnestBallDistY from pos. After the introductory
    /// first talk, a count equal to questBallCountMax completes the quest and any other count gives
    /// index 1.
    /// </summary>
    private void TalkQuestGetBalls(Player playerObj)
    {
        // Checks ball objects near self.

        questBallCount = 0;

        for (int i = 0; i < currentLevel.ballList.Length; i++)
        {
            if (currentLevel.ballList[i] != null)
            {
                if (currentLevel.ballList[i].Deleted() == false)
                {
                    if (currentLevel.ballList[i].currentLevel == currentLevel)
                    {
                        BallObj ball = currentLevel.ballList[i];

                        // The circle centre is rebuilt for every ball in the shared scratch
                        // vector. This stays correct because nothing between the set and the
                        // distance test touches it.
                        PigGameObj.scrapVec1.set(pos);
                        PigGameObj.scrapVec1.y += earnestBallDistY;
                        if (ball.pos.distance(PigGameObj.scrapVec1) < earnestBallRadius)
                            questBallCount++;

                    }
                }
            }
        }

        if (hasTalked == true && this.givenReward == REWARD_STATE_NOT_GIVEN)
        {
            if (multiQObjsFinished == false)
            {
                // An exact match is required, so the count has to be precisely 5.
                if (questBallCount == questBallCountMax)
                    multiQObjsFinished = true;

                if (multiQObjsFinished)
                {
                    if (MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName))
                    {
                        this.talkingIndex = 2;

                        this.givenReward = REWARD_STATE_GIVE_NEEDED;
                        SetAnimState(ANIMS_STATE_EXCITED);

                        PigGameObj.PlaySound(MidGame.QUEST_ENDED_SOUND);
                    }
                }
                else if (questBallCount != questBallCountMax)
                {
                    this.talkingIndex = 1;
                }
            }
            else
            {
                this.talkingIndex = 3;
            }
        }
        else if (this.givenReward == REWARD_STATE_GIVE_FINISHED)
            this.talkingIndex = 3;
        else
            this.talkingIndex = 0;

        if (questType < TalkingHead.cakeQuestNPCExchange.Length)
            MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.otherQuestNPCExchange[animGroup][talkingIndex], GetNPCName());

        // Set after the dialogue has been chosen, which is why the first talk always counts as the
        // introduction.
        hasTalked = true;
    }

    /// <summary>
    /// Race quest tied to a linked trigger. The first and any unfinished talk fire the trigger and
    /// register this character as the starter of a race node. Once raceFinished is set, the next
    /// talk makes the reward due with index 1. After payment, talking gives index 2 and fires the
    /// trigger again.
    /// </summary>
    private void TalkRaceType(Player playerObj)
    {
        if (this.questTriggerObj != null)
        {
            // raceFinished is set from outside through SetRaceIsFinished. Here it is only read.
            if (raceFinished && this.givenReward == REWARD_STATE_NOT_GIVEN)
            {
                MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName);

                this.talkingIndex = 1;
                this.givenReward = REWARD_STATE_GIVE_NEEDED;

                SetAnimState(ANIMS_STATE_EXCITED);

                PigGameObj.PlaySound(MidGame.QUEST_ENDED_SOUND);
            }
            else if (this.givenReward == REWARD_STATE_GIVE_FINISHED)
            {
                this.talkingIndex = 2;
                this.questTriggerObj.TriggerActivate();
            }
            else
            {
                this.talkingIndex = 0;
                this.questTriggerObj.TriggerActivate();

                // 180 is the classType checked before the trigger is cast to WallTimedRaceNode.
                if (this.questTriggerObj.classType == 180)
                {
                    WallTimedRaceNode raceNode = (WallTimedRaceNode)this.questTriggerObj;

                    raceNode.SetStarterNPC(this);
                }
            }

            

            if(animGroup < TalkingHead.otherQuestNPCExchange.Length)
                MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.otherQuestNPCExchange[animGroup][talkingIndex], GetNPCName());
        }
    }

    /// <summary>
    /// Puzzle quest tied to a linked trigger. Until it is solved, each talk counts the
    /// BoardPuzzleFloor pieces in this level that are finished and whose animation index equals
    /// their slot in the piece list. Nine such pieces (3 * 3) solve it. Then the reward becomes due
    /// with index 1. Before that, the talk registers this character with the linked
    /// BoardPuzzleEditor.
    /// </summary>
    private void TalkPuzzleType(Player playerObj)
    {
        if (this.questTriggerObj != null)
        {
            if (puzzleFinished == false)
            {
                int thisPuzzleFinishedTotal = 0;

                for (int i = 0; i < BoardPuzzleFloor.objList.Length; i++)
                {
                    BoardPuzzleFloor piece = BoardPuzzleFloor.objList[i];
                    if (piece != null)
                    {
                        if (piece.Deleted() == false)
                        {
                            if (piece.currentLevel == currentLevel)
                            {
                                // A piece only counts when its animation index matches its own
                                // list position, so finished pieces sitting in the wrong place are
                                // ignored.
                                if (piece.GetAnimIndex() == i)
                                {
                                    if (piece.FinishedPiece())
                                    {
                                        thisPuzzleFinishedTotal++;
                                    }
                                }
                            }
                        }
                    }
                }

                if (thisPuzzleFinishedTotal >= 3 * 3)
                    puzzleFinished = true;
            }

            if (puzzleFinished && this.givenReward == REWARD_STATE_NOT_GIVEN)
            {
                MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName);

                this.talkingIndex = 1;
                this.givenReward = REWARD_STATE_GIVE_NEEDED;

                SetAnimState(ANIMS_STATE_EXCITED);

                PigGameObj.PlaySound(MidGame.QUEST_ENDED_SOUND);
            }
            else if (this.givenReward == REWARD_STATE_GIVE_FINISHED)
            {
                // After payment, each later talk re-runs the level-start reward path, which fires
                // the prize trigger again.
                this.talkingIndex = 2;
                HasBeenGivenRewardLevelStart();
            }
            else
            {
                this.talkingIndex = 0;

                if (this.questTriggerObj.classType == 181)
                {
                    BoardPuzzleEditor questMan = (BoardPuzzleEditor)this.questTriggerObj;

                    questMan.SetNPC(this);
                }
            }



            if (animGroup < TalkingHead.otherQuestNPCExchange.Length)
                MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.otherQuestNPCExchange[animGroup][talkingIndex], GetNPCName());
        }
    }

    /// <summary>
    /// Hidden-note quest tied to a linked trigger of classType 195. Talking before completion
    /// unlocks the note for this character. Completion is read from puzzleFinished, which
    /// SetPuzzleIsFinished sets from outside. After that the reward handling matches
    /// TalkPuzzleType.
    /// </summary>
    private void TalkHiddenNoteType(Player playerObj)
    {
        if (this.questTriggerObj != null)
        {
            if (puzzleFinished && this.givenReward == REWARD_STATE_NOT_GIVEN)
            {
                MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName);

                this.talkingIndex = 1;
                this.givenReward = REWARD_STATE_GIVE_NEEDED;

                SetAnimState(ANIMS_STATE_EXCITED);

                PigGameObj.PlaySound(MidGame.QUEST_ENDED_SOUND);
            }
            else if (this.givenReward == REWARD_STATE_GIVE_FINISHED)
            {
                this.talkingIndex = 2;
                HasBeenGivenRewardLevelStart();
            }
            else
            {
                this.talkingIndex = 0;

                if (this.questTriggerObj.classType == 195)
                {
                    WallHiddenNote hiddenNote = (WallHiddenNote)this.questTriggerObj;
                    if(hiddenNote != null)
                        hiddenNote.ExternalUnlockThis(this);
                }
            }



            if (animGroup < TalkingHead.otherQuestNPCExchange.Length)
                MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.otherQuestNPCExchange[animGroup][talkingIndex], GetNPCName());
        }
    }

    /// <summary>
    /// animGroup indexes NPC_Names, so the name order must match the group order of the ANIMS_*
    /// constants.
    /// </summary>
    private string GetNPCName()
    {
        return NPC_Names[animGroup];
    }

    private string[] NPC_Names =
    {
        "KIM",      // ANIMS_KIM
        "NICK",      // ANIMS_NICK
        "BIG BIZ",      // ANIMS_BIGBIZ
        "ASH",      // ANIMS_ASH
        "REGINALD",      // ANIMS_REGINALD
        "LIL GUS",      // ANIMS_LIL_GUS
        "TOSHI",      // ANIMS_TOSHI
        "MARV",      // ANIMS_MARV
        "QP",      // ANIMS_QP
        "RAZZ",      // ANIMS_RAZZ
        "BILL",      // ANIMS_BILL
        "VAL",      // ANIMS_VAL
        "DON",      // ANIMS_DON
        "SCAT",      // ANIMS_SCAT
        "CON",      // ANIMS_CON
        "JITTERS",      // ANIMS_JITTERS
        "SISCO",      // ANIMS_SISCO
        "JUFF",      // ANIMS_JUFF
        "ALTO",      // ANIMS_ALTO
        "LATZ",      // ANIMS_LATZ
        "SUG",      // ANIMS_SUG
        "HANK",      // ANIMS_HANK
        "DOTZ",      // ANIMS_DOTZ
        "EARNEST",      // ANIMS_EARNEST
        "BIGMOMMA",      // ANIMS_BIGMOMMA
        "SLUSH",      // ANIMS_SLUSH
    };

    /// <summary>
    /// The previous random Big Momma line, used to avoid picking the same one twice in a row.
    /// </summary>
    private int lastBigMommaTalkingIndex = -1;
    /// <summary>
    /// Disguise quest. A player wearing the disguise that matches disguiseType completes it with
    /// index 1, provided saving this character's activation succeeds; otherwise index 2 is shown.
    /// Once finished the index is 2, and with no disguise it is 0. A non-matching disguise leaves
    /// talkingIndex as it was.
    /// </summary>
    private void TalkDisguiseType(Player playerObj)
    {
        int playerCurrentDisguise = playerObj.disguiseType;

        if(playerCurrentDisguise != -1 && this.givenReward == REWARD_STATE_NOT_GIVEN)
        {
            if (playerCurrentDisguise == disguiseType)
            {
                if (MidGame.playerProgress.ActivatedObjectSave(this.GetID(), MidGame.CurrentLevel().levelFileName))
                {
                    this.talkingIndex = 1;

                    this.givenReward = REWARD_STATE_GIVE_NEEDED;
                    SetAnimState(ANIMS_STATE_EXCITED);

                    PigGameObj.PlaySound(MidGame.QUEST_ENDED_SOUND);
                }
                else
                    this.talkingIndex = 2;
            }
        }
        else if (this.givenReward == REWARD_STATE_GIVE_FINISHED)
            this.talkingIndex = 2;
        else
            this.talkingIndex = 0;

        if (disguiseType < TalkingHead.disguiseTypeNPCExchange.Length)
            MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.disguiseTypeNPCExchange[disguiseType][talkingIndex], GetNPCName());
    }
    #endregion

    /// <summary>
    /// Only sets a flag and reports contact. The checks and dialogue wait for the next gameplay
    /// Update, which keeps them out of the collision pass and out of menus.
    /// </summary>
    public override bool PlayerEnteredTile()
    {
        playerTileCheck = true;

        return true;
    }

    /// <summary>
    /// Deferred touch handling. It gives up without line of sight. Otherwise it keeps the player
    /// counted as present for two updates and widens the hitbox. A carried quest item may start a
    /// conversation at once. If the character is already in STATES_CONFRONT and the player can
    /// start talking, it dispatches to the right Talk routine. It returns false only when line of
    /// sight fails.
    /// </summary>
    private bool PlayerEnteredTileFinish()
    {
        // The nearest player is used, which may differ from MidGame.CurrentPlayer() used later in
        // Update.
        Player mainPlayer = MidGame.ClosestCurrentPlayer(this.pos);

        if (PigGameObj.testLOS(this.pos, mainPlayer.pos) == false)
            return false;

        mainPlayer.lastTouchObj = this;

        // Two updates of grace: Update lowers this before testing it, so a single missed bump does
        // not end contact.
        playerInTileCount = 2;

        playerInTile = true;
		hitWidthHalf = collSizeExit;
		hitHeightHalf = collSizeExit;
		UpdateCollExtents();

        // Carrying an item skips the talk button and opens the conversation directly. A matching
        // item always does this. A wrong item only does it when its type differs from
        // lastBadQuestType. For multi-delivery quests this only happens once the player has
        // already talked.
        if (questType != -1)
        {
            if (multiQObjType == true)
            {
                int capturedQuestType = mainPlayer.CapturedQuestType();

                if (capturedQuestType != -1 && hasTalked && this.givenReward == REWARD_STATE_NOT_GIVEN)
                {
                    if (capturedQuestType == questType)
                    {
                        SetState(STATES_CONFRONT);
                        this.TalkQuestMultiType(mainPlayer);

                        return true;
                    }
                    else if (capturedQuestType != -1 && capturedQuestType != lastBadQuestType)
                    {
                        lastBadQuestType = capturedQuestType;
                        this.talkingIndex = 1;
                        SetState(STATES_CONFRONT);
                        this.TalkQuestMultiType(mainPlayer);

                        return true;
                    }
                }
            }
            else
            {
                int capturedQuestType = mainPlayer.CapturedQuestType();

                if (capturedQuestType != -1)
                {
                    if (this.givenReward == REWARD_STATE_NOT_GIVEN)
                    {
                        if (capturedQuestType == questType)
                        {
                            // The HelpedKim event fires only for Kim's single-item quest, just
                            // before the conversation opens.
                            if(animGroup == ANIMS_KIM)
                            {
                                EventsManager.TriggerEvent(EventName.HelpedKim);
                            }

                            SetState(STATES_CONFRONT);
                            this.TalkQuestType(mainPlayer);

                            return true;
                        }
                        else if (capturedQuestType != -1 && capturedQuestType != lastBadQuestType)
                        {
                            lastBadQuestType = capturedQuestType;
                            this.talkingIndex = 1;

                            SetState(STATES_CONFRONT);
                            this.TalkQuestType(mainPlayer);

                            return true;
                        }
                    }
                }
            }
            
        }

        // Dispatch priority: Hank's brambles, Earnest's balls, then the linked trigger's classType
        // (195 hidden note, 180 race, 181 puzzle), then clamNum, questType, disguiseType, and
        // finally the generic lines.
        if (PlayerConfronted())
        {
            if (mainPlayer.StartTalking())
            {
                mainPlayer.SetMenuAimTarget(this);

                if (this.animGroupOffset == ANIMS_HANK)
                {
                    TalkQuestKillBrambles(mainPlayer);
                    return true;
                }
                else if (this.animGroupOffset == ANIMS_EARNEST)
                {
                    TalkQuestGetBalls(mainPlayer);
                    return true;
                }
                else if (this.questTriggerObj != null)
                {
                    if (this.questTriggerObj.classType == 195)
                    {
                        TalkHiddenNoteType(mainPlayer);
                        return true;
                    }
                    if (this.questTriggerObj.classType == 180)
                    {
                        TalkRaceType(mainPlayer);
                        return true;
                    }
                    else if (this.questTriggerObj.classType == 181)
                    {
                        TalkPuzzleType(mainPlayer);
                        return true;
                    }
                }

                if (this.clamNum != -1)
                {
                    TalkClamGoldType(mainPlayer);
                    return true;
                }
                else if (questType != -1)
                {
                    if (multiQObjType == true)
                    {
                        TalkQuestMultiType(mainPlayer);
                        return true;
                    }
                    else
                    {
                        TalkQuestType(mainPlayer);
                        return true;
                    }
                }
                else if (this.disguiseType != -1)
                {
                    TalkDisguiseType(mainPlayer);
                    return true;
                }
                else
                {
                    // Generic character carrying any quest item: index 1 of its row.
                    if (mainPlayer.CapturedQuestType() != -1)
                    {
                        talkingIndex = 1;
                    }
                    else
                    {
                        // Big Biz with a world index shows the line for that world; myWorldIndex
                        // indexes cakeNPC_BigBizz directly.
                        if (myWorldIndex != -1 && animGroupOffset == ANIMS_BIGBIZ)
                        {
                            talkingIndex = myWorldIndex;
                            MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.cakeNPC_BigBizz[talkingIndex], GetNPCName());
                            return true;
                        }
                        else if (this.animGroupOffset == ANIMS_BIGMOMMA)
                        {
                            // Random line that never repeats the last one. Trace with 3 lines: the
                            // last was 2 and 2 is drawn again, so it moves to 3, which is at the
                            // length and wraps to 0.
                            talkingIndex = CalnoLioBase.Rand.Next(TalkingHead.cakeNPC_BigMomma.Length);
                            if (talkingIndex == lastBigMommaTalkingIndex)
                            {
                                talkingIndex++;
                                if (talkingIndex >= TalkingHead.cakeNPC_BigMomma.Length)
                                    talkingIndex = 0;
                            }
                            MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.cakeNPC_BigMomma[talkingIndex], GetNPCName());
                            lastBigMommaTalkingIndex = talkingIndex;
                            return true;
                        }
                        else
                            talkingIndex = 0;
                    }

                    MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.cakeNPCExchange[animGroup][talkingIndex], GetNPCName());
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Shrinks the hitbox back to the entering size so re-entry needs real contact again.
    /// </summary>
    public override void PlayerExitedTile()
    {
        hitWidthHalf = collSizeEnter;
		hitHeightHalf = collSizeEnter;
        UpdateCollExtents();

        playerInTile = false;
    }

    /// <summary>
    /// The move to STATES_CONFRONT_FINISHED, and so the reward payout in SetState, only happens if
    /// the player is still in the tile when the talk ends.
    /// </summary>
    public override void PlayerTalkFinished()
    {
        if (currentState == STATES_CONFRONT && playerInTile)
        {
            SetState(STATES_CONFRONT_FINISHED);
        }
    }

    public bool PlayerStartedConfront()
    {
        return currentState == STATES_CONFRONT_START;
    }

    public bool PlayerConfronted()
    {
        return currentState == STATES_CONFRONT;
    }

    /// <summary>
    /// True in STATES_WAIT and in STATES_CONFRONT_FINISHED, so a new conversation can start right
    /// after one ends without waiting to fall back to WAIT.
    /// </summary>
    public bool PlayerCanConfront()
    {
        return currentState == STATES_WAIT || currentState == STATES_CONFRONT_FINISHED;
    }

    public void SetPlayerStartConfront()
    {
        SetState(STATES_CONFRONT_START);
    }

    public void SetPlayerConfrontControlsWait()
    {
        SetState(STATES_CONFRONT_CONTROLS_WAIT);
    }

    public void SetPlayerConfrontFinished()
    {
        SetState(STATES_CONFRONT_FINISHED);
    }

    /// <summary>
    /// Reports contact from air suction whenever the bumping player's testAirSuck is set.
    /// </summary>
    public override bool AirSuckBumped(Player bumpPlayer)
    {
        return bumpPlayer.testAirSuck;
    }

    /// <summary>
    /// A bump only counts as entering when the player is able to talk. The method always returns
    /// true.
    /// </summary>
    public override bool PlayerBumped(Player player)
    {
        if (player.CanTalkInteract())
        {
            this.PlayerEnteredTile();
        }

        return true;
    }

    /// <summary>
    /// Used when a quest ends elsewhere. It marks the player present for two updates, moves the
    /// player onto this character and enters STATES_CONFRONT directly, skipping the button prompt.
    /// </summary>
    public void PlayerFinishedQuest(Player player)
    {
        playerInTile = true;
        playerInTileCount = 2;

        player.Pos(this.pos);

        SetState(STATES_CONFRONT);
    }

    /// <summary>
    /// Consumes the action button only while the talk button is active and focused in
    /// STATES_CONFRONT_START. It then waits for the controls in STATES_CONFRONT_CONTROLS_WAIT.
    /// </summary>
    public override bool PlayerActionButtonPressed(Player player)
    {
        if (this.la.HasFocus() && this.la.active && PlayerStartedConfront())
        {
            this.SetPlayerConfrontControlsWait();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Per-pose motion. Each pose sets bobY and the body angle from sines of bobTime and picks
    /// target arm angles. Jitters adds a horizontal shake and Hank toggles mirrored legs. The arms
    /// then move 5% of the way to their targets on each call. With bobTimeMod 0.0025 the fine-pose
    /// bob repeats every 2 * pi / 0.0025, about 2513 units of bobTime.
    /// </summary>
    private void AnimStateUpdate(float timestep)
    {
        animStateTime += timestep;

        float wantedBackArmAngle = backArmAngle;
        float wantedFrontArmAngle = frontArmAngle;

        switch (animState)
        {
            case ANIMS_STATE_FINE:
                bobTime += timestep;
                bobY = (float)Math.Sin(bobTimeMod * bobTime);
                angle = 0;
                wantedFrontArmAngle = 0f;
                wantedBackArmAngle = 0f;
                break;
            case ANIMS_STATE_FINE_TALK:
                bobTime += timestep;
                bobY = (float)Math.Sin(bobTimeMod * 3f * bobTime);
                angle = 5f * (float)Math.Sin(bobTimeMod * bobTime);
                wantedFrontArmAngle = -3f * (float)Math.Sin(bobTimeMod * bobTime);
                wantedBackArmAngle = 3f * (float)Math.Sin(bobTimeMod * bobTime);
                break;
            case ANIMS_STATE_EXCITED:
                bobTime += timestep;
                bobY = (float)Math.Sin(bobTimeMod * bobTime);
                // The excited pose rocks 30 degrees each way at five times the base rate and
                // returns to FINE once animStateTime passes excitedAnimTime.
                angle = 30 * (float)Math.Sin(bobTimeMod * 5f * bobTime);

                if (animStateTime > excitedAnimTime)
                {
                    SetAnimState(ANIMS_STATE_FINE);
                }

                // The excited arms spin continuously in opposite directions, the back arm 1.5
                // times as fast. MathHelp.AddAngle is used to advance the angles.
                wantedFrontArmAngle = MathHelp.AddAngle(frontArmAngle, (this.spinArmSpeed * timestep));
                wantedBackArmAngle = MathHelp.AddAngle(backArmAngle, -(1.5f * this.spinArmSpeed * timestep));
                break;
            case ANIMS_STATE_SAD:
                bobTime += timestep;
                bobY = (float)Math.Sin(bobTimeMod * 0.5f * bobTime);
                // The sad pose leans about 30 degrees and droops the front arm near 240, moving at
                // half the base rate.
                angle = 30 + 5f * (float)Math.Sin(bobTimeMod * 0.5f * bobTime);
                wantedFrontArmAngle = 240f - 5f * (float)Math.Sin(bobTimeMod * 0.5f * bobTime);
                wantedBackArmAngle = 20f + 5f * (float)Math.Sin(bobTimeMod * 0.5f * bobTime);
                break;
            case ANIMS_STATE_SAD_TALK:
                bobTime += timestep;
                bobY = (float)Math.Sin(bobTimeMod * 3f * bobTime);
                angle = 20 + 5f * (float)Math.Sin(bobTimeMod * bobTime);
                wantedFrontArmAngle = 20f - 5f * (float)Math.Sin(bobTimeMod * 0.5f * bobTime);
                wantedBackArmAngle = 20f + 5f * (float)Math.Sin(bobTimeMod * 0.5f * bobTime);
                break;
        }

        // Jitters shakes sideways by up to 4 units at 20 times the base rate; Draw applies bobX to
        // the position.
        if (animGroupOffset == ANIMS_JITTERS)
        {
            bobX = 4 * (float)Math.Sin(bobTimeMod * 20f * bobTime);
        }
        else if (animGroupOffset == ANIMS_HANK)
        {
            // Hank's legs are mirrored every 400 units. legsScale is recopied from scale first, so
            // the facing direction is kept.
            animToggleTimer.update(timestep);

            if (animToggleTimer.isReady())
            {
                animToggleTimer.reset();
                animToggle = !animToggle;

                legsScale.set(scale);
                if (animToggle)
                    legsScale.x = -legsScale.x;
            }
        }


        // Easing instead of assigning makes a pose change swing the arms over many frames. Each
        // call closes 5% of the remaining gap.
        float angleVelModifier = 0.05f;
        frontArmAngle = MathHelp.Lerp(frontArmAngle, wantedFrontArmAngle, angleVelModifier);
        backArmAngle = MathHelp.Lerp(backArmAngle, wantedBackArmAngle, angleVelModifier);
    }

    /// <summary>
    /// Per-frame logic. It advances the state clock and poses and always updates the part
    /// animations. While no menu is open it blinks, finishes deferred touches and tracks presence.
    /// Then it steps the state machine.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        // timestep is the frame step scaled by the inherited lm and drives the clocks. The part
        // animations are still updated with the unscaled frameTime.
        float timestep = frameTime.GetStep() * lm;

        currentStateTime += timestep;

        AnimStateUpdate(timestep);

        backArmAnim.Update(frameTime);
        frontArmAnim.Update(frameTime);
        legsAnim.Update(frameTime);
        faceAnim.Update(frameTime);

        if (MidGame.staticMidGame.getCurrentMenu() == null)           // paused
        {
            UpdateBlinking(timestep);

            if (playerTileCheck == true)
            {
                PlayerEnteredTileFinish();
                playerTileCheck = false;
            }

            // Keeps the talk button beside the character. With playButtonDrawOfs.x of -90, facing
            // right (scale.x 2.5) puts it 225 units to the left, and facing left puts it 225 to
            // the right.
            if (playerInTileCount > 0)
            {
                la.DrawOffset(this.pos.x + scale.x * playButtonDrawOfs.x, this.pos.y + playButtonDrawOfs.y);
                la.Update(frameTime);

                CheckButtonFocus();

                Player mainPlayer = MidGame.CurrentPlayer();

                // Losing line of sight drops the count to 0. The decrement below then takes it to
                // -1, which is clamped, so the player exits on the same update.
                if (PigGameObj.testLOS(this.pos, mainPlayer.pos) == false)
                    playerInTileCount = 0;
                else
                    mainPlayer.lastTouchObj = this;

                playerInTileCount--;

                if(playerInTileCount <= 0)
                {
                    playerInTileCount = 0;

                    if (playerInTile)
                    {
                        playerInTile = false;

                        PlayerExitedTile();
                    }
                }
            }

        }

        // The state machine runs even while a menu is open, so timed states keep advancing during
        // conversations.
        switch (currentState)
        {
            case STATES_WAKE_UP:
                if (currentStateTime >= wakeUpTime)
                {
                    SetState(CakeQuestNPC.STATES_WAIT);
                }
                break;
            // First update after Launch. It resolves the quest trigger, applies saved completion
            // and moves to WAIT. During play it also removes world-specific characters that do not
            // belong to the player's current progress and lets Big Momma spawn her minis.
            case STATES_INIT:
                if (questTriggerObjLink != -1)
                {
                    questTriggerObj = MidGame.CurrentLevel().FindObjByIdLevel(questTriggerObjLink);
                }

                if (MidGame.playerProgress.ActivatedObjectCheckSaved(this.GetID(), MidGame.CurrentLevel().levelFileName))
                {
                    HasBeenGivenRewardLevelStart();
                }

                SetState(CakeQuestNPC.STATES_WAIT);

                if (PigGameBase.editorActive == false)
                {
                    if (this.myWorldIndex != -1)
                    {
                        // Check if totalWorldComplete == myWorldIndex. If not, then delete this object.
                        int totalWorldsComplete = MidGame.playerProgress.FurthestWorldCompleteCount();
                        // A character given a world index only stays when that index equals the
                        // number of furthest worlds completed. The early return skips the rest of
                        // this case for a removed character.
                        if (this.myWorldIndex != totalWorldsComplete)
                        {
                            this.SetDeleted();
                            return;
                        }
                    }

                    if (this.animGroupOffset == ANIMS_BIGMOMMA)
                    {

                        // Big Momma spawns 3 + myWorldIndex minis, evenly spaced across 400 units
                        // starting 200 to one side. Trace with world 1: 4 minis 100 apart at x
                        // offsets -200, -100, 0 and 100, each 150 to 200 units from pos in y.
                        int totalMiniCakeNPCs = 3 + myWorldIndex;
                        float width = 400;
                        float width3 = width / totalMiniCakeNPCs;

                        float minCloseness = 50;
                        float maxCloseness = 150;
                        for (int i = 0; i < totalMiniCakeNPCs; i++)
                        {
                            PigGameObj.scrapVec1.set(-width * 0.5f + width3 * i, maxCloseness + (float)CalnoLioBase.Rand.NextDouble() * minCloseness);
                            PigGameObj.scrapVec1.add(this.pos);
                            CakeNPCMini foam = CakeNPCMini.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, CalnoLioBase.Rand.Next(2));
                        }
                    }
                }
                break;
            case STATES_WAIT:
                if (playerInTile)
                {
                    SetState(STATES_CONFRONT_START);
                }
                break;
            // The 100-unit delay keeps a brief loss of contact right after entering from
            // cancelling the prompt.
            case STATES_CONFRONT_START:
                if (currentStateTime > 100 && playerInTile == false)
                {
                    SetState(STATES_WAIT);
                }
                break;
            // The talk starts only once the boost button reads as released. Leaving the tile is
            // checked afterwards, so it wins if both happen in the same update.
            case STATES_CONFRONT_CONTROLS_WAIT:
                if (MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
                {
                    SetState(STATES_CONFRONT);
                }

                if (playerInTile == false)
                {
                    SetState(STATES_WAIT);
                }

                break;
            // The camera zoom target is set on every update of the conversation; leaving through
            // CONFRONT_FINISHED restores the player zoom.
            case STATES_CONFRONT:
                PigGameBase.camera2D.ZoomTarget(MapTouchObj.cameraCloseZoom);
                break;
            // Returns to WAIT when the player leaves or after 1000 units. PlayerCanConfront
            // already allows a new talk in this state.
            case STATES_CONFRONT_FINISHED:
                if (playerInTile == false || currentStateTime > 1000)
                {
                    SetState(STATES_WAIT);
                }
                break;
        }
    }

    /// <summary>
    /// Draws the parts back to front: back arm, legs, body, face, front arm. Afterwards it draws
    /// the quest item icons and enables the talk button. pos is shifted by bobX for most parts and
    /// restored at the end, and the legs are normally drawn from the unshifted position.
    /// </summary>
    public override void Draw()
    {
        currentAnim.ClampFrameNum();

        // scrapVec1 keeps the true position while pos is temporarily shifted. Everything that
        // changes pos must put this value back before returning.
        PigGameObj.scrapVec1.set(pos);
        pos.set(pos.x + bobX, pos.y);
        // newBodyVec is bodyOffset minus its copy rotated by angle. It is zero when angle is 0,
        // and as the body tilts it moves every upper part so they turn together about the point
        // bodyOffset away from pos.
        PigGameObj.RotateHelper(bodyOffset, angle);
        PigGameObj.rotateVec.subtract(bodyOffset);
        newBodyVec.set(PigGameObj.rotateVec);
        newBodyVec.multiply(-1);

        PigGameObj.scrapDrawVec1.set(this.pos);
        PigGameObj.RotateHelper(backRightArmOffset[animGroup], angle);
        PigGameObj.scrapDrawVec1.add(PigGameObj.rotateVec);
        PigGameObj.scrapDrawVec1.add(newBodyVec);
        PigGameObj.scrapDrawVec1.y -= this.bobY * this.bobYMod;
        backArmAnim.Draw(
            PigGameObj.scrapDrawVec1,
            backArmAngle,
            this.originBackArm,
            this.scale,
            this.color, 0);

        // For every character but Lil Gus the legs are drawn before the body, from the unshifted
        // position and with legsScale, so the body covers them. Afterwards pos is saved and
        // shifted again for the remaining parts.
        if (animGroupOffset != ANIMS_LIL_GUS)
        {
            pos.set(PigGameObj.scrapVec1);

            PigGameObj.scrapDrawVec1.set(this.pos);
            PigGameObj.scrapDrawVec1.add(legsOffset[animGroup]);

            legsAnim.Draw(
                PigGameObj.scrapDrawVec1,
                0,
                this.origin,
                this.legsScale,
                this.color, 0);

            PigGameObj.scrapVec1.set(pos);
            pos.set(pos.x + bobX, pos.y);
        }

        PigGameObj.scrapDrawVec1.set(this.pos);
        PigGameObj.scrapDrawVec1.add(newBodyVec);
        PigGameObj.scrapDrawVec1.y -= this.bobY * this.bobYMod;
        currentAnim.Draw(
            PigGameObj.scrapDrawVec1,
            this.angle,
            this.origin,
            this.scale,
            this.color, 0);

        // Lil Gus draws the legs after the body, on top of it, using the normal scale.
        if (animGroupOffset == ANIMS_LIL_GUS)
        {
            PigGameObj.scrapDrawVec1.set(this.pos);
            PigGameObj.scrapDrawVec1.add(legsOffset[animGroup]);

            legsAnim.Draw(
                PigGameObj.scrapDrawVec1,
                0,
                this.origin,
                this.scale,
                this.color, 0);
        }
        else if (animGroupOffset == ANIMS_EARNEST)
        {
            // Earnest's ball circle is outlined so the player can see where the balls have to go.
            PigGameObj.scrapDrawVec1.set(this.pos);
            PigGameObj.scrapDrawVec1.y += earnestBallDistY;

            PigGameBase.debugDraw.DrawCircle(PigGameObj.scrapDrawVec1, earnestBallRadius, 1, 1, 0.5f);
        }

        PigGameObj.scrapDrawVec1.set(this.pos);
        PigGameObj.RotateHelper(faceOffset[animGroup], angle);
        PigGameObj.scrapDrawVec1.add(PigGameObj.rotateVec);
        PigGameObj.scrapDrawVec1.add(newBodyVec);
        PigGameObj.scrapDrawVec1.y -= this.bobY * this.bobYMod;
        // While blinking, the face is drawn at half brightness with the object's alpha instead of
        // its normal colour.
        if (blinkOn)
        {
            PigGameObj.scrapDrawVec2.y *= 0.5f;
            faceAnim.Draw(
                PigGameObj.scrapDrawVec1,
                angle,
                origin,
                scale,
                0.5f,0.5f,0.5f, this.Alpha(), 0);
        }
        else
        {
            faceAnim.Draw(
                PigGameObj.scrapDrawVec1,
                this.angle,
                this.origin,
                this.scale,
                this.color, 0);
        }

        PigGameObj.scrapDrawVec1.set(this.pos);
        PigGameObj.RotateHelper(frontLeftArmOffset[animGroup], angle);
        PigGameObj.scrapDrawVec1.add(PigGameObj.rotateVec);
        PigGameObj.scrapDrawVec1.add(newBodyVec);
        PigGameObj.scrapDrawVec1.y -= this.bobY * this.bobYMod;
        frontArmAnim.Draw(
            PigGameObj.scrapDrawVec1,
            frontArmAngle,
            this.originFrontArm,
            this.scale,
            this.color, 0);

        // Restores the real position saved at the start of Draw.
        pos.set(PigGameObj.scrapVec1);

        // Multi-delivery quests draw qObjAmountNeeded icons 20 units apart, with y offsets 56 - 20
        // * i. An icon is lit (colour 1) when qObjAmountNeeded - i is no greater than qObjCount.
        // With qObjCount 2, icons i = 3 and 4 at offsets -4 and -24 are lit and the other three
        // stay dark.
        if(multiQObjType == true)
        {
            for (int i = 0; i < qObjAmountNeeded; i++)
            {
                float bWorld = 0;
                if ((qObjAmountNeeded - i) <= qObjCount)
                {
                    bWorld = 1;
                }

                PigGameObj.scrapVec1.set(pos.x - 128, pos.y + 56 - 20 * i);

                CakeQuestObj.objList[0].OutsideDraw(questType, PigGameObj.scrapVec1, scale, 0, bWorld, bWorld, bWorld, 1);
            }
        }
        else if(questType > -1 && questType < 98 && givenReward != REWARD_STATE_GIVE_FINISHED)
        {
            // Single-item quests show the wanted item as a dark icon until the reward has been
            // paid. Quest types of 98 and above draw no icon.
            PigGameObj.scrapVec1.set(pos.x - 128, pos.y);

            CakeQuestObj.objList[0].OutsideDraw(questType, PigGameObj.scrapVec1, scale, 0, 0, 0, 0, 1);
        }

        // The button is turned off every frame and only re-enabled 500 units into
        // STATES_CONFRONT_START. Registering with the level makes DrawMenuSpecial draw it over the
        // scene.
        la.active = false;
        if (PlayerStartedConfront())
        {
            if(currentStateTime > 500)
            {
                la.active = true;
                MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
            }
        }
    }

    /// <summary>
    /// Empty overrides: this character draws no shadow.
    /// </summary>
    public override void DrawShadow(float shadowOfsX, float colorUse)
    {
    }

    public override void DrawShadow()
    {
    }

    /// <summary>
    /// Called through the level's special-draw list. It draws the talk button and the prompt only
    /// while Draw has marked the button active.
    /// </summary>
    public override void DrawMenuSpecial()
    {
        if (this.la.active)
        {
            this.la.Draw();
            MapTouchObj.DrawTalkPrompt(this.pos);
        }
    }

    /// <summary>
    /// Editor view. It draws the character, then draws and refreshes both object links. A link
    /// whose object cannot be found is reset to -1. A warning is printed when the level's game mode
    /// is not the world map.
    /// </summary>
    public override void EditorDraw()
    {
        this.Draw();

        this.questTriggerObj = ManageDrawObjLink(this.questTriggerObj, this.questTriggerObjLink, this.pos);
        if (this.questTriggerObj == null)
            this.questTriggerObjLink = -1;

        this.prizeTriggerObj = ManageDrawObjLink(this.prizeTriggerObj, this.prizeTriggerObjLink, this.pos);
        if (this.prizeTriggerObj == null)
            this.prizeTriggerObjLink = -1;

        if (GameModeEditor.lastGameModeEditor != null)
        {
            if (GameModeEditor.lastGameModeEditor.gameMode != LevelObj.GOAL_WORLD_MAP)
            {
                FontDrawer useFont = (FontDrawer)MidGame.staticMidGame.getFont(3);

                useFont.Clear();
                useFont.AppendLocal("WON'T WORK HERE. GameMode must be Single-Player World Map");
                useFont.SetColor(1, 1, 1, 1);
                
                float textWidth = useFont.getWidth();
                scrapDrawVec1.set(pos);
                scrapDrawVec1.x -= textWidth * 0.5f;

                useFont.drawString(scrapDrawVec1.x, scrapDrawVec1.y, 1, 1, 1, 1, 2f, 5f);
            }
        }
    }

    /// <summary>
    /// Writes the seven editor fields after the base data. The order must stay identical to
    /// LoadLevelData, editorNames and InfoBoxPopulateExtra, because loading reads the values back
    /// by position.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int k = 0;

        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[k], verbose);
        saveStr = EditObj.saveValue(saveStr, this.questType);
        k++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[k], verbose);
        saveStr = EditObj.saveValue(saveStr, this.prizeTriggerObjLink);
        k++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[k], verbose);
        saveStr = EditObj.saveValue(saveStr, this.disguiseType);
        k++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[k], verbose);
        saveStr = EditObj.saveValue(saveStr, this.myWorldIndex);
        k++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[k], verbose);
        saveStr = EditObj.saveValue(saveStr, this.awardsPearl);
        k++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[k], verbose);
        saveStr = EditObj.saveValue(saveStr, this.clamNum);
        k++;
        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[k], verbose);
        saveStr = EditObj.saveValue(saveStr, this.questTriggerObjLink);
        k++;

        return saveStr;
    }

    /// <summary>
    /// Labels for the seven editor fields, in the same order used for saving, loading and the info
    /// box.
    /// </summary>
    private static string[] editorNames =
    {
        "Quest Item",
        "Prize Trigger Link",
        "Disguise Type",
        "My World Index",
        "Awards Pearl",
        "Clam Num For Gold",
        "Quest Trigger Link",
        };
    /// <summary>
    /// Info box slots 8 to 14, in editorNames order. InfoBoxUpdateExtra reads buttons by these
    /// numbers, so they must stay aligned with the order InfoBoxPopulateExtra fills them in.
    /// </summary>
    public const int EDITOR_QUEST_ITEM = 8;
    public const int EDITOR_PRIZE_TRIGGER_OBJ_LINK = 9;
    public const int EDITOR_DISGUISE_TYPE = 10;
    public const int EDITOR_MY_WORLD_INDEX = 11;
    public const int EDITOR_AWARDS_PEARL = 12;
    public const int EDITOR_CLAM_NUM = 13;
    public const int EDITOR_QUEST_TRIGGER_OBJ_LINK = 14;

    /// <summary>
    /// Editor-set fields; -1 means unused for every integer link or index. LoadLevelData,
    /// SaveEditorData and Copy all handle exactly these plus questType.
    /// </summary>
    private int prizeTriggerObjLink = -1;
    private int disguiseType = -1;
    private int myWorldIndex = -1;
    private bool awardsPearl;
    private int clamNum = -1;

    private int questTriggerObjLink = -1;

    /// <summary>
    /// Reads the fields written by SaveEditorData. Fields newer than the file's version are not
    /// read and get defaults instead. For example, a file older than version 29 gets disguiseType
    /// and myWorldIndex of -1.
    /// </summary>
    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);

        LoadVerbose(scanner, verbose);
        questType = LoadInt(scanner);
        LoadVerbose(scanner, verbose);
        prizeTriggerObjLink = LoadInt(scanner);

        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 29)
        {
            LoadVerbose(scanner, verbose);
            disguiseType = LoadInt(scanner);
            LoadVerbose(scanner, verbose);
            myWorldIndex = LoadInt(scanner);
        }
        else
        {
            disguiseType = -1;
            myWorldIndex = -1;
        }

        // Files before version 30 default awardsPearl to true. Clam numbers start at version 55
        // and the quest trigger link at 56.
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 30)
        {
            LoadVerbose(scanner, verbose);
            this.awardsPearl = LoadBoolean(scanner);
        }
        else
        {
            this.awardsPearl = true;
        }

        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 55)
        {
            LoadVerbose(scanner, verbose);
            this.clamNum = LoadInt(scanner);
        }
        else
        {
            this.clamNum = -1;
        }

        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 56)
        {
            LoadVerbose(scanner, verbose);
            this.questTriggerObjLink = LoadInt(scanner);
        }
        else
        {
            this.questTriggerObjLink = -1;
        }

    }

    /// <summary>
    /// Adds the seven editor buttons in editorNames order, starting at the inherited infoIndex. The
    /// two trigger links use link buttons and awardsPearl uses a boolean one.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int i = 0;

        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex, this);
        i++;
        infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex);
        i++;
        infoIndex++;
        infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink(infoButtons[infoIndex], pmenu, editorNames[i], infoIndex, this);
        i++;
        infoIndex++;
        return infoButtons;
    }

    /// <summary>
    /// Refreshes each button with its field's current value, using the fixed slot numbers 8 to 14.
    /// </summary>
    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_QUEST_ITEM], questType);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_PRIZE_TRIGGER_OBJ_LINK], this.prizeTriggerObjLink);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_DISGUISE_TYPE], this.disguiseType);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_MY_WORLD_INDEX], myWorldIndex);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_AWARDS_PEARL], this.awardsPearl);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_CLAM_NUM], this.clamNum);
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_QUEST_TRIGGER_OBJ_LINK], this.questTriggerObjLink);
    }

    /// <summary>
    /// Stores an edited value. The quest type is clamped to the range -1 to the dialogue table's
    /// last row. With a table of 10 rows, 15 becomes 9 and -5 becomes -1.
    /// </summary>
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_QUEST_ITEM: questType = inputButton.GetInt();
                if (questType < -1)
                    questType = -1;
                else if (questType >= TalkingHead.cakeQuestNPCExchange.Length)
                    questType = TalkingHead.cakeQuestNPCExchange.Length - 1;
                break;
            case EDITOR_PRIZE_TRIGGER_OBJ_LINK: this.prizeTriggerObjLink = inputButton.GetInt(); break;
            case EDITOR_DISGUISE_TYPE: disguiseType = inputButton.GetInt(); break;
            case EDITOR_MY_WORLD_INDEX: myWorldIndex = inputButton.GetInt(); break;
            case EDITOR_AWARDS_PEARL: this.awardsPearl = inputButton.GetBoolean(); break;
            case EDITOR_CLAM_NUM: this.clamNum = inputButton.GetInt(); break;
            case EDITOR_QUEST_TRIGGER_OBJ_LINK: this.questTriggerObjLink = inputButton.GetInt(); break;
        }
    }

    /// <summary>
    /// Copies only the fields set in the editor. Runtime quest progress is not copied, and Launch
    /// resets it anyway.
    /// </summary>
    public override void Copy(PigGameObj src)
    {
        base.Copy(src);

        CakeQuestNPC srcQObj = (CakeQuestNPC)src;
        this.questType = srcQObj.questType;
        this.prizeTriggerObjLink = srcQObj.prizeTriggerObjLink;
        this.disguiseType = srcQObj.disguiseType;
        this.myWorldIndex = srcQObj.myWorldIndex;
        this.awardsPearl = srcQObj.awardsPearl;
        this.clamNum = srcQObj.clamNum;
        this.questTriggerObjLink = srcQObj.questTriggerObjLink;
    }
}
