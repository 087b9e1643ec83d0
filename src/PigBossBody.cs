/*
 * Runs a pig boss body as pooled objects: there is one static pool for the game and one for the
 * editor, a 21-entry animation table with seven part sprites for each of three stages, and
 * per-stage BossPart offsets. StaticLoad builds both pools once, and LaunchObj takes a deleted
 * entry and calls Launch, which resets the parts and enters STATE_SETUP_WAIT. Once gameplay runs,
 * Update moves that state on to STATE_IDLE. SetState and UpdateArmsStart place target points for
 * the two lower arms relative to the middle segment's last drawn position. Update eases the arms
 * toward those points, and in the sideways move states it plays a smash sound when an arm lands.
 * DrawPart then layers the tail, a doubled body, the spine, the arms and the bib, with
 * currentStage choosing each sprite and offset.
 */
using UnityEngine;

public sealed class PigBossBody : PigBossBase
{
    /// <summary>
    /// Size of each pool. LaunchObj scans this many entries and returns null when none is free.
    /// </summary>
    public const int objMax = 240;
    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;

    /// <summary>
    /// objList points at either objListGame or objListEditor. LaunchObj and StaticLoad reassign it,
    /// so it always holds whichever pool was touched last.
    /// </summary>
    private static PigBossBody[] objList;
    private static PigBossBody[] objListGame;
    private static PigBossBody[] objListEditor;

    // Stage offsets

    private const int STAGE_2_OFFSET = 7;
    /// <summary>
    /// Each stage owns seven consecutive animation slots, so stage 0 uses 0 to 6, stage 1 uses 7 to
    /// 13 and stage 2 uses 14 to 20. This gives ANIMS_MAX of 21.
    /// </summary>
    private const int STAGE_3_OFFSET = 14;

    // anims

    private const int ANIMS_MAX = 21;
    public const int ANIMS_BODY_MAX = 1;	
	
	/// <summary>
	/// Each table maps a stage number (0 to 2) to that part's index in anims. For example,
	/// ANIMS_TAIL_BASE[2] is 14 + 1 = 15.
	/// </summary>
	public static int[] ANIMS_BODY_BASE =	{  0, STAGE_2_OFFSET, STAGE_3_OFFSET };
    public static int[] ANIMS_TAIL_BASE =	{  1, STAGE_2_OFFSET + 1, STAGE_3_OFFSET + 1 };

    public static int[] ANIMS_ARM_UPPER_BASE =	    {  2, STAGE_2_OFFSET + 2,	STAGE_3_OFFSET + 2 };
    public static int[] ANIMS_ARM_LOWER_DOWN_BASE = {  3, STAGE_2_OFFSET + 3, STAGE_3_OFFSET + 3  };
    public static int[] ANIMS_ARM_LOWER_UP_BASE =   {  4, STAGE_2_OFFSET + 4, STAGE_3_OFFSET + 4  };

    public static int[] ANIMS_SPINE_BASE =  {  5, STAGE_2_OFFSET + 5, STAGE_3_OFFSET + 5 };
    public static int[] ANIMS_BIB_BASE =    {  6, STAGE_2_OFFSET + 6, STAGE_3_OFFSET + 6  };

    public float playSpeed = 0.4f;

    /// <summary>
    /// Must stay in 0..2, because it indexes every per-stage array below. Launch sets it from the
    /// passed stage or from the level data.
    /// </summary>
    private int currentStage;

    /// <summary>
    /// Per-stage references into anims, filled by LoadContent. PlayAnimSegment can replace the body
    /// entry for the current stage.
    /// </summary>
    SpriteAnim[] bodyAnimBase = new SpriteAnim[3];
    SpriteAnim[] spineAnimBase = new SpriteAnim[3];
    SpriteAnim[] tailAnimBase = new SpriteAnim[3];
    SpriteAnim[] bibAnimBase = new SpriteAnim[3];

    SpriteAnim[] upperArmAnimBase = new SpriteAnim[3];
    SpriteAnim[] lowerArmDownAnim = new SpriteAnim[3];
    SpriteAnim[] lowerArmUpAnim = new SpriteAnim[3];

    /// <summary>
    /// Distance under which a lower arm counts as having reached its target. At that point it is
    /// treated as down, drawn with the down sprite, and it triggers the smash sound.
    /// </summary>
    float hotSpotXArms = 4f;

    /// <summary>
    /// Current and previous-frame flags let UpdateArms play the smash sound only on the frame an
    /// arm switches from up to down.
    /// </summary>
    bool armRightIsUp = false;
    bool armRightIsUpOld = false;

    bool armLeftIsUp = false;
    bool armLeftIsUpOld = false;

    //
    // speed data
    //

    private float fatSideMove = 8f;
	/// <summary>
	/// Update sets the side segments' y offsets from fatIndex as fatIndex * 8 - 10 for the left and
	/// the negation for the right. For example, fatIndex 0 gives -10 and +10, and fatIndex 2.5
	/// gives +10 and -10.
	/// </summary>
	private float fatSideStart = -10f;
	
