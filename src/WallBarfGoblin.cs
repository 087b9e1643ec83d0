/// <summary>
/// Barf-reactive wall creature drawn from two fixed pools, one for gameplay and one for the editor,
/// with LaunchObj drawing from the pool that matches the editor flag. It idles while swaying its
/// tail, and shows a bump pose for a set time when a player touches it. Being barfed on, or bumped
/// by a ball with specialAttribute 1, starts a sequence. The sequence holds the barf pose, then
/// plays a slow cleaning animation with a looping lick sound, particle bits and a rotating tongue.
/// It then holds a smile, and finally flies straight up with a looping flap sound until it leaves
/// the camera and deletes itself. One looped-sound id is shared by the lick and flap loops, and
/// every state change out of barfing stops it.
/// </summary>
public sealed class WallBarfGoblin : WallBlock
{ 
	static SpriteAnimationSet spriteAnimSet = null;
	protected const int ANIMS_IDLE = 0;
	protected const int ANIMS_BUMP = 1;
	protected const int ANIMS_BARF = 2;
	protected const int ANIMS_BARF_CLEANING = 3;
	protected const int ANIMS_BARF_END = 4;
	protected const int ANIMS_FLYING = 5;
	protected const int ANIMS_TONGUE = 6;
	protected const int ANIMS_TAIL_SAD = 7;
	protected const int ANIMS_TAIL_HAPPY = 8;
    protected const int ANIMS_MAX = 9;
	public float playSpeed = 1.0f;

	const int STATE_IDLE = 0;
	const int STATE_PLAYER_HIT = 1;
	const int STATE_BARF = 2;
	const int STATE_FLYING = 3;
	const int STATE_DELETED = 30;
	static float stunnedFxYOfs = 20.0f;

	/// <summary>
	/// hitTimer is fed the raw frame time, while barfTimer is fed the lm-scaled step and paces
	/// DrawBarfBits.
	/// </summary>
	DelayTimer hitTimer = new DelayTimer(1000);
	DelayTimer barfTimer = new DelayTimer(120);

	/// <summary>
	/// playerHitTime times both the bump pose and the barf pose before cleaning; the smile ends at
	/// playerHitTime plus finishSmileTime from the start of the barf state.
	/// </summary>
	static float playerHitTime = 1200.0f;
	static float finishSmileTime = 1000.0f;
	static float defaultScale = 2;
	float addedTime = 0;

	public const int objMax = 1800;
	/// <summary>
	/// objList points at whichever pool the current call uses; StaticLoad and both LaunchObj
	/// overloads reassign it.
	/// </summary>
	static WallBarfGoblin[] objList;
	static WallBarfGoblin[] objListGame;
	static WallBarfGoblin[] objListEditor;

	float rotateAng = 0.0f;
	SpriteAnimation tailsprite = null;
	SpriteAnimation tonguesprite = null;
	bool reverseTail = false;
	/// <summary>
	/// The tail sways between 225 and 315 degrees.
	/// </summary>
	float tailAng = 270;
	float tailAngMax = 315;
	float tailAngMin = 215 + 10;
	float posYOffset = 0;
	/// <summary>
	/// Y at launch. Flying offsets are measured from it, and SetDeleted puts pos.y back to it so a
	/// pooled instance is not left at its flown height.
	/// </summary>
	float yOrigin = 0;

	Vec2 normalVec = new Vec2();
	Vec2 targetPos = new Vec2();

	float wallHitSpeedBounce = 0.4f;
	float ballThrowSpeedBase = 0.3f;
	float ballThrowSpeedAdd = 0.3f;
	float decelMag = 0.0001f;
    static float spinSpeedStart = 0.1f;
	float spinSpeed = spinSpeedStart;

	/// <summary>
	/// Zero means no loop is playing; the same id carries either the lick loop or the flap loop.
	/// </summary>
	long loopSoundId = 0;

