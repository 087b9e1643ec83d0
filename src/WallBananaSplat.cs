/// <summary>
/// Pooled projectile splat: StaticLoad builds one shared sprite set and a fixed pool of instances,
/// then marks every instance deleted, and LaunchObj reuses the first deleted instance the level
/// accepts. Launch resets the instance and sends it flying at a fixed speed with a random spin.
/// Each Update moves it and casts a short probe line forward. When the probe hits a wall, the splat
/// snaps to the hit point, records itself as covering one side of that wall, and sticks. It stays
/// until a timer runs out or the wall disappears, then fades and deletes, and deleting releases the
/// wall side again.
/// </summary>
public sealed class WallBananaSplat : WallBlock
{ 
	/// <summary>
	/// Shared by every instance and built only once, by StaticLoad.
	/// </summary>
	static SpriteAnimationSet spriteAnimSet = null;
	public const int ANIMS_FLYING = 0;
	public const int ANIMS_SPLAT1 = 1;
	public const int ANIMS_SPLAT2 = 2;
	public const int ANIMS_MAX = 3;
	public float playSpeed = 1.0f / 24.0f;

	public const int STATE_FLYING = 0;
	public const int STATE_STUCK = 1;
	public const int STATE_DYING = 2;

	/// <summary>
	/// Pool capacity; LaunchObj returns null once every pooled instance is in use.
	/// </summary>
	public const int objMax = 400;
	static WallBananaSplat[] objList;
	
	/// <summary>
	/// Stuck and dying durations, compared against currentStateTime, which accumulates frame step
	/// times lm.
	/// </summary>
	static float stuckTime = 10000.0f;
	static float dyingTime = 1000.0f;
	static float spinSpeedBase = 0.1f;

	static int nextAnimFrame = 0;

	int shapeType = 0;

	/// <summary>
	/// Side index returned by the covered wall's CoveredSideFind; -1 means no side is held.
	/// </summary>
	int coveredSide = -1;
	PigGameObj coveredBlock = null;
	PigGameObj attachObjParent = null;
	float spinSpeed = 0.2f;
	float flySpeed = 0.65f;
	Vec2 vel = new Vec2(0);
	Vec2 forwardVec = new Vec2(0);
	Vec2 oldPos = new Vec2(0);
	Vec2 oldVel = new Vec2(0);

    public WallBananaSplat()
	{
		cellWidth = cellHeight = 32;
		hitWidthHalf = 16;
		// Provisional; LoadContent replaces these with the sprite box scaled by scale.x.
		hitHeightHalf = 4;
		classType = 802;
		collFlags = 7;
	}

	public static void StaticLoad()
    {
		// Later calls reuse the sprite set and pool built by the first call.
		if(spriteAnimSet == null)
		{
            spriteAnimSet = new SpriteAnimationSet("data/playeranims.png", 3, 32, 32);
			int frameW = 32;
			spriteAnimSet.InitAnimData(ANIMS_FLYING, false, frameW, frameW, new Point(0, 17), 1);
			spriteAnimSet.InitAnimData(ANIMS_SPLAT1, false, frameW, frameW, new Point(1, 17), 1);
			spriteAnimSet.InitAnimData(ANIMS_SPLAT2, false, frameW, frameW, new Point(2, 17), 1);
		}

		if(objList == null)
		{
            objList = new WallBananaSplat[objMax];
			for (int i = 0; i < objList.Length; i++)
            {
                objList[i] = new WallBananaSplat();
                objList[i].LoadContent();
            }
        }

        //Clear out all
        for (int i = 0; i < objList.Length; i++)
        {
            // SetDeleted also releases any wall side a splat still covers, so a reload leaves no
            // stale coverage on walls.
            objList[i].SetDeleted();
        }
    }