	BossPart partSegmentLeft = new BossPart(new Vec2(0f, 0f), 0f, 0.003f, 0.003f, 0.05f, 0.1f, 1f, 1f);
    /// <summary>
    /// Per-stage shift along x. DrawPart takes it off the middle segment, the side segments and the
    /// spine to draw a second, offset copy, then adds it back.
    /// </summary>
    private Vec2[] segmentPos = { new Vec2(20f,0f), new Vec2(35f, 0f), new Vec2(55f, 0f) };

	BossPart partSegmentRight = new BossPart(new Vec2(0f, 0f), 0f, 0.003f, 0.003f, 0.05f, 0.1f, 1f, -1f);
	/// <summary>
	/// Its lastDrawPos is the anchor that all arm targets are measured from.
	/// </summary>
	BossPart partSegmentMiddle = new BossPart(new Vec2(0f, 0f), 0f, 0.006f, 0.006f, 0.05f, 0.05f, 1f, -1f);

	/// <summary>
	/// Each per-part array below holds one BossPart per stage and is indexed by currentStage. The
	/// loop in Launch relies on every array having the same length as partSpine.
	/// </summary>
	private BossPart[] partSpine =	
	{ 
                        new BossPart(new Vec2(-30f, 0f), 0f, 0.006f, 0.006f, 0.05f, 0.05f, 1f, 1f),
                        new BossPart(new Vec2(-50f, 0f), 0f, 0.006f, 0.006f, 0.05f, 0.05f, 1f, 1f),
                        new BossPart(new Vec2(-70f, 0f), 0f, 0.006f, 0.006f, 0.05f, 0.05f, 1f, 1f)
                        };

    private BossPart[] partTail =	
	{ 
                        new BossPart(new Vec2(-80f, -20f), 0f, 0.01f, 0.02f, 0.1f, 0.2f, 1f, 1f), 
                        new BossPart(new Vec2(-120f, -20f), 0f, 0.02f, 0.01f, 0.1f, 0.2f, 1f, 1f),
                        new BossPart(new Vec2(-160f, -20f), 0f, 0.02f, 0.01f, 0.1f, 0.2f, 1f, 1f)
                        };

	private BossPart[] partBib =	
	{ 	
                        new BossPart(new Vec2(80f, 0f), 0f, 0.001f, 0.002f, 0.1f, 0.2f, 1f, 1f),
                        new BossPart(new Vec2(110f, 0f), 0f, 0.002f, 0.001f, 0.1f, 0.2f, 1f, 1f),
                        new BossPart(new Vec2(110f, 0f), 0f, 0.002f, 0.001f, 0.1f, 0.2f, 1f, 1f),
    };
											
	private BossPart[] partUpperArmLeft =  
	{	
                        new BossPart(new Vec2(-140f, 54f), 0f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f),
                        new BossPart(new Vec2(-180f, 74f), 0f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f),
                        new BossPart(new Vec2(-200f, 54f), 0f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f),
   
    };
	private BossPart[] partUpperArmRight =  
	{	
                        new BossPart(new Vec2(140f, 54f), 0f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f),
                        new BossPart(new Vec2(180f, 74f), 0f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f),
                        new BossPart(new Vec2(200f, 54f), 0f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f),
    };
	
	/// <summary>
	/// Only element [currentStage] is moved. Update lerps its posOffset toward armTargetPosLeft or
	/// armTargetPosRight, and DrawPart draws it as down or up depending on its distance to that
	/// target.
	/// </summary>
	private BossPart[] partLowerArmDownLeft =  
	{	
                        new BossPart(new Vec2(78f, 46f), 90f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f),
                        new BossPart(new Vec2(66f, 86f), 90f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f),
                        new BossPart(new Vec2(78f, 46f), 90f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f),
    };
	
	private BossPart[] partLowerArmDownRight =
	{	
                        new BossPart(new Vec2(78f, -46f), 90f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, -1f),
                        new BossPart(new Vec2(66f, -86f), 90f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, -1f),
                        new BossPart(new Vec2(78f, -46f), 90f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, -1f),
    };
	
	BossPart partLowerArmUpLeft = new BossPart(new Vec2(68f, 56f), 90f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f);
	BossPart partLowerArmUpRight = new BossPart(new Vec2(68f, -56f), 90f, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f);
	
    bool segmentCanSquish = true;

    /// <summary>
    /// x is used by the sideways move states (full 100 or half 50) and y by the vertical ones (plus
    /// or minus 40).
    /// </summary>
    Vec2 armStretchPos = new Vec2(100f, 40f);
    Vec2 armIdlePos = new Vec2(20f, 40f);

