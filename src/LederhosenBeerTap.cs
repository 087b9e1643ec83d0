/*
 * Runs a breakable tap block that fills beer balls, drawn from one of two fixed pools of 20
 * instances: one for gameplay and one for the editor. StaticLoad builds the sprite set and both
 * pools once, and on every call marks every slot deleted. LaunchObj then reuses the first free
 * slot that the level accepts. NewBeerToFill binds a ball and switches to refilling. Each update
 * then emits foam on a timer and, after 2000 of state time, calls FillComplete and returns to
 * idle. A boosting-attack bump breaks the tap with flashes, sparks and an explosion, and deletes
 * it.
 */
using System.IO;

public sealed class LederhosenBeerTap : WallBreakableBlock
{
	/// <summary>
	/// Animation indices into spriteAnimSet; ANIMS_MAX sizes the set built in StaticLoad.
	/// </summary>
	protected const int ANIMS_IDLE = 0, ANIMS_REFILLING = 1;
	protected const int ANIMS_MAX = 2;

	public const int objMax = 20;
    /// <summary>
    /// Points at whichever pool LaunchObj or StaticLoad selected last; StaticLoad leaves it on the
    /// editor pool.
    /// </summary>
    public static LederhosenBeerTap[] objList;
    private static LederhosenBeerTap[] objListGame, objListEditor;
	private static SpriteAnimationSet spriteAnimSet;
	private static int nextAnimFrame;
	
	protected const int STATE_IDLE = 0, STATE_REFILLING = 1;

	private static float playSpeed = 1;
	private static float defaultScale = 3f;

	/// <summary>
	/// A non-null value marks the tap as busy, so NewBeerToFill refuses other balls until
	/// SetState(STATE_IDLE) clears it.
	/// </summary>
	private LederhosenBeerBall myBeer = null;

	private bool brokenTap = false;

	/// <summary>
	/// Offset from pos to the spot returned by GetBeerTargetPos, 64 units along y.
	/// </summary>
	private Vec2 trayOfs = new Vec2(0f, 64f);

	/// <summary>
	/// Idle state time only wraps back to zero after passing this, which restarts the scale pulse
	/// phase.
	/// </summary>
	private float waitTime = 2000f;
	/// <summary>
	/// Spacing between foam bursts while refilling.
	/// </summary>
	private DelayTimer hitTimer = new DelayTimer(40);

	/// <summary>
	/// Distance parameters passed to GetVolumeFromCamera for the filling sound.
	/// </summary>
	private float soundMaxDist = 1000f;
	private float soundFullVolume = 10f;

	//----------------------------------------------------------
	public LederhosenBeerTap()
		: base()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 20f;
		hitHeightHalf = 20f;

		worldType = 5;
		needsEditorAngleArrow = true;

