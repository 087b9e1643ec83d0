/// <summary>
/// Pickup balls that carry one of seven powerup kinds. They come from a fixed pool of 100 instances
/// that StaticLoad builds once and LaunchObj reuses by taking the first deleted slot the current
/// level accepts. Launch places the object, sets its velocity and state (idle or spit), and sets
/// powerupType with its matching icon animation. Update then moves it, applies per-state speed
/// rules and drives a pulsing scale plus a ring of six rotating shine sprites that DrawMe renders.
/// When the player already holds the maximum of that kind on the map, contact switches it to a
/// timed cooldown instead of letting it be eaten.
/// </summary>
public sealed class PowerupBase : BallObj
{
	/// <summary>
	/// Indices into anims; the first seven equal the matching POWERUP_ values so a powerup kind can
	/// select its icon animation, and ANIMS_SHINE holds the glow sprite drawn around the icon.
	/// </summary>
	protected static int ANIMS_BANANAS = 0;
	protected static int ANIMS_SHIELD = 1;
	protected static int ANIMS_MAGNET = 2;
	protected static int ANIMS_WAND = 3;
	protected static int ANIMS_HEART = 4;
	protected static int ANIMS_PEPPERMINT = 5;
	protected static int ANIMS_ANTENNA = 6;
	protected static int ANIMS_SHINE = 7;
	/// <summary>
	/// Length of anims, covering the seven icons plus the shine.
	/// </summary>
	protected static int ANIMS_MAX = 8;
	
	
	/// <summary>
	/// Powerup kinds stored in powerupType and passed to Launch as newSpecialAttr; indices 0 to 6
	/// line up with powerupNames.
	/// </summary>
	public const int POWERUP_NONE = -1;
	public const int POWERUP_BANANAS = 0;
	public const int POWERUP_SHIELD = 1;
	public const int POWERUP_MAGNET = 2;
	public const int POWERUP_WAND = 3;
	public const int POWERUP_HEART = 4;
	public const int POWERUP_PEPPERMINT = 5;
	public const int POWERUP_ANTENNA = 6;
	
	public const int POWERUP_CURRENT_MAX = 7;
	public const int POWERUP_MAX = 20; // Make room for more actual powerups
	/// <summary>
	/// Inventory cap: at this count with the map active, contact puts the pickup into cooldown
	/// instead of letting it be eaten.
	/// </summary>
	public const int MAX_IN_INVEN = 99;
	
	public const int STATE_IDLE = 0;
	public const int STATE_SPIT = 1;
	public const int STATE_COOLDOWN = 2;
	public const int STATE_DELETED = 10;
	
	public static string[] powerupNames = new string[] {
		"Tactical Bananas",
		"Crystal Shield",
		"Ball Magnet",
		"Time Wand",
		"Health Boost",
		"Peppermint",
		"Antenna Warp"
	};
	
	static SpriteSheet spriteSheet = null;
	static SpriteAnimShared[] spriteAnimShared = null;
	/// <summary>
	/// Thresholds on currentStateTime during a spit: past 100 the spitter reference is dropped and
	/// collision re-enabled, past 800 the pickup falls back to idle.
	/// </summary>
	static float lastSpitterTime = 100;
	static float spitFlyFastTime = 800;
	SpriteAnim shineAnim; // just a pointer, don't save in save/load
	
	public const int objMax = 100;
	/// <summary>
	/// Shared pool filled by StaticLoad; a slot is free for reuse when Deleted() is true.
	/// </summary>
	static PowerupBase[] objList;
    float shineAngle;
    
    /// <summary>
    /// Start frame handed to the next launch, cycled so pickups launched together do not animate in
    /// step.
    /// </summary>
    static int nextAnimFrame = 0;
    /// <summary>
    /// Degrees of shine rotation added to shineAngle per scaled time step.
    /// </summary>
    static float spinSpeed = 0.1f;
    /// <summary>
    /// Amplitude of the sine pulse: the icon scale swings by up to 0.1 around ballScale while the
    /// shine swings the opposite way.
    /// </summary>
    static float pulseScale = 0.1f;
    static float ballScale = 2.0f;
    
    static Vec2 shineOrigin = new Vec2(0.5f, 0.5f);
    