    /// <summary>
    /// Added to the lower arm's drawn position to get the point the upper arm aims at. At zero it
    /// aims exactly at that position.
    /// </summary>
    Vec2 jointArmOfs = new Vec2(0f, 0f);

    Vec2 armStartPosLeft = new Vec2(-120f, 120f);
    Vec2 armStartPosRight = new Vec2(120f, 120f);

    /// <summary>
    /// Origin used in place of the part's own origin when a lower arm is drawn with its raised
    /// sprite.
    /// </summary>
    static Vec2 lowerArmUpOrigin = new Vec2(0.8f, 0.2f);

    Vec2 armTargetPosLeft = new Vec2(0f, 0f);
    Vec2 armTargetPosRight = new Vec2(0f, 0f);

    static float acc = 0.0005f;

    /// <summary>
    /// Set and read only through ResetFat, SetFat and GetFat here. It drives how far apart the side
    /// segments sit.
    /// </summary>
    float fatIndex = 0f;
    float oldTime = 0f;

    long moveSoundId = 0;
    int moveSoundType = 0;

    /// <summary>
    /// Launch randomises its phase, and Update advances it by the scaled step during gameplay.
    /// </summary>
    DelayTimer moveSoundTimer = new DelayTimer(1500);

    //

    public PigBossBody()
    {
        // Each constructor replaces the static spriteAnimShared array with a fresh 21-slot array.
        classType = 851;
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 32;
        cellHeight = 32;
        // The hit box is square, using the shared PigBossBase.hitSize for both half extents. The
        // squared half width is stored alongside it.
        hitWidthHalf = PigBossBase.hitSize;
        hitHeightHalf = hitWidthHalf;
        worldType = 7;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        suctionBallMag = 0f;
        flySpeed = 0.4f;

        soundFullVolume = 600f;
    }

    //--------------------------------
    // UpdateArmsStart
    //--------------------------------

    void UpdateArmsStart(bool doLeft, bool doRight)
    {
        // Every target starts from the middle segment's last drawn position plus the arm's start
        // offset, and then gets a state-specific stretch. With the middle at (0,0),
        // STATE_MOVE_DOWN gives the right arm (120,160), and STATE_MOVE_LEFT gives the right arm
        // (70,120) and the left arm (-220,120). States not listed leave the targets unchanged.
        switch (currentState)
        {
            case STATE_MOVE_DOWN:
                // top

                if (doRight)
                {
                    armTargetPosRight.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosRight.add(armStartPosRight);
                    armTargetPosRight.add(0f, armStretchPos.y);
                }

                if (doLeft)
                {
                    armTargetPosLeft.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosLeft.add(armStartPosLeft);
                    armTargetPosLeft.add(0f, armStretchPos.y);
                }
                break;
            // Both of these states move the targets 40 down, the mirror of STATE_MOVE_DOWN.
            case STATE_MOVE_UP:
            case STATE_RETURN_START:
                // bottom

                if (doRight)
                {
                    armTargetPosRight.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosRight.add(armStartPosRight);
                    armTargetPosRight.add(0f, -armStretchPos.y);
                }
                if (doLeft)
                {
                    armTargetPosLeft.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosLeft.add(armStartPosLeft);
                    armTargetPosLeft.add(0f, -armStretchPos.y);
                }
                break;
            // Sideways moves stretch the leading arm by the full armStretchPos.x and the trailing
            // arm by half of it.
            case STATE_MOVE_LEFT:
                // left
                if (doRight)
                {
                    armTargetPosRight.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosRight.add(armStartPosRight);
                    armTargetPosRight.add(-0.5f * armStretchPos.x, 0f);
                }
                if (doLeft)
                {
                    armTargetPosLeft.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosLeft.add(armStartPosLeft);
                    armTargetPosLeft.add(-armStretchPos.x, 0f);
                }
                break;
            case STATE_MOVE_RIGHT:
                // right

                if (doRight)
                {
                    armTargetPosRight.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosRight.add(armStartPosRight);
                    armTargetPosRight.add(armStretchPos.x, 0f);
                }
                if (doLeft)
                {
                    armTargetPosLeft.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosLeft.add(armStartPosLeft);
                    armTargetPosLeft.add(0.5f * armStretchPos.x, 0f);
                }
                break;
        }
    }

