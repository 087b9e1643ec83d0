/// <summary>
/// A wall block that fires a flame along topPartAngle on a repeating off, warm-up and on cycle,
/// damaging and pushing whatever the flame line hits and shortening the flame to that hit. Launch
/// sets up the sprites, collision box and cell size. On the first gameplay Update, STATE_INIT
/// converts the editor's seconds to milliseconds, and torchState then steps through the cycle.
/// While the flame is on and the torch is clean, DamageTest casts a line each frame, and
/// UpdateTorchLen regrows the clipped flame over changeSizeTimeMax. Barf, or a ball with special
/// attribute 1, makes the torch barfy, which suppresses the flame until barfyTimer runs out; damage
/// type 32 destroys it unless an octopus is present.
/// </summary>
public sealed class WallButaneTorch : WallBlock
{
	/// <summary>
	/// Animation indices into spriteAnimSet. The body uses index 10 directly, and the barfy and
	/// destroyed sets share its frame layout, so topAnimFrame selects the same facing in each set.
	/// </summary>
	protected static int ANIMS_TOP_PART = 11;

	protected static int ANIMS_FLAME = 12;

	protected static int ANIMS_BARFY = 13;

	protected static int ANIMS_DESTROYED = 14;

	/// <summary>
	/// Speed added along the flame's unit direction to hit objects of class 810, 800 or 801.
	/// </summary>
	private static float pushMag = 0.05f;

	/// <summary>
	/// Milliseconds for the flame to grow from zero to originalTorchLength. The ratio
	/// changeSizeTimer / changeSizeTimeMax drives the Lerp in UpdateTorchLen.
	/// </summary>
	private static float changeSizeTimeMax = 2000f;

	public float playSpeed = 1f / 24f;

	private Vec2 originTopPart = new Vec2(0.25f, 0.5f);

	private Vec2 originFlame = new Vec2(0f, 0.5f);

	private static SpriteAnimationSet spriteAnimSet;

	/// <summary>
	/// Milliseconds spent in STATE_TORCH_WAIT_ON, showing a dimmer flame that does no damage,
	/// before switching to STATE_TORCH_ON.
	/// </summary>
	private float startupTime = 1000f;

	private Vec2 torchScale = new Vec2(2f);

	/// <summary>
	/// Vertical offset applied to both ends of the flame line and to the drawn flame.
	/// </summary>
	private float torchPosYOfs = -10f;

	private float torchAlphaWaitOn = 0.5f;

	/// <summary>
	/// Collision mask passed to LineHitAllObjsSuper to choose which objects the flame line can hit.
	/// </summary>
	private int collHitFlags = 49;

	public const int STATE_INIT = 0;

	public const int STATE_IDLE = 1;

	private int topAnimFrame;

	/// <summary>
	/// Labels in the order the five settings are saved, loaded and shown. The info box rows they
	/// fill are read back at indices 8 to 12, matching the EDITOR_ constants.
	/// </summary>
	private static string[] editorNames = new string[5] { "On Seconds", "First Offset Seconds", "Starts On", "Torch Length", "Off Seconds" };

	private SpriteAnimation topPartAnim;

	private SpriteAnimation flameAnim;

	/// <summary>
	/// originalTorchLength is the full flame length in blocks. useTorchLength is the current length
	/// that feeds the sprite scale and can be clipped by a hit. floatTorchLength is the
	/// interpolated length that regrows toward the full one.
	/// </summary>
	private float originalTorchLength = 1f;

	private float useTorchLength = 1f;

	private float floatTorchLength = 1f;

	public float topPartAngle;

	private float changeSizeTimer = 500f;

	public const int STATE_TORCH_OFF = 0;

	public const int STATE_TORCH_FIRST_WAIT = 1;

	public const int STATE_TORCH_WAIT_ON = 2;

	public const int STATE_TORCH_ON = 3;

	public const int STATE_TORCH_DESTROYED = 4;

