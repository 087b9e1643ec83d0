/*
 * Defines a breakable wall block in three sizes whose break threshold (5, 10 or 25) is compared
 * against the player's size, a snake's segment count or certain damage flags. Instances come from
 * two fixed pools of 1800, one for gameplay and one for the editor, which StaticLoad builds once.
 * LaunchObj picks a pool, claims the first deleted slot the current level accepts and calls
 * Launch, which sets the shape, the collision box and an optional ball effect held inside. Update
 * drives a bump shake and a three-state pulse, and Draw applies the shake only while drawing and
 * swaps shut and open frames by player size. Explode spawns chunks and flashes and, for blocks
 * holding balls, four balls through SpawnSomeBalls.
 */
using UnityEngine;
using System.IO;

public sealed class WallSpaceBigBlock : WallBreakableBlock
{
	/// <summary>
	/// One sprite set shared by every instance and both pools. StaticLoad creates it only while it
	/// is still null.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	/// <summary>
	/// Shape animation indices. Each size has a shut and an open variant, and the small and medium
	/// sizes also have see-through variants used when the block holds balls. The big size has only
	/// solid frames. Indices 1 to 3 are not named here; StaticLoad fills them with the ball icons.
	/// </summary>
	public const int ANIMS_SOLID_SHUT = 0;
	public const int ANIMS_SOLID_OPEN = 6;
	public const int ANIMS_TRANS_SHUT = 7;
	public const int ANIMS_TRANS_OPEN = 8;
	public const int ANIMS_SOLID_SHUT_MED = 9;
	public const int ANIMS_SOLID_OPEN_MED = 10;
	public const int ANIMS_TRANS_SHUT_MED = 11;
	public const int ANIMS_TRANS_OPEN_MED = 12;
	public const int ANIMS_SOLID_SHUT_BIG = 13;
	public const int ANIMS_SOLID_OPEN_BIG = 14;
	/// <summary>
	/// First of the number animations. Draw plays ANIMS_NUM_1 + diff - 1, so with diff 1 to 9 it
	/// plays animations 15 to 23, and with diff 10 it plays animation 24, the wider cell.
	/// </summary>
	public const int ANIMS_NUM_1 = 15;
	public const int ANIMS_MAX = 26;

	public const int objMax = 1800;
	/// <summary>
	/// Points at whichever pool was selected last. The static queries read it as it stands, so
	/// their results depend on the previous LaunchObj or StaticLoad call.
	/// </summary>
	public static WallSpaceBigBlock[] objList;
	private static WallSpaceBigBlock[] objListGame; 
	private static WallSpaceBigBlock[] objListEditor; 

	/// <summary>
	/// Shared start frame counter. Each Launch takes the current value and then advances it,
	/// wrapping at the animation's frame count, so that blocks launched one after another start on
	/// different frames.
	/// </summary>
	private static int nextAnimFrame = 0;
	/// <summary>
	/// Number of balls each ball-holding block releases when it breaks. The ball counts reported by
	/// the static queries are built from this value as well.
	/// </summary>
	private static int ballsLaunchedMax = 4;
	
	private int shapeType;
    private SpriteAnimation ballInsideAnim;
	private SpriteAnimation numAnim;

	private const int PULSE_STATE_GROW = 0;
	private const int PULSE_STATE_SHRINK = 1;
	private const int PULSE_STATE_OFF = 2;
	private const int PULSE_STATE_MAX = 3;

	/// <summary>
	/// Cycles grow, shrink, off, then grow again, one step each time pulseTimer fires in Update.
	/// Launch starts it at a random state.
	/// </summary>
	private int pulseState;

	private float totalTime;
	/// <summary>
	/// Cooldown between bump reactions in PlayerBumped. It only reacts when this timer is ready,
	/// and resetting it starts a new wait.
	/// </summary>
	private DelayTimer bumpTimer = new DelayTimer(1500); 
	private DelayTimer pulseTimer = new DelayTimer(4000); 

	/// <summary>
	/// True when the shake runs along x and false when it runs along y. PlayerBumped sets it from
	/// whichever axis has the larger offset to the player.
	/// </summary>
	private bool shakeSide;
	private float shakeSpeed = 0.06f; //speed of shake decay
	private float shakeSize = 15; //factor
	private Vec2 shakePos = new Vec2();

	/// <summary>
	/// Holds the unshaken position while Draw temporarily adds shakePos to pos. Draw puts pos back
	/// from it at the end.
	/// </summary>
	private Vec2 oldPos = new Vec2();

	/// <summary>
	/// The three allowed break thresholds. CycleAnim, LaunchObj, EditorDraw and the editor clamp
	/// use only these values.
	/// </summary>
	private const int maxSize = 25;
	private const int midSize = 10;
	private const int minSize = 5;

	/// <summary>
	/// Info box slots for the three extra editor values. InfoBoxUpdateExtra and
	/// InfoBoxEditValueExtra find the buttons at these indices.
	/// </summary>
	public const int EDITOR_HAS_BALLS = 8;
	public const int EDITOR_BALL_TYPE = 9;
	public const int EDITOR_BREAK_SIZE = 10;

	public float playSpeed = 1f/24;

	/// <summary>
	/// Size a breaker must reach. It starts at the smallest threshold, and LoadLevelData,
	/// CycleAnim, editor edits and Copy overwrite it.
	/// </summary>
	private int breakSize = minSize;

	public WallSpaceBigBlock() 
	{
		// These 32-pixel defaults are only a start. LoadContent doubles the hit extents to match
		// its scale of 2, and Launch overwrites all four extents for the chosen shape.
		cellWidth = 32;
		cellHeight = 32; 
		hitWidthHalf = 16;
		hitHeightHalf = 16; 
		worldType = 1;

		breakable = true;
		cancelsBoostOnTouch = false;

		collFlags = 71;
	}
    