    public WallBarfGoblin()
	{
		cellWidth = 64;
		cellHeight = 48;
        hitWidthHalf = 32;
        hitHeightHalf = 32;
        worldType = 0;
		breakable = false;
		cancelsBoostOnTouch = true;
		collFlags = 7;

		soundMaxDist = 800;
		soundFullVolume = 400;
		soundFullVolumeMod = 1;

		editorSinglePlacement = true;

	}

	public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();

		pos.set(spawnPos);
		angle = newAngle;
		scale.set(defaultScale);

		currentAnimation = NewAnimationAndShadow(spriteAnimSet, ANIMS_IDLE, animTimePerFrame, playSpeed);

		addedTime = 0;
		rotateAng = 0;
		posYOffset = 0;

		// Random start inside the sway range; for example, 0.5 gives 90*0.5+225 = 270.
		tailAng = (tailAngMax-tailAngMin)*(float)CalnoLioBase.Rand.NextDouble() + tailAngMin;

		yOrigin = pos.y;

		tailsprite = NewAnimationFull(spriteAnimSet, ANIMS_TAIL_HAPPY, animTimePerFrame, playSpeed);
        tonguesprite = NewAnimationFull(spriteAnimSet, ANIMS_TONGUE, animTimePerFrame, playSpeed);

