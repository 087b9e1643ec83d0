/*
 * Holds the shared base for placed game objects. It keeps common physics coefficients, editor
 * flags and level ids, and static list helpers that update, draw, save and delete arrays of
 * objects and return the next high-water index. Each object animates through one of two paths: a
 * multi-sprite SpriteAnimation, or an entry of the anims array selected into currentAnim. Most
 * helpers prefer the SpriteAnimation when it is set. World-to-screen conversion writes into shared
 * static scratch vectors, which the next Prep call overwrites. Editor data round-trips through
 * SaveEditorData and LoadLevelData in one fixed line order, and the editor info box uses slot
 * indexes that match the EDITOR_ constants.
 */
using Rewired;
using System;
using System.Globalization;
using System.IO;

using UnityEngine;
using System.Xml;

/// <summary>
/// The base class for most objects that take place in the game world.
/// </summary>
public class PigGameObj : GameObj
{
   
    //a debug value that draws all things ignoring culling
    public static bool drawEverything = false;

    /// <summary>
    /// Next idLevel handed out by idLevelGenerateNew; it is shared by every object and zeroed by
    /// idLevelReset.
    /// </summary>
    public static int idLevelStaticIndex = 0;
    public static int idLevelDuringLoad = 0; //stores the last highest idLevel during load, if the current level idLevel is the same as an existing one it can override it. This will coordinate the two.

    public static float blockSizeDouble = 64f;

    /// <summary>
    /// Per-unit shift applied to the draw position for the fake height posZ. A posZ of 20 moves the
    /// drawn sprite by -5 in x and -10 in y, while physics stays on the 2D plane.
    /// </summary>
    private static float xComponentPosZ = -0.25f;
    private static float yComponentPosZ = -0.5f;
    /// <summary>
    /// Added to the magnitude of each draw scale axis per unit of posZ in
    /// PrepScrapDrawVecsCameraScale: posZ 20 grows a scale of 1 to 1.2 and a scale of -1 to -1.2.
    /// </summary>
    public static float scaleModPosZ = 0.01f;

    /// <summary>
    /// Camera read by the PrepScrapDrawVecs conversions, which dereference it, so it must be set
    /// before any of them run. OnScreen, DistToCamera and the volume helpers read
    /// PigGameBase.camera2D instead.
    /// </summary>
    public static Camera2D camera2D = null;

    /// <summary>
    /// Static scratch vectors shared by every instance, so per-frame math allocates nothing. Any
    /// method that writes one overwrites what another method left there, so a result must be used
    /// before the next helper call.
    /// </summary>
    protected static Vec2 lineStartPos = new Vec2(0f);
    protected static Vec2 lineEndPos = new Vec2(0f);
    public static Vec2 scrapVec1 = new Vec2(0f);
    public static Vec2 scrapVec2 = new Vec2(0f);
    protected static Vec2 onscreenVec = new Vec2(0f);
    protected static Vec2 rotateVec = new Vec2(0f);
    protected static Vec2 collVec1 = new Vec2(0f);
    protected static Vec2 collVec2 = new Vec2(0f);
    protected static Vec2 collVec3 = new Vec2(0f);
    protected static Vec2 collVec4 = new Vec2(0f);
    protected static UnityEngine.Vector3 scrapVec3A = new UnityEngine.Vector3(0f, 0f, 0f);
    protected static UnityEngine.Vector3 scrapVec3B = new UnityEngine.Vector3(0f, 0f, 0f);
    protected static UnityEngine.Vector3 scrapVec3C = new UnityEngine.Vector3(0f, 0f, 0f);
    /// <summary>
    /// Outputs of the PrepScrapDrawVecs helpers. scrapDrawVec1 is the draw position and
    /// scrapDrawVec2 the draw scale. scrapDrawVecCam is the screen position used for culling or, in
    /// the inverse helpers, the resulting world position.
    /// </summary>
    public static Vec2 scrapDrawVec1 = new Vec2(0f);
    public static Vec2 scrapDrawVec2 = new Vec2(0f);
    public static Vec2 scrapDrawVec3 = new Vec2(0f);
    public static Vec2 scrapDrawVecCam = new Vec2(0f);
    protected static Vec2 intersectPoint = new Vec2(0f);
    protected static Vec2 pushVec = new Vec2(0f);

    //shadow helpers
    public static float shadowAlphaLight = 0.25f;
    /// <summary>
    /// Alpha values the shadow helpers pass together with a black tint; shadowAlpha is the one used
    /// by the overloads that take no alpha.
    /// </summary>
    public static float shadowAlpha = 0.35f;
    public static float shadowAlphaBall = 0.8f;
    public static float shadowAlphaDark = 0.7f;
    /// <summary>
    /// Offsets added to the position to place a shadow; DrawSpriteAnimCameraShadowAll uses
    /// shadowOfs, and callers pass the others to the offset overloads.
    /// </summary>
    public static Vec2 shadowOfs = new Vec2(8f);
    public static Vec2 shadowOfs2 = new Vec2(2f);
    public static Vec2 shadowOfsHigh = new Vec2(12f);
    public static Vec2 shadowOfsExtraHigh = new Vec2(20f);
    public static Vec2 shadowOfsHighPlayer = new Vec2(20f);
    public static Vec2 shadowWallHeight = new Vec2(-22f);

    /// <summary>
    /// Running slot index while InfoBoxPopulate fills the info buttons. It is static, so it holds
    /// INFO_BOX_EXTRA_INDEX when InfoBoxPopulateExtra runs. Whatever value it has afterwards is
    /// where the hiding of unused buttons begins.
    /// </summary>
    protected static int infoIndex = 0;

    public int classType;
    public int classFlags;
    /// <summary>
    /// Bit flags; Spawn tests the bit valued 8 on wall blocks to decide floorDamager.
    /// </summary>
    public int collFlags;
    public bool floorDamager;
    public bool breakable;
    public float bounceFactor;

    public const int WORLD_TYPE_GENERAL = 0;
    public const int WORLD_TYPE_TENNIS = 1;
    public const int WORLD_TYPE_TUBESTATION = 2;
    public const int WORLD_TYPE_CAKE = 3;
    public const int WORLD_TYPE_SUSHI = 4;
    public const int WORLD_TYPE_POOL = 5;
    public const int WORLD_TYPE_UNLOCK = 6;
    public const int WORLD_TYPE_KITCHEN = 7;
    public const int WORLD_TYPE_FARM = 8;
    public const int WORLD_TYPE_RACE = 9;
    public const int WORLD_TYPE_PEARL_MINE = 10;
    public const int WORLD_TYPE_BILGE_YARD = 11;
    public const int WORLD_TYPE_PLAYGROUND = 12;
    public const int WORLD_TYPE_MAX_CURRENT = 12;
    public const int WORLD_TYPE_MAX = 25;
    public int worldType;

    //class types (the editor object number of the class)
    public const int CLASS_SUSHI_GRASS = 42;
    public const int CLASS_SPEED_STOP = 90;
    public const int CLASS_PILLBUG = 56;
    public const int CLASS_PILLBUG_DARTTHROWER = 65;
    public const int TYPE_PILL_BUG_ON_FOOT = 82;
    public const int CLASS_PIG_TRASHBALL = 115;
    public const int CLASS_SHOWER = 158;
    public const int CLASS_PILL_BUG_PC_GHOST = 161;
    public const int CLASS_PILLBUG_RIDING_PADDLE = 191;
    public const int CLASS_WALL_ZAP_GATE = 192;
    public const int CLASS_BALL = 800;
    public const int CLASS_TYPE_BOMB_BALL = 809;
    public const int CLASS_PLAYER_NORMAL = 810;
    public const int TYPE_PLAYER = CLASS_PLAYER_NORMAL;
    public const int CLASS_BALL_WASABI = 812;
    public const int CLASS_DART_BALL = 813;
    public const int BOWLING_PIN_BALL = 823;
    public const int BRAMBLEBALL = EditObj.BRAMBLE_BALL_CLASS; //861, the bramble egg (827 is the yummy spike ball)
    public const int CLASS_TYPE_BRAMBLE_BALL = BRAMBLEBALL;
    public const int TYPE_BARF_BLOB = 829;
    public const int NACHO_HEAD = 842;
    public const int TYPE_BOSS_HEAD = 850;
    public const int BIGEATBLOCK = 2;

    //class flags
    public const int CLASS_FLAG_LIST_MOVING = 1;
    public const int CLASS_FLAG_NO_CAPTURE = 1024;

    //collision flags of balls: bit 1 and 4 are what walls test against balls
    public const int COLL_TYPE_WALLBLOCK = 1;
    public const int COLL_TYPE_CIRCLE = 4;
    public const int COLL_TYPE_CAPSULE = 16;
    public const int COLL_TYPE_BALL = 64;

    //line test layers: MIDDLE is the solid wall group of line-of-sight tests, TRAP_AIR_OFFSET a
    //higher bit for traps in the air; UNDER_GROUND is the class type of the ground shadow tiles
    //(editor object 25) that floor line tests skip
    public const int MIDDLE = 1;
    public const int TRAP_AIR_OFFSET = 1 << 14;
    public const int UNDER_GROUND = 25;

    //wall reactions of the ghost bug, by the names it tests them under (the walking bug tests the
    //same blocks as TYPE_WALL_PASS_THROUGH, TYPE_BALL_YELLOW, TYPE_WALL_BARRIER, TYPE_WALL_GHOST)
    public const int CLASS_NULL = 78;
    public const int CLASS_NULL_INVERTED = 8;
    public const int CLASS_SEE_SAW = 126;
    public const int CLASS_WAND = 130;
    public const int STATE_SMOKING = 2; //the burning state of that barrier (WallBrambles)
    //only balls carry CLASS_BALL and wall line tests return no balls, so nothing is set to this
    public const int STATE_CHEWED_UP = 1;
    //class types the ghost's wall line test skips (-1: none)
    public const int IGNORE_FLAGS_WALL_INVERTED = CLASS_NULL;
    public const int CLASS_NULL_WALL_INVERTED = -1;
    public const int COLL_FLAG_JUST_COLLIDE = 8; //walls that are passed into (EditObj.COLL_FLAG_PASS_INSIDE)
    /// <summary>
    /// Shares the value 1 with COLL_TYPE_WALLBLOCK, so both names test the same bit.
    /// </summary>
    public const int COLL_FLAG_WATER_BALL = COLL_TYPE_WALLBLOCK;
    //standing bug states under these names: the facings, the movie pair (the values of the
    //signals MenuCharTalkBasic.pillbugsMovieState gives) and start up, as in PillBugBase
    public const int S_PILLBUG_IDLE_START_UP_SMALL = 202;
    public const int S_PILLBUG_ATTACK_LEFT = 205;
    public const int S_PILLBUG_ATTACK_RIGHT = 206;
    public const int S_PILLBUG_ATTACK_MOVIE_RIGHT = 249;
    public const int S_PILLBUG_ATTACK_MOVIE_WAIT = 250;
    //the special attribute the bugs carry (the other bugs write it as 20)
    public const int SA_PILLBUG_IDLE = 20;
    public const int SA_PILLBUG_RIDING_PADDLE = 20;
    //coffee bug sound ids (ids MidGame registers): its cry, the mug thrown, the mug sliding (two)
    public const int SOUND_CUTESLOTH_END = MidGame.BUG_SCREAM2_SOUND;
    public const int SOUND_COFFEE_MUG_THROW = MidGame.BUG_THROW_SOUND;
    public const int SOUND_COFFEE_MUG_SLIDE = MidGame.BOTTLE_SLIDE1_SOUND;
    //fire states, the same values as PillBugBase
    public const int STATE_ON_FIRE = 319;
    public const int STATE_FIRE_STUN = 320;

    //the jump state shared by balls and bugs
    public const int STATE_JUMP = BallObj.STATE_JUMPING;

    //LAYER TYPES
    public enum LAYER_TYPE
    {
        GROUND_NEAR = 0,
        GROUND_MID = 1,
        GROUND_FAR = 2,
        FLOOR_NEAR = 3,
        FLOOR_MID = 4,
        FLOOR_FAR = 5
    }

    //pill bug sound ids under the names the bugs play them by (ids MidGame registers them under)
    public static class Sfx
    {
        public const int PB_FELLONFACE = MidGame.BUG_FACE_SQUISHED_SOUND1;
        public const int PB_FELLONHEAD = MidGame.BUG_FACE_SQUISHED_SOUND2;
        public const int PB_FLATTENED = MidGame.BUG_SQUISHED_CRY_SOUND1;
        public const int PB_OUCH_FALL_FLAT_ON_BUTT = MidGame.BUG_TRIP1_SOUND;
        public const int PB_TRAUMATIZED_REACT = MidGame.BUG_SOBBING1_SOUND; //random pick of two
        public const int PB_LEDGE_TEETER = MidGame.BUG_TEETERING_SOUND1;
        public const int PB_LEDGE_FALL = MidGame.BUG_TEETERING_FALL_SOUND1;
        public const int PB_SURPRISED = MidGame.BUG_SCREAM1_SOUND;
        public const int PB_TUMMY_GURGLE_3 = MidGame.BUG_SICK_READY_SOUND1;
        public const int PB_TUMMY_GURGLE_6 = MidGame.BUG_SICK_READY_SOUND2;
        public const int PB_TUMMY_GURGLE_9 = MidGame.BUG_SICK_READY_SOUND3;
        public const int PB_TUMMY_GURGLE_12 = MidGame.BUG_SICK_READY_SOUND4;
        public const int PB_BARFING_PROJECTILE_STANDING = MidGame.BUG_SICK_READY_SOUND5;
        public const int PB_GUTS_BUBBLE = MidGame.INFLATE_BUBBLE1_SOUND;
        public const int PB_BARFING_FLYING = MidGame.BUG_BARFING1_SOUND;
        public const int PB_BARFING_FLYING_FACE_FRONT = MidGame.BUG_BARFING2_SOUND;
        public const int PB_DARTED_BOING = MidGame.BUG_DARTINBUTT_CRY_SOUND1; //random pick of two
        public const int PB_HAPPY_LAUGH = MidGame.BUG_LAUGH1_SOUND;
        public const int ROLL_ON = MidGame.BUG_JUMPING_SOUND1; //random pick of two
        public const int SPACE_CONVERT = MidGame.GLUTTON_BALL_CONVERT_SOUND;
        public const int PERSON_COUGH_1_F = MidGame.BUG_COUGHING_SOUND1; //random pick of two
    }

