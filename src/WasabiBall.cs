/// <summary>
/// Runs a suckable wasabi ball drawn from two fixed pools of 50, one for gameplay and one for the
/// editor. LaunchObj picks the pool that matches editorActive. It reuses the first deleted ball the
/// level accepts. When no ball is deleted, it flashes and recycles the ball with the largest
/// currentStateTime. A spit launch starts with collision off and a speed cap, then turns idle after
/// spitFlyFastTime. An idle ball decelerates, then slows further after slowDownTime. A ball given
/// an attach object follows that object instead of moving. Being eaten, barfed on, scored, struck
/// by a big spiked ball, or reaching the end of the optional die timer deletes it.
/// </summary>
public sealed class WasabiBall : BallObj
{
	private static float lastSpitterTime = 10.0f;
	private static float spitFlyFastTime = 800.0f;

	private static float spinSpeed = 0.1f;

	private Vec2 attachPos = new Vec2();

	private const int STATE_IDLE = 0;
	private const int STATE_SPIT = 1;

	private const int STATE_DELETED = 10;

	private const int ANIMS_WASABI = 0;
	private const int ANIMS_PEPPER = 1;
	private const int ANIMS_MAX = 2;

	private bool isPepper = false;

	private PigGameObj lastAttachObj = null;
	private PigGameObj attachObj = null;

	private DelayTimer smokeTimer = new DelayTimer(100);

	private DelayTimer trailChunkTimer = new DelayTimer(50);

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public const int objMax = 50;

	private static WasabiBall[] objList = null;
	private static WasabiBall[] objListGame = null;
	private static WasabiBall[] objListEditor = null;

	private static int nextAnimFrame = 0;

	private static float ballScale = 2.0f;

	public float playSpeed = 1.0f;

	private float spitSpeed = 0.6f;

	private float decelMag = 0.0003f;
	private float decelSlowMag = 0.00001f;

	private float dieAfterSpawnTimer = 0;
	private static float slowDownTime = 2000f;

	private static float dieAfterSpawnMaxTime = 15000f;

	private Vec2 forwardVec = new Vec2(0);