    /// <summary>
    /// Must run before any LaunchObj. It builds the sprite set and both pools only on the first
    /// call. Every call then marks all 3600 instances deleted, which frees them for reuse. The call
    /// ends with objList pointing at the editor pool.
    /// </summary>
    public static void StaticLoad()
    {
	    if(spriteAnimSet == null)
	    {
	        // The sprite set holds ANIMS_MAX (26) slots. The small and medium shapes use 32-pixel
	        // cells and the big shapes use 64-pixel cells. In CycleAnim a slot that is never given
	        // data here stays null and is skipped.
	        spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);
	        int size = 32;
	        int cellWidth = size;
	        int cellHeight = size;
	        spriteAnimSet.InitAnimData(ANIMS_SOLID_SHUT, true, cellWidth, cellHeight, new Point(12, 16), 1);
	        spriteAnimSet.InitAnimData(ANIMS_SOLID_OPEN, true, cellWidth, cellHeight, new Point(13, 16), 1);
	        spriteAnimSet.InitAnimData(ANIMS_TRANS_SHUT, true, cellWidth, cellHeight, new Point(14, 16), 1);
	        spriteAnimSet.InitAnimData(ANIMS_TRANS_OPEN, true, cellWidth, cellHeight, new Point(15, 16), 1);

	        spriteAnimSet.InitAnimData(ANIMS_SOLID_SHUT_MED, true, cellWidth, cellHeight, new Point(10, 17), 1);
	        spriteAnimSet.InitAnimData(ANIMS_SOLID_OPEN_MED, true, cellWidth, cellHeight, new Point(11, 17), 1);
	        spriteAnimSet.InitAnimData(ANIMS_TRANS_SHUT_MED, true, cellWidth, cellHeight, new Point(12, 17), 1);
	        spriteAnimSet.InitAnimData(ANIMS_TRANS_OPEN_MED, true, cellWidth, cellHeight, new Point(13, 17), 1);

	        cellWidth = 64;
	        cellHeight = 64;
	        spriteAnimSet.InitAnimData(ANIMS_SOLID_SHUT_BIG, true, cellWidth, cellHeight, new Point(5, 9), 1);
	        spriteAnimSet.InitAnimData(ANIMS_SOLID_OPEN_BIG, true, cellWidth, cellHeight, new Point(6, 9), 1);

	        int halfSize = 16;

	        cellWidth = halfSize;
	        cellHeight = halfSize;
	        // The small 16-pixel cells hold the ball-inside icons. EditorDraw plays these at
	        // ballType+1, so ball types 0..2 map to animations 1..3.
	        spriteAnimSet.InitAnimData(1, true, cellWidth, cellHeight, new Point(26*halfSize, 2*halfSize), 1);
	        spriteAnimSet.InitAnimData(3, true, cellWidth, cellHeight, new Point(30*halfSize, 8*halfSize), 1);
	        spriteAnimSet.InitAnimData(2, true, cellWidth, cellHeight, new Point(31*halfSize, 8*halfSize), 1);

	        // The number cells sit side by side in one strip starting at this pixel offset. Nine
	        // cells 32 wide and 48 tall go to animations 15 to 23, and then a 48-wide cell goes to
	        // animation 24.
	        int xOfs = 1184;
	        int yOfs = 2000;
	        cellWidth = halfSize*2;
	        cellHeight = halfSize*3;
	        for (int k = 1; k <= 9; k++)
	        {
	            spriteAnimSet.InitAnimData(ANIMS_NUM_1+k-1, false, new Point(xOfs, yOfs), 1, cellWidth, cellHeight);
	            xOfs += cellWidth;
	        }
	        cellWidth = halfSize*3;
	        spriteAnimSet.InitAnimData(24, false, new Point(xOfs, yOfs), 1, cellWidth, cellHeight);
	        xOfs += cellWidth;
	    }
        
        // Both pools are created together, so one null check covers both. LoadContent parks each
        // new instance at its off-play position before first use.
        if (objListGame == null) 
        {
            objListGame = new WallSpaceBigBlock[objMax];
            for (int i=0; i< objListGame.Length; i++) 
            {
	            objListGame[i] = new WallSpaceBigBlock();
                objListGame[i].LoadContent();
            }
            objListEditor = new WallSpaceBigBlock[objMax];
            for (int i=0; i< objListEditor.Length; i++) 
            {
				objListEditor[i] = new WallSpaceBigBlock();
                objListEditor[i].LoadContent();
            }
        }
		objList = objListGame;

		for (int i=0; i< objList.Length; i++) 
		{
			objList[i].SetDeleted();
		}
		objList = objListEditor;

