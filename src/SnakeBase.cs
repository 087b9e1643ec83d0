/*
 * Builds the snake's chain of segments and runs their movement, drawing and captured-ball
 * handling. Segments are linked both ways through prevPart and nextPart and share a headPart; a
 * segment follows the part on its nextPart side by easing its position from targetGrowPosStart to
 * targetGrowPos. A segment can swallow one suckable ball, keep its class and animation index, and
 * release it or a cake, disguise or powerup object when an explosion destroys it. SnakeBody
 * objects come from two fixed pools, one for the game and one for the editor, that StaticLoad must
 * build before either LaunchObj overload runs. Drawing is driven from the segment with no
 * prevPart, which forces every part along its nextPart chain to draw.
 */
using UnityEngine;
using System.IO;
public class SnakeBase : WallBreakableBlock 
{

private static int nextAnimFrame;
private int shapeType;
/// <summary>
/// Movement fraction from targetGrowPosStart (0) to targetGrowPos (1) while moving;
/// SnakeBody.SetState resets it to 0 on entering idle or moving.
/// </summary>
protected float lx;
/// <summary>
/// Set to null on this part and on every part behind it through prevPart when this part is deleted;
/// a moving SnakeBody with no headPart drops back to idle.
/// </summary>
public SnakeHead headPart;
/// <summary>
/// Null marks the segment that starts the drawing pass in SnakeBody.Draw; nextPart points to the
/// part this segment follows while moving.
/// </summary>
public SnakeBase prevPart;
public SnakeBase nextPart;
protected int currDir;

/// <summary>
/// Facing values run clockwise from right.
/// </summary>
protected const int FACING_RIGHT = 0;
protected const int FACING_DOWN = 1;
protected const int FACING_LEFT = 2;
protected const int FACING_UP = 3;


/// <summary>
/// SnakeBase.SetState handles idle, moving and stuck, and SnakeBody.Update also handles init; any
/// other value only sets the state and resets the state timer.
/// </summary>
protected const int STATE_IDLE = 0;
protected const int STATE_MOVING = 1;
protected const int STATE_DELAY = 2;
protected const int STATE_STUCK = 3;
protected const int STATE_INIT = 4;
protected const int STATE_GROWING = 5;
protected const int STATE_NEWGAME = 6;
protected const int STATE_DYING = 7;

/// <summary>
/// Aliases of the EditObj class ids; CLASS_TYPE_SNAKE_BODY and CLASSTYPE_SNAKE_BODY hold the same
/// value.
/// </summary>
protected const int CLASS_TYPE_NONE = EditObj.NO_CLASS;
protected const int CLASS_TYPE_SNAKE_BODY = EditObj.SNAKE_BODY_CLASS;
protected const int CLASSTYPE_SNAKE_HEAD = EditObj.SNAKE_HEAD_CLASS;
protected const int CLASSTYPE_SNAKE_BODY = EditObj.SNAKE_BODY_CLASS;
protected const int CLASSTYPE_SNAKE_TAIL = EditObj.SNAKE_TAIL_CLASS;
protected const int CLASSTYPE_BOMB_BALL = EditObj.BOMB_BALL_CLASS;
protected const int CLASSTYPE_BRAMBLE_BALL = EditObj.BRAMBLE_BALL_CLASS;
protected const int CLASSTYPE_MOVING_BLOCK = EditObj.PUZZLE_PIECE_CLASS;
protected const int CLASSTYPE_WALL_WOODEN = EditObj.WALL_BARN_CLASS;
protected const int CLASSTYPE_WALL_SPACE_LARGE = EditObj.WALL_SPACEBREAK_CLASS;
protected const int CLASSTYPE_WALL_INVISIBLE = EditObj.COLLISION_BLOCK_CLASS;
protected const int CLASSTYPE_WALL_DOOR = EditObj.WALL_DOOR_CLASS;
protected const int CLASSTYPE_WALL_DOUBLE_DOOR = EditObj.WALL_DOUBLEDOOR_CLASS;
protected const int CLASSTYPE_WALL_GROUND = EditObj.WALL_HAY_CLASS;
protected const int CLASSTYPE_WALL_SPACE_BIG = EditObj.WALL_SPACEBIG_CLASS;

// held-ball special attributes (the ball's specialAttribute)
protected const int EDITOBJ_CAKE_OFFSET = BallObj.ATTR_QUEST;
protected const int EDITOBJ_DISGUISE_OFFSET = BallObj.ATTR_DISGUISE_POWERUP;
protected const int EDITOBJ_POWERUP_OFFSET = BallObj.ATTR_POWERUP_BASE;
/// <summary>
/// The SPECIAL_ATTR names equal the offsets above; specialAttr is compared against these offsets to
/// choose what is launched or drawn.
/// </summary>
protected const int SPECIAL_ATTR_CAKE = EDITOBJ_CAKE_OFFSET;
protected const int SPECIAL_ATTR_DISGUISE = EDITOBJ_DISGUISE_OFFSET;
protected const int SPECIAL_ATTR_POWERUP = EDITOBJ_POWERUP_OFFSET;

protected const int DMG_TYPE_BASH = DamageInfo.DAMAGE_TYPE_BUMP;
protected const int DMG_TYPE_EXPLODE = DamageInfo.DAMAGE_TYPE_EXPLOSION;
protected const int DMG_TYPE_CRUSH = DamageInfo.FLAG_CRUSH;


/// <summary>
/// Frame time passed to NewAnimation in SnakeBody.Launch, 1/24, about 0.0417.
/// </summary>
public float playSpeed = 1.0f/24.0f;

protected float growAngle;
protected int growIndexNew, growIndexMine;

/// <summary>
/// Extra data for the held content: for a swallowed bomb, bit 0 is its explodeOn flag and bit 1 its
/// respawner flag; for cake, disguise and powerup contents it is handed straight to their spawner.
/// </summary>
protected int specialExtraInt;

protected int testFlags = 37;

protected static float growWaitTime = 500f;
protected static float growTime = 1000f;
protected static float growSize = 64;

private static int ballsLaunchedMax = 20;

protected static float testBlockWidth = 32 - 16;

/// <summary>
/// Start and end of the current move; idle sets both to pos, and a follower copies the start of the
/// part ahead as its own end, so each segment moves to where that part began.
/// </summary>
public Vec2 targetGrowPosStart = new Vec2();
public Vec2 targetGrowPos = new Vec2();
protected Vec2 growVector = new Vec2(32, 0);

