/*
 * A wall-mounted cue that watches a line ahead of it, pokes a stick out when something enters that
 * line, hits and pushes whatever it strikes, then pulls back. Update runs the state machine: INIT
 * measures the reach with LengthTest and goes idle; IDLE re-measures on a timer and calls MoveTest
 * to start POKING; POKING extends cuePosYOfs and calls DamageTest until it hits or its time runs
 * out; RETRACTING pulls back to zero. cuePosYOfs is shared by the line tests, the position update
 * and Draw. Editor values are saved, loaded and shown in one fixed order.
 */
using System.IO;

public sealed class WallCueBlock : WallBlock
{
	protected static int ANIMS_POINT = 0;

	protected static int ANIMS_STICK = 1;

	public const int STATE_IDLE = 0;

	public const int STATE_POKING = 1;

	public const int STATE_RETRACTING = 2;

	public const int STATE_INIT = 3;

	/// <summary>
	/// Last push direction, returned by GetVelocity. It is set in DamageTest and added to pushObj
	/// once per Update for as many frames as timesPushed counts.
	/// </summary>
	private Vec2 pushVel = new Vec2(0f, 0f);

	private static float pushMag = 1f;

	private static float ballMag = 1f;

	private SpriteAnimation pointAnim;

	private SpriteAnimation stickAnim;

	private static SpriteAnimationSet spriteAnimSet;

	public float playSpeed = 2.5f / 60f;

	private Vec2 originStick = new Vec2(0f, 0.5f);

	/// <summary>
	/// Anchor point for every line test and for drawing; pos itself moves to the middle of the
	/// extended stick.
	/// </summary>
	private Vec2 originalPos = new Vec2(0f);

	/// <summary>
	/// pokeTime in Update is basePokeTime * baseStickLength / 2, so a longer measured reach takes
	/// longer to poke and retract.
	/// </summary>
	private float basePokeTime = 200f;

	private float pointAngle;

	/// <summary>
	/// Measured reach in 64-unit cells, set by LengthTest and never more than stickLength.
	/// </summary>
	private float baseStickLength = 10f;

	/// <summary>
	/// How far the tip is extended along pointAngle, in world units, from 0 up to 64 *
	/// baseStickLength.
	/// </summary>
	private float cuePosYOfs;

	private int timesPushed;

	private PigGameObj pushObj;

	private int delayTime = 100;

	private DelayTimer lengthTestTimer;

	public const int STATE_STICK_IDLE = 0;

	public const int STATE_STICK_ACTIVE = 1;

	private int stickState;

	private float stickStateTime;

	private Vec2 stickScale = new Vec2(2f);

	private const int FLASH_RED_TIME = 200;

	private const int FLASH_RETURN_TIME = 1500;

	private const int FLASH_CYCLE_TIME = 1700;

	private int collHitFlags = 1 + 16 + 32;

	public const int EDITOR_ON_OFF_TIME = 8;

	public const int EDITOR_TORCH_LEN = 9;

	/// <summary>
	/// Order must match SaveEditorData, LoadLevelData and the info box slots 8 and 9.
	/// </summary>
	private static string[] editorNames = new string[2] { "On/Off Seconds", "Stick Length" };

	private float onOffTime = 3f;

	private int stickLength = 10;

	private static int STICK_LENGTH_MAX = 10;

	public WallCueBlock()
	{
		// The timer paces the LengthTest re-checks while idle; Launch randomizes it.
		lengthTestTimer = new DelayTimer(delayTime);
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		worldType = 5;
		collFlags = 7;
		classType = 62;
		editorSinglePlacement = true;
		editorCanIncrease = true;
		editorCanRotate = true;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		// Every state change turns collision back on.
		CollOn(newCollOn: true);
		switch (newState)
		{
		case STATE_INIT:
			break;
		case STATE_IDLE:
			setStateStick(STATE_STICK_IDLE);
			cuePosYOfs = 0f;
			break;
		case STATE_POKING:
			setStateStick(STATE_STICK_ACTIVE);
			break;
		}
	}

	public void setStateStick(int newState)
	{
		stickState = newState;
		stickStateTime = 0f;
		// Scale starts at the full stickLength; idle then collapses it to zero width, and while
		// active Update recomputes it from cuePosYOfs.
		stickScale.set(stickLength, 2f);
		switch (newState)
		{
		case STATE_STICK_IDLE:
			stickScale.set(0f, 2f);
			break;
		case STATE_STICK_ACTIVE:
			break;
		}
	}

