/*
 * A pooled, grabbable quest-item ball that flies, can be spat, and optionally respawns at its
 * launch point. StaticLoad builds one global pool of 200 instances that share static sprite sheets
 * and settings; each instance loads its animations once and starts deleted. LaunchObj hands out
 * the first deleted slot the level accepts, and Launch resets it, giving it a quest type that is
 * also the index of the item animation it shows. Each frame Update moves the ball by its velocity
 * and applies the rules of its state: a speed cap while spit, deceleration while idle, or the
 * hide, reset and regrow sequence of a respawn. DrawBall draws orbiting shine sprites, faint flash
 * passes and then the item sprite.
 */
using UnityEngine;

public sealed class CakeQuestObj : BallGrabObj
{	
	/// <summary>
	/// Both respawn states switch collision off in SetState, and Draw and DrawShadow hide the ball
	/// during STATE_RESPAWN_WAIT.
	/// </summary>
	public const int STATE_RESPAWN_WAIT = 59;
	public const int STATE_RESPAWN = 60;
	
	/// <summary>
	/// Launch clears this flag, so SetAsRespawning only takes effect when it is called after
	/// Launch.
	/// </summary>
	private bool respawnerVersion = false;

	public const int objMax = 200; 
	
	public static CakeQuestObj[] objList; //This is the GLOBAL list of all the objects
	
	public int questType;
	public const int QUEST_TYPE_NON_QUEST_BALL = -2;
	
	public const int QUEST_TYPE_HAMMER = 0;
	public const int QUEST_TYPE_HAIRBRUSH = 1;
	public const int QUEST_TYPE_TEDDYBEAR = 2;
	public const int QUEST_TYPE_KEYS = 3;
	public const int QUEST_TYPE_MUSIC = 4;
	public const int QUEST_TYPE_MIRROR = 5;
	public const int QUEST_TYPE_ROSE = 6;
	public const int QUEST_TYPE_GREEN_CARD = 7;
	public const int QUEST_TYPE_PAPERS = 8;
	
	public const int ANIMS_SHINE = 9;
	
	public const int ANIMS_MAX_OBJECTS = 98;

	/// <summary>
	/// Slots 0 to 8 hold the item animations indexed by quest type, and slot 9 (ANIMS_SHINE) holds
	/// the shine strip.
	/// </summary>
	public const int ANIMS_MAX = 10; //This is how many slots for the animations we have
	
	private SpriteAnim shineAnim;
	private float shineAngle = 0;
	
	public float playSpeed = 1;
	
	private DelayTimer trailChunkTimer = new DelayTimer(50);
	
	private Vec2 forwardVec = new Vec2(0);
	private Vec2 originalPos = new Vec2();
	private Vec2 originalVel = new Vec2(0);
	
	private Vec2 shineScale = new Vec2(1);
	private Vec2 shineDisguiseScale = new Vec2(1.5f,2);
	
	public CakeQuestObj()
	{
		suckableBall = true;
		suckInSpeedMax = 0.1f;
		// The squared value is derived here from the maximum, so change both together.
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;

		capturedBallSlowMod = 1;
		
		//Since this ball is of a different scale, we have to increase the size of the grab distance, otherwise you can't grab it without bumping into it with yourself
		if (MidGame.IsTablet() && !tabletScaleAdded)
		{
			// ballScale is static and shared by all 200 pooled instances, so the static flag makes
			// the tablet bonus apply once rather than once per constructor call.
			ballScale += Player.tabletExtraScale;
			tabletScaleAdded = true;
		}
		
		anims = new SpriteAnim[ANIMS_MAX]; //Set this in the beginning of each new object, to set the total number of animations needed
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = 30;
		hitHeightHalf = 30;
		
		flySpeed = 0.25f;
		spitSpeed = 0.8f;
		
		classType = 820;

		//--Other Options--
		
		doesFastDamage = true;
		
		bounceEnergy = 0.1f;
	}

	/// <summary>
	/// With the default ballScale of 2.5, this returns 2.5 unless the ball is captured and has an
	/// owner, in which case capturedScaleMod is applied.
	/// </summary>
	public override float GetMyBallScale()
	{
		if (currentState == STATE_CAPTURED)
		{
			if (specialOwnerObj != null)			
			{
				return ballScale * capturedScaleMod;
			}
		}
		
		return ballScale;
	}	
	