		for (int i=0; i< objList.Length; i++) 
		{
			objList[i].SetDeleted();
		}
    }
    
    /// <summary>
    /// Editor shape cycling across sizes. A positive dir steps small to medium to big and back to
    /// small. Any other dir steps the other way. Each step also sets the matching breakSize. For
    /// example, from index 7 (see-through small) a forward step lands on 9 with breakSize 10. The
    /// loop moves on again while the target slot is null, trying at most ANIMS_MAX times. The
    /// method returns the final index.
    /// </summary>
    public override int CycleAnim(int dir)
    {
		int currFrame = currentAnimation.AnimIndex();

		bool found = false;
		for(int i = 0, len = ANIMS_MAX; !found && i < len; i++)
		{
			if(dir > 0)
			{
				if(currFrame < 9) 
				{
					currFrame = 9;
					breakSize = midSize;
				}
				else if(currFrame < 13) 
				{
					currFrame = 13;
					breakSize = maxSize;
				}
				else 
				{
					currFrame = 0;
					breakSize = minSize;
				}
			}
			else
			{
				if(currFrame >= 13) 
				{
					currFrame = 9;
					breakSize = midSize;
				}
				else if(currFrame >= 9)
				{
					currFrame = 0;
					breakSize = minSize;
				}
				else 
				{
					currFrame = 13;
					breakSize = maxSize;
				}
			}
			
			if(spriteAnimSet.animations[currFrame] != null)
			{
				found = true;
				PlayAnim(currFrame, currentAnimation.GetPlaySpeed());
			}
		}
		return currFrame;
    }

	public int GetBreakSize()
	{
		return breakSize;
	}

	/// <summary>
	/// Scans the currently selected pool from currIndex onward. It returns the index of the first
	/// live block on the current level that holds ball type 0 or 1, or -1 if there is none. Passing
	/// the last result plus one continues the scan.
	/// </summary>
	public static int GetFirstBalls(int currIndex)
	{
		for (int i=currIndex; i< objList.Length; i++) 
		{
			if(objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				if(objList[i].hasBalls)
				{
					if(objList[i].ballType == 0 || objList[i].ballType == 1)
					{
						return i;
					}
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Only ball types 0 and 1 count. A block holding type 2 reports zero here, as does a block
	/// with no balls.
	/// </summary>
	public override int GetBallCount()
	{
		if(hasBalls)
		{
			if(ballType == 0 || ballType == 1)
				return ballsLaunchedMax;
		}
		return 0;
	}

	/// <summary>
	/// Reduces the ball count to 0 or 1 per block, so that a sum over blocks counts blocks rather
	/// than balls.
	/// </summary>
	public override int GetBallCountForArrow()
	{
		if(GetBallCount() >= 1)
		{
			return 1;
		}
		
		return 0;
	}
    
    /// <summary>
    /// Number of live blocks on the current level that hold ball type 0 or 1. It counts one per
    /// block, using GetBallCountForArrow.
    /// </summary>
    public static int ActiveYellowBallCount()
    {
        int activeCount = 0;
        for (int i=0; i< objList.Length; i++) 
        {
		    if(objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
		    {
		        activeCount += objList[i].GetBallCountForArrow();
		    }
        }
        return activeCount;
    }

	/// <summary>
	/// Counts the same blocks as ActiveYellowBallCount and multiplies by ballsLaunchedMax. For
	/// example, three qualifying blocks give 3 × 4 = 12.
	/// </summary>
	public static int ActiveBallCount()
	{
		int activeCount = 0;
		for (int i=0; i< objList.Length; i++) 
		{
			if(objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				if(objList[i].hasBalls)
				{
					if(objList[i].ballType == 0 || objList[i].ballType == 1)
					{
						activeCount++;
					}
				}
			}
		}
		return (activeCount*ballsLaunchedMax);
	}

	/// <summary>
	/// Called once per pool instance by StaticLoad. It moves the instance to the parked position,
	/// sets scale 2 and centre origin, and scales the hit extents from 16 to 32.
	/// </summary>
	public override void LoadContent()
	{
		pos.x = 800; //deleted pos
		pos.y = 800;
		scale.set(2f);
		origin.set(.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// Brings a pooled instance to life: Spawn, then the shape animation, position and angle.
	/// currentAnimation gets three sprites. Draw uses sprite 1 for the shadow, sprite 0 for the
	/// block and sprite 2 for the pulse overlay. Separate one-sprite animations are created for the
	/// editor icon and the number.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();
		shapeType = newShapeType;
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);

        pos.set(spawnPos);
        oldPos.set(spawnPos);
        angle = newAngle;

		// Takes the shared start frame and advances it. For example, with a four-frame animation,
		// consecutive launches start on frames 0, 1, 2, 3, 0 and so on.
		SetAnimFrame(nextAnimFrame);

		nextAnimFrame++;
		if(nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}

		currentAnimation.CreateSprites(3);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
        currentAnimation.SetupSprite(2, false, origin, 1, pos, angle, scale, color);

		ballInsideAnim = spriteAnimSet.NewAnimation(1, animTimePerFrame, playSpeed);
		ballInsideAnim.CreateSprites(1);
        ballInsideAnim.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

		numAnim = spriteAnimSet.NewAnimation(ANIMS_NUM_1, animTimePerFrame, playSpeed);
		numAnim.CreateSprites(1);
        numAnim.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

		// The pulse timer and pulse state are randomised so that neighbouring blocks do not pulse
		// in step.
		pulseTimer.RandomizeInternalTimer();
		pulseState = CalnoLioBase.Rand.Next(PULSE_STATE_MAX);

		//hitRect
		if(shapeType == ANIMS_SOLID_SHUT_BIG || shapeType == ANIMS_SOLID_OPEN_BIG)
		{

			// The 64-pixel shape is placed from a corner. The centre is moved by (32, 32) turned
			// with the angle: 0 gives (+32, +32), 90 gives (-32, +32), 180 gives (-32, -32) and
			// 270 gives (+32, -32). Any other angle uses the 0 offset. EditorDraw repeats this
			// table, so change both together.
			if(newAngle == 90)
			{
				pos.set(spawnPos.x-32, spawnPos.y+32);
			}
			else if(newAngle == 180)
			{
				pos.set(spawnPos.x-32, spawnPos.y-32);
			}
			else if(newAngle == 270)
			{
				pos.set(spawnPos.x+32, spawnPos.y-32);
			}
			else
			{
				pos.set(spawnPos.x+32, spawnPos.y+32);
			}

			cellWidth = 64;
			cellHeight = 64; 
			
			hitWidthHalf = cellWidth;
			hitHeightHalf = cellHeight;
		}
		else
		{
			cellWidth = 32;
			cellHeight = 32; 
			
			hitWidthHalf = cellWidth;
			hitHeightHalf = cellHeight;
		}
        // The collision rectangle and extents are rebuilt here because pos and the hit sizes may
        // have just changed. Later collision tests read them.
        collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
        

		// Any earlier inside effect is dropped before a new one may be made, so a reused pool slot
		// does not keep one. The effect gets lifetime -1 and drawOn false, which leaves it to Draw
		// and Update to handle. Update moves it every frame and Draw renders it through
		// BallSpawner.DrawOutside.
		ClearYellowBall();
		if(hasBalls && insideYellowBall == null)
		{
			// FxInfoPack.staticPack is a shared settings block. Clear resets it first so values
			// left by an earlier effect do not carry over.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.speedAdd = 0.03f;
			FxInfoPack.staticPack.speedMin = 0.02f;
			FxInfoPack.staticPack.launchAngleRange = 360;
			switch(ballType)
			{
				case 2:
				{
					FxInfoPack.staticPack.newIdleAnimIndex = 14;
					break;
				}
				case 1:
				{
					FxInfoPack.staticPack.newIdleAnimIndex = 15;
					break;
				}
				default:
				{
					FxInfoPack.staticPack.newIdleAnimIndex = 1;
					break;
				}
			}
			FxInfoPack.staticPack.testOffScreen = false;
			FxInfoPack.staticPack.newLoopingAnim = false;	
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = scale.x;
			FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
			FxInfoPack.staticPack.spinSpeedMin = 0.02f;
			FxInfoPack.staticPack.lifetime = -1;


			insideYellowBall = FxChunksGeneral.LaunchGroupSpread(1);
			if(insideYellowBall != null)
			{
				insideYellowBall.drawOn = false;
			}
		}
	}

	/// <summary>
	/// Picks the editor or game pool from editorActive and leaves objList pointing at it. A slot
	/// qualifies only if it is deleted and GetNewWallObj on the current level returns 0 or more. If
	/// no slot qualifies, the method calls CouldntGetNewObj and returns null.
	/// </summary>
	public static WallSpaceBigBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		if(PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i=0; i< objList.Length; i++) 
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newAngle, newShapeType);
				return objList[i];
			}
		}	
		CouldntGetNewObj();

		return null;
	}

	/// <summary>
	/// Level loading always uses the game pool. The base data and the three extra values are read
	/// into the free slot, and then breakSize picks the shape. Size 5 gives the small shape and
	/// size 10 the medium one, each see-through when the block holds balls. Size 25 gives the big
	/// solid shape whether or not it holds balls. Launch is given the loaded pos and angle.
	/// </summary>
	public static WallSpaceBigBlock LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i=0; i< objList.Length; i++) 
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].hasBalls = false;
				objList[i].ballType = 0;
				objList[i].LoadLevelData(scanner, verbose);
				if(objList[i].breakSize == minSize) //5
				{
					int anim = ANIMS_SOLID_SHUT;
					if(objList[i].hasBalls)
					{
						anim = ANIMS_TRANS_SHUT;
					}
					objList[i].Launch(objList[i].pos, objList[i].angle, anim);
					return objList[i];
				}
				else if(objList[i].breakSize == midSize) //10
				{
					int anim = ANIMS_SOLID_SHUT_MED;
					if(objList[i].hasBalls)
					{
						anim = ANIMS_TRANS_SHUT_MED;
					}
					objList[i].Launch(objList[i].pos, objList[i].angle, anim);
					return objList[i];
				}
				else if(objList[i].breakSize == maxSize) //25
				{
					int anim = ANIMS_SOLID_SHUT_BIG;
					objList[i].Launch(objList[i].pos, objList[i].angle, anim);
					return objList[i];
				}
			}
		}	
		CouldntGetNewObj();

		return null;
	}


	/// <summary>
	/// Requires the block to be breakable, the player to be able to break things, and the player's
	/// size to be at least breakSize. For example, with breakSize 10 a player of size 9 fails and
	/// size 10 passes.
	/// </summary>
	public override bool PlayerCanBreakMe(Player bumpPlayer)
	{
		if(breakable && bumpPlayer.CanBreakThings() && bumpPlayer.getSizeTrue() >= breakSize)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs a positive damage amount and an instigator. The branches are tried in order and only
	/// the first matching one decides. So an instigator of classType 207 with too few body segments
	/// returns false even if it also carries other damage flags. Any damage that matches no branch
	/// leaves the block intact.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if(damageInfo.damageAmount > 0 && damageInfo.instigator != null)
		{
			if(damageInfo.instigator.classType == 207)
			{
				SnakeHead snake = (SnakeHead) damageInfo.instigator;
				if(snake.GetBodySegmentCount() >= breakSize)
				{
					return Explode(damageInfo);
				}
			}
			else if(damageInfo.HasDamage(256))
			{
				// This flag breaks only the small and medium sizes. A block with breakSize 25
				// ignores it.
				if(breakSize <= midSize)
				{
					return Explode(damageInfo);
				}
			}
			else if(damageInfo.HasDamage(32) && damageInfo.instigator.classType == 810)
			{
				Player playr = (Player) damageInfo.instigator;
				if(playr.CanBreakThings() && playr.getSizeTrue() >= breakSize)
				{
					return Explode(damageInfo);
				}
			}
			else if(damageInfo.HasDamage(32) && damageInfo.instigator.classType == 82)
			{
				//get true player size here not valk...
				//since valk is using idle anim...
				Player playr = MidGame.CurrentPlayer();
				if(playr.getSizeTrue() >= breakSize)
				{
					return Explode(damageInfo);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Works only while the block is not yet deleted, so a second call returns false and spawns
	/// nothing. SetDeleted comes first, which also frees the slot for the pool. damageInfo may be
	/// null; then the chunks take the all-around spread.
	/// </summary>
	protected override bool Explode(DamageInfo damageInfo)
	{
		PigGameObj instigator = null;
		bool hasScrapes = false;
		if(damageInfo != null)
		{
			instigator = damageInfo.instigator;
			hasScrapes = damageInfo.HasDamage(4);
		}

		if(!deleted)
		{
			SetDeleted();
			
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			// Scrape hits throw chunks away from the instigator. The launch angle points from the
			// instigator to the block and is spread over 60 degrees. If the two positions are the
			// same, the direction is zero and the spread widens to a full 360.
			if(hasScrapes && instigator != null)
			{
				FxInfoPack.staticPack.speedAdd = 0.2f;
				FxInfoPack.staticPack.speedMin = 0.4f;
				FxInfoPack.staticPack.launchAngleRange = 60;
				
				scrapVec1.set(pos);
				scrapVec1.subtract(instigator.pos);
				if(!scrapVec1.isZero())
				{
					scrapVec1.normalize();
					FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(scrapVec1));
				}
				else
				{
					FxInfoPack.staticPack.launchAngleRange = 360;
				}
			}
			else
			{
				FxInfoPack.staticPack.speedAdd = 0.2f;
				FxInfoPack.staticPack.speedMin = 0.03f;
				FxInfoPack.staticPack.launchAngleRange = 360;
				FxInfoPack.staticPack.speedAddZ = 0.6f;
				FxInfoPack.staticPack.speedMinZ = 0.6f;
				FxInfoPack.staticPack.zPercentJump = 0.35f;
			}
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;	
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = scale.x;
			FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
			FxInfoPack.staticPack.spinSpeedMin = 0.02f;
			FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.lifetime = 1500;
			
			
			// More chunks are thrown only when the particle option is above PARTICLE_OPTION_SOME.
			if(MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				FxChunksGeneral.LaunchGroupSpread(8);
			}
			else
			{
				FxChunksGeneral.LaunchGroupSpread(2);
			}
			
			// The big size (25) gets a camera shake when on screen and eleven extra flashes.
			// Because 25 also passes the medium test below, big blocks also get the three medium
			// flashes.
			if(breakSize >= maxSize)
			{
				if(this.OnScreen())
				{
					PigGameBase.camera2D.CameraShake(400, 8);
				}

				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = 4f;
				FxInfoPack.staticPack.endScale = 4f;
				
				FlashObj.LaunchGroupSpread(1);
				
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.spawnRangeX = 100;
				FxInfoPack.staticPack.spawnRangeY = 100;
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.newGreen = 0.75f;
				FxInfoPack.staticPack.newBlue = 0.75f;
				FxInfoPack.staticPack.newAlpha = 0.6f;
				FxInfoPack.staticPack.startScale = 4f;
				FxInfoPack.staticPack.endScale = 6f;
				FxInfoPack.staticPack.playSpeed = 0.7f;
				
				FlashObj.LaunchGroupSpread(5);
				
				FxInfoPack.staticPack.startScale = 3f;
				FxInfoPack.staticPack.endScale = 4f;
				FxInfoPack.staticPack.newAlpha = 0.75f;
				FxInfoPack.staticPack.playSpeed = 0.5f;
				
				FlashObj.LaunchGroupSpread(5);
			}
			// Medium and big blocks get three flashes. Small blocks take the else branch and get
			// two.
			if(breakSize >= midSize)
			{
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = 3f;
				FxInfoPack.staticPack.endScale = 3f;
				
				FlashObj.LaunchGroupSpread(1);
				
				FxInfoPack.staticPack.newBlue = 0.5f;
				FxInfoPack.staticPack.newAlpha = 0.65f;
				FxInfoPack.staticPack.startScale = 4f;
				FxInfoPack.staticPack.endScale = 4f;
				FxInfoPack.staticPack.playSpeed = 0.8f;
				FlashObj.LaunchGroupSpread(1);
				
				FxInfoPack.staticPack.newGreen = 0.65f;
				FxInfoPack.staticPack.newBlue = 0.65f;
				FxInfoPack.staticPack.newAlpha = 0.5f;
				FxInfoPack.staticPack.startScale = 5f;
				FxInfoPack.staticPack.endScale = 5f;
				FxInfoPack.staticPack.playSpeed = 0.6f;
				
				FlashObj.LaunchGroupSpread(1);
			}
			else
			{
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = 3f;
				FxInfoPack.staticPack.endScale = 3f;
				
				FlashObj.LaunchGroupSpread(1);
				
				FxInfoPack.staticPack.newBlue = 0.5f;
				FxInfoPack.staticPack.newAlpha = 0.65f;
				FxInfoPack.staticPack.startScale = 4f;
				FxInfoPack.staticPack.endScale = 4f;
				FxInfoPack.staticPack.playSpeed = 0.8f;
				FlashObj.LaunchGroupSpread(1);
			}
			
			PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);
			
			// The inside effect is cleared before any real balls are released. Ball type 1
			// releases attribute 1, type 2 releases attribute 8, and anything else releases
			// attribute 0, four balls each time.
			ClearYellowBall();
			if(hasBalls)
			{
				int explodeAttr = 0;
				if(ballType == 1)
				{
					explodeAttr = 1;
				}
				else if(ballType == 2)
				{
					explodeAttr = 8;
				}
				SpawnSomeBalls(pos, this, explodeAttr, ballsLaunchedMax);
			}
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Releases explodeNum balls evenly around spawnPos, 16 units out, each moving along its own
	/// outward unit direction. The start angle is the shared WallSpaceBreakBlock.spawnAngle read as
	/// a fraction of a turn. For example, with explodeNum 4 and spawnAngle 0.1, the balls go out at
	/// 36, 126, 216 and 306 degrees. The shared angle advances afterwards so the next burst is
	/// rotated. Attribute 8 makes spike balls; any other attribute makes tennis balls.
	/// </summary>
	public static void SpawnSomeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
	{
		float thisAngle = 2*Mathf.PI*WallSpaceBreakBlock.spawnAngle;
		float angleAdd = 2*Mathf.PI/explodeNum;
		float bumpDist = 16;
		for(int i = 0; i < explodeNum; i++)
		{
			scrapVec1.set(1, 0);
			MathHelp.RotateVector(scrapVec1, thisAngle);
			scrapVec2.set(scrapVec1);
			scrapVec2.multiply(bumpDist);
			if(ballAttr == 8)
			{
				SpikeBall obj = SpikeBall.LaunchObj(spawnPos.x+scrapVec2.x, spawnPos.y+scrapVec2.y, 0, scrapVec1.x, scrapVec1.y, true, ballAttr, spitterObj);
				if(obj != null)
				{
					obj.SetSafeSpawnPos(obj.pos);			
				}
			}
			else
			{
				TennisBall obj = TennisBall.LaunchObj(spawnPos.x+scrapVec2.x, spawnPos.y+scrapVec2.y, 0, scrapVec1.x, scrapVec1.y, true, ballAttr, spitterObj);
				if(obj != null)
				{
					obj.SetSafeSpawnPos(obj.pos);			
				}
			}
			thisAngle += angleAdd;
			
		}
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAdd;
	}

	/// <summary>
	/// Same ring as SpawnSomeBalls but always makes spike balls, placed only 1 unit from spawnPos.
	/// It advances the same shared angle.
	/// </summary>
	public static void SpawnSomeSpikeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
	{
		float thisAngle = 2*Mathf.PI*WallSpaceBreakBlock.spawnAngle;
		float angleAdd = 2*Mathf.PI/explodeNum;
		float bumpDist = 1;
		for(int i = 0; i < explodeNum; i++)
		{
			scrapVec1.set(1, 0);
			MathHelp.RotateVector(scrapVec1, thisAngle);
			scrapVec2.set(scrapVec1);
			scrapVec2.multiply(bumpDist);
			SpikeBall obj = SpikeBall.LaunchObj(spawnPos.x+scrapVec2.x, spawnPos.y+scrapVec2.y, 0, scrapVec1.x, scrapVec1.y, true, ballAttr, spitterObj);
			if(obj != null)
			{
				obj.SetSafeSpawnPos(obj.pos);			
			}
			thisAngle += angleAdd;
			
		}
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAdd;
	}

	/// <summary>
	/// Overloads that fill in false for respawnVersion and forcedVel.
	/// </summary>
	public static BallObj[] SpawnOtherBalls(Vec2 spawnPos, float thisAngle, Vec2 spawnDir, bool startsMoving, int ballAttr, PigGameObj spitterObj, int explodeNum, int spawnAnims)
	{
		return SpawnOtherBalls(spawnPos, thisAngle, spawnDir, startsMoving, ballAttr, spitterObj, explodeNum, spawnAnims, false, false);
	}

	public static BallObj[] SpawnOtherBalls(Vec2 spawnPos, float thisAngle, Vec2 spawnDir, bool startsMoving, int ballAttr, PigGameObj spitterObj, int explodeNum, int spawnAnims, bool respawnVersion)
	{
		return SpawnOtherBalls(spawnPos, thisAngle, spawnDir, startsMoving, ballAttr, spitterObj, explodeNum, spawnAnims, respawnVersion, false);
	}

	/// <summary>
	/// Returns an array of length explodeNum. A slot stays null where a launch failed or the code
	/// matched no case. Direction is zero unless startsMoving, in which case it is a unit vector at
	/// thisAngle in degrees. A non-null spawnDir replaces either. ballAttr picks the kind when it
	/// is not -1. Otherwise spawnAnims picks it, using its own numbering for the same ball classes.
	/// The caller's spawnPos object is overwritten and ends at the last ball's position.
	/// </summary>
	public static BallObj[] SpawnOtherBalls(Vec2 spawnPos, float thisAngle, Vec2 spawnDir, bool startsMoving, int ballAttr, PigGameObj spitterObj, int explodeNum, int spawnAnims, bool respawnVersion, bool forcedVel)
	{
		BallObj[] objs = new BallObj[explodeNum];
	    scrapVec1.set(0);
		if(startsMoving)
		{
            scrapVec1.set(1, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(thisAngle));
		}
		if(spawnDir != null)
		{
			scrapVec1.set(spawnDir);
		}
		float spawnX = spawnPos.x;
	    float spawnY = spawnPos.y;
        float distVal = 16f;
		// With several balls they sit on a 16-unit ring. The offset is rotated before each
		// placement, so the first ball is one arc step in. For example, three balls land at 120,
		// 240 and 360 degrees. A single ball sits at the centre.
		if(ballAttr != -1 && explodeNum > 0)
		{
		    if(explodeNum > 1)
		    {
		        scrapVec2.set(distVal, 0);
			}
		    else
		    {
		        scrapVec2.set(0, 0);
			}
		    float angleArc = 360f/explodeNum;
			for(int i = 0; i < explodeNum; i++)
			{
				spawnPos.set(spawnX, spawnY);
	            MathHelp.RotateVector(scrapVec2, MathHelp.toRadians(angleArc));
		        spawnPos.add(scrapVec2);

				switch(ballAttr)
				{
				case 0:
					{
						objs[i] = TennisBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 0, spitterObj);
						break;
					}
				case 1:
					{
						objs[i] = TennisBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 1, spitterObj);
						break;
					}
				case 8:
					{
						objs[i] = SpikeBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 8, spitterObj);
						break;
					}
				case 31:
					{
						objs[i] = SpikeBallBig.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 0, spitterObj);
						break;
					}
				case 12:
					{
						objs[i] = BombBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 12, spitterObj);
						break;
					}
				case 30:
					{
						BombBall bombBall = BombBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 12, spitterObj);
						if(bombBall != null)
						{
							bombBall.SetAsRespawning();
						}
						objs[i] = bombBall;
						break;
					}
				case 13:
					{
						objs[i] = WasabiBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 13, spitterObj);
						break;
					}
				case 49:
					{
						objs[i] = ChiliBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 49, spitterObj);
						break;
					}
				case 14:
					{
						objs[i] = DartBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 14, spitterObj);
						break;
					}
				case 15:
					{
						objs[i] = JelloBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 15, spitterObj);
						break;
					}
				case 16:
					{
						objs[i] = PieBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 16, spitterObj);
						break;
					}
				case 17:
					{
						objs[i] = BubbleGumBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 17, spitterObj);
						break;
					}
				case 18:
				case 37:
					{
						SodaPopBall sodaPopBall = SodaPopBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 18, spitterObj);
						if(sodaPopBall != null)
						{
							objs[i] = sodaPopBall;
							if(respawnVersion)
							{
								sodaPopBall.SetRespawnVersion(scrapVec1);
							}
						}
						break;
					}
				case 29:
					{
						objs[i] = BeerBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 29, spitterObj);
						break;
					}
				case 32:
					{
						objs[i] = BowlingBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 32, spitterObj);
						break;
					}
				case 36:
					{
						objs[i] = CigarBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, spitterObj);
						break;
					}
				case 41:
				case 50:
					{
						ScrubSpongeBall spongeBall = ScrubSpongeBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, spitterObj);
						if(spongeBall != null)
						{
							objs[i] = spongeBall;
							if(respawnVersion)
							{
								spongeBall.SetRespawnVersion(scrapVec1);
							}
						}
						break;
					}
				case 6:
					{
						objs[i] = SandwichPart.LaunchObj(spawnPos, spawnAnims);
						break;
					}
				case 9:
					{
						EightBall eightBall = EightBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 9, spitterObj);
						objs[i] = eightBall;
						if(eightBall != null)
						{
							eightBall.PlayAnim(spawnAnims, eightBall.playSpeed);
						}
						break;
					}
				case 44:
					{
						objs[i] = BowlingPillBugBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 44, spitterObj);
						break;
					}
				case 48:
					{
						objs[i] = FireBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, spitterObj);
						break;
					}
				case 51:
					{
						objs[i] = CoinBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 51, spitterObj);
						break;
					}
				case 52:
					{
						objs[i] = BrambleBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 52, spitterObj);
						break;
					}
				}
				// After the kind-specific launch, each ball gets its own position as the safe
				// respawn point and then runs TestWalls. forcedVel then overwrites the velocity
				// with the shared direction, so it takes effect after the wall test.
				if(objs[i] != null)
				{
					objs[i].SetSafeSpawnPos(spawnPos.x, spawnPos.y);
					objs[i].TestWalls();
				}
				if(forcedVel && objs[i] != null)
				{
					objs[i].vel.set(scrapVec1);
				}
			}
		}
		else if(spawnAnims != -1 && explodeNum > 0)
		{
		    if(explodeNum > 1)
		    {
		        scrapVec2.set(distVal, 0);
			}
		    else
		    {
		        scrapVec2.set(0, 0);
			}
		    float angleArc = 360f/explodeNum;
			for(int i = 0; i < explodeNum; i++)
			{
				spawnPos.set(spawnX, spawnY);
	            MathHelp.RotateVector(scrapVec2, MathHelp.toRadians(angleArc));
		        spawnPos.add(scrapVec2);

				switch(spawnAnims)
				{
				case 0:
					{
						objs[i] = TennisBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 0, spitterObj);
						break;
					}
				case 1:
					{
						objs[i] = TennisBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 1, spitterObj);
						break;
					}
				case 2:
					{
						objs[i] = SpikeBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 8, spitterObj);
						break;
					}
				case 6:
					{
						objs[i] = SpikeBallBig.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 0, spitterObj);
						break;
					}
				case 3:
					{
						objs[i] = BombBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 12, spitterObj);
						break;
					}
				case 11:
					{
						BombBall bombBall = BombBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 12, spitterObj);
						if(bombBall != null)
						{
							bombBall.SetAsRespawning();
						}
						objs[i] = bombBall;
						break;
					}
				case 4:
					{
						objs[i] = WasabiBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 13, spitterObj);
						break;
					}
				case 20:
					{
						objs[i] = ChiliBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 49, spitterObj);
						break;
					}
				case 5:
					{
						objs[i] = DartBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 14, spitterObj);
						break;
					}
				case 7:
					{
						objs[i] = JelloBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 15, spitterObj);
						break;
					}
				case 8:
					{
						objs[i] = PieBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 16, spitterObj);
						break;
					}
				case 9:
					{
						objs[i] = BubbleGumBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 17, spitterObj);
						break;
					}
				case 10:
					{
						SodaPopBall sodaPopBall = SodaPopBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 18, spitterObj);
						if(sodaPopBall != null)
						{
							objs[i] = sodaPopBall;
							if(respawnVersion)
							{
								sodaPopBall.SetRespawnVersion(scrapVec1);
							}
						}
						break;
					}
				case 12:
					{
						objs[i] = BeerBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 29, spitterObj);
						break;
					}
				case 13:
					{
						objs[i] = BowlingBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 32, spitterObj);
						break;
					}
				case 14:
					{
						objs[i] = CigarBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, spitterObj);
						break;
					}
				case 16:
					{
						ScrubSpongeBall spongeBall = ScrubSpongeBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, spitterObj);
						if(spongeBall != null)
						{
							objs[i] = spongeBall;
							if(respawnVersion)
							{
								spongeBall.SetRespawnVersion(scrapVec1);
							}
						}
						break;
					}
				case 18:
					{
						objs[i] = BowlingPillBugBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 44, spitterObj);
						break;
					}
				case 19:
					{
						objs[i] = FireBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, spitterObj);
						break;
					}
				case 21:
					{
						objs[i] = CoinBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 51, spitterObj);
						break;
					}
				case 22:
					{
						objs[i] = BrambleBall.LaunchObj(spawnPos.x, spawnPos.y, thisAngle, scrapVec1.x, scrapVec1.y, startsMoving, 52, spitterObj);
						break;
					}
				}
				if(objs[i] != null)
				{
					objs[i].SetSafeSpawnPos(objs[i].pos);
					objs[i].TestWalls();
				}
				if(forcedVel && objs[i] != null)
				{
					objs[i].vel.set(scrapVec1);
				}
			}
		}
		
		return objs;
	}

	/// <summary>
	/// A boosting player who can break things and is big enough is handed to the base class.
	/// Otherwise the block resists. A fast enough boost with the cooldown ready plays a bang and
	/// starts a shake along the axis where the player is farther off. For example, a player offset
	/// by (40, 10) shakes it along x. StartBoostCPU is called in every non-breaking case. The
	/// return value is always false.
	/// </summary>
	public override bool PlayerBumped(Player bumpPlayer)
	{
		if(bumpPlayer.IsBoostingAttack() && bumpPlayer.CanBreakThings() && bumpPlayer.getSizeTrue() >= breakSize)
		{
			base.PlayerBumped(bumpPlayer);
		}
		else
		{
			if(bumpPlayer.IsBoostingAttack() && bumpPlayer.GetVelocity().length() > 0.2f && bumpTimer.isReady())
			{
				bumpTimer.reset();
				
				
				PlaySound(MidGame.CRATE_BANG_SOUND);
				
				shakeSize = 13;
				totalTime = 0;
				scrapVec1.set(bumpPlayer.pos);
				scrapVec1.subtract(pos);
				
				shakeSide = true;
				if(Mathf.Abs(scrapVec1.x) > Mathf.Abs(scrapVec1.y))
				{
					shakePos.set(shakeSize, 0);
				}
				else
				{
					shakeSide = false;
					shakePos.set(0, shakeSize);
				}
			}
			bumpPlayer.StartBoostCPU();
		}
		return false;
	}

	/// <summary>
	/// Picks the shut shape from hasBalls and breakSize, leaving shapeType as it was for any other
	/// size. The big size stays solid even with balls. The ball icon (ballType + 1, so animations 1
	/// to 3) is drawn first, then the shape. Both draws reuse ballInsideAnim. The big shape draws
	/// at the same corner offset Launch applies, computed into scrapVec1 so pos is untouched.
	/// </summary>
	public override void EditorDraw()
	{

		if(!hasBalls)
		{
			if(breakSize == minSize)
			{
                shapeType = ANIMS_SOLID_SHUT;
			}
			else if(breakSize == midSize)
			{
                shapeType = ANIMS_SOLID_SHUT_MED;
            }
			else if(breakSize == maxSize)
			{
                shapeType = ANIMS_SOLID_SHUT_BIG;
			}
		}
		else
		{

			if(breakSize == minSize)
			{
				shapeType = ANIMS_TRANS_SHUT;
			}
			else if(breakSize == midSize)
			{
				shapeType = ANIMS_TRANS_SHUT_MED;
			}
			else if(breakSize == maxSize)
			{
                shapeType = ANIMS_SOLID_SHUT_BIG;
			}

			ballInsideAnim.Play(ballType+1, playSpeed);
            ballInsideAnim.Draw(0, pos, angle, origin, scale, color);
		}
        
        if(shapeType == ANIMS_SOLID_SHUT_BIG)
        {
            if(angle == 90)
            {
				scrapVec1.set(pos.x-32, pos.y+32);
            }
            else if(angle == 180)
            {
				scrapVec1.set(pos.x-32, pos.y-32);
            }
            else if(angle == 270)
            {
				scrapVec1.set(pos.x+32, pos.y-32);
			}
			else
			{
				scrapVec1.set(pos.x+32, pos.y+32);
			}
            ballInsideAnim.Play(ANIMS_SOLID_SHUT_BIG, playSpeed);
            ballInsideAnim.Draw(0, scrapVec1, angle, origin, scale, color);
		}
		else
        {
            ballInsideAnim.Play(shapeType, playSpeed);
            ballInsideAnim.Draw(0, pos, angle, origin, scale, color);
			
		}
	}

	/// <summary>
	/// The shake follows shakeSize × sin(1.2 × t) while shakeSize decays by step × shakeSpeed. From
	/// 13 at 0.06 per step unit it fades after about 217 step units. The pulse and bump timers
	/// advance by the same scaled step.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float step = frameTime.GetStep()*lm;

		if(shakeSize > 0)
		{
			totalTime += step;
			if(shakeSide)
			{
				shakePos.set(shakeSize*Mathf.Sin(1.2f*totalTime), 0);
			}
			else
			{
				shakePos.set(0, shakeSize*Mathf.Sin(1.2f*totalTime));
			}
			shakeSize -= step*shakeSpeed;
		}

		
		pulseTimer.update(step);
		bumpTimer.update(step);

		if(pulseTimer.isReady())
		{
			pulseTimer.reset();
			// Wrapping at PULSE_STATE_MAX keeps the state in 0 to 2, the three values Draw tests.
			pulseState++;
			if(pulseState == PULSE_STATE_MAX)
			{
				pulseState = 0;
			}
		}
		if(insideYellowBall != null)
		{
			UpdateYellowBall(insideYellowBall);
		}
	}

	/// <summary>
	/// Blocks cannot act as bouncers in modes whose goal is GOAL_BREAK_SPACE_BLOCK. In all other
	/// modes they can.
	/// </summary>
	public override bool CanBeBouncer()
	{
		if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BREAK_SPACE_BLOCK)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// The shake offset is added to pos only for the draw and removed at the end through oldPos, so
	/// collision and logic never see it. Draw order: shadow, the ball inside (then alpha 0.9 for
	/// what follows), the block, the pulse overlay, decals and the distance number.
	/// </summary>
	public override void Draw()
	{
		oldPos.set(pos);
		if(shakeSize > 0)
		{
			pos.add(shakePos);
		}

		DrawSpriteAnimationCameraShadow(1, currentAnimation, PigGameObj.shadowOfsHigh);

		if(hasBalls && ballType > -1 && insideYellowBall != null)
		{
			BallSpawner.DrawOutside(ballType, insideYellowBall.pos, 0);
			Alpha(0.9f);
		}
		
		Player playr = MidGame.CurrentPlayer();
		if(currentAnimation != null)
		{
			// When the player is big enough, the pulse timer is pushed an extra three frame steps
			// per draw so the pulse speeds up. Each shut frame is also swapped for its open twin.
			// When the player is too small, open frames go back to shut, so the frame always shows
			// whether the block can be broken.
			if(playr.getSizeTrue() >= breakSize)
			{
				pulseTimer.update(3*MidGame.staticMidGame.frameTime.GetStep());
				if(currentAnimation.AnimIndex() == ANIMS_SOLID_SHUT)
				{
					PlayAnim(ANIMS_SOLID_OPEN, playSpeed);
				}
				else if(currentAnimation.AnimIndex() == ANIMS_TRANS_SHUT)
				{
					PlayAnim(ANIMS_TRANS_OPEN, playSpeed);
				}
				else if(currentAnimation.AnimIndex() == ANIMS_SOLID_SHUT_MED)
				{
					PlayAnim(ANIMS_SOLID_OPEN_MED, playSpeed);
				}
				else if(currentAnimation.AnimIndex() == ANIMS_TRANS_SHUT_MED)
				{
					PlayAnim(ANIMS_TRANS_OPEN_MED, playSpeed);
				}
				else if(currentAnimation.AnimIndex() == ANIMS_SOLID_SHUT_BIG)
				{
					PlayAnim(ANIMS_SOLID_OPEN_BIG, playSpeed);
				}
			}
			else
			{
				if(currentAnimation.AnimIndex() == ANIMS_SOLID_OPEN)
				{
					PlayAnim(ANIMS_SOLID_SHUT, playSpeed);
				}
				else if(currentAnimation.AnimIndex() == ANIMS_TRANS_OPEN)
				{
					PlayAnim(ANIMS_TRANS_SHUT, playSpeed);
				}
				else if(currentAnimation.AnimIndex() == ANIMS_SOLID_OPEN_MED)
				{
					PlayAnim(ANIMS_SOLID_SHUT_MED, playSpeed);
				}
				else if(currentAnimation.AnimIndex() == ANIMS_TRANS_OPEN_MED)
				{
					PlayAnim(ANIMS_TRANS_SHUT_MED, playSpeed);
				}
				else if(currentAnimation.AnimIndex() == ANIMS_SOLID_OPEN_BIG)
				{
					PlayAnim(ANIMS_SOLID_SHUT_BIG, playSpeed);
				}
			}
		}

		DrawSpriteAnimationCamera(0, currentAnimation);
		if(!hasBalls)
		{
			// The pulse overlay is drawn only on blocks without balls, and never in the off state.
			// Alpha rises with the timer while growing and falls while shrinking. Blue is set to
			// 0.5 for this draw and then restored, along with alpha 1, so later draws are
			// unaffected.
			if(pulseState != PULSE_STATE_OFF)
			{
				float origB = color.b;
				color.b = 0.5f;
				if(pulseState == PULSE_STATE_GROW)
				{
					color.a = pulseTimer.percentDone();
				}
				else
				{
					color.a = 1-pulseTimer.percentDone();
				}
				DrawSpriteAnimationCamera(2, currentAnimation);
				
				color.a = 1;
				color.b = origB;
			}
		}
		DrawDecals();

		if(!PigGameBase.editorActive)
		{
			// Shows how much size is still missing, fading in between 750 and 500 distance. For
			// example, at a distance of 625 farFraction is 0.5, so the digit scale is 0.55 × 0.5 = 0.275.
			int diff = breakSize-playr.getSizeTrue();
			if(diff > 0)
			{
				float maxDist = 750;
				float minDist = 500;
				float dist = playr.pos.distance(pos);
				if(dist < maxDist)
				{
					float farFraction = (dist - minDist)/(maxDist - minDist);
					if(farFraction < 0)
					{
						farFraction = 0;
					}
					// Small and medium blocks show the missing size with the number sprites. Big
					// blocks write it as text with the font drawer, 8 left and 32 up from pos, and
					// the font scale is put back to 0.9 afterwards.
					if(breakSize <= midSize)
					{
						numAnim.Play(ANIMS_NUM_1+diff-1, playSpeed);
                        float digitScale = 0.55f*(1-farFraction);
						scrapVec1.set(scale.x*digitScale, scale.y*digitScale);
                        numAnim.Draw(0, pos, angle, origin, scrapVec1, color);
					}
					else
					{
						float densityVal = 32;
						float defaultYAdd = 0;
						
						PigGameBase.fontDrawer.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1);
						scrapDrawVec1.set(pos);
						scrapDrawVec1.x += defaultYAdd;
						scrapDrawVec1.subtract(8, densityVal + 0.5f*defaultYAdd);
						
						PigGameBase.fontDrawer.Clear();
						PigGameBase.fontDrawer.AppendLocal(""+ diff);
						PigGameBase.fontDrawer.angle = 0;
						PigGameBase.fontDrawer.Scale(1f-farFraction);
						PigGameBase.fontDrawer.drawString(scrapDrawVec1.x, scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2, 5);
						PigGameBase.fontDrawer.Scale(0.9f); //default
					}
				}
			}
		}
		pos.set(oldPos);
	}

    
	/// <summary>
	/// Writes the three extra values after the base data in a fixed order: has balls, ball type,
	/// break size. editorNames supplies the verbose labels in the same order. LoadLevelData must
	/// read them back in the same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int editorValueIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorValueIndex], verbose); editorValueIndex++; saveStr = EditObj.saveValue(saveStr, hasBalls);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorValueIndex], verbose); editorValueIndex++; saveStr = EditObj.saveValue(saveStr, ballType);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorValueIndex], verbose); editorValueIndex++; saveStr = EditObj.saveValue(saveStr, breakSize);
		return saveStr;
	}

	/// <summary>
	/// Reads the base data, then has balls, ball type and break size. Each is preceded by its
	/// verbose label, which LoadVerbose reads when verbose is set. breakSize is taken as loaded.
	/// Only LaunchObj chooses a shape from it, and it launches only for 5, 10 or 25.
	/// </summary>
	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		 base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		hasBalls = PigGameObj.LoadBoolean(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		ballType = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		breakSize = PigGameObj.LoadInt(scanner);
	}

	private static string[] editorNames = new string[] {"Has Balls", "Ball Type", "Break Size"};

	/// <summary>
	/// Adds one bool button and two int buttons in the editorNames order, advancing the shared
	/// PigGameObj.infoIndex after each. The EDITOR_ constants must name the slots filled here.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int editorValueIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorValueIndex], PigGameObj.infoIndex); editorValueIndex++; PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorValueIndex], PigGameObj.infoIndex); editorValueIndex++; PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorValueIndex], PigGameObj.infoIndex); editorValueIndex++; PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Names the three ball types the editor allows. Any other number gives an empty name.
	/// </summary>
	private string GetBallString(int ballNum)
	{
		switch(ballNum)
		{
		case 0:
			return "Yellow";
		case 1:
			return "Barf";
		case 2:
			return "Spike";
		}
		return "";
	}

	//adds the name of the ball type to its button
	private void SetupDetails(EditorButtonBase[] infoButtons, int ballNum)
	{
		EditorButtonInput infoButton = (EditorButtonInput) infoButtons[EDITOR_BALL_TYPE];
		
		string ballStr = GetBallString(ballNum);
		infoButton.AddToButtonName(" "+ballStr);
	}

	/// <summary>
	/// Appends the ball name to the ball type button and then refreshes the three buttons from the
	/// current values.
	/// </summary>
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		SetupDetails(infoButtons, ballType);
		PigGameObj.UpdateEditorBox((EditorButtonInput) infoButtons[EDITOR_HAS_BALLS], hasBalls);
		PigGameObj.UpdateEditorBox((EditorButtonInput) infoButtons[EDITOR_BALL_TYPE], ballType);
		PigGameObj.UpdateEditorBox((EditorButtonInput) infoButtons[EDITOR_BREAK_SIZE], breakSize);
	}

	/// <summary>
	/// Ball type is clamped to 0 to 2. Break size snaps to an allowed threshold: below 10 becomes
	/// 5, 11 to 24 becomes 10, above 25 becomes 25, and exactly 10 or 25 is kept. For example, 7
	/// becomes 5, 15 becomes 10 and 30 becomes 25. updateInfoButton is set whenever a value is
	/// changed, so the box shows the corrected value.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch(functionNumber)
		{
		case EDITOR_HAS_BALLS:
			{
				hasBalls = inputButton.GetBoolean();
				break;
			}
		case EDITOR_BALL_TYPE:
			{
				ballType = inputButton.GetInt();
				int max = 2;
				if(ballType < 0)
				{
					ballType = 0;
					PigGameObj.updateInfoButton = true;
				}
				else if(ballType > max)
				{
					ballType = max;
					PigGameObj.updateInfoButton = true;
				}
				break;
			}
		case EDITOR_BREAK_SIZE:
			{
				breakSize = inputButton.GetInt();
				
				if(breakSize < midSize)
				{
					breakSize = minSize;
					PigGameObj.updateInfoButton = true;
				}
				else if(breakSize > midSize && breakSize < maxSize)
				{
					breakSize = midSize;
					PigGameObj.updateInfoButton = true;
				}
				else if(breakSize > maxSize)
				{
					breakSize = maxSize;
					PigGameObj.updateInfoButton = true;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Copies the three editor values after the base copy. src must be a WallSpaceBigBlock, or the
	/// cast throws.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		WallSpaceBigBlock obj = (WallSpaceBigBlock)src;
		hasBalls = obj.hasBalls;
		ballType = obj.ballType;
		breakSize = obj.breakSize;
	}
}