	/// <summary>
	/// Blend factor applied each frame to lx, so easing toward 1 from 0 gives 0.5, then 0.75, then
	/// 0.875.
	/// </summary>
	protected static float moveLerpMag = 0.5f;

	/// <summary>
	/// scale.y is eased toward squishMove while moving and toward squishStopped while idle, by
	/// squishLerp (5%) of the gap each frame.
	/// </summary>
	protected static float squishMove = 1.85f;
	protected static float squishStopped = 2.15f;
	protected static float squishLerp = 0.05f;

/// <summary>
/// Reset when held data is copied in with specialAttr 12 or 30; SnakeBody.Update advances it only
/// while bit 0 of specialExtraInt is set, and explodes the segment when it is ready.
/// </summary>
protected DelayTimer bombExplodeTimer = new DelayTimer(3000);

private static SpriteAnimationSet  spriteAnimSet;


public const int objMax = 300;

	



	public SnakeBase()
	{
		cellWidth = 64;
		cellHeight = 64;
		

		hitWidthHalf = 16;
		hitHeightHalf = 16;


		worldType = 8;

		shadowDarkness = 0.7f;

		collFlags = 7;

		breakable = true;
		playerCanJumpAgainOnMe = true;
	}

	/// <summary>
	/// Clears headPart on this part and on all parts behind it before unlinking, because unlinking
	/// sets prevPart to null and would end the walk; the walk stops after 500 steps even if the
	/// chain is longer. Both neighbours then lose their link to this part, so the chain splits
	/// here.
	/// </summary>
	public override void SetDeleted()
	{
		headPart = null;
		int safety = 0;
		int safetyLimit = 500;
		for(SnakeBase part = prevPart; safety < safetyLimit && part != null; part = part.prevPart, safety++)
		{
			part.headPart = null;
		}	
		
		if (prevPart != null)
		{
			prevPart.nextPart = null;
			prevPart = null;
		}

		if (nextPart != null)
		{
			nextPart.prevPart = null;
			nextPart = null;
		}

		base.SetDeleted();
	}

