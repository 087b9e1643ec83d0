/// <summary>
/// Pooled tennis-ball projectile: StaticLoad builds two fixed pools of 200 balls, one for gameplay
/// and one for the editor, and marks every ball deleted. LaunchObj reuses the first deleted ball in
/// the pool chosen by the editor flag that the current level accepts, and Launch resets it and sets
/// its velocity and state. Each Update moves and spins the ball, spawns trail and barf effects, and
/// runs a state machine: spit flight holds a fixed speed, then idle and hit-hard states slow it
/// back to fly speed. A ball with special attribute 1 is a barf ball until its timer runs out and
/// SetClean restores it. HitWallBounce rewinds to the position and velocity that Update saved on
/// the last frame without a wall hit.
/// </summary>
public sealed class TennisBall : BallObj
{
	public const int STATE_IDLE = 0;

	public const int STATE_SPIT = 1;

	public const int STATE_HIT_HARD = 20;

	public const int STATE_DELETED = 21;

	private const int ANIMS_COLORBLIND_OFS = 2;

	/// <summary>
	/// Milliseconds-style countdown started at barfTime by SetBarf and reduced by the scaled step
	/// in Update while gameplay runs; at or below zero the ball is cleaned.
	/// </summary>
	private float barfTimer;

	private static SpriteSheet spriteSheet;

	/// <summary>
	/// Shared animation data per anim index, passed into each new SpriteAnim by InitAnim and
	/// replaced with the anim's sharedData afterwards.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared;

	public const int BALL_MAX = 200;

	public const int BALL_MAX_SMALL = 200;

	public const int objMax = 200;

	// specialAttribute of a plain yellow ball (1 makes it a barf ball)
	public const int ATTR_NORMAL = 0;

	/// <summary>
	/// Points at whichever pool was last selected; LaunchObj and StaticLoad reassign it, and
	/// ActiveCount reads it as left.
	/// </summary>
	private static TennisBall[] objList;

	private static TennisBall[] objListGame;

	private static TennisBall[] objListEditor;

	/// <summary>
	/// Shared across all balls so consecutive launches start on different frames of their
	/// animation.
	/// </summary>
	private static int nextAnimFrame;

	private int started;

	private DelayTimer smokeTimer = new DelayTimer(100f);

	private DelayTimer barfChunkTimer = new DelayTimer(100f);

	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	public float playSpeed = 1f;

	private float decelMag = 0.0003f;

	/// <summary>
	/// Half of decelMag, so the hit-hard state loses speed more slowly than the idle state.
	/// </summary>
	private float decelSlowMag = 0.00015f;

	private float spinSpeed = 0.1f;

	public static float convertedTime = 100f;

	private static float barfTime = 4500f;

	private static float spitSpeed = 0.55f;

	/// <summary>
	/// Spit timings compared against currentStateTime: after 100 the spitter link is dropped, after
	/// 1000 the ball drops from spit to idle.
	/// </summary>
	private static float lastSpitterTime = 100f;

	private static float spitFlyFastTime = 1000f;

	private static float spinSpeedStart = 0.1f;