		hitWidthHalf = 32;
		hitHeightHalf = 32;

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        SetState(STATE_IDLE);
    }

	public static WallBarfGoblin LaunchObj(Vec2 spawnPos, float newAngle)
	{
        // Editor and gameplay draw from separate pools, so editor placements do not consume
        // gameplay instances.
        if (PigGameBase.editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }

		for(int i = 0; i < objList.Length; i++)
		{
            if (objList[i].Deleted())
            {
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
                {
                    objList[i].Launch(spawnPos, newAngle);
                    return objList[i];
                }
            }
		}

        // Reached only when every deleted entry was refused or none was free.
        CouldntGetNewObj();
        return null;
	}

	public static WallBarfGoblin LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
        // Level loading always uses the game pool. LoadLevelData fills pos and angle, which Launch
        // then reuses as its own arguments.
        objList = objListGame;

		for(int i = 0; i < objList.Length; i++)
		{
			if(objList[i].Deleted())
			{
                if (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
                {
                    objList[i].LoadLevelData(scanner, verbose);
					//done with level data

                    objList[i].Launch(objList[i].pos, objList[i].angle);
                    return objList[i];
                }
			}
		}

        CouldntGetNewObj();
        return null;
	}

	public static void StaticLoad()
    {
		if(spriteAnimSet == null)
		{
            // Slots 0 to 4 take consecutive 64-wide cells of the same row. The flying frames are
            // 80 wide, and the tongue and tails are 16 by 32.
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",
                   ANIMS_MAX, 64, 48);
            int frameWidth = 64;
            int frameHeight = 48;

            spriteAnimSet.InitAnimData(ANIMS_IDLE, false,
                new Point(1024, 768), 1, frameWidth, frameHeight);
            spriteAnimSet.InitAnimData(ANIMS_BUMP, false,
                new Point(1088, 768), 1, frameWidth, frameHeight);
            spriteAnimSet.InitAnimData(ANIMS_BARF, false,
                new Point(1024 + (64 * 2), 768), 1, frameWidth, frameHeight);
            spriteAnimSet.InitAnimData(ANIMS_BARF_CLEANING, false,
                new Point(1024 + (64 * 3), 768), 3, frameWidth, frameHeight);
            spriteAnimSet.InitAnimData(ANIMS_BARF_END, false,
                new Point(1024 + (64 * 6), 768), 1, frameWidth, frameHeight);
            frameWidth = 80;
            spriteAnimSet.InitAnimData(ANIMS_FLYING, false,
                new Point(1024 + (64 * 7), 768), 2, frameWidth, frameHeight);
            frameWidth = 16;
            frameHeight = 32;
            spriteAnimSet.InitAnimData(ANIMS_TONGUE, false,
                new Point(1632, 768), 1, frameWidth, frameHeight);

            spriteAnimSet.InitAnimData(ANIMS_TAIL_SAD, false,
                new Point(1648, 768), 1, frameWidth, frameHeight);
            spriteAnimSet.InitAnimData(ANIMS_TAIL_HAPPY, false,
                new Point(1664, 768), 2, frameWidth, frameHeight);
        }

        // Both pools are built together on the first call only.
        if (objListGame == null)
        {
            objListGame = new WallBarfGoblin[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new WallBarfGoblin();
                objListGame[i].LoadContent();
            }

            objListEditor = new WallBarfGoblin[objMax];
            for (int i = 0; i < objListEditor.Length; i++)
            {
                objListEditor[i] = new WallBarfGoblin();
                objListEditor[i].LoadContent();
            }
        }

        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }

        // Both pools are cleared on every call, leaving objList on the editor pool.
        objList = objListEditor;
        for (int i = 0; i < objList.Length; i++)
        {
            objList[i].SetDeleted();
        }
    }
	public override void LoadContent()
	{
		pos.x = 600;
		pos.y = 600;

		Scale(defaultScale);
		origin.set(0.5f);
    }

	public override void onPause()
	{
		// A paused game must not keep the loop playing.
		if(loopSoundId != 0)
		{
			StopSound(loopSoundId);
			loopSoundId = 0;
		}
	}

	void UpdateFlySound()
	{
		if(PigGameBase.staticGame.LevelGameplayRunning())
		{
			if(loopSoundId != 0)
			{
				// Once the loop is running, its volume follows the camera distance each frame.
				float cameraVol = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				MidGame.soundManager.setSoundVolume(MidGame.BIRD_FLAP1_SOUND, loopSoundId,
					soundFullVolumeMod*cameraVol);
			}
			else
			{
				// The first call only starts the loop at volume 0 with a random pitch in [0.9,
				// 1.2); camera volume applies from the next call.
				loopSoundId = PlaySoundLooped(MidGame.BIRD_FLAP1_SOUND);

				//Initial
				MidGame.soundManager.setSoundVolume(MidGame.BIRD_FLAP1_SOUND, loopSoundId, 0);
				float pitch = 0.9f + (float)CalnoLioBase.Rand.NextDouble() * 0.3f;
				MidGame.soundManager.setSoundPitch(MidGame.BIRD_FLAP1_SOUND, loopSoundId, pitch);
			}
		}
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
        // Barfing again mid-sequence does not restart it.
        if (currentState != STATE_BARF)
                SetState(STATE_BARF);
    }

    public override bool IsBarfedOn()
    {
        // True only in the final smile phase of the barf sequence.
        return currentState == STATE_BARF
                && currentAnimation.AnimIndex() == ANIMS_BARF_END;
    }
    public override bool SetClean()
    {
        bool wasBarfed = IsBarfedOn();
        // The cleaning phase owns the lick loop. SetState below also stops it when leaving
        // STATE_BARF, so this covers the same case twice.
        if(currentAnimation.AnimIndex() == ANIMS_BARF_CLEANING)
        {
            StopLoopedSound();
        }

        // Always returns to idle; the result reports only whether the smile phase had been
        // reached.
        SetState(STATE_IDLE);

        return wasBarfed;
    }

	void UpdateLickSound()
	{
		if(PigGameBase.staticGame.LevelGameplayRunning())
		{
			if(loopSoundId != 0)
			{
				float cameraVol = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				MidGame.soundManager.setSoundVolume(MidGame.BARF_LICKING_SOUND, loopSoundId,
					soundFullVolumeMod*cameraVol);
			}
			else
			{
				// The lick loop follows the same two-step pattern as UpdateFlySound: start silent
				// with a random pitch, then track camera volume.
				loopSoundId = PlaySoundLooped(MidGame.BARF_LICKING_SOUND);

				//Initial
				MidGame.soundManager.setSoundVolume(MidGame.BARF_LICKING_SOUND, loopSoundId, 0);
				float pitch = 0.9f + (float)CalnoLioBase.Rand.NextDouble() * 0.3f;
				MidGame.soundManager.setSoundPitch(MidGame.BARF_LICKING_SOUND, loopSoundId, pitch);
			}
		}
	}

	void StopLoopedSound()
    {
		if(loopSoundId != 0)
		{
			StopSound(loopSoundId);
			loopSoundId = 0;
		}
	}

    public override void SetDeleted()
	{
		StopLoopedSound();
		pos.y = yOrigin;
		yOrigin = 0;

		base.SetDeleted();
	}

	public override void SetState(int newState)
	{
		int lastState = currentState;

        // Leaving the barf state ends any lick loop, whatever the new state is.
        switch (lastState)
        {
            case STATE_BARF:
				StopLoopedSound();
            break;
        }


        // Collision is enabled for every state, and the flying case turns it back off.
        CollOn(true);
		currentState = newState;
		currentStateTime = 0.0f;
		switch(currentState)
		{
			case STATE_IDLE:
				PlayAnim(ANIMS_IDLE, playSpeed);
			break;
            case STATE_PLAYER_HIT:
				PlayAnim(ANIMS_BUMP, playSpeed);
			break;
			case STATE_BARF:
				rotateAng = 0.0f;
				addedTime = 0;
				PlayAnim(ANIMS_BARF, playSpeed);
			break;
			case STATE_FLYING:
				PlayAnim(ANIMS_FLYING, playSpeed);
				CollOn(false);
				PlaySound(MidGame.BIRD_FLAP1_SOUND);
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float modStep = frameTime.GetStep() * lm;

		// While gameplay is not running, nothing advances and any loop is stopped.
		if(MidGame.staticMidGame.LevelGameplayRunning())
		{
			hitTimer.update(frameTime);
			barfTimer.update(modStep);
			currentStateTime += modStep;

			// The direction flips at each limit. For example, with modStep 16 the tail moves 2.88
			// degrees per frame.
			if(tailAng >= tailAngMax && !reverseTail)
				reverseTail = true;
			else if(tailAng <= tailAngMin && reverseTail)
				reverseTail = false;
            const float tailSpeed = 0.18f;
			if(reverseTail)
            {
				tailAng -= modStep * tailSpeed;
			}
			else
            {
				tailAng += modStep * tailSpeed;
			}

            switch(currentState)
			{
				case STATE_IDLE:
				break;
				case STATE_PLAYER_HIT:
					if(currentStateTime >= playerHitTime)
                    {
                        SetState(STATE_IDLE);
                    }
				break;
				case STATE_BARF:
					// The cleaning animation runs at a tenth of playSpeed. The smile check uses
					// time since the barf state began, so a cleaning phase longer than 2200 units
					// sends the goblin flying on the first frame of the smile.
					if(currentAnimation.AnimIndex() == ANIMS_BARF && currentStateTime >= playerHitTime)
					{
                        PlayAnim(ANIMS_BARF_CLEANING, playSpeed * 0.1f);
					}
					else if(currentAnimation.AnimIndex() == ANIMS_BARF_END
						&& currentStateTime >= playerHitTime + finishSmileTime)
					{
						SetState(STATE_FLYING);
					}
					else if(currentAnimation.AnimIndex() == ANIMS_BARF_CLEANING)
					{
						UpdateLickSound();
						// Emits one burst of bits each time barfTimer fills, then restarts it.
						if(barfTimer.isReady())
                        {
							DrawBarfBits();
							barfTimer.reset();
						}

						// Turns the tongue 0.72 degrees per step unit while cleaning.
						rotateAng -= modStep*0.72f;
                        if (currentAnimation.AnimDone())
                        {
                            StopLoopedSound();

                            PlayAnim(ANIMS_BARF_END, playSpeed);
						}
					}
				break;
				case STATE_FLYING:
					UpdateFlySound();

					// Rises 0.4 units per step unit above yOrigin.
					posYOffset -= (float)(modStep*0.4);
					pos.y = yOrigin + posYOffset;

					PrepScrapDrawVecsCameraPos(pos);

                    // Deletes once its camera-relative y reaches -48 or less.
                    if(scrapDrawVecCam.y <= 48*-1)
                        SetDeleted();
				break;
			}

            // Rebuilt every running frame because the flying state moves pos.
            collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
            UpdateCollExtents();
        }
        else
		{
            StopLoopedSound();
		}

        base.Update(frameTime);
    }

	public void DrawBarfBits()
    {
        // The static pack is shared, so it is cleared before filling to stop settings from an
        // earlier launch leaking in.
        if (MidGame.barfOption > MidGame.BARF_OPTION_LEAST)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(pos);
            FxInfoPack.staticPack.speedAdd = 0.1f;
            FxInfoPack.staticPack.speedMin = 0.02f;

            FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
            FxInfoPack.staticPack.spinSpeedMin = 0.05f;

            FxInfoPack.staticPack.launchAngleRange = 365.0f;
            FxInfoPack.staticPack.newIdleAnimIndex = 23;
            FxInfoPack.staticPack.playSpeed = 0.1f;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.randomizeFrame = true;

            FxInfoPack.staticPack.startScale = 2.0f;
            FxInfoPack.staticPack.endScale = 0.0f;
            FxInfoPack.staticPack.lifetime = 2000.0f;
            FxChunksGeneral.LaunchGroupSpread(1);
        }
	}

	public void OtherPillbugHit(PillBugBase otherPillbug)
    {
    }

	public bool PillbugTest(PillBugBase otherPillbug)
	{
		// Reports only whether collision is on, which is false while flying.
		if(CollOn())
        {
            return true;
        }
        return false;
	}

    public override bool BallBumped(BallObj ballObj)
    {
        // Only balls with specialAttribute 1 start the barf sequence.
        if(ballObj.specialAttribute == 1 && currentState != STATE_BARF)
        {
            SetState(STATE_BARF);
        }
        return base.BallBumped(ballObj);
    }

    public override bool PlayerBumped(Player bumpPlayer)
	{
        // Each bump restarts the bump timer, but a barf sequence is never interrupted.
        if(currentState != STATE_BARF)
        {
            SetState(STATE_PLAYER_HIT);
        }

        return base.PlayerBumped(bumpPlayer);
	}

	public override void DrawShadow()
    {
		DrawSpriteAnimationCameraShadow(1, currentAnimation, PigGameObj.shadowOfsHigh);
	}

	public override void Draw()
	{
		// Draw order is shadow, then tail, then body, then tongue, so the tail sits behind the
		// body.
		DrawShadow();

		// Idle and bump show the sad tail 20 units from a point 24 above centre; other states show
		// the happy tail 30 units from a point 16 above.
		if(currentAnimation.AnimIndex() == ANIMS_IDLE || currentAnimation.AnimIndex() == ANIMS_BUMP)
		{
            scrapVec1.set(20, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(tailAng));
            scrapVec2.set(pos.x, pos.y - 24);
            scrapVec1.add(scrapVec2);
            tailsprite.Play(ANIMS_TAIL_SAD, playSpeed);
            tailsprite.Draw(0, scrapVec1, tailAng + 90, origin, scale, color);
		}
		else
        {
            scrapVec1.set(30, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(tailAng));
            scrapVec2.set(pos.x, pos.y - 16);
            scrapVec1.add(scrapVec2);
            tailsprite.Play(ANIMS_TAIL_HAPPY, playSpeed);
            tailsprite.Draw(0, scrapVec1, tailAng + 90 , origin, scale, color);
        }
		DrawSpriteAnimationCamera(0, currentAnimation);

        if (currentAnimation.AnimIndex() == ANIMS_BARF_CLEANING)
        {
            // The tongue is placed 16 units from a point 6 below centre, at rotateAng minus 45
            // degrees, and drawn at rotateAng.
            scrapVec1.set(16, 0);
            MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(rotateAng - 45));
            scrapVec2.set(pos.x, pos.y + 6);
            scrapVec1.add(scrapVec2);
            tonguesprite.Draw(0, scrapVec1, rotateAng, origin, scale, color);
        }
    }
}