	/// <summary>
	/// A pooled object is reused, so links from its last life are cleared on every spawn.
	/// </summary>
	public override void Spawn()
	{
		base.Spawn();
		prevPart = null;
		nextPart = null;
		headPart = null;
	}

	public bool IsMovingState()
	{
		return currentState == STATE_MOVING;
	}



	/// <summary>
	/// Takes over another part's held contents; for specialAttr 12 or 30 the bomb timer restarts so
	/// the countdown begins again on this part.
	/// </summary>
	public void CopyNewPartInfo(SnakeBase partSource)
	{
		specialBallClassType = partSource.specialBallClassType;
		specialExtraInt = partSource.specialExtraInt;
		specialAttr = partSource.specialAttr;
		if (specialAttr == 12 || specialAttr == 30) 
		{
			bombExplodeTimer.reset();
		}
		
	}

/// <summary>
/// -1 at construction and after SnakeBody.Launch; CollHitThisBall refuses a new ball while this is
/// above 0, so a segment holds at most one.
/// </summary>
protected int specialBallClassType = -1;
protected int specialAttr = -1;
protected int specialPowerupType = -1;
protected int specialDisguiseType = -1;

	/// <summary>
	/// The base segment ignores damage; SnakeBody decides which damage types explode it.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{	
		return false;
	}


	/// <summary>
	/// Only acts on a part that is not yet deleted and returns true in that case, so callers such
	/// as SnakeBody.PlayerBumped can tell whether the segment actually broke. Chunk count follows
	/// the particle option: none at the lowest setting, 3 at the middle one and 8 above it.
	/// </summary>
	protected override bool Explode(DamageInfo damageInfo)
	{		
			if (deleted == false)
			{

				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_WHITE_BIG;						
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = 4;
				FxInfoPack.staticPack.endScale = 4;
				FlashObj.LaunchGroupSpread(1);

				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
				{
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(pos);
					FxInfoPack.staticPack.speedAdd = 0.4f;
					FxInfoPack.staticPack.speedMin = 0.2f;
					FxInfoPack.staticPack.decelSpeed = 0.0004f;
					FxInfoPack.staticPack.launchAngleRange = 360;				
					FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
					FxInfoPack.staticPack.spinSpeedMin = 0.4f;
					FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
					
					FxInfoPack.staticPack.speedAddZ = 0.6f;
					FxInfoPack.staticPack.speedMinZ = 0.6f;
					FxInfoPack.staticPack.zPercentJump = 0.35f;
					FxInfoPack.staticPack.newIdleAnimIndex = FxChunksGeneral.ANIMS_SPACE_BREAK_BLOCKS;		
					FxInfoPack.staticPack.newLoopingAnim = false;					
					FxInfoPack.staticPack.randomizeFrame = true;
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

				PigGameObj.PlaySoundRand(SoundManager.SOUND_METAL_BREAK_0,3);

				ClearYellowBall();
				SetDeleted();
				// Contents are released only for this class type, after the part has been deleted.
				if (classType == 864)
				{
					CheckForSpecialBallsToSpit();
				}
				return true;
			}
			else
			{
				return false;
			}

	
	}


	public override bool PlayerBumped(Player bumpPlayer)
	{		
		return false;
	}

	public override bool BallBumped(BallObj ballObj)
	{		
		return false;
	}

	/// <summary>
	/// Swallows a suckable ball when none is held, except a bomb or bramble ball whose explodeOn is
	/// set. The ball collides with nothing here, since the method returns false on every path. A
	/// bomb's index is rebuilt as bit flags: a respawner bomb with explodeOn clear is stored as 0 |
	/// 2 = 2.
	/// </summary>
	public override bool CollHitThisBall(BallObj ballObj)
	{
		if (specialBallClassType > 0 || ballObj.suckableBall == false)
			return false;

		// GRAB
		int grabbedClass = -1;
		int grabbedAnimIndex = -1;
		int grabbedAttr = -1;
		if (ballObj.suckableBall)
		{
			bool letItGo = true;
			if (ballObj.classType == PigGameObj.CLASS_TYPE_BOMB_BALL)
			{
				BombBall bombX = (BombBall)ballObj;
				if (bombX.explodeOn == true)
				{
					letItGo = false;
				}
			}			
			else if (ballObj.classType == PigGameObj.CLASS_TYPE_BRAMBLE_BALL)
			{
				BrambleBall brambleX = (BrambleBall)ballObj;
				if (brambleX.explodeOn)
				{
					letItGo = false;
				}
			}
			


			if (letItGo)
			{	
				grabbedClass = ballObj.classType;
				grabbedAnimIndex = ballObj.GetAnimIndex();
				ballObj.BallGoesInTarget(this, true);

				if (ballObj.classType == PigGameObj.CLASS_TYPE_BOMB_BALL)
				{
					BombBall bombX = (BombBall)ballObj;
					if (bombX.explodeOn)
					{
						grabbedAnimIndex = 1;
					}
					else
					{
						grabbedAnimIndex = 0;
					}
					if (bombX.respawnerVersion == true)
					{
						grabbedAnimIndex |= 2;
					}
					

				}
				else if (ballObj.classType == PigGameObj.CLASS_TYPE_BRAMBLE_BALL)
				{
					BrambleBall brambleX = (BrambleBall)ballObj;
					
					if (brambleX.explodeOn)
					{
						grabbedAnimIndex = 1;
					}
					else
					{
						grabbedAnimIndex = 0;
					}
				}

			}

		}

		
		if (grabbedClass > -1)
		{


			if (OnScreen())
				PigGameObj.PlaySound(MidGame.VACUUM_SUCK_BALL_SOUND);
			// grabbedAttr stays -1, so a swallowed ball leaves specialAttr at -1 and is later
			// released through the plain spit branch of SpecialBallsNeedSpitting.
			specialAttr = grabbedAttr;
			specialBallClassType = grabbedClass;
			specialExtraInt = grabbedAnimIndex;
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_WHITE_BIG;						
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 3;
			FxInfoPack.staticPack.endScale = 3;
			FlashObj.LaunchGroupSpread(1);
		}

		return false;

	}

	/// <summary>
	/// Releases contents only when a class is stored.
	/// </summary>
	private void CheckForSpecialBallsToSpit()
	{
		if (specialBallClassType != CLASS_TYPE_NONE)
		{
			if (SpecialBallsNeedSpitting(specialBallClassType,specialExtraInt))
			{
			}
		}
	}
/// <summary>
/// Each branch launches along the segment's facing: the speed vector (0.3, 0) is rotated by angle.
/// Cake, disguise and powerup contents are launched from their spawner with specialExtraInt, while
/// a plain ball is spat out with a sound and flash, and the held class is cleared.
/// </summary>
private bool SpecialBallsNeedSpitting(int newClassType,int newExtraInt)
{
	if (specialAttr == EDITOBJ_CAKE_OFFSET)
	{
		PigGameObj.scrapVec1.set(0.3f, 0);			
						MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		
		CakeQuestObj.LaunchObj(pos.x,pos.y,angle,PigGameObj.scrapVec1.x,PigGameObj.scrapVec1.y,true, specialExtraInt, this).vel.set(PigGameObj.scrapVec1);

	}
	else if (specialAttr == EDITOBJ_DISGUISE_OFFSET)
	{
		PigGameObj.scrapVec1.set(0.3f, 0);			
						MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		
		DisguisePowerupObj.LaunchObj(pos.x,pos.y,PigGameObj.scrapVec1.x,PigGameObj.scrapVec1.y,true, specialExtraInt, false, this).vel.set(PigGameObj.scrapVec1);

	}
	else if (specialAttr == EDITOBJ_POWERUP_OFFSET)
	{
		PigGameObj.scrapVec1.set(0.3f, 0);			
		
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		
		PowerupBase.LaunchObj(pos.x,pos.y,angle,PigGameObj.scrapVec1.x,PigGameObj.scrapVec1.y,true, specialExtraInt, this).vel.set(PigGameObj.scrapVec1);

	}
	else if (specialBallClassType > 0)
	{	
		EightBallSpitter.SpitOutBall(this, specialBallClassType, -1, -1, specialExtraInt, angle, 0f);

		if (OnScreen())
			PigGameObj.PlaySound(MidGame.SPIT_BALL_SOUND);

		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_FLASH_WHITE_BIG;						
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = 3;
		FxInfoPack.staticPack.endScale = 3;
		FlashObj.LaunchGroupSpread(1);

		specialAttr = -1;
		specialBallClassType = CLASS_TYPE_NONE;
	}
	
	return true;
}



	/// <summary>
	/// Every state change restarts currentStateTime at 0. Entering idle pins both move targets to
	/// the current pos, which a follower reads as its next destination.
	/// </summary>
	public override void SetState(int newState)
	{
		
		currentState = newState;
		currentStateTime = 0;

		switch(currentState)
		{
			case STATE_IDLE:
				CollOn(true);
				
				targetGrowPosStart.set(pos);
				targetGrowPos.set(pos);

				UpdateCollExtents();
				break;
			
			case STATE_MOVING:
				CollOn(true);
				break;

			case STATE_STUCK:
			CollOn(true);
				
				break;


		}
	}



	/// <summary>
	/// The state timer advances only while level gameplay is running, so paused time does not
	/// count.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float step = frameTime.GetStep()*lm;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{			
			currentStateTime += step;
		}
	}



	public override void DrawShadow()
	{
		DrawSpriteAnimationCameraShadow(1,currentAnimation, PigGameObj.shadowOfsExtraHigh);	
	}


	/// <summary>
	/// Skipped when the cell-sized box around pos is outside the view.
	/// </summary>
	public override void Draw()
	{
		if (DrawUtil.IsVisible(pos.x,pos.y,cellWidth,cellHeight) == false)
		{
			return;
		}

		currentAnimation.Draw(0, pos, angle, origin, scale, color);
	}


}


