/*
 * Runs the head of a snake built from SnakeBase parts linked by prevPart and nextPart. On its
 * first gameplay update it spawns a tail behind itself, then alternates between an idle wait and a
 * timed grow step of one 90-degree move. After waiting, it probes the cell ahead and, if that cell
 * is blocked, tries turning to each side (turnsLeft sets which side first); if all three are
 * blocked it waits again. While growing it lerps between targetGrowPosStart and targetGrowPos,
 * eats overlapping balls (each eaten ball splices a SnakeBody in front of the tail) and crushes
 * blocks in its path. If its prevPart disappears while idle, it explodes.
 */
using UnityEngine;
using System.IO;
using com.tG.Bout3;

public sealed class SnakeHead : SnakeBase
{
	/// <summary>
	/// Shared by every head and built once by StaticLoad, which must run before Launch because
	/// Launch calls NewAnimation on it.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	/// <summary>
	/// Animation ids used as keys into spriteAnimSet: SetState plays ANIMS_CLOSED for idle and
	/// ANIMS_OPEN for growing.
	/// </summary>
	protected const int ANIMS_CLOSED = 7; 
	protected const int ANIMS_OPEN = 10; 

	/// <summary>
	/// Fraction of the current grow step, written on every growing frame; SnakeTail reads it
	/// through headPart to keep its own lerp in step with the head.
	/// </summary>
	public float moveLerp;
	/// <summary>
	/// Scaled time since Launch; the burp sound plays only once this passes 800, so balls eaten
	/// right after spawning stay silent.
	/// </summary>
	private float totalLivingTime;
	/// <summary>
	/// Chooses which side is tried first when the way ahead is blocked; saved, loaded, copied and
	/// edited as the only extra editor field.
	/// </summary>
	private bool turnsLeft;
	
