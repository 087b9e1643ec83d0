/*
 * Runs a pooled enemy that walks along one of four screen directions, speeds up from rest, and
 * after a wall hit stops, waits and picks a new axis toward a target point lt. StaticLoad builds a
 * game pool and an editor pool of objMax instances, LaunchObj hands out a free instance, and
 * Launch resets it into STATE_TELEGRAPH, whose first gameplay Update turns the placed angle into a
 * direction. Every direction change goes through SetMoveDirection, which forces
 * STATE_READY_TO_ROLL; PlayAnimByState then sets aimDir, the body clip and the separately drawn
 * headAnim. WallTestAll probes ahead with two line casts. Wheat or brambles ahead start a timed
 * sight, crunch and eat sequence that bumps the stored block before the goat rolls on, while
 * player contact pushes players away and stuns the goat when the player is boosting.
 */
using UnityEngine;

public sealed class MobSpaceGoat : PillBugBase
{
	// States
    private const int STATE_EDIBLE_IN_SIGHT = 11;
    private const int STATE_CRUNCH = 12;
    private const int STATE_EATING = 13;
    private const int STATE_READY_TO_ROLL = 14;
    private const int STATE_HIT_WALL = 15;
    private const int STATE_START_MOVING = 16;
    private const int STATE_START_MOVING_UP = 17;
    private const int STATE_START_MOVING_DOWN = 18;
    private const int STATE_START_MOVING_LEFT = 20;
    private const int STATE_START_MOVING_RIGHT = 21;
    private const int STATE_TELEGRAPH = 22;
    /// <summary>
    /// STATE_NULL maps to the base idle state, and SetDeleted leaves a pooled goat in it.
    /// </summary>
    private const int STATE_NULL = BallObj.STATE_IDLE;

    private const int WORLD_FARM = PigGameObj.WORLD_TYPE_FARM;
    private const int SPECIAL_NONE = BallObj.ATTR_NONE;
	
	// Movement Direction
	private const int MOVING_UP = 0;
	/// <summary>
	/// Direction values double as indexes into headOfs, so they must stay within 0 to 3.
	/// </summary>
	private const int MOVING_DOWN = 1;
	private const int MOVING_LEFT = 2;
	private const int MOVING_RIGHT = 3;

    /// <summary>
    /// One sheet is shared by every instance; StaticLoad loads it before constructing the pools,
    /// because each instance's LoadContent cuts its clips from it.
    /// </summary>
    private static SpriteSheet spriteSheet = null;
    private static SpriteAnimShared[] spriteAnimShared = null;
    /// <summary>
    /// Animation slots come in blocks of ten per facing: side 0-6, up 10-16 and down 20-26, each
    /// with three body clips and four head clips. Left and right share the side block, and
    /// ANIMS_MAX sizes the anims array.
    /// </summary>
    const int ANIMS_MOVE_SIDE_BODY_STUNNED = 0;
    const int ANIMS_MOVE_SIDE_BODY_IDLE = 1;
    const int ANIMS_MOVE_SIDE_BODY_WALKING = 2;
    const int ANIMS_MOVE_SIDE_HEAD_NORM = 3;
    const int ANIMS_MOVE_SIDE_HEAD_CRUNCH = 4;
    const int ANIMS_MOVE_SIDE_HEAD_EATING = 5;
    const int ANIMS_MOVE_SIDE_HEAD_STUNNED = 6;

    const int ANIMS_MOVE_UP_BODY_STUNNED = 10;
    const int ANIMS_MOVE_UP_BODY_IDLE = 11;
    const int ANIMS_MOVE_UP_BODY_WALKING = 12;
    const int ANIMS_MOVE_UP_HEAD_NORM = 13;
    const int ANIMS_MOVE_UP_HEAD_CRUNCH = 14;
    const int ANIMS_MOVE_UP_HEAD_EATING = 15;
    const int ANIMS_MOVE_UP_HEAD_STUNNED = 16;

    const int ANIMS_MOVE_DOWN_BODY_STUNNED = 20;
    const int ANIMS_MOVE_DOWN_BODY_IDLE = 21;
    const int ANIMS_MOVE_DOWN_BODY_WALKING = 22;
    const int ANIMS_MOVE_DOWN_HEAD_NORM = 23;
    const int ANIMS_MOVE_DOWN_HEAD_CRUNCH = 24;
    const int ANIMS_MOVE_DOWN_HEAD_EATING = 25;
    const int ANIMS_MOVE_DOWN_HEAD_STUNNED = 26;

    const int ANIMS_MAX = 30;

    /// <summary>
    /// Head clip returned by PlayAnimExternal, updated in Update and drawn apart from the body at
    /// headOfs. It stays null until PlayAnimByState first runs, which Launch makes sure of.
    /// </summary>
    SpriteAnim headAnim = null;
    /// <summary>
    /// -1 means no direction yet. Launch sets it, and STATE_TELEGRAPH or PickStartDirection
    /// replaces it with a MOVING_* value.
    /// </summary>
    public int movingDir = -1;
    /// <summary>
    /// Nothing in this class assigns turnDir anything but 0, which equals MOVING_UP;
    /// AimAtTargetPickState reads it to break ties.
    /// </summary>
    int turnDir = 0;
    /// <summary>
    /// Head offsets from pos, indexed by MOVING_*: up sits 14 above, down 16 below, and left and
    /// right 36 to the side and 12 up. Draw scales them by the jiggle factor.
    /// </summary>
    Vec2[] headOfs = new Vec2[] { new Vec2(0f, -14f), new Vec2(0f, 16f), new Vec2(-36f, -12f), new Vec2(36f, -12f) };

    const int JIGGLE_STATE_UP = 0;
    const int JIGGLE_STATE_DOWN = 1;
    /// <summary>
    /// jiggleTimer counts up to jiggleTime (150) and then flips jiggleState; jiggleMag lerps
    /// between 1 and jiggleMagStart (0.5) to bob the head offset.
    /// </summary>
    float jiggleTimer = 0f;
    float jiggleTime = 150f;
    int jiggleState = 0;
    float jiggleMagStart = 0.5f;
    float jiggleMag = 1f;

    /// <summary>
    /// Each pool holds objMax goats, so at most 50 can be live in the game and 50 in the editor;
    /// LaunchObj returns null beyond that.
    /// </summary>
    public const int objMax = 50;
    /// <summary>
    /// objList only ever points at one of the two pools, and StaticLoad and LaunchObj repoint it as
    /// a side effect.
    /// </summary>
    private static MobSpaceGoat[] objList = null;
    private static MobSpaceGoat[] objListGame = null;
    private static MobSpaceGoat[] objListEditor = null;
    
    public float playSpeed = 1f;