    /// <summary>
    /// Stamped by Draw with CalnoLioBase.frameDrawnCount, so comparing it with the current count
    /// shows whether the object was drawn this frame.
    /// </summary>
    public int frameDrawnLast = 0;

    //editor use
    public bool editorSinglePlacement = false; //only place down when mouse clicked
    public bool editorNeverUserPlaced = false; //not normally placable in levels
    public bool editorFloodFill = false;
    public bool editorDoNotPlaceOnWalls = false;
    public bool editorCanRotate = false;
    public bool editorCanCycle = false;
    public bool editorCanIncrease = false;
    public bool editorCanSetOn = false;

    //editor info box indexes
    public const int EDITOR_NAME = 1;
    public const int EDITOR_ID = 2;
    public const int EDITOR_POS_X = 3;
    public const int EDITOR_POS_Y = 4;
    public const int EDITOR_ANGLE = 5;
    public const int EDITOR_SCALE_X = 6;
    public const int EDITOR_SCALE_Y = 7;
    public const int EDITOR_VAR_MAX = 8;
    public const int INFO_BOX_EXTRA_INDEX = EDITOR_VAR_MAX; //first info box slot of a subclass

    /// <summary>
    /// The value of pi divided by 180; multiplying degrees by it gives radians, the same factor
    /// written inline in RotateHelper and UpdateCollExtents.
    /// </summary>
    public const float degToRad = 0.017453292f;

    //the game's editor flag, read by the objects under this short name
    protected static bool editorActive { get { return PigGameBase.editorActive; } }

    /// <summary>
    /// Texture area exposed through the virtual SourceRec getter and setter, which subclasses may
    /// override.
    /// </summary>
    private Rectangle sourceRec; //use to define area on texture to render
    private UnityEngine.Texture texture;

    public float gridSizeAdd = 0f;
    public float drawOffsetY = 0f;

    public LevelObj currentLevel = null;

    protected int levelObjIndex = 0;
    protected int levelI = 0;
    protected int levelJ = 0;
    /// <summary>
    /// Level-wide id from idLevelGenerateNew; -1 means none, in which case GetID falls back to the
    /// GameObj id and FindObjByIdLevel returns null.
    /// </summary>
    public int idLevel = -1;
    /// <summary>
    /// Animation index read by LoadLevelData; it is kept even when the object has no animation to
    /// play it on yet.
    /// </summary>
    protected int loadAnimIndex = -1;

    public bool damagesPlayerWhenJumpedOn = false;

    protected float lm = 1f; //a speed mod for moving blocks
    /// <summary>
    /// The value lm held before the latest TimeMod call.
    /// </summary>
    public float oldTimeMod = 1;

    //the name of the level this object resides within
    public string ownerLevel = "";

    //coefficients to modify game physics
    public float frictionMod = 1;
    public float frictionBallMod = 1;
    public float bounceBallFactor = 1;

    public float soundMaxDist = 1000; //1000 distance is decent
    public float soundFullVolume = 600; //600 max distance
    public float soundFullVolumeMod = 0.8f;

    public bool canDeleteInEditor = true;
    public LAYER_TYPE layerType = LAYER_TYPE.GROUND_MID;
    public int editorPriority = 4;

    public float gridSize = 64;
    /// <summary>
    /// Extra extent for visibility. OnScreen adds it to the half-screen bound, and DrawAll passes
    /// it to DrawUtil.IsVisible. SetForceDrawAlways sets both to 2048.
    /// </summary>
    public int cellWidth = 1;
    public int cellHeight = 1;
    /// <summary>
    /// Half extents of the collision rectangle that UpdateCollExtents builds around pos.
    /// </summary>
    public float hitWidthHalf = 1;
    public float hitHeightHalf = 1;

    /// <summary>
    /// Set once by TriggerActivate and cleared again by Spawn.
    /// </summary>
    protected bool triggered;

    /// <summary>
    /// Collision state as it was before the latest CollOn call.
    /// </summary>
    public bool collOnOld;

    private PigGameObj parentMoverObj = null;

    /// <summary>
    /// Single-sprite animation chosen from anims. The helpers use it only when currentAnimation is
    /// null, and several of them (GetAnimIndex, StopAnim, AnimDone and others) then dereference it
    /// without a check.
    /// </summary>
    public SpriteAnim currentAnim = null;

    public SpriteAnim[] anims = null; //use for single sprite animations
    public SpriteAnimation currentAnimation = null; //use for multiple sprite animations

    //little helpers for sprite animations (set in object)
    protected float animTimePerFrame = 83.333336f;
    public int animEditorCycleMax = 0;

    protected bool castsWallShadow = false;

    public bool playerCanJumpAgainOnMe = true;

    /// <summary>
    /// Cleared by ForceDraw before its Draw call and by PostDraw.
    /// </summary>
    public bool drawComplete = false;

    /// <summary>
    /// True only while ForceDraw's Draw call runs, so a Draw override can tell a forced draw from a
    /// normal one.
    /// </summary>
    public bool forceDrawn = false;
    public bool drawAlways = false;

    //objects that cancel the boost on touch when the player is "flowing" or boosting
    public bool cancelsBoostOnTouch = false;

    /// <summary>
    /// When false, every list draw helper skips the object; Spawn turns it back on.
    /// </summary>
    public bool drawOn = true;

    public bool wallBlockType = false;

    protected bool needsEditorAngleArrow = false;

    /// <summary>
    /// Cleared by SetDeleted.
    /// </summary>
    protected bool ignoringPlayer = false;
    protected DelayTimer ignorePlayerTimer = new DelayTimer(500f);

    public EditObj editOwner;

    /// <summary>
    /// Creates the collision rectangle and then turns collision on, which also records the prior
    /// state in collOnOld.
    /// </summary>
    public PigGameObj()
    {
        collRect = new CollRect();
        CollOn(true);
    }

    //collisions
    public virtual Rectangle SourceRec()
    {
        return sourceRec;
    }

    public virtual void SourceRec(Rectangle newRec)
    {
        sourceRec = newRec;
    }

    //unload objects art resources
    public override void Unload ()
    {
        // Releases the sprites of the multi-sprite animation and drops the reference; entries in
        // anims are left as they are.
        if (currentAnimation != null)
        {
            currentAnimation.DestorySprites();
            currentAnimation = null;
        }
    }

   //collisions
    /// <summary>
    /// Turns on the collision state for this object.
    /// </summary>
    /// <param name="newCollOn">New coll on.</param>
    public override void CollOn(bool newCollOn)
    {
        // Reads collOn before the base call changes it; reading afterwards would store the new
        // value instead of the old one.
        collOnOld = collOn;
        base.CollOn(newCollOn);
    }

    public void TimeMod(float newTimeMod)
    {
        // Keeps the previous speed modifier before replacing it; two calls in a row leave only the
        // value from between them in oldTimeMod.
        this.oldTimeMod = this.lm;
        this.lm = newTimeMod;  
    }

    public void SetMaterialAttributesDefaults()
    {
        // Resets breakable to false, bounceFactor to 0, and both frictions and the ball bounce to
        // 1; SetMaterialAttributes calls this and subclasses override SetMaterialAttributes.
        breakable = false;
        frictionMod = 1;
        bounceFactor = 0;
        frictionBallMod = 1;
        bounceBallFactor = 1;
    }

    public virtual bool NeedsDynamicSpecial()
    {
        return false;
    }

    public virtual void SetMaterialAttributes()
    {
        SetMaterialAttributesDefaults();
    }

    public virtual bool isJumping()
    {
        return false;
    }

    public virtual bool isBall()
    {
        return false;
    }

    public virtual bool isPillBug()
    {
        return false;
    }

    public virtual bool isPlayer()
    {
        return false;
    }

    public virtual bool IsBarfedOn()
    {
        return false;
    }

    public virtual bool SetClean()
    {
        return false;
    }

    public virtual Vec2 getTargetingPos()
    {
        return pos;
    }

    public virtual bool UseShower(bool makeBubbles)
    {
        //return true if the object needs to shower
        bool needsCleaned = this.SetClean();
        // SetClean runs whether or not bubbles are wanted, so the object is cleaned either way.
        // Bubbles appear only when makeBubbles is set and SetClean reports that cleaning was
        // needed; the base SetClean returns false, so a base object never makes bubbles.
        if ((makeBubbles) && (needsCleaned))
        {
            ShowerFountainBlock.DrawBubbles(this.pos, this.isPillBug(), this);
        }
        return needsCleaned;
    }

    public int GetWorldType()
    {
        return worldType;
    }

    public virtual int GetBallCount()
    {
        return 0;
    }
    public virtual int GetBallCountForArrow()
    {
        // Reduces the ball count to 0 or 1: any count of one or more gives 1.
        if (this.GetBallCount() >= 1)
        {
            return 1;
        }
        return 0;
    }

    public float DistToObj(Vec2 posToTest)
    {
        float xDist = posToTest.x - pos.x;
        float yDist = posToTest.y - pos.y;
        return Mathf.Sqrt(xDist * xDist + yDist * yDist);
    }

    public float AngleToObj(Vec2 posToTest)
    {
        // Uses Atan of the slope rather than Atan2, and recovers the half-plane by subtracting 180
        // when the target lies at greater x. For a target at a different x, the result is the
        // direction from posToTest toward this object, between -270 and 90. Example: a target at
        // +10,0 gives atan(0) = 0 and then -180. A target at -10,0 gives 0, and a target at
        // -10,+10 gives atan(-1) = -45.
        float xComp = posToTest.x - pos.x;
        float yComp = posToTest.y - pos.y;

        float newAngle = MathHelp.toDegrees(Mathf.Atan(yComp / xComp));

        //correction needed for this math: definitely need the negative x axis to render an angle of 180
        if (xComp > 0)
        {
            newAngle -= 180f;
        }

        return newAngle;
    }

    public static void idLevelReset()
    {
        // Zeroes both counters, so ids handed out afterwards start again at 0.
        idLevelStaticIndex = 0;
        idLevelDuringLoad = 0;
    }

    public static void idLevelCoordinateAfterLoad()
    {
        if (MidGame.verboseLog)
        {
            Debug.Log("idLevelCoordinateAfterLoad, pre,  idLevelStaticIndex " + idLevelStaticIndex + " idLevelDuringLoad " + idLevelDuringLoad);
        }

        // Moves the generator past the highest id seen during the load, but only when it is
        // strictly below that id. With idLevelStaticIndex 3 and idLevelDuringLoad 10, the next new
        // id becomes 11. With both at 10 nothing changes and the next id is 10.
        if (idLevelStaticIndex < idLevelDuringLoad)
        {
            idLevelStaticIndex = idLevelDuringLoad + 1;
        }
    }

    public void idLevelGenerateNew()
    {
        // Hands out the current counter and then advances it, so calls after a reset give 0, 1, 2
        // in turn.
        idLevel = idLevelStaticIndex;
        idLevelStaticIndex += 1;
    }

    // helper to set the id to the idLevel, if the the idLevel exists
    public int GetID()
    {
        // -1 marks the level id as unassigned, so the GameObj id is used instead.
        if (idLevel != -1)
        {
            return idLevel;
        }
        else
        {
            return id;
        }
    }

    //load and unload from the system 
    public override void LoadContent ()
    {
    }

    public override void Destroy()
    {
    }

    public virtual void Spawn ()
    {
        // Returns the object to a live state: clears deleted and triggered, binds it to the
        // current level and shows it again. ownerLevel takes that level's file name and keeps its
        // previous value when there is no current level.
        deleted = false;
        triggered = false;
        currentLevel = MidGame.CurrentLevel();
        if (currentLevel != null)
        {
            ownerLevel = currentLevel.levelFileName;
        }
        drawOn = true;

        if(this is WallBlock)
        {
            // Wall blocks whose collFlags carry the bit valued 8, the value of
            // COLL_FLAG_JUST_COLLIDE, become floor damagers; Spawn only sets this flag and does
            // not clear it.
            if ((collFlags & 8) != 0)
            {
                floorDamager = true;
            }
        }
    }

    /// <summary>
    /// Gets the resource used for playing notice audio for this object for powerups only
    /// </summary>
    /// <returns></returns>
    public override int GetResource()
    {
        return 0;
    }

    public override void Deleted(bool value)
    {
        // SetDeleted runs before the flag is stored, so its cleanup happens on the way to
        // deletion. Passing false only clears the flag and restores nothing that SetDeleted
        // dropped.
        if (value == true)
        {
            SetDeleted();
        }
        deleted = value;
    }

    //reset the object to the state it was at the beginning of the level
    public virtual void SetDeleted()
    {
        // Drops the level and parent mover links and stops ignoring the player; overrides add
        // their own cleanup.
        ignoringPlayer = false;
        parentMoverObj = null;
        deleted = true;
        currentLevel = null;
    }

    public virtual void SetColor (float newRed, float newGreen, float newBlue, float newAlpha)
    {
        color.r = newRed;
        color.g = newGreen;
        color.b = newBlue;
        // Only alpha is clamped to 0..1; red, green and blue are stored as given, so a value of
        // 1.5 stays 1.5.
        if (newAlpha < 0)
        {
            newAlpha = 0;
        }
        else if (newAlpha > 1)
        {
            newAlpha = 1;
        }
        color.a = newAlpha;
    }