	public TennisBall()
	{
		suckableBall = true;
		flashBackgroundAlpha = BallObj.flashBackgroundAlphaBright;
		classType = 800;
		if (MidGame.IsTablet())
		{
			// Built from ballScaleOrig rather than added to ballScale, so constructing 400 balls
			// does not compound the tablet extra scale.
			BallObj.ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		anims = new SpriteAnim[13];
		spriteAnimShared = new SpriteAnimShared[13];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 19f;
		hitHeightHalf = hitWidthHalf;
		// With a half-width of 19 this stores 361, letting distance checks compare squared
		// lengths.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		classFlags |= 131072;
	}

	public override bool isCaptureable()
	{
		return false;
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		SetBarf();
	}

	public override void BallHit(BallObj otherBallObj)
	{
	}

	public override float GetMyBallScale()
	{
		return BallObj.ballScale;
	}

	/// <summary>
	/// Order matters here: spin is restored when leaving the jump state, suction, collision and the
	/// spitter link are reset, and only then does the base change state. Callers that need a
	/// spitter, such as Launch, must set lastSpitterObj after calling this.
	/// </summary>
	public override void SetState(int newState)
	{
		int leavingState = currentState;
		switch (leavingState)
		{
		case STATE_JUMPING:
			spinSpeed = spinSpeedStart;
			break;
		}
		suctionBallMag = 1f;
		CollOn(true);
		lastSpitterObj = null;
		base.SetState(newState);
		// Only plain balls get their animation reset; barf balls keep the barf animation that
		// SetBarf chose.
		if (specialAttribute == 0)
		{
			if (MidGame.colorBlindSymbols)
			{
				PlayAnim(2, playSpeed);
			}
			else
			{
				PlayAnim(0, playSpeed);
			}
		}
		switch (currentState)
		{
		case STATE_JUMPING:
			angle = 0f;
			spinSpeed = 0f;
			break;
		case STATE_SPIT:
			if (specialAttribute == 1)
			{
				// A barf ball entering spit flight is pulled by suction at a tenth of the normal
				// strength.
				suctionBallMag = 0.1f;
			}
			break;
		}
	}

	/// <summary>
	/// Returns true only when the ball was not already barfed on; calling it again still restarts
	/// the 4500 countdown.
	/// </summary>
	public bool SetBarf()
	{
		bool result = !IsBarfedOn();
		specialAttribute = 1;
		barfTimer = barfTime;
		if (MidGame.colorBlindSymbols)
		{
			PlayAnim(3, playSpeed);
		}
		else
		{
			PlayAnim(1, playSpeed);
		}
		return result;
	}

	/// <summary>
	/// Returns true only if the ball was barfed on; a plain ball is left untouched and no sound
	/// plays.
	/// </summary>
	public override bool SetClean()
	{
		bool result = IsBarfedOn();
		if (result)
		{
			suctionBallMag = 1f;
			specialAttribute = 0;
			barfTimer = 0f;
			if (MidGame.colorBlindSymbols)
			{
				PlayAnim(2, playSpeed);
			}
			else
			{
				PlayAnim(0, playSpeed);
			}
			if (OnScreen())
			{
				// Volume falls off with distance from the current player, using the 1000 and 50
				// range arguments.
				float volumeFromPos = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 1000f, 50f);
				PigGameObj.PlaySoundRand(MidGame.BARF_BALL_SPLASH1_SOUND, 2, volumeFromPos);
			}
		}
		return result;
	}