    /// <summary>
    /// Waits in STATE_HIT_WALL, in the same units as perSecondStep: 100 after a broken block,
    /// otherwise startUpTime, 1000.
    /// </summary>
    float brokeBlockWaitTime = 100f;
    float startUpTime = 1000f;
    float decelMag = 0.0005f;
    /// <summary>
    /// Scalar speed along aimDir. Every SetMoveDirection zeroes it, so each new direction starts
    /// from rest.
    /// </summary>
    float currSpeed = 0f;
    Vec2 pushVec = new Vec2();
    Vec2 aimDir = new Vec2();
    static float slowJiggleMod = 0.15f;
    static float newShadowOfs = 16f;
    float aimAngle = 0f;
    float fireOfs = 50f;
    /// <summary>
    /// Added per step unit until flySpeed is reached: going from 0 to 0.2 takes 0.2 / 0.0012, about
    /// 167 step units.
    /// </summary>
    static float accelDrive = 0.0012f;
    static float defaultScale = 2.5f;
    /// <summary>
    /// Wall normal from the last hit. Zero means none, which makes AimAtTargetPickState steer
    /// straight toward lt instead of turning off a wall.
    /// </summary>
    Vec2 lastNormalHit = new Vec2();
    Vec2 lastPosHit = new Vec2(0f);
    /// <summary>
    /// 10000 is 100 units squared, so a hit closer than 100 units to the previous one counts as a
    /// repeat.
    /// </summary>
    float lastPosHitDistSquared = 10000f;
	static float attackTargetRange = 64f;
	/// <summary>
	/// Number of consecutive repeat hits, counted by CheckHitPosAndSeekNewTarget.
	/// </summary>
	int hitChanceSeekNewTarget = 0;
	float turnTime = 1000f;
	static float playerHitTime = 1000f;
	static float stunnedTime = 5000f;
	static float edibleWaitTime = 500f;
	static float eatingWaitTime = 1500f;
	/// <summary>
	/// longTurnCheck is static, and static initializers run before any instance initializer, so
	/// this timer already gets 2000.
	/// </summary>
	DelayTimer lookForTurnTimer = new DelayTimer(MobSpaceGoat.longTurnCheck);
	static float longTurnCheck = 2000f;
	static float ShortTurnCheck = 350f;
	DelayTimer targetTestTimer = new DelayTimer(500f);
	DelayTimer playerAcquiredTimer = new DelayTimer(3000f);
	DelayTimer pillbugHitTimer = new DelayTimer(3000f);
	bool playerIsTarget = false;
	WallBreakableBlock storedEdible = null;
	
    /// <summary>
    /// Sets fixed tuning for each pooled instance. hitWidthHalf 30 gives hitWidthSquared 900.
    /// StaticLoad runs this before LoadContent.
    /// </summary>
    public MobSpaceGoat()
    {
        classType = 137;

        soundMaxDist = 1000f;

        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 30;
        hitHeightHalf = 30;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;
        worldType = WORLD_FARM;
        suctionBallMag = 0f;
		flySpeed = 0.2f;
		wallHitSpeedBounce = 0.25f;
		
		ballThrowSpeedBase = 0.15f;
        ballThrowSpeedAdd = 0.15f;	
		
		needsEditorAngleArrow = true;
        editorCanRotate = true;
    }

    /// <summary>
    /// The only path for changing direction: it stores the new direction and forces
    /// STATE_READY_TO_ROLL, so the entry code reruns even while already rolling. That entry code
    /// resets speed and velocity and picks clips for the new direction.
    /// </summary>
    public void SetMoveDirection(int newDirection)
    {
		movingDir = newDirection;
		ForceSetState(STATE_READY_TO_ROLL);
    }

    /// <summary>
    /// Clearing currentState to -1 defeats the same-state guard in SetState, so a state can be
    /// re-entered and its entry code run again.
    /// </summary>
    public void ForceSetState(int newState)
    {
        currentState = -1;
        SetState(newState);
    }
	
	/// <summary>
	/// Entry actions run only on a real change of state. Base SetState runs first, and the switch
	/// then reads the new currentState.
	/// </summary>
	public override void SetState(int newState)
    {
        if (currentState != newState)
        {
            base.SetState(newState);

            switch (currentState)
            {
                // States that aren't supered don't need switch / case
                // Base SetState() should be called first, then your stuff
                // If it gets moved into switch / case, make sure things don't break when
                // setting an object state to itself.
                case(STATE_PLAYER_HIT):
                    // Velocity is not cleared here, so the knock-back that PlayerTestAll adds just
                    // before this call survives and decays in Update.
                    PlayAnimByState(STATE_PLAYER_HIT, movingDir, playSpeed);
                    FlashEffects(pos);
                    if (OnScreen())PigGameObj.PlaySound(MidGame.BUG_BUMPED_SOUND);
                    break;

                case (STATE_START_MOVING):
                    // Stops the goat dead and restarts the long turn timer. Sound volume falls off
                    // with camera distance up to soundMaxDist, 1000.
                    float hitVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                    if (OnScreen())PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, hitVolume);
                    vel.set(0f);
					lookForTurnTimer.reset(longTurnCheck);
                    break;

                case (STATE_HIT_WALL):
                    float moveVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                    if (OnScreen()) PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, moveVolume);
                    vel.set(0f);
					lookForTurnTimer.reset(longTurnCheck);
                    break;

                case (STATE_READY_TO_ROLL):
					// With no direction yet, PickStartDirection calls SetMoveDirection, which
					// re-enters this case with movingDir set. This outer pass then repeats the
					// reset and the animation with that direction.
					if (movingDir == -1)
					{
						PickStartDirection();
					}
					
					// With currSpeed at zero, Update's acceleration branch rebuilds vel from
					// aimDir starting at rest.
					currSpeed = 0f;
					vel.set(0f);
					PlayAnimByState(STATE_READY_TO_ROLL, movingDir, playSpeed);
                    break;
					
				// The goat stands still while it eats, and WallTestAll is skipped for all three
				// eating states.
				case (STATE_EDIBLE_IN_SIGHT):
                    currSpeed = 0f;
					vel.set(0f);
					PlayAnimByState(STATE_EDIBLE_IN_SIGHT, movingDir, playSpeed);
                    break;

				case (STATE_CRUNCH):
					currSpeed = 0f;
					vel.set(0f);
					PlayAnimByState(STATE_CRUNCH, movingDir, playSpeed);
                    break;

				case (STATE_EATING):
                    currSpeed = 0f;
					vel.set(0f);
					PlayAnimByState(STATE_EATING, movingDir, playSpeed);
                    break;
					
				// These ids never last: SetMoveDirection at once forces STATE_READY_TO_ROLL in
				// their place.
				case (STATE_START_MOVING_UP):
					SetMoveDirection(MOVING_UP);
					break;
					
				case (STATE_START_MOVING_DOWN):
					SetMoveDirection(MOVING_DOWN);
					break;
					
				case (STATE_START_MOVING_LEFT):
					SetMoveDirection(MOVING_LEFT);
					break;
					
				case (STATE_START_MOVING_RIGHT):
					SetMoveDirection(MOVING_RIGHT);
					break;
			}
			
