/*
 * Runs the snake's tail, which follows the part in front of it one grid step at a time. When that
 * part is moving and has pulled more than blockSizeDouble away, the tail takes the start of that
 * part's step as its own goal and lerps there, tracking the head's moveLerp. It squishes scale.y
 * while moving and explodes when its nextPart is gone. A player touching it is spiked from behind;
 * otherwise the player either breaks it with a boosting attack or is given a boost. Its Draw walks
 * forward through nextPart, so the whole chain is drawn starting from the tail.
 */
using UnityEngine;
using System.IO;

public sealed class SnakeTail : SnakeBase
{
	/// <summary>
	/// Shared by every tail and built once by StaticLoad, which must run before Launch.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;
		
	float moveLerp;
	
	protected const int ANIMS_MOVING = 7; 
	protected const int ANIMS_STOPPED = 10; 
	
	/// <summary>
	/// After this much idle time the tail shows its stopped animation, and player contact no longer
	/// checks for spikes.
	/// </summary>
	static float idleTailTime = 500;
	
	/// <summary>
	/// Set on the first grow step; SnakeHead.HitMyOwnPart treats the tail as its own blocker only
	/// while this is false.
	/// </summary>
	public bool didMove;
	
	static public void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			int sizeX = 64;
			int sizeY = 64;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, sizeX, sizeY);
			
			sizeY = 48; sizeX = sizeY;
			spriteAnimSet.InitAnimData(ANIMS_MOVING, true, new Point(544, 1216), 1, sizeX, sizeY); // moving
			spriteAnimSet.InitAnimData(ANIMS_STOPPED, true, new Point(208, 1216), 1, sizeX, sizeY); // standing
		}
	}


	public SnakeTail()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		classType = CLASSTYPE_SNAKE_TAIL;
	}
	
	
	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;
		scale.set(2f);
		origin.set(0.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();
        
		specialBallClassType = 0;
		specialExtraInt = 0;

		ClearCoveredSides();
		
		didMove = false;
		
		pos.set(spawnPos);
		// Both targets start at the spawn point, so a head walking back onto this spot reads a
		// tail that has not moved yet.
		targetGrowPos.set(pos);
		targetGrowPosStart.set(pos);
		angle = newAngle;
		moveLerp = 0;
		
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_STOPPED, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(2);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);

		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		cellWidth = 48;
		cellHeight = cellWidth;
		
		SetForceDrawAlways();
    }


	static public SnakeTail LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		SnakeTail newObj = new SnakeTail();
		newObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0)
		{
			newObj.Launch(spawnPos, newAngle, newShapeType);
			return newObj;
		}
		return null;
	}
	static public SnakeTail LaunchObj(StringReader scanner, bool verbose)
	{
		SnakeTail newObj = new SnakeTail();
		newObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0)
		{
			newObj.LoadLevelData(scanner, verbose);
			
			newObj.Launch(newObj.pos, newObj.angle, 0);
			return newObj;
		}
		return null;
	}
	
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;
				
        switch (currentState)
        {
			case STATE_IDLE:
				CollOn(true);
				targetGrowPosStart.set(pos);
				targetGrowPos.set(pos);
                UpdateCollExtents();
                break;

            case STATE_GROWING:
                didMove = true;
                moveLerp = 0;
                PlayAnim(ANIMS_MOVING, playSpeed);
				CollOn(true);
                break;
       }
    }

	

	public override bool PlayerBumped(Player bumpPlayer)
	{
        if (bumpPlayer.IsGhosting())
            return false;
        
        // A tail that has settled in idle long enough skips the spike check.
        if (currentStateTime >= idleTailTime && currentState == STATE_IDLE)
        {
		    // do nothing
		}
		else
		{
    		PigGameObj.scrapVec1.set(bumpPlayer.pos);
    		PigGameObj.scrapVec1.subtract(pos);
    		PigGameObj.scrapVec1.normalize();
    		
    		MathHelp.AngToVector(MathHelp.toRadians(angle), PigGameObj.scrapVec2);
            
    		// scrapVec1 points from the tail to the player and scrapVec2 is the facing. A dot
    		// below -0.4 means the player is roughly behind; directly behind gives -1 and spikes.
    		if (Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2) < -.4f)
    		{
    			bumpPlayer.BumpSpikes(this);
    			return false;
    		}
    	}
    
    	if (bumpPlayer.IsBoostingAttack())
    	{
    	    // A boosting attack that explodes the tail cancels the player's special boost.
    	    if (Explode(null))
    		    bumpPlayer.SpecialBoostCancel();
    	}
    	else
    	{
    	    bumpPlayer.StartBoostCPU();
    	}
	
		return false;
	}
	
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (currentState == STATE_IDLE)
		{
			// Only an idle tail breaks, and only from bash, explode or crush damage; a growing
			// head deals crush damage.
			if (damageInfo.HasDamage(DMG_TYPE_BASH) || 
			    damageInfo.HasDamage(DMG_TYPE_EXPLODE) || 
			    damageInfo.HasDamage(DMG_TYPE_CRUSH))
				return Explode(damageInfo);
		}
		
		return false;
	}


	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		
		float dt = frameTime.GetStep() * lm;
		
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += dt;

			switch (currentState)
			{
				case STATE_NEWGAME:
					SetState(STATE_IDLE);
					UpdateCollExtents();
					break;
					
				case STATE_IDLE:
					if (currentStateTime > idleTailTime)
					{
				        PlayAnim(ANIMS_STOPPED, playSpeed);
					}
				
					scale.y = MathHelp.Lerp(scale.y, squishStopped, squishLerp);
                
					// The tail cannot live without the part in front of it.
					if (nextPart == null || nextPart.Deleted())
					{
						DamageInfo.staticDamage.Clear();
						Explode(DamageInfo.staticDamage);
						break;
					}
				
					// The tail follows only after the part ahead is moving and more than
					// blockSizeDouble away. Its goal is where that part's step began, and its
					// angle is the direction of the move.
					if (headPart != null &&
						nextPart.IsMovingState() && nextPart.pos.distance(pos) > blockSizeDouble)
					{
						targetGrowPos.set(nextPart.targetGrowPosStart);
						targetGrowPosStart.set(pos);
						
						PigGameObj.scrapVec1.set(targetGrowPos);
						PigGameObj.scrapVec1.subtract(targetGrowPosStart);
						growAngle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
						angle = growAngle;
						SetState(STATE_GROWING);
					}
					break;
			
				case STATE_GROWING:
	                scale.y = MathHelp.Lerp(scale.y, squishMove, squishLerp);
	                
					if (headPart == null)
					{
						// head deleted
						SetState(STATE_IDLE);
						break;
					}
					
					// Follows the head's step progress while the head moves; otherwise it eases on
					// toward 1 so the step still finishes.
					if (headPart.IsMovingState())
						moveLerp = MathHelp.Lerp(moveLerp, headPart.moveLerp, moveLerpMag);
					else
						moveLerp = MathHelp.Lerp(moveLerp, 1.0f, moveLerpMag);
					
					pos.lerp(targetGrowPosStart, targetGrowPos, moveLerp);
					UpdateCollExtents();
					
					// The step ends on arrival or once moveLerp reaches 1; SetState(STATE_IDLE)
					// then resets both targets to pos.
					if (pos.equalTo(targetGrowPos) || moveLerp >= 1.0f)
						SetState(STATE_IDLE);
					break;
			}
		}
	}

	
	public override void Draw()
	{
		// Only a tail with no prevPart draws the chain. It draws itself, then calls ForceDraw on
		// each nextPart up to the head.
		if (!forceDrawn && prevPart != null)
		{
			return;
		}
		
		currentAnimation.Draw(0, pos, angle, origin, scale, color);
		
		if (!forceDrawn && prevPart == null)
		{
			SnakeBase partDraw = nextPart;
			while (partDraw != null)
			{
				partDraw.ForceDraw();
				partDraw = partDraw.nextPart;
			}
		}
	}
}