	/// <summary>
	/// The sprite sheets must be created before the pool, because LoadContent builds each animation
	/// from them. The pool is built only on the first call, so later calls neither recreate it nor
	/// mark it deleted again.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png"); //This is the name of the spritesheet PNG, make sure you include the data/ for this directory
		}

		if (spriteSheet2 == null) //spritesheet2 holds the shine animation
		{
			spriteSheet2 = new SpriteSheet("data/playeranims.png");
		}		
		
		//Do nothing if list has objects already
		if (objList == null)
		{
			objList = new CakeQuestObj[objMax];
			
			//Be sure to make a new one of each, don't just do it for the first item in the array
			for (int i = 0; i < objList.Length; i++)
			{
				objList[i] = new CakeQuestObj();
				objList[i].LoadContent();
			}
			
			for (int i = 0; i < objList.Length; i++)
			{
				// Every slot starts deleted, which is the free marker that LaunchObj searches for.
				objList[i].SetDeleted(); //It's deleted because it's not spawned yet
			}
		}
	}
	
	public override bool DamageHit(DamageInfo damageInfo)
	{
        return false; //don't cancel the hit
	} 
	
	public override void LoadContent()
	{
		// Traced cells (column, row): hammer (22,33), hairbrush (23,33), teddy (24,33), keys
		// (25,33), music (27,33), papers (26,33), mirror (27,34), rose (26,35), green card
		// (27,35). Column 26 is filled by papers through newColumn-1.
		int newRow = 64;
		int newColumn = 22;
		int newRowAdd = 33;
		
		InitAnim(QUEST_TYPE_HAMMER, true, newRow, newRow, new Point(newColumn,newRowAdd), 1);
		newColumn++;
		InitAnim(QUEST_TYPE_HAIRBRUSH, true, newRow, newRow, new Point(newColumn,newRowAdd), 1);
		newColumn++;
		InitAnim(QUEST_TYPE_TEDDYBEAR, true, newRow, newRow, new Point(newColumn,newRowAdd), 1);
		newColumn++;
		InitAnim(QUEST_TYPE_KEYS, true, newRow, newRow, new Point(newColumn,newRowAdd), 1);
		newColumn++;
		newColumn++;
		InitAnim(QUEST_TYPE_MUSIC, true, newRow, newRow, new Point(newColumn,newRowAdd), 1);
		InitAnim(QUEST_TYPE_PAPERS, true, newRow, newRow, new Point(newColumn-1,newRowAdd), 1);
		newRowAdd++;
		InitAnim(QUEST_TYPE_MIRROR, true, newRow, newRow, new Point(newColumn,newRowAdd), 1);
		newColumn--;
		newRowAdd++;
		InitAnim(QUEST_TYPE_ROSE, true, newRow, newRow, new Point(newColumn,newRowAdd), 1);
		newColumn++;
		InitAnim(QUEST_TYPE_GREEN_CARD, true, newRow, newRow, new Point(newColumn,newRowAdd), 1);

		PlayAnim(QUEST_TYPE_HAMMER,playSpeed);
		
		//The shine animation comes from the second spritesheet
		int shineIndex = ANIMS_SHINE;
		int shineCell = 32;
		// cellWidth/cellHeight are changed for the shine strip (192x64) after the item anims are
		// built, then restored to the item cell size.
		int itemCellWidth = cellWidth;
		int itemCellHeight = cellHeight;
		// 32*6 = 192 and 32*2 = 64, and the strip starts at point (0, 960) of the second sheet.
		cellWidth = shineCell * 6;
		cellHeight = shineCell * 2;
		anims[shineIndex] = new SpriteAnim(spriteAnimShared[shineIndex], shineIndex, true, spriteSheet2, cellWidth, cellHeight, 0, new Point(0 * shineCell, 30 * shineCell), 1, animTimePerFrame);
		// DrawBall draws the shine through this reference directly, apart from currentAnim.
		shineAnim = anims[shineIndex];
		cellWidth = itemCellWidth;
		cellHeight = itemCellHeight;
		shineAnim.PlayAnim(playSpeed);
		
		// This is only a placeholder position, because Launch overwrites pos.
		pos.x = 600;
		pos.y = 600;

		scale.@set(GetMyBallScale());
		origin.@set(0.5f); //This is the basis of where the object revolves around its center whether it is rotating or scaling
	}

	/// <summary>
	/// Only the direction is kept, because the respawn relaunch normalizes it and scales it by
	/// spitSpeed. A zero vector makes the respawned ball stay idle and motionless.
	/// </summary>
	public void SetAsRespawning(Vec2 scrapVecb)
	{
		originalVel.@set(scrapVecb);
		respawnerVersion = true;
	}
	
	public override void SetState(int newState)
	{
		// Collision is only set for the three states listed here, and every other state keeps its
		// current collision setting.
		base.SetState(newState);
		
		switch (currentState)
		{
			case STATE_IDLE:
				CollOn(true);
				break;
			case STATE_RESPAWN_WAIT:
				CollOn(false);
				break;
			case STATE_RESPAWN:
				CollOn(false);
				break;
		}
	}	
	
	/// <summary>
	/// This returns null when no deleted slot is accepted by GetNewBallObj, so callers must check
	/// the result.
	/// </summary>
	public static CakeQuestObj LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPosX,spawnPosY,newAngle,newDirX,newDirY,spit,newSpecialAttr, newSpitterObj);
				return objList[i];
			}
		}
        return null;
    }	
	
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		respawnerVersion = false;
		
		//This makes all the quest balls be one type:
		playerNum = -1;
		partType = -1;
		specialAttribute = 27;
		
		// questType doubles as the animation slot played at the end of Launch, so it must be in
		// the range 0 to 8.
		questType = newSpecialAttr;
		
		pos.@set(spawnPosX,spawnPosY);
		Spawn(); //This has to go first in EVERY launch function
		SetSafeSpawnPos(pos);
		Scale(GetMyBallScale());
		
		// Update also copies pos into kh before each move, so kh starts out equal to the spawn
		// position.
		kh.@set(pos);
		originalPos.@set(pos);

		angle = (float)CalnoLioBase.Rand.NextDouble() * 360.0f;
			
		collRect.FindCollRect(spawnPosX,spawnPosY,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();
		
		vel.x = newDirX;
		vel.y = newDirY;
		// Normalizing first means only the direction of (newDirX, newDirY) matters, and the speed
		// comes out as 0.8 when spit and 0.25 otherwise.
		vel.normalize();

		//This is what gets the ball moving, the launch vector (normalized above) times flying speed
		if (spit)
		{	
			vel.multiply(spitSpeed);
			
			SetState(STATE_SPIT);
		}
		else
		{
			vel.multiply(flySpeed);
			
			SetState(STATE_IDLE);
		}
		
		// The static counter is shared by all instances and advances on each launch. It wraps at
		// the frame count of the animation that is current here, which is the previous one,
		// because PlayAnim(questType) runs later.
		SetAnimFrame(nextAnimFrame);

        nextAnimFrame++;
        if (nextAnimFrame >= currentAnim.NumFrames())
        {
            nextAnimFrame = 0;
        }

        lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
		eaterPlayer = null;
		lastEaterPlayer = null;
		
		PlayAnim(questType,playSpeed);
	}
	private void InitAnim(int newAnimIndex,bool newLooping,int rowEnd,int columnEnd,Point startFrame,int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],newAnimIndex,newLooping,spriteSheet,cellWidth,cellHeight,0,rowEnd,columnEnd,startFrame,frames,animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		// The result depends only on the game mode and ignores playerObj.
		return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
	}
	
	public override bool EatenByPig(Player newEaterPlayer)
	{
		if (base.EatenByPig(newEaterPlayer) == true)
		{
			// Launch resets playerNum to -1, so a ball only takes on a player's number once it has
			// been eaten.
			playerNum = eaterPlayer.playerNum; //makes it the color of the player that eats it
			return true;
		}
		
		return false; //cancel the eat, couldn't eat
	}
	
	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{		
		base.SpitBall(newDirX,newDirY,spitterObj,spitFromAttacked);
	}
	
	public override bool DamageWall(PigGameObj hitBlock, Vec2 hitNormal)
	{
		return true;
	}
	
	private bool Explode()
	{
		if (deleted == false)
		{
			if (respawnerVersion)
			{
				SetState(STATE_RESPAWN_WAIT);
			}
			else
			{
				SetDeleted();
			}
			
			Explosion.LaunchObj(this, pos, 6.0f);
			
			if (OnScreen() == true)
			{
				PigGameObj.PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
			}
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void MakeSparks()
	{
		FxInfoPack.staticPack.Clear();

		float miniOrbitRadius = 30.0f; //Distance from center

		// Start at the top
		PigGameObj.scrapVec1.@set(miniOrbitRadius, 0.0f);

		// Rotate it
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));

		// Add the orbit pos to get the new spawn point
		PigGameObj.scrapVec1.@add(pos);

		// Set the values in the pack
		FxInfoPack.staticPack.startPos.@set(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.newIdleAnimIndex = 28;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 1.6f * scale.x;
		FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
		FxInfoPack.staticPack.spinSpeedMin = 0.05f;
		FxInfoPack.staticPack.endScale = 0.3f * scale.x;
		FxInfoPack.staticPack.lifetime = 350;

		FxChunksGeneral.LaunchGroupSpread(2);
	}

	public override void Update(FrameTime frameTime)
	{
		// Time is scaled by lm. State time and spin advance even when gameplay is stopped, while
		// movement, shine and state logic only run while it is running.
		float adjustedTimeStep = frameTime.GetStep() * lm;
		currentStateTime += adjustedTimeStep;
		angle += adjustedTimeStep * spinSpeed;

		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			shineAngle += adjustedTimeStep * spinSpeed;

			kh.@set(pos);
			// This is a simple Euler step, and kh keeps the position from before the move.
			pos.@add(adjustedTimeStep * vel.x, adjustedTimeStep * vel.y);
			currSpeed = vel.length();

			switch (currentState)
			{
				case STATE_SPIT:
				{
					// The spitter is forgotten after 500 time units and the ball turns idle after
					// 800, with speed capped at bigSpitSpeed plus spitterSpeed.
					if (currentStateTime > lastSpitterTime)
					{
						lastSpitterObj = null;
					}
					if (currentStateTime > spitFlyFastTime)
					{
						SetState(STATE_IDLE);
					}
					if (currSpeed > BallObj.bigSpitSpeed + spitterSpeed)
					{
						currSpeed = BallObj.bigSpitSpeed + spitterSpeed;
						vel.normalize();
						vel.multiply(currSpeed);
					}
					break;
				}
				
				case STATE_IDLE:
				{
					// A ball at or below flySpeed is not slowed, so a ball launched idle at
					// exactly 0.25 keeps gliding at 0.25.
					if (currSpeed > flySpeed)
					{
						currSpeed = MathHelp.Decel(currSpeed, adjustedTimeStep, kf);

						if (currSpeed > BallObj.bigSpitSpeed)
						{
							currSpeed = BallObj.bigSpitSpeed;
						}

						vel.normalize();
						vel.multiply(currSpeed);
					}

					WatchBounds();
					break;
				}
				
				case STATE_RESPAWN_WAIT:
				{
					// After 2000 time units hidden, the ball goes back to the originalPos recorded
					// at Launch at almost zero scale, ready to grow back.
					if (currentStateTime > 2000)
					{
						vel.@set(0);
						pos.@set(originalPos);
						kh.@set(pos);
						scale.@set(0.001f);
						
						SetState(STATE_RESPAWN);
					}
					
					break;
				}
				
				case STATE_RESPAWN:
				{
					vel.@set(0);
					
					float stateMax = 1000;
					
					// For example, at a state time of 500 the scale is 2.5 * 0.5 = 1.25 for an
					// uncaptured ball.
					float xDivide = currentStateTime / stateMax;
					
					scale.@set(GetMyBallScale() * xDivide);
					
					if (currentStateTime > stateMax)
					{
						scale.@set(GetMyBallScale());
                        // Entering idle turns collision on, and a nonzero originalVel then
                        // switches straight to spit, which resets the state time so the spit
                        // timers run again. CollOn(true) covers the spit case, which SetState
                        // leaves unchanged.
                        SetState(STATE_IDLE);
						
						if (!originalVel.isZero())
						{
							vel.x = originalVel.x;
							vel.y = originalVel.y;
							vel.normalize();
							vel.multiply(spitSpeed);
							
							SetState(STATE_SPIT);
						}
						
						CollOn(true);
					}
					
					break;
				}
			}
			
			// The collision rectangle follows the moved position, without rotation.
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtentsNoAngle();
		}
		
		base.Update(frameTime);
	}

	public override void DrawShadow()
	{
		// There is no shadow while the eater warps out, during respawn wait, or while the ball is
		// captured by an owner.
		if (eaterPlayer != null && eaterPlayer.IsWarpingOut())
		{
			return;
		}
		
		if (currentState != STATE_RESPAWN_WAIT)
		{
			if (currentState != STATE_CAPTURED || specialOwnerObj == null)
			{
				currentAnim.ClampFrameNum();
				DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh, PigGameObj.shadowAlphaBall, cellWidth, cellHeight);
			}
		}
	}

	public override void DrawBall()
	{
		// Three rays sit 120 degrees apart on a radius of 50. A ray whose offset is (50,0) draws
		// at alpha 0.3 and scale (0.2, 0.9), while one at (0,50) draws at alpha 0.7 and scale
		// (0.2, 0.2).
		int shineCount = 3;
		float shineStep = 360.0f / shineCount;
		float currentShineAngle = shineAngle;
		float shineRadius = shineScale.x * 50.0f;
		
		//Draw the rotating shine rays around the ball
		for (int i = 0; i < shineCount; i++)
		{
			PigGameObj.scrapDrawVec1.@set(shineRadius, 0.0f);
			MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(currentShineAngle));
			
			float shineAlpha = Mathf.Abs(PigGameObj.scrapDrawVec1.y / shineRadius) * 0.4f + 0.3f;
			float shineSize = shineScale.x * 0.2f;
			
			PigGameObj.scrapDrawVec2.@set(shineSize);
			PigGameObj.scrapDrawVec2.y += Mathf.Abs(PigGameObj.scrapDrawVec1.x / shineRadius) * 0.7f;
			PigGameObj.scrapDrawVec1.@add(pos);
			
			shineAnim.Draw(PigGameObj.scrapDrawVec1, currentShineAngle, shineOrigin, PigGameObj.scrapDrawVec2, 1, 1, 1, shineAlpha, 1);
			currentShineAngle += shineStep;
		}
		
		// The flash passes draw at quarter alpha, and the saved alpha is restored so the item
		// sprite draws at its own alpha.
		float oldAlpha = Alpha();
		Alpha(0.25f);
		DrawSpriteAnimationCamera(0, BallObj.currentAnimFlash);
		DrawSpriteAnimationCamera(1, BallObj.currentAnimFlash);
		Alpha(oldAlpha);
		
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
		
		PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1, 1, 1);
	}

	public override void Draw()
	{
		if (currentState != STATE_RESPAWN_WAIT)
		{
			base.Draw();
		}
	}
	
	/// <summary>
	/// Any animation slot can be drawn here with the caller's transform and color, using this
	/// object's origin.
	/// </summary>
	public void OutsideDraw(int animToDraw, Vec2 passedPos, Vec2 passedScale, float passedAngle, float passedR, float passedG, float passedB, float passedA)
	{
		anims[animToDraw].Draw(passedPos,passedAngle,origin,passedScale,passedR,passedG,passedB,passedA);
	}
	
	private static SpriteSheet spriteSheet = null;
	private static SpriteSheet spriteSheet2 = null;
	
	private static SpriteAnimShared[] spriteAnimShared = null;
	
	/// <summary>
	/// These are thresholds on currentStateTime in the spit state and are shared by all instances.
	/// </summary>
	private static float lastSpitterTime = 500;
	private static float spitFlyFastTime = 800;
	
	/// <summary>
	/// This counter is shared by every instance, so launch frames cascade across the whole pool.
	/// </summary>
	private static int nextAnimFrame = 0;
	
	private static float spinSpeed = 0.1f;
	
	private static float ballScale = 2.5f;
	
	private static bool tabletScaleAdded = false;

	private static Vec2 shineOrigin = new Vec2(0.5f,0.5f);
}