		layerType = PigGameObj.LAYER_TYPE.FLOOR_NEAR;
		collFlags = 66;
	}

	//----------------------------------------------------------
	public override void SetState(int newState)
	{
		// Zeroing the state time restarts both the refill countdown and the scale pulse.
		currentState = newState;
		currentStateTime = 0;

		switch (currentState)
		{
			case STATE_IDLE:
				// Both the finished fill and the vanished-ball path reach here, so the tap is
				// freed either way.
				myBeer = null;
				PlayAnim(ANIMS_IDLE, playSpeed);
                break;
			case STATE_REFILLING:
                float vol = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
                PigGameObj.PlaySound(MidGame.BEER_FILLING_SOUND, vol);
				PlayAnim(ANIMS_REFILLING, playSpeed);
				break;
		}
	}

    //----------------------------------------------------------
    private bool MyBeerActive()
    {
        // A ball that has been deleted counts as gone, even though the reference is still held.
        if (myBeer != null && !myBeer.Deleted())
            return true;
        else
            return false;
    }

    //----------------------------------------------------------
    public Vec2 GetBeerTargetPos()
    {
        // Returns the shared scrapVec1, so a caller must copy it before other code such as
        // SparksShower writes that vector again.
        PigGameObj.scrapVec1.set(pos);
        PigGameObj.scrapVec1.add(trayOfs);
        return PigGameObj.scrapVec1;
    }

    //----------------------------------------------------------
    public override void LoadContent()
    {
        // StaticLoad calls this on each pooled instance, so the 40 half-size here replaces the
        // constructor's 20.
        scale.set(3f);

        origin.set(0.5f);
        hitWidthHalf = 40f;
        hitHeightHalf = 40f;
    }

    //----------------------------------------------------------
    public static LederhosenBeerTap LaunchObj(Vec2 newPos)
    {
        if (PigGameBase.editorActive)
            objList = objListEditor;
        else
            objList = objListGame;

        for (int c = 0; c < objList.Length; c++)
        {
            // A slot must be free (deleted) and accepted by the level, with GetNewOtherObj at 0 or
            // more. Otherwise the next slot is tried, and null comes back when none qualifies.
            if (objList[c].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[c]) >= 0)
            {
                objList[c].Launch(newPos);
                return objList[c];
            }
        }

        return null;
    }

    //----------------------------------------------------------
    public static LederhosenBeerTap LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        // Level-file loading always fills the gameplay pool, whatever the editor flag.
        objList = objListGame;

        for (int c = 0; c < objList.Length; c++)
        {
            if (objList[c].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[c]) >= 0)
            {
                objList[c].LoadLevelData(scanner, verbose);
                // Launch receives the instance's own pos, so the position left there after
                // LoadLevelData is kept.
                objList[c].Launch(objList[c].pos);
                return objList[c];
            }
        }

        return null;
    }

	//----------------------------------------------------------
	public void Launch(Vec2 newPos)
	{
		Spawn();

		pos.set(newPos.x, newPos.y);

		// Going idle also clears any ball left from this pooled slot's previous use.
		SetState(STATE_IDLE);
		hitTimer.reset();

		// A reused slot may have been broken before.
		brokenTap = false;

		angle = 0;
		currentAnimation = NewAnimationAndShadow(spriteAnimSet, 0, animTimePerFrame, playSpeed);

		CollOn(true);
        // The collision rectangle is built from the hit half-sizes set by LoadContent.
        collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
	}

    //----------------------------------------------------------
    public bool IsBrokenTap()
    {
        return brokenTap;
    }

	//----------------------------------------------------------
	public static void StaticLoad()
	{
		// Both animations are single looping 32x32 cells next to each other, at x 448 and 480 on
		// row 608.
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);

			int cellW = 32;
			int cellH = 32;

			spriteAnimSet.InitAnimData(ANIMS_IDLE, true, new Point(448, 608), 1, cellW, cellH);
			spriteAnimSet.InitAnimData(ANIMS_REFILLING, true, new Point(448 + 32, 608), 1, cellW, cellH);
		}

		// The pools are built only once; later calls just re-mark every slot deleted below.
		if (objListGame == null)
		{
			objListGame = new LederhosenBeerTap[objMax];

            for (int c = 0; c < objListGame.Length; c++)
			{
                objListGame[c] = new LederhosenBeerTap();
                objListGame[c].LoadContent();
			}

            objListEditor = new LederhosenBeerTap[objMax];

            for (int c = 0; c < objListEditor.Length; c++)
            {
                objListEditor[c] = new LederhosenBeerTap();
                objListEditor[c].LoadContent();
            }
		}

        objList = objListGame;
        for (int c = 0; c < objList.Length; c++)
            objList[c].SetDeleted();

        objList = objListEditor;
        for (int c = 0; c < objList.Length; c++)
            objList[c].SetDeleted();
	}

	//----------------------------------------------------------
	private void UpdateStates(float timestep)
	{
		currentStateTime += timestep;

		float stateAmt = currentStateTime;
		
		// Scale pulses as 3 + 0.5·|sin(0.01·t)|, so it stays between 3 and 3.5. For example, at
		// t≈157 the sine is about 1 and the scale is about 3.5, and the pulse repeats about every
		// 314.
		float sizeOfs = 0.5f * UnityEngine.Mathf.Abs(UnityEngine.Mathf.Sin(0.01f * stateAmt));
		scale = new Vec2(defaultScale + sizeOfs);
		
		switch (currentState)
		{
			case STATE_IDLE:
				if (currentStateTime > waitTime)
				{
					currentStateTime = 0;
				}
				break;
			// While refilling, foam comes out on each hitTimer tick, and the fill either completes
			// or is abandoned.
			case STATE_REFILLING:
                hitTimer.update(timestep);
                if (hitTimer.isReady())
                {
                    hitTimer.reset();
                    // Six foam particles per burst, from the tap's position.
                    LaunchBeerFoam(6, pos);
                }

                // The ball is checked before the timeout, so FillComplete is never called on a
                // deleted ball.
                if (!MyBeerActive())
                    SetState(STATE_IDLE);
                else if (currentStateTime > 2000f)
                {
                    myBeer.FillComplete();
                    SetState(STATE_IDLE);
                }
                break;
		}
	}

	//----------------------------------------------------------
	private static void LaunchBeerFoam(int launchCount, Vec2 passPos)
	{
		// Foam is skipped entirely at particle settings of SOME or lower.
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(passPos);
			FxInfoPack.staticPack.startPos.y += 10f;
			FxInfoPack.staticPack.acc.set(0f, 0.00015f);
			FxInfoPack.staticPack.playSpeed = 0.6f;
            FxInfoPack.staticPack.speedAdd = 0.06f;
            FxInfoPack.staticPack.speedMin = 0.02f;
			FxInfoPack.staticPack.spawnRangeX = 18f;
			FxInfoPack.staticPack.spawnRangeY = 10f;
			FxInfoPack.staticPack.velLaunchAngle = 90f;
			FxInfoPack.staticPack.launchAngleRange = 30f;
			FxInfoPack.staticPack.newIdleAnimIndex = 20;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = false;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.endScale = 2f;
			FxInfoPack.staticPack.lifetime = 600f;

            FxChunksGeneral.LaunchGroupSpread(launchCount);
        }
	}

    //----------------------------------------------------------
    private void FlashEffects(Vec2 startPos)
    {
        // Unlike foam and sparks, the three flashes are not gated by particleOption.
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(startPos);
        FxInfoPack.staticPack.spawnRangeX = 50f;
        FxInfoPack.staticPack.spawnRangeY = 50f;
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.newRed = 1f;
        FxInfoPack.staticPack.newGreen = 1f;
        FxInfoPack.staticPack.newBlue = 0.5f;
        FxInfoPack.staticPack.newAlpha = 0.7f;
        FxInfoPack.staticPack.startScale = 2f;
        FxInfoPack.staticPack.endScale = 3f;

        FlashObj.LaunchGroupSpread(3);
    }

    //----------------------------------------------------------
    public void SparksShower(Vec2 aimVec, Vec2 startPos)
    {
        // The aim vector is copied into scrapVec1 and converted to a launch angle in degrees, with
        // a spread of 100.
        PigGameObj.scrapVec1.set(aimVec);

        if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
        {
            FxInfoPack.staticPack.Clear();
            FxInfoPack.staticPack.startPos.set(startPos);
            FxInfoPack.staticPack.speedAdd = 0.03f;
            FxInfoPack.staticPack.speedMin = 0.05f;
            FxInfoPack.staticPack.launchAngleRange = 100f;
            FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
            FxInfoPack.staticPack.launchAngleIsVel = true;
            FxInfoPack.staticPack.newIdleAnimIndex = 12;
            FxInfoPack.staticPack.newLoopingAnim = false;
            FxInfoPack.staticPack.randomizeFrame = false;
            // Sparks take the tap's current pulsed scale, so their size follows the pulse.
            FxInfoPack.staticPack.startScale = scale.x;
            FxInfoPack.staticPack.spinSpeedAdd = 0f;
            FxInfoPack.staticPack.spinSpeedMin = 0f;
            FxInfoPack.staticPack.endScale = scale.x;
            FxInfoPack.staticPack.lifetime = 600f;

            FxChunksGeneral.LaunchGroupSpread(4);
        }
    }

    //----------------------------------------------------------
    public bool NewBeerToFill(LederhosenBeerBall newBeer)
    {
        // A broken or busy tap returns false and leaves the offered ball unbound.
        if (!brokenTap && myBeer == null)
        {
            myBeer = newBeer;
            SetState(STATE_REFILLING);
            return true;
        }
        else
            return false;
    }
	
	//----------------------------------------------------------
	public override bool PlayerBumped(Player bumpPlayer)
	{
        if (!brokenTap && bumpPlayer.IsBoostingAttack())
        {
            FlashEffects(pos);

            // Two showers aimed along (1,0), then a third in a random unit direction.
            PigGameObj.scrapVec1.set(1f, 0f);
            SparksShower(PigGameObj.scrapVec1, pos);
            PigGameObj.scrapVec1.set(1f, 0f);
            SparksShower(PigGameObj.scrapVec1, pos);
            MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
            SparksShower(PigGameObj.scrapVec1, pos);

            // The flag is set before deletion, and the tap is removed from play for this use of
            // the slot.
            brokenTap = true;
            Explosion.LaunchObj(bumpPlayer, pos, 3f, 1, true);

            SetDeleted();
        }

		// The base bump handling runs whether or not the tap broke.
		return base.PlayerBumped(bumpPlayer);
	}

	//----------------------------------------------------------
	public override void Update(FrameTime frameTime)
	{
        // The frame step is multiplied by lm before it drives state time and hitTimer.
        float timestep = frameTime.GetStep() * lm;

		// States advance only while level gameplay runs, but the base update always runs.
		if (PigGameBase.staticGame.LevelGameplayRunning())
			UpdateStates(timestep);

		base.Update(frameTime);
	}

	//----------------------------------------------------------
	public override void Draw()
	{
        // The shadow is drawn first, then the sprite 32 units above pos.
        DrawSpriteAnimationCameraShadow(1, currentAnimation, PigGameObj.shadowOfsHigh);

		PigGameObj.scrapDrawVec1.set(pos.x, pos.y - 32);
		currentAnimation.Draw(0, PigGameObj.scrapDrawVec1, 0f, origin, scale, color);
	}

	//----------------------------------------------------------
	public override void EditorDraw()
	{
		// The editor view draws the sprite at the same offset but without the shadow.
		PigGameObj.scrapDrawVec1.set(pos.x, pos.y - 32);
		currentAnimation.Draw(0, PigGameObj.scrapDrawVec1, 0f, origin, scale, color);
	}
}