/// <summary>
/// Pooled body segment that follows the part ahead of it, can hold a swallowed ball and explodes
/// from strong damage.
/// </summary>
public sealed class SnakeBody : SnakeBase
{
private const int objMax = 300;
/// <summary>
/// Points at whichever pool was selected last: LaunchObj switches it on each call, and StaticLoad
/// leaves it on the editor pool. The static counters read it.
/// </summary>
public static SnakeBody [] objList;
private static SnakeBody [] objListGame;
private static SnakeBody [] objListEditor;
	

protected const int ANIMS_MOVING = 7;
protected const int ANIMS_STOPPED = 10;


private static SpriteAnimationSet  spriteAnimSet;


	public SnakeBody()
	{
		cellWidth = 32;
		cellHeight = 32;
	

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		classType = CLASS_TYPE_SNAKE_BODY;

	}

	/// <summary>
	/// Builds the sprite set and both 300-object pools only once, then marks every pooled object
	/// deleted on each call. The two frames use 48-pixel cells at y 1216, with x = 8*26 + 48 + 0*48
	/// = 256 for stopped and 304 for moving.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{


			int cellSize = 64;
			int otherCellSize = 64;

			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24,cellSize,cellSize);
	
			otherCellSize = 48;
			cellSize = otherCellSize;

			spriteAnimSet.InitAnimData(ANIMS_STOPPED, true, new Point(8*26 + cellSize + 0*cellSize, 1216), 1, cellSize, cellSize); 
			spriteAnimSet.InitAnimData(ANIMS_MOVING, true, new Point(8*26 + cellSize + 1*cellSize, 1216), 1, cellSize, cellSize); 

		}

		if (objListGame == null)
		{
			objListGame = new SnakeBody[objMax];
			for(int index = 0; index < objListGame.Length; index++)
				{
					objListGame[index] = new SnakeBody();
					objListGame[index].LoadContent();
				}

			objListEditor = new SnakeBody[objMax];
			for(int index = 0; index < objListEditor.Length; index++)
				{
					objListEditor[index] = new SnakeBody();
					objListEditor[index].LoadContent();
				}
			
		}

		objList = objListGame;
		for(int index = 0; index < objList.Length; index++)
		{
			objList[index].SetDeleted();
		}

		objList = objListEditor;
		for(int index = 0; index < objList.Length; index++)
		{
			objList[index].SetDeleted();
		}
	
	}

	/// <summary>
	/// Scale 2 doubles the hit half-extents from 16 to 32.
	/// </summary>
	public override void LoadContent()
	{
		pos.x = 800f;pos.y = 800f;
	
		scale.set(2f);
		origin.set(0.5f);
		
			
		
			
		hitWidthHalf = 16;
		hitHeightHalf = 16;

		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
		
		
	}

	
	/// <summary>
	/// Spawn clears the chain links, and the held ball is emptied, so a reused object starts bare.
	/// The animation gets two sprites. Cell size becomes 48 for visibility culling, and the part is
	/// flagged to draw always.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle)
	{	
		Spawn();

		specialBallClassType = -1;
		specialExtraInt = 0;

		
		ClearCoveredSides();

		pos.set((spawnPos));

		targetGrowPos.set(pos);
		targetGrowPosStart.set(pos);

		angle = newAngle;
		lx = 0;

		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_STOPPED,animTimePerFrame,playSpeed);
		currentAnimation.CreateSprites(2);
		
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);

	
		collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf);
		
		UpdateCollExtents();
		PlayAnim(ANIMS_STOPPED,1.0f);
			cellWidth = 32+16;
			cellHeight = cellWidth;

		SetForceDrawAlways();
	}

	/// <summary>
	/// Uses the editor pool while the editor is active and the game pool otherwise, and takes the
	/// first deleted object the current level accepts. When none is free it reports the failure and
	/// returns null, so callers must check the result.
	/// </summary>
	public static SnakeBody LaunchObj(Vec2  spawnPos, float newAngle)
	{
		
		if (PigGameBase.editorActive)
			objList = objListEditor;
		else
			objList = objListGame;
		for(int index = 0; index < objList.Length; index++)
		{
			if (objList[index].Deleted() == true 
				 && MidGame.CurrentLevel().GetNewOtherObj(objList[index]) >= 0)
			{
				objList[index].Launch(spawnPos,newAngle);

				return objList[index];
			}
		}
		
		PigGameObj.CouldntGetNewObj(	);
		return null;
	}
	
	/// <summary>
	/// Always uses the game pool; level data is read into the object first, and the object is then
	/// relaunched at the loaded position and angle.
	/// </summary>
	public static SnakeBody LaunchObj(StringReader scanner, bool verbose)
	{
		
		objList = objListGame;
		for(int index = 0; index < objList.Length; index++)
		{
			if (objList[index].Deleted() == true 
				 && MidGame.CurrentLevel().GetNewOtherObj(objList[index]) >= 0)
			{
				objList[index].LoadLevelData(scanner, verbose);		

				objList[index].Launch(objList[index].pos,objList[index].angle);

				return objList[index];
			}
		}
		
		PigGameObj.CouldntGetNewObj(	);
		return null;
	}

	/// <summary>
	/// Explosion, cutter and player-boost damage break the segment; anything else leaves it and
	/// reports false.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_EXPLOSION)
			|| damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_CUTTER)
			|| damageInfo.HasDamage(DamageInfo.DAMAGE_EXPLOSION)
			|| damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_PLAYER_BOOST))
		{
			return Explode(damageInfo);
		}
		else
		return false;
	}
	
	/// <summary>
	/// Returns 1 when the held ball class is one of the two values checked, otherwise 0.
	/// </summary>
	public override int GetBallCount()
	{
			int retVal = 0;
			if (specialBallClassType == EDITOBJ_MATCH_OFFSET || specialBallClassType == 827)
			{
				retVal++;
			}
			return retVal;
	}
	



	/// <summary>
	/// Sums only live objects in the current level from the pool objList points to at the time of
	/// the call.
	/// </summary>
	public static int ActiveYellowBallCount()
	{
		int count = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && objList[i].Deleted() == false
					&& objList[i].currentLevel == MidGame.CurrentLevel())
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
			if (objList[i] != null && objList[i].Deleted() == false
					&& objList[i].currentLevel == MidGame.CurrentLevel())
			{

				if (objList[i].specialBallClassType == EDITOBJ_MATCH_OFFSET || objList[i].specialBallClassType == 827)
				{
					count++;
				}
			}
		}
		return count;
	}


	/// <summary>
	/// A ghosting player passes through. A boosting attack cancels the boost only if Explode
	/// actually broke the segment, and any other bump starts the player's CPU boost.
	/// </summary>
	public override bool PlayerBumped(Player bumpPlayer)
	{		
		if (bumpPlayer.IsGhosting())
		{
			return false;
		}
		else if (bumpPlayer.IsBoostingAttack())
		{
			if (Explode(null))
			{
				bumpPlayer.SpecialBoostCancel();
				
			}
		}
		else
		{	
			bumpPlayer.StartBoostCPU();
		}

		return false;
	}
	

	/// <summary>
	/// lx restarts at 0 so each new move begins at targetGrowPosStart.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		
		switch(currentState)
		{
			case STATE_IDLE:
				PlayAnim(ANIMS_STOPPED,1.0f);
				lx = 0;			
				break;
			
			case STATE_MOVING:
				PlayAnim(ANIMS_MOVING,1.0f);
				lx = 0;		
				break;
		}
	}



	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float step = frameTime.GetStep()*lm;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{			
			currentStateTime += step;
			currentAnimation.Update(frameTime);

			// The bomb countdown runs only for these held attributes when bit 0 of
			// specialExtraInt, the stored explodeOn flag, is set.
			if (specialAttr == 12 
				 || specialAttr == 30)
			{
				if ((specialExtraInt & 1) == 1)
				{
					bombExplodeTimer.update(step);
					if (bombExplodeTimer.isReady())
					{
						Explode(null);
					}
				}
			
			}

			switch(currentState)
			{
				case STATE_INIT:				
					SetState(STATE_IDLE);
					UpdateCollExtents();
					break;

				case STATE_IDLE:									
					scale.y =  MathHelp.Lerp(scale.y,squishStopped,squishLerp);
					
					// Starts a move once the part ahead is moving and more than blockSizeDouble
					// away; the target becomes the position that part started from.
					if (headPart != null && nextPart.IsMovingState() && nextPart.pos.distance(pos) > PigGameObj.blockSizeDouble)
					{
						targetGrowPos.set(nextPart.targetGrowPosStart);
						targetGrowPosStart.set(pos);

						PigGameObj.scrapVec1.set(targetGrowPos);
						PigGameObj.scrapVec1.subtract(targetGrowPosStart);
						// Heading from start to target, converted to degrees, becomes the
						// segment's angle.
						growAngle =  MathHelp.RAD_TO_DEG_RATIO *MathHelp.VectorToAng(
							PigGameObj.scrapVec1
							);
						angle = growAngle;

						SetState(STATE_MOVING);
					}
					break;
				
				case STATE_MOVING:
					scale.y =  MathHelp.Lerp(scale.y,squishMove,squishLerp);
					
					if (headPart == null)
					{
						SetState(STATE_IDLE);
					}
					else
					{
						
						
						// While the head moves, lx tracks the head's moveLerp; once it stops, lx
						// eases to 1 so the segment finishes its step.
						if (headPart.IsMovingState())
						{
							lx = MathHelp.Lerp(lx, headPart.moveLerp, moveLerpMag); 
						}
						else
						{
							lx = MathHelp.Lerp(lx, 1, moveLerpMag); 
						}

						
						// With start (0, 0), target (64, 0) and lx 0.5, pos becomes (32, 0).
						pos.lerp(targetGrowPosStart,targetGrowPos,lx);
						UpdateCollExtents();

						// The move ends on reaching the target or once lx reaches 1.
						if (pos.equalTo(targetGrowPos) || lx >= 1.0f)
						{		
							SetState(STATE_IDLE);
							pos.set(targetGrowPos);
							UpdateCollExtents();
							
						}	
					}
					break;
				
				// A stuck segment stays where it is.
				case STATE_STUCK:
					break;

			}
		}
	}
	



	/// <summary>
	/// Only the segment with no prevPart draws on its own; the others draw when it forces them.
	/// Held contents are drawn first, with the segment sprite over them.
	/// </summary>
	public override void Draw()
	{
		

		if (!forceDrawn && prevPart != null)
		{		
			return;
		}

		PigGameObj.scrapDrawVec1.set(pos);
		if (specialAttr == EDITOBJ_CAKE_OFFSET)
		{
			CakeQuestObjSpawner.DrawOutside(specialExtraInt,pos,0);
		}
		else if (specialAttr == EDITOBJ_DISGUISE_OFFSET)
		{
			DisguiseSpawner.DrawOutside(specialExtraInt,pos,0,false);
		}
		else if (specialAttr == EDITOBJ_POWERUP_OFFSET)
		{
			PowerupSpawner.DrawOutside(specialExtraInt,pos,0);
		}
		else
		{
			BallSpawner.DrawOutside(BallSpawner.GetAnimIndexFromClassType(specialBallClassType, specialExtraInt),PigGameObj.scrapDrawVec1,0);
			// A held item with bit 0 set is drawn twice more with additive blending, the second
			// copy moved by a random vector of size 10, which makes it shimmer.
			if (specialAttr == 12 
					 || specialAttr == 30)
			{
				if ((specialExtraInt & 1) == 1)
				{
					BallSpawner.DrawOutsideAdditive(BallSpawner.GetAnimIndexFromClassType(specialBallClassType, specialExtraInt),PigGameObj.scrapDrawVec1,0);
			
					MathHelp.RandVector2(PigGameObj.scrapDrawVec2,CalnoLioBase.Rand,10);
					PigGameObj.scrapDrawVec1.add(PigGameObj.scrapDrawVec2);

					BallSpawner.DrawOutsideAdditive(BallSpawner.GetAnimIndexFromClassType(specialBallClassType, specialExtraInt),PigGameObj.scrapDrawVec1,0);
				}
			
			}
		}
		currentAnimation.Draw(0, pos, angle, origin, scale, color);

		// A forced draw does not start another pass, so each part along nextPart gets ForceDraw
		// called once per frame.
		if (!forceDrawn && prevPart == null)
		{	
			for(SnakeBase part = nextPart; part != null; part = part.nextPart)
			{
				part.ForceDraw();
			}
		}


	}


}