	private DelayTimer smokeTimer = new DelayTimer(200f);

	private DelayTimer barfTimer = new DelayTimer(300f);

	private DelayTimer barfyTimer = new DelayTimer(45000f);

	public bool isBarfy;

	/// <summary>
	/// torchState drives the flame cycle; currentState only tracks the one-off STATE_INIT to
	/// STATE_IDLE step.
	/// </summary>
	private int torchState;

	private float torchStateTime;

	private bool testThisFrame;

	public bool hasOctopus;

	public bool octoSubmerged;

	public const int EDITOR_ON_TIME = 8;

	public const int EDITOR_FIRST_OFFSET_TIME = 9;

	public const int EDITOR_STARTS_ON = 10;

	public const int EDITOR_TORCH_LEN = 11;

	public const int EDITOR_OFF_TIME = 12;

	private const int TORCH_LENGTH_MAX = 5;

	/// <summary>
	/// These are entered in seconds and multiplied by 1000 once, in STATE_INIT, so they hold
	/// milliseconds after the first gameplay update.
	/// </summary>
	private float onTime = 3f;

	private float offTime = 3f;

	private float firstOffsetTime;

	private bool startsOn = true;

	/// <summary>
	/// Kept between 1 and 5 by the editor edit and increase paths.
	/// </summary>
	private int torchLength = 1;

