/*
 * Runs a stationary launcher that fires balls and other objects along its placed facing, and
 * provides SpitOutBall, a static dispatcher that launches any of many object kinds from a given
 * spitter. Instances live in fixed game and editor pools built by StaticLoad; LaunchObj takes a
 * free slot and Launch sets the facing sprite and collision. Update bobs the sprite and, while
 * gameplay runs, steps an idle, pre-shoot, shoot cycle. Entering shoot spits a queued special
 * object, or launches a cue ball (an eight ball on eight-ball-goal levels) when none owned by this
 * spitter's idLevel is still out.
 */
using UnityEngine;
using System.IO;
using Pig;

public sealed class EightBallSpitter : AnimSpriteObj
{
	/// <summary>
	/// Sets up four animation slots and a 32 by 32 cell with a 16-unit half hit box; LoadContent
	/// later doubles the hit halves to match its scale of 2.
	/// </summary>
	public EightBallSpitter()
	{
		anims = new SpriteAnim[4];
		spriteAnimShared = new SpriteAnimShared[4];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		worldType = 5;
		needsEditorAngleArrow = true;
		editorSinglePlacement = true;
		editorCanRotate = true;
	}

	/// <summary>
	/// Launches one object of the kind given by passedClassTypeSpit from spitterObj, aimed along
	/// spitAngle in degrees, and returns it or null. Most kinds get a velocity equal to the unit
	/// aim vector times their newMaxSpeed. A passedSpitterIdLevel or passedObjIdLevel below zero
	/// keeps the default owner or id, and a positive passedExtraIntSpit is also used as an
	/// animation index after launch. A class type of zero or less does nothing and returns null
	/// without the flash effect.
	/// </summary>
	public static BallObj SpitOutBall(PigGameObj spitterObj, int passedClassTypeSpit, int passedSpitterIdLevel, int passedObjIdLevel, int passedExtraIntSpit, float spitAngle, float angRange)
	{
		if (passedClassTypeSpit > 0)
		{
			// spitterPos and PigGameObj.scrapVec1 are shared static scratch values, so their
			// contents only hold until the next call that writes them.
			spitterPos.set(spitterObj.pos.x, spitterObj.pos.y);
			float newAngle = spitAngle;
			// Turns the angle into a unit direction in scrapVec1; every branch below reads this
			// vector for aim and speed.
			MathHelp.AngToVector(MathHelp.toRadians(newAngle), PigGameObj.scrapVec1);
			// A spitter of class type 79 ignores its own position and the given angle and uses the
			// spawn point and direction held statically by PillBugVacuum.
			if (spitterObj.classType == 79)
			{
				spitterPos.set(PillBugVacuum.spawnBallPos);
				PigGameObj.scrapVec1.set(PillBugVacuum.spawnBallDir);
			}
			BallObj ballObj = null;
			if (passedClassTypeSpit == 807)
			{
				ballObj = CueBall.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 9, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 803)
			{
				ballObj = EightBall.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 5, spitterObj);
				// Clearing the extra value keeps the later PlayAnim step from running for eight
				// balls.
				passedExtraIntSpit = -1;
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 814)
			{
				ballObj = DisguisePowerupObj.LaunchObj(spitterPos.x, spitterPos.y, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, passedExtraIntSpit, false, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 801)
			{
				ballObj = PowerupBase.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, passedExtraIntSpit, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 820)
			{
				ballObj = CakeQuestObj.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, passedExtraIntSpit, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 839)
			{
				ballObj = BoardPuzzlePiece.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, passedExtraIntSpit, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 818)
			{
				ballObj = BubbleGumBall.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 17, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 91)
			{
				// This branch and the TrashBall branch launch from spitterObj.pos rather than
				// spitterPos, so the PillBugVacuum override changes only their direction.
				ballObj = MobPinataObj.LaunchObj(spitterObj.pos, 0f);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 821)
			{
				ballObj = BeerBall.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 29, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 822)
			{
				// Velocity is left to LaunchObj here; the branch passes only the direction
				// components.
				ballObj = BowlingBall.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 32, spitterObj);
			}
			else if (passedClassTypeSpit == 826)
			{
				ballObj = CigarBall.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 828)
			{
				ballObj = ScrubSpongeBall.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 829)
			{
				ballObj = BarfBlob.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, spitterObj);
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 115)
			{
				TrashBall trashBall = TrashBall.LaunchObj(spitterObj.pos);
				// The extra value selects the part type here, and when positive it is also used as
				// an animation index further down.
				trashBall.SetPartType(passedExtraIntSpit);
				ballObj = trashBall;
				ballObj.vel.set(PigGameObj.scrapVec1);
				ballObj.vel.multiply(ballObj.newMaxSpeed);
			}
			else if (passedClassTypeSpit == 840)
			{
				ballObj = BowlingPillBugBall.LaunchObj(spitterPos.x, spitterPos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 44, spitterObj);
			}
			else
			{
				// Remaining kinds are created generically by class type at spitterPos, then each
				// branch casts the result to the concrete type it expects for that class type.
				PigGameObj pigGameObj = EditObj.SpawnByClassType(spitterPos, passedClassTypeSpit);
				if (passedClassTypeSpit == 800)
				{
					TennisBall tennisBall = (TennisBall)pigGameObj;
					tennisBall.Launch(tennisBall.pos.x, tennisBall.pos.y, spitAngle, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, passedExtraIntSpit, spitterObj);
					ballObj = tennisBall;
				}
				else if (passedClassTypeSpit == 809)
				{
					BombBall bombBall = (BombBall)pigGameObj;
					bombBall.Launch(bombBall.pos.x, bombBall.pos.y, spitAngle, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, passedExtraIntSpit, spitterObj);
					bombBall.vel.set(PigGameObj.scrapVec1);
					bombBall.vel.multiply(bombBall.newMaxSpeed);
					// An extra value of 2 or more makes the bomb respawn with the aim vector
					// scaled by spitSpeed (this overwrites scrapVec1) and records its position as
					// originalPos; the value is then cut to its lowest bit. For example 3 gives a
					// respawning bomb with value 1, so the timer starts and animation 1 plays,
					// while 2 gives 0, so neither happens.
					if (passedExtraIntSpit >= 2)
					{
						PigGameObj.scrapVec1.multiply(bombBall.spitSpeed);
						bombBall.SetAsRespawningWithVel(PigGameObj.scrapVec1);
						bombBall.originalPos.set(bombBall.pos);
						passedExtraIntSpit &= 1;
					}
					if (passedExtraIntSpit > 0)
					{
						bombBall.StartExplodeTimer();
					}
					ballObj = bombBall;
				}
				else if (passedClassTypeSpit == 82)
				{
					ballObj = (PillBugOnFoot)pigGameObj;
				}
				else if (passedClassTypeSpit == 100)
				{
					IceCubeObj iceCubeObj = (IceCubeObj)pigGameObj;
					iceCubeObj.Launch(iceCubeObj.pos, 0f);
					iceCubeObj.vel.set(PigGameObj.scrapVec1);
					iceCubeObj.vel.multiply(iceCubeObj.newMaxSpeed);
					ballObj = iceCubeObj;
				}
				else if (passedClassTypeSpit == 805)
				{
					SandwichPart sandwichPart = (SandwichPart)pigGameObj;
					sandwichPart.Launch(sandwichPart.pos, passedExtraIntSpit);
					sandwichPart.vel.set(PigGameObj.scrapVec1);
					sandwichPart.vel.multiply(sandwichPart.newMaxSpeed);
					ballObj = sandwichPart;
				}
				else if (passedClassTypeSpit == 804)
				{
					SpikeBall spikeBall = (SpikeBall)pigGameObj;
					spikeBall.vel.set(PigGameObj.scrapVec1);
					spikeBall.vel.multiply(spikeBall.newMaxSpeed);
				}
				else if (passedClassTypeSpit == 827)
				{
					SpikeBallYummy spikeBallYummy = (SpikeBallYummy)pigGameObj;
					spikeBallYummy.vel.set(PigGameObj.scrapVec1);
					spikeBallYummy.vel.multiply(spikeBallYummy.newMaxSpeed);
				}
				else if (passedClassTypeSpit == 811)
				{
					ShotKnife shotKnife = (ShotKnife)pigGameObj;
					// The knife's sprite angle is set to spitAngle itself, without the 90 degree
					// offset used by darts and pies.
					shotKnife.angle = newAngle;
					shotKnife.vel.set(PigGameObj.scrapVec1);
					shotKnife.vel.multiply(shotKnife.newMaxSpeed);
					ballObj = shotKnife;
				}
				else if (passedClassTypeSpit == 806)
				{
					BirdEgg birdEgg = (BirdEgg)pigGameObj;
					birdEgg.vel.set(PigGameObj.scrapVec1);
					birdEgg.vel.multiply(birdEgg.newMaxSpeed);
					ballObj = birdEgg;
				}
				else if (passedClassTypeSpit == 812)
				{
					WasabiBall wasabiBall = (WasabiBall)pigGameObj;
					wasabiBall.vel.set(PigGameObj.scrapVec1);
					wasabiBall.vel.multiply(wasabiBall.newMaxSpeed);
					ballObj = wasabiBall;
				}
				else if (passedClassTypeSpit == 853)
				{
					ChiliBall chiliBall = (ChiliBall)pigGameObj;
					chiliBall.vel.set(PigGameObj.scrapVec1);
					chiliBall.vel.multiply(chiliBall.newMaxSpeed);
					ballObj = chiliBall;
				}
				else if (passedClassTypeSpit == 854)
				{
					CoinBall coinBall = (CoinBall)pigGameObj;
					coinBall.vel.set(PigGameObj.scrapVec1);
					coinBall.vel.multiply(coinBall.newMaxSpeed);
					ballObj = coinBall;
				}
				else if (passedClassTypeSpit == 813)
				{
					DartBall dartBall = (DartBall)pigGameObj;
					// Darts and pies are given spitAngle plus 90 as their launch angle, while
					// tennis and bramble balls get spitAngle unchanged.
					dartBall.Launch(dartBall.pos.x, dartBall.pos.y, spitAngle + 90f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, passedExtraIntSpit, spitterObj);
					dartBall.vel.set(PigGameObj.scrapVec1);
					dartBall.vel.multiply(dartBall.newMaxSpeed);
					ballObj = dartBall;
				}
				else if (passedClassTypeSpit == 816)
				{
					JelloBall jelloBall = (JelloBall)pigGameObj;
					jelloBall.vel.set(PigGameObj.scrapVec1);
					jelloBall.vel.multiply(jelloBall.newMaxSpeed);
					ballObj = jelloBall;
				}
				else if (passedClassTypeSpit == 817)
				{
					PieBall pieBall = (PieBall)pigGameObj;
					pieBall.Launch(pieBall.pos.x, pieBall.pos.y, spitAngle + 90f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, passedExtraIntSpit, spitterObj);
					pieBall.vel.set(PigGameObj.scrapVec1);
					pieBall.vel.multiply(pieBall.newMaxSpeed);
					ballObj = pieBall;
				}
				else if (passedClassTypeSpit == 819)
				{
					SodaPopBall sodaPopBall = (SodaPopBall)pigGameObj;
					sodaPopBall.vel.set(PigGameObj.scrapVec1);
					sodaPopBall.vel.multiply(sodaPopBall.newMaxSpeed);
					ballObj = sodaPopBall;
				}
				else if (passedClassTypeSpit == 852)
				{
					FireBall fireBall = (FireBall)pigGameObj;
					fireBall.vel.set(PigGameObj.scrapVec1);
					fireBall.vel.multiply(fireBall.newMaxSpeed);
					ballObj = fireBall;
				}
				else if (passedClassTypeSpit == 861)
				{
					BrambleBall brambleBall = (BrambleBall)pigGameObj;
					brambleBall.Launch(brambleBall.pos.x, brambleBall.pos.y, spitAngle, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, passedExtraIntSpit, spitterObj);
					brambleBall.vel.set(PigGameObj.scrapVec1);
					brambleBall.vel.multiply(brambleBall.newMaxSpeed);
					// A positive extra value starts the bramble ball's explode timer, as for
					// bombs.
					if (passedExtraIntSpit > 0)
					{
						brambleBall.StartExplodeTimer();
					}
					ballObj = brambleBall;
				}
			}
			if (ballObj != null)
			{
				// A negative passed id makes the spitter's own idLevel the owner; MyCueBallActive
				// and MyEightBallActive compare spitterIdLevel with idLevel to decide whether a
				// spitter still has a ball out.
				if (passedSpitterIdLevel >= 0)
				{
					ballObj.spitterIdLevel = passedSpitterIdLevel;
				}
				else
				{
					ballObj.spitterIdLevel = spitterObj.idLevel;
				}
				if (passedObjIdLevel >= 0)
				{
					ballObj.idLevel = passedObjIdLevel;
				}
				if (passedExtraIntSpit > 0)
				{
					ballObj.PlayAnim(passedExtraIntSpit, 1f);
				}
				// Records the launch position as the object's safe spawn point before
				// FinishBallSpitter runs.
				ballObj.SetSafeSpawnPos(ballObj.pos);
				ballObj.FinishBallSpitter();
			}
			// The flash is placed at spitterObj.pos even when the PillBugVacuum override moved the
			// launch point, and it runs even when no object was produced.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(spitterObj.pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 3f;
			FlashObj.LaunchGroupSpread(1);
			return ballObj;
		}
		return null;
	}

	/// <summary>
	/// Advances the deterministic wait-time offset by 0.4 and wraps it below 1, so from 0.1 it goes
	/// 0.5, 0.9, 0.3, 0.7 and back to 0.1 every five calls.
	/// </summary>
	private void IncRandFloat()
	{
		randNextFloat += randNextFloatAdd;
		if (randNextFloat >= 1f)
		{
			randNextFloat -= 1f;
		}
	}

	/// <summary>
	/// Switches state and restarts the state timer; entering a state does its one-off work, and
	/// entering STATE_SHOOT is where objects are actually launched.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_IDLE:
			vel.setZero();
			// With waitTimeBase 2000 and waitTimeAdd 0 this gives 0.4 times 2000, 800 step units,
			// whatever randNextFloat holds.
			waitTime = 0.4f * (waitTimeBase + randNextFloat * waitTimeAdd);
			IncRandFloat();
			break;
		case STATE_PRE_SHOOT:
			// The dispense sound plays only when the spitter is on screen; the launch follows
			// after preShootTime.
			if (OnScreen())
			{
				PigGameObj.PlaySound(MidGame.EIGHTBALL_DISPENSE_SOUND);
			}
			break;
		case STATE_SHOOT:
		{
			vel.setZero();
			// With angRange zero the spread terms in the angle sums below add nothing, so balls
			// leave at exactly spitAngle plus 90 degrees.
			float angRange = 0f;
			// A queued special object takes this shot instead of the regular ball; its type and
			// ids are cleared so the next shot falls back to regular behaviour, while
			// specialExtraIntSpit keeps its value until the next queue overwrites it.
			if (specialClassTypeSpit > 0)
			{
				SpitOutBall(this, specialClassTypeSpit, specialSpitterIdLevel, specialObjIdLevel, specialExtraIntSpit, spitAngle + 90f, angRange);
				specialClassTypeSpit = 0;
				specialSpitterIdLevel = -1;
				specialObjIdLevel = -1;
				break;
			}
			// On eight-ball goal levels the spitter launches eight balls instead of cue balls, and
			// only when it owns none.
			if (MidGame.CurrentLevel().GoalType() == LevelObj.GOAL_EIGHT_BALL)
			{
				if (!MyEightBallActive() && spawnsNewBalls)
				{
					// The plus 90 degrees matches the forward arrow drawn in EditorDraw, so the
					// ball leaves the way the arrow points.
					MathHelp.AngToVector(MathHelp.toRadians(spitAngle + 90f + randNextFloat * angRange + angRange * 0.5f), PigGameObj.scrapVec1);
					EightBall eightBall = EightBall.LaunchObj(pos.x, pos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 5, this);
					if (eightBall != null)
					{
						if (specialSpitterIdLevel >= 0)
						{
							eightBall.spitterIdLevel = specialSpitterIdLevel;
						}
						else
						{
							eightBall.spitterIdLevel = idLevel;
						}
					}
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(pos);
					FxInfoPack.staticPack.newIdleAnimIndex = 0;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.startScale = 3f;
					FxInfoPack.staticPack.endScale = 3f;
					FlashObj.LaunchGroupSpread(1);
				}
				break;
			}
			if (!MyCueBallActive() && spawnsNewBalls)
			{
				MathHelp.AngToVector(MathHelp.toRadians(spitAngle + 90f + randNextFloat * angRange + angRange * 0.5f), PigGameObj.scrapVec1);
				CueBall cueBall = CueBall.LaunchObj(pos.x, pos.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 9, this);
				if (cueBall != null)
				{
					if (specialSpitterIdLevel >= 0)
					{
						cueBall.spitterIdLevel = specialSpitterIdLevel;
					}
					else
					{
						cueBall.spitterIdLevel = idLevel;
					}
					if (breakoutBall)
					{
						cueBall.SetBreakoutBall();
					}
				}
				// Once the cue ball has taken the pending owner id, the id is cleared so it
				// applies to one ball only.
				specialSpitterIdLevel = -1;
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.startScale = 3f;
				FxInfoPack.staticPack.endScale = 3f;
				FlashObj.LaunchGroupSpread(1);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Reports whether this spitter still has a cue ball out: a live cue ball with this
	/// spitterIdLevel, a live EightBallHole holding this id in specialBallSpitterIdLevel, or any
	/// live spitter, this one included, with this id pending in specialSpitterIdLevel. Any match
	/// blocks a new cue ball.
	/// </summary>
	private bool MyCueBallActive()
	{
		for (int i = 0; i < CueBall.objList.Length; i++)
		{
			CueBall cueBall = CueBall.objList[i];
			if (cueBall != null && !cueBall.Deleted() && cueBall.spitterIdLevel == idLevel)
			{
				return true;
			}
		}
		for (int j = 0; j < EightBallHole.objList.Length; j++)
		{
			EightBallHole eightBallHole = EightBallHole.objList[j];
			if (eightBallHole != null && !eightBallHole.Deleted())
			{
				for (int k = 0; k < eightBallHole.specialBallSpitterIdLevel.Length; k++)
				{
					if (eightBallHole.specialBallSpitterIdLevel[k] == idLevel)
					{
						return true;
					}
				}
			}
		}
		for (int l = 0; l < objList.Length; l++)
		{
			EightBallSpitter eightBallSpitter = objList[l];
			if (eightBallSpitter != null && !eightBallSpitter.Deleted() && eightBallSpitter.specialSpitterIdLevel == idLevel)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same ownership test for eight balls, covering live eight balls and holes but not ids pending
	/// on spitters.
	/// </summary>
	private bool MyEightBallActive()
	{
		for (int i = 0; i < EightBall.objList.Length; i++)
		{
			EightBall eightBall = EightBall.objList[i];
			if (eightBall != null && !eightBall.Deleted() && eightBall.spitterIdLevel == idLevel)
			{
				return true;
			}
		}
		for (int j = 0; j < EightBallHole.objList.Length; j++)
		{
			EightBallHole eightBallHole = EightBallHole.objList[j];
			if (eightBallHole != null && !eightBallHole.Deleted())
			{
				for (int k = 0; k < eightBallHole.specialBallSpitterIdLevel.Length; k++)
				{
					if (eightBallHole.specialBallSpitterIdLevel[k] == idLevel)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Builds the three single-frame facing animations from columns 4 to 6 of row 12 and the
	/// four-frame looping jet animation at column 14. The jet uses a 16-wide cell and double frame
	/// width, so the cell size is switched for that call and restored after. The sprite is drawn at
	/// scale 2 about its centre, and the hit halves follow: 16 times 2 gives 32.
	/// </summary>
	public override void LoadContent()
	{
		int frameWidth = 32;
		int frameHeight = 32;
		int column = 4;
		InitAnim(0, false, frameWidth, frameHeight, new Point(column, 12), 1);
		column++;
		InitAnim(1, false, frameWidth, frameHeight, new Point(column, 12), 1);
		column++;
		InitAnim(2, false, frameWidth, frameHeight, new Point(column, 12), 1);
		column++;
		cellWidth = 16;
		cellHeight = 32;
		InitAnim(3, true, 2 * frameWidth, frameHeight, new Point(14, 12), 4);
		// The jet animation is held apart from currentAnim so Update and Draw can run it alongside
		// the facing sprite.
		jetAnim = PlayAnimExternal(3, 1f);
		cellWidth = 32;
		cellHeight = 32;
		scale.set(2f);
		origin.set(0.5f);
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// cellWidth and cellHeight are read from the fields at call time, which is why LoadContent
	/// changes them around the jet animation; the slot's sharedData is then stored back into
	/// spriteAnimShared.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Takes the first deleted slot of the editor or game pool that the current level accepts
	/// through GetNewOtherObj, launches it at newPos and returns it, or null when none qualifies.
	/// It also switches the static objList to the chosen pool, which changes the pool the static
	/// counting methods scan.
	/// </summary>
	public static EightBallSpitter LaunchObj(Vec2 newPos)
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
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].Launch(newPos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Level loading always uses the game pool; the slot reads its saved data first so Launch can
	/// use the loaded position and angle.
	/// </summary>
	public static EightBallSpitter LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets one pooled instance: position, idle state, facing animation from the placed angle,
	/// collision box and an empty special queue. The placed angle moves into spitAngle and angle is
	/// zeroed, so the sprite is not rotated; facing is shown by animation choice and horizontal
	/// flip instead.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		Spawn();
		flipHoriz = false;
		UpdateScale();
		pos.set(newPos.x, newPos.y);
		startingPos.set(pos);
		SetState(STATE_IDLE);
		// Brings the angle into 0 to 360, with the first loop stopping after ten subtractions; for
		// example 450 becomes 90 and -90 becomes 270, while exactly 360 is left as is.
		int triesLeft = 10;
		while (angle > 360f && triesLeft > 0)
		{
			angle -= 360f;
			triesLeft--;
		}
		triesLeft = 10;
		while (angle < 0f)
		{
			angle += 360f;
			triesLeft--;
		}
		// Only exact right angles after truncation to int pick a side sprite: 90 uses the side
		// animation flipped, 180 the up animation, 270 the side animation unflipped, and any other
		// value, 0 and 360 included, the down animation.
		int facingAngle = (int)angle;
		spitAngle = angle;
		angle = 0f;
		switch (facingAngle)
		{
		case 90:
			PlayAnim(2, playSpeed);
			flipHoriz = true;
			break;
		case 180:
			PlayAnim(1, playSpeed);
			break;
		case 270:
			PlayAnim(2, playSpeed);
			break;
		default:
			PlayAnim(0, playSpeed);
			break;
		}
		// Facing animations are frozen on their frame; visible motion comes from the separately
		// updated jet animation and the bob.
		StopAnim();
		UpdateScale();
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		CollOn(false);
		// Clearing the queue keeps a reused pool slot from firing a special object queued during
		// its previous use.
		specialClassTypeSpit = 0;
		specialExtraIntSpit = 0;
		specialSpitterIdLevel = -1;
		specialObjIdLevel = -1;
	}

	/// <summary>
	/// Applies flipHoriz through the sign of scale.x while keeping its magnitude, so repeated calls
	/// never compound the flip.
	/// </summary>
	public void UpdateScale()
	{
		if (flipHoriz)
		{
			scale.x = -Mathf.Abs(scale.x);
		}
		else
		{
			scale.x = Mathf.Abs(scale.x);
		}
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// Loads the eight-ball and cue-ball statics, then creates the sprite sheet and both 200-slot
	/// pools once; every later call only marks all slots in both pools deleted. objList is left
	/// pointing at the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		EightBall.StaticLoad();
		CueBall.StaticLoad();
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new EightBallSpitter[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new EightBallSpitter();
				objListGame[i].LoadContent();
			}
			objListEditor = new EightBallSpitter[objMax];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new EightBallSpitter();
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

	/// <summary>
	/// Searches the current objList from currIndex for a live spitter of the current level with
	/// class type 800 queued, returning its index or -1; passing the previous result plus one
	/// continues the scan.
	/// </summary>
	public static int GetFirstBalls(int currIndex)
	{
		for (int i = currIndex; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].specialClassTypeSpit == 800)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Counts one ball only for a queued class type 800; other queued kinds and regular cue balls
	/// count zero.
	/// </summary>
	public override int GetBallCount()
	{
		if (specialClassTypeSpit == 800)
		{
			return 1;
		}
		return 0;
	}

	public override int GetBallCountForArrow()
	{
		if (GetBallCount() >= 1)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Sums GetBallCountForArrow over live spitters of the current level in whichever pool objList
	/// points to.
	/// </summary>
	public static int ActiveYellowBallCount()
	{
		int ballCount = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				ballCount += objList[i].GetBallCountForArrow();
			}
		}
		return ballCount;
	}

	/// <summary>
	/// Yields the same count as ActiveYellowBallCount for this class, counting spitters with class
	/// type 800 queued, without the virtual call.
	/// </summary>
	public static int ActiveBallCount()
	{
		int ballCount = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && objList[i].specialClassTypeSpit == 800)
			{
				ballCount++;
			}
		}
		return ballCount;
	}

	/// <summary>
	/// Queues one object only while idle, moving straight to pre-shoot and returning true; in any
	/// other state nothing is stored and false is returned. Entering pre-shoot this way skips the
	/// idle wait and the ownership checks in UpdateStates.
	/// </summary>
	public bool SpecialBallsNeedSpitting(int newClassType, int newExtraInt, int newSpitterIdLevel, int newObjIdLevel, Vec2 newOriginPos, Vec2 newOriginVel)
	{
		if (currentState == STATE_IDLE)
		{
			specialClassTypeSpit = newClassType;
			specialExtraIntSpit = newExtraInt;
			specialSpitterIdLevel = newSpitterIdLevel;
			specialObjIdLevel = newObjIdLevel;
			SetState(STATE_PRE_SHOOT);
			return true;
		}
		return false;
	}

	private void UpdateStates(float timeStep)
	{
		currentStateTime += timeStep;
		switch (currentState)
		{
		case STATE_IDLE:
			// After waitTime the spitter fires if it owns no ball of the kind the level goal needs
			// and spawnsNewBalls is set, or, on other goals, if a special object is queued.
			if (currentStateTime > waitTime)
			{
				if (MidGame.CurrentLevel().GoalType() == LevelObj.GOAL_EIGHT_BALL && !MyEightBallActive() && spawnsNewBalls)
				{
					SetState(STATE_PRE_SHOOT);
				}
				else if (MidGame.CurrentLevel().GoalType() != LevelObj.GOAL_EIGHT_BALL && ((!MyCueBallActive() && spawnsNewBalls) || specialClassTypeSpit > 0))
				{
					SetState(STATE_PRE_SHOOT);
				}
				else
				{
					// Restarting the timer puts the next check a full waitTime later.
					currentStateTime = 0f;
				}
			}
			break;
		case STATE_PRE_SHOOT:
			if (currentStateTime > preShootTime)
			{
				SetState(STATE_SHOOT);
			}
			break;
		case STATE_SHOOT:
			if (AnimDone())
			{
				SetState(STATE_IDLE);
				// SetState has reset the timer, so this leaves only 50 units before the next idle
				// check; with waitTime 800 the timer starts at 750 and the check passes once it
				// exceeds 800.
				currentStateTime = waitTime - 50f;
			}
			break;
		}
	}

	/// <summary>
	/// Advances the bob and jet animation every frame, but the firing cycle only while level
	/// gameplay runs.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		// lm scales the frame step used by the bob timer and the state machine.
		float step = frameTime.GetStep() * lm;
		bobTime += step;
		// bobY swings between -5 and 5 with a period of 2π divided by 0.003, about 2094 step
		// units.
		bobY = bobYMax * Mathf.Sin(bobTimeMod * bobTime);
		jetAnim.Update(frameTime);
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			UpdateStates(step);
		}
		base.Update(frameTime);
	}

	/// <summary>
	/// Draws the shadow at the true position, then the body and two jets raised by bobY, and
	/// restores pos.y so logic and collision keep the unbobbed position. Draw order sets layering:
	/// for the down sprite both jets go behind the body, for the up sprite in front, and for the
	/// side sprite one behind and one in front.
	/// </summary>
	public override void Draw()
	{
		PigGameObj.scrapDrawVec3.set(PigGameObj.shadowOfsExtraHigh);
		DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.scrapDrawVec3);
		float y = pos.y;
		pos.y -= bobY;
		currentAnim.ClampFrameNum();
		jetAnim.ClampFrameNum();
		int jetOffsetX = 18;
		int jetOffsetY = 6;
		float jetDim = 0.8f;
		// Jet offsets depend on the facing: 18 to each side and 6 up for down, 18 to each side and
		// 10 down for up, and 10 sideways with 16 above and below for the side sprite.
		switch (currentAnim.AnimIndex())
		{
		case 0:
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.x -= jetOffsetX;
			PigGameObj.scrapDrawVec1.y -= jetOffsetY;
			jetAnim.Draw(PigGameObj.scrapDrawVec1, 0f, origin, scale, 1f, 1f, 1f, 1f, 0);
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.x += jetOffsetX;
			PigGameObj.scrapDrawVec1.y -= jetOffsetY;
			jetAnim.Draw(PigGameObj.scrapDrawVec1, 0f, origin, scale, 1f, 1f, 1f, 1f, 0);
			DrawSpriteAnimCamera(currentAnim, 0);
			break;
		case 1:
			jetOffsetY = 10;
			DrawSpriteAnimCamera(currentAnim, 0);
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.x -= jetOffsetX;
			PigGameObj.scrapDrawVec1.y += jetOffsetY;
			jetAnim.Draw(PigGameObj.scrapDrawVec1, 0f, origin, scale, 1f, 1f, 1f, 1f, 0);
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.x += jetOffsetX;
			PigGameObj.scrapDrawVec1.y += jetOffsetY;
			jetAnim.Draw(PigGameObj.scrapDrawVec1, 0f, origin, scale, 1f, 1f, 1f, 1f, 0);
			break;
		case 2:
			jetOffsetX = 10;
			jetOffsetY = 16;
			// Negating the sideways offset when flipped puts the jets on the mirrored side to
			// match the flipped body.
			jetOffsetX = (flipHoriz ? (-jetOffsetX) : jetOffsetX);
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.x -= jetOffsetX;
			PigGameObj.scrapDrawVec1.y -= jetOffsetY;
			// The jet behind the side sprite is drawn with its first three colour values at 0.8,
			// darker than the one in front.
			jetAnim.Draw(PigGameObj.scrapDrawVec1, 0f, origin, scale, jetDim, jetDim, jetDim, 1f, 0);
			DrawSpriteAnimCamera(currentAnim, 0);
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.x -= jetOffsetX;
			PigGameObj.scrapDrawVec1.y += jetOffsetY;
			jetAnim.Draw(PigGameObj.scrapDrawVec1, 0f, origin, scale, 1f, 1f, 1f, 1f, 0);
			break;
		}
		pos.y = y;
	}

	/// <summary>
	/// In the editor the body is drawn without bob or jets, with an arrow at angle plus 90 degrees,
	/// the same offset used when spitting.
	/// </summary>
	public override void EditorDraw()
	{
		DrawSpriteAnimCamera(currentAnim, 0);
		if (needsEditorAngleArrow)
		{
			MidGame.DrawForwardArrow(pos, angle + 90f, Alpha());
		}
	}

	/// <summary>
	/// Appends the base data and then the two flags in the order spawnsNewBalls, breakoutBall, each
	/// preceded by its verbose name; LoadLevelData must read them in this order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, spawnsNewBalls);
		nameIndex++;
		saveStr = SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, breakoutBall);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		// Files older than version 15 carry neither flag and those older than 60 lack
		// breakoutBall; for them the fields keep whatever value they held before loading.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 15)
		{
			LoadVerbose(scanner, verbose);
			spawnsNewBalls = LoadBoolean(scanner);
		}
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 60)
		{
			LoadVerbose(scanner, verbose);
			breakoutBall = LoadBoolean(scanner);
		}
	}

	/// <summary>
	/// Adds one boolean button per editorNames entry at infoIndex, in the same order as the save
	/// data.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Slots 8 and 9 equal EDITOR_SPAWNS_NEW_BALLS and EDITOR_BREAKOUT_BALL and must line up
		// with the buttons InfoBoxPopulateExtra adds and the function numbers
		// InfoBoxEditValueExtra handles.
		UpdateEditorBox((EditorButtonInput)infoButtons[8], spawnsNewBalls);
		UpdateEditorBox((EditorButtonInput)infoButtons[9], breakoutBall);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			spawnsNewBalls = inputButton.GetBoolean();
			break;
		case 9:
			breakoutBall = inputButton.GetBoolean();
			break;
		}
	}

	/// <summary>
	/// Copies only the two editor flags beyond the base data; src must be an EightBallSpitter or
	/// the cast throws.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		EightBallSpitter eightBallSpitter = (EightBallSpitter)src;
		spawnsNewBalls = eightBallSpitter.spawnsNewBalls;
		breakoutBall = eightBallSpitter.breakoutBall;
	}

	private static SpriteSheet spriteSheet = null;

	/// <summary>
	/// Animation slot indices; Launch picks among the first three by facing and Draw switches on
	/// them.
	/// </summary>
	protected const int ANIMS_IDLE_DOWN = 0;

	protected const int ANIMS_IDLE_UP = 1;

	protected const int ANIMS_IDLE_RIGHT = 2;

	protected const int ANIMS_JETS = 3;

	protected const int ANIMS_MAX = 4;

	/// <summary>
	/// Size of each of the two pools built by StaticLoad.
	/// </summary>
	public const int objMax = 200;

	private bool flipHoriz;

	/// <summary>
	/// States of the firing cycle driven by UpdateStates and SetState.
	/// </summary>
	protected const int STATE_IDLE = 0;

	protected const int STATE_PRE_SHOOT = 1;

	protected const int STATE_SHOOT = 2;

	private Vec2 startingPos = new Vec2(0f);

	private float moveRange = 128f;

	private Vec2 vel = new Vec2(0f);

	private float driveSpeed = 0.3f;

	/// <summary>
	/// Pool currently in use; LaunchObj and StaticLoad reassign it, and the static counting and
	/// search methods scan it.
	/// </summary>
	public static EightBallSpitter[] objList;

	public static EightBallSpitter[] objListGame;

	private static EightBallSpitter[] objListEditor;

	private static SpriteAnimShared[] spriteAnimShared = null;

	private SpriteAnim jetAnim;

	/// <summary>
	/// Owner id for the next launched object; -1 means the spitter's own idLevel.
	/// </summary>
	public int specialSpitterIdLevel = -1;

	/// <summary>
	/// idLevel to give a queued special object; -1 keeps the object's own.
	/// </summary>
	public int specialObjIdLevel = -1;

	private static float playSpeed = 1f;

	private static int nextAnimFrame = 0;

	/// <summary>
	/// Deterministic offset advanced by IncRandFloat each time the idle state is entered.
	/// </summary>
	private float randNextFloat = 0.1f;

	private float randNextFloatAdd = 0.4f;

	private static float shootProb = 0.4f;

	private static int eightBallMax = 1;

	private static int cueBallMax = 1;

	/// <summary>
	/// Delay in step units between the dispense sound and the launch.
	/// </summary>
	private static float preShootTime = 800f;

	private float waitTime;

	private static float waitTimeAdd = 0f;

	private static float waitTimeBase = 2000f;

	public bool spawnsNewBalls = true;

	/// <summary>
	/// Class type of the queued special object; 0 means nothing is queued.
	/// </summary>
	private int specialClassTypeSpit;

	private int specialExtraIntSpit;

	/// <summary>
	/// Placed facing angle in degrees, 0 to 360, kept after angle is zeroed in Launch; launches aim
	/// at this plus 90.
	/// </summary>
	private float spitAngle;

	/// <summary>
	/// Current vertical bob offset, subtracted from pos.y only while drawing.
	/// </summary>
	private float bobY;

	private float bobTime;

	private static float bobYMax = 5f;

	private static float bobTimeMod = 0.003f;

	/// <summary>
	/// Static scratch position used by SpitOutBall for the launch point.
	/// </summary>
	private static Vec2 spitterPos = new Vec2();

	public const int EDITOR_SPAWNS_NEW_BALLS = 8;

	public const int EDITOR_BREAKOUT_BALL = 9;

	private bool breakoutBall;

	/// <summary>
	/// Names written before the two flags in verbose saves and shown on their editor buttons; their
	/// order must match the save and load order.
	/// </summary>
	private static string[] editorNames = new string[]
	{
		"Spawns New Balls",
		"Breakout Ball"
	};
}