    public bool DrawOn()
    {
        return drawOn;
    }

    public void DrawOn(bool value)
    {
        drawOn = value;
    }

    //debug for spiral bug.
    public virtual void FinishBigMove()
    {
    }

    //position, this may matter for mover objects 
    public virtual Vec2 Pos ()
    {
        return pos;
    }

    //position
    public virtual void Pos(Vec2 newPos)
    {
        pos.set(newPos);
    }

    public virtual void Pos(float newX, float newY)
    {
        pos.x = newX;
        pos.y = newY;
    }

    public virtual float GetPosZ()
    {
        return 0f;
    }

    /// <summary>
    /// rotates a vector with the angle modification  - does not change the source vector
    /// </summary>
    /// <param name="rotateSrc"></param>
    /// <param name="newAngle"></param>
    /// <returns></returns>
    public static void RotateHelper(Vec2 rotateSrc, float newAngle)
    {
        // Rotates the static rotateVec and leaves rotateSrc untouched. The result must be read
        // from rotateVec before the next call overwrites it, and newAngle is taken in degrees and
        // converted to radians here.
        rotateVec.set(rotateSrc);
        MathHelp.RotateVector(rotateVec, newAngle * 0.017453292f); //convert to radians now
    }

    /// <summary>
    /// conviencience function that randomizes the tint intensity, very slightly by shifting all the channels slightly between 10% and 0% maximum
    /// </summary>
    public void RandomizeTintTiny()
    {
        float ratio = 0.1f;
        // NextDouble is in [0,1), so each color channel independently lands in (0.9, 1.0]; alpha
        // is set to 1.
        SetColor(1f - (float)CalnoLioBase.Rand.NextDouble() * ratio, 1f - (float)CalnoLioBase.Rand.NextDouble() * ratio, 1f - (float)CalnoLioBase.Rand.NextDouble() * ratio, 1f);
    }

    /// <summary>
    /// randomly sets the angle between 0,90,180,270
    /// </summary>
    public void RandomizeAngle90Degrees()
    {
        // Next(4) gives 0 to 3, so the angle becomes 0, 90, 180 or 270.
        angle = CalnoLioBase.Rand.Next(4) * 90f;
    }

    /// <summary>
    /// Randomly sets the tile index and angle - useful for decorations that use alot of different art but have symmetrical competents like 1,90,180,270 degree angles
    /// </summary>
    /// <param name="startIndex"></param>
    /// <param name="endIndex"></param>
    public void RandomizeTile(int startIndex, int endIndex)
    {
        // Next(end - start + 1) makes both bounds inclusive: start 4 and end 7 pick 4, 5, 6 or 7.
        // The angle comes from a second, independent draw.
        this.PlayAnim(startIndex + CalnoLioBase.Rand.Next(endIndex - startIndex + 1), 1f);
        angle = CalnoLioBase.Rand.Next(4) * 90f;
    }

    /// <summary>
    /// just wraps the constructor with good defaults for object initialization, requires a final step of backanimation set for animation.setFullBackAnimationToSet();
    /// </summary>
    /// <param name="spriteAnimSet"></param>
    /// <param name="newAnimIndex"></param>
    /// <param name="newTimePerFrame"></param>
    /// <param name="PlaySpeed"></param>
    /// <returns></returns>
    public SpriteAnimation NewAnimationFull(SpriteAnimationSet spriteAnimSet, int newAnimIndex, float newTimePerFrame, float PlaySpeed)
    {
        // Creates one sprite set up with render mode 0 from the object's current origin, position,
        // angle, scale and color.
        SpriteAnimation animTemp = spriteAnimSet.NewAnimation(newAnimIndex, this.animTimePerFrame, PlaySpeed);
        animTemp.CreateSprites(1);
        animTemp.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
        return animTemp;
    }

    /// <summary>
    ///  just wraps the constructor with good defaults for object initialization, requires a final step of backanimation set for animation.setFullBackAnimationToSet();
    /// </summary>
    /// <param name="spriteAnimSet"></param>
    /// <param name="newAnimIndex"></param>
    /// <param name="spriteCount"></param>
    /// <param name="renderMode"></param>
    /// <param name="newTimePerFrame"></param>
    /// <param name="PlaySpeed"></param>
    /// <returns></returns>
    public SpriteAnimation NewAnimations(SpriteAnimationSet spriteAnimSet, int newAnimIndex, int spriteCount, int renderMode, float newTimePerFrame, float PlaySpeed)
    {
        SpriteAnimation animTemp = spriteAnimSet.NewAnimation(newAnimIndex, this.animTimePerFrame, PlaySpeed);
        animTemp.CreateSprites(spriteCount);
        // Every sprite receives the same transform, color and renderMode.
        for (int i = 0; i < spriteCount; i++)
        {
            animTemp.SetupSprite(i, false, this.origin, renderMode, this.pos, this.angle, this.scale, this.color);
        }
        return animTemp;
    }

    /// <summary>
    ///  just wraps the constructor with good defaults for object initialization, requires a final step of backanimation set for animation.setFullBackAnimationToSet();
    /// </summary>
    /// <param name="spriteAnimSet"></param>
    /// <param name="newAnimIndex"></param>
    /// <param name="newTimePerFrame"></param>
    /// <param name="PlaySpeed"></param>
    /// <returns></returns>
    public SpriteAnimation NewAnimationAndShadow(SpriteAnimationSet spriteAnimSet, int newAnimIndex, float newTimePerFrame, float PlaySpeed)
    {
        // Same setup as NewAnimationFull but with two identical sprites, indexes 0 and 1.
        SpriteAnimation animTemp = spriteAnimSet.NewAnimation(newAnimIndex, this.animTimePerFrame, PlaySpeed);
        animTemp.CreateSprites(2);
        animTemp.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
        animTemp.SetupSprite(1, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
        return animTemp;
    }

    /// <summary>
    /// registers one of a sequences of tiles as the one to be used to draw this object, the tile index selected is returned
    /// </summary>
    /// <param name="startIndex"></param>
    /// <param name="endIndex"></param>
    /// <returns></returns>
    public int RandomizeTileAndAngle(int startIndex, int endIndex)
    {
        // Unlike RandomizeTile it does not play the picked tile; it returns the index, inclusive
        // of both bounds, for the caller to apply. The angle is set first by its own random draw.
        this.RandomizeAngle90Degrees();
        return startIndex + CalnoLioBase.Rand.Next(endIndex - startIndex + 1);
    }

    //helper that shoots the player away from pushFromPoint for a little bit of time
    //other objects override this accordingly
    public virtual void PushAway(Vec2 pushFromPoint)
    {
    }

    public virtual Vec2 GetVelocity()
    {
        // Returns null in the base class, so a caller has to check the result on objects that do
        // not override it.
        return null;
    }
    //adds velocity get the current is 0 get it reset its time
    public virtual void AddExternalVelocity(Vec2 newVel)
    {
    }

    //angle taken care of in base GameObj

    //scale
    public virtual Vec2 Scale ()
    {
        return scale;
    }

    //scale
    public virtual void Scale(Vec2 newScale)
    {
        scale.set(newScale);
    }


    //scale
    public virtual void Scale(float newX, float newY)
    {
        scale.x = newX;
        scale.y = newY;
    }

    public virtual void Scale(float uniformValue)
    {
        scale.x = uniformValue;
        scale.y = uniformValue;
    }

    //color

    public virtual float Red ()
    {
        return color.r;
    }

    public virtual void Red(float newRed)
    {
        color.r = newRed;
    }

    public virtual float Green ()
    {
        return color.g;
    }

    public virtual void Green(float newGreen)
    {
        color.g = newGreen;
    }

    public virtual float Blue ()
    {
        return color.b;
    }

    public virtual void Blue(float newBlue)
    {
        color.b = newBlue;
    }

    public virtual float Alpha ()
    {
        return color.a;
    }

    public virtual void Alpha(float newAlpha)
    {
        // Clamps the same way SetColor does.
        if (newAlpha < 0)
        {
            newAlpha = 0;
        }
        else if (newAlpha > 1)
        {
            newAlpha = 1;
        }
        color.a = newAlpha;
    }

    public virtual void SetColor(UnityEngine.Color newColor)
    {
        color = newColor;
    }

    public virtual UnityEngine.Color GetColor()
    {
        return color;
    }

    public void AngleScaleFlip(float newScale) 
    {
        // Angles strictly between 90 and 270, or between 450 and 630, mirror the sprite with a
        // negative x scale and turn it by 180. For example, angle 135 becomes -45 with scale (-s,
        // s). Angles of exactly 90 or 270, negative angles and all other values keep scale (s, s).
        if (((angle > 90) && (angle < 270)) || ((angle > 90 + 360) && (angle < 270 + 360)))
        {
            this.Scale(-newScale, newScale);
            this.angle -= 180f;
        } 
        else
        {
            this.Scale(newScale, newScale);
        }
    }

    //switches
    public virtual void TriggerActivate ()
    {
        if (!triggered)
        {
            triggered = true;
        }
    }

    /// <summary>
    /// returns the obj if it needs to link to something new, but not in the parent static object list
    /// </summary>
    /// <param name="checkLink"></param>
    /// <returns></returns>
    public static PigGameObj ManageDrawObjLink(PigGameObj checkObj, int checkLink, Vec2 drawPos)
    {

        // A checkLink of 0 means no link, so any cached object is dropped. Otherwise the cached
        // object is kept only while it still has that idLevel and is not deleted; if not, the
        // editor level's object list is searched for that idLevel. When an object remains, an
        // arrow is drawn from drawPos to it, and the returned object can be passed back in on the
        // next call.
        if (checkLink != 0)
        {
            if (checkObj != null)
            {
                if ((checkObj.idLevel != checkLink) || (checkObj.Deleted() == true))
                {
                    checkObj = null;
                }
            }
            if (checkObj == null)
            {
                checkObj = MidGame.editorLevelObj.objList.RecurseGetByIdLevelNotDeleted(MidGame.editorLevelObj.objList.childInLine, checkLink);
            }
        }
        else
        {
            checkObj = null;
        }
        if (checkObj != null)
        {
            if (checkObj.Deleted() == false)
            {
                PigGameBase.debugDraw.DrawArrow(drawPos, checkObj.pos, 1f, 0.3f, 0.3f);
            }
            else
            {
                checkObj = null;
            }
        }

        return checkObj;
    }

    //draw the object, default sprite with rectangle clipping
    public virtual void DrawSpriteAnim(SpriteAnim drawAnim)
    {
        drawAnim.Draw(pos, angle, origin, scale, color);
    }

    public virtual void DrawSpriteAnimation(int SpriteIndex, SpriteAnimation drawAnim)
    {
        drawAnim.Draw(SpriteIndex, pos, angle, origin, scale, color);
    }

    public void DrawSpriteAnimCamera(SpriteAnim drawAnim, int blendMode = 0)
    {
        drawAnim.Draw(pos, angle, origin, scale, color, blendMode);
    }

    public void DrawSpriteAnimCamera(SpriteAnim drawAnim, int blendMode, float sizeX, float sizeY)
    {

        // Fills the scratch draw vectors for this object, then draws with the converted position
        // and scale. It draws when drawEverything is set, whenever single-player coop is active,
        // or when the screen position lies within two sizes of the screen edges. For example, with
        // sizeX 32 the screen x must be between -64 and GameWidth + 64.
        PigGameObj.PrepScrapDrawVecsCamera(this.pos, this.scale);

        if (drawEverything || 
            ((!MidGame.singlePlayerCoopActive) &&
              (scrapDrawVecCam.x > -2f * sizeX) && (scrapDrawVecCam.x < CalnoLioBase.GameWidth + 2f * sizeX) && 
              (scrapDrawVecCam.y > -2f * sizeY) && (scrapDrawVecCam.y < CalnoLioBase.GameHeight + 2f * sizeY)) ||
              MidGame.singlePlayerCoopActive)
        {         
            drawAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color, blendMode);
        }
    }

    public void DrawSpriteAnimationCamera(int SpriteIndex, SpriteAnimation drawAnim)
    {
        drawAnim.Draw(SpriteIndex, pos, angle, origin, scale, color);
    }

    //for degenerate simple shadows
    public void DrawSpriteAnimCameraShadow(SpriteAnim drawAnim, int blendMode, Vec2 shadowAddOfs)
    {
        DrawSpriteAnimCameraShadow(drawAnim, blendMode, shadowAddOfs, shadowAlpha);
    }

    public void DrawSpriteAnimCameraShadow(SpriteAnim drawAnim, int blendMode, Vec2 shadowAddOfs, float shadowAlphaUse)
    {
      
        // Draws in black at the object's position plus the offset, without the camera conversion
        // or any culling.
        scrapDrawVec1.set(pos);
        scrapDrawVec1.add(shadowAddOfs);
        drawAnim.Draw(scrapDrawVec1, angle, origin, scale, 0, 0, 0, shadowAlphaUse, blendMode);
        
    }

    public void DrawSpriteAnimationCameraShadow(int spriteIndex, SpriteAnimation drawAnim, Vec2 shadowAddOfs, float shadowAlphaUse)
    {

        scrapDrawVec1.set(pos);
        scrapDrawVec1.add(shadowAddOfs);
        drawAnim.Draw(spriteIndex, scrapDrawVec1, angle, origin, scale, 0, 0, 0, shadowAlphaUse);

    }

    public void DrawSpriteAnimCameraShadow(SpriteAnim drawAnim, int blendMode, Vec2 shadowAddOfs, float sizeX, float sizeY)
    {
        DrawSpriteAnimCameraShadow(drawAnim, blendMode, shadowAddOfs, PigGameObj.shadowAlpha);
    }

