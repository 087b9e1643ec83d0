/// <summary>
/// Pooled, short-lived translucent balls that fly in a straight line and fade away. StaticLoad
/// creates the pool once and marks every slot as deleted. LaunchObj picks a free slot and resets it
/// through Launch. Update moves the ball by its velocity times the scaled frame step and runs the
/// spit, idle or captured state. It also counts down the lifetime, fading the ball near the end and
/// deleting it at zero. While gameplay is not running, only the state time and the spin advance.
/// </summary>
public sealed class AimBall: BallGrabObj
{
	/// <summary>
	/// Shared by all instances: on tablets each constructor overwrites it, and LoadContent then
	/// applies the new value.
	/// </summary>
	private static float ballScale = 2f;
	/// <summary>
	/// Counted down by the same scaled step Update uses for movement, and restarted on each launch
	/// and each spit.
	/// </summary>
	private static float aimBallLifetime = 1500f;
	/// <summary>
	/// Alpha falls linearly over this final stretch, e.g. with 250 left the alpha is 250 / 500 *
	/// 0.4 = 0.2.
	/// </summary>
	private static float fadeLifetime = 500f;
	private static float startAlpha = 0.4f;
	
	private static SpriteAnimationSet spriteAnimSet;
	
	public const int objMax = 50;
	
	private static AimBall[] objList;
	
	private int ballType;
	
	/// <summary>
	/// Shared across the pool, so each launch starts one animation frame after the previous one and
	/// wraps to 0 at the frame count.
	/// </summary>
	private static int nextAnimFrame;
	
	private float lifeTime;
	
	public float playSpeed = 1f;
	
	public AimBall()
	{
		suckInSpeedMax = 0.4f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;

		if (MidGame.IsTablet())
		{
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}

		cellWidth = 32;
		cellHeight = 32;

		hitWidthHalf = 20f;
		hitHeightHalf = 20f;

		flySpeed = 0.7f;
		spitSpeed = 1f;
		classType = 808;
	}
	
	public static void StaticLoad()
	{
		int tw = 32;
		int th = 32;
		
		// Both loads are guarded, so later calls reuse the existing animation set and pool.
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/playeranims.png", 13, tw, th);
			int colour16 = 16;
			spriteAnimSet.InitAnimData(0, true, colour16, colour16, new Point(14, 12), 1);
		}


		if (objList == null)
		{
			objList = new AimBall[50];
			for (int i = 0; i < objList.Length; i++)
			{
				objList[i] = new AimBall();
				objList[i].LoadContent();
			}
		}

		// Runs on every call, so calling StaticLoad again frees every ball in the pool.
		for (int j = 0; j < objList.Length; j++)
		{
			objList[j].SetDeleted();
		}
	}
	
	public override float SuctionBallMag()
	{
		// Only idle balls pull; spat or captured balls report zero suction.
		if (currentState == STATE_IDLE)
		{
			return suctionBallMag;
		}
		return 0f;
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(ballScale);
		origin.set(0.5f);
	}
	
	public static AimBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		// Takes the first deleted slot that the current level also accepts (GetNewBallObj not
		// negative). Returns null when no slot qualifies.
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return objList[i];
			}
		}
		return null;
	}
	
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
	      ballType = -1;
		  partType = -1;
		  specialAttribute = 10;
		  
		  pos.set(spawnPosX, spawnPosY);
		  Spawn();
		  kh.set(pos);
		  angle = newAngle;
		  
		  collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		  UpdateCollExtents();
		  
		  vel.x = newDirX;
		  vel.y = newDirY;
		  // Normalising first means only spitSpeed or flySpeed sets the launch speed.
		  vel.normalize();
		  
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
		  
		  SetAnimFrame(nextAnimFrame);
		  nextAnimFrame = nextAnimFrame + 1;
		  if (nextAnimFrame >= currentAnimation.NumFrames())
		  {
		     nextAnimFrame = 0;
		  }
		  
		  lifeTime = aimBallLifetime;
		  
		  lastSpitterObj = newSpitterObj;
		  originalSpitterObj = newSpitterObj;
		  
		  eaterPlayer = null;
		  lastEaterPlayer = null;
		  
		  PlayAnim(0, playSpeed);
		  
		// Aim balls start with collision off and at the low starting alpha.
		CollOn(false);
		Alpha(startAlpha);
	}
	
	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
	}

	public override bool ObjBumped(PigGameObj bumpedObj)
	{
		// Returns true only for objects in the ignore list.
		if (InIgnoreList(bumpedObj))
		{
			return true;
		}
		return false;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		// Being eaten removes the ball at once.
		SetDeleted();
		return false;
	}
	
	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
		
		// Each spit restarts the full lifetime, so a ball that keeps being spat does not fade.
		lifeTime = aimBallLifetime;
	}
	
	public override void Update(FrameTime frameTime)
	{
		float f1 = frameTime.GetStep() * lm;
		currentStateTime += f1;
		
		angle += f1 * kg;
		
		// Position, state logic, lifetime and the collision rect only update while gameplay is
		// running.
		if (MidGame.staticMidGame.LevelGameplayRunning() == true)
		{
			kh.set(pos);
			
			pos.add(f1 * vel.x, f1 * vel.y);

			currSpeed = vel.length();
			
			switch (currentState)
			{
				case STATE_SPIT:
					// The spitter is forgotten after lastSpitterTime, and the ball drops back to
					// idle after spitFlyFastTime.
					if (currentStateTime > BallGrabObj.lastSpitterTime)
					{
						lastSpitterObj = null;
					}
					
					if (currentStateTime > BallGrabObj.spitFlyFastTime)
					{
						SetState(STATE_IDLE);
					}
				break;
				
				case STATE_IDLE:
					// A ball faster than cruising speed decelerates while keeping its direction,
					// so spit speed bleeds off toward flySpeed.
					if (currSpeed > flySpeed)
					{
						currSpeed = MathHelp.Decel(currSpeed, f1, kf);
						
						vel.normalize();
						vel.multiply(currSpeed);
					}
					WatchBounds();
				break;
				
				case STATE_CAPTURED:
					// A captured ball sits 20 * scale.x ahead of the pig head, along the eater's
					// facing angle.
					scrapVec1.set(scale.x * 20f, 0f);
					
					MathHelp.RotateVector(scrapVec1,  MathHelp.toRadians(eaterPlayer.angle));
					
					pos.set(eaterPlayer.pigHead.pos);
					pos.add(scrapVec1);
					
					angle = eaterPlayer.angle + angleOfs;
				break;
			}
			
			if (!deleted)
			{
				// Captured balls do not age or fade.
				if (currentState != STATE_CAPTURED)
				{
					lifeTime -= f1;
					
					if (lifeTime < fadeLifetime)
					{
						Alpha((lifeTime / fadeLifetime) * startAlpha);
					}
					
					if (lifeTime <= 0f)
					{
						SetDeleted();
					}
				}
			}
			
			// The collision rect follows the new position before the base update runs.
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents();
			
			base.Update(frameTime);
		}		
	}

	public override void DrawShadow()
	{
		// do nothing when drawing shadows
	}


}
