/// <summary>
/// A pooled coin that is launched either spitting fast or drifting, spins, leaves a trail, and is
/// deleted when it expires, reaches a target or finishes its despawn countdown. StaticLoad builds
/// fixed pools for the game and the editor and marks every coin deleted. LaunchObj picks the pool
/// for the current mode, reuses or recycles a coin and calls Launch. Launch sets the coin's
/// position, angle, velocity and state. Update then moves the coin, runs the spit and idle logic
/// and keeps the collision rectangle on pos.
/// </summary>
public sealed class CoinBall : BallGrabObj
{
	private const int STATE_IDLE = 0;
	private const int STATE_SPIT = 1;
	private const int STATE_DELETED = 10;

	private const int ANIMS_COIN = 0;
	private const int ANIMS_SPARKLE = 1;
	private const int ANIMS_MAX = 2;

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public const int objMax = 50;
	public static CoinBall[] objList;
	public static CoinBall[] objListGame;
	public static CoinBall[] objListEditor;

	private static int nextAnimFrame = 0;

	/// <summary>
	/// In state-time units, the spitter reference is dropped after 500 and the coin leaves the spit
	/// state after 800.
	/// </summary>
	private static float lastSpitterTime = 500f;
	private static float spitFlyFastTime = 800f;

	/// <summary>
	/// A positive value counts down to a flash delete. At 0 the countdown is off, and Launch resets
	/// it to 0.
	/// </summary>
	private float despawnTimer = 0f;
	private static float despawnMaxTime = 15000f;

	private Vec2 attachPos = new Vec2();
	public CoinSpawner ownerObj = null;

	private static float lifetime = 8000f;

	private DelayTimer smokeTimer = new DelayTimer(100);
	private DelayTimer trailChunkTimer = new DelayTimer( 50);

	public float playSpeed = 1f;

	private static float spinSpeed = 0.1f;

	private float spitSpeed = 0.6f;
	private float decelMag = 0.00030f;
	private float decelSlowMag = 0.00001f;

	private Vec2 forwardVec = new Vec2( 0);
	private static float ballScale = 2;

	private static float slowDownTime = 2000f;

	public CoinBall()
	{
		suckableBall = true;

        // ballScale is static, so constructing any coin on a tablet changes the scale for every
        // coin.
        if (MidGame.IsTablet())
        {
            ballScale = ballScaleOrig + Player.tabletExtraScale;
        }
        
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

        cellWidth = 32;
        cellHeight = 32;
		// The hit box is square, and hitWidthSquared = 21 * 21 = 441.
		hitWidthHalf = 21;
		
		hitHeightHalf = hitWidthHalf;
        hitWidthSquared = hitWidthHalf * hitWidthHalf;

		bounceEnergy = 1;
		
		doesFastDamage = true;
		
		suctionBallMag = 0.5f;
		suckInSpeedMax = 0.2f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		
		classType = 854;
		
		worldType = 7;
	}

	/// <summary>
	/// A captured coin held by a special owner draws at ballScale times capturedScaleMod; otherwise
	/// it uses the plain shared scale.
	/// </summary>
	public override float GetMyBallScale()
	{
		if (currentState == STATE_CAPTURED && specialOwnerObj != null)
		{
			return (ballScale * capturedScaleMod);
		}

		return ballScale;
	}

	/// <summary>
	/// Every state change re-enables collision and clears the last spitter. A caller that needs a
	/// spitter must therefore set it after SetState, as Launch does.
	/// </summary>
	public override void SetState(int newState)
	{
		CollOn(true);
		lastSpitterObj = null;

		base.SetState(newState);
	}

	/// <summary>
	/// The pools are created only on the first call, but every call marks all 100 coins deleted.
	/// objList is left pointing at the editor pool until LaunchObj selects a pool again.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}

		if (objListGame == null)
		{
			objListGame = new CoinBall[objMax];

			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new CoinBall();
				objListGame[i].LoadContent();
			}
			