    public void DrawSpriteAnimationCameraShadow(int spriteIndex, SpriteAnimation drawAnim, Vec2 shadowAddOfs)
    {
        DrawSpriteAnimationCameraShadow(spriteIndex, drawAnim, shadowAddOfs, PigGameObj.shadowAlpha);
    }

    //for casting real shadows over the normal
    public void DrawSpriteAnimCameraShadow(SpriteAnim drawAnim, int blendMode, Vec2 shadowAddOfs, float shadowAlphaUse, float sizeX, float sizeY)
    {
        // Converts position and scale first and then shifts only the draw position by the offset.
        // Culling therefore tests the object's own screen position, not the shadow's.
        PigGameObj.PrepScrapDrawVecsCamera(this.pos, this.scale);
        scrapDrawVec1.add(shadowAddOfs);

        if ((drawEverything) ||
              ((scrapDrawVecCam.x > -2f * sizeX) && (scrapDrawVecCam.x < CalnoLioBase.GameWidth + 2f * sizeX) &&
              (scrapDrawVecCam.y > -2f * sizeY) && (scrapDrawVecCam.y < CalnoLioBase.GameHeight + 2f * sizeY)))
        {
            drawAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, 0, 0, 0, shadowAlphaUse, blendMode);
        }
    }

    public void DrawSpriteAnimCameraShadowSkewed(SpriteAnim drawAnim, int blendMode, float sizeX, float sizeY)
    {
        // tempScale is the shared scrapDrawVec2; PrepScrapDrawVecsCamera copies it onto itself
        // with no posZ change, so the squashed scale survives. Scale (1,1) becomes (1.2, -0.5):
        // widened, flipped and halved vertically. With sizeY 32, the shadow adds 36.8 to y and is
        // drawn at angle 0.
        Vec2 tempScale = scrapDrawVec2;
        tempScale.set(this.scale);
        tempScale.x *= 1.2f;
        tempScale.y *= -.5f;

        scrapDrawVec1.set(pos);
        scrapDrawVec1.y += 1.15f * sizeY;

        PigGameObj.PrepScrapDrawVecsCamera(scrapDrawVec1, tempScale);

        if ((drawEverything) ||
              ((scrapDrawVecCam.x > -2f * sizeX) && (scrapDrawVecCam.x < CalnoLioBase.GameWidth + 2f * sizeX) &&
              (scrapDrawVecCam.y > -2f * sizeY) && (scrapDrawVecCam.y < CalnoLioBase.GameHeight + 2f * sizeY)))
        {
            drawAnim.Draw(scrapDrawVec1, 0, this.origin, tempScale, 0, 0, 0, PigGameObj.shadowAlpha, blendMode);
        }
    }

    public void DrawSpriteAnimationCameraShadowSkewed(int spriteIndex, SpriteAnimation drawAnim, float sizeX, float sizeY)
    {

        // Applies the same squash and downward shift as the SpriteAnim version, but without camera
        // conversion or culling.
        Vec2 tempScale = scrapDrawVec2;
        tempScale.set(this.scale);
        tempScale.x *= 1.2f;
        tempScale.y *= -.5f;

        scrapDrawVec1.set(pos);
        scrapDrawVec1.y += 1.15f * sizeY;
        
        drawAnim.Draw(spriteIndex, scrapDrawVec1, 0, this.origin, tempScale, 0, 0, 0, PigGameObj.shadowAlpha);
        
    }

    public void DrawSpriteAnimCameraShadowAll(SpriteAnim drawAnim, int blendMode)
    {
        // Draws the black shadow at pos + shadowOfs first, then subtracts the offset to return to
        // pos and draws the object in its own color after it.
        scrapDrawVec1.set(pos);
        scrapDrawVec1.add(PigGameObj.shadowOfs);
        drawAnim.Draw(scrapDrawVec1, angle, origin, scale, 0, 0, 0, shadowAlpha, blendMode);
        scrapDrawVec1.subtract(PigGameObj.shadowOfs);
        drawAnim.Draw(scrapDrawVec1, angle, origin, scale, color, blendMode);
    }

    /// <summary>
    /// prepares the drawing vectors for this object 
    /// </summary>
    /// <param name="usePos"></param>
    /// <param name="useScale"></param>
    public static void PrepScrapDrawVecsCamera(Vec2 usePos, Vec2 useScale)
    {
        // A posZ of 0 makes both the position and the scale step a plain camera conversion.
        PigGameObj.PrepScrapDrawVecs_ObjPostoScreenPosGame(usePos, 0f);
        PigGameObj.PrepScrapDrawVecsCameraScale(useScale);
    }

    /// <summary>
    /// pos z merely adds a fake position component that help visuals, physics still proceed on a 2d plane
    /// </summary>
    /// <param name="usePos"></param>
    /// <param name="posZ"></param>
    /// <param name="useScale"></param>
    /// <param name="posZScale"></param>
    public static void PrepScrapDrawVecsCamera(Vec2 usePos, float posZ, Vec2 useScale, float posZScale)
    {
        PigGameObj.PrepScrapDrawVecs_ObjPostoScreenPosGame(usePos, posZ);
        PigGameObj.PrepScrapDrawVecsCameraScale(useScale, posZScale);
    }

    /// <summary>
    /// pos z merely adds a fake position component that help visuals, physics still proceed on a 2d plane
    /// </summary>
    /// <param name="usePos"></param>
    /// <param name="posZ"></param>
    /// <param name="useScale"></param>
    /// <param name="posZScale"></param>
    public static void PrepScrapDrawVecsCameraSmoke(Vec2 usePos, float posZ, Vec2 useScale, float posZScale)
    {
        PigGameObj.PrepScrapDrawVecs_ObjPostoScreenPosGameSmoke(usePos, posZ);
        PigGameObj.PrepScrapDrawVecsCameraScale(useScale, posZScale);
    }

    public static void PrepScrapDrawVecsCameraPos(Vec2 usePos)
    {
        PigGameObj.PrepScrapDrawVecs_ObjPostoScreenPosGame(usePos, 0f);
    }

    /// <summary>
    /// Replaces scrapDrawVec1 with just the posZ offset: posZ 20 gives (-5, -10).
    /// </summary>
    public static void PrepScrapDrawVecsPosWithZ(float posZ)
    {
        scrapDrawVec1.x = posZ * xComponentPosZ;
        scrapDrawVec1.y = posZ * yComponentPosZ;
    }

    public static void PrepScrapDrawVecs_ObjPostoScreenPosGame(Vec2 usePos, float posZ)
    {
        // scrapDrawVec1 keeps the world position shifted by posZ. scrapDrawVecCam then goes to the
        // screen: subtract camera pos and half the screen, multiply by zoom, and add half the
        // screen back. Zoom thus pivots on the screen center, and at zoom 1 the camera pos maps to
        // screen 0. Example: camera x 0, GameWidth 1280, zoom 2 and object x 800 give 800 - 640 =
        // 160, times 2 = 320, plus 640 = 960.
        scrapDrawVec1.set(usePos);
        scrapDrawVec1.x += posZ * xComponentPosZ;
        scrapDrawVec1.y += posZ * yComponentPosZ;
        //for some reason drawScreenCoords are negative values, these are objpos to use in draw calls, pass this object several components to prep
        scrapDrawVecCam.set(scrapDrawVec1);
        scrapDrawVecCam.subtract(camera2D.pos);
        scrapDrawVecCam.x -= CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y -= CalnoLioBase.GameHeight * .5f;
        scrapDrawVecCam.x *= camera2D.Zoom();
        scrapDrawVecCam.y *= camera2D.Zoom();
        scrapDrawVecCam.x += CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y += CalnoLioBase.GameHeight * .5f;

    }

    public static void PrepScrapDrawVecs_ObjPostoScreenPosGameSmoke(Vec2 usePos, float posZ)
    {
        // Removes half the screen on both sides of the camera subtraction before zooming, then
        // scales the vector by 0.02 × posZ and adds it to scrapDrawVec1. scrapDrawVecCam is left
        // holding that scaled vector rather than a screen position. Example: camera 0, GameWidth
        // 1280, zoom 1, x 800 and posZ 10 give 797.5 after the shift. Then 797.5 - 640 - 640 =
        // -482.5, plus 640 = 157.5, and times 0.2 = 31.5, for a draw x of 829.
        scrapDrawVec1.set(usePos);
        scrapDrawVec1.x += posZ * xComponentPosZ;
        scrapDrawVec1.y += posZ * yComponentPosZ;
        //for some reason drawScreenCoords are negative values, these are objpos to use in draw calls, pass this object several components to prep
        scrapDrawVecCam.set(scrapDrawVec1);

        scrapDrawVecCam.x -= CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y -= CalnoLioBase.GameHeight * .5f;
        scrapDrawVecCam.subtract(camera2D.pos);
        scrapDrawVecCam.x -= CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y -= CalnoLioBase.GameHeight * .5f;

        scrapDrawVecCam.x *= camera2D.Zoom();
        scrapDrawVecCam.y *= camera2D.Zoom();
        scrapDrawVecCam.x += CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y += CalnoLioBase.GameHeight * .5f;

        scrapDrawVecCam.multiply(.02f * posZ);
        scrapDrawVec1.add(scrapDrawVecCam);

    }

    public static void PrepScrapDrawVecsCameraScale(Vec2 useScale)
    {
        PigGameObj.PrepScrapDrawVecsCameraScale(useScale, 0f);
    }

    public static void PrepScrapDrawVecsCameraScale(Vec2 useScale, float posZ)
    {
        // Grows each axis away from zero by posZ × scaleModPosZ and keeps its sign, so mirrored
        // sprites stay mirrored. posZ 20 turns 1 into 1.2 and -1 into -1.2, and an axis of exactly
        // 0 grows positive. With posZ 0 the scale passes through unchanged.
        scrapDrawVec2.set(useScale);
        if (posZ != 0f)
        {
            if (useScale.x < 0)
            {
                scrapDrawVec2.x -= posZ * PigGameObj.scaleModPosZ;
            }
            else
            {
                scrapDrawVec2.x += posZ * PigGameObj.scaleModPosZ;
            }

            if (useScale.y < 0)
            {
                scrapDrawVec2.y -= posZ * PigGameObj.scaleModPosZ;
            }
            else
            {
                scrapDrawVec2.y += posZ * PigGameObj.scaleModPosZ;
            }
        }
    }

    public static void PrepScrapDrawVecsCameraPosInverse(Vec2 usePos)
    {
        // Undoes the forward conversion for a point first multiplied by the resolution modifiers.
        // It removes half the screen, divides by zoom, adds half the screen and then the camera
        // pos, leaving the world position in scrapDrawVecCam. Example: camera 0, GameWidth 1280,
        // zoom 2, modifier 1 and x 960 give 960 - 640 = 320, divided by 2 = 160, plus 640 = 800.
        scrapDrawVec1.set(usePos);
        scrapDrawVec1.x *= PigGameBase.gameWidthResolutionMod;
        scrapDrawVec1.y *= PigGameBase.gameHeightResolutionMod;

        scrapDrawVecCam.set(scrapDrawVec1);
        scrapDrawVecCam.x -= CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y -= CalnoLioBase.GameHeight * .5f;
        scrapDrawVecCam.x /= camera2D.Zoom();
        scrapDrawVecCam.y /= camera2D.Zoom();
        scrapDrawVecCam.x += CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y += CalnoLioBase.GameHeight * .5f;
        scrapDrawVecCam.add(camera2D.pos);
    }

    public static void PrepScrapDrawVecsCameraPosInverse2(Vec2 usePos)
    {
        // Same as PrepScrapDrawVecsCameraPosInverse, but also copies the world result into
        // scrapDrawVec1 so that both vectors hold it.
        scrapDrawVec1.set(usePos);
        scrapDrawVec1.x *= PigGameBase.gameWidthResolutionMod;
        scrapDrawVec1.y *= PigGameBase.gameHeightResolutionMod;
        scrapDrawVecCam.set(scrapDrawVec1);
        scrapDrawVecCam.x -= CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y -= CalnoLioBase.GameHeight * .5f;
        scrapDrawVecCam.x /= camera2D.Zoom();
        scrapDrawVecCam.y /= camera2D.Zoom();
        scrapDrawVecCam.x += CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y += CalnoLioBase.GameHeight * .5f;
        scrapDrawVecCam.add(camera2D.pos);
        scrapDrawVec1.set(scrapDrawVecCam);
    }

    public static void PrepScrapDrawVecsCameraPosInverseNoRes(Vec2 usePos)
    {
        // Same inverse without resolution scaling; scrapDrawVec1 keeps the input as given.
        scrapDrawVec1.set(usePos);

        scrapDrawVecCam.set(scrapDrawVec1);
        scrapDrawVecCam.x -= CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y -= CalnoLioBase.GameHeight * .5f;
        scrapDrawVecCam.x /= camera2D.Zoom();
        scrapDrawVecCam.y /= camera2D.Zoom();
        scrapDrawVecCam.x += CalnoLioBase.GameWidth * .5f;
        scrapDrawVecCam.y += CalnoLioBase.GameHeight * .5f;
        scrapDrawVecCam.add(camera2D.pos);
    }

    public static void PrepScrapDrawVecs_ObjPostoScreenPosEditor(Vec2 usePos)
    {
        // Divides by the resolution modifiers, the reverse of
        // PrepScrapDrawVecs_MouseToScreenPosEditor, which multiplies; neither one involves the
        // camera.
        scrapDrawVec1.set(usePos);
        //for some reason drawScreenCoords are negative values, these are objpos to use in draw calls, pass this object several components to prep
        scrapDrawVec1.x /= PigGameBase.gameWidthResolutionMod;
        scrapDrawVec1.y /= PigGameBase.gameHeightResolutionMod;
    }

    public static void PrepScrapDrawVecs_MouseToScreenPosEditor(Vec2 usePos)
    {
        scrapDrawVec1.set(usePos);
        //for some reason drawScreenCoords are negative values, these are objpos to use in draw calls, pass this object several components to prep
        scrapDrawVec1.x *= PigGameBase.gameWidthResolutionMod;
        scrapDrawVec1.y *= PigGameBase.gameHeightResolutionMod;
    }

    //helpers to snap the object to the grid
    public static float FloatSnapToGrid(float newX)
    {
        //snap to grid
        newX = newX + MidGame.gridSize * .5f;
        // Adds half a cell and truncates, which rounds to the nearest grid line for positive
        // input. With grid 64, x 100 gives 132 / 64 = 2.06, truncated to 2, so 128; x 90 gives
        // 1.9, so 64. The int cast truncates toward zero: -100 gives -68 / 64 = -1.06, truncated
        // to -1, so -64.
        newX = (float)(MidGame.gridSize * ((int)(newX / MidGame.gridSize)));
        return newX;
    }

    public static float FloatSnapToGrid(float newX, float testGridSize, float testGridSizeAdd = 0f)
    {
        //snap to grid
        newX = newX + testGridSize * .5f;
        // Same rounding with an explicit cell size, then shifts the grid by testGridSizeAdd: size
        // 64, add 32 and x 100 give 128 + 32 = 160.
        newX = (float)(testGridSize * ((int)(newX / testGridSize)) + testGridSizeAdd);
        return newX;
    }

    public void SnapToGrid()
    {
        // Uses MidGame.gridSize, not this object's gridSize or gridSizeAdd.
        pos.x = PigGameObj.FloatSnapToGrid(pos.x);
        pos.y = PigGameObj.FloatSnapToGrid(pos.y);
    }
   

    //draw the object, for an object with multiple animation frames, draw the first animations and render a sprite in game for it
    public virtual void DrawUnder()
    {
    }

    //forcedraw, do a complete draw call regardless of object state
    public void ForceDraw()
    {
        // Draw runs with drawComplete false and forceDrawn true, and forceDrawn drops back to
        // false afterwards.
        forceDrawn = true;
        drawComplete = false;
        Draw();
        forceDrawn = false;
    }

    //draw if object has made a jump
    public virtual void DrawJumpingCheck()
    {
    }

    public override void Draw ()
    {   
        // Base drawing only stamps frameDrawnLast with the global frame count.
        frameDrawnLast = CalnoLioBase.frameDrawnCount;     
    }

    //draw the object with the pass
    public virtual void DrawFirst(solnoroMesh sprite)
    {
    }

    //capture post draw time: usually because objects are rendered before other alpha objects are rendered
    public virtual void PostDraw()
    {
        drawComplete = false;
    }

    //the level select menu places objects
    public virtual void DrawMenuSpecial()
    {
    }

    //draw the objects shadow.
    public virtual void DrawShadow()
    {
    }

    public virtual void EditorObjListDraw()
    {
        // Draws sprite 0 of the multi-sprite animation, or else the single animation, in plain
        // white at full alpha, ignoring the object's color. Without currentAnimation, currentAnim
        // is used unchecked.
        if (currentAnimation != null)
        {
            currentAnimation.Draw(0, pos, angle, origin, scale, 1f, 1f, 1f, 1f);
        }
        else
        {
            currentAnim.Draw(pos, angle, origin, scale,1f, 1f, 1f, 1f,0);
        }
    }

    public virtual void EditorDraw()
    {
        Draw();
    }

    //update
    public override void Update (FrameTime frameTime)
    {
        // Advances whichever animation the object uses, preferring the multi-sprite one; with
        // neither set nothing happens.
        if (currentAnimation != null)
        {
            int hack = classType;
            this.currentAnimation.Update(frameTime);
        }
        else if (currentAnim != null)
        {
            currentAnim.Update(frameTime);
        }
    }

    

    public virtual void PostUpdate(FrameTime frameTime)
    {
    }

    //manages both grid and rect collision adjustments
    public void PosCollAdjust(float newX, float newY)
    {
        // Moves the object and rebuilds its collision corners at once; assigning pos directly
        // leaves collRect at the old place until UpdateCollExtents runs.
        pos.set(newX, newY);
        UpdateCollExtents();
    }


    public virtual void UpdateCollExtents()
    {
        // Fills collRect.extentPts with a rectangle of half size hitWidthHalf by hitHeightHalf
        // around pos, rotated by the angle converted from degrees to radians.
        CollHelp.GetRectPoints(pos, hitWidthHalf, hitHeightHalf, angle * 0.017453292f, collRect.extentPts);
    }

    public void UpdateCollExtentsNoAngle()
    {
        // Same rectangle, but axis-aligned whatever the angle.
        CollHelp.GetRectPoints(pos, hitWidthHalf, hitHeightHalf, 0, collRect.extentPts);
    }

    /// <summary>
    /// used for debug, determines if something isn't working right in collision system
    /// </summary>
    public static void CouldntGetNewObj()
    {
        int debugThis = 0;
        debugThis++;
    }

    public static bool testLOS(Vec2 startPos, Vec2 endPos)
    {        
        // Sets the level's static MAXCOLLISIONDISTANCESQUARED to 512 squared (262144), a value
        // that stays set for later line tests. It then asks the current level for a wall on layer
        // 1 (MIDDLE) between the points and draws the debug line. It returns true only when no
        // wall is hit, and a current level must exist.
        lineStartPos.set(startPos);
        lineEndPos.set(endPos);
        PigGameObj testObj;
        LevelObj.MAXCOLLISIONDISTANCESQUARED = 512f*512f;
        testObj = MidGame.CurrentLevel().LineHitWallObjs4(lineStartPos, lineEndPos, 1, -1, -1, -1);
         PigGameBase.debugDraw.DrawLine(lineStartPos, lineEndPos, 0.3f, 1f, 0.3f);
        if (testObj != null)
        {                        
            return false;
        }
        return true;
    }

    public virtual void PlayAnim(int index, float playSpeed)
    {
        // The multi-sprite animation receives any index. The single-sprite path switches
        // currentAnim only for an index inside anims, so an out-of-range index or a null array
        // leaves the animation as it was.
        if (currentAnimation != null)
        {
            currentAnimation.Play(index, playSpeed);            
        }
        else if ((anims != null) && (index >= 0) && (index < anims.Length))
        {
            currentAnim = anims[index];
            currentAnim.PlayAnim(playSpeed);                   
        }
    }

    public SpriteAnim PlayAnimExternal(int index, float playSpeed)
    {
        // Plays an entry without making it current; anims must be non-null, and an index out of
        // range returns null.
        if ((index >= 0) && (index < anims.Length))
        {
            anims[index].PlayAnim(playSpeed);
            return anims[index];
        }
        return null;
    }

    public int GetAnimIndex()
    {
        if (currentAnimation != null)
        {
            return currentAnimation.AnimIndex();
        }
        // Falls back to currentAnim without a null check, as do the frame, timer, speed, stop,
        // play and done helpers below, so those need one of the two animations set.
        return currentAnim.AnimIndex();
    }

    public int GetAnimFrame()
    {
        if (currentAnimation != null)
        {
            return currentAnimation.CurrentFrame();
        }
        return currentAnim.CurrentFrame();
    }

    /// <summary>
    /// to stagger animations, randomize where they got animation
    /// </summary>
    public void RandomizeAnimFrame()
    {
        if (currentAnimation != null)
        {
            // Next(NumFrames()) picks a frame from 0 to the frame count minus 1.
            currentAnimation.CurrentFrame(CalnoLioBase.Rand.Next(currentAnimation.NumFrames()));
        }
        else
        {
            currentAnim.CurrentFrame(CalnoLioBase.Rand.Next(currentAnim.NumFrames()));
        }
    }

    /// <summary>
    /// to stagger animations, randomize where they got animation each frame
    /// </summary>
    public void RandomizeAnimTimer()
    {
        if (currentAnimation != null)
        {
            currentAnimation.RandomizeTime();
        }
        else
        {
            currentAnim.RandomizeTime();
        }
    }

    public void SetAnimFrame(int newFrameIndex)
    {
        if (currentAnimation != null)
        {
            currentAnimation.CurrentFrame(newFrameIndex);
        }
        else
        {
            currentAnim.CurrentFrame(newFrameIndex);
        }
    }

    public void SetPlaySpeed(float playSpeed)
    {
        if (currentAnimation != null)
        {
            currentAnimation.SetPlaySpeed(playSpeed);
        }
        else
        {
            currentAnim.SetPlaySpeed(playSpeed);
        }
    }

    public void StopAnim()
    {
        if (currentAnimation != null)
        {
            currentAnimation.playing = false;
        }
        else 
        {
            currentAnim.playing = false;
        }
    }

    public void PlayAnim()
    {
        if (currentAnimation != null)
        {
            currentAnimation.playing = true;
        }
        else 
        {
            currentAnim.playing = true;
        }
    }

    public bool AnimDone()
    {
        if (currentAnimation != null)
        {
            return currentAnimation.AnimDone();
        }
        else
        {
            return currentAnim.AnimDone();
        }
    }

    public virtual int CycleAnim(int dir)
    {
        // The multi-sprite animation chooses its own next index, and the current play speed is
        // kept.
        if (currentAnimation != null)
        {
            int index;
            index = currentAnimation.GetNextAnimation(dir);
            this.PlayAnim(index, currentAnimation.GetPlaySpeed());
            return index;
        }
        else
        {
            // Steps by dir and skips null entries, trying at most anims.Length times. Passing the
            // end jumps to 0 and passing the start jumps to the last entry, rather than wrapping
            // by remainder. With 4 entries, current 3 and dir 1, the next is 0, or 1 if anims[0]
            // is null. If every entry tried is null, nothing plays and the last index tried is
            // returned.
            int index = currentAnim.AnimIndex();
            int count = 0;
            bool selectedValid = false;
            int maxCount = anims.Length;
            while (selectedValid == false && count < maxCount)
            {
                index += dir;
                if (index >= maxCount)
                {
                    index = 0;
                }
                else if (index < 0)
                {
                    index = maxCount - 1;
                }
                if (anims[index] != null)
                {
                    selectedValid = true;
                    this.PlayAnim(index, currentAnim.GetPlaySpeed());
                }
                count += 1;
            }
            return index;
        }
    }

    public virtual bool PlayerCanBreakMe(Player bumpPlayer)
    {
        // Defaults to the breakable material flag.
        return breakable;
    }

    public virtual bool PlayerBumped(Player bumpPlayer)
    {
        // Default bump reactions return true only when collision is off; subclasses override them
        // to react and to choose the result.
        return !collOn;
    }

    public virtual bool AirSuckBumped(Player bumpPlayer)
    {
        return !collOn;
    }

    public virtual bool BallBumped(BallObj bumpBall)
    {
        return !collOn;
    }

    public virtual bool BallBumpedDetail(CollHit collHit, BallObj bumpBall)
    {
        return !collOn;
    }

    public virtual bool ObjBumped(PigGameObj bumpedObj)
    {
        return !collOn;
    }

    public virtual void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
    }

    public virtual void PartiedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj partyingObj, Player playerPartier)
    {
    }

    public virtual bool DamageHit(DamageInfo damageInfo)
    {
        return false;
    }

    public virtual Vec2 GetCapturedBallPos()
    {
        return pos;
    }

    //coll objs test
    ///handled by balls
    public void CapturedBallCheckCollByHole(BallObj[] ballList)
    {
        // Every live, colliding ball whose rectangle overlaps this object's is offered to
        // CollHitThisBall. Next, each player carrying a captured ball and overlapping this object
        // offers that ball too. If the ball is refused and the player is CPU-controlled with this
        // object as targetPlate, the player spits the ball out. The base CollHitThisBall refuses
        // every ball.
        for (int i = 0; i < ballList.Length; i++)
        {
            BallObj testBall = ballList[i];
            if ((testBall != null) && (testBall.CollOn()) && (testBall.Deleted() == false))
            {

                if (this.collRect.CheckHitRect(testBall.collRect) == true)
                {
                    this.CollHitThisBall(testBall);
                }

            }

        }
        for (int j = 0; j < MidGame.staticMidGame.playerList.Length; j++)
        {
            Player testPlayer = MidGame.staticMidGame.playerList[j];
            if ((testPlayer != null) && (testPlayer.CollOn()) && (testPlayer.Deleted() == false) && (testPlayer.CapturedBall() == true))
            {
                BallObj tempBall = testPlayer.ballCapturedObj;
                if ((this.collRect.CheckHitRect(testPlayer.collRect) == true) && (this.CollHitThisBall(tempBall) == false))
                {
                    if ((testPlayer.cpuControlled == true) && (testPlayer.targetPlate == this))
                    {
                        testPlayer.SpitBallIntentional();
                    }
                }
            }
        }

    }

    public virtual bool CollHitThisBall(BallObj ballObj)
    {
        return false;
    }






    //draw helpers
    /// <summary>
    /// This sets the cell height and width large enough to ignore culling
    /// </summary>
    public void SetForceDrawAlways()
    {
        this.cellWidth = 2048;
        this.cellHeight = 2048;
    }

    public static void DrawAllAlways(PigGameObj[] objList, int currentMax)
    {
        // Walks only the first currentMax slots, skipping null, deleted and hidden objects, with
        // no visibility test.
        for (int i = 0; i < currentMax; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false) && (objList[i].drawOn == true))
            {
                objList[i].Draw();
            }
        }
    }



    //draw all
    public static void DrawAll(PigGameObj[] objList, int currentMax)
    {
        for (int i = 0; i < currentMax; i++)
        {
            // Same walk, culled through DrawUtil.IsVisible with the object's position and cell
            // size.
            if ((objList[i] != null) && (objList[i].Deleted() == false) && (objList[i].drawOn == true) && (DrawUtil.IsVisible(objList[i].pos.x, objList[i].pos.y, objList[i].cellWidth, objList[i].cellHeight)))
            {
                objList[i].Draw();
            }
        }
    }

    /// <summary>
    /// for drawing pass independent objects that can be rendered in a mesh
    /// </summary>
    /// <param name="objList"></param>
    /// <param name="currentMax"></param>
    public static void DrawFirstAll(PigGameObj[] objList, int currentMax, solnoroMesh sprite)
    {
        // Each object adds to the shared mesh, and the mesh is committed once after the loop, even
        // when no object added anything.
        for (int i = 0; i < currentMax; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false) && (objList[i].drawOn == true))
            {
                objList[i].DrawFirst(sprite);
            }
        }
        sprite.CommitQuads();
    }

    public static void PostDrawAll(PigGameObj[] objList, int currentMax)
    {
        for (int i = 0; i < currentMax; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false) && (objList[i].drawOn == true))
            {
                objList[i].PostDraw();
            }
        }
    }

    /// <summary>
    /// draws and then removes a list of special menu objects from a list
    /// </summary>
    /// <param name="objList"></param>
    /// <param name="currentMax"></param>
    public static void DrawMenuSpecialAll(PigGameObj[] objList, int currentMax)
    {
        // Every live slot is cleared after its turn, even when drawOn is false, so the list holds
        // no live objects afterwards; deleted objects stay in their slots.
        PigGameObj testObj;
        for (int i = 0; i < currentMax; i++)
        {
            testObj = objList[i];
            if ((testObj != null) && (testObj.Deleted() == false))
            {
                if (testObj.drawOn)
                {
                    testObj.DrawMenuSpecial();
                }
                objList[i] = null;
            }
        }
    }

    public static void DrawShadowsAll(PigGameObj[] objList, int currentMax)
    {
        for (int i = 0; i < currentMax; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false) && (objList[i].drawOn == true))
            {
                objList[i].DrawShadow();
            }
        }
    }

    public static void DrawUnderAll(PigGameObj[] objList, int currentMax)
    {
        for (int i = 0; i < currentMax; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false) && (objList[i].drawOn == true))
            {
                objList[i].DrawUnder();
            }
        }
    }

    public static void SaveGameDataAll(XmlWriter writer, PigGameObj[] objList)
    {
        // The base SaveGameData opens an obj element and leaves it open, so anything an override
        // writes after calling the base lands inside it. This loop closes that element after each
        // object.
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                objList[i].SaveGameData(writer);
                try
                {
                    writer.WriteEndElement();
                }
                catch (IOException e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public static void LoadGameDataAll(XmlNode gameData, PigGameObj[] objList)
    {
        // Every live object receives the same gameData node.
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                objList[i].LoadGameData(gameData);
            }
        }
    }

    public static int UpdateAll(FrameTime frameTime, PigGameObj[] objList)
    {
        // Returns one past the highest slot holding a live object, usable as currentMax for the
        // draw loops. Live objects at slots 0 and 3 give 4, and an empty list gives 0. An object
        // that deletes itself during Update still counts, because the check comes before the call.
        int highestIndexUsed = -1;
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                highestIndexUsed = i;
                objList[i].Update(frameTime);
            }
        }
        return highestIndexUsed + 1;
    }

    public static int CountAll(PigGameObj[] objList)
    {
        // Returns one past the highest live slot, not the number of live objects: live slots 0 and
        // 3 give 4.
        int highestIndexUsed = -1;
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                highestIndexUsed = i;
            }
        }
        return highestIndexUsed + 1;
    }
    
    public static int PostUpdateAll(FrameTime frameTime, PigGameObj[] objList)
    {
        int highestIndexUsed = -1;
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                highestIndexUsed = i;
                objList[i].PostUpdate(frameTime);
            }
        }
        return highestIndexUsed + 1;
    }

    public static int UpdateAllClearOnDelete(FrameTime frameTime, GameObj[] objList)
    {
        // A null list returns 0. An object that deletes itself during Update is nulled right away
        // and does not count toward the result, while objects already deleted at the start are
        // left in place.
        if (objList != null)
        {
            int highestIndexUsed = -1;
            for (int i = 0; i < objList.Length; i++)
            {
                if ((objList[i] != null) && (objList[i].Deleted() == false))
                {
                    objList[i].Update(frameTime);

                    if (objList[i].Deleted() == true)
                    {
                        objList[i] = null;
                    }
                    else
                    {
                        highestIndexUsed = i;
                    }
                }
            }
            return highestIndexUsed + 1;
        }
        return 0;
    }

    public static int NoUpdateAllCheckDelete(GameObj[] objList)
    {
        // Nulls every deleted slot without updating anything and returns one past the highest
        // remaining slot.
        int highestIndexUsed = -1;
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null))
            {
                if (objList[i].Deleted() == true)
                {
                    objList[i] = null;
                }
                else
                {
                    highestIndexUsed = i;
                }
            }
        }
        return highestIndexUsed + 1;
    }
    
    public static void FinalLevelPrepAll(GameObj[] objList)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                objList[i].FinalLevelPrep();
            }
        }
    }

    public static PigGameObj FindObjByIdLevel(GameObj[] objList, int idLevelCheck)
    {
        // -1 is the unassigned id, so it never matches. Each live entry is cast to PigGameObj, so
        // the list must hold only that type, and the first match in slot order is returned.
        if (idLevelCheck == -1)
        { 
            return null; 
        }
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                PigGameObj testObj = (PigGameObj) objList[i];
                if (testObj.idLevel == idLevelCheck)
                {
                    return testObj;
                }
            }
        }
        return null;
    }

    public static PigGameObj FindObjByPos(GameObj[] objList, Vec2 posCheck)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                PigGameObj testObj = (PigGameObj)objList[i];
                // Returns the first live object in slot order lying within 32 units on both axes,
                // a 64 by 64 box centered on posCheck.
                if ((testObj.pos.x >= posCheck.x - 32f) && (testObj.pos.x <= posCheck.x + 32f) &&
                    (testObj.pos.y >= posCheck.y - 32f) && (testObj.pos.y <= posCheck.y + 32f))
                {
                    return testObj;
                }
            }
        }
        return null;
    }

    public static PigGameObj FindObjByPos(GameObj[] objList, Vec2 posCheck, PigGameObj[] compareList)
    {
        float fudgeFactor = 32f;
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                PigGameObj testObj = (PigGameObj)objList[i];
                if ((testObj.pos.x >= posCheck.x - fudgeFactor) && (testObj.pos.x <= posCheck.x + fudgeFactor) &&
                    (testObj.pos.y >= posCheck.y - fudgeFactor) && (testObj.pos.y <= posCheck.y + fudgeFactor))
                {
                    //compare with source to ensure its a different object
                    bool inUseAlready = false;
                    // Skips any object whose id appears in compareList, so objects already
                    // collected there are never returned again.
                    for (int j = 0; j < compareList.Length; j++)
                    {
                        if ((compareList[j] != null) && (testObj.id == compareList[j].id))
                        {
                            inUseAlready = true;
                        }
                    }
                    if (inUseAlready == false)
                    {
                        return testObj;
                    }
                }
            }
        }
        return null;
    }

    public static int DeleteAndUnloadAll(GameObj[] objList)
    {
        // Live objects are marked deleted and then unloaded; every slot, including already deleted
        // ones, is nulled. The returned 0 is the empty high-water mark.
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null))
            {
                if (objList[i].Deleted() == false)
                {
                    objList[i].Deleted(true);
                    objList[i].Unload();
                }
            }
            objList[i] = null;
        }
        return 0;
    }

    public static int DeleteAll(GameObj[] objList)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null))
            {
                if (objList[i].Deleted() == false)
                {
                    objList[i].Deleted(true);
                }
            }
            objList[i] = null;
        }
        return 0;
    }

    public static int DeleteAllNoNull(GameObj[] objList)
    {
        // Marks live objects deleted but keeps their references in the array.
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                objList[i].Deleted(true);
            }
        }
        return 0;
    }

    public static void PauseAll(PigGameObj[] objList)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                objList[i].onPause();
            }
        }
    }

    public static void UnPauseAll(PigGameObj[] objList)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if ((objList[i] != null) && (objList[i].Deleted() == false))
            {
                objList[i].onUnPause();
            }
        }
    }

    //sound function helpers

    public static void PlaySound(int index)
    {
        MidGame.soundManager.playSound(index);
    }

    public static void PlaySoundBarf(int index)
    {
        MidGame.soundManager.playSoundBarf(index);
    }

    public static long PlaySound(int index, float volume)
    {
        // A volume of 0 or below plays nothing and returns 0, the handle StopSound ignores.
        if (volume > 0)
        {
            return MidGame.soundManager.playSound(index, volume);
        }
        else
        {
            return 0;
        }
    }

    public static long PlaySoundLevelEditor(int index)
    {
        return MidGame.soundManager.playSoundLevelEditor(index);
    }

    public static long PlaySoundBarf(int index, float volume)
    {
        if (volume > 0)
        {
            return MidGame.soundManager.playSoundBarf(index, volume);
        }
        else
        {
            return 0;
        }
    }

    public static void PlaySoundRand(int index, int totalSoundsAvailable)
    {
        // Picks one of totalSoundsAvailable consecutive ids starting at index: index 40 with a
        // count of 2 plays 40 or 41.
        int rand = CalnoLioBase.Rand.Next(totalSoundsAvailable);
        int soundIndex = index + rand;
        MidGame.soundManager.playSound(soundIndex);
    }

    public static void PlaySoundRandBarf(int index, int totalSoundsAvailable)
    {
        MidGame.soundManager.playSoundBarf(index + CalnoLioBase.Rand.Next(totalSoundsAvailable));
    }

    public static long PlaySoundRand(int index, int totalSoundsAvailable, float volume)
    {
        if (volume > 0)
        {
            int rand = CalnoLioBase.Rand.Next(totalSoundsAvailable);
            int soundIndex = index + rand;
            return MidGame.soundManager.playSound(soundIndex, volume);
        }
        else
        {
            return 0;
        }
    }

    public static long PlaySoundRandBarf(int index, int totalSoundsAvailable, float volume)
    {
        if (volume > 0)
        {
            return MidGame.soundManager.playSoundBarf(index + CalnoLioBase.Rand.Next(totalSoundsAvailable), volume);
        }
        else
        {
            return 0;
        }
    }

    public long PlaySoundInRangeFull(int index, float maxRange, float fullVolRange)
    {
        // Unlike PlaySoundInRange, this plays even when the object is off screen. Volume comes
        // from the distance to the current player, and anything at or below 0.01 is skipped.
        float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, maxRange, fullVolRange);
        if (volume > .01f)
        {
            return PlaySound(index, volume);
        }
        return 0;
    }

    public long PlaySoundInRange(int index, float maxRange, float fullVolRange)
    {
        // Needs the object on screen by its cell size, as well as a volume above 0.01 at the
        // current player's position.
        if (this.OnScreen() == true)
        {
            float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, maxRange, fullVolRange);
            if (volume > .01f)
            {
                return PlaySound(index, volume);
            }
        }
        return 0;
    }

    public long PlaySoundInRangeBarf(int index, float maxRange, float fullVolRange)
    {
        if (this.OnScreen() == true)
        {
            float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, maxRange, fullVolRange);
            if (volume > .01f)
            {
                return PlaySoundBarf(index, volume);
            }
        }
        return 0;
    }

    public long PlaySoundInRangeRand(int index, int totalSoundsAvailable, float maxRange, float fullVolRange)
    {
        if (this.OnScreen() == true)
        {
            float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, maxRange, fullVolRange);
            if (volume > .01f)
            {
                return PlaySoundRand(index, totalSoundsAvailable, volume);
            }
        }
        return 0;
    }

    public long PlaySoundInRangeRandBarf(int index, int totalSoundsAvailable, float maxRange, float fullVolRange)
    {
        if (this.OnScreen() == true)
        {
            float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, maxRange, fullVolRange);
            if (volume > .01f)
            {
                return PlaySoundRandBarf(index, totalSoundsAvailable, volume);
            }
        }
        return 0;
    }

    public long PlaySoundInRangeRandFull(int index, int totalSoundsAvailable, float maxRange, float fullVolRange)
    {
        float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, maxRange, fullVolRange);
        if (volume > .01f)
        {
            return PlaySoundRand(index, totalSoundsAvailable, volume);
        }
        return 0;
    }

    public long PlaySoundInRangeRand(int index, int totalSoundsAvailable, float maxRange, float fullVolRange, Vec2 soundPos)
    {
        // Volume is measured from soundPos instead of pos, but the on-screen test still uses the
        // object's own pos.
        float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, soundPos, maxRange, fullVolRange);
        if ((this.OnScreen() == true) && (volume > .01f))
        {
            return PlaySoundRand(index, totalSoundsAvailable, volume);
        }
        return 0;
    }

    public static long PlaySoundLooped(int index)
    {
        return MidGame.soundManager.playLoopedSound(index);
    }

    //distance from camera
    public float DistToCamera()
    {
        return DistToCamera(pos);
    }

    public float DistToCamera(Vec2 testPos)
    {
        // Measures to the view center, camera pos plus half the screen; zoom does not move that
        // point because the screen conversion pivots on it.
        scrapVec1.set(PigGameBase.camera2D.pos);
        scrapVec1.add(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2);
        //the center of the level in question
        return scrapVec1.distance(testPos);
    }

    //onScreen
    public bool OnScreen()
    {
        return OnScreen(cellWidth, cellHeight);
    }

    /// <summary>
    /// idea to improve this math will be to store the inverse camera zoom during set of it.
    /// </summary>
    /// <param name="testWidth"></param>
    /// <param name="testHeight"></param>
    /// <returns></returns>
    public bool OnScreen(float testWidth, float testHeight)
    {
        // onscreenVec is the offset from the object to the view center. The object counts as on
        // screen while both offsets stay under the visible half-extent (half the screen divided by
        // zoom) plus 100 plus the test size. Example: GameWidth 1280, zoom 2 and cellWidth 64
        // require |dx| under 320 + 100 + 64 = 484.
        float margin = 100f;
        //big object are noted by them being close to the center of the level
        onscreenVec.set(PigGameBase.camera2D.pos);
        onscreenVec.add(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2);
        //the center of the level in question
        onscreenVec.subtract(pos);

        if ((Mathf.Abs(onscreenVec.x) < (CalnoLioBase.GameWidth * .5f) / PigGameBase.camera2D.zoom + margin + testWidth) &&
            (Mathf.Abs(onscreenVec.y) < (CalnoLioBase.GameHeight * .5f) / PigGameBase.camera2D.zoom + margin + testHeight))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool OnScreen(Vec2 testPos, float buffer)
    {
        // For a bare point, a fixed 64 is added to the offset instead of widening the bound, and
        // buffer replaces the 100 margin. With GameWidth 1280, zoom 1 and buffer 0, |dx| must stay
        // under 640 - 64 = 576.
        int testWidth = 64;
        int testHeight = 64;
        onscreenVec.set(PigGameBase.camera2D.pos);
        onscreenVec.add(CalnoLioBase.GameWidth * .5f, CalnoLioBase.GameHeight * .5f);
        onscreenVec.subtract(testPos);

        if ((Mathf.Abs(onscreenVec.x) + testWidth < (CalnoLioBase.GameWidth * .5f) / PigGameBase.camera2D.zoom + buffer) &&
            (Mathf.Abs(onscreenVec.y) + testHeight < (CalnoLioBase.GameHeight * .5f) / PigGameBase.camera2D.zoom + buffer))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public float GetVolumeFromCamera(float maxRange, float fullVolumeRange)
    {
        // Volume relative to the view center instead of the player.
        scrapVec1.set(PigGameBase.camera2D.pos);
        scrapVec1.add(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2);
        //the center of the level in question
        return GetVolumeFromPos(scrapVec1, maxRange, fullVolumeRange);
    }

    public float GetVolumeFromCameraInternal(float maxRange, float fullVolumeRange)
    {
        scrapVec1.set(PigGameBase.camera2D.pos);
        scrapVec1.add(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2);
        //the center of the level in question
        return GetVolumeFromPos(scrapVec1, maxRange, fullVolumeRange);
    }

    public float GetVolumeFromPos(Vec2 listenerPos, float maxRange, float fullVolumeRange)
    {
        // Full volume within fullVolumeRange. Beyond it, the distance past the full range is
        // divided by maxRange and passed to MathHelp.Lerp as the blend from 1 toward 0, and past
        // fullVolumeRange + maxRange the volume is 0. Example with maxRange 1000 and
        // fullVolumeRange 600: at 1100 the excess is 500, a fraction of 0.5; at 1700 the excess is
        // 1100, over 1000, so 0.
        float volume = 1f;
        float dist = listenerPos.distance(pos);
        float minVol = 0f;

        dist -= fullVolumeRange;

        if (dist < 0)
        {
            volume = 1f;
        }
        else if (dist > maxRange)
        {
            volume = minVol;
        }
        else
        {
            volume = MathHelp.Lerp(1f, minVol, dist / maxRange);
        }
        return volume;
    }

    public float GetVolumeFromPos(Vec2 listenerPos, Vec2 soundPos, float maxRange, float fullVolumeRange)
    {
        float volume = 1f;
        // Same curve, measured from soundPos instead of the object's position.
        float dist = listenerPos.distance(soundPos);
        float minVol = 0f;

        dist -= fullVolumeRange;

        if (dist < 0)
        {
            volume = 1f;
        }
        else if (dist > maxRange)
        {
            volume = minVol;
        }
        else
        {
            volume = MathHelp.Lerp(1f, minVol, dist / maxRange);
        }
        return volume;
    }

    public void StopSound(long streamIndex)
    {
        // 0 is the handle the play helpers return when nothing played, so it is skipped.
        if (streamIndex != 0)
        {
            MidGame.soundManager.stopSound(streamIndex);
        }
    }

    public virtual void onPause()
    {
    }

    public virtual void onUnPause()
    {
    }

    //used by DiamondBlocks to determine the orientations
    public virtual bool CanBeBouncer()
    {
        return true;
    }

    //used by warp tubes to request changes to the ball angle post level load
    public virtual void PlayerWarpedHereAfterLevelChange()
    {
    }

    public virtual bool CoveredSideCanHit(int hitSide)
    {
        return true;
    }

    public virtual int CoveredSideFind(Vec2 testPos)
    {
        return 0;
    }
    public virtual void CoveredSideAdd(int newSide)
    {
    }

    public virtual void CoveredSideRemove(int newSide)
    {
    }

    //file is the save game state file
    public override void SaveGameData(System.IO.StreamWriter file)
    {
        // The binary save state holds only the GameObj id, which LoadGameData reads back from the
        // same place.
        GameObj.WriteInt(file, id);
    }
    public override void LoadGameData(System.IO.BinaryReader file)
    {
        id = GameObj.ReadInt(file);
    }

    public override void SaveGameData(XmlWriter writer)
    {
        try
        {
            // The obj element is left open for SaveGameDataAll to close. An IOException is logged
            // and not rethrown, so the caller's WriteEndElement still runs.
            writer.WriteStartElement("obj");
            writer.WriteAttributeString("id", id.ToString());
        }
        catch (IOException e)
        {
            Debug.LogException(e);
        }
    }

    public override void LoadGameData(XmlNode gameData)
    {
        // Parses id from the node's id attribute; int.Parse throws on non-numeric text.
        id = int.Parse(gameData.Attributes["id"].Value);
    }
    
    /// <summary>
    /// The two lines read before the latest one, shifted along by each GetLoadString call.
    /// </summary>
    private static string loadDebugStrOld2 = "";
    private static string loadDebugStrOld = "";
    private static string loadDebugStr = "";

    /// <summary>
    /// Last value parsed by LoadBoolean, returned again when a later parse fails.
    /// </summary>
    private static bool loadDebugBool = false;
    
    //load game helpers
    public static string GetLoadString(StringReader scanner)
    {
        // Every load helper reads through here, one line per value. ReadLine returns null at the
        // end of input, which the int and bool parsers reject.
        loadDebugStrOld2 = loadDebugStrOld;
        loadDebugStrOld = loadDebugStr;
        loadDebugStr = scanner.ReadLine();
        return loadDebugStr;
    }

    public static int LoadInt(StringReader scanner)
    {
        return Int32.Parse(GetLoadString(scanner));
    }

    public static float LoadFloat(StringReader scanner)
    {
        return MidGame.ParseFloat(GetLoadString(scanner));
    }

    public static bool LoadBoolean(StringReader scanner)
    {
        try
        {
            // Boolean.Parse accepts True or False, ignoring case. Any other line is logged and the
            // previous parsed boolean is returned, and the line is still consumed, so the load
            // keeps going.
            loadDebugBool = Boolean.Parse(GetLoadString(scanner));
        }
        catch (Exception ex)
        {
            Debug.Log("Exception during editor load: " + ex.Message);
        }
        return loadDebugBool;
    }

    public static string LoadString(StringReader scanner)
    {
        return GetLoadString(scanner);
    }

    public static string SaveVerboseHeader(string returner, string stringToAdd, bool verbose)
    {
        if (verbose)
        {
            // Header form with no colon, ending in \r\n.
            returner = returner + stringToAdd + "\r\n";
        }
        return returner;
    }

    public static string SaveVerbose(string returner, string stringToAdd, bool verbose)
    {
        if (verbose)
        {
            returner = returner + stringToAdd + ":\r\n";
        }
        return returner;
    }

    public static void LoadVerbose(StringReader scanner, bool verbose)
    {
        if (verbose)
        {
            // Consumes exactly one line, the label SaveVerbose wrote, so verbose must match the
            // flag used when saving or every later value shifts by a line.
            string heading = GetLoadString(scanner);
        }
    }

    public virtual string SaveEditorData(string returner, bool verbose)
    {
        //full standard save data for all game objects, the object specific stuff put's between the standard right before the obj end table
        returner = SaveVerbose(returner, "Position(x,y)", verbose);
        returner = EditObj.saveValue(returner, pos.x);
        returner = EditObj.saveValue(returner, pos.y);

        returner = SaveVerbose(returner, "Angle", verbose);
        returner = EditObj.saveValue(returner, angle);

        returner = SaveVerbose(returner, "Color(r,g,b,a)", verbose);
        returner = EditObj.saveValue(returner, color.r);
        returner = EditObj.saveValue(returner, color.g);
        returner = EditObj.saveValue(returner, color.b);
        returner = EditObj.saveValue(returner, color.a);

        returner = SaveVerbose(returner, "Scale(x,y)", verbose);
        returner = EditObj.saveValue(returner, scale.x);
        returner = EditObj.saveValue(returner, scale.y);

        returner = SaveVerbose(returner, "AnimIndex", verbose);
        // An object with no animation saves 0.
        int currentAnimIndex = 0;
        if (currentAnimation != null)
        {
            currentAnimIndex = currentAnimation.AnimIndex();
        }
        else if (currentAnim != null)
        {
            currentAnimIndex = currentAnim.AnimIndex();
        }

        returner = EditObj.saveValue(returner, currentAnimIndex);

        return returner;
    }

    public virtual void EditorIncreaseSpawnCount()
    {
    }
    public virtual void EditorSetOnToggle()
    {
    }
    public virtual int EditorGetSpawnCount()
    {
        return 0;
    }
    public virtual bool EditorGetOnToggle()
    {
        return false;
    }

    public virtual void LoadLevelData(StringReader scanner, bool verbose)
    {
        // Reads the same sequence SaveEditorData writes, one line per value, with LoadVerbose
        // skipping each label; color is assigned without SetColor's alpha clamp.
        LoadVerbose(scanner, verbose);
        pos.x = LoadFloat(scanner);
        pos.y = LoadFloat(scanner);

        LoadVerbose(scanner, verbose);
        angle = LoadFloat(scanner);

        LoadVerbose(scanner, verbose);
        color.r = LoadFloat(scanner);
        color.g = LoadFloat(scanner);
        color.b = LoadFloat(scanner);
        color.a = LoadFloat(scanner);

        LoadVerbose(scanner, verbose);
        scale.x = LoadFloat(scanner);
        scale.y = LoadFloat(scanner);

        LoadVerbose(scanner, verbose);
        loadAnimIndex = LoadInt(scanner);

        // The index is played only when an animation exists; otherwise it stays in loadAnimIndex.
        if ((currentAnimation != null) || (currentAnim != null))
        {
            this.PlayAnim(loadAnimIndex, 1f);
        }

        //full standard load data for all game objects, the object specific stuff is loaded after this in the load for the object
 
    }

    protected static EditorButtonBase InternalInfoBoxPopulateBool(EditorButtonBase origButton, MenuBase pmenu, string newText, int index)
    {
        // These helpers use input types 0 for file, 1 int, 2 float, 3 text, 4 bool, 5 object link
        // and -1 for a non-toggling button. An existing button of the matching type is reused: it
        // is moved to the front of its own parent menu, renamed and shown. Anything else is
        // replaced by a new button from InternalInfoBoxPopulate.
        if ((origButton != null) && (origButton.inputType == 4))
        {
            //reassign the existing button
            origButton.GetParentMenu().addButtonToStart(origButton);
            origButton.SetButtonName(newText);
            origButton.active = true; //show it
            return origButton;
        }
        return InternalInfoBoxPopulate(pmenu, newText, index, 4);
    }

    protected static EditorButtonBase InternalInfoBoxPopulateFile(EditorButtonBase origButton, MenuBase pmenu, string newText, int index)
    {
        if ((origButton != null) && (origButton.inputType == 0))
        {
            //reassign the existing button
            origButton.GetParentMenu().addButtonToStart(origButton);
            origButton.SetButtonName(newText);
            origButton.active = true; //show it
            return origButton;
        }
        else
        {
            // A new file button starts with defaultInt -1 and runs FileBoxInitialize. The cast
            // holds because InternalInfoBoxPopulate builds an EditorButtonLoadInfo for type 0.
            EditorButtonBase newButton = InternalInfoBoxPopulate(pmenu, newText, index, 0);
            if (newButton != null)
            {
                EditorButtonLoadInfo loadButton = (EditorButtonLoadInfo)newButton;
                loadButton.defaultInt = -1;
                loadButton.FileBoxInitialize();

            }
            return newButton;
        }
    }

    protected static EditorButtonBase InternalInfoBoxPopulateFloat(EditorButtonBase origButton, MenuBase pmenu, string newText, int index)
    {
        if ((origButton != null) && (origButton.inputType == 2))
        {
            //reassign the existing button
            origButton.GetParentMenu().addButtonToStart(origButton);
            origButton.SetButtonName(newText);
            origButton.active = true; //show it
            return origButton;
        }
        return InternalInfoBoxPopulate(pmenu, newText, index, 2);
    }

    protected static EditorButtonBase InternalInfoBoxPopulateInt(EditorButtonBase origButton, MenuBase pmenu, string newText, int index)
    {
        if ((origButton != null) && (origButton.inputType == 1))
        {
            //reassign the existing button
            origButton.GetParentMenu().addButtonToStart(origButton);
            origButton.SetButtonName(newText);
            origButton.active = true; //show it
            return origButton;
        }
        return InternalInfoBoxPopulate(pmenu, newText, index, 1);
    }

    protected static EditorButtonBase InternalInfoBoxPopulateObjLink(EditorButtonBase origButton, MenuBase pmenu, string newText, int index, PigGameObj userParentObj)
    {
        if ((origButton != null) && (origButton.inputType == 5))
        {
            // A type 5 button with no linked parent is treated as absent, so a fresh one is built
            // and linked to userParentObj; a reused button keeps the linked object it already had.
            if (((EditorButtonInput)origButton).linkedParentObj == null)
            {
                origButton = null;
            }
        }

        if ((origButton != null) && (origButton.inputType == 5))
        {
            //reassign the existing button
            origButton.GetParentMenu().addButtonToStart(origButton);
            origButton.SetButtonName(newText);
            origButton.active = true; //show it
            return origButton;
        }
        else
        {
            EditorButtonBase newButton = InternalInfoBoxPopulate(pmenu, newText, index, 5);
            if (newButton != null)
            {
                EditorButtonInput inputButton = (EditorButtonInput)newButton;
                inputButton.linkedParentObj = userParentObj;
                inputButton.defaultInt = -1;

            }
            return newButton;
        }
    }

    private static EditorButtonBase InternalInfoBoxPopulateString(EditorButtonBase origButton, MenuBase pmenu, string newText, int index)
    {
        if ((origButton != null) && (origButton.inputType == 3))
        {
            //reassign the existing button
            origButton.GetParentMenu().addButtonToStart(origButton);
            origButton.SetButtonName(newText);
            origButton.active = true; //show it
            return origButton;
        }
        return InternalInfoBoxPopulate(pmenu, newText, index, 3);
    }

    protected static EditorButtonBase InternalInfoBoxPopulateText(EditorButtonBase origButton, MenuBase pmenu, string newText, int index)
    {
        if ((origButton != null) && (origButton.inputType == 3))
        {
            //reassign the existing button
            origButton.GetParentMenu().addButtonToStart(origButton);
            origButton.SetButtonName(newText);
            origButton.active = true; //show it
            return origButton;
        }
        return InternalInfoBoxPopulate(pmenu, newText, index, 3);
    }

    private static EditorButtonBase InternalInfoBoxPopulate(MenuBase pmenu, string newText, int index, int inputType)
    {
        // Type 0 builds an EditorButtonLoadInfo set up with EditorMenuMain.levelDir and the
        // extension "slv"; every other type builds an EditorButtonInput. Each actioner id is 500
        // plus the slot, so slot 3 gets 503. Types below 0 get a button that cannot be toggled,
        // and every new button is added to the front of pmenu.
        if (inputType > -1)
        {
            if (inputType == 0)
            {
                EditorButtonLoadInfo newButton = new EditorButtonLoadInfo(PigGameBase.mainSpriteImage, pmenu, newText, new FontDrawer(MidGame.spriteFontEditor),
                                                      new GenericButtonActioner(500 + index, 0), 0, 0, -1, EditorMenuMain.levelDir, "slv", "");

                newButton.toggleAvailable = true;
                newButton.isNewButton = true;
                newButton.inputType = inputType;
                //expander extras
                newButton.clickExpanderParentExpands = true;
                pmenu.addButtonToStart(newButton);
                return newButton;
            }
            else
            {
                EditorButtonInput newButton = new EditorButtonInput(PigGameBase.mainSpriteImage, pmenu, newText, new FontDrawer(MidGame.spriteFontEditor),
                                                      new GenericButtonActioner(500 + index, 0), 0, 0, -1);

                newButton.toggleAvailable = true;
                newButton.isNewButton = true;
                newButton.inputType = inputType;
                pmenu.addButtonToStart(newButton);
                return newButton;
            }
        }
        else
        {
            EditorButtonBase newButton = new EditorButtonInput(PigGameBase.mainSpriteImage, pmenu, newText, new FontDrawer(MidGame.spriteFontEditor),
                                                      new GenericButtonActioner(500 + index, 0), 0, 0, -1);
            newButton.toggleAvailable = false;
            newButton.isNewButton = true;
            newButton.inputType = inputType;
            pmenu.addButtonToStart(newButton);
            return newButton;
        }

    }

    public virtual bool CycleVariables(int arg0)
    {
        return false;
    }

    //for editor
    public EditorButtonBase[] InfoBoxPopulate(EditorButtonBase[] infoButtons, PigGameObj gameplayRefObj)
    {
        // infoButtons[0] must exist on entry, because its parent menu and expander position are
        // read first. Its toggle state and expander position are saved here and restored at the
        // end, so the box keeps its place and open state across rebuilds.
        MenuBase pmenu = infoButtons[0].getParentMenu();

        float storedExpanderTreePosX = infoButtons[0].expanderTreePos.x;
        float storedExpanderTreePosY = infoButtons[0].expanderTreePos.y;

        bool storedTogglePosition = false;

        //save the info button tree location
        if (infoButtons[0] != null)
        {
            storedTogglePosition = infoButtons[0].isToggledOn;
            infoButtons[0].Expander.active = false;
        }


        // Every old button is taken off the menu before the rebuild, and load buttons also get
        // removeButton, so only the slots re-added below appear.
        for (int i = 0; i < infoButtons.Length; i++)
        {
            if (infoButtons[i] != null)
            {
                if (infoButtons[i] is EditorButtonLoadInfo)
                {
                    infoButtons[i].removeButton();
                }
                pmenu.removeButton(infoButtons[i]);
            }
        }

        // Slots follow the EDITOR_ constants: 0 the Info header, 1 Name, 2 IdLevel as a
        // non-toggling button, 3 and 4 position as ints, 5 angle and 6 and 7 scale as floats.
        // infoIndex ends at 8 for InfoBoxPopulateExtra.
        infoIndex = 0;
        if (infoButtons[infoIndex] == null)
        {
            infoButtons[infoIndex] = new EditorButtonBase(PigGameBase.mainSpriteImage, pmenu, "Info", new FontDrawer(MidGame.spriteFontEditor),
                                                new GenericButtonActioner(500, 0), 0, 0, -1);
        }
        infoButtons[infoIndex].toggleAvailable = true;
        infoButtons[infoIndex].isNewButton = true;

        infoButtons[infoIndex].clickExpanderParentExpands = true;
        pmenu.addButtonToStart(infoButtons[infoIndex]);
        infoIndex += 1;
        infoButtons[infoIndex] = InternalInfoBoxPopulateText(infoButtons[infoIndex], pmenu, "Name", infoIndex);
        infoIndex += 1;
        if (infoButtons[infoIndex] == null)
        {
            infoButtons[infoIndex] = InternalInfoBoxPopulate(pmenu, "IdLevel", infoIndex, -1);
        }
        else
        {
            pmenu.addButtonToStart(infoButtons[infoIndex]);
        }
        infoButtons[infoIndex].active = true; //must be shown
        infoIndex += 1;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, "PosX", infoIndex);
        infoIndex += 1;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, "PosY", infoIndex);
        infoIndex += 1;
        infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex], pmenu, "Angle", infoIndex);
        infoIndex += 1;
        infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex], pmenu, "ScaleX", infoIndex);
        infoIndex += 1;
        infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex], pmenu, "ScaleY", infoIndex);
        infoIndex += 1;
        // Extra slots come from the object passed in, which may differ from this one. Hiding
        // starts wherever infoIndex is left, so an extra slot that does not advance infoIndex is
        // hidden again.
        gameplayRefObj.InfoBoxPopulateExtra(infoButtons, pmenu);

        //do not show the remaining buttons

        for (int i = infoIndex; i < infoButtons.Length; i++)
        {
            if (infoButtons[i] != null)
            {
                infoButtons[i].active = false;
            }
        }

        //attach the first button to the info button
        infoButtons[0].childInLine = infoButtons[1];
        infoButtons[1].parentInLine = infoButtons[0];

        //attach the remaining buttons to the expanded tree
        for (int i = 2; i < infoButtons.Length; i++)
        {
            if (infoButtons[i] != null)
            {
                infoButtons[i].prevInLine = infoButtons[i - 1];
                infoButtons[i].parentInLine = infoButtons[0];
            }
            if (infoButtons[i-1] != null)
            {
                infoButtons[i-1].nextInLine = infoButtons[i];
            }

        }

        infoButtons[0].InitExpander(storedExpanderTreePosX, storedExpanderTreePosY);
        infoButtons[0].isToggledOn = storedTogglePosition;
        return infoButtons;
    }

    public virtual EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        return infoButtons;
    }

    protected static void UpdateEditorBox(EditorButtonInput infoButton, int newInt)
    {
        // Text is refreshed only while the box is not being edited, so a value being typed is not
        // overwritten by the live one.
        if (infoButton.isToggledOn == false)
        {
            infoButton.SetNewText(newInt.ToString());
        }
        infoButton.active = true; //info buttons are hidden by the levelSelect object being deleted/defunct
    }

    protected static void UpdateEditorBox(EditorButtonInput infoButton, float newFloat)
    {
        if (infoButton.isToggledOn == false)
        {
            // Invariant culture keeps '.' as the decimal separator whatever the system locale.
            infoButton.SetNewText(newFloat.ToString(CultureInfo.InvariantCulture));
        }
        infoButton.active = true; //info buttons are hidden by the levelSelect object being deleted/defunct
    }

    protected static void UpdateEditorBox(EditorButtonInput infoButton, string newString)
    {
        if (infoButton.isToggledOn == false)
        {
            infoButton.SetNewText(newString);
        }
        infoButton.active = true; //info buttons are hidden by the levelSelect object being deleted/defunct
    }

    protected static void UpdateEditorBoxText(EditorButtonInput infoButton, string newString)
    {
        if (infoButton.isToggledOn == false)
        {
            infoButton.SetNewTextType(newString);
        }
        infoButton.active = true; //info buttons are hidden by the levelSelect object being deleted/defunct
    }

    protected static void UpdateEditorBox(EditorButtonInput infoButton, bool newBool)
    {
        if (infoButton.isToggledOn == false)
        {
            infoButton.SetNewText(newBool.ToString());
        }
        infoButton.active = true; //info buttons are hidden by the levelSelect object being deleted/defunct
    }

    protected static bool updateInfoButton = false;

    public virtual void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {

    }

    public virtual bool InfoBoxUpdate(EditorButtonBase[] infoButtons, PigGameObj gameplayRefObj)
    {
        // Refreshes slots 2 to 7 from this object, hides slot 8 onward, then lets gameplayRefObj
        // show and refresh its own slots; the casts require slots 2 to 7 to be input buttons. The
        // result is true while any slot from 1 up is hovered or being edited.
        bool changeMade = false;

        UpdateEditorBox((EditorButtonInput)(infoButtons[2]), idLevel);
        UpdateEditorBox((EditorButtonInput)(infoButtons[3]), (int)pos.x);
        UpdateEditorBox((EditorButtonInput)(infoButtons[4]), (int)pos.y);

        UpdateEditorBox((EditorButtonInput)(infoButtons[5]), angle);
        UpdateEditorBox((EditorButtonInput)(infoButtons[6]), scale.x);
        UpdateEditorBox((EditorButtonInput)(infoButtons[7]), scale.y);

        for (int i = 8; i < infoButtons.Length; i++)
        {
            if (infoButtons[i] != null)
            {
                infoButtons[i].active = false;
            }
        }

        if (gameplayRefObj != null)
        {
            gameplayRefObj.InfoBoxUpdateExtra(infoButtons);
        }

        for (int i = 1; i < infoButtons.Length; i++)
        {
            if (infoButtons[i] != null)
            {
                changeMade |= infoButtons[i].isSelected; //if mouse overed
                changeMade |= infoButtons[i].isToggledOn; //if being edited
            }
        }

        return changeMade;
    }

    public virtual void InfoBoxEditValue(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        // Cases follow the EDITOR_ slot indexes. 3 and 4 set position through the virtual Pos and
        // keep the other coordinate, 5 sets the angle, and 6 and 7 set the scale axes; other
        // numbers change nothing here. Position edits read whole numbers, matching the int
        // display.
        switch (functionNumber)
        {
            case 3:
                {
                    this.Pos((float)inputButton.GetInt(), this.pos.y);
                    break;
                }
            case 4:
                {
                    this.Pos(this.pos.x, (float)inputButton.GetInt());
                    break;
                }
            case 5:
                {
                    this.angle = (float)inputButton.GetFloat();                    
                    break;                   
                }
            case 6:
                {
                    this.scale.x = (float)inputButton.GetFloat();
                    break;
                }
            case 7:
                {
                    this.scale.y = (float)inputButton.GetFloat();
                    break;
                }
            default:
                {
                    break;
                }
        }
        if (gameplayRefObj != null)
        {
            // The extra handler is called with a null third argument.
            gameplayRefObj.InfoBoxEditValueExtra(functionNumber, inputButton, null);
        }
    }

    public virtual void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
    }



    public virtual void EditorCleanUp()
    {

    }

    //copy state
    public virtual void Copy(PigGameObj src)
    {
        // Position goes through the virtual Pos so overrides apply, while color and scale are
        // copied field by field. The animation index is copied only when both objects use the same
        // kind of animation, and it plays at speed 1.
        Pos(src.pos);
        angle = src.angle;
        color.r = src.color.r;
        color.g = src.color.g;
        color.b = src.color.b;
        color.a = src.color.a;
        scale.x = src.scale.x;
        scale.y = src.scale.y;

        //animation
        if ((currentAnimation != null) && (src.currentAnimation != null))
        {
            this.PlayAnim(src.currentAnimation.AnimIndex(), 1f);
        }
        else if ((currentAnim != null) && (src.currentAnim != null))
        {
            this.PlayAnim(src.currentAnim.AnimIndex(), 1f);
        }
        
    }
}
