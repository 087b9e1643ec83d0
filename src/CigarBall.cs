/// <summary>
/// Runs a pooled, spinning ball that burns when it moves fast. StaticLoad builds 200 instances and
/// marks them deleted, and LaunchObj reuses the first deleted one the current level accepts. Update
/// moves the ball only while level gameplay runs or in a menu-goal mode. It then steps the ball's
/// state (spit, idle, captured, or growing in from zero scale), emits flames or smoke on a timer
/// depending on speed, and counts down its lifetime outside capture. Speed at or above burnSpeed
/// marks the ball as on fire and lets it melt ice cubes it hits.
/// </summary>
public sealed class CigarBall : BallGrabObj
{
	static SpriteSheet spriteSheet;
	static SpriteAnimShared[] spriteAnimShared;
	
	private const int STATE_SPAWNING = 11;
	public const int ANIMS_IDLE = 0;
	public const int ANIMS_TORCH = 1;
	
	public const int objMax = 200;
	
	static CigarBall[] objList;
	static int nextAnimFrame;
	
	static float waitTime = 2000;
	static float spinSpeed = 0.1f;
	/// <summary>
	/// Speed threshold shared by IsOnFire, the ice melting in BallHit and the flame-versus-smoke
	/// choice in Update.
	/// </summary>
	static float burnSpeed = 0.05f;
	static float ballScale = 2.5f;
	
	float lifeTime;
	public float playSpeed = 1;
	/// <summary>
	/// Copied into lifeTime on each launch and spit; a value of 0 or less means the countdown in
	/// Update never runs.
	/// </summary>
	static float cigarBallLifetime;
	
	bool respawnerVersion = true;
	
	DelayTimer smokeTimer = new DelayTimer(60);
	
	Vec2 forwardVec = new Vec2(0);

    Vec2 originalPos = new Vec2();
    Vec2 originalVel = new Vec2(0);

	DelayTimer fireStartTimer = new DelayTimer(3000);
	
    public CigarBall()
        : base()
    {
		suckableBall = true;
		suckInSpeedMax = 0.4f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		// ballScale is static, so on a tablet the constructor changes the scale used by every
		// instance.
		if (MidGame.IsTablet())
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
        anims = new SpriteAnim[13];
        spriteAnimShared = new SpriteAnimShared[13];
        cellWidth = cellHeight = 32;
		hitWidthHalf = 30;
		hitHeightHalf = hitWidthHalf;
		flySpeed = 0.14f;
        spitSpeed = 0.7f;
		suctionBallMag = 0.5f;
		classType = 826;
		doesFastDamage = true;
		doesAnySpeedDamage = true;
		bounceEnergy = 0.6f;
	}
	
	public override float GetMyBallScale()
	{
		if (currentState == STATE_CAPTURED && specialOwnerObj != null)
			return (ballScale * capturedScaleMod);
		else
			return (ballScale);
	}
	
	public static void StaticLoad()
	{
        if (spriteSheet == null)
            spriteSheet = new SpriteSheet("data/playeranims.png");

        if (objList == null)
        {
            // All instances are created and loaded once, then marked deleted so that LaunchObj
            // treats them as free.
            objList = new CigarBall[objMax];
            for (int i = 0; i < objList.Length; i++)
            {
                objList[i] = new CigarBall();
                objList[i].LoadContent();
            }

            for (int i = 0; i < objList.Length; i++)
                objList[i].SetDeleted();
        }
	}
	