			// aimAngle is refreshed after every change because PlayAnimByState may just have
			// changed aimDir, and WallTestAll rotates its probe lines by this angle.
			aimAngle = MathHelp.VectorToAng(aimDir);
        }
    }

    /// <summary>
    /// Creates the sheet and both pools only on the first call. Every call marks all 2 × objMax
    /// instances deleted, so a new level starts with empty pools.
    /// </summary>
    public static void StaticLoad()
    {
        if(spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/levelobjs.png");
        }

        if(objListGame == null)
        {
            objListGame = new MobSpaceGoat[objMax];
            for(int q = 0; q < objListGame.Length; q++)
            {
                objListGame[q] = new MobSpaceGoat();
                objListGame[q].LoadContent();
            }

            objListEditor = new MobSpaceGoat[objMax];
            for (int q = 0; q < objListEditor.Length; q++)
            {
                objListEditor[q] = new MobSpaceGoat();
                objListEditor[q].LoadContent();
            }
        }

        // Ends with objList pointing at the editor pool; LaunchObj repoints it before each use.
        objList = objListGame;
        for(int q = 0; q < objList.Length; q++)
        {
            objList[q].SetDeleted();            
        }

        objList = objListEditor;
        for (int q = 0; q < objList.Length; q++)
        {
            objList[q].SetDeleted();
        }
    }

    /// <summary>
    /// Cuts each clip from 32-pixel cells at row yOfs, starting at column xOfs, xLength frames
    /// long, with xOfs advancing by each clip's length. On row 38 the side clips take columns 48,
    /// 49-50, 51-53, 54, 55-56, 57-59 and 60, so the first clip starts at pixel (1536, 1216).
    /// </summary>
    public override void LoadContent()
    {
        int cellSize = 32;
        int i = ANIMS_MOVE_SIDE_BODY_STUNNED;
        this.cellWidth = cellSize;
        this.cellHeight = cellSize;

        int yOfs = 38;
        int xOfs = 48;
        int xLength = 1;        

        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 2;
        i = ANIMS_MOVE_SIDE_BODY_IDLE;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 3;
        i = ANIMS_MOVE_SIDE_BODY_WALKING;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 1;        
        i = ANIMS_MOVE_SIDE_HEAD_NORM;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 2;
        i = ANIMS_MOVE_SIDE_HEAD_CRUNCH;
        // Crunch clips are the only ones that don't loop, so headAnim.AnimDone can end
        // STATE_CRUNCH in Update.
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, false, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 3;
        i = ANIMS_MOVE_SIDE_HEAD_EATING;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 1;        
        i = ANIMS_MOVE_SIDE_HEAD_STUNNED;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);

        // The down row, 39, starts at column 47 and has a four-frame walk: 47, 48-49, 50-53. Its
        // head clips therefore start at column 54, like the side row.
        yOfs += 1;
        xOfs = 47;
        xLength = 1;
        i = ANIMS_MOVE_DOWN_BODY_STUNNED;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 2;        
        i = ANIMS_MOVE_DOWN_BODY_IDLE;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 4;
        i = ANIMS_MOVE_DOWN_BODY_WALKING;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 1;
        i = ANIMS_MOVE_DOWN_HEAD_NORM;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 2;
        i = ANIMS_MOVE_DOWN_HEAD_CRUNCH;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, false, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 3;
        i = ANIMS_MOVE_DOWN_HEAD_EATING;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 1;        
        i = ANIMS_MOVE_DOWN_HEAD_STUNNED;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);

        // The up row, 40, starts at column 45 with a four-frame idle and a four-frame walk, which
        // also brings its head clips to column 54.
        yOfs += 1;
        xOfs = 45;
        xLength = 1;
        i = ANIMS_MOVE_UP_BODY_STUNNED;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 4;        
        i = ANIMS_MOVE_UP_BODY_IDLE;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 4;
        i = ANIMS_MOVE_UP_BODY_WALKING;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 1;
        i = ANIMS_MOVE_UP_HEAD_NORM;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 2;
        i = ANIMS_MOVE_UP_HEAD_CRUNCH;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, false, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 3;
        i = ANIMS_MOVE_UP_HEAD_EATING;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);
        xOfs += xLength;
        xLength = 1;        
        i = ANIMS_MOVE_UP_HEAD_STUNNED;
        anims[i] = new SpriteAnim(spriteAnimShared[i], i, true, spriteSheet, cellWidth, cellHeight, 0, new Point(xOfs * cellSize, yOfs * cellSize), xLength, animTimePerFrame);

        //Idle
        PlayAnim(ANIMS_MOVE_UP_BODY_IDLE, playSpeed);
        
        // Launch overwrites this position. An origin of 0.5 centres the sprite on pos.
        pos.x = 600f;
        pos.y = 600f;
        Scale(defaultScale);
        origin.set(0.5f);
    }

    /// <summary>
    /// Maps a state and a MOVING_* value to one body clip on the object and one head clip in
    /// headAnim, and sets aimDir for that direction. Only the READY_TO_ROLL case uses walking
    /// bodies and resets the scale. Any state or direction outside the listed cases, -1 included,
    /// changes nothing.
    /// </summary>
    public void PlayAnimByState(int checkState, int checkDirection, float playSpeed)
    {
        switch (checkState)
        {
            case STATE_READY_TO_ROLL:
                switch (checkDirection)
                {
					case MOVING_UP:
						aimDir.set(0f, -1f);
                        PlayAnim(ANIMS_MOVE_UP_BODY_WALKING, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_UP_HEAD_NORM, playSpeed);
                        Scale(defaultScale);
						break;
						
                    case MOVING_DOWN:
						aimDir.set(0f, 1f);
                        PlayAnim(ANIMS_MOVE_DOWN_BODY_WALKING, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_DOWN_HEAD_NORM, playSpeed);
                        Scale(defaultScale);
						break;
						
					case MOVING_LEFT:
						aimDir.set(-1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_WALKING, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_NORM, playSpeed);
                        // Left reuses the side clips, mirrored by a negative x scale.
                        // Scale(defaultScale) in the other three rolling cases undoes the mirror.
                        Scale(-defaultScale, defaultScale);
						break;
						
					case MOVING_RIGHT:
						aimDir.set(1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_WALKING, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_NORM, playSpeed);
                        Scale(defaultScale);
						break;
                }
				break;
				
            // Sight, crunch, eat and stun keep the current scale, so a goat facing left stays
            // mirrored while it eats or is stunned.
            case STATE_EDIBLE_IN_SIGHT:
                switch (checkDirection)
                {

					case MOVING_UP:
						aimDir.set(0f, -1f);
                        PlayAnim(ANIMS_MOVE_UP_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_UP_HEAD_NORM, playSpeed);
						break;
						
                    case MOVING_DOWN:
						aimDir.set(0f, 1f);
                        PlayAnim(ANIMS_MOVE_DOWN_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_DOWN_HEAD_NORM, playSpeed);
						break;
						
					case MOVING_LEFT:
						aimDir.set(-1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_NORM, playSpeed);
						break;
						
					case MOVING_RIGHT:
						aimDir.set(1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_NORM, playSpeed);
						break;
                }
				break;
				
            case STATE_CRUNCH:
                switch (checkDirection)
                {

					case MOVING_UP:
						aimDir.set(0f, -1f);
                        PlayAnim(ANIMS_MOVE_UP_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_UP_HEAD_CRUNCH, playSpeed);
						break;
						
                    case MOVING_DOWN:						
						aimDir.set(0f, 1f);
                        PlayAnim(ANIMS_MOVE_DOWN_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_DOWN_HEAD_CRUNCH,playSpeed);
						break;
						
					case MOVING_LEFT:
						aimDir.set(-1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_CRUNCH, playSpeed);
						break;
						
					case MOVING_RIGHT:
						aimDir.set(1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_CRUNCH, playSpeed);
						break;
                }
				break;
				
            case STATE_EATING:
                switch (checkDirection)
                {

					case MOVING_UP:
						aimDir.set(0f, -1f);
                        PlayAnim(ANIMS_MOVE_UP_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_UP_HEAD_EATING, playSpeed);
						break;
						
                    case MOVING_DOWN:
						aimDir.set(0f, 1f);
                        PlayAnim(ANIMS_MOVE_DOWN_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_DOWN_HEAD_EATING,playSpeed);
						break;
						
					case MOVING_LEFT:
						aimDir.set(-1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_EATING, playSpeed);
						break;
						
					case MOVING_RIGHT:
						aimDir.set(1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_IDLE, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_EATING, playSpeed);
						break;
                }
				break;
				
			case STATE_PLAYER_HIT:
                switch (checkDirection)
                {
					case MOVING_UP:
						aimDir.set(0f, -1f);
                        PlayAnim(ANIMS_MOVE_UP_BODY_STUNNED, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_UP_HEAD_STUNNED, playSpeed);
						break;
						
                    case MOVING_DOWN:
						aimDir.set(0f, 1f);
                        PlayAnim(ANIMS_MOVE_DOWN_BODY_STUNNED, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_DOWN_HEAD_STUNNED, playSpeed);
						break;
						
					case MOVING_LEFT:
						aimDir.set(-1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_STUNNED, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_STUNNED, playSpeed);
						break;
						
					case MOVING_RIGHT:
						aimDir.set(1f, 0f);
                        PlayAnim(ANIMS_MOVE_SIDE_BODY_STUNNED, playSpeed);
                        headAnim = PlayAnimExternal(ANIMS_MOVE_SIDE_HEAD_STUNNED, playSpeed);
						break;
                }
				break;
        }
    }

    /// <summary>
    /// Picks the pool for the editor or the game, then takes the first goat that is deleted and
    /// that the level accepts (GetNewPillBugObj returns 0 or more). It launches that goat at the
    /// given position and returns it, or returns null when no slot qualifies.
    /// </summary>
    public static MobSpaceGoat LaunchObj(Vec2 newSpawnPos)
    {
        if(PigGameBase.editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }

        for (int q = 0; q < objList.Length; q++)
        {
            if (objList[q].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[q]) >= 0)
            {
                objList[q].Launch(newSpawnPos);
                return objList[q];
            }
        }

        return null;
    }

    /// <summary>
    /// Always uses the game pool. Launch zeroes angle, so the angle read from level data is saved
    /// and put back afterward; STATE_TELEGRAPH later turns it into the start direction.
    /// </summary>
    public static MobSpaceGoat LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        objList = objListGame;

        for (int q = 0; q < objList.Length; q++)
        {
            if (objList[q].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[q]) >= 0)
            {
                objList[q].LoadLevelData(scanner, verbose);
                float loadedAngle = objList[q].angle;
                objList[q].Launch(objList[q].pos);
                objList[q].angle = loadedAngle;
                return objList[q];
            }
        }

        return null;
    }
	/// <summary>
	/// Tries right, left and up in that order and takes the first clear one, falling back to down
	/// without a test. aimDir is set before each test because TestSideMove starts its line behind
	/// the goat along aimDir.
	/// </summary>
	private void PickStartDirection()
	{
		scrapVec1.set(0f);
		SeekNewTarget(scrapVec1);
		aimDir.set(1f, 0f);
		if (TestSideMove(2f, 0f))
        {
            SetMoveDirection(MOVING_RIGHT);
			return;
		}
		aimDir.set(-1f, 0f);
		if (TestSideMove(-2f, 0f))
        {
            SetMoveDirection(MOVING_LEFT);
			return;
        }
		aimDir.set(0f, -1f);
		if (TestSideMove(0f, -2f))
        {
            SetMoveDirection(MOVING_UP);
			return;
        }
		aimDir.set(0f, 1f);
        SetMoveDirection(MOVING_DOWN);
	}

    /// <summary>
    /// Resets per-spawn state on a pooled instance. It ends in STATE_TELEGRAPH with movingDir -1.
    /// The right-facing animation call only gives the body and headAnim a clip before the first
    /// Update.
    /// </summary>
    public void Launch(Vec2 newPos)
    {
        specialAttribute = SPECIAL_NONE;

        Spawn();

        partType = -1;
        pos.set(newPos);
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        stuckInsideSameCount = 0;
        hadPlayerCollision = false;		
		turnDir = 0;
		// A far-off value, so the first wall hit never counts as a repeat in
		// CheckHitPosAndSeekNewTarget.
		lastPosHit.set(999999f);
		lastNormalHit.set(0f);
        hitChanceSeekNewTarget = 0;
        playerIsTarget = false;
		playerAcquiredTimer.reset();
		lookForTurnTimer.reset(longTurnCheck);
		lookForTurnTimer.reset();
        lastHitPillBug = null;
        storedEdible = null;

        movingDir = -1;

        CollOn(true);

        vel.set(0f);
		aimDir.set(1f, 0f);

        // kh and oldVel are the restore point that HitWallBounce returns to when the goat starts
        // inside a wall.
        kh.set(pos);
        lastSpawnPos.set(pos);
        oldVel.set(vel);

        SetState(STATE_TELEGRAPH);
		PlayAnimByState(STATE_READY_TO_ROLL, MOVING_RIGHT, playSpeed);
		angle = 0f;
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet,
            cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// The goat can never be eaten.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    /// <summary>
    /// Any positive damage is reported as taken, but only player boost damage changes the state, to
    /// the stun. Zero or negative damage returns false.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (damageInfo.damageAmount > 0)
        {			
            if(damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_PLAYER_BOOST))
            {
                SetState(STATE_PLAYER_HIT);
            }

            return true;
        }

        return false;
    }

	/// <summary>
	/// Checks whether a side step is clear. The line starts 25 units behind kh along aimDir and
	/// runs dir × (hitWidthHalf − 5) from there, so a dir of 2 gives a 50-unit line. For kh
	/// (100,100), aimDir (1,0) and dir (0,−2) it tests (75,100) to (75,50). It returns true only
	/// when nothing is hit, and it overwrites the shared lineStartPos and lineEndPos.
	/// </summary>
	private bool TestSideMove(float dirX, float dirY)
    {
        PigGameObj.lineStartPos.set(aimDir);
        PigGameObj.lineStartPos.multiply(-25f);
        PigGameObj.lineStartPos.add(kh);
        PigGameObj.lineEndPos.set(dirX, dirY);
        PigGameObj.lineEndPos.multiply(hitWidthHalf - 5);
        PigGameObj.lineEndPos.add(PigGameObj.lineStartPos);
        PigGameObj hitObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags,
            EditObj.WALL_WHEAT_CLASS, -1, -1);
        PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 1f);
        if (hitObj != null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Puts lt 500 units past pos on the side facing away from lastTarget. For example, at pos
    /// (100,0) with lastTarget (0,0), lt moves to (600,0). It replaces lt, so lt ends up at
    /// pos + 500 × dir. If pos equals lastTarget, nothing changes.
    /// </summary>
    private void SeekNewTarget(Vec2 lastTarget)
    {
        PigGameObj.scrapVec1.set(pos);
        PigGameObj.scrapVec1.subtract(lastTarget);
        if (!PigGameObj.scrapVec1.isZero())
        {
            PigGameObj.scrapVec1.normalize();
            float extraSeekDist = 300f;
            PigGameObj.scrapVec1.multiply(extraSeekDist + 200f);
            lt.set(pos);
            lt.add(PigGameObj.scrapVec1);
            playerIsTarget = false;
        }		
    }

    /// <summary>
    /// Counts wall hits that land within 100 units of the previous hit. After Launch, hits at
    /// (0,0), (50,0) and (60,0) give counts 0, 1 and 2. At 2 the third close hit sends lt 500 units
    /// away from the hit point. The counter is not cleared, so a fourth close hit seeks again.
    /// </summary>
    private void CheckHitPosAndSeekNewTarget(Vec2 thisHitPos)
    {
        float dist = thisHitPos.distanceSquared(lastPosHit);
        if (dist < lastPosHitDistSquared)
        {
            hitChanceSeekNewTarget++;
        }
        else
        {
            hitChanceSeekNewTarget = 0;
        }

        if (hitChanceSeekNewTarget > 1)
        {
            SeekNewTarget(thisHitPos);
        }
        lastPosHit.set(thisHitPos);
    }

    /// <summary>
    /// Runs at most once per pillbugHitTimer period (3000). It records the unit vector from the
    /// other bug to this one as the hit normal and, if the goat is rolling, switches it to
    /// STATE_HIT_WALL, so the next pick turns off that normal. Equal positions are ignored and
    /// leave the timer as it was.
    /// </summary>
    public override void OtherPillbugHit(PillBugBase otherPillbug)
    {
        if (pillbugHitTimer.isReady())
        {
            PigGameObj.scrapVec1.set(pos);
            PigGameObj.scrapVec1.subtract(otherPillbug.pos);
            if (!PigGameObj.scrapVec1.isZero())
            {
                lastNormalHit.set(PigGameObj.scrapVec1);
                lastNormalHit.normalize();
				WallHitStateCheck();
                pillbugHitTimer.reset();
            }
        }
    }

    /// <summary>
    /// The timer gains half a step at rest plus up to one more step at flySpeed. At full speed with
    /// a step of 16 it gains 24 per call and flips on the 7th call. The up phase lerps jiggleMag
    /// from 1 down to 0.5 and the down phase back up, giving a triangle wave.
    /// </summary>
    private void UpdateJiggleAnims(float timestep)
    {
        jiggleTimer += 0.5f * timestep + (timestep * currSpeed / flySpeed);
        if (jiggleTimer > jiggleTime)
        {
            jiggleTimer = 0f;
            if (jiggleState == JIGGLE_STATE_UP)
            {
                jiggleState = JIGGLE_STATE_DOWN;
            }
            else
            {
                jiggleState = JIGGLE_STATE_UP;
            }
        }

        if (jiggleState == JIGGLE_STATE_UP)
        {
            jiggleMag = MathHelp.Lerp(1f, jiggleMagStart, jiggleTimer / jiggleTime);
        }
        else
        {
            jiggleMag = MathHelp.Lerp(jiggleMagStart, 1f, jiggleTimer / jiggleTime);
        }
    }
    /// <summary>
    /// Skipped while stunned. For each live, colliding, non-ghosting player it tests two circles of
    /// radius hitWidthHalf plus the player's half-width. The body circle sits at pos, and the head
    /// circle sits 45 units ahead along aimDir and counts only in STATE_CRUNCH. The separation
    /// vectors from the player, scaled to the touching distance, are averaged into normalVec.
    /// </summary>
    public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
        if (currentState != STATE_PLAYER_HIT)
        {
            for (int q = 0; q < playerListCurr; q++)
            {
                Player thisPlayer = playerList[q];

                if (thisPlayer != null && thisPlayer.CollOn() && !thisPlayer.IsGhosting() && !thisPlayer.Deleted())
                {
                    CollHelp.finalCollHit.Reset();

                    pushVec.set(0f);
                    normalVec.set(0f);
                    int finalCount = 0;

                    //Body
                    PigGameObj.scrapVec1.set(pos);
                    PigGameObj.scrapVec1.subtract(thisPlayer.pos);
                    float dist = hitWidthHalf + thisPlayer.hitWidthHalf;
                    // A zero separation is skipped because it can't be normalised into a
                    // direction.
                    if (PigGameObj.scrapVec1.length() < dist && !PigGameObj.scrapVec1.isZero())
                    {
                        PigGameObj.scrapVec1.normalize();
                        PigGameObj.scrapVec1.multiply(dist);
                        normalVec.add(PigGameObj.scrapVec1);
                        PigGameObj.scrapVec1.add(thisPlayer.pos);

                        finalCount++;
                        pushVec.add(PigGameObj.scrapVec1);
                    }

                    //Head
                    PigGameObj.scrapVec1.set(aimDir);
                    PigGameObj.scrapVec1.multiply(45f);
                    PigGameObj.scrapVec1.add(pos);
                    PigGameObj.scrapVec1.subtract(thisPlayer.pos);
                    dist = hitWidthHalf + thisPlayer.hitWidthHalf;
                    if (PigGameObj.scrapVec1.length() < dist && !PigGameObj.scrapVec1.isZero() && currentState == STATE_CRUNCH)
                    {
                        PigGameObj.scrapVec1.normalize();
                        PigGameObj.scrapVec1.multiply(dist);
                        normalVec.add(PigGameObj.scrapVec1);
                        PigGameObj.scrapVec1.add(thisPlayer.pos);

                        finalCount++;
                        pushVec.add(PigGameObj.scrapVec1);
                    }

                    if (finalCount > 0)
                    {
                        pushVec.multiply(1f / (float)finalCount);
                        normalVec.multiply(1f / (float)finalCount);

                        if (!normalVec.isZero())
                        {
                            DamageInfo.staticDamage.Clear();
                            DamageInfo.staticDamage.instigator = this;
                            DamageInfo.staticDamage.attackDir.set(normalVec);
                            DamageInfo.staticDamage.damageAmount = 1;
                            DamageInfo.staticDamage.damageType = DamageInfo.DAMAGE_TYPE_BUMP;

                            // A boosting player knocks the goat along the normal at a random speed
                            // in [0.25, 0.5), using the constructor's wallHitSpeedBounce of 0.25,
                            // and stuns it.
                            if (thisPlayer.IsBoostingAttack())
                            {
                                normalVec.normalize();
                                normalVec.multiply(wallHitSpeedBounce + ((float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));
                                vel.add(normalVec);
                                SetState(STATE_PLAYER_HIT);
                            }

                            // The player is pushed the opposite way at its own random speed in the
                            // same range, whether or not it was boosting.
                            normalVec.normalize();
                            normalVec.multiply(-(wallHitSpeedBounce + ((float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce)));
                            thisPlayer.AddExternalVelocity(normalVec);
                        }
                    }
                }
            }            
        }
    }

    /// <summary>
    /// Being barfed on only makes effects; the state stays as it was.
    /// </summary>
    public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
    {
        HitByBarfMakeFX();
    }

    /// <summary>
    /// Skipped during sight, crunch and eat, so the block being eaten isn't hit again. Two lines
    /// run from the last position kh to points ahead of pos at pos plus (hitWidthHalf,
    /// ±hitWidthHalf / 2), rotated by aimAngle; before rotation that is (30, 15) and (30, −15).
    /// </summary>
    public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
    {
        if(currentState != STATE_EDIBLE_IN_SIGHT &&
            currentState != STATE_CRUNCH &&
            currentState != STATE_EATING)
        {
            // Test center
            PigGameObj.lineStartPos.set(kh);
            PigGameObj.lineEndPos.set(hitWidthHalf, 0f);
            PigGameObj.scrapVec1.set(0f, hitWidthHalf * 0.5f);
            MathHelp.RotateVector(PigGameObj.lineEndPos, aimAngle);
            MathHelp.RotateVector(PigGameObj.scrapVec1, aimAngle);
            PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
            PigGameObj.lineEndPos.add(pos);
            // This cast passes 0 where the recast below passes collIgnoreFlags. A space-break wall
            // the probe starts inside goes on the ignore list. Wheat ahead starts eating, and
            // anything else is cast again before it can count as brambles or a wall.
            PigGameObj hitObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos,
                collHitFlags, 0, -1, -1, -1);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 0.3f);
            if (hitObj != null)
            {
                if (CollHelp.resultCollHit.startInside)
                {
                    PigGameObj otherObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
                    if (otherObj.classType == EditObj.WALL_SPACEBREAK_CLASS)
                    {
                        AddToIgnoreList(otherObj);
                    }
                }
                else if(hitObj is WallWheat)
                {
                    SetState(STATE_EDIBLE_IN_SIGHT);
                    // Stored here so that STATE_CRUNCH can bump this block once its clip ends.
                    storedEdible = (WallBreakableBlock)hitObj;
                }
                else
                {
                    hitObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos,
                        collHitFlags, collIgnoreFlags, -1, -1, -1);
                    if (hitObj != null)
                    {
						if (hitObj is WallBrambles)
						{
							SetState(STATE_EDIBLE_IN_SIGHT);
							storedEdible = (WallBreakableBlock)hitObj;
							lastNormalHit.set(CollHelp.finalCollHit.normal);
						}
                        else
                        {							
                            lastNormalHit.set(CollHelp.finalCollHit.normal);
							// After a block was broken the goat does not bounce. It keeps going at
							// 65% of its speed (0.2 becomes 0.13) and clears the flag.
							if (brokeBlock)
                            {
                                float brokeBlockSpeedPercent = 0.65f;
                                currSpeed = currSpeed * brokeBlockSpeedPercent;
                                brokeBlock = false;
                            }
                            else
                            {
                                HitWallBounce(CollHelp.finalCollHit);
                                CheckHitPosAndSeekNewTarget(CollHelp.finalCollHit.pos);
                            }						
							FlashEffects(CollHelp.finalCollHit.pos);
						}
                    }
                }
            }

			//Left

			PigGameObj.lineEndPos.set(hitWidthHalf, 0f);
            // Reuses lineStartPos, still kh, from the first probe. Unlike the first probe, a
            // conveyor the line starts inside falls through to the wheat and wall checks, and a
            // broken block does not skip the bounce.
            PigGameObj.scrapVec1.set(0f, hitWidthHalf * 0.5f);
            MathHelp.RotateVector(PigGameObj.lineEndPos, aimAngle);
            MathHelp.RotateVector(PigGameObj.scrapVec1, aimAngle);
            PigGameObj.lineEndPos.subtract(PigGameObj.scrapVec1);
            PigGameObj.lineEndPos.add(pos);
            hitObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, -1, -1, -1);
            PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.6f, 0f);
            if (hitObj != null)
            {
                if (CollHelp.resultCollHit.startInside && hitObj.classType != EditObj.WALL_CONVEYOR_CLASS)
                {
                    PigGameObj otherObj = (PigGameObj)CollHelp.resultCollHit.gameObj;
                    if (otherObj.classType == EditObj.WALL_SPACEBREAK_CLASS)
                    {
                        AddToIgnoreList(otherObj);
                    }
                }
				else if(hitObj is WallWheat)
                {
                    SetState(STATE_EDIBLE_IN_SIGHT);
                    storedEdible = (WallBreakableBlock)hitObj;
                }
                else
                {
                    hitObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, collIgnoreFlags, -1, -1, -1);
                    if (hitObj != null)
                    {
						if (hitObj is WallBrambles)
						{
							SetState(STATE_EDIBLE_IN_SIGHT);
							storedEdible = (WallBreakableBlock)hitObj;
							lastNormalHit.set(CollHelp.finalCollHit.normal);
						}
                        else
                        {
                            lastNormalHit.set(CollHelp.finalCollHit.normal);
							HitWallBounce(CollHelp.finalCollHit);
                            CheckHitPosAndSeekNewTarget(CollHelp.finalCollHit.pos);
							FlashEffects(CollHelp.finalCollHit.pos);
						}
                    }
                }
            }
		}
    }
	
	/// <summary>
	/// Only the rolling states go to STATE_HIT_WALL; stunned, waiting and eating goats keep their
	/// state.
	/// </summary>
	private void WallHitStateCheck()
	{
		if (currentState == STATE_READY_TO_ROLL ||
			currentState == STATE_START_MOVING_LEFT ||
			currentState == STATE_START_MOVING_RIGHT ||
			currentState == STATE_START_MOVING_UP ||
			currentState == STATE_START_MOVING_DOWN)
		{
			SetState(STATE_HIT_WALL);
		}
	}

    /// <summary>
    /// Reads CollHelp.finalCollHit and PigGameObj.lineEndPos, so it must follow the cast that
    /// filled them. Only the first call in a frame moves the goat; later calls in that frame snap
    /// pos back to kh. Update clears hadWallCollision at the start of each gameplay frame.
    /// </summary>
    public override void HitWallBounce(CollHit collHit)
    {
        if (!hadWallCollision)
        {
            targetTestTimer.reset();
			if (CollHelp.finalCollHit.startInside)
            {
                // On the first frame stuck inside, the goat goes back to kh and stops. While it
                // stays stuck, Update stops refreshing kh and oldVel, so each further stuck frame
                // restores that same spot and the old velocity.
                if (stuckInsideSameCount == 0 && !hadPlayerCollision)
                {
                    stuckInsideSameCount++;
                    pos.set(kh);
                    vel.set(0f);
					WallHitStateCheck();
                }
                else
                {
                    pos.set(kh);
                    vel.set(oldVel);
                }
            }
            else
            {
                // Moves pos by the gap from the probe tip to the hit point, which pulls the tip
                // back onto the wall. A tip at (130,15) with a hit at (120,15) moves the goat 10
                // units left.
                pushVec.set(CollHelp.finalCollHit.pos);
                pushVec.subtract(PigGameObj.lineEndPos);
                pos.add(pushVec);
                vel.set(0f);
                WallHitStateCheck();
            }
        }
        else
        {
            pos.set(kh);
        }
		hadWallCollision = true;
    }

    /// <summary>
    /// Always reports that no player was hit.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
        return false;
    }

    /// <summary>
    /// Drops the block reference and the state before the base delete, so a reused pool slot holds
    /// no block from its last use.
    /// </summary>
    public override void SetDeleted()
    {
        storedEdible = null;
        SetState(STATE_NULL);
        base.SetDeleted();
    }

    /// <summary>
    /// Picks the next axis and returns true when it set one. After a broken block it keeps going
    /// along the sign of aimDir and always returns true. With no wall normal, or when
    /// CheckForEdibles asks, it heads along the larger axis of lt − pos if TestSideMove finds that
    /// way clear; for (−200, 50) it tests left only. Otherwise it turns at a right angle to the
    /// last normal.
    /// </summary>
    private bool AimAtTargetPickState(bool passFromSeek)
    {
		if (brokeBlock)
        {
            brokeBlock = false;
            if (aimDir.x > 0f)
            {
                SetMoveDirection(MOVING_RIGHT);
                return true;
            }
            else if (aimDir.x < 0f)
            {
                SetMoveDirection(MOVING_LEFT);
                return true;
            }
            else if(aimDir.y > 0f)
            {
                SetMoveDirection(MOVING_DOWN);
                return true;
            }
            else
            {
                SetMoveDirection(MOVING_UP);
                return true;
            }
        }
        else
        {
            PigGameObj.scrapVec1.set(lt);
            PigGameObj.scrapVec1.subtract(pos);
            if (lastNormalHit.isZero() || passFromSeek)
            {
                if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
                {
                    if (PigGameObj.scrapVec1.x > 0f)
                    {
                        if (TestSideMove(2f, 0f))
                        {
                            SetMoveDirection(MOVING_RIGHT);
                            return true;
                        }
                    }
                    else if (TestSideMove(-2f, 0f))
                    {
                        SetMoveDirection(MOVING_LEFT);
                        return true;
                    }
                }
                else
                {
                    if (PigGameObj.scrapVec1.y > 0f)
                    {
                        if (TestSideMove(0f, 2f))
                        {
                            SetMoveDirection(MOVING_DOWN);
                            return true;
                        }
                    }
                    else if (TestSideMove(0f, -2f))
                    {
                        SetMoveDirection(MOVING_UP);
                        return true;
                    }
                }
            }
            else
            {
				//Hit on X has bounce in y
                if (Mathf.Abs(lastNormalHit.x) > Mathf.Abs(lastNormalHit.y))
                {
					// A mostly horizontal normal turns the goat vertical. up holds the +y test and
					// selects MOVING_DOWN, and down holds the −y test and selects MOVING_UP.
					// turnDir is always 0 (MOVING_UP), so when both sides are clear the +y flag is
					// dropped and the goat goes MOVING_UP.
					bool up = TestSideMove(0f, 2f);
					bool down = TestSideMove(0f, -2f);
					if (up && down)
					{
						int rand = CalnoLioBase.Rand.Next(30);
						if (turnDir == MOVING_UP)
						{
							up = false;
						}
						else if (turnDir == MOVING_DOWN)
						{
							down = false;
						}
					}

					if (up)
                    {
                        SetMoveDirection(MOVING_DOWN);
                        return true;
                    }
                    else if (down)
                    {
                        SetMoveDirection(MOVING_UP);
                        return true;
                    }
                    else
                    {
                        // With both sides blocked it reverses along x, yet still reaches return
                        // false, so the Update caller also runs SeekNewTarget.
                        if (aimDir.x > 0f)
                        {
                            SetMoveDirection(MOVING_LEFT);
                        }
                        else
                        {
                            SetMoveDirection(MOVING_RIGHT);
                        }
                    }
                }
                else
                {
					// A mostly vertical normal turns the goat horizontal. When both sides are
					// clear, left wins, because turnDir never equals MOVING_LEFT or MOVING_RIGHT.
					bool left = TestSideMove(-2f, 0f);
					bool right = TestSideMove(2f, 0f);
					if (left && right)
					{
						if (turnDir == MOVING_LEFT)
						{
							left = false;
						}
						if (turnDir == MOVING_RIGHT)
						{
							right = false;
						}
					}
					if (left)
					{
						SetMoveDirection(MOVING_LEFT);
						return true;
					}
					else if (right)
					{
						SetMoveDirection(MOVING_RIGHT);
						return true;
					}
					else
					{
						// With both sides blocked it reverses along y and returns false, as in the
						// x case.
						if (aimDir.y > 0f)
						{
							SetMoveDirection(MOVING_UP);
						}
						else
						{
							SetMoveDirection(MOVING_DOWN);
						}
					}
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the closest matching wall object within 256 units. Idle wheat, or any other object the
    /// search returns, becomes lt, and the goat aims at it with passFromSeek true. Returns true
    /// whenever lt was set, even if no clear direction was found.
    /// </summary>
    private bool CheckForEdibles()
    {
        bool checkBools = false;
        PigGameObj hitObj = MidGame.CurrentLevel().CircleHitClosestWallObjs(pos, 256f, collHitFlags, -1, -1, EditObj.WALL_WHEAT_CLASS, -1);
        if (hitObj != null)
        {
            if(hitObj is WallWheat)
            {
                if(hitObj.currentState == WallWheat.STATE_IDLE)
                {
                    lt.set(hitObj.pos);
                    AimAtTargetPickState(true);
                    checkBools = true;
                }
            }
			else
			{
				lt.set(hitObj.pos);
				AimAtTargetPickState(true);
                checkBools = true;
			}
        }
        return checkBools;
    }

    /// <summary>
    /// Makes a random side turn across the current axis. Rand.Next(30) gives 0 to 29: 0-9 tries up
    /// or left, 10-19 tries down or right, and 20-29 never turns. A blocked side also means no
    /// turn.
    /// </summary>
    private bool CheckToTurnTests()
    {
		if (Mathf.Abs(aimDir.x) > Mathf.Abs(aimDir.y))
		{
			int randNum = CalnoLioBase.Rand.Next(30);
			bool up = randNum < 10 && TestSideMove(0f, -2f);
			bool down = randNum >= 10 && randNum < 20 && TestSideMove(0f, 2f);
			if (up)
			{
				SetMoveDirection(MOVING_UP);
				return true;
			}
			else if (down)
			{
				SetMoveDirection(MOVING_DOWN);
				return true;
			}
		}
		else
		{
			int randNum = CalnoLioBase.Rand.Next(30);
			bool left = randNum < 10 && TestSideMove(-2f, 0f);
			bool right = randNum >= 10 && randNum < 20 && TestSideMove(2f, 0f);
			if (left)
			{
				SetMoveDirection(MOVING_LEFT);
				return true;
			}
			else if (right)
			{
				SetMoveDirection(MOVING_RIGHT);
				return true;
			}
		}

        return false;
    }

    /// <summary>
    /// The step is the frame step times lm. The base update is skipped in the editor, but the
    /// timers and headAnim always tick, and collRect is refreshed at the end even when gameplay is
    /// not running.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {
        float perSecondStep = frameTime.GetStep() * lm;
        if (!(PigGameBase.editorActive ))
        {   base.Update(frameTime);
        }
        targetTestTimer.update(perSecondStep);
		playerAcquiredTimer.update(perSecondStep);
        pillbugHitTimer.update(perSecondStep);
        // headAnim must be set already, which Launch makes sure of through PlayAnimByState.
        headAnim.Update(frameTime);
        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            currentStateTime += perSecondStep;

            //Update collisions
            if (!hadWallCollision)
            {
                stuckInsideSameCount = 0;
            }
            else
            {
                hadWallCollision = false;
            }
            hadPlayerCollision = false;
            if (stuckInsideSameCount == 0)
            {
                // Snapshots the position and velocity before moving, but only while not stuck, so
                // HitWallBounce has a spot outside the wall to return to.
                kh.set(pos);
                oldVel.set(vel);
            }
            pos.add(perSecondStep * vel.x, perSecondStep * vel.y);

            //Accel
            switch (currentState)
            {
				// Runs once: it points lt at the nearest player and turns the placed angle into a
				// start direction, and that leaves this state.
				case (STATE_TELEGRAPH):
					targetPlayer = MidGame.ClosestCurrentPlayer(pos);
					lt.set(targetPlayer.getTargetingPos());
					
					// Brings a negative angle back into 0-360, but gives up after 10 turns. A goat
					// spawned without level data has angle 0, so this picks MOVING_RIGHT.
					for (int q = 0; angle < 0f && q < 10; q++)
						angle += 360f;
					
					// [0,90) gives right, [90,180) down, [180,270) left and the rest up, so −45
					// becomes 315 and goes up. angle is then zeroed, so the sprite draws
					// unrotated.
					if (angle < 90f)
					{
						SetMoveDirection(MOVING_RIGHT);
					}
					else if (angle < 180f)
					{
						SetMoveDirection(MOVING_DOWN);
					}
					else if (angle < 270f)
					{
						SetMoveDirection(MOVING_LEFT);
					}
					else
					{
						SetMoveDirection(MOVING_UP);
					}
					angle = 0f;
					
					break;

                case (STATE_START_MOVING_LEFT):
                case (STATE_START_MOVING_RIGHT):
                case (STATE_START_MOVING_UP):
                case (STATE_START_MOVING_DOWN):
                case (STATE_READY_TO_ROLL):
                    // vel is rebuilt from aimDir only while speeding up; once at flySpeed it is
                    // left as it is.
                    if (currSpeed < flySpeed)
                    {
                        currSpeed += (perSecondStep * accelDrive);
                        if (currSpeed > flySpeed)
                        {
                            currSpeed = flySpeed;
                        }
                        vel.set(aimDir);
                        vel.multiply(currSpeed);
                    }
                    UpdateJiggleAnims(perSecondStep);
					
					// Each turn check first looks for edibles; if one is found, the next check
					// comes after 350. Otherwise it rolls for a random side turn: a turn waits
					// 2000 again, and a miss resets with 0.
					lookForTurnTimer.update(perSecondStep);
					if (lookForTurnTimer.isReady())
					{
						if (!CheckForEdibles())
						{
							if (CheckToTurnTests())
							{
								lookForTurnTimer.reset(longTurnCheck);
							}
							else
							{
								lookForTurnTimer.reset(0f);
							}
						}
						else
						{
							lookForTurnTimer.reset(ShortTurnCheck);
						}
					}
                    WatchBounds();
                    break;

                case (STATE_START_MOVING):
                    // The held states jiggle at 15% rate and, after their wait, ask
                    // AimAtTargetPickState for an axis. If it fails, lt moves to 500 units past
                    // pos on the side away from the old lt, ready for the next try.
                    UpdateJiggleAnims(perSecondStep * slowJiggleMod);
                    if (currentStateTime > playerHitTime)
                    {
                        if (!AimAtTargetPickState(false))
                        {
                            SeekNewTarget(lt);
                        }
                    }

                    WatchBounds();
                    break;

                case (STATE_PLAYER_HIT):
                    // The knock-back decays by decelMag per step unit, and the stun lasts
                    // stunnedTime, 5000.
                    vel.x = MathHelp.Decel(vel.x, perSecondStep, decelMag);
                    vel.y = MathHelp.Decel(vel.y, perSecondStep, decelMag);
                    UpdateJiggleAnims(perSecondStep * slowJiggleMod);

                    if (currentStateTime > stunnedTime)
                    {
                        if (!AimAtTargetPickState(false))
                        {
                            SeekNewTarget(lt);
                        }
                    }

                    WatchBounds();
                    break;

                case (STATE_START_UP):
                    UpdateJiggleAnims(perSecondStep * slowJiggleMod);
                    if(currentStateTime > startUpTime)
                    {
                        if (!AimAtTargetPickState(false))
                        {
                            SeekNewTarget(lt);
                        }
                    }
                    WatchBounds();
                    break;

                case (STATE_HIT_WALL):
                    UpdateJiggleAnims(perSecondStep * slowJiggleMod);
                    // A broken block cuts the wait from 1000 to 100.
                    if ((brokeBlock && currentStateTime > brokeBlockWaitTime) || currentStateTime > startUpTime)
                    {
                        if (!AimAtTargetPickState(false))
                        {
                            SeekNewTarget(lt);
                        }
                    }
                    WatchBounds();
                    break;

				case (STATE_EDIBLE_IN_SIGHT):
                    UpdateJiggleAnims(perSecondStep * slowJiggleMod);
                    if(currentStateTime > edibleWaitTime)
                    {
                        SetState(STATE_CRUNCH);
                    }
                    break;
				
				case (STATE_CRUNCH):
                    UpdateJiggleAnims(perSecondStep * slowJiggleMod);
                    // Waits for the crunch clip, which doesn't loop, then bumps the stored block
                    // and starts eating. storedEdible was set in WallTestAll together with
                    // STATE_EDIBLE_IN_SIGHT.
                    if(headAnim.AnimDone())
                    {
                        storedEdible.BallBumped(this);
                        SetState(STATE_EATING);
                    }
                    break;
				
				case (STATE_EATING):
                    UpdateJiggleAnims(perSecondStep * slowJiggleMod);
                    if(currentStateTime > eatingWaitTime)
                    {
                        // Going back to READY_TO_ROLL with the kept movingDir sets off in the same
                        // direction, from rest.
                        SetState(STATE_READY_TO_ROLL);
                    }
                    break;
            }

            //Speed cap
            if (currSpeed > suckInSpeedMax)
            {
                // Clamps the speed to suckInSpeedMax and rescales vel to match.
                currSpeed = suckInSpeedMax;
                vel.normalize();
                vel.multiply(currSpeed);
            }
            
        }
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    /// <summary>
    /// Fills the shared FxInfoPack and spawns three flashes: pale yellow at 0.7 alpha, growing from
    /// scale 2 to 3, spread over a 50 by 50 range around startPos.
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
    /// Draws once per frame. Side and down views put the head over the body; the up view draws the
    /// head first so the body covers it. Head offsets scale by 0.25 × jiggleMag + 0.9, from 1.025
    /// to 1.15, so a right-facing head at (36, −12) lands as far as (41.4, −13.8). The up view uses
    /// a base of 0.75 instead, giving 0.875 to 1.
    /// </summary>
    public override void Draw()
    {
        if (!drawComplete)
        {
            float jiggerHeadMag = (0.25f * jiggleMag) + 0.9f;
			
			if (movingDir == MOVING_LEFT ||
				movingDir == MOVING_RIGHT)
			{
				currentAnim.ClampFrameNum();
				currentAnim.Draw(pos, angle, origin, scale, color, 0);
				
				PigGameObj.scrapDrawVec1.set(headOfs[movingDir]);
				PigGameObj.scrapDrawVec1.multiply(jiggerHeadMag);
				PigGameObj.scrapDrawVec1.add(pos);
				headAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
			}
			else if (movingDir == MOVING_UP)
			{
				PigGameObj.scrapDrawVec1.set(headOfs[movingDir]);
				PigGameObj.scrapDrawVec1.multiply((jiggleMag * 0.25f) + 0.75f);
				PigGameObj.scrapDrawVec1.add(pos);
				headAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
				
				currentAnim.Draw(pos, angle, origin, scale, color, 0);
			}
			else
			{
				currentAnim.ClampFrameNum();
				currentAnim.Draw(pos, angle, origin, scale, color, 0);
				
				PigGameObj.scrapDrawVec1.set(headOfs[MOVING_DOWN]);
				PigGameObj.scrapDrawVec1.multiply(jiggerHeadMag);
				PigGameObj.scrapDrawVec1.add(pos);
				headAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, scale, color, 0);
			}

            // Debug overlay: a line from the goat to lt and a small square at lt.
            PigGameBase.debugDraw.DrawLine(pos, lt, 0f, 1f, .5f);
            PigGameBase.debugDraw.DrawRect(lt, 10f, 10f, 0f, 0f, 1f, .5f);
            drawComplete = true;
		}
    }

    /// <summary>
    /// The empty override means the goat draws no shadow.
    /// </summary>
    public override void DrawShadow()
    {
    }
}