    public int powerupType;
    
    public float playSpeed = 1.0f;
    /// <summary>
    /// Speed held constant during STATE_SPIT.
    /// </summary>
    float spitSpeed = 0.6f;
    /// <summary>
    /// Rate at which idle speed decays back toward flySpeed; cooldown uses ten times this.
    /// </summary>
    float decelMag = 0.0003f;
    public static int clockExtraTime = 10;
    
    /// <summary>
    /// Length of the cooldown; its first and last tenths animate the shrink and regrowth in Update.
    /// </summary>
    public DelayTimer cooldownTimer = new DelayTimer(3000);
    /// <summary>
    /// Interval between sparkle effects while in STATE_SPIT.
    /// </summary>
    private DelayTimer sparkleTimer = new DelayTimer(50);
    
    Vec2 shineScale = new Vec2(1.0f);
    
    /// <summary>
    /// Sets a 32-pixel icon cell and a 20-unit half hit box, so hitWidthSquared is 400; on tablets
    /// the shared ballScale is enlarged by the player's tablet extra.
    /// </summary>
    public PowerupBase()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = 20;
		hitHeightHalf = 20;
		
		if(MidGame.IsTablet())
		{
			ballScale = ballScaleOrig + Player.tabletExtraScale;
		}
		
		hitWidthSquared = hitWidthHalf*hitWidthHalf;
		
		suckableBall = true;
		