	override public bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}
	
	override public bool IsOnFire()
	{
		return (currSpeed >= burnSpeed);
	}
	
	override public void LoadContent()
	{
		int aw = 32;
		
		InitAnim(CigarBall.ANIMS_IDLE, true, aw, aw, new Point(19,10), 1);
		InitAnim(CigarBall.ANIMS_TORCH, true, aw, aw, new Point(20,10), 4);
		
		PlayAnim(CigarBall.ANIMS_IDLE, playSpeed);
    	pos.x = 600;
		pos.y = 600;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}
	
	override public void SetState(int newState)
	{
		base.SetState(newState);
		switch (currentState)
		{
			case STATE_IDLE:
				CollOn(true);
				break;
			case STATE_SPAWNING:
				scale.set(0);
				CollOn(false);
				break;
		}
	}
	
	/// <summary>
	/// Returns the first deleted pool entry for which the level's GetNewBallObj gives a
	/// non-negative result. It returns null when no entry is deleted or the level refuses every
	/// free one.
	/// </summary>
	public static CigarBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj)
	{
		for (int i = 0; i < objList.Length; i++)
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpitterObj);
				return objList[i];
			}
		
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj)
	{
		respawnerVersion = false;
		
		partType = -1;
        specialAttribute = 36;
		
		pos.set(spawnPosX, spawnPosY);
		
		Spawn();
		
		Scale(GetMyBallScale());
		// kh starts at the launch position; Update later sets it to the pre-move position each
		// frame.
		kh.set(pos);
		
		originalPos.set(pos);
	    angle = (float)CalnoLioBase.Rand.NextDouble() * 360;

        collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        vel.x = newDirX;
        vel.y = newDirY;
		// The direction is normalized and then scaled by the spit or fly speed. For example, (3,4)
		// becomes (0.6,0.8) and, when not spat, (0.084,0.112).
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
		
		// The static counter gives each launched ball the next frame, wrapping to 0 at the current
		// animation's frame count.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame ++;
		if (nextAnimFrame >= currentAnim.NumFrames())
			nextAnimFrame = 0;
			
		lifeTime = cigarBallLifetime;
		
		lastSpitterObj = newSpitterObj;
        originalSpitterObj = newSpitterObj;
		eaterPlayer = null;
		lastEaterPlayer = null;
		
		PlayAnim(CigarBall.ANIMS_IDLE, playSpeed);
	}
	
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, 
		Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex,
			newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame,
			frames, animTimePerFrame);
		
		// The created animation's shared data is stored back into the static slot for that index.
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	

	override public bool EatenByPig(Player newEaterPlayer)
	{
		if (base.EatenByPig(newEaterPlayer))
		{
			return true;
		}
		
		return false;
	}
	
	override public void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked)
	{
		base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
		lifeTime = cigarBallLifetime;
	}
	
	override public bool CanShootInsideObj(PigGameObj hitBlock)
	{
		if (hitBlock.classType == 2)
			return true;
		
		return false;
	}
	
	override public void BallHit(BallObj otherBallObj)
	{
		// Only a burning ball melts an ice cube; the cast to IceCubeObj relies on specialAttribute
		// 28.
		if (currSpeed >= burnSpeed && otherBallObj.specialAttribute == 28)
		{
			IceCubeObj iceCube = (IceCubeObj)otherBallObj;
			iceCube.melting = true;
		}
		
		base.BallHit(otherBallObj);
	}
	
	override public void HitWallBounce(CollHit collHit)
	{
		base.HitWallBounce(collHit);
	}
	

    private bool Explode()
    {
        if (!deleted)
        {
			// The eater drops its captured ball before the ball is deleted. The method returns
			// false if the ball was already deleted.
			if (eaterPlayer != null)
			{
				eaterPlayer.DisconnectCapturedBall();
			}
			
            SetDeleted();
            vel.set(0);

            return true;
        }

        return false;
    }


	override public void Update(FrameTime frameTime)
	{
		float t = frameTime.GetStep() * lm;
		
		currentStateTime += t;
		
		angle += t * spinSpeed;
		
		smokeTimer.update(t);
		
		// Movement, state logic, emission, lifetime and collision run only in live gameplay or a
		// menu-goal mode. State time, spin and smokeTimer advance regardless.
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
		{
			fireStartTimer.update(t);
			
			// kh keeps the position from before this frame's move.
			kh.set(pos);
			
			pos.add(t * vel.x, t * vel.y);
			
			currSpeed = vel.length();
			
			switch (currentState)
			{
				case STATE_SPIT:
					if (currentStateTime > lastSpitterTime)
					{
						lastSpitterObj = null;
					}
					
					if (currentStateTime > spitFlyFastTime)
					{
						SetState(STATE_IDLE);
					}
					
					// A spat ball is capped at bigSpitSpeed plus spitterSpeed, keeping its
					// direction.
					if (currSpeed > bigSpitSpeed + spitterSpeed)
					{
						currSpeed = bigSpitSpeed + spitterSpeed;
						vel.normalize();
						vel.multiply(currSpeed);
					}
					break;
				case STATE_IDLE:
					// Above fly speed the ball slows by kf and is capped at bigSpitSpeed. After
					// that, a small 0.0001 drag applies at any speed.
					if (currSpeed > flySpeed)
					{
						currSpeed = MathHelp.Decel(currSpeed, t, kf);
						
						if (currSpeed > bigSpitSpeed)
						{
							currSpeed = bigSpitSpeed;
						}
						
						vel.normalize();
						vel.multiply(currSpeed);
					}
					
				
					float decel = 0.0001f;
					currSpeed = MathHelp.Decel(currSpeed, t, decel);
					vel.normalize();
					vel.multiply(currSpeed);
					
					WatchBounds();
					break;
				case STATE_CAPTURED:
					if (eaterPlayer == null)
					{
						angle = 0;
					}
					else
					{
						angle = eaterPlayer.angle;
					}
					break;
				case STATE_SPAWNING:
					if (currentStateTime < waitTime)
					{
						// Scale grows linearly from 0; for example, at state time 500 of 2000 it
						// is a quarter of the ball scale. Once waitTime passes, idle begins at
						// full size.
						scale.set(MathHelp.Lerp(0, GetMyBallScale(), currentStateTime / waitTime));
					}
					else
					{
						scale.set(GetMyBallScale());
						SetState(STATE_IDLE);
					}
					break;

            }
            
			// Each time smokeTimer is ready, a burning ball emits flames and a slower one emits
			// smoke, except while spawning.
			if (currentState != STATE_SPAWNING && smokeTimer.isReady())
			{
				if (currSpeed >= burnSpeed)
				{
					LaunchFlames(pos);
				}
				else
				{
					SpawnSmoke(pos, angle, true);
				}
				
				smokeTimer.reset();
			}
			
			// Captured balls, and balls with a lifeTime of 0 or less, are not counted down. Expiry
			// deletes the ball and makes a flash.
			if (!deleted && currentState != STATE_CAPTURED && lifeTime > 0)
			{
				lifeTime -= t;
				if (lifeTime <= 0)
				{
					SetDeleted();
					MakeFlash();
				}
			}
		
		
			// The collision rect is rebuilt from the moved position, ignoring angle.
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtentsNoAngle();
		}
        
		base.Update(frameTime);
	}
	
	override public void DrawShadow()
	{
		if (eaterPlayer != null && eaterPlayer.IsWarpingOut())
			return;
		
		// A captured ball with an owner casts a shadow only when specialOwnerDraw is set.
		if (currentState != STATE_CAPTURED || specialOwnerObj == null || specialOwnerDraw)
		{
			currentAnim.ClampFrameNum();
			DrawSpriteAnimCameraShadow(currentAnim, 0, shadowOfsHigh, shadowAlphaBall, cellWidth, cellHeight);
		}
		
	}
	
	public static void LaunchFlames(Vec2 startPos)
	{
		// Nothing is emitted at the lowest particle setting or below.
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_LEAST)
			return;
		
		// Clears and refills the shared FxInfoPack.staticPack, which LaunchGroupSpread then reads,
		// so this fill must finish before another effect writes the pack.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(startPos);
		FxInfoPack.staticPack.spawnRangeX = 16;
		FxInfoPack.staticPack.spawnRangeY = 16;
		FxInfoPack.staticPack.speedMin = 0.05f;
        FxInfoPack.staticPack.speedAdd = 0.05f;
		FxInfoPack.staticPack.velLaunchAngle = 270;
		FxInfoPack.staticPack.launchAngleRange = 10;
		FxInfoPack.staticPack.newIdleAnimIndex = 50;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.spinSpeedAdd = 0.04f;
		FxInfoPack.staticPack.spinSpeedMin = 0.02f;
		FxInfoPack.staticPack.newAlpha = 1;
		
		// Rand.Next(4) gives 0 to 3, selecting the flame color.
		int randColor = CalnoLioBase.Rand.Next(4);
		
		if (randColor == 0)
		{
			FxInfoPack.staticPack.newRed = 1f;
			FxInfoPack.staticPack.newGreen = 0f;
			FxInfoPack.staticPack.newBlue = 0;
		}
		else if (randColor == 1)
		{
			FxInfoPack.staticPack.newRed = 1f;
			FxInfoPack.staticPack.newGreen = 0.5f;
			FxInfoPack.staticPack.newBlue = 0;
		}
		else if (randColor == 2)
		{
			FxInfoPack.staticPack.newRed = 1f;
			FxInfoPack.staticPack.newGreen = 1;
			FxInfoPack.staticPack.newBlue = 0;
		}
		else if (randColor == 3)
		{
			FxInfoPack.staticPack.newRed = 1f;
			FxInfoPack.staticPack.newGreen = 0.26953125f;
			FxInfoPack.staticPack.newBlue = 0;
		}
		else if (randColor == 4)
        {
            FxInfoPack.staticPack.newRed = 0.52734375f;
            FxInfoPack.staticPack.newGreen = 0.8046875f;
            FxInfoPack.staticPack.newBlue = 0.9765625f;
        }
		
		FxInfoPack.staticPack.startScale = 4;
		FxInfoPack.staticPack.endScale = 0;
		FxInfoPack.staticPack.lifetime = 1000;
		FxChunksGeneral.LaunchGroupSpread(1);
	}
	
	public static void SpawnSmoke(Vec2 spawnPos, float spawnAngle, bool offsetThis)
	{
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_LEAST)
			return;
		
		scrapVec1.set(0);
		
		// When offsetThis is set, the smoke starts 40 units ahead along spawnAngle.
		if (offsetThis)
		{
			scrapVec1.set(40, 0);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(spawnAngle));
		}
		
		scrapVec1.add(spawnPos);
		
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(scrapVec1);
		FxInfoPack.staticPack.spawnRangeX = 4;
		FxInfoPack.staticPack.spawnRangeY = 4;
        FxInfoPack.staticPack.speedAdd = 0.02f;
		FxInfoPack.staticPack.speedMin = 0.025f;
		// Horizontal drift is 0.00001 times one of 2, 1, 0, -1 or -2 (2 minus Rand.Next(5));
		// vertical acceleration is fixed at -0.0003.
		FxInfoPack.staticPack.acc.set(0.00001f * (2 - CalnoLioBase.Rand.Next(5)), -0.0003f);
		FxInfoPack.staticPack.velLaunchAngle = spawnAngle;
		FxInfoPack.staticPack.launchAngleRange = 30;
		FxInfoPack.staticPack.decelSpeed = 0.00035f;
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
		FxInfoPack.staticPack.spinSpeedMin = 0.01f;
		FxInfoPack.staticPack.newAlpha = 0.5f;
		FxInfoPack.staticPack.newRed = 0.5f;
		FxInfoPack.staticPack.newGreen = 0.5f;
		FxInfoPack.staticPack.newBlue = 0.5f;
		FxInfoPack.staticPack.startScale = 3;
		FxInfoPack.staticPack.endScale = 0;
		FxInfoPack.staticPack.lifetime = 1000;
		FxChunksGeneralBig.LaunchGroupSpread(1);
	}
	
	override public bool TrashCanCallFunction()
	{
		return false;
	}
	
	public void StartingBurningWheat()
	{
		// The burning sound plays at most once per fireStartTimer period, and that timer only
		// advances during gated gameplay updates.
		if (fireStartTimer.isReady())
		{
			fireStartTimer.reset();
			PlaySoundInRangeRandFull(MidGame.BURNING_SOUND1, 3, 1000, 50);
		}
	}
	
	override public void Draw()
	{
		if (currentState == STATE_JUMPING)
		{
			// While jumping, the ball is drawn raised by kl. Then, if it is on screen within a
			// one-cell margin or drawEverything is set, a black half-alpha copy is drawn at
			// jumpTargetPos.
			PrepScrapDrawVecsCamera(pos, kl, scale, kl);
			
			currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
			
			PrepScrapDrawVecsCamera(pos, scale);
			
			if (drawEverything || scrapDrawVecCam.x > - cellWidth && scrapDrawVecCam.x < CalnoLioBase.GameWidth + cellWidth && 
				scrapDrawVecCam.y > -cellHeight && scrapDrawVecCam.y < CalnoLioBase.GameHeight + cellHeight)
				currentAnim.Draw(jumpTargetPos, angle, jumpTargetPos, forwardVec, 0, 0, 0, 0.5f);
		}
		else
			base.Draw();
	}
}