	public WallButaneTorch()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		worldType = 4;
		collFlags = 7;
		classType = 57;
		editorSinglePlacement = true;
		editorCanRotate = true;
		editorCanIncrease = true;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		// Collision is switched off while an octopus occupies the torch, and turned back on
		// otherwise, on every state change.
		if (hasOctopus)
		{
			CollOn(false);
		}
		else
		{
			CollOn(true);
		}
	}

	public void SetStateTorch(int newState)
	{
		torchState = newState;
		torchStateTime = 0f;
		// Each torch state change restarts the state timer and resets the flame scale before the
		// state-specific setup.
		torchScale.set(2f, 1f);
		switch (torchState)
		{
		case STATE_TORCH_OFF:
			break;
		case STATE_TORCH_ON:
			barfTimer.readyUp();
			break;
		// Destroying the torch clears any barf, restarts the smoke timer and freezes the destroyed
		// animation on this torch's facing frame.
		case STATE_TORCH_DESTROYED:
			smokeTimer.reset();
			SetClean();
			PlayAnim(ANIMS_DESTROYED, playSpeed);
			StopAnim();
			currentAnimation.SetFrame(topAnimFrame);
			break;
		}
	}

	public static void StaticLoad()
	{
		// The shared animation set is built once for all torches.
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int bodyFrameSize = 48;
			int width = bodyFrameSize;
			int height = bodyFrameSize;
			int x = 432;
			int y = 2000;
			// Body, barfy and destroyed frames sit in one row, four 48-pixel frames per set: body
			// at x 432, barfy at 624 and destroyed at 816.
			spriteAnimSet.InitAnimData(10, loop: true, new Point(x, y), 4, width, height);
			x += 4 * bodyFrameSize;
			spriteAnimSet.InitAnimData(ANIMS_BARFY, loop: true, new Point(x, y), 4, width, height);
			x += 4 * bodyFrameSize;
			spriteAnimSet.InitAnimData(ANIMS_DESTROYED, loop: true, new Point(x, y), 4, width, height);
			int flameFrameWidth = 32;
			int flameFrameHeight = 16;
			width = flameFrameWidth;
			height = flameFrameHeight;
			// The flame is a single 32x16 frame at (416, 336).
			spriteAnimSet.InitAnimData(ANIMS_FLAME, loop: true, new Point(13 * flameFrameWidth, 21 * flameFrameHeight), 1, width, height);
		}
	}

	public override void LoadContent()
	{
		pos.x = 800f;
		pos.y = 800f;
		scale.set(2f);
		origin.set(0.5f);
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		// With scale 2 the half extents become 32, which DamageTest relies on when it computes
		// flameReach.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		Spawn();
		testThisFrame = CalnoLioBase.Rand.NextDouble() > 0.5;
		currentAnimation = spriteAnimSet.NewAnimation(10, animTimePerFrame, playSpeed);
		RandomizeAnimFrame();
		pos.set(spawnPos);
		isBarfy = false;
		// Round-trips the angle through radians to wrap it, then folds a result of 360 or more
		// back to 0.
		topPartAngle = 57.29578f * (float)MathHelp.WrapAngle(0.017453292f * newAngle);
		if (topPartAngle >= 360f)
		{
			topPartAngle = 0f;
		}
		angle = 0f;
		octoSubmerged = false;
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, isUI: false, origin, 0, pos, angle, scale, color);
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		SetState(STATE_INIT);
		useTorchLength = torchLength;
		floatTorchLength = torchLength;
		originalTorchLength = torchLength;
		flameAnim = spriteAnimSet.NewAnimation(ANIMS_FLAME, animTimePerFrame, playSpeed);
		flameAnim.CreateSprites(2);
		flameAnim.SetupSprite(0, isUI: false, originFlame, 1, pos, angle, scale, color);
		flameAnim.SetupSprite(1, isUI: false, originFlame, 1, pos, angle, scale, color);
		// With no first offset, the torch starts on or off at once. Setting changeSizeTimer to its
		// max makes the Lerp give the full originalTorchLength.
		if (firstOffsetTime > 0f)
		{
			SetStateTorch(STATE_TORCH_FIRST_WAIT);
		}
		else
		{
			SetStateTorch(startsOn ? STATE_TORCH_ON : STATE_TORCH_OFF);
			changeSizeTimer = changeSizeTimeMax;
			floatTorchLength = MathHelp.Lerp(0f, originalTorchLength, changeSizeTimer / changeSizeTimeMax);
			torchScale.set(useTorchLength * 2f, 2f);
		}
		// The cell dimension along the flame axis is twice the flame length in blocks; horizontal
		// flames at 0 or 180 degrees widen the cell, and other angles make it taller.
		if (topPartAngle == 0f || topPartAngle == 180f)
		{
			cellWidth = 2 * (int)(originalTorchLength * PigGameObj.blockSizeDouble);
			cellHeight = (int)PigGameObj.blockSizeDouble;
		}
		else
		{
			cellWidth = (int)PigGameObj.blockSizeDouble;
			cellHeight = 2 * (int)(originalTorchLength * PigGameObj.blockSizeDouble);
		}
		PlayAnim(10, 1f);
		StopAnim();
		// One body frame per 90 degrees, so for example 270 selects frame 3.
		topAnimFrame = (int)(topPartAngle / 90f);
		currentAnimation.SetFrame(topAnimFrame);
	}

	public static WallButaneTorch LaunchObj(Vec2 spawnPos, float newAngle)
	{
		WallButaneTorch wallButaneTorch = new WallButaneTorch();
		wallButaneTorch.LoadContent();
		// The torch is launched only if the level gives it a wall-object slot; otherwise null is
		// returned.
		if (MidGame.CurrentLevel().GetNewWallObj(wallButaneTorch) >= 0)
		{
			wallButaneTorch.Launch(spawnPos, newAngle);
			return wallButaneTorch;
		}
		return null;
	}

	public static WallButaneTorch LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		WallButaneTorch wallButaneTorch = new WallButaneTorch();
		wallButaneTorch.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(wallButaneTorch) >= 0)
		{
			// Level data is loaded before Launch so that Launch uses the loaded pos and angle.
			wallButaneTorch.LoadLevelData(scanner, verbose);
			wallButaneTorch.Launch(wallButaneTorch.pos, wallButaneTorch.angle);
			return wallButaneTorch;
		}
		return null;
	}

	/// <summary>
	/// Sets all four length fields together so the flame, clip and regrow logic agree on one
	/// length.
	/// </summary>
	public void OutsideSetTorch(int torchSetLength)
	{
		torchLength = torchSetLength;
		useTorchLength = torchSetLength;
		floatTorchLength = torchSetLength;
		originalTorchLength = torchSetLength;
	}

	private void DamageTest(bool deliverDamage)
	{
		// hitWidthHalf is 32 after LoadContent, so the reach is 64 pixels per block plus 10. A
		// length of 3 gives 202.
		float flameReach = hitWidthHalf * 2f * floatTorchLength + 10f;
		testThisFrame = true;
		if (!testThisFrame)
		{
			return;
		}
		if (!OnScreen(flameReach, flameReach))
		{
			return;
		}
		float nozzleOffset = 15f;
		// The line starts 15 pixels out along the flame direction from pos raised by torchPosYOfs,
		// and ends flameReach beyond that start.
		PigGameObj.scrapVec1.set(nozzleOffset, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(topPartAngle));
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineStartPos.y += torchPosYOfs;
		PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.set(flameReach, 0f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(topPartAngle));
		PigGameObj.lineEndPos.add(pos);
		PigGameObj.lineEndPos.y += torchPosYOfs;
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		// The collision distance limit is raised (262144 is 512 squared) for this cast and reset
		// to 65536 (256 squared) at the end, so other queries keep the smaller limit.
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;
		PigGameObj pigGameObj;
		if (hasOctopus)
		{
			pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, 57, 83, -1, -1, true, true, false, null);
		}
		else
		{
			pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, 57, -1, -1, -1, true, true, false, null);
		}
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 0.3f);
		if (pigGameObj != null)
		{
			if (deliverDamage)
			{
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				// scrapVec1 was built with length nozzleOffset (15), so dividing by 15 makes it a unit
				// vector in the flame direction for the attack direction.
				PigGameObj.scrapVec1.multiply(1f / nozzleOffset);
				DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 8;
				pigGameObj.DamageHit(DamageInfo.staticDamage);
				// The push is limited to three classes and uses the same unit direction, scaled to
				// pushMag.
				if (!PigGameObj.scrapVec1.isZero() && (pigGameObj.classType == 810 || pigGameObj.classType == 800 || pigGameObj.classType == 801))
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(pushMag);
					pigGameObj.AddExternalVelocity(PigGameObj.scrapVec1);
				}
			}
			// Clips the flame at the hit. For example, with originalTorchLength 3 and a hit 96
			// pixels away, useTorchLength becomes 1.5 and changeSizeTimer becomes 0.5 * 2000 =
			// 1000. UpdateTorchLen then regrows the flame from half length over the remaining 1000
			// ms unless it is hit again.
			float hitDist = Vec2.distance(CollHelp.finalCollHit.pos, pos);
			float maxReach = floatTorchLength * 64f;
			if (hitDist < maxReach)
			{
				useTorchLength = hitDist / 64f;
				changeSizeTimer = useTorchLength / originalTorchLength * changeSizeTimeMax;
			}
		}
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		// Damage type 32 destroys the torch unless an octopus is present; all other damage goes to
		// the base class.
		if (damageInfo.HasDamage(32) && !hasOctopus)
		{
			SetStateTorch(STATE_TORCH_DESTROYED);
			return true;
		}
		return base.DamageHit(damageInfo);
	}

	private void SetIsBarfy()
	{
		if (torchState != STATE_TORCH_DESTROYED && !hasOctopus)
		{
			// The stat event fires only on the change from clean to barfy, in single player
			// outside the editor. Each further barf restarts the 45-second barfyTimer.
			if (!isBarfy && MidGame.staticMidGame.SinglePlayerNotEditor())
			{
				EventsManager.TriggerStatEvent(EventName.TorchBarfs, 1f);
			}
			isBarfy = true;
			barfyTimer.reset();
			PlayAnim(ANIMS_BARFY, playSpeed);
			StopAnim();
			currentAnimation.SetFrame(topAnimFrame);
		}
	}

	private void UpdateBarfy(float timestep)
	{
		if (isBarfy)
		{
			barfyTimer.update(timestep);
			if (barfyTimer.isReady())
			{
				SetClean();
			}
		}
	}

	public override bool IsBarfedOn()
	{
		return isBarfy;
	}

	public override bool SetClean()
	{
		// Returns whether the torch was barfy, and restores the body animation on its facing frame
		// only in that case.
		bool result = IsBarfedOn();
		isBarfy = false;
		if (result)
		{
			PlayAnim(10, 1f);
			StopAnim();
			currentAnimation.SetFrame(topAnimFrame);
		}
		return result;
	}

	public override bool BallBumped(BallObj ballObj)
	{
		bool result = base.BallBumped(ballObj);
		// A ball with special attribute 1 makes the torch barfy, on top of the normal bump result.
		if (ballObj.specialAttribute == 1)
		{
			SetIsBarfy();
		}
		return result;
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
		SetIsBarfy();
	}

	private void UpdateTorchLen(float timestep)
	{
		// The timer is clamped at its max, so the Lerp never goes past originalTorchLength.
		changeSizeTimer += timestep;
		if (changeSizeTimer > changeSizeTimeMax)
		{
			changeSizeTimer = changeSizeTimeMax;
		}
		floatTorchLength = MathHelp.Lerp(0f, originalTorchLength, changeSizeTimer / changeSizeTimeMax);
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// All timers advance by this scaled step.
		float step = frameTime.GetStep() * lm;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			UpdateBarfy(step);
			switch (currentState)
			{
			// Runs once, because SetState moves to STATE_IDLE first. It converts the seconds
			// fields to milliseconds, then repeats Launch's torch-state choice so that
			// firstOffsetTime is compared in milliseconds.
			case STATE_INIT:
				SetState(STATE_IDLE);
				onTime *= 1000f;
				offTime *= 1000f;
				firstOffsetTime *= 1000f;
				useTorchLength = torchLength;
				floatTorchLength = torchLength;
				originalTorchLength = torchLength;
				if (firstOffsetTime > 0f)
				{
					SetStateTorch(STATE_TORCH_FIRST_WAIT);
				}
				else
				{
					SetStateTorch(startsOn ? STATE_TORCH_ON : STATE_TORCH_OFF);
					changeSizeTimer = changeSizeTimeMax;
					floatTorchLength = MathHelp.Lerp(0f, originalTorchLength, changeSizeTimer / changeSizeTimeMax);
					torchScale.set(useTorchLength * 2f, 2f);
				}
				break;
			}
			currentStateTime += step;
			torchStateTime += step;
			switch (torchState)
			{
			case STATE_TORCH_OFF:
				// The off period does not end while the octopus is submerged.
				if (torchStateTime > offTime && !octoSubmerged)
				{
					SetStateTorch(STATE_TORCH_WAIT_ON);
				}
				break;
			case STATE_TORCH_FIRST_WAIT:
				if (torchStateTime > firstOffsetTime)
				{
					// After the first offset the cycle joins at warm-up if startsOn is set,
					// otherwise at the start of a full off period.
					SetStateTorch(startsOn ? STATE_TORCH_WAIT_ON : STATE_TORCH_OFF);
				}
				break;
			case STATE_TORCH_WAIT_ON:
				if (!isBarfy)
				{
					// During warm-up the flame is shown at full length, but the cast only clips it
					// and deals no damage.
					floatTorchLength = originalTorchLength;
					DamageTest(deliverDamage: false);
					float scaleJitter = 0.25f;
					torchScale.set(useTorchLength * 2f + (float)CalnoLioBase.Rand.NextDouble() * scaleJitter, 1f + (float)CalnoLioBase.Rand.NextDouble() * scaleJitter);
				}
				if (torchStateTime > startupTime)
				{
					SetStateTorch(STATE_TORCH_ON);
				}
				break;
			case STATE_TORCH_ON:
				// While barfy, the flame neither grows nor damages and barf bits are emitted on
				// barfTimer instead; onTime still counts down either way.
				if (!isBarfy)
				{
					UpdateTorchLen(step);
					DamageTest(deliverDamage: true);
					float lengthJitter = 0.3f;
					float thicknessJitter = 0.45f;
					torchScale.set(useTorchLength * 2f + (float)CalnoLioBase.Rand.NextDouble() * lengthJitter, 2f + (float)CalnoLioBase.Rand.NextDouble() * thicknessJitter);
				}
				else
				{
					barfTimer.update(step);
					if (barfTimer.isReady())
					{
						barfTimer.reset();
						DrawBarfBits();
					}
				}
				if (torchStateTime > onTime)
				{
					SetStateTorch(STATE_TORCH_OFF);
				}
				break;
			case STATE_TORCH_DESTROYED:
				smokeTimer.update(step);
				// A destroyed torch releases smoke upward (270 degrees) every 200 ms.
				if (smokeTimer.isReady())
				{
					smokeTimer.reset();
					CigarBall.SpawnSmoke(pos, 270f, offsetThis: true);
				}
				break;
			}
		}
		else if (torchState == STATE_TORCH_WAIT_ON || torchState == STATE_TORCH_ON)
		{
			// When gameplay is not running, a lit torch still animates and clips its flame against
			// obstacles, but deals no damage.
			UpdateTorchLen(step);
			DamageTest(deliverDamage: false);
			float lengthJitter = 0.3f;
			float thicknessJitter = 0.45f;
			torchScale.set(useTorchLength * 2f + (float)CalnoLioBase.Rand.NextDouble() * lengthJitter, 2f + (float)CalnoLioBase.Rand.NextDouble() * thicknessJitter);
		}
		// Carries the interpolated length into the next frame's scale, so a clip from DamageTest
		// lasts only as long as changeSizeTimer keeps it short.
		useTorchLength = floatTorchLength;
	}

	public void DrawBarfBits()
	{
		// Launches one barf chunk along the flame direction, spread by plus or minus 15 degrees,
		// only when particles are set above PARTICLE_OPTION_SOME.
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.3f;
			FxInfoPack.staticPack.decelSpeed = 0.001f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 15f;
			FxInfoPack.staticPack.velLaunchAngle = topPartAngle;
			FxInfoPack.staticPack.newIdleAnimIndex = 23;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 0f;
			FxInfoPack.staticPack.lifetime = 2000f;
			FxChunksGeneral.LaunchGroupSpread(1);
		}
	}

	public void DrawSmoke()
	{
		// Launches one rising smoke puff at 250 degrees, with the same particle-setting gate as
		// DrawBarfBits.
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.spawnRangeX = 5f;
			FxInfoPack.staticPack.spawnRangeY = 5f;
			FxInfoPack.staticPack.speedAdd = 0.03f;
			FxInfoPack.staticPack.speedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 20f;
			FxInfoPack.staticPack.velLaunchAngle = 250f;
			FxInfoPack.staticPack.newIdleAnimIndex = 2;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.lifetime = 2000f;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.endScale = 3f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
			FxInfoPack.staticPack.spinSpeedMin = 0.01f;
			FxChunksGeneral.LaunchGroupSpread(1);
		}
	}

	public override void Draw()
	{
		DrawSpriteAnimationCamera(0, currentAnimation);
		// The body is always drawn; the flame is skipped when the torch is off, in its first wait,
		// destroyed or barfy.
		if (torchState == STATE_TORCH_OFF || torchState == STATE_TORCH_FIRST_WAIT || torchState == STATE_TORCH_DESTROYED || isBarfy)
		{
			return;
		}
		PigGameObj.scrapDrawVec1.set(40f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(topPartAngle));
		PigGameObj.scrapDrawVec1.add(pos);
		PigGameObj.scrapDrawVec1.y += torchPosYOfs;
		PigGameObj.scrapDrawVec2.set(torchScale);
		PigGameObj.scrapDrawVec2.y += 0.2f;
		// The flame is drawn 40 pixels along its direction, at half alpha during warm-up and full
		// alpha when on, minus up to 0.3 of random flicker.
		float flameAlpha = ((torchState != STATE_TORCH_ON) ? torchAlphaWaitOn : 1f);
		flameAlpha -= (float)CalnoLioBase.Rand.NextDouble() * 0.3f;
		flameAnim.Draw(0, PigGameObj.scrapDrawVec1, topPartAngle, originFlame, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, flameAlpha);
		// A second, thicker layer at 0.7 of that alpha is added only when the torch is on screen
		// and fully on.
		if (OnScreen() && torchState == STATE_TORCH_ON)
		{
			PigGameObj.scrapDrawVec2.x += 0.05f;
			PigGameObj.scrapDrawVec2.y *= 1.2f + (float)CalnoLioBase.Rand.NextDouble() * 0.3f;
			flameAnim.Draw(1, PigGameObj.scrapDrawVec1, topPartAngle, originFlame, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, flameAlpha * 0.7f);
		}
	}

	public override void EditorDraw()
	{
		StopAnim();
		base.EditorDraw();
		// The editor arrow's length shows torchLength.
		MidGame.DrawLongArrow(pos, angle, torchLength, Alpha());
	}

	/// <summary>
	/// The write order must match LoadLevelData and editorNames. The times are written in whatever
	/// units the fields hold at that moment.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int editorNameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, onTime);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[++editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, firstOffsetTime);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[++editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, startsOn);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[++editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, torchLength);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[++editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, offTime);
		editorNameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		onTime = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		firstOffsetTime = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		startsOn = PigGameObj.LoadBoolean(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		torchLength = PigGameObj.LoadInt(scanner);
		// Files before version 23 have no off time, so offTime copies onTime.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 23)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			offTime = PigGameObj.LoadFloat(scanner);
		}
		else
		{
			offTime = onTime;
		}
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int editorNameIndex = 0;
		// PigGameObj.infoIndex is a shared counter that each row reads and then advances.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], onTime);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], firstOffsetTime);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[10], startsOn);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[11], torchLength);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[12], offTime);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			onTime = inputButton.GetFloat();
			break;
		case 12:
			offTime = inputButton.GetFloat();
			break;
		case 9:
			firstOffsetTime = inputButton.GetFloat();
			break;
		case 10:
			startsOn = inputButton.GetBoolean();
			break;
		case 11:
			torchLength = inputButton.GetInt();
			// Out-of-range lengths are clamped to 1 to 5, and updateInfoButton is set so that the
			// box shows the corrected value.
			if (torchLength < 1)
			{
				torchLength = 1;
				PigGameObj.updateInfoButton = true;
			}
			if (torchLength > 5)
			{
				torchLength = 5;
				PigGameObj.updateInfoButton = true;
			}
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		// Copies only the five editor settings on top of the base copy.
		base.Copy(src);
		WallButaneTorch wallButaneTorch = (WallButaneTorch)(object)src;
		onTime = wallButaneTorch.onTime;
		offTime = wallButaneTorch.offTime;
		firstOffsetTime = wallButaneTorch.firstOffsetTime;
		startsOn = wallButaneTorch.startsOn;
		torchLength = wallButaneTorch.torchLength;
	}

	public override void EditorIncreaseSpawnCount()
	{
		// Cycles the length upward and wraps from 5 back to 1: 5 becomes 6, which then becomes 1.
		torchLength++;
		if (torchLength < 1)
		{
			torchLength = 1;
			PigGameObj.updateInfoButton = true;
		}
		if (torchLength > 5)
		{
			torchLength = 1;
			PigGameObj.updateInfoButton = true;
		}
	}

	public override int EditorGetSpawnCount()
	{
		// The flame length doubles as the editor's spawn count.
		return torchLength;
	}
}