    /// <summary>
    /// Clears lastSpitterObj and restarts currentStateTime before the state-specific setup, so
    /// UpdateArms' 400 mark is measured from this call.
    /// </summary>
    public override void SetState(int newState)
    {
        lastSpitterObj = null;
        currentState = newState;
        currentStateTime = 0f;

        switch (currentState)
        {
            case STATE_MOVE_DOWN:
                UpdateArmsStart(true, true);

                break;
            case STATE_MOVE_UP:
                UpdateArmsStart(true, true);

                break;
            // Both sideways states retarget only the right arm here. UpdateArms retargets the left
            // arm once the state has run for 400 time units.
            case STATE_MOVE_LEFT:
                UpdateArmsStart(false, true);
                break;
            case STATE_MOVE_RIGHT:
                UpdateArmsStart(false, true);
                break;
            case STATE_RETURN_START:
                UpdateArmsStart(true, true);
                break;
            // Tells the owning pigBoss that this part hit the player. Update then returns to
            // STATE_IDLE on its next gameplay tick.
            case STATE_PLAYER_HIT:
                // swallowed
                
                pigBoss.PartHitPlayer();
                break;
            case STATE_IDLE:
                armTargetPosRight.set(partSegmentMiddle.lastDrawPos);
                armTargetPosRight.add(armStartPosRight);

                armTargetPosLeft.set(partSegmentMiddle.lastDrawPos);
                armTargetPosLeft.add(armStartPosLeft);

                break;

            // Targets are taken from the body's own pos rather than the middle segment. The lower
            // arm offsets are snapped straight onto them, so the arms appear in place instead of
            // easing in.
            case STATE_START_UP:
            case STATE_SETUP_WAIT:
                // back to tunnel
                armTargetPosRight.set(pos);
                armTargetPosRight.add(armStartPosRight);
                partLowerArmDownRight[currentStage].posOffset.set(armTargetPosRight);

                armTargetPosLeft.set(pos);
                armTargetPosLeft.add(armStartPosLeft);
                partLowerArmDownLeft[currentStage].posOffset.set(armTargetPosLeft);

                break;
        }
    }