	/// <summary>
	/// Resets the state timer on every call, even for the same state. STATE_DYING has no case here,
	/// so its animation and collision stay as they were, and Update drives the fade.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0.0f;
		switch(currentState)
		{
			case STATE_FLYING:
				CollOn(false);
				PlayAnim(ANIMS_FLYING, playSpeed);
			break;
			case STATE_STUCK:
				// Picks one of the two splat looks with roughly even odds.
				if (CalnoLioBase.Rand.NextDouble() > 0.5)
                { 
					PlayAnim(ANIMS_SPLAT1, playSpeed);
				}
				else
				{
					PlayAnim(ANIMS_SPLAT2, playSpeed);
				}
				CollOn(false);
				// Rebuilt here because TestWalls has just moved pos to the wall.
				collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
				UpdateCollExtents();
			break;
		}
	}
    /// <summary>
    /// Clears the covered-block reference even when no removal call is made, so a second delete or
    /// a relaunch cannot remove the same side twice.
    /// </summary>
    public override void SetDeleted()
    {
        base.SetDeleted();
		CollOn(false);
		if(coveredBlock != null)
		{
            // The side is removed only when the block still has either animation set.
            if(coveredBlock.currentAnimation != null || coveredBlock.currentAnim != null)
			{
                //Remove from spray coverage
                coveredBlock.CoveredSideRemove(coveredSide);
			}
			coveredBlock = null;
			coveredSide = -1;
		}
    }

	public override void LoadContent()
	{
		// Parks the pooled instance far from play until Launch places it.
		pos.x = 800.0f;
		pos.y = 800.0f;

		scale.set(2.0f);
		origin.set(0.5f);

		// A 32 by 8 sprite box, halved and then scaled by 2, gives half extents of 32 and 8.
		hitWidthHalf = 32.0f / 2.0f;
		hitHeightHalf = 8.0f / 2.0f;

        hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
    }

	public void Launch(Vec2 spawnPos, float newDirX, float newDirY, Player newParentPlayer)
	{
		Spawn();

		CollOn(false);

        pos.set(spawnPos);
        angle = (float)CalnoLioBase.Rand.NextDouble() * (float)System.Math.PI;

        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_FLYING, animTimePerFrame, playSpeed);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

        currentAnimationUnder = spriteAnimSet.NewAnimation(ANIMS_FLYING, animTimePerFrame, playSpeed);
        SetupAnimUnder();

		// A reused instance may still hold a side from its previous life, so it is released before
		// the new flight.
		if(coveredBlock != null)
		{
			//Remove from spray coverage
            coveredBlock.CoveredSideRemove(coveredSide);

			coveredBlock = null;
			coveredSide = -1;
		}

		vel.x = newDirX;
		vel.y = newDirY;
		// Normalizing first makes flySpeed the speed whatever the input length; for example,
		// direction (3,4) becomes (0.6,0.8) and then (0.39,0.52).
		vel.normalize();
		vel.multiply(flySpeed);

		Alpha(1);

		// Spin magnitude falls in [0, spinSpeedBase), and a coin flip picks its sign.
		spinSpeed = (float)CalnoLioBase.Rand.NextDouble() * spinSpeedBase;
		if (CalnoLioBase.Rand.NextDouble() > 0.5)
        {
			spinSpeed = -spinSpeed;
		}

		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        SetState(STATE_FLYING);
	}

	public static WallBananaSplat LaunchObj(Vec2 spawnPos, float newDirX, float newDirY, Player newParentPlayer)
	{
		// Scans in index order; a deleted entry the level refuses is skipped, and the scan tries
		// the next one.
		for(int i = 0; i < objList.Length; i++)
		{
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
                {
                    objList[i].Launch(spawnPos, newDirX, newDirY, newParentPlayer);
                    return objList[i];
                }
            }
        }

        return null;
	}

	/// <summary>
	/// Casts a line from the centre forward by hitWidthHalf along the travel direction. Zero
	/// velocity falls back to +x so the probe still has a direction.
	/// </summary>
	void TestWalls()
	{
		if(vel.isZero())
        {
			forwardVec.set(1, 0);
		}
		else
		{
			forwardVec.set(vel);
			forwardVec.normalize();
		}

		lineStartPos.set(pos);
		lineEndPos.set(pos.x + (hitWidthHalf*forwardVec.x),
			   pos.y + (hitWidthHalf*forwardVec.y));

		PigGameObj wallHit = MidGame.CurrentLevel().LineHitWallObjs4(
			lineStartPos, lineEndPos, 1, 8, 8, -1);

        if (wallHit != null)
        {
			// Snaps onto the hit point and sets angle to the normal's angle plus 180 degrees.
			pos.set(CollHelp.finalCollHit.pos);
			angle = MathHelp.toDegrees(MathHelp.VectorToAng(
				CollHelp.finalCollHit.normal)) + 180;

            //peel back
            scrapVec1.set(-24, 0);
            // Moves pos 24 units along the direction opposite to the new angle.
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));
            pos.add(scrapVec1);

            // The side is looked up from the adjusted position, then registered on the wall before
            // the reference is kept for later release.
            coveredSide = wallHit.CoveredSideFind(pos);
            wallHit.CoveredSideAdd(coveredSide);

			coveredBlock = wallHit;

            SetState(STATE_STUCK);
		}
	}

	public void OutOfBounds()
	{
        SetDeleted();
	}

    public void WatchBounds()
    {
        float exceed = 100.0f;
        // Deletes the splat once it is more than 100 units past the level extents on any side.
        if (pos.x < -exceed + MidGame.CurrentLevel().levelExtentsMin.x
            || pos.x > exceed + MidGame.CurrentLevel().levelExtentsMax.x
            || pos.y < -exceed + MidGame.CurrentLevel().levelExtentsMin.y
            || pos.y > exceed + MidGame.CurrentLevel().levelExtentsMax.y)
        {
            OutOfBounds();
        }
    }

    public override bool PlayerBumped(Player bumpPlayer)
	{
        // True while collision is off, false otherwise.
        if (!collOn)
        {
            return true;
        }
		return false;
	}


	public override void DrawUnder()
	{
		DoDrawUnder();
	}

	public override void Update(FrameTime frameTime)
	{
		float modStep = frameTime.GetStep() * lm;

		currentStateTime += modStep;
		switch(currentState)
		{
			case STATE_FLYING:
				// Movement waits for running gameplay, but spin, bounds and wall checks run every
				// frame.
				if(MidGame.staticMidGame.LevelGameplayRunning())
				{
					currentStateTime += modStep;

					oldPos.set(pos);
					oldVel.set(vel);
                    pos.add(modStep * vel.x, modStep * vel.y);
                }

				angle = angle + (modStep * spinSpeed);

				WatchBounds();
				TestWalls();
			break;

            case STATE_STUCK:
				// Leaves the stuck state after stuckTime, or as soon as the wall is gone or
				// deleted.
				if(currentStateTime > stuckTime || coveredBlock == null
					|| coveredBlock.Deleted())
                {
                    SetState(STATE_DYING);
                }
			break;

            case STATE_DYING:
                if(currentStateTime > dyingTime)
                {
                    Deleted(true);
                }
				else
				{
					// Linear fade; for example, at currentStateTime 250 the alpha is
					// (1000-250)/1000 = 0.75.
					Alpha((dyingTime - currentStateTime) / dyingTime);
				}
			break;
		}

        base.Update(frameTime);
	}
}
