/*
 * A wall block reacts to hits by spitting wasabi balls and can be destroyed. Each LaunchObj call
 * creates a fresh instance and keeps it only if the level accepts it. Damage and player bumps
 * record SideHit, the side of contact, and switch to the bounced state. Update then spits one ball
 * out of that side if nothing blocks the spot, and returns to idle after the bounced time. Explode
 * sprays up to three balls from the recorded side and deletes the block. While animation 7 is
 * showing, which CoveredSideAdd starts, explosions and the bounces from bumps and type 2 damage
 * are refused.
 */
using Rewired;

public sealed class WallWasabiBlock : WallBlock
{
	private static SpriteAnimationSet spriteAnimSet = null;
	public const int STATE_IDLE = 0;
	public const int STATE_BOUNCED = 1;

	private const float bouncedTime = 250;
	private const float bouncedPlaySpeed = 2.0f;

	/// <summary>
	/// Side index from CoveredSideFind, or -1 when none is pending. Side 0 sends balls toward +y, 1
	/// toward -y, 2 toward +x and 3 toward -x.
	/// </summary>
	private int SideHit = -1;
	private int shapeType;
	/// <summary>
	/// Set once a ball has been spat during the current bounce and cleared on return to idle, so
	/// each bounce spits at most one ball from Update.
	/// </summary>
	private bool resetOnIdle = false;
	/// <summary>
	/// playerBumped is set during this frame's bump and copied into playerBumpedLast at the end of
	/// Update, which gives a one-frame memory of contact.
	/// </summary>
	private bool playerBumped = false;
	private bool playerBumpedLast = false;
	private static int nextAnimFrame = 0;
	public float playSpeed = 1.0f / 24;
//====================
// constructor
//====================
	public WallWasabiBlock()
	{
		cellWidth = 32;
		cellHeight = 32;

		hitWidthHalf = 16;
		hitHeightHalf = 16;

		worldType = 4;

		SetMaterialAttributes();

		shadowDarkness = .7f;
		cellHeightUnder = 60;
		cancelsBoostOnTouch = true;

		collFlags = 5;
	}
//====================
// set material attributes
//====================
	public override void SetMaterialAttributes()
	{
		breakable = false;

		frictionMod = .5f;
		bounceFactor = .0f;

		frictionBallMod = .2f;
		bounceBallFactor = .2f;
	}
//====================
// set state
//====================
	public override void SetState(int newState)
	{
		// Resets the state timer and switches the animation speed: 2.0 while bounced, 1/24 at
		// idle.
		currentState = newState;
		currentStateTime = 0;

		switch(currentState)
		{
		case STATE_IDLE:
			SetPlaySpeed(playSpeed);
			break;

		case STATE_BOUNCED:
			SetPlaySpeed(bouncedPlaySpeed);
			break;
		}
	}
//====================
// static load
//====================
	public static void StaticLoad()
	{
		if(spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int tileSizeMod = 32;

			//====================
			// get all the sprite anim frames
			//====================
			spriteAnimSet.InitAnimData(7,		true, new Point(23 * tileSizeMod, 7 * tileSizeMod), 1, 32, 32);

			spriteAnimSet.InitAnimData(10,		true, new Point(7 * tileSizeMod, 2 * tileSizeMod), 2, 32, 32);

			spriteAnimSet.InitAnimData(20,		true, new Point(8 * tileSizeMod, 15 * tileSizeMod), 2, 32, 32);
		}
	}
//====================
// load content
//====================
	public override void LoadContent()
	{
		pos.x = 32*25;
		pos.y = 32*25;

		scale.set(2.0f);

		origin.set(.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		// Reset before scaling, so repeated calls give 32 rather than 64.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;

	}
//====================
// launch
//====================
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();

		shapeType = newShapeType;
		playerBumped = false;
		playerBumpedLast = false;
		resetOnIdle = false;

		ClearCoveredSides();

		currentAnimation = spriteAnimSet.NewAnimation(10, animTimePerFrame, playSpeed);
		RandomizeAnimFrame();

		pos.set(spawnPos);
		angle = newAngle;

		// Both sprites get the same setup; Draw passes index 1 to the shadow call.
		currentAnimation.CreateSprites(2);

		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);

		currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
		SetupAnimUnder();

		//=====================
		// find initial collsion rect, to
		// determine starting grid placement
		// on tile based objects
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}
//====================
// launch
//====================
	public static WallWasabiBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		// Builds a new instance on every call; if GetNewWallObj refuses it, the instance is
		// dropped and null is returned.
		WallWasabiBlock obj = new WallWasabiBlock();
		obj.LoadContent();

		if(MidGame.CurrentLevel().GetNewWallObj(obj) >= 0)
		{
			obj.Launch(spawnPos, newAngle, newShapeType);
			return(obj);
		}

		return(null);
	}
//====================
// launch level load
//====================
	public static WallWasabiBlock LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		WallWasabiBlock obj = new WallWasabiBlock();
		obj.LoadContent();

		if(MidGame.CurrentLevel().GetNewWallObj(obj) >= 0)
		{
			obj.LoadLevelData(scanner, verbose);
			obj.Launch(obj.pos, obj.angle, obj.loadAnimIndex);
			return(obj);
		}

		return(null);
	}