	static public void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			int sizeX = 64;
			int sizeY = 64;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, sizeX, sizeY);
			
			int topX = 352; int topY = 1216;
			// Frames are 48x48 from here on, so the second ANIMS_OPEN strip starts at x = 352 +
			// 2*48 = 448, just after the two closed frames at 352.
			sizeY = 48; sizeX = sizeY;
			spriteAnimSet.InitAnimData(ANIMS_OPEN, true, new Point(topX, topY), 1, sizeX, sizeY); 
			spriteAnimSet.InitAnimData(ANIMS_CLOSED, false, new Point(topX, topY), 2, sizeX, sizeY); 
			spriteAnimSet.InitAnimData(ANIMS_OPEN, false, new Point(topX + 2*sizeX, topY), 2, sizeX, sizeY);
		}
	}


	public SnakeHead()
	{
		// Starting cell and hit sizes; LoadContent scales the hit size, and Launch widens the cell
		// to 48.
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
        needsEditorAngleArrow = true;
        editorCanRotate = true;
        editorSinglePlacement = true;
	}
	
	
	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;
		scale.set(2f);
		origin.set(0.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		// Both halves are multiplied by scale.x, so with scale 2 each half is 16 * 2 = 32 and the
		// box is 64 units wide.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
        Spawn();

		specialBallClassType = 0;
		specialExtraInt = 0;

		totalLivingTime = 0.0f;

		ClearCoveredSides();

		pos.set(spawnPos);
		angle = newAngle;
		// Turns the angle into a direction index by truncation: 0 gives 0, 90 gives 1, 270 gives
		// 3, and 135 gives 1.
		growIndexNew = (int) (angle / 90.0f);
		
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_OPEN, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(2);
		// Both sprites get the same setup; Draw renders only sprite 0.
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);

		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		// STATE_NEWGAME delays creating the tail until the first gameplay Update.
		SetState(STATE_NEWGAME);

		cellWidth = 48;
		cellHeight = cellWidth;
    }


	static public SnakeHead LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		// LoadContent runs before Launch so that FindCollRect gets the already scaled hit halves;
		// the method returns null when the level gives no slot, and Launch is skipped.
		SnakeHead newObj = new SnakeHead();
		newObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0)
		{
			newObj.Launch(spawnPos, newAngle, newShapeType);
			return newObj;
		}
		return null;
	}
	static public SnakeHead LaunchObj(StringReader scanner, bool verbose)
	{
		SnakeHead newObj = new SnakeHead();
		newObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0)
		{
			// Loads pos, angle and turnsLeft, then launches at the loaded position so the loaded
			// values go through the same setup.
			newObj.LoadLevelData(scanner, verbose);
			
			newObj.Launch(newObj.pos, newObj.angle, newObj.loadAnimIndex);
			return newObj;
		}
		return null;
	}
	
	public override bool DamageHit(DamageInfo damageInfo)
	{
		// The head never takes damage.
		return false;
	}
	
	public override bool PlayerBumped(Player bumpPlayer)
	{
        if (bumpPlayer.IsGhosting())
            return false;
		
		// A player is hurt only by a head that is moving.
		if (currentState != STATE_GROWING)
			return false;
				
		bumpPlayer.BumpSpikes(this);
		
		if (currentState == STATE_GROWING)
		{
			// Cancels the step: the head goes back to where the step began, and
			// SetState(STATE_IDLE) then collapses both grow targets onto that position.
			pos.set(targetGrowPosStart);
			moveLerp = 0;
			SetState(STATE_IDLE);
		}

		return false;
	}
	
	public override bool BallBumped(BallObj ballObj)
	{
		// Balls pass through until the tail has been created and is still alive; moving blocks and
		// pill bugs are never eaten.
		if (prevPart == null || prevPart.Deleted())
			return false;
		
		if (ballObj.classType == CLASSTYPE_MOVING_BLOCK || ballObj.isPillBug())
			return false;
		
		return CollHitThisBall(ballObj);
	}
	
	/// <summary>
	/// Links in a new SnakeBody between the tail side and the head, so tail&lt;-&gt;head becomes
	/// tail&lt;-&gt;body&lt;-&gt;head. The body starts at prevPart's position and takes prevPart's
	/// grow targets, so it begins in step with its neighbour. Nothing is added if there is no
	/// prevPart or the body could not be launched.
	/// </summary>
	void EatBallMakePart()
	{
		if (prevPart != null)
		{
			SnakeBody newPart = SnakeBody.LaunchObj(prevPart.pos, angle);
			if (newPart != null)
			{
				newPart.headPart = this;
				
				newPart.targetGrowPos.set(prevPart.targetGrowPos);
				newPart.targetGrowPosStart.set(prevPart.targetGrowPosStart);
				
				newPart.prevPart = prevPart;
				prevPart.nextPart = newPart;
				newPart.nextPart = this;
				
				prevPart = newPart;
				
				newPart.CopyNewPartInfo(this);
			}
		}
	}

	public override bool CollHitThisBall(BallObj ballObj)
	{
		// Eating is allowed only while idle or growing, only after the tail exists, and only for
		// suckable balls.
		if (currentState != STATE_GROWING && currentState != STATE_IDLE)
			return false;
		
		if (prevPart == null || !ballObj.suckableBall)
			return false;
		
		// These stay -1 unless a ball is actually eaten; hitClassType > -1 later marks success.
		int hitClassType = -1;
		int hitAnimIndex = -1;
		int hitSpecialAttr = -1;
		int hitSpitterIdLevel = -1;
		int hitIdLevel = -1;
		
		if (ballObj.suckableBall)
		{
			bool suckThisBall = true;
			
			if (ballObj.classType == CLASSTYPE_BOMB_BALL)
			{
				BombBall bombBall = (BombBall) ballObj;
			}
			else if (ballObj.classType == CLASSTYPE_BRAMBLE_BALL)
			{
				BrambleBall brambleBall = (BrambleBall) ballObj;
				// A bramble ball whose explodeOn is set is left alone.
				if (brambleBall.explodeOn)
					suckThisBall = false;
			}
			
			if (suckThisBall)
			{
				hitClassType = ballObj.classType;
				hitSpecialAttr = ballObj.specialAttribute;
				
				if (ballObj.specialAttribute == SPECIAL_ATTR_CAKE)
				{
					CakeQuestObj cakeQuestObj = (CakeQuestObj) ballObj;
					hitAnimIndex = cakeQuestObj.questType;
				}
				else if (ballObj.specialAttribute == SPECIAL_ATTR_DISGUISE)
				{
					DisguisePowerupObj disguiseObj = (DisguisePowerupObj) ballObj;
					hitAnimIndex = disguiseObj.disguiseType;
				}
				else if (ballObj.specialAttribute == SPECIAL_ATTR_POWERUP)
				{
					PowerupBase powerUp = (PowerupBase) ballObj;
					hitAnimIndex = powerUp.powerupType;
				}
				else
				{
					hitAnimIndex = ballObj.GetAnimIndex();
					
					if (ballObj.classType == CLASSTYPE_BOMB_BALL)
					{
						BombBall bombBall = (BombBall) ballObj;
						// Bomb state packed as bits: bit 0 is explodeOn and bit 1 is
						// respawnerVersion, so an exploding respawner bomb gives 3.
						hitAnimIndex = (bombBall.explodeOn ? 1 : 0);
						hitAnimIndex |= (bombBall.respawnerVersion ? 2 : 0);
					}
					else if (ballObj.classType == CLASSTYPE_BRAMBLE_BALL)
					{
						BrambleBall brambleBall = (BrambleBall) ballObj;
						hitAnimIndex = (brambleBall.explodeOn ? 1 : 0);
					}
				}
				
				hitSpitterIdLevel = ballObj.spitterIdLevel;
				hitIdLevel = ballObj.idLevel;
	
				ballObj.BallGoesInTarget(this, true);
			}
		}
		
		if (hitClassType > -1)
		{
			if (this.OnScreen() && totalLivingTime > 800)
				PlaySound(MidGame.PIG_BOW_BURP_SOUND1);
			
			specialBallClassType = hitClassType;
			specialExtraInt = hitAnimIndex;
			specialAttr = hitSpecialAttr;
						
			// staticPack is shared, so it is cleared before it is filled for this flash.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;	
			FxInfoPack.staticPack.newLoopingAnim = false;	
			FxInfoPack.staticPack.startScale = 3;
			FxInfoPack.staticPack.endScale = 3;
			FlashObj.LaunchGroupSpread(1);
			
			// One eaten ball adds exactly one body segment.
			EatBallMakePart();
		}
		
		// Returns false on every path, whether or not a ball was eaten.
		return false;
	}
	
	public override void SetState(int newState)
	{
		currentState = newState;
		// Entering any state restarts its timer, which Update compares against growWaitTime or
		// growTime.
		currentStateTime = 0;
				
        switch (currentState)
        {
			case STATE_IDLE:
                PlayAnim(ANIMS_CLOSED, playSpeed);
				CollOn(true);
				// Idle collapses both grow targets onto the current position, so the next probe
				// and any tail following it start from here.
				targetGrowPosStart.set(pos);
				targetGrowPos.set(pos);
                UpdateCollExtents();
                break;

            case STATE_GROWING:
                PlayAnim(ANIMS_OPEN, playSpeed);
				CollOn(true);
                break;

			case STATE_DYING:
				CollOn(true);
                break;
       }
    }

	
	private void HitAllBalls()
	{				
		// Only the first ballListCurr entries are scanned; null, deleted or non-colliding entries
		// are skipped.
		BallObj[] ballList = currentLevel.ballList;
		int ballListCurr = currentLevel.ballListCurr;
		
		for (int n = 0; n < ballListCurr; n++)
		{
			BallObj ballObj = ballList[n];
			
			if (ballObj != null && ballObj.CollOn() && !ballObj.Deleted())
			{
				if (CollHelp.CircleCircleHit(pos, 18, ballObj.pos, ballObj.hitWidthHalf, true))
				{
					CollHitThisBall(ballObj);
					// At most one ball is eaten per frame.
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// True when the block is this head or a part whose headPart is this head. A tail counts only
	/// while didMove is still false.
	/// </summary>
	private bool HitMyOwnPart(PigGameObj hitBlock)
	{
		SnakeBase hitSnake = null;
		
		if (hitBlock != null)
		{
			if (hitBlock.classType == CLASSTYPE_SNAKE_TAIL) 
			{
				SnakeTail tail = (SnakeTail) hitBlock;
				if (!tail.didMove)
					hitSnake = (SnakeBase) hitBlock;
			}
			if (hitBlock.classType == CLASSTYPE_SNAKE_HEAD) 
				hitSnake = (SnakeBase) hitBlock;
			if (hitBlock.classType == CLASSTYPE_SNAKE_BODY) 
				hitSnake = (SnakeBase) hitBlock;
			
			if (hitSnake != null)
			{
				if (hitSnake == this)
				{
					return true;
				}
				if (hitSnake.headPart == this)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// True for any snake head, body or tail, whichever snake it belongs to.
	/// </summary>
	private bool HitSnakePart(PigGameObj hitBlock)
	{
		SnakeBase hitSnake = null;
		
		if (hitBlock != null)
		{
			if (hitBlock.classType == CLASSTYPE_SNAKE_HEAD) 
				hitSnake = (SnakeBase) hitBlock;
			if (hitBlock.classType == CLASSTYPE_SNAKE_BODY) 
				hitSnake = (SnakeBase) hitBlock;
			if (hitBlock.classType == CLASSTYPE_SNAKE_TAIL) 
				hitSnake = (SnakeBase) hitBlock;
			
			if (hitSnake != null)
			{
				return true;
			}
		}
		return false;
	}
	
	public int GetBodySegmentCount()
	{
		// Counts only SnakeBody links from the head back toward the tail, capped at 500 steps;
		// with one tail and three bodies the result is 3.
		SnakeBase snake = prevPart;
		int cnt = 0;
		int partCnt = 0;
		while (cnt < 500 && snake != null)
		{
			if (snake.classType == CLASSTYPE_SNAKE_BODY)
				partCnt++;
			
			snake = snake.prevPart;
			cnt++;
		}
		return partCnt;
	}
	
	/// <summary>
	/// Lists the wall types a head may move into. Doors count only if they can open from the head's
	/// position. A big space block counts when its break size is at most the body count, so size 3
	/// needs three bodies.
	/// </summary>
	public bool CanEnterBlock(PigGameObj hitBlock)
	{
		if (hitBlock != null)
		{
			if (hitBlock.classType == CLASSTYPE_WALL_WOODEN) 
				return true;
			
			if (hitBlock.classType == CLASSTYPE_WALL_SPACE_LARGE) 
				return true;
			
			if (hitBlock.classType == CLASSTYPE_WALL_INVISIBLE) 
				return true;
			
			if (hitBlock.classType == CLASSTYPE_WALL_DOOR) 
			{
				WallDoorBlock whatBlock = (WallDoorBlock) hitBlock;
				if (whatBlock.CanOpen(pos))
					return true;
			}
			else if (hitBlock.classType == CLASSTYPE_WALL_DOUBLE_DOOR) 
			{
				WallDoubleDoorBlock whatBlock = (WallDoubleDoorBlock) hitBlock;
				if (whatBlock.CanOpen(pos))
					return true;
			}
			else if (hitBlock.classType == CLASSTYPE_WALL_GROUND) 
			{
				return true;
			}
			else if (hitBlock.classType == CLASSTYPE_WALL_SPACE_BIG) 
			{
				WallSpaceBigBlock whatBlock = (WallSpaceBigBlock) hitBlock;
				if (whatBlock.GetBreakSize() <= GetBodySegmentCount())
					return true;
			}
		}
		return false;
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
	
		// Time is scaled by lm and also feeds totalLivingTime below.
		float dt = frameTime.GetStep() * lm;
		
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += dt;
			
			switch (currentState)
			{
				case STATE_NEWGAME:
					// The tail spawns on the head's own cell and is linked both ways before the
					// head goes idle.
					prevPart = SnakeTail.LaunchObj(pos, angle, 0);
					prevPart.nextPart = this;
					prevPart.headPart = this;
					
					SetState(STATE_IDLE);
					break;
					
				case STATE_IDLE:
				
					// Losing the tail destroys the head.
					if (prevPart == null || prevPart.Deleted())
					{
						DamageInfo.staticDamage.Clear();
						Explode(DamageInfo.staticDamage);
						break;
					}
				
					// First probe, straight ahead. growVector is (growSize, 0) rotated to
					// growIndexNew * 90 degrees. The probe segment runs from x - testBlockWidth to
					// x + testBlockWidth, horizontal, through pos + growVector.
					if (currentStateTime > growWaitTime)
					{						
						growAngle = growIndexNew * 90;
						angle = growAngle;
						int prevGrowIndexNew = growIndexNew;
													
						growVector.set(growSize, 0.0f);
						MathHelp.RotateVector(growVector, MathHelp.toRadians(growAngle));
						PigGameObj.lineStartPos.set(-testBlockWidth, 0.0f);
						PigGameObj.lineStartPos.add(pos);
						PigGameObj.lineStartPos.add(growVector);
												
						PigGameObj.lineEndPos.set(testBlockWidth, 0.0f);
						PigGameObj.lineEndPos.add(pos);
						PigGameObj.lineEndPos.add(growVector);
						
						PigGameObj hitBlock = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, 
							PigGameObj.lineEndPos, testFlags);
							
						// Parts of other snakes, and this snake's tail once it has moved, are
						// treated as empty space. This head's other parts stay as blockers, and
						// CanEnterBlock rejects them.
						if (HitSnakePart(hitBlock) && !HitMyOwnPart(hitBlock))
						{
							hitBlock = null;
						}
							
						if (hitBlock == null || CanEnterBlock(hitBlock))
						{
							PigGameObj.scrapVec1.set(pos);
							PigGameObj.scrapVec1.add(growVector);
							targetGrowPos.set(PigGameObj.scrapVec1);
							targetGrowPosStart.set(pos);
							growIndexMine = growIndexNew;
							SetState(STATE_GROWING);
							break;
						}
						
						// try other way
						int prevGrowIndexNew2 = growIndexNew;
						
						if (!turnsLeft)
							growIndexNew--;
						else
							growIndexNew++;
							
						if (turnsLeft)
						{
							if (growIndexNew >= 4)
								growIndexNew = 0;
						}
						else
						{
							if (growIndexNew < 0)
								growIndexNew = 3;
						}	
						
						growAngle = growIndexNew * 90;
						angle = growAngle;
													
						growVector.set(growSize, 0.0f);
						MathHelp.RotateVector(growVector, MathHelp.toRadians(growAngle));
						PigGameObj.lineStartPos.set(-testBlockWidth, 0.0f);
						PigGameObj.lineStartPos.add(pos);
						PigGameObj.lineStartPos.add(growVector);
												
						PigGameObj.lineEndPos.set(testBlockWidth, 0.0f);
						PigGameObj.lineEndPos.add(pos);
						PigGameObj.lineEndPos.add(growVector);
						
						hitBlock = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, 
							PigGameObj.lineEndPos, testFlags);
							
						if (HitSnakePart(hitBlock) && !HitMyOwnPart(hitBlock))
						{
							hitBlock = null;
						}
							
						if (hitBlock == null || CanEnterBlock(hitBlock))
						{
							PigGameObj.scrapVec1.set(pos);
							PigGameObj.scrapVec1.add(growVector);
							targetGrowPos.set(PigGameObj.scrapVec1);
							targetGrowPosStart.set(pos);
							growIndexMine = growIndexNew;
							SetState(STATE_GROWING);
							break;
						}
						
						// try other way
						growIndexNew = prevGrowIndexNew2;
						
						if (turnsLeft)
							growIndexNew--;
						else
							growIndexNew++;
							
						if (turnsLeft)
						{
							if (growIndexNew < 0)
								growIndexNew = 3;
						}
						else
						{
							if (growIndexNew >= 4)
								growIndexNew = 0;
						}
						
						growAngle = growIndexNew * 90;
						angle = growAngle;
													
						growVector.set(growSize, 0.0f);
						MathHelp.RotateVector(growVector, MathHelp.toRadians(growAngle));
						PigGameObj.lineStartPos.set(-testBlockWidth, 0.0f);
						PigGameObj.lineStartPos.add(pos);
						PigGameObj.lineStartPos.add(growVector);
												
						PigGameObj.lineEndPos.set(testBlockWidth, 0.0f);
						PigGameObj.lineEndPos.add(pos);
						PigGameObj.lineEndPos.add(growVector);
						
						hitBlock = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, 
							PigGameObj.lineEndPos, testFlags);
							
						if (HitSnakePart(hitBlock) && !HitMyOwnPart(hitBlock))
						{
							hitBlock = null;
						}
							
						if (hitBlock == null || CanEnterBlock(hitBlock))
						{
							PigGameObj.scrapVec1.set(pos);
							PigGameObj.scrapVec1.add(growVector);
							targetGrowPos.set(PigGameObj.scrapVec1);
							targetGrowPosStart.set(pos);
							growIndexMine = growIndexNew;
							SetState(STATE_GROWING);
							break;
						}
						
						// if no spot found, wait..
						
						// go back orig..
						growIndexNew = prevGrowIndexNew;
						
						currentStateTime = 0;
					}
					break;
			
				case STATE_GROWING:
				
					HitAllBalls();
								
					// Progress of the step. With growTime 200 and 50 elapsed, moveAmt is 0.25 and
					// the head sits a quarter of the way to targetGrowPos.
					float moveAmt = currentStateTime / growTime;
					pos.lerp(targetGrowPosStart, targetGrowPos, moveAmt);					
					UpdateCollExtents();

					// A short diagonal segment ending at pos finds any wall object under the
					// head's current position.
					PigGameObj.lineStartPos.set(pos.x + 1, pos.y + 1);
					PigGameObj.lineEndPos.set(pos);
					
					PigGameObj growHitBlock = MidGame.CurrentLevel().LineHitWallObjs4(PigGameObj.lineStartPos, 
						PigGameObj.lineEndPos, testFlags, CLASSTYPE_SNAKE_HEAD);
					
					if (growHitBlock != null && !growHitBlock.Deleted())
					{
						bool hitBlockHit = true;
						if (HitMyOwnPart(growHitBlock))
						{
							hitBlockHit = false;
						}
						
						if (hitBlockHit)
						{
							DamageInfo.staticDamage.Clear();
							DamageInfo.staticDamage.instigator = this;
							DamageInfo.staticDamage.attackPos.set(pos);
							MathHelp.AngToVector(MathHelp.toRadians(angle), DamageInfo.staticDamage.attackDir);
							DamageInfo.staticDamage.damageAmount = 1;
							DamageInfo.staticDamage.damageType = DMG_TYPE_CRUSH;
							// Any block the head moves into that is not one of its own parts takes
							// 1 crush damage aimed along the head's facing.
							growHitBlock.DamageHit(DamageInfo.staticDamage);
							
							if (!CanEnterBlock(growHitBlock))
							{							
								// If the block still stops the head, the time added this frame is
								// taken back, so the head holds its place and tries again next
								// frame.
								currentStateTime -= dt;
								moveAmt = currentStateTime / growTime;
								pos.lerp(targetGrowPosStart, targetGrowPos, moveAmt);					
								UpdateCollExtents();
							}
						}
					}
					
					// At the end of the step, SetState first sets the targets to the current
					// position; those are then snapped to the grid and pos jumps onto the snapped
					// target, so the head stays on grid cells.
					if (currentStateTime >= growTime)
					{
						SetState(STATE_IDLE);
						targetGrowPos.x = PigGameObj.FloatSnapToGrid(targetGrowPos.x);
						targetGrowPos.y = PigGameObj.FloatSnapToGrid(targetGrowPos.y);
						targetGrowPosStart.x = PigGameObj.FloatSnapToGrid(targetGrowPosStart.x);
						targetGrowPosStart.y = PigGameObj.FloatSnapToGrid(targetGrowPosStart.y);
						pos.set(targetGrowPos);
    					UpdateCollExtents();
    				}
					
					moveLerp = moveAmt;

					break;
					
				case STATE_DYING:
					break;
			}
		}
		
		totalLivingTime += dt;
	}

	
	public override void Draw()
	{
		// While a tail exists, the head is drawn only when the tail's Draw walk calls ForceDraw on
		// it.
		if (forceDrawn || prevPart == null)
		{
			currentAnimation.Draw(0, pos, angle, origin, scale, color);
		}
	}

	/// <summary>
	/// Label of the single extra field; save and load both handle it as a label followed by a bool,
	/// in that order.
	/// </summary>
	private static string[] editorNames = {"Turns Left"};
	public override string SaveEditorData(string saveStr, bool verbose)
	{
	    int editorInt = 0; // just in case..
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorInt], verbose);
		saveStr = EditObj.saveValue(saveStr, turnsLeft);
		editorInt++;

		return saveStr;
	}
	
	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		
		// Must mirror SaveEditorData: the verbose label first, then the turnsLeft value.
		PigGameObj.LoadVerbose(scanner, verbose);
		turnsLeft = PigGameObj.LoadBoolean(scanner);
	}

	// Editing Only
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int editorInt = 0; // just in case..
		// Adds one bool button at the shared PigGameObj.infoIndex and advances that index for
		// whatever comes next.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], 
			pmenu, editorNames[editorInt], PigGameObj.infoIndex);
		editorInt++;
		PigGameObj.infoIndex++;

		return infoButtons;
	}
	
	
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Reads the button in slot EDITOR_TURNS_LEFT, which is 8.
		PigGameObj.UpdateEditorBox((EditorButtonInput) infoButtons[EDITOR_TURNS_LEFT], 
			turnsLeft);
	}

	public const int EDITOR_TURNS_LEFT = 8; 

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, 
	    PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case EDITOR_TURNS_LEFT:
				turnsLeft = inputButton.GetBoolean();
				break;
		}
	}
	
	public override void Copy(PigGameObj src)
	{
	    base.Copy(src);
	    // The cast throws InvalidCastException if src is not a SnakeHead.
	    SnakeHead srcSnake = (SnakeHead) src;
	    
		turnsLeft = srcSnake.turnsLeft;
	}
}