    /// <summary>
    /// Can be called repeatedly. The sheet and the two pools are created only on the first call,
    /// but every call marks all entries in both pools as deleted.
    /// </summary>
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }

        if (objListGame == null)
        {
            objListGame = new PigBossBody[objMax];

            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new PigBossBody();
                objListGame[i].LoadContent();
            }

            objListEditor = new PigBossBody[objMax];

            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new PigBossBody();
                objListEditor[i].LoadContent();
            }
        }

        // Both pools are cleared. objList is left on the editor pool until the next LaunchObj
        // picks the pool again.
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
    /// cellWidth and cellHeight act as scratch inputs to each SpriteAnim constructor, so they end
    /// up holding the last values set here (96 by 64). Each sprite is one frame at a fixed sheet
    /// cell.
    /// </summary>
    public override void LoadContent()
    {
        scale.set(2f);

        // 1

        int i = ANIMS_BODY_BASE[0];

        cellWidth = 80;
        cellHeight = 96;
        // Stage 1 body. The 1 after the Point is the frame count, so every anim here is a single
        // frame.
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1456, 1472), 1, animTimePerFrame);

        i = ANIMS_SPINE_BASE[0];
        cellWidth = 48;
        cellHeight = 80;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1408, 1472), 1, animTimePerFrame);

        cellWidth = 32;
        cellHeight = 32;
        i = ANIMS_TAIL_BASE[0];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1280, 1568), 1, animTimePerFrame);

        cellWidth = 96;
        cellHeight = 128;
        i = ANIMS_BIB_BASE[0];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1824, 1664), 1, animTimePerFrame);

        cellWidth = 48;
        cellHeight = 32;
        i = ANIMS_ARM_UPPER_BASE[0];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1312, 1568), 1, animTimePerFrame);

        cellWidth = 64;
        cellHeight = 32;
        i = ANIMS_ARM_LOWER_DOWN_BASE[0];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1216, 1568), 1, animTimePerFrame);

        cellWidth = 48;
        cellHeight = 48;
        i = ANIMS_ARM_LOWER_UP_BASE[0];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1376, 1552), 1, animTimePerFrame);

        // 2

        i = ANIMS_BODY_BASE[1];

        cellWidth = 112;
        cellHeight = 144;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1936, 1664), 1, animTimePerFrame);

        i = ANIMS_SPINE_BASE[1];
        cellWidth = 48;
        cellHeight = 80;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1952, 1408), 1, animTimePerFrame);

        cellWidth = 64;
        cellHeight = 32;
        i = ANIMS_TAIL_BASE[1];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1424, 1568), 1, animTimePerFrame);

        cellWidth = 96;
        cellHeight = 128;
        i = ANIMS_BIB_BASE[1];
        // All three stages use the same bib frame, and stages 2 and 3 share one spine frame.
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1824, 1664), 1, animTimePerFrame);

        cellWidth = 80;
        cellHeight = 48;
        i = ANIMS_ARM_UPPER_BASE[1];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1536, 1552), 1, animTimePerFrame);

        cellWidth = 96;
        cellHeight = 48;
        i = ANIMS_ARM_LOWER_DOWN_BASE[1];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1616, 1552), 1, animTimePerFrame);

        cellWidth = 80;
        cellHeight = 48;
        i = ANIMS_ARM_LOWER_UP_BASE[1];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1712, 1552), 1, animTimePerFrame);

        // 3

        i = ANIMS_BODY_BASE[2];

        cellWidth = 160;
        cellHeight = 224;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1648, 1712), 1, animTimePerFrame);

        i = ANIMS_SPINE_BASE[2];
        cellWidth = 48;
        cellHeight = 80;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1952, 1408), 1, animTimePerFrame);

        cellWidth = 96;
        cellHeight = 64;
        i = ANIMS_TAIL_BASE[2];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1552, 1808), 1, animTimePerFrame);

        cellWidth = 96;
        cellHeight = 128;
        i = ANIMS_BIB_BASE[2];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1824, 1664), 1, animTimePerFrame);

        cellWidth = 96;
        cellHeight = 48;
        i = ANIMS_ARM_UPPER_BASE[2];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1072, 1824), 1, animTimePerFrame);

        cellWidth = 96;
        cellHeight = 48;
        i = ANIMS_ARM_LOWER_DOWN_BASE[2];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1088, 1776), 1, animTimePerFrame);

        cellWidth = 96;
        cellHeight = 64;
        i = ANIMS_ARM_LOWER_UP_BASE[2];
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1088, 1712), 1, animTimePerFrame);

        // Copies the 21 slots into the per-stage part arrays and starts each at speed 1, so later
        // code can index by currentStage alone.
        for (int stage = 0; stage < 3; stage++)
        {
            bodyAnimBase[stage] = anims[ANIMS_BODY_BASE[stage]];
            spineAnimBase[stage] = anims[ANIMS_SPINE_BASE[stage]];
            tailAnimBase[stage] = anims[ANIMS_TAIL_BASE[stage]];
            bibAnimBase[stage] = anims[ANIMS_BIB_BASE[stage]];

            upperArmAnimBase[stage] = anims[ANIMS_ARM_UPPER_BASE[stage]];
            lowerArmDownAnim[stage] = anims[ANIMS_ARM_LOWER_DOWN_BASE[stage]];
            lowerArmUpAnim[stage] = anims[ANIMS_ARM_LOWER_UP_BASE[stage]];

            bodyAnimBase[stage].PlayAnim(1f);
            spineAnimBase[stage].PlayAnim(1f);
            tailAnimBase[stage].PlayAnim(1f);
            bibAnimBase[stage].PlayAnim(1f);

            upperArmAnimBase[stage].PlayAnim(1f);
            lowerArmDownAnim[stage].PlayAnim(1f);
            lowerArmUpAnim[stage].PlayAnim(1f);
        }

        PlayAnim(ANIMS_BODY_BASE[0], playSpeed);
        origin.set(0.5f, 0f);
    }

    /// <summary>
    /// Uses the pool that matches the editor flag. An entry is taken only if it is deleted and the
    /// current level's GetNewPillBugObj accepts it with a non-negative result. Returns null if no
    /// entry qualifies.
    /// </summary>
    public static PigBossBody LaunchObj(Vec2 newSpawnPos, int passedStage)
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
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].Launch(newSpawnPos, passedStage);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Always uses the game pool. LoadLevelData fills pos and currentStage from the reader first,
    /// and Launch then reuses those values.
    /// </summary>
    public static PigBossBody LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;

        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, objList[i].currentStage);
                return objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Resets a pooled entry for reuse. currentStage must be set before SetState and
    /// PlayAnimSegment, because both index per-stage arrays with it.
    /// </summary>
    public void Launch(Vec2 newPos, int passedStage)
    {
        specialAttribute = 20;

        Spawn();

        // -1 clears any part type left by the editor.
        partType = -1; // reset from editor

        fatIndex = 0f;

        pos.set(newPos);

        currentStage = passedStage;

        angle = 0f;

        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;

        hadPlayerCollision = false;
        segmentCanSquish = true;
        ballCountTransfer = 0;

        // Only the middle segment gets its origin (0.5, 0.35) here. The left and right segments
        // are just reset.
        partSegmentMiddle.Reset();
        partSegmentMiddle.usesOrigin = true;
		partSegmentMiddle.origin = new Vec2 (0.5f, 0.35f);

		partSegmentRight.Reset();
        partSegmentLeft.Reset();

        // Sets draw origins for every stage's bib, spine and arms, not only the current one. The
        // upper arms get an origin but no usesOrigin flag, because DrawUpperArm passes
        // drawPart.origin itself.
        for (int i = 0; i < partSpine.Length; i++)
        {
            partBib[i].usesOrigin = true;
            partBib[i].origin = new Vec2(0.5f, 0.5f);

            partSpine[i].usesOrigin = true;
            partSpine[i].origin = new Vec2(0.5f, 0.5f);

            partUpperArmRight[i].origin = new Vec2(0f, 0.5f);
            partUpperArmLeft[i].origin = new Vec2(0f, 0.5f);

            partLowerArmDownRight[i].usesOrigin = true;
            partLowerArmDownRight[i].origin = new Vec2(0f, 0.5f);

            partLowerArmDownLeft[i].usesOrigin = true;
            partLowerArmDownLeft[i].origin = new Vec2(0f, 0.5f);
        }

        // A random phase keeps pooled bodies from starting their sound timers in step.
        moveSoundTimer.resetRand((float)CalnoLioBase.Rand.NextDouble());

        CollOn(true);
        vel.set(0f);

        // STATE_SETUP_WAIT snaps the lower arms onto pos plus their start offsets. Update then
        // switches to STATE_IDLE on the first gameplay tick.
        SetState(STATE_SETUP_WAIT);

        PlayAnimSegment(ANIMS_BODY_BASE[currentStage], 1f);

		kh.set(pos);

        lastSpawnPos.set(pos);
        oldVel.set(vel);
        // Exposes the side segments through the base class's partLeft and partRight.
        partLeft = partSegmentLeft;
        partRight = partSegmentRight;
    }

    /// <summary>
    /// Replaces the current stage's body reference with the anim that PlayAnimExternal returns, so
    /// later body updates and draws use it.
    /// </summary>
    public override void PlayAnimSegment(int newIndex, float playS)
    {
        bodyAnimBase[currentStage] = PlayAnimExternal(newIndex, playS);
    }

    /// <summary>
    /// Builds an anim with explicit row and column ends, then stores its sharedData back into the
    /// static table under the same index.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0,
                                                                            rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Returns false for both eating and damage, so no eating or damage handling runs for this
    /// part.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }
        
    public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

    /// <summary>
    /// With a next segment, the body is placed bodySegmentLen past it along +y: pos = next.pos -
    /// (0, -len). The angle comes from the same vector, converted from radians to degrees by
    /// 57.29578. Without a next segment, nothing changes.
    /// </summary>
    public override void UpdateSegment()
    {
        if (nextSegment != null)
        {
            PigGameObj.scrapVec1.set(0f, -1f);
            PigGameObj.scrapVec1.normalize();
            PigGameObj.scrapVec1.multiply(bodySegmentLen);

            // attach to end
            pos.set(nextSegment.pos);
            pos.subtract(PigGameObj.scrapVec1);

            angle = 57.29578f * MathHelp.VectorToAng(PigGameObj.scrapVec1);

            kh.set(pos);
        }
    }

    /// <summary>
    /// Run each gameplay frame in the sideways move states. It detects when each lower arm lands
    /// within hotSpotXArms of its target, then handles the timed left arm retarget.
    /// </summary>
    public void UpdateArms(FrameTime frameTime)
    {
        armRightIsUpOld = armRightIsUp;

        // A smash sound plays only on the frame the flag flips from up to down. It does not repeat
        // while the arm stays down.
        if (partLowerArmDownRight[currentStage].posOffset.distance(armTargetPosRight) < hotSpotXArms)
        {
            armRightIsUp = false;

            if (armRightIsUpOld != armRightIsUp)
            {
                PlaySoundInRangeRandFull(MidGame.BOSS_PIG_SMASH_SOUND1, 2, 1500f, 20f);
            }
        }
        else
        {
            armRightIsUp = true;
        }

        armLeftIsUpOld = armLeftIsUp;

        if (partLowerArmDownLeft[currentStage].posOffset.distance(armTargetPosLeft) < hotSpotXArms)
        {
            armLeftIsUp = false;

            if (armLeftIsUpOld != armLeftIsUp)
            {
                PlaySoundInRangeRandFull(MidGame.BOSS_PIG_SMASH_SOUND1, 2, 1500f, 20f);
            }
        }
        else
        {
            armLeftIsUp = true;
        }

        float midTime = 400f;

        // oldTime holds the previous frame's state time, so this is true on exactly one frame per
        // state run. It retargets only the left arm, which SetState skipped for sideways moves.
        if (oldTime < midTime && currentStateTime >= midTime)
        {
            // up

            UpdateArmsStart(true, false);
        }
    }

    public override void ResetFat()
    {
        fatIndex = 0f;
    }

    public override void SetFat(float newFat)
    {
        fatIndex = newFat;
    }

    public override float GetFat()
    {
        return fatIndex;
    }

    /// <summary>
    /// Step t is the frame step scaled by lm. Animation, part and arm movement run only outside the
    /// editor, but currentStateTime and the collision rect update in both modes.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        float t = frameTime.GetStep() * lm;

        if (PigGameBase.editorActive == false)
        {
            base.Update(frameTime);

            if (bodyAnimBase[currentStage] != null)
            {
                bodyAnimBase[currentStage].Update(frameTime);
            }

            // Only the current stage's tail, bib and spine are advanced. Parts for other stages
            // stay frozen.
            partTail[currentStage].Update(t);
            partBib[currentStage].Update(t);

            partSpine[currentStage].Update(t);

            partSegmentLeft.Update(t);
            // The y offsets are written after each Update, so they override any y the part's own
            // motion set on that frame.
            partSegmentLeft.posOffset.y = (fatIndex * fatSideMove) + fatSideStart;

            partSegmentRight.Update(t);
            partSegmentRight.posOffset.y = (-fatIndex * fatSideMove) - fatSideStart;

            // update arms

            float armAcc = 0.15f;

            // Moves each lower arm 15% of its remaining distance per call. The fraction is not
            // scaled by t, so the easing speed follows the call rate.
            partLowerArmDownRight[currentStage].posOffset.lerp(armTargetPosRight, armAcc);
            partLowerArmDownLeft[currentStage].posOffset.lerp(armTargetPosLeft, armAcc);
        }

        // Advanced after the state logic above reads it and before the state switch, which lets
        // UpdateArms compare it with oldTime.
        currentStateTime += t;

        // State behaviour runs only in live gameplay. In the editor, or while gameplay is paused,
        // a body stays in whatever state it has.
        if (PigGameBase.editorActive == false && PigGameBase.staticGame.LevelGameplayRunning() == true)
        {
            moveSoundTimer.update(t);

            switch (currentState)
            {
                // Idle re-anchors the targets every frame, so the arms follow the middle segment
                // as it moves.
                case STATE_IDLE:
                    // closed

                    armTargetPosRight.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosRight.add(armStartPosRight);

                    armTargetPosLeft.set(partSegmentMiddle.lastDrawPos);
                    armTargetPosLeft.add(armStartPosLeft);

                    break;
                case STATE_MOVE_LEFT:
                    UpdateArms(frameTime);

                    break;
                case STATE_MOVE_RIGHT:
                    UpdateArms(frameTime);

                    break;
                case STATE_MOVE_DOWN:

                    break;
                case STATE_MOVE_UP:
                    break;
                case STATE_RETURN_START:
                    break;
                // Both transient states fall through to idle after one tick.
                case STATE_PLAYER_HIT:
                    // got swallowed state

                    SetState(STATE_IDLE);
                    break;
                case STATE_SETUP_WAIT:
                    // get straight back into tunnel

                    SetState(STATE_IDLE);
                    break;
            }
        }

        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        // Recorded last, so the next frame's UpdateArms sees this frame's time as the previous
        // one.
        oldTime = currentStateTime;
    }

    /// <summary>
    /// Fills the shared static FX pack and launches three spread flashes around startPos. Clear
    /// runs first so settings left by earlier users of the pack do not carry over.
    /// </summary>
    private void FlashEffects(Vec2 startPos)
    {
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

    /// <summary>
    /// The shadow is drawn for the two side segments with the current stage's body sprite.
    /// </summary>
    public override void DrawPartShadow()
    {
        DrawAttachPairShadow(partSegmentRight, partSegmentLeft, bodyAnimBase[currentStage]);
    }

    /// <summary>
    /// Draws an upper arm from its own anchor (posOffset plus pos) toward aimPos, rotated to face
    /// it and stretched along x by distance. The part's lastDrawPos and the shared PigBossBase draw
    /// pos, scale and angle are set before the sprite is drawn.
    /// </summary>
    private void DrawUpperArm(BossPart drawPart, SpriteAnim drawSprite, Vec2 aimPos)
    {
        scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
        scrapDrawVec1.add(pos);

        // rotate

        scrapVec1.set(aimPos);
        // The debug circle below marks the aim point.
        scrapVec1.add(jointArmOfs);

        PigGameBase.debugDraw.DrawCircle(scrapVec1, 4f, 0.1f, 0f, 0f);

        scrapVec1.subtract(scrapDrawVec1);
        // dist sets the stretch. The local angle shadows the field and is in degrees.
        float dist = scrapVec1.length();
        // angle between this and next
        float angle = 57.29578f * MathHelp.VectorToAng(scrapVec1);

        // scale

        if (drawPart.animScaleX != 0 || drawPart.animScaleY != 0)
        {
            // When the part has a wobble amplitude, each axis swings sinusoidally around the body
            // scale. Otherwise the plain body scale is used.
            float drawScaleX = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + scale.x;
            float drawScaleY = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + scale.y;
            scrapDrawVec2.set(drawScaleX, drawScaleY);
        }
        else
        {
            scrapDrawVec2.set(scale);
        }

        // Stretch is dist / 100 clamped to [0.25, 2] and then multiplied by 1.2, which gives 0.3
        // to 2.4. For example, dist 150 gives 1.5 and then 1.8.
        float scaleFac = dist / 100f;

        if (scaleFac > 2f)
        {
            scaleFac = 2f;
        }
        else if (scaleFac < 0.25f)
        {
            scaleFac = 0.25f;
        }

        scaleFac *= 1.2f;

        scrapDrawVec2.x *= scaleFac;

        // lastDrawPos is stored before the flips are applied, which only affect scale.
        drawPart.lastDrawPos.set(scrapDrawVec1);
        scrapDrawVec2.x *= drawPart.animFlipX;
        scrapDrawVec2.y *= drawPart.animFlipY;
        PigBossBase.lastDrawPos.set(scrapDrawVec1);
        PigBossBase.lastDrawScale.set(scrapDrawVec2);
        lastDrawAngle = angle;
        drawSprite.Draw(PigBossBase.lastDrawPos, lastDrawAngle, drawPart.origin, PigBossBase.lastDrawScale, color, 0);
    }

    /// <summary>
    /// Drawing happens once until drawComplete is cleared. The order sets the layering: tail, body
    /// copies, spine, right arm, left arm, then bib.
    /// </summary>
    public override void DrawPart()
    {
        if (drawComplete == false)
        {
            PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1f, 1f, 1f);

            origin.set(0.5f, 0f);

            DrawAttach(false, partTail[currentStage], tailAnimBase[currentStage]);

            // The middle segment is drawn twice, first shifted back by segmentPos and then at its
            // own offset. Each subtract must be matched by an add, or the offsets would drift
            // every frame.
            partSegmentMiddle.posOffset.subtract(segmentPos[currentStage]);
            DrawAttach(false, partSegmentMiddle, bodyAnimBase[currentStage]);
            partSegmentMiddle.posOffset.add(segmentPos[currentStage]);

            DrawAttach(false, partSegmentMiddle, bodyAnimBase[currentStage]);

            partSegmentRight.posOffset.subtract(segmentPos[currentStage]);
            partSegmentLeft.posOffset.subtract(segmentPos[currentStage]);
            DrawAttachPair(partSegmentRight, partSegmentLeft, bodyAnimBase[currentStage], false);

            // The spine stays shifted until after the second side pair, so both spine copies sit
            // above the side segments.
            partSpine[currentStage].posOffset.subtract(segmentPos[currentStage]);
            DrawAttach(false, partSpine[currentStage], spineAnimBase[currentStage]);

            // final offsets

            partSegmentRight.posOffset.add(segmentPos[currentStage]);
            partSegmentLeft.posOffset.add(segmentPos[currentStage]);
            DrawAttachPair(partSegmentRight, partSegmentLeft, bodyAnimBase[currentStage], false);

            partSpine[currentStage].posOffset.add(segmentPos[currentStage]);
            DrawAttach(false, partSpine[currentStage], spineAnimBase[currentStage]);

            // draw arms right

            origin.set(0.5f, 0f);

            // The same distance test as UpdateArms picks the sprite. Within 4 of the target the
            // down sprite is drawn with the part's origin.
            if (partLowerArmDownRight[currentStage].posOffset.distance(armTargetPosRight) < hotSpotXArms)
            {
                DrawDetach(partLowerArmDownRight[currentStage], lowerArmDownAnim[currentStage], true);
            }
            else
            {
                // For the raised sprite, the part's origin is switched off and lowerArmUpOrigin is
                // set for this draw, then restored afterward so later draws use the part origin
                // again.
                partLowerArmDownRight[currentStage].usesOrigin = false;
                origin.set(lowerArmUpOrigin);
                DrawDetach(partLowerArmDownRight[currentStage], lowerArmUpAnim[currentStage], true);
                partLowerArmDownRight[currentStage].usesOrigin = true;
            }

            PigGameBase.debugDraw.DrawCircle(partLowerArmDownRight[currentStage].posOffset, 10f, 0f, 1f, 1f);

            // The lower arm is drawn before the upper arm, which aims at the lower arm's
            // lastDrawPos.
            DrawUpperArm(partUpperArmRight[currentStage], upperArmAnimBase[currentStage], partLowerArmDownRight[currentStage].lastDrawPos);

            PigGameBase.debugDraw.DrawCircle(partUpperArmRight[currentStage].posOffset, 6f, 1f, 1f, 0f);

            // draw arms left

            origin.set(0.5f, 0f);

            // The left arm repeats the right arm's steps with the left parts and target, without
            // the debug circles.
            if (partLowerArmDownLeft[currentStage].posOffset.distance(armTargetPosLeft) < hotSpotXArms)
            {
                DrawDetach(partLowerArmDownLeft[currentStage], lowerArmDownAnim[currentStage], true);
            }
            else
            {
                partLowerArmDownLeft[currentStage].usesOrigin = false;
                origin.set(lowerArmUpOrigin);
                DrawDetach(partLowerArmDownLeft[currentStage], lowerArmUpAnim[currentStage], true);
                partLowerArmDownLeft[currentStage].usesOrigin = true;
            }

            DrawUpperArm(partUpperArmLeft[currentStage], upperArmAnimBase[currentStage], partLowerArmDownLeft[currentStage].lastDrawPos);

            // draw bib last, so that it is on top

            DrawAttach(true, partBib[currentStage], bibAnimBase[currentStage]);

            // Blocks further drawing until the flag is cleared again.
            drawComplete = true;
        }
    }
}