		classType = 801;
	}
    /// <summary>
    /// Icon draw scale: ballScale normally, multiplied by capturedScaleMod only while captured by a
    /// non-null special owner.
    /// </summary>
    public override float GetMyBallScale()
    {
        if(currentState == STATE_CAPTURED && specialOwnerObj != null)
        {
            return ballScale * capturedScaleMod;
        }
        return ballScale;
    }

    /// <summary>
    /// Every state change re-enables collision and forgets the spitter, so a caller that needs a
    /// spitter must set lastSpitterObj after calling this, as Launch does.
    /// </summary>
    public override void SetState(int newState)
	{
		CollOn(true);
		
		// ALWAYS RESET
		lastSpitterObj = null;

		base.SetState(newState);
		
		switch(newState)
		{
		case STATE_IDLE:
            // Snaps back to the base scale, ending any cooldown shrink.
            Scale(GetMyBallScale());
			break;
		case STATE_SPIT:
			break;
		case STATE_COOLDOWN:
			// Restarts the timer so the shrink, hold and regrow phases in Update begin from zero.
			cooldownTimer.reset();
			break;
		}
		
		// Applied after base.SetState, so this suction value holds whatever state was entered.
		suctionBallMag = 0.65f;
	}
	
	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		// Reaching a target consumes the pickup.
		SetDeleted();
	}

	/// <summary>
	/// Each setter stores the kind and plays the icon with the same index at playSpeed; Launch
	/// picks one from newSpecialAttr.
	/// </summary>
	public void SetPowerupBananas()
	{
		powerupType = POWERUP_BANANAS;
		PlayAnim(ANIMS_BANANAS, playSpeed);	
	}

	public void SetPowerupShield()
	{
		powerupType = POWERUP_SHIELD;
		PlayAnim(ANIMS_SHIELD, playSpeed);	
	}

	public void SetPowerupMagnet()
	{
		powerupType = POWERUP_MAGNET;
		PlayAnim(ANIMS_MAGNET, playSpeed);	
	}

	public void SetPowerupWand()
	{
		powerupType = POWERUP_WAND;
		PlayAnim(ANIMS_WAND, playSpeed);	
	}

	public void SetPowerupHeart()
	{
		powerupType = POWERUP_HEART;
		PlayAnim(ANIMS_HEART, playSpeed);	
	}

	public void SetPowerupPeppermint()
	{
		powerupType = POWERUP_PEPPERMINT;
		PlayAnim(ANIMS_PEPPERMINT, playSpeed);	
	}

	public void SetPowerupAntenna()
	{
		powerupType = POWERUP_ANTENNA;
		PlayAnim(ANIMS_ANTENNA, playSpeed);	
	}
	
    /// <summary>
    /// Loads the sheet and builds the pool only once, but marks every slot deleted on each call so
    /// a new level starts with all 100 free.
    /// </summary>
    public static void StaticLoad()
	{
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		
		if(objList == null)
		{
			objList = new PowerupBase[objMax];
			
			int i;
			for(i=0 ; i<objList.Length ; i++)
			{
				objList[i] = new PowerupBase();
				objList[i].LoadContent();
			}
		}
		
		int t;
		for(t=0; t<objList.Length ; t++){
			objList[t].SetDeleted();
		}
	}
	
    /// <summary>
    /// Builds seven one-frame icon animations from 32-pixel cells, plus a shine animation six cells
    /// wide and two tall; cellWidth and cellHeight are widened only while the shine is built and
    /// reset to 32 afterwards.
    /// </summary>
    public override void LoadContent()
    {
		int c = 32;
		
		InitAnim(ANIMS_BANANAS, true, c, c, new Point(0, 16), 1);
		InitAnim(ANIMS_SHIELD, true, c, c, new Point(1, 16), 1);
		InitAnim(ANIMS_MAGNET, true, c, c, new Point(2, 16), 1);
		InitAnim(ANIMS_WAND, true, c, c, new Point(5, 16), 1);
		InitAnim(ANIMS_HEART, true, c, c, new Point(8, 5), 1);
		InitAnim(ANIMS_PEPPERMINT, true, c, c, new Point(4, 16), 1);
		InitAnim(ANIMS_ANTENNA, true, c, c, new Point(6, 16), 1);
		
		int a = ANIMS_SHINE;
		cellWidth = c*6;
		cellHeight = c*2;
		anims[a] = new SpriteAnim(spriteAnimShared[a], a, true, spriteSheet, cellWidth, cellHeight, 0, new Point(0*c, 30*c), 1, animTimePerFrame);
		shineAnim = anims[a];
		shineAnim.PlayAnim(playSpeed);
		
		PlayAnim(ANIMS_BANANAS, playSpeed);
		
		pos.x = 600;
		pos.y = 600;
		
		scale.set(GetMyBallScale());
        shineScale.set(1);
		
		origin.set(0.5f);
		
		cellWidth = 32;
		cellHeight = 32;
    }
    
    /// <summary>
    /// Launches and returns the first deleted pooled pickup that the current level also accepts;
    /// returns null when all 100 are in use or the level refuses every free one.
    /// </summary>
    public static PowerupBase LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		int t;
		for(t=0; t<objList.Length; t++)
		{
			if(objList[t].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[t]) >= 0)
			{
				objList[t].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return objList[t];
			}
		}
		
		return null;
	}
	
	// NOTE: if newDirX & newDirY are 0, then we don't do the deceleration thing
    public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		specialAttribute = 11;
		// Bananas is the default; the branches below override it, and a newSpecialAttr matching
		// none of them leaves powerupType as bananas.
		powerupType = POWERUP_BANANAS;
		
		pos.set(spawnPosX, spawnPosY);
		safeSpawnPos.set(pos);
		
		Spawn();
		
		partType = -1;
		angle = 0;
		
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		
		// Clears wall-stuck tracking left over from this slot's previous use.
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		
		CollOn(true);
		
		// A zero direction yields a stationary idle pickup. Otherwise the direction is normalized,
		// so only its angle counts, and is scaled to spitSpeed 0.6 for a spit or to flySpeed
		// otherwise.
		if(newDirX == 0 && newDirY == 0)
		{
		    vel.set(0);
		    SetState(STATE_IDLE);
		}
		else
		{
			vel.x = newDirX;
			vel.y = newDirY;
			vel.normalize();
			if(spit)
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
		
		// Seeds the wall-recovery position and velocity so a collision on the very first frame has
		// something to restore.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		
		if(newSpecialAttr == POWERUP_BANANAS)
		{
			SetPowerupBananas();
		}
		else if(newSpecialAttr == POWERUP_SHIELD)
		{
			SetPowerupShield();
		}
		else if(newSpecialAttr == POWERUP_MAGNET)
		{
			SetPowerupMagnet();
		}
		else if(newSpecialAttr == POWERUP_WAND)
		{
			SetPowerupWand();
		}
		else if(newSpecialAttr == POWERUP_HEART)
		{
			SetPowerupHeart();
		}
		else if(newSpecialAttr == POWERUP_PEPPERMINT)
		{
			SetPowerupPeppermint();
		}
		else if(newSpecialAttr == POWERUP_ANTENNA)
		{
			SetPowerupAntenna();
		}
		
		// Staggers start frames across launches; the shared counter wraps at the current
		// animation's frame count.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if(nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		
		// Set after SetState, which clears lastSpitterObj, so the spitter stays recorded until
		// Update drops it once lastSpitterTime has passed.
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
		
		TestWalls();
	}
	
    /// <summary>
    /// Creates an animation on the shared sheet with the current cell size, then stores its
    /// sharedData under the same index.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	/// <summary>
	/// Always refuses during cooldown. Otherwise, with the map active and at least 99 of this kind
	/// held, it starts a cooldown and refuses; in every other case the pickup is deleted and eaten.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		if(currentState != STATE_COOLDOWN)
		{
			if(MidGame.playerProgress.PowerupCountGetAny(powerupType) >= MAX_IN_INVEN && MidGame.MapActive())
			{
				SetState(STATE_COOLDOWN);
				return false;
			}
			
			SetDeleted();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same inventory check as EatenByPig, so a full player merely touching the pickup sends it
	/// into cooldown; the base hit result is still returned.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
        if (currentState != STATE_COOLDOWN && MidGame.MapActive() && MidGame.playerProgress.PowerupCountGetAny(powerupType) >= MAX_IN_INVEN)
		{
			SetState(STATE_COOLDOWN);
		}
		return base.HitPlayerCheck(player);
	}

	/// <summary>
	/// Runs the inventory check whenever suction strength is queried, so the pickup enters cooldown
	/// before suction can act on it for a full player.
	/// </summary>
	public override float SuctionBallMag()
	{
        if (currentState != STATE_COOLDOWN && MidGame.MapActive() && MidGame.playerProgress.PowerupCountGetAny(powerupType) >= MAX_IN_INVEN)
		{
			SetState(STATE_COOLDOWN);
		}
		return base.SuctionBallMag();
	}

	/// <summary>
	/// At most one wall response per frame: hadWallCollision is set here and cleared in Update, and
	/// kh is the position saved at the start of the last clean frame.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if(!hadWallCollision)
		{
			if(collHit.startInside)
			{
				// On the first stuck contact with no player hit this frame, the pickup moves back
				// to kh and reflects. On repeats it restores both kh and the pre-frame velocity,
				// retrying its last free move instead of reflecting again.
				if(stuckInsideSameCount == 0 && !hadPlayerCollision)
				{
					stuckInsideSameCount = 1;
					pos.set(kh);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				}
				else
				{
					pos.set(kh);
					// copy old vel
					vel.set(oldVel);
				}
			}
			else
			{
				// Pushes out by the vector from lineEndPos to the hit point, then reflects.
				pushVec.set(collHit.pos);
				pushVec.subtract(lineEndPos);
				// just move us away a bit
				pos.add(pushVec);
				
				MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
			}
		}
		else
		{
			// A further wall this frame only restores kh.
			pos.set(kh);
		}
		hadWallCollision = true;
	}
	
    /// <summary>
    /// Base deletion runs first, then STATE_DELETED is entered, which also re-enables collision and
    /// clears the spitter through SetState.
    /// </summary>
    public override void SetDeleted()
    {
		base.SetDeleted();
		
		SetState(STATE_DELETED);
    }
	
	public override void Update(FrameTime frameTime)
	{
		// Scaled step used for all movement and timers this frame.
		float scaleToUse = frameTime.GetStep()*lm;
		
		if(MidGame.staticMidGame.LevelGameplayRunning())
		{
			currentStateTime += scaleToUse;
			
			// A frame without wall contact ends the stuck sequence; a frame with one only clears
			// the flag for the next frame's collisions.
			if(!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			else
			{
				hadWallCollision = false;
			}
			
			hadPlayerCollision = false;
			
			// kh and oldVel are refreshed only while not stuck, so HitWallBounce keeps restoring
			// the last good position.
			if(stuckInsideSameCount == 0)
			{
				kh.set(pos);
				oldVel.set(vel);
			}
			
			pos.add(scaleToUse * vel.x, scaleToUse * vel.y);
		}
		
        // The shine spin, the cooldown timer and the speed rules below still run when gameplay is
        // not running; only position and state time are frozen.
        shineAngle += scaleToUse*spinSpeed;
		
		cooldownTimer.update(scaleToUse);
		if(currentState != STATE_COOLDOWN)
		{
            // Example: at currentStateTime 157, sin(1.57) is about 1, so with ballScale 2 the icon
            // is about 2.1 and the shine 0.9.
            Scale(GetMyBallScale() + pulseScale * UnityEngine.Mathf.Sin(currentStateTime * 0.01f));
            shineScale.set(1 - pulseScale * UnityEngine.Mathf.Sin(currentStateTime * 0.01f));
		}
		else if(cooldownTimer.percentDone() < 0.1f)
		{
			// In the first tenth of the cooldown the icon eases toward scale 1 and the shine
			// toward 0.05; percentDone 0.05 gives a lerp factor of 0.5.
			Scale(UnityEngine.Mathf.Lerp(scale.x, 1, cooldownTimer.percentDone() * 10));
            shineScale.set(UnityEngine.Mathf.Lerp(shineScale.x, 0.05f, cooldownTimer.percentDone() * 10));
		}
		else if(cooldownTimer.percentDone() > 0.9f)
		{
            // In the last tenth both ease back toward full size; percentDone 0.95 gives a factor
            // of 0.5.
            Scale(UnityEngine.Mathf.Lerp(scale.x, GetMyBallScale(), (cooldownTimer.percentDone() - 0.9f) * 10));
            shineScale.set(UnityEngine.Mathf.Lerp(shineScale.x, 1, (cooldownTimer.percentDone() - 0.9f) * 10));
		}
		else
		{
			Scale(1);
			shineScale.set(0.05f);
		}
		
		currSpeed = vel.length();
		switch(currentState)
		{
		case STATE_SPIT:
			// Spit speed is forced back to spitSpeed every frame; a zero velocity is left alone
			// because it has no direction to normalize.
			if(!vel.isZero())
			{
				vel.normalize();
				vel.multiply(spitSpeed);
				currSpeed = spitSpeed;
			}
			
			if(lastSpitterObj != null && currentStateTime > lastSpitterTime)
			{
				lastSpitterObj = null;
				CollOn(true);
			}
			
			if(currentStateTime > spitFlyFastTime)
			{
                SetState(STATE_IDLE);
			}
			
			if(MidGame.staticMidGame.LevelGameplayRunning())
			{
				sparkleTimer.update(scaleToUse);
				// Each time the timer fires, one sparkle is emitted at the pickup along its
				// velocity, starting at twice its scale and shrinking to its scale over a lifetime
				// of 700.
				if(sparkleTimer.isReady())
				{
					sparkleTimer.reset();
					
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(pos);
					FxInfoPack.staticPack.speedAdd = 0.01f;
					FxInfoPack.staticPack.speedMin = 0.005f;
					
					FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
					FxInfoPack.staticPack.launchAngleIsVel = true;
					
					FxInfoPack.staticPack.newIdleAnimIndex = 7;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.randomizeFrame = false;
					
					FxInfoPack.staticPack.startScale = 2 * scale.x;
					FxInfoPack.staticPack.endScale = scale.x;
					FxInfoPack.staticPack.lifetime = 700;
					
					FxChunksGeneral.LaunchGroupSpread(1);
				}
			}
			
			break;
		case STATE_IDLE:
        {
            // Above flySpeed the speed decays by decelMag toward it; at or below flySpeed it is
            // kept unchanged.
            if (currSpeed > flySpeed)
            {
                currSpeed = MathHelp.Decel(currSpeed, scaleToUse, decelMag);
                vel.normalize();
                vel.multiply(currSpeed);
            }

            WatchBounds();
            break;
        }
		case STATE_COOLDOWN:
        {
            // Brakes ten times harder, down to a tenth of flySpeed, and returns to idle once the
            // cooldown timer is ready.
            if (currSpeed > flySpeed * 0.1f)
            {
                currSpeed = MathHelp.Decel(currSpeed, scaleToUse, decelMag * 10);
                vel.normalize();
                vel.multiply(currSpeed);
            }

            if (cooldownTimer.isReady())
            {
                SetState(STATE_IDLE);
            }

            WatchBounds();
            break;
        }
		}
		
		// Caps the speed at suckInSpeedMax after every state's rules.
		if(currSpeed > suckInSpeedMax)
		{
			currSpeed = suckInSpeedMax;
			vel.normalize();
			vel.multiply(currSpeed);
		}

		// The collision box follows the moved position before the base update.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		
		base.Update(frameTime);
	}
	
	public void DrawMe()
	{
        // Ring radius follows shineScale: 50 at full size, 2.5 at the 0.05 cooldown scale.
        float cameraRadius = shineScale.x * 50;
        
        float angleToDrawAt = shineAngle;
		
		int shineCount = 6;
		// Integer division gives exactly 60 degrees between the six shines.
		float angleOfs = 360/shineCount;
		
		// When a special owner draws the pickup, the alpha swing almost vanishes, leaving every
		// shine near 0.1.
		float ofsScale = specialOwnerDraw ? 0.015f : 1f;
		
		for(int g=0 ; g < shineCount ; g++)
		{
			scrapDrawVec1.set(cameraRadius, 0);
			MathHelp.RotateVector( scrapDrawVec1, MathHelp.toRadians(angleToDrawAt) );
			
			// Alpha rises with the absolute sine of each shine's angle: with ofsScale 1, a shine
			// at 90 degrees gets 0.7 and one at 0 degrees gets 0.1.
			float sa = ofsScale * UnityEngine.Mathf.Abs((scrapDrawVec1.y/cameraRadius)) * 0.6f + 0.1f;
			
			scrapDrawVec2.set(shineScale);
			// Shines lying along the x axis are stretched by up to 0.7 in y.
			scrapDrawVec2.y += UnityEngine.Mathf.Abs((scrapDrawVec1.x/cameraRadius)) * 0.7f;
			
			scrapDrawVec1.add(pos);
			
            if (currentState != STATE_COOLDOWN)
            {
                shineAnim.Draw(scrapDrawVec1, angleToDrawAt, shineOrigin, scrapDrawVec2, 1, 1, 1, sa, 1);
            }
            else
            {
                // In cooldown the shines use a fixed 0.6 scale and an alpha of 0.05.
                scrapDrawVec2.set(0.6f);
                shineAnim.Draw(scrapDrawVec1, angleToDrawAt, shineOrigin, scrapDrawVec2, 1, 1, 1, 0.05f, 1);
            }
            angleToDrawAt += angleOfs;
		}
		
		// The icon is drawn after the ring, so it sits on top.
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0);
	}

    /// <summary>
    /// Picks the rendering for the current state: nothing for a captured pickup unless its owner
    /// allows drawing, a shadowed double draw when jumping, and otherwise the ring-and-icon DrawMe.
    /// </summary>
    private void DrawInternal()
	{
		if(currentState == STATE_CAPTURED && specialOwnerObj != null)
		{
			if(specialOwnerDraw)
			{
				DrawMe();
			}
		}
		else if(currentState == STATE_JUMPING)
		{
			// The first draw is a black, half-alpha copy at the ground position; the second
			// redraws the icon after PrepScrapDrawVecsCamera adjusts position and scale by kl.
			currentAnim.Draw(pos, angle, origin, scale, 0, 0, 0, 0.5f);
			PrepScrapDrawVecsCamera(pos, kl, scale, kl);
			currentAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
		}
		else
		{
			DrawMe();
		}
	}

    /// <summary>
    /// Every state except a jump is drawn in the shadow pass, so idle, spit and cooldown pickups
    /// appear here rather than in Draw.
    /// </summary>
    public override void DrawShadow()
	{
        if (currentState != STATE_JUMPING)
        {
            DrawInternal();
        }
	}

    /// <summary>
    /// Draws only a captured pickup whose owner permits it, and a jumping one.
    /// </summary>
    public override void Draw()
	{
		if(currentState == STATE_CAPTURED && specialOwnerObj != null)
		{
			if(specialOwnerDraw)
			{
				DrawInternal();
			}
		}
		else if(currentState == STATE_JUMPING)
		{
			DrawInternal();
		}
	}
}