			objListEditor = new CoinBall[objMax];

			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new CoinBall();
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
		int cardinalEndY = 16;
		int cardinalEndX = 16;

		InitAnim(ANIMS_COIN, true, cardinalEndY, cardinalEndX, new Point(0, 10), 1 );
		InitAnim(ANIMS_SPARKLE, true, cardinalEndY, cardinalEndX, new Point(1, 10), 4 );

		PlayAnim(0, playSpeed);

		pos.x = 600;
		pos.y = 600;

		scale.set( GetMyBallScale());

		origin.set(0.5f);
	}

	/// <summary>
	/// Scans the pool once and launches the first deleted coin the level accepts. Only when no coin
	/// is deleted is the coin with the largest state time flashed, deleted and relaunched. If a
	/// deleted coin exists but the level refuses it, the method returns null. A coin whose state
	/// time is 0 is never picked as oldest.
	/// </summary>
	public static CoinBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj )
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}

		bool foundObj = false;

		float oldestTime = 0;
		int oldestIndex = -1;

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].currentStateTime > oldestTime)
			{
				oldestTime = objList[i].currentStateTime;
				oldestIndex = i;
			}

			if (objList[i].Deleted())
			{
				foundObj = true;

				if (MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
				{
					objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
					return objList[i];
				}
			}
		}

		if (!foundObj && oldestIndex > -1)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(objList[oldestIndex].pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;

			FxInfoPack.staticPack.startScale = 3;
			FxInfoPack.staticPack.endScale = 3;

			FlashObj.LaunchGroupSpread(1);

			objList[oldestIndex].SetDeleted();

			if (MidGame.CurrentLevel().GetNewBallObj(objList[oldestIndex]) >= 0)
			{
				objList[oldestIndex].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return objList[oldestIndex];
			}
		}

		return null;
	}

	public void SetDespawnTimer()
	{
		despawnTimer = despawnMaxTime;
	}

	/// <summary>
	/// The spawn angle comes from a shared counter on WallSpaceBreakBlock, so successive coins
	/// start rotated differently. A zero direction leaves the coin still and idle. Otherwise the
	/// direction is normalized and scaled to spitSpeed with the spit state, or to flySpeed with the
	/// idle state.
	/// </summary>
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj )
	{
		specialAttribute = 51;
		
		despawnTimer = 0;

		ownerObj = null;

		pos.set(spawnPosX, spawnPosY);
		Spawn();
		partType = -1;

		angle = WallSpaceBreakBlock.spawnAngle;
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;

		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		stuckInsideSameCount = 0;

		hadPlayerCollision = false;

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

		kh.set(pos);
		oldVel.set(vel);

		// A static counter staggers the starting frames so coins animate out of step. It wraps at
		// the current animation's frame count, so with the one-frame coin animation current it
		// always comes back to 0.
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
		anims[newAnimIndex] = new SpriteAnim(
			spriteAnimShared[newAnimIndex],
			newAnimIndex,
			newLooping,
			spriteSheet,
			cellWidth, cellHeight,
			0, rowEnd,
			columnEnd,
			startFrame, frames,
			animTimePerFrame);

		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// When the eat succeeds, the coin takes the eating player's number.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		if (base.EatenByPig(newEaterPlayer))
		{
			playerNum = eaterPlayer.playerNum;
			return true;
		}

		return false;
	}


	/// <summary>
	/// Coins never count as hitting a player through this check.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}

	public override void HitWallBounce(CollHit collHit)
	{
		base.HitWallBounce(collHit);
	}

	public override void BallHit(BallObj otherBallObj)
	{
		base.BallHit(otherBallObj);
	}

	/// <summary>
	/// The owner is notified and cleared first, so a second delete does not notify it again. The
	/// state then becomes STATE_DELETED.
	/// </summary>
	public override void SetDeleted()
	{
		if (ownerObj != null)
		{
			ownerObj.CoinDeleted();
			ownerObj = null;
		}

		base.SetDeleted();

		SetState(STATE_DELETED);
	}

	/// <summary>
	/// Used by the despawn countdown: shows a flash at the coin's position, then deletes the coin.
	/// </summary>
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

	public override void BallGoesInTarget( PigGameObj targetObj, bool finalPoint)
	{
		SetDeleted();
	}

	public override void Update(FrameTime frameTime)
	{
		float lmStep = frameTime.GetStep() * lm;

        currentStateTime += lmStep;
        
		angle += lmStep * spinSpeed;

		// Gameplay-only movement: pos is copied into kh before integrating. While the speed is
		// above 0.01 and kl is zero, a trail puff is emitted every 50 units, but only when the
		// coin is not captured and particles are set above PARTICLE_OPTION_SOME.
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			kh.set(pos);

			pos.add(lmStep * vel.x, lmStep * vel.y);

			currSpeed = vel.length();

			if (currSpeed > 0.01f && kl == 0)
			{
				trailChunkTimer.update(lmStep);

				if (trailChunkTimer.isReady() && currentState != STATE_CAPTURED)
				{
					trailChunkTimer.reset();

					if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
					{
						FxInfoPack.staticPack.Clear();
						FxInfoPack.staticPack.startPos.set(pos);
						FxInfoPack.staticPack.speedAdd = 0.01f;
						FxInfoPack.staticPack.speedMin = 0.005f;
						FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees( MathHelp.VectorToAng( vel ));
						FxInfoPack.staticPack.launchAngle = angle;
						FxInfoPack.staticPack.newIdleAnimIndex = 10;
						FxInfoPack.staticPack.fxType = 6;
						FxInfoPack.staticPack.newAlpha = 0.35f;

						FxInfoPack.staticPack.startScale = scale.x;
						FxInfoPack.staticPack.endScale = scale.x * 0.5f;
						FxInfoPack.staticPack.lifetime = 400f;

						FxDecalsGeneral.LaunchNew();
					}
				}
			}

			switch (currentState)
			{
				// A spit coin drops its spitter after 500 and is capped at newMaxSpeed. After 800
				// it restores green and blue to 1 and goes idle.
				case STATE_SPIT:
					if (currentStateTime > lastSpitterTime)
					{
						lastSpitterObj = null;
					}

					if (currentStateTime > spitFlyFastTime)
					{
						color.g = 1.0f;
						color.b = 1.0f;

						SetState(STATE_IDLE);
					}

					if (currSpeed > newMaxSpeed)
					{
						currSpeed = newMaxSpeed;

						vel.normalize();
						vel.multiply(currSpeed);
					}

					break;

				// Above flySpeed the speed decays through MathHelp.Decel with decelMag and is
				// capped at bigSpitSpeed. An idle coin flashes and is deleted after 8000 units in
				// the state.
				case STATE_IDLE:
					if (currSpeed > flySpeed)
					{
						currSpeed = MathHelp.Decel(currSpeed, lmStep, decelMag);

						if (currSpeed > bigSpitSpeed)
						{
							currSpeed = bigSpitSpeed;
						}

						vel.normalize();
						vel.multiply(currSpeed);
					}

					if (currentStateTime > lifetime)
					{
						MakeFlash();
						SetDeleted();
					}

					WatchBounds();

					break;
			}

			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents();
		}

		base.Update(frameTime);

		// Runs after base.Update whether or not gameplay is running. For example, after
		// SetDespawnTimer the coin flashes out 15000 units later.
		if (despawnTimer > 0)
		{
			despawnTimer -= lmStep;
			if (despawnTimer <= 0)
			{
				FlashDelete();
			}
		}

		// Rebuilt after base.Update so the rectangle matches any position change made there.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtentsNoAngle();
	}
}