	public WasabiBall()
	{
		suckableBall = true;
		
		if (MidGame.IsTablet())
		{
			// ballScale is static, so on tablets every wasabi ball shares the enlarged scale.
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = 21;
		hitHeightHalf = hitWidthHalf;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		
		suctionBallMag = 0.5f;
		suckInSpeedMax = 0.2f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		
		classType = PigGameObj.CLASS_BALL_WASABI;
	}
	
	public override float GetMyBallScale()
	{
		// A captured ball with an owner is drawn smaller by capturedScaleMod.
		if (currentState == STATE_CAPTURED && specialOwnerObj != null)
		{
			return ballScale * capturedScaleMod;
		}
		
		return ballScale;
	}
	
	public override void SetState(int newState)
	{
		// Every state begins collidable with no spitter remembered. The spit case then disables
		// collision, which Update turns back on once lastSpitterTime has passed.
		CollOn(true);
		lastSpitterObj = null;
		
		base.SetState(newState);
		switch (currentState)
		{
			case STATE_SPIT:
				CollOn(false);
				break;
			default:
				break;
		}
	}
	
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		
		// The pools are built only on the first call, but every call marks each ball in both pools
		// deleted, so levels start with all 100 balls free.
		if (objListGame == null)
		{
			objListGame = new WasabiBall[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new WasabiBall();
				objListGame[i].LoadContent();
			}
			
			objListEditor = new WasabiBall[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new WasabiBall();
				objListEditor[i].LoadContent();
			}
		}
		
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
	
	public override void LoadContent()
	{
		int ballCell = 16;
		
		InitAnim(0, true, ballCell, ballCell, new Point(9, 10), 4);
		InitAnim(1, true, ballCell, ballCell, new Point(12, 9), 2);
		
		PlayAnim(0, playSpeed);
		
		pos.x = 600;
		pos.y = 600;
		
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}
	
	public static WasabiBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		
		// The oldest ball is tracked during the same scan that looks for a free one. delNum stays
		// -1 if every currentStateTime is zero or less.
		bool foundAnObj = false;
		float delTime = 0;
		int delNum = -1;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].currentStateTime > delTime)
			{
				delTime = objList[i].currentStateTime;
				delNum = i;
			}
			
			if (objList[i].Deleted())
			{
				foundAnObj = true;
				if (MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
				{
					objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
					return objList[i];
				}
			}
		}
		
		// Recycling only happens when no deleted slot was seen at all. A deleted slot that the
		// level refused still blocks recycling, and null is returned.
		if (!foundAnObj && delNum > -1)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(objList[delNum].pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 3;
			FxInfoPack.staticPack.endScale = 3;
			FlashObj.LaunchGroupSpread(1);
			
			objList[delNum].SetDeleted();
			
			if (MidGame.CurrentLevel().GetNewBallObj(objList[delNum]) >= 0)
			{
				objList[delNum].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return objList[delNum];
			}
		}
		
		return null;
	}
	
	public void SetDieAfterSpawnTimer()
	{
		dieAfterSpawnTimer = dieAfterSpawnMaxTime;
	}
	
	public void SetAsPepper()
	{
		isPepper = true;
		PlayAnim(ANIMS_PEPPER, playSpeed);
		// The pepper look is a random frame of the pepper animation, frozen by StopAnim. Update
		// also skips spin and the trail for peppers.
		RandomizeAnimFrame();
		StopAnim();
	}
	
	public void SetAttach(Vec2 newAttachPos, PigGameObj newAttachObj)
	{
		attachObj = newAttachObj;
		lastAttachObj = attachObj;
		attachPos.set(newAttachPos);
		// The attached ball gets a random angle from 0 to 49.
		angle = CalnoLioBase.Rand.Next(50);
	}
	
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		specialAttribute = ATTR_WASABI;
		isPepper = false;
		dieAfterSpawnTimer = 0;
		
		pos.set(spawnPosX, spawnPosY);
		Spawn();
		partType = -1;
		
		angle = WallSpaceBreakBlock.spawnAngle;
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;
		
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		
		// A zero direction gives a stationary idle ball. Any other direction is normalized, then
		// scaled by spitSpeed (0.6) for a spit or flySpeed otherwise.
		if (newDirX == 0 && newDirY == 0)
		{
			vel.set(0);
			SetState(STATE_IDLE);
		}
		else
		{
			vel.x = newDirX;
			vel.y = newDirY;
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
		}
		
		// kh and oldVel are the fallback position and velocity that HitWallBounce restores when
		// the ball starts a frame inside a wall.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		
		PlayAnim(ANIMS_WASABI, playSpeed);
		// nextAnimFrame is static, so successive launches start on staggered frames. With the
		// 4-frame wasabi animation they run 0, 1, 2, 3, 0 and so on.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
	}
	
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	public override bool EatenByPig(Player newEaterPlayer)
	{
		SetDeleted();
		return true;
	}
	
	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}
	
	public override void HitWallBounce(CollHit collHit)
	{
		// Only the first wall hit between Updates is resolved; later hits in the same frame just
		// snap back to kh.
		if (!hadWallCollision)
		{
			if (collHit.startInside)
			{
				// The first stuck-inside hit (with no player collision) reflects the velocity.
				// Repeat cases restore oldVel, which keeps the previous velocity rather than
				// reflecting again.
				if (stuckInsideSameCount == 0 && !hadPlayerCollision)
				{
					stuckInsideSameCount++;
					pos.set(kh);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				}
				else
				{
					pos.set(kh);
					vel.set(oldVel);
				}
			}
			else
			{
				// Not starting inside: the ball is pushed back by collHit.pos minus lineEndPos,
				// reflected, then nudged one normal length off the surface.
				pushVec.set(collHit.pos);
				pushVec.subtract(lineEndPos);
				pos.add(pushVec);
				
				MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				
				pos.add(collHit.normal);
			}
		}
		else
		{
			pos.set(kh);
		}
		UpdateCollExtents();
		hadWallCollision = true;
	}
	
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		FlashDelete();
	}
	
	public override void BallHit(BallObj otherBallObj)
	{
		base.BallHit(otherBallObj);
		
		if (otherBallObj.specialAttribute == ATTR_SPIKES_BIG)
		{
			FlashDelete();
		}
	}
	
	public override void SetDeleted()
	{
		base.SetDeleted();
		attachObj = null;
		lastAttachObj = null;
		
		SetState(STATE_DELETED);
	}
	
	private void FlashDelete()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = 3;
		FxInfoPack.staticPack.endScale = 3;
		FlashObj.LaunchGroupSpread(1);
		
		SetDeleted();
	}
	
	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		SetDeleted();
	}
	
	public override void Update(FrameTime frameTime)
	{
		float slice = frameTime.GetStep() * lm;
		
		currSpeed = 0;
		
		// Movement also runs on menu-goal levels, not just while gameplay is running.
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
		{
			if (attachObj == null)
			{
				currSpeed = vel.length();
			}
			else
			{
				vel.set(0);
			}
			
			currentStateTime += slice;
			
			// Ball trail
			if (currSpeed > 0.01f && kl == 0 && (!isPepper))
			{
				trailChunkTimer.update(slice);
				if (trailChunkTimer.isReady())
				{
					trailChunkTimer.reset();
					FxInfoPack.staticPack.Clear();
					if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
					{
					FxInfoPack.staticPack.startPos.set(pos);
					FxInfoPack.staticPack.speedAdd = 0.01f;
					FxInfoPack.staticPack.speedMin = 0.005f;
					FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
					FxInfoPack.staticPack.launchAngle = angle;
					FxInfoPack.staticPack.newIdleAnimIndex = FxDecalsGeneral.ANIMS_WASABI_BALL;
					FxInfoPack.staticPack.fxType = 6;
					FxInfoPack.staticPack.newAlpha = 0.35f;
					FxInfoPack.staticPack.startScale = scale.x;
					FxInfoPack.staticPack.endScale = 0.5f * scale.x;
					FxInfoPack.staticPack.lifetime = 400;
					FxDecalsGeneral.LaunchNew();
					}
				}
			}
			
			if (!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			
			// Stuck inside stuff
			if (stuckInsideSameCount == 0)
			{
				if (!hadWallCollision)
				{
					kh.set(pos);
				}
				oldVel.set(vel);
			}
			
			hadWallCollision = false;
			hadPlayerCollision = false;
			pos.add(slice * vel.x, slice * vel.y);
		}
		
		if (!isPepper)
		{
			angle += slice * spinSpeed;
		}
		
		if (attachObj == null)
		{
			switch (currentState)
			{
				case STATE_SPIT:
					// Collision returns after lastSpitterTime (10), which lets the ball leave its
					// spitter. After 800 the ball becomes idle, and until then speed is capped at
					// bigSpitSpeed.
					if (currentStateTime > lastSpitterTime)
					{
						lastSpitterObj = null;
						CollOn(true);
					}
					
					if (currentStateTime > spitFlyFastTime)
					{
						SetState(STATE_IDLE);
					}
					
					if (currSpeed > bigSpitSpeed)
					{
						currSpeed = bigSpitSpeed;
						vel.normalize();
						vel.multiply(currSpeed);
					}
					break;
				case STATE_IDLE:
					// Faster-than-flySpeed balls decay with decelMag. After slowDownTime (2000)
					// every moving ball also decays with the smaller decelSlowMag, and both paths
					// cap at bigSpitSpeed.
					if (currSpeed > flySpeed)
					{
						currSpeed = MathHelp.Decel(currSpeed, slice, decelMag);
						if (currSpeed > BallObj.bigSpitSpeed)
						{
							currSpeed = BallObj.bigSpitSpeed;
						}
						vel.normalize();
						vel.multiply(currSpeed);
					}
					
					if (currentStateTime > slowDownTime && currSpeed > 0)
					{
						currSpeed = MathHelp.Decel(currSpeed, slice, decelSlowMag);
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
		}
		
		if (attachObj != null)
		{
			// An attached ball sits at the attach object's position plus attachPos scaled by that
			// object's scale, so it tracks the object every frame.
			scrapVec1.set(attachPos);
			scrapVec1.multiply(attachObj.scale);
			scrapVec1.add(attachObj.pos);
			pos.set(scrapVec1);
		}
		
		// A timer of zero means it is disabled. SetDieAfterSpawnTimer starts it at 15000, and when
		// it reaches zero the ball flashes and is deleted.
		if (dieAfterSpawnTimer > 0)
		{
			dieAfterSpawnTimer -= slice;
			if (dieAfterSpawnTimer <= 0)
			{
				FlashDelete();
			}
		}
		
		// The collision rectangle is rebuilt after all position changes, including the attach
		// snap, so it matches this frame's final pos.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtentsNoAngle();
		
		base.Update(frameTime);
	}
}