	/// <summary>
	/// Loads the shared sprite sheet once for all instances. It must run before Launch, because
	/// Launch builds its animations from spriteAnimSet.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int val = 32;
			spriteAnimSet.InitAnimData(ANIMS_POINT, loop: true, val, val, new Point(11, 10), 1);
			spriteAnimSet.InitAnimData(ANIMS_STICK, loop: true, val, val, new Point(10, 10), 1);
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
		// Hit extents are scaled by scale.x, so 16 becomes 32 at scale 2.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		Spawn();
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_POINT, animTimePerFrame, playSpeed);
		RandomizeAnimFrame();
		pos.set(spawnPos);
		originalPos.set(pos);
		pointAngle = newAngle;
		// The drawn angle starts at 0; Update sets it to pointAngle each frame while gameplay
		// runs.
		angle = 0f;
		stickScale.set(0f, 2f);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, isUI: false, origin, 0, pos, angle, scale, color);
		pointAnim = spriteAnimSet.NewAnimation(ANIMS_POINT, animTimePerFrame, playSpeed);
		pointAnim.CreateSprites(2);
		pointAnim.SetupSprite(0, isUI: false, originStick, 0, pos, angle, scale, color);
		pointAnim.SetupSprite(1, isUI: false, originStick, 0, pos, angle, scale, color);
		stickAnim = spriteAnimSet.NewAnimation(ANIMS_STICK, animTimePerFrame, playSpeed);
		stickAnim.CreateSprites(2);
		stickAnim.SetupSprite(0, isUI: false, originStick, 0, pos, angle, scale, color);
		stickAnim.SetupSprite(1, isUI: false, originStick, 0, pos, angle, scale, color);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		PlayAnim(ANIMS_POINT, playSpeed);
		// INIT makes the first gameplay Update measure the reach before going idle.
		SetState(STATE_INIT);
		lengthTestTimer.RandomizeInternalTimer();
		// Only an exact 0 or 180 counts as horizontal, and there the width spans twice the stick
		// length in blocks. Any other angle, such as 90 or 45, gets the vertical layout.
		if (pointAngle == 0f || pointAngle == 180f)
		{
			cellWidth = 2 * (int)(baseStickLength * PigGameObj.blockSizeDouble);
			cellHeight = (int)PigGameObj.blockSizeDouble;
		}
		else
		{
			cellWidth = (int)PigGameObj.blockSizeDouble;
			cellHeight = 2 * (int)(baseStickLength * PigGameObj.blockSizeDouble);
		}
	}

	/// <summary>
	/// LoadContent runs before a slot is requested. If the level returns a negative slot, the
	/// object is never launched and null is returned.
	/// </summary>
	public static WallCueBlock LaunchObj(Vec2 spawnPos, float newAngle)
	{
		WallCueBlock wallCueBlock = new WallCueBlock();
		wallCueBlock.LoadContent();
		int slotIndex = MidGame.CurrentLevel().GetNewWallObj(wallCueBlock);
		if (slotIndex >= 0)
		{
			wallCueBlock.Launch(spawnPos, newAngle);
			return wallCueBlock;
		}
		return null;
	}

	public static WallCueBlock LaunchObj(StringReader scanner, bool verbose)
	{
		WallCueBlock wallCueBlock = new WallCueBlock();
		wallCueBlock.LoadContent();
		int slotIndex = MidGame.CurrentLevel().GetNewWallObj(wallCueBlock);
		if (slotIndex >= 0)
		{
			// Level data is read first, so Launch receives the pos and angle loaded from the file.
			wallCueBlock.LoadLevelData(scanner, verbose);
			wallCueBlock.Launch(wallCueBlock.pos, wallCueBlock.angle);
			return wallCueBlock;
		}
		return null;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		pushObj = null;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		return false;
	}

	/// <summary>
	/// Casts a line from 16 units ahead of the anchor out to 64 * baseStickLength + 16 along
	/// pointAngle. For example, with baseStickLength 10 and angle 0 it runs from originalPos +
	/// (16,0) to originalPos + (656,0). Any hit triggers a poke, except a ball in its jumping
	/// state.
	/// </summary>
	private bool MoveTest()
	{
		PigGameObj.scrapVec1.set(16f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(pointAngle));
		PigGameObj.lineStartPos.set(originalPos);
		PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.set(64f * baseStickLength, 0f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(pointAngle));
		PigGameObj.lineEndPos.add(originalPos);
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0.3f, 0.3f);
		PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 1, 62, -1, -1, -1, testPlayer: true, testBalls: true, testCeilings: false, this);
		if (pigGameObj != null)
		{
			if ((pigGameObj.classFlags & 1) != 0 && pigGameObj.currentState == BallObj.STATE_JUMPING)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Casts from just past the current tip (cuePosYOfs + 33) to 64 * stickLength with hit mask 1.
	/// A hit shortens the reach to its distance from the anchor; for example, stickLength 10 with a
	/// hit 400 units away gives baseStickLength 6.25.
	/// </summary>
	private void LengthTest()
	{
		PigGameObj.scrapVec1.set(cuePosYOfs + 33f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(pointAngle));
		PigGameObj.lineStartPos.set(originalPos);
		PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.set(64f * (float)stickLength, 0f);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(pointAngle));
		PigGameObj.lineEndPos.add(originalPos);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.7f, 1f, 0.3f);
		PigGameObj hitObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0, -1, -1, -1, -1, testPlayer: false, testBalls: false, testCeilings: false, this);
		float reach = (float)stickLength * 64f;
		if (hitObj != null)
		{
			// The hit position is read from CollHelp.finalCollHit, which the line test just before
			// has filled in.
			reach = Vec2.distance(CollHelp.finalCollHit.pos, originalPos);
		}
		float fullReach = (float)stickLength * 64f;
		if (reach < fullReach)
		{
			baseStickLength = reach / 64f;
		}
		else
		{
			baseStickLength = stickLength;
		}
	}

	/// <summary>
	/// Tests a crossbar 46 units past the tip that spans 31 units to either side of the pointing
	/// direction. It returns true when the poke should stop and retract, and false to let it keep
	/// extending.
	/// </summary>
	private bool DamageTest()
	{
		float lineAhead = 46f;
		float lineHalfWidth = 31f;
		PigGameObj.scrapVec1.set(cuePosYOfs + lineAhead, lineHalfWidth);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(pointAngle));
		PigGameObj.lineStartPos.set(originalPos);
		PigGameObj.lineStartPos.add(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.set(cuePosYOfs + lineAhead, 0f - lineHalfWidth);
		MathHelp.RotateVector(PigGameObj.lineEndPos, MathHelp.toRadians(pointAngle));
		PigGameObj.lineEndPos.add(originalPos);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.3f, 1f, 0.3f);
		PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags, 0, -1, -1, -1, -1, testPlayer: true, testBalls: true, testCeilings: false, this);
		if (pigGameObj != null)
		{
			// The covered side maps to a unit push: 0 is up (-y), 1 down, 2 left, 3 right.
			int coveredSide = CoveredSideFind(pigGameObj.pos);
			switch (coveredSide)
			{
			case 0:
				PigGameObj.scrapVec1.set(0f, -1f);
				break;
			case 1:
				PigGameObj.scrapVec1.set(0f, 1f);
				break;
			case 2:
				PigGameObj.scrapVec1.set(-1f, 0f);
				break;
			case 3:
				PigGameObj.scrapVec1.set(1f, 0f);
				break;
			}
			pushVel.set(PigGameObj.scrapVec1);
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.damager = this;
			DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = 4;
			// Damage is dealt before any of the class checks below, so every object hit takes it.
			pigGameObj.DamageHit(DamageInfo.staticDamage);
			// Objects with flag 0x100 take the damage but are not pushed, and the poke keeps
			// going.
			if ((pigGameObj.classFlags & 0x100) != 0)
			{
				pushObj = null;
				return false;
			}
			// Flag-2 objects get a sustained push: for stickLength 10 the push vector has length
			// 10 and is applied over 10 frames in Update.
			if (!PigGameObj.scrapVec1.isZero() && (pigGameObj.classFlags & 2) != 0)
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(pushMag * (float)stickLength);
				pushVel.set(PigGameObj.scrapVec1);
				timesPushed = stickLength;
				pushObj = pigGameObj;
			}
			// Flag 1 marks a ball. A jumping ball is ignored, a stuck dart ball is removed, and
			// any other ball gets a single push of length ballMag.
			if ((pigGameObj.classFlags & 1) != 0)
			{
				if (pigGameObj.currentState == BallObj.STATE_JUMPING)
				{
					return false;
				}
				if (!PigGameObj.scrapVec1.isZero())
				{
					BallObj ballObj = (BallObj)pigGameObj;
					if (ballObj.specialAttribute == 14)
					{
						DartBall dartBall = (DartBall)ballObj;
						if (dartBall.IsStuck())
						{
							dartBall.FlashDelete();
							return true;
						}
					}
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(ballMag);
					pushVel.set(PigGameObj.scrapVec1);
					ballObj.AddExternalVelocity(pushVel);
				}
			}
			// Class types 105 and 183 are pins and are knocked over in the push direction.
			if (pigGameObj.classType == 105 && !PigGameObj.scrapVec1.isZero())
			{
				WallBowlingPin wallBowlingPin = (WallBowlingPin)pigGameObj;
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(ballMag);
				pushVel.set(PigGameObj.scrapVec1);
				wallBowlingPin.KnockItOver(pushVel);
			}
			if (pigGameObj.classType == 183 && !PigGameObj.scrapVec1.isZero())
			{
				WallPillBugPin wallPillBugPin = (WallPillBugPin)pigGameObj;
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(ballMag);
				pushVel.set(PigGameObj.scrapVec1);
				wallPillBugPin.KnockItOver(this, pushVel);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the shared pushVel instance.
	/// </summary>
	public override Vec2 GetVelocity()
	{
		return pushVel;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// The push runs before the gameplay check, so it goes on even while gameplay is paused.
		if (timesPushed > 0)
		{
			timesPushed--;
			pushObj.AddExternalVelocity(pushVel);
		}
		else
		{
			pushObj = null;
		}
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		stickStateTime += step;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			// With baseStickLength 10, pokeTime is 200 * 10 / 2 = 1000 time units.
			float pokeTime = basePokeTime * baseStickLength / 2f;
			switch (currentState)
			{
			case STATE_INIT:
				LengthTest();
				// One reach measurement, then idle.
				SetState(STATE_IDLE);
				break;
			case STATE_IDLE:
				lengthTestTimer.update(frameTime);
				if (lengthTestTimer.isReady())
				{
					LengthTest();
					lengthTestTimer.reset();
				}
				if (MoveTest())
				{
					SetState(STATE_POKING);
				}
				break;
			case STATE_POKING:
				if (currentStateTime < pokeTime && !DamageTest())
				{
					// Poke progress is linear in time: the tip reaches 64 * baseStickLength units
					// when currentStateTime reaches pokeTime. For example, with baseStickLength 10,
					// pokeTime is 1000 and at time 500 the tip sits 320 units out.
					cuePosYOfs = 64f * baseStickLength * currentStateTime / pokeTime;
					// pos sits at half the extension, so the collision box is centred on the
					// stick.
					PigGameObj.scrapDrawVec1.set(cuePosYOfs / 2f, 0f);
					MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(pointAngle));
					PigGameObj.scrapDrawVec1.add(originalPos);
					pos.set(PigGameObj.scrapDrawVec1);
				}
				else
				{
					SetState(STATE_RETRACTING);
				}
				break;
			case STATE_RETRACTING:
				if (cuePosYOfs > 0f)
				{
					// Retracts at the same rate the poke extends. It can overshoot below zero; the
					// IDLE state set next frame resets the offset to 0.
					cuePosYOfs -= 64f * baseStickLength * step / pokeTime;
				}
				else
				{
					SetState(STATE_IDLE);
				}
				PigGameObj.scrapDrawVec1.set(cuePosYOfs / 2f, 0f);
				MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(pointAngle));
				PigGameObj.scrapDrawVec1.add(originalPos);
				pos.set(PigGameObj.scrapDrawVec1);
				break;
			}
			// Stick width follows the tip: 2 * cuePosYOfs / 64, so an offset of 320 gives x scale
			// 10. The absolute value keeps the scale positive.
			if (stickState == STATE_STICK_ACTIVE)
			{
				float tipCells = 0f;
				tipCells = cuePosYOfs / 64f;
				if (tipCells < 0f)
				{
					stickScale.set(-2f * tipCells, 2f);
				}
				else
				{
					stickScale.set(2f * tipCells, 2f);
				}
			}
			// The hit half-width grows with the stick; at x scale 10 it is 10 * 16 + 32 = 192.
			hitWidthHalf = stickScale.x * 16f + 32f;
			angle = pointAngle;
			UpdateCollExtents();
		}
	}

	/// <summary>
	/// Draws the shadows first, offset by shadowOfsExtraHigh with shadowAlpha, and then the main
	/// sprites. The stick base sits 32 units behind the anchor and the point at cuePosYOfs - 32.
	/// </summary>
	public override void Draw()
	{
		PigGameObj.scrapDrawVec1.set(-32f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(pointAngle));
		PigGameObj.scrapDrawVec1.add(originalPos);
		PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsExtraHigh);
		stickAnim.Draw(1, PigGameObj.scrapDrawVec1, pointAngle, originStick, stickScale, 0f, 0f, 0f, PigGameObj.shadowAlpha);
		PigGameObj.scrapDrawVec1.set(cuePosYOfs - 32f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(pointAngle));
		PigGameObj.scrapDrawVec1.add(originalPos);
		PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsExtraHigh);
		pointAnim.Draw(1, PigGameObj.scrapDrawVec1, pointAngle, originStick, scale, 0f, 0f, 0f, PigGameObj.shadowAlpha);
		// While idle, green and blue fall from 1 to 0 over the first 200 units of each 1700 cycle,
		// then rise back over 1500. At cycle time 950, for example, the tint is 0.5, while red
		// stays 1.
		float tint = 1f;
		if (currentState == STATE_IDLE)
		{
			float cycleTime = currentStateTime % 1700f;
			if (cycleTime <= 200f)
			{
				tint = MathHelp.Lerp(tint, 0f, cycleTime / 200f);
			}
			else
			{
				tint = (cycleTime - 200f) / 1500f;
			}
		}
		PigGameObj.scrapDrawVec1.set(-32f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(pointAngle));
		PigGameObj.scrapDrawVec1.add(originalPos);
		stickAnim.Draw(0, PigGameObj.scrapDrawVec1, pointAngle, originStick, stickScale, 1f, tint, tint, Alpha());
		PigGameObj.scrapDrawVec1.set(cuePosYOfs - 32f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(pointAngle));
		PigGameObj.scrapDrawVec1.add(originalPos);
		pointAnim.Draw(0, PigGameObj.scrapDrawVec1, pointAngle, originStick, scale, 1f, tint, tint, Alpha());
	}

	public override void EditorDraw()
	{
		PigGameObj.scrapDrawVec1.set(pos);
		pointAnim.Draw(0, PigGameObj.scrapDrawVec1, angle, originStick, scale, 1f, 1f, 1f, Alpha());
		// The arrow shows the configured stickLength, not the measured reach.
		MidGame.DrawLongArrow(pos, angle, stickLength, Alpha());
	}

	/// <summary>
	/// Writes on/off seconds and then stick length; LoadLevelData reads them back in the same
	/// order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, onOffTime);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, stickLength);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		onOffTime = PigGameObj.LoadFloat(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		stickLength = PigGameObj.LoadInt(scanner);
	}

	/// <summary>
	/// Advances the shared infoIndex once per value. InfoBoxUpdateExtra and InfoBoxEditValueExtra
	/// expect these values in slots 8 and 9, matching EDITOR_ON_OFF_TIME and EDITOR_TORCH_LEN.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], onOffTime);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], stickLength);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			onOffTime = inputButton.GetFloat();
			break;
		case 9:
			stickLength = inputButton.GetInt();
			// Clamps to 1..STICK_LENGTH_MAX and flags the info button so the shown value
			// refreshes.
			if (stickLength < 1)
			{
				stickLength = 1;
				PigGameObj.updateInfoButton = true;
			}
			if (stickLength > STICK_LENGTH_MAX)
			{
				stickLength = STICK_LENGTH_MAX;
				PigGameObj.updateInfoButton = true;
			}
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		// Copies only the editor values; the cast assumes src is a WallCueBlock.
		WallCueBlock wallCueBlock = (WallCueBlock)src;
		onOffTime = wallCueBlock.onOffTime;
		stickLength = wallCueBlock.stickLength;
	}

	public override void EditorIncreaseSpawnCount()
	{
		stickLength++;
		if (stickLength < 1)
		{
			stickLength = 1;
			PigGameObj.updateInfoButton = true;
		}
		// Going past the maximum wraps around to 1, so 10 becomes 11 and then 1.
		if (stickLength > STICK_LENGTH_MAX)
		{
			stickLength = 1;
			PigGameObj.updateInfoButton = true;
		}
	}

	public override int EditorGetSpawnCount()
	{
		return stickLength;
	}
}