//====================
// damage hit
//====================
	public override bool DamageHit(DamageInfo damageInfo)
	{
		// Type 256 explodes outright. Type 2 only bounces, taking the side from the damager or
		// else the instigator, and reports no damage even when neither is set. Damage for which
		// HasDamage(100) holds records the side and explodes, with a hit sound when HasDamage(4)
		// also holds.
		if(damageInfo.damageType == 256)
		{
			return(Explode());
		}

		if(damageInfo.damageType == 2 && currentAnimation.AnimIndex() != 7)
		{
			if(damageInfo.damager != null)
			{
				SideHit = CoveredSideFind(damageInfo.damager.pos);
				SetState(STATE_BOUNCED);
			}
			else if(damageInfo.instigator != null)
			{
				SideHit = CoveredSideFind(damageInfo.instigator.pos);
				SetState(STATE_BOUNCED);
			}
			return(false);
		}

		if(damageInfo.HasDamage(100))
		{
			if(damageInfo.damager != null)
			{
				SideHit = CoveredSideFind(damageInfo.damager.pos);
			}
			else if(damageInfo.instigator != null)
			{
				SideHit = CoveredSideFind(damageInfo.instigator.pos);
			}

			if(damageInfo.HasDamage(4))
			{
				PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
			}
			return(Explode());
		}

		return(base.DamageHit(damageInfo));
	}
//====================
// explode
//====================
	private bool Explode()
	{
		// Returns false and does nothing once deleted or while animation 7 is showing.
		if(!deleted && currentAnimation.AnimIndex() != 7)
		{
			if(SideHit != -1)
			{

				var xVel = 0.0f;
				var yVel = 0.0f;
				// Jitter across the launch direction, in [-0.1, 0.1). Example for side 2 with
				// jitter 0.05: the first ball gets (1, 0.05), and the other two have each axis
				// multiplied by a fresh random value in [0, 1).
				var randVel = (float)(CalnoLioBase.Rand.NextDouble() * .2 - .1);

				// spawn wasabi balls and launch them
				if
				(
					SideHit == 0
				)
				{
					xVel = randVel;
					yVel = 1;
				}
				else if
				(
					SideHit == 1
				)
				{
					xVel = randVel;
					yVel = -1;
				}
				else if
				(
					SideHit == 2
				)
				{
					yVel = randVel;
					xVel = 1;
				}
				else if
				(
					SideHit == 3
				)
				{
					yVel = randVel;
					xVel = -1;
				}

				// No balls are sprayed if the current bounce has already spat one.
				if(!resetOnIdle)
				{
					var launchedBall =
						WasabiBall.LaunchObj(pos.x, pos.y, 0, xVel, yVel, true, 13, this);
					if(launchedBall != null)
					{
						launchedBall.SetSafeSpawnPos(launchedBall.pos);
					}

					launchedBall =
						WasabiBall.LaunchObj(pos.x, pos.y, 0, xVel * (float)CalnoLioBase.Rand.NextDouble(), yVel * (float)CalnoLioBase.Rand.NextDouble(), true, 13, this);
					if(launchedBall != null)
					{
						launchedBall.SetSafeSpawnPos(launchedBall.pos);
					}

					launchedBall =
						WasabiBall.LaunchObj(pos.x, pos.y, 0, xVel * (float)CalnoLioBase.Rand.NextDouble(), yVel * (float)CalnoLioBase.Rand.NextDouble(), true, 13, this);
					if(launchedBall != null)
					{
						launchedBall.SetSafeSpawnPos(launchedBall.pos);
					}

					resetOnIdle = true;
				}

				SideHit = -1;
			}


			// The block is deleted whether or not a side was recorded, and a 4x flash is then
			// launched at its position.
			SetDeleted();

			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4.0f;
			FxInfoPack.staticPack.endScale = 4.0f;

			FlashObj.LaunchGroupSpread(1);
			return(true);
		}

		return(false);
	}
//====================
// player bumped
//====================
	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Reacts on the first frame of contact, or on every frame while the player boosts; slow,
		// steady contact does nothing after its first frame.
		if(currentAnimation.AnimIndex() == 7)
		{
			return(false);
		}

		if
		(
			!playerBumpedLast
			|| bumpPlayer.IsBoosting()
		)
		{
			SideHit = CoveredSideFind(bumpPlayer.pos);

			if
			(
				bumpPlayer.BreaksFences()
				&& bumpPlayer.IsBoosting()
			)
			{
				// A boosting player who breaks fences destroys the block; the bounce check below
				// still runs afterwards.
				Explode();
			}

			// A speed of 0.2 or more, or boosting, starts a bounce; a bounce already running is
			// not restarted, so its timer keeps counting.
			if(bumpPlayer.GetCurrSpeed() >= .2 || bumpPlayer.IsBoosting())
			{
				if(currentState != STATE_BOUNCED)
				{
					SetState(STATE_BOUNCED);
				}
			}
		}
		playerBumped = true;

		return(false);
	}