	public override int GetBallCount()
	{
		return 1;
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// Counts balls in objList that are not deleted, belong to the current level and carry either
	/// attribute; passing the same value twice counts one type, and ActiveCount(0, 1) counts plain
	/// plus barf balls.
	/// </summary>
	public static int ActiveCount(int attrType, int attrType2)
	{
		int activeCount = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] == null || objList[i].Deleted() || !(objList[i].currentLevel == MidGame.CurrentLevel()))
			{
				continue;
			}
			if (objList[i].specialAttribute == attrType || objList[i].specialAttribute == attrType2)
			{
				activeCount++;
			}
		}
		return activeCount;
	}

	/// <summary>
	/// Pools are built only on the first call; every later call just marks both pools deleted,
	/// leaving objList on the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objListGame == null)
		{
			objListGame = new TennisBall[200];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new TennisBall();
				objListGame[i].LoadContent();
			}
			objListEditor = new TennisBall[200];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new TennisBall();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		int gridEnd = 64;
		// Anim indices: 0 plain, 1 barf, 2 plain color-blind, 3 barf color-blind, which is why the
		// color-blind versions sit two slots above their normal ones; plain anims have 1 frame,
		// barf anims 4.
		InitAnim(0, true, gridEnd, gridEnd, new Point(0, 3), 1);
		InitAnim(1, true, gridEnd, gridEnd, new Point(4, 12), 4);
		InitAnim(2, true, gridEnd, gridEnd, new Point(4, 34), 1);
		InitAnim(3, true, gridEnd, gridEnd, new Point(0, 34), 4);
		PlayAnim(0, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}

	/// <summary>
	/// Takes the first deleted ball the level accepts through GetNewBallObj; returns null when all
	/// 200 slots in the chosen pool are busy or refused.
	/// </summary>
	public static TennisBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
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
		started = 0;
		specialAttribute = 0;
		pos.set(spawnPosX, spawnPosY);
		Spawn();
		partType = -1;
		// Each launch takes the shared spawn angle and advances it, so balls launched one after
		// another start rotated differently.
		angle = WallSpaceBreakBlock.spawnAngle;
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		spinSpeed = spinSpeedStart;
		CollOn(true);
		// A zero direction leaves the ball at rest in the idle state instead of normalizing a zero
		// vector.
		if (newDirX == 0f && newDirY == 0f)
		{
			vel.set(0f);
			SetState(STATE_IDLE);
		}
		else
		{
			vel.x = newDirX;
			vel.y = newDirY;
			vel.normalize();
			if (spit)
			{
				// Speed depends on the spitter: classType 11 uses flySpeed, classType 810 is
				// treated as a Player and gets spitSpeed plus its extra spit speed, anything else,
				// including no spitter, uses bigSpitSpeed. For direction (3,4) and a player with
				// no extra speed, velocity becomes (0.6,0.8) times 0.55, or (0.33,0.44).
				if (newSpitterObj != null && newSpitterObj.classType == 11)
				{
					newMaxSpeed = flySpeed;
				}
				else if (newSpitterObj != null && newSpitterObj.classType == 810)
				{
					newMaxSpeed = spitSpeed;
					Player player = (Player)newSpitterObj;
					newMaxSpeed += player.GetExtraBallSpitSpeed();
				}
				else
				{
					newMaxSpeed = BallObj.bigSpitSpeed;
				}
				vel.multiply(newMaxSpeed);
				SetState(STATE_SPIT);
			}
			else
			{
				newMaxSpeed = BallObj.initialFlySpeed;
				vel.multiply(newMaxSpeed);
				SetState(STATE_IDLE);
			}
		}
		// Seeds the rewind position and velocity used by HitWallBounce so a wall hit on the first
		// frame has something to fall back to.
		kh.set(pos);
		lastSpawnPos.set(spawnPosX, spawnPosY);
		oldVel.set(vel);
		SetSafeSpawnPos(pos);
		if (newSpecialAttr == 1)
		{
			SetBarf();
		}
		// With the 4-frame barf animation successive launches start on frames 0,1,2,3,0; a 1-frame
		// plain animation sends the counter back to 0.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		// Set last because SetState, called above, clears lastSpitterObj.
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
	}

	public override void RefreshAnim()
	{
		if (MidGame.colorBlindSymbols)
		{
			if (specialAttribute == 1)
			{
				PlayAnim(3, playSpeed);
			}
			else
			{
				PlayAnim(2, playSpeed);
			}
		}
		else if (specialAttribute == 1)
		{
			PlayAnim(1, playSpeed);
		}
		else
		{
			PlayAnim(0, playSpeed);
		}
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

	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

	/// <summary>
	/// Attribute 4 balls skip bouncing and only run HitPlayerCheck. Otherwise only the first wall
	/// hit in a frame bounces; later hits in the same frame just rewind to the saved position.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (specialAttribute != 4)
		{
			if (!hadWallCollision)
			{
				// Starting inside a wall: the first time it rewinds and reflects, after that or
				// after a player collision it rewinds and restores the saved velocity so it does
				// not keep reflecting inside the wall.
				if (collHit.startInside)
				{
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
					PigGameObj.pushVec.set(collHit.pos);
					PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
					// A push shorter than one unit is stretched to unit length so the ball always
					// moves at least one unit clear of the line end.
					if (PigGameObj.pushVec.length2() < 1f)
					{
						PigGameObj.pushVec.normalize();
					}
					pos.add(PigGameObj.pushVec);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
					PigGameObj pigGameObj = (PigGameObj)collHit.gameObj;
					if (pigGameObj != null && pigGameObj.classType == 6)
					{
						spinSpeed = 0f;
					}
					else
					{
						spinSpeed = spinSpeedStart;
					}
					// A final nudge of one normal moves the ball off the surface after the
					// reflection.
					pos.add(collHit.normal);
				}
			}
			else
			{
				pos.set(kh);
			}
		}
		else
		{
			HitPlayerCheck(null);
		}
		UpdateCollExtents();
		hadWallCollision = true;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		SetState(STATE_DELETED);
	}

	public override void SetStateHitHard()
	{
		SetState(STATE_HIT_HARD);
	}

	public override bool TrashCanCallFunction()
	{
		return false;
	}

	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		SetDeleted();
	}

	/// <summary>
	/// Speed above flySpeed decays with decelMag and is capped at bigSpitSpeed, then the direction
	/// is kept and length reset; at or below flySpeed the velocity is left as is.
	/// </summary>
	private void IdleUpdate(float timestep)
	{
		if (currSpeed > flySpeed)
		{
			currSpeed = MathHelp.Decel(currSpeed, timestep, decelMag);
			if (currSpeed > BallObj.bigSpitSpeed)
			{
				currSpeed = BallObj.bigSpitSpeed;
			}
			vel.normalize();
			vel.multiply(currSpeed);
		}
		WatchBounds();
	}

	public override void Update(FrameTime frameTime)
	{
		float scaledStep = frameTime.GetStep() * lm;
		angle += scaledStep * spinSpeed;
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
		{
			// Speed is measured before this frame's move, so the state code below sees the speed
			// the ball entered the frame with.
			currSpeed = 0f;
			currSpeed = vel.length();
			currentStateTime += scaledStep;
			if (!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			// Position and velocity are saved only while the ball is not stuck inside a wall, so a
			// rewind returns to the last good spot.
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
			pos.add(scaledStep * vel.x, scaledStep * vel.y);
			// Trails need the ball moving above 0.01; barf balls use effect anim 4 and the barf
			// option, plain balls anim 3 and the particle option.
			if (currSpeed > 0.01f && kl == 0f)
			{
				trailChunkTimer.update(scaledStep);
				if (trailChunkTimer.isReady())
				{
					trailChunkTimer.reset();
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(pos);
					FxInfoPack.staticPack.speedAdd = 0.01f;
					FxInfoPack.staticPack.speedMin = 0.005f;
					FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
					FxInfoPack.staticPack.launchAngleIsVel = true;
					FxInfoPack.staticPack.newIdleAnimIndex = ((specialAttribute != 1) ? 3 : 4);
					FxInfoPack.staticPack.fxType = 6;
					FxInfoPack.staticPack.newAlpha = 0.35f;
					FxInfoPack.staticPack.startScale = scale.x;
					FxInfoPack.staticPack.endScale = 0.5f * scale.x;
					FxInfoPack.staticPack.lifetime = 400f;
					if (specialAttribute == 1 && MidGame.barfOption > MidGame.BARF_OPTION_SOME)
					{
						FxDecalsGeneral.LaunchNew();
					}
					else if (specialAttribute != 1 && MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
					{
						FxDecalsGeneral.LaunchNew();
					}
				}
			}
		}
		switch (currentState)
		{
		case STATE_SPIT:
			// Spit flight keeps a constant speed of newMaxSpeed regardless of bounces until
			// spitFlyFastTime hands the ball to the idle state.
			if (!vel.isZero())
			{
				vel.normalize();
				vel.multiply(newMaxSpeed);
				currSpeed = newMaxSpeed;
			}
			if (lastSpitterObj != null && currentStateTime > lastSpitterTime)
			{
				lastSpitterObj = null;
				CollOn(true);
			}
			if (currentStateTime > spitFlyFastTime)
			{
				SetState(STATE_IDLE);
			}
			// Barf chunks spawn every 100 of scaled time during spit flight only when gameplay is
			// running and the barf option is above its lowest setting.
			if (MidGame.staticMidGame.LevelGameplayRunning() && specialAttribute == 1)
			{
				barfChunkTimer.update(scaledStep);
				if (barfChunkTimer.isReady())
				{
					barfChunkTimer.reset();
					if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
					{
						FxInfoPack.staticPack.Clear();
						FxInfoPack.staticPack.startPos.set(pos);
						FxInfoPack.staticPack.speedAdd = 0.01f;
						FxInfoPack.staticPack.speedMin = 0.005f;
						FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
						FxInfoPack.staticPack.launchAngle = angle;
						FxInfoPack.staticPack.newIdleAnimIndex = 11;
						FxInfoPack.staticPack.newLoopingAnim = false;
						FxInfoPack.staticPack.randomizeFrame = false;
						FxInfoPack.staticPack.startScale = 2f * scale.x;
						FxInfoPack.staticPack.endScale = scale.x;
						FxInfoPack.staticPack.lifetime = 700f;
						FxChunksGeneral.LaunchGroupSpread(1);
					}
				}
			}
			break;
		case STATE_IDLE:
			IdleUpdate(scaledStep);
			break;
		case STATE_CONVERTED:
			IdleUpdate(scaledStep);
			if (currentStateTime > convertedTime)
			{
				SetState(STATE_IDLE);
			}
			break;
		// Slows with the smaller decelSlowMag and returns to idle once speed reaches flySpeed; a
		// ball already at or below flySpeed stays in this state.
		case STATE_HIT_HARD:
			if (currSpeed > flySpeed)
			{
				currSpeed = MathHelp.Decel(currSpeed, scaledStep, decelSlowMag);
				if (currSpeed > BallObj.bigSpitSpeed)
				{
					currSpeed = BallObj.bigSpitSpeed;
				}
				vel.normalize();
				vel.multiply(currSpeed);
				if (currSpeed <= flySpeed)
				{
					SetState(STATE_IDLE);
				}
			}
			WatchBounds();
			break;
		}
		if (specialAttribute == 4)
		{
			smokeTimer.update(scaledStep);
			if (smokeTimer.isReady())
			{
				smokeTimer.reset();
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0.005f;
				FxInfoPack.staticPack.launchAngleRange = 360f;
				FxInfoPack.staticPack.newIdleAnimIndex = 2;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = false;
				FxInfoPack.staticPack.startScale = scale.x;
				FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
				FxInfoPack.staticPack.spinSpeedMin = 0.02f;
				FxInfoPack.staticPack.endScale = scale.x;
				FxInfoPack.staticPack.lifetime = 1000f;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
		}
		else if (specialAttribute != 0 && MidGame.staticMidGame.LevelGameplayRunning())
		{
			// At a step of 16 per frame a full 4500 barf time lasts about 281 updates before
			// SetClean runs.
			barfTimer -= scaledStep;
			if (barfTimer <= 0f)
			{
				SetClean();
			}
		}
		// The collision rectangle is rebuilt from the final position after all movement and state
		// changes, before the base update runs.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtentsNoAngle();
		base.Update(frameTime);
	}

	public override void Draw()
	{
		// Nothing is drawn while the eating player is warping out.
		if (eaterPlayer != null && eaterPlayer.IsWarpingOut())
		{
			return;
		}
		if (currentState == STATE_CAPTURED && specialOwnerObj != null)
		{
			if (specialOwnerDraw)
			{
				DrawBall();
			}
		}
		else if (currentState == STATE_CAPTURED && eaterPlayer != null)
		{
			// When an extra draw size is set, an enlarged copy is drawn first at the eater's jump
			// height, scale is restored, and the normal-size ball is drawn on top.
			if (MidGame.ballDrawSize > 0)
			{
				oldScale.set(scale);
				scale.x += BallObj.ballScaleExtra[MidGame.ballDrawSizeOther];
				scale.y += BallObj.ballScaleExtra[MidGame.ballDrawSizeOther];
				PrepScrapDrawVecsCamera(pos, eaterPlayer.jumpPosZ, scale, eaterPlayer.jumpPosZ);
				currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
				scale.set(oldScale);
			}
			PrepScrapDrawVecsCamera(pos, eaterPlayer.jumpPosZ, scale, eaterPlayer.jumpPosZ);
			currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
		}
		else if (currentState == STATE_JUMPING)
		{
			if (MidGame.ballDrawSize > 0)
			{
				oldScale.set(scale);
				scale.x += BallObj.ballScaleExtra[MidGame.ballDrawSizeOther];
				scale.y += BallObj.ballScaleExtra[MidGame.ballDrawSizeOther];
				// Jumping balls use kl as their draw height for both the enlarged pass and the
				// normal pass.
				PrepScrapDrawVecsCamera(pos, kl, scale, kl);
				currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
				scale.set(oldScale);
			}
			PrepScrapDrawVecsCamera(pos, kl, scale, kl);
			currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, color);
		}
		else
		{
			DrawBall();
		}
	}

	/// <summary>
	/// Draws the background flash, clamps the frame number, then an optional enlarged pass indexed
	/// by ballDrawSize, the normal-size ball, and a debug circle of the hit radius.
	/// </summary>
	public override void DrawBall()
	{
		BallObj.DrawBackFlash(this);
		currentAnim.ClampFrameNum();
		if (MidGame.ballDrawSize > 0)
		{
			oldScale.set(scale);
			scale.x += BallObj.ballScaleExtra[MidGame.ballDrawSize];
			scale.y += BallObj.ballScaleExtra[MidGame.ballDrawSize];
			DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
			scale.set(oldScale);
		}
		DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
		PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1f, 1f, 1f);
	}
}