//====================
// covered side can hit
//====================
	public override bool CoveredSideCanHit(int hitSide)
	{
		// hitSide is not read: a hit is allowed only while no side has a count above zero.
		var numSides = 0;
		for(var i = 0; i < coveredSideCount.Length; i++)
		{
			if(coveredSideCount[i] > 0)
			{
				numSides++;
			}
		}

		if(numSides <= 0)
		{
			return(true);
		}

		return(false);
	}
//====================
// covered side add
//====================
	public override void CoveredSideAdd(int newSide)
	{
		// Each new cover launches a 3x flash, raises that side's count and plays animation 7.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = 3.0f;
		FxInfoPack.staticPack.endScale = 3.0f;

		FlashObj.LaunchGroupSpread(1);

		coveredSideCount[newSide]++;
		PlayAnim(7, playSpeed);
	}
//====================
// covered side remove
//====================
	public override void CoveredSideRemove(int newSide)
	{
		if(coveredSideCount[newSide] < 0)
		{
			return;
		}

		coveredSideCount[newSide]--;

		var numSides = 0;
		for(var i = 0; i < coveredSideCount.Length; i++)
		{
			if(coveredSideCount[i] > 0)
			{
				numSides++;
			}
		}

		// Once no side is covered, the normal animation returns on a random frame and is stopped
		// there.
		if(numSides <= 0)
		{
			PlayAnim(10, playSpeed);
			RandomizeAnimFrame();
			StopAnim();
		}
	}
//====================
// update
//====================
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		if(currentAnimationUnder != null)
		{
			currentAnimationUnder.Update(frameTime);
		}

		// The state timer grows by the plain step, whatever the gameplay state.
		currentStateTime += frameTime.GetStep();

		switch(currentState)
		{
		case STATE_BOUNCED:

			if(SideHit != -1)
			{
				// The spawn point sits 1.3 half-widths out on the hit side; with the half extents
				// of 32 from LoadContent, that is 41.6. Example: side 1 gives an offset of (0,
				// -41.6) and a launch direction of (-0.1, -1).
				var xMod = 1.3f * hitWidthHalf;
				var yMod = 1.3f * hitHeightHalf;

				float launchX = 0;
				float launchY = 0;
				var nudge = .1f;
				if(SideHit == 0)
				{
					xMod = 0;
					launchX = nudge;
					launchY = 1;
				}
				else if(SideHit == 1)
				{
					xMod = 0;
					yMod *= -1;
					launchX = -nudge;
					launchY = -1;
				}
				else if(SideHit == 2)
				{
					yMod = 0;
					launchY = nudge;
					launchX = 1;
				}
				else if(SideHit == 3)
				{
					yMod = 0;
					xMod *= -1;
					launchY = -nudge;
					launchX = -1;
				}

				if(!resetOnIdle)
				{
					lineStartPos.set(pos);
					lineStartPos.add(xMod, yMod);
					lineEndPos.set(lineStartPos);
					// A one-unit diagonal segment at the spawn point tests for walls. If the spot
					// is blocked, nothing is spat, resetOnIdle stays false and SideHit is still
					// cleared, so only a later hit that records a new side can spit during this
					// bounce.
					lineEndPos.add(1, 1);
					var wallHit = MidGame.CurrentLevel().LineHitWallObjs4(lineStartPos, lineEndPos, collFlags, 9, -1, -1);

					if(wallHit == null)
					{
						var launchedBall = WasabiBall.LaunchObj(pos.x + xMod, pos.y + yMod, 0, launchX, launchY, true, 13, this);
						// Set before the null check, so a failed ball launch still uses up this
						// bounce's spit.
						resetOnIdle = true;
						if(launchedBall != null)
						{
							launchedBall.SetSafeSpawnPos(launchedBall.pos);

							//====================
							// ball launch sfx
							//====================
							launchedBall.SetDieAfterSpawnTimer();
							if(OnScreen())
							{
								// The sound plays only when the block is on screen, with volume
								// taken from the player's position relative to the block.
								var volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 200 * 6, 200);
								PlaySound(MidGame.WASABI_SPIT_SOUND, volume);
							}
						}
					}
				}
				SideHit = -1;
			}

			// After 250 the block returns to idle and can spit again on its next bounce.
			if(currentStateTime > bouncedTime)
			{
				resetOnIdle = false;
				SetState(STATE_IDLE);
			}
			break;
		}
		// Runs every frame, whatever the state, to complete the bump edge detection.
		playerBumpedLast = playerBumped;
		playerBumped = false;
	}
//====================
// draw
//====================
	public override void Draw()
	{
		// The shadow is drawn before the block itself.
		DrawSpriteAnimationCameraShadow(1, currentAnimation, PigGameObj.shadowOfsExtraHigh);
		base.Draw();
	}
//====================
// draw under
//====================
	public override void DrawUnder()
	{
		DoDrawUnder();
	}
}
