/*
 * A pooled goblin level object that sits above a linked plate, idles with a swinging tail and
 * hands, reacts to bumps, and can eat, then fly away. StaticLoad builds the shared sprite set and
 * two fixed pools of 50, one for gameplay and one for the editor, and marks every entry deleted.
 * LaunchObj reuses the first deleted entry the level accepts, and Launch spawns the plate and
 * resets the pose. Each running frame, Update advances the swing angles and a small state machine:
 * bump reactions return to idle, eating ends in flight, and a flight off the top deletes the
 * goblin and its plate. loopSoundId holds the one looped sound, which is stopped on pause, on
 * leaving eating and on delete.
 */
using System.IO;
using UnityEngine;
using Rewired;

public sealed class MobGourmetGoblin : WallBlock
{
	private static float stunnedFxYOfs = 20f;

	/// <summary>
	/// Duration of the bump reaction, in the same units as the Update step; eating also reuses it
	/// as the delay between the end animation and take-off.
	/// </summary>
	private static float playerHitTime = 1500f;

	/// <summary>
	/// Time spent in the licking phase of STATE_EATING before the end animation starts.
	/// </summary>
	public static float eattingTime = 2250f;

	private static float happyTime = 1500f;

	private static float defaultScale = 2f;

	private static float spinSpeedStart = 0.1f;

	/// <summary>
	/// Tail swings between tailAngMin and tailAngMax, which is 270 ± 45 degrees.
	/// </summary>
	private float tailAng = 270f;

	private float tailAngMax = 315f;

	private float tailAngMin = 225f;

	/// <summary>
	/// Extra spread added to the fork angle and subtracted from the knife angle outside eating. It
	/// eases toward handLerpOffsetMax in idle or hit, and toward 0 in happy.
	/// </summary>
	private float handLerpOffset;

	private float handLerpOffsetMax = 45f;

	/// <summary>
	/// currentStateTime at the moment the end animation began, so that flight starts playerHitTime
	/// later.
	/// </summary>
	private float addedTime;

	private float forkAng = 270f;

	private float knifeAng = 270f;

	/// <summary>
	/// Fork swing limits, 270 ± 22.5 degrees.
	/// </summary>
	private float handAngMax = 292.5f;

	private float handAngMin = 247.5f;

	private float rotateAng;

	private bool reverseTail;

	private bool reverseHands;

	private static SpriteAnimationSet spriteAnimSet;

	/// <summary>
	/// Slot indices into spriteAnimSet, matching the InitAnimData calls in StaticLoad; the code
	/// passes the literal numbers.
	/// </summary>
	private const int ANIMS_IDLE = 0;

	private const int ANIMS_BUMP = 1;

	private const int ANIMS_HAPPY = 2;

	private const int ANIMS_EATING = 3;

	private const int ANIMS_EATING_END = 4;

	private const int ANIMS_FLYING = 5;

	private const int ANIMS_TAIL_SAD = 6;

	private const int ANIMS_TAIL_HAPPY = 7;

	private const int ANIMS_FORK_LHAND = 8;

	private const int ANIMS_KNIFE_RHAND = 9;

	private const int ANIMS_MAX = 10;

	public const int STATE_IDLE = 0;

	public const int STATE_PLAYER_HIT = 1;

	public const int STATE_HAPPY = 2;

	public const int STATE_EATING = 3;

	public const int STATE_FLYING = 4;

	public const int STATE_DELETED = 30;

	private DelayTimer hitTimer = new DelayTimer(1000f);

	private Vec2 normalVec = new Vec2();

	private Vec2 targetPos = new Vec2();

	private float wallHitSpeedBounce = 0.4f;

	private float ballThrowSpeedBase = 0.3f;

	private float ballThrowSpeedAdd = 0.3f;

	private float decelMag = 0.0001f;

	private float spinSpeed = 0.1f;

	/// <summary>
	/// Accumulated upward offset from yOrigin while flying; it only grows more negative.
	/// </summary>
	private float posYOffset;

	/// <summary>
	/// Launch y, restored to pos.y by SetDeleted so that a flight's upward movement does not carry
	/// over to the next reuse of this pool entry.
	/// </summary>
	private float yOrigin;

	/// <summary>
	/// Handle of the looped sound currently playing; 0 means none, and the update-sound methods
	/// start a new loop when they see it.
	/// </summary>
	private long loopSoundId;

	public float playSpeed = 1f;

	private DelayTimer eatingTimer = new DelayTimer(120f);

	private const int objMax = 50;

	/// <summary>
	/// Points at whichever pool was chosen last; both LaunchObj overloads and StaticLoad reassign
	/// it.
	/// </summary>
	private static MobGourmetGoblin[] objList;

	private static MobGourmetGoblin[] objListGame;

	private static MobGourmetGoblin[] objListEditor;

	private FloorGourmetPlate linkedPlate;

	private SpriteAnimation tailsprite;

	private SpriteAnimation lhandsprite;

	private SpriteAnimation rhandsprite;

	public MobGourmetGoblin()
	{
		// A 64x48 cell with 32x24 half extents; the goblin is solid, pigs and balls hit it, and
		// the editor allows placing only one.
		cellWidth = 64;
		cellHeight = 48;
		hitWidthHalf = 32f;
		hitHeightHalf = 24f;
		worldType = WORLD_TYPE_GENERAL;
		breakable = false;
		cancelsBoostOnTouch = true;
		collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;
		soundMaxDist = 800f;
		soundFullVolume = 400f;
		soundFullVolumeMod = 1f;
		editorSinglePlacement = true;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		Spawn();
		// The plate is spawned 128 units further along y than the goblin and is given this goblin
		// as its link.
		linkedPlate = FloorGourmetPlate.LaunchObj(spawnPos.x, spawnPos.y + 128f, this);
		pos.set(spawnPos);
		angle = newAngle;
		scale.set(defaultScale);
		currentAnimation = NewAnimationFull(spriteAnimSet, 0, animTimePerFrame, playSpeed);
		// Sprite slot 0 is drawn by Draw and slot 1 by DrawShadow.
		currentAnimation.CreateSprites(2);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
		addedTime = 0f;
		rotateAng = 0f;
		posYOffset = 0f;
		// Random start in [225, 315); for example, NextDouble 0.5 gives 90 * 0.5 + 225 = 270.
		tailAng = (tailAngMax - tailAngMin) * (float)CalnoLioBase.Rand.NextDouble() + tailAngMin;
		forkAng = findForkAng(tailAng);
		knifeAng = findKnifeAng(tailAng);
		// Flight offsets are measured from this y.
		yOrigin = pos.y;
		tailsprite = NewAnimationFull(spriteAnimSet, 7, animTimePerFrame, playSpeed);
		lhandsprite = NewAnimationFull(spriteAnimSet, 8, animTimePerFrame, playSpeed);
		rhandsprite = NewAnimationFull(spriteAnimSet, 9, animTimePerFrame, playSpeed);
		hitWidthHalf = 32f;
		hitHeightHalf = 24f;
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		SetState(STATE_IDLE);
	}

	/// <summary>
	/// The editor flag selects the pool. The first deleted entry that the current level accepts
	/// (GetNewWallObj &gt;= 0) is launched. If none qualifies, CouldntGetNewObj is reported and
	/// null is returned.
	/// </summary>
	public static MobGourmetGoblin LaunchObj(Vec2 spawnPos, float newAngle)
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
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newAngle);
				return objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Always uses the game pool. LoadLevelData fills pos and angle first, and Launch is then given
	/// those same values, so the level data decides the spawn point.
	/// </summary>
	public static MobGourmetGoblin LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].angle);
				return objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// The sprite set and both pools are created only on the first call, but every call marks all
	/// 100 entries deleted. That stops their sounds and deletes any linked plates before the plate
	/// statics load.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 10, 64, 48);
			int frameWidth = 64;
			int frameHeight = 48;
			spriteAnimSet.InitAnimData(0, true, new Point(1440, 864), 1, frameWidth, frameHeight);
			spriteAnimSet.InitAnimData(1, true, new Point(1504, 864), 1, frameWidth, frameHeight);
			spriteAnimSet.InitAnimData(2, true, new Point(1568, 864), 1, frameWidth, frameHeight);
			spriteAnimSet.InitAnimData(3, true, new Point(1632, 864), 2, frameWidth, frameHeight);
			// The end-of-eating slot reuses the happy slot's source frame.
			spriteAnimSet.InitAnimData(4, true, new Point(1568, 864), 1, frameWidth, frameHeight);
			frameWidth = 80;
			// The flying frames are 80 wide; the tail and hand slots below use 16x32 frames.
			spriteAnimSet.InitAnimData(5, true, new Point(1760, 864), 2, frameWidth, frameHeight);
			frameWidth = 16;
			frameHeight = 32;
			spriteAnimSet.InitAnimData(6, true, new Point(1920, 864), 1, frameWidth, frameHeight);
			spriteAnimSet.InitAnimData(7, true, new Point(1936, 864), 2, frameWidth, frameHeight);
			spriteAnimSet.InitAnimData(8, true, new Point(1968, 864), 1, frameWidth, frameHeight);
			spriteAnimSet.InitAnimData(9, true, new Point(1984, 864), 1, frameWidth, frameHeight);
		}
		if (objListGame == null)
		{
			objListGame = new MobGourmetGoblin[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new MobGourmetGoblin();
				objListGame[i].LoadContent();
			}
			objListEditor = new MobGourmetGoblin[objMax];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new MobGourmetGoblin();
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
		FloorGourmetPlate.StaticLoad();
	}

	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		Scale(defaultScale);
		origin.set(0.5f);
	}

	/// <summary>
	/// The loop is started again by the next UpdateFlySound or UpdateLickSound call.
	/// </summary>
	public override void onPause()
	{
		if (loopSoundId != 0L)
		{
			StopSound(loopSoundId);
			loopSoundId = 0L;
		}
	}

	/// <summary>
	/// On the first call the looped flap is started silent with a random pitch in [0.9, 1.2). Later
	/// calls set its volume from the distance to the camera, so the sound fades in one frame late.
	/// </summary>
	private void UpdateFlySound()
	{
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			if (loopSoundId != 0L)
			{
				float volumeFromCamera = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				MidGame.soundManager.setSoundVolume(MidGame.BIRD_FLAP1_SOUND, loopSoundId, soundFullVolumeMod * volumeFromCamera);
			}
			else
			{
				loopSoundId = PigGameObj.PlaySoundLooped(MidGame.BIRD_FLAP1_SOUND);
				MidGame.soundManager.setSoundVolume(MidGame.BIRD_FLAP1_SOUND, loopSoundId, 0f);
				float pitch = 0.9f + (float)CalnoLioBase.Rand.NextDouble() * 0.3f;
				MidGame.soundManager.setSoundPitch(MidGame.BIRD_FLAP1_SOUND, loopSoundId, pitch);
			}
		}
	}

	/// <summary>
	/// Same pattern as UpdateFlySound but with the licking loop; both share loopSoundId.
	/// </summary>
	private void UpdateLickSound()
	{
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			if (loopSoundId != 0L)
			{
				float volumeFromCamera = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				MidGame.soundManager.setSoundVolume(MidGame.BARF_LICKING_SOUND, loopSoundId, soundFullVolumeMod * volumeFromCamera);
			}
			else
			{
				loopSoundId = PigGameObj.PlaySoundLooped(MidGame.BARF_LICKING_SOUND);
				MidGame.soundManager.setSoundVolume(MidGame.BARF_LICKING_SOUND, loopSoundId, 0f);
				float pitch = 0.9f + (float)CalnoLioBase.Rand.NextDouble() * 0.3f;
				MidGame.soundManager.setSoundPitch(MidGame.BARF_LICKING_SOUND, loopSoundId, pitch);
			}
		}
	}

	private void StopLoopedSound()
	{
		if (loopSoundId != 0L)
		{
			StopSound(loopSoundId);
			loopSoundId = 0L;
		}
	}

	/// <summary>
	/// The position is restored before yOrigin is cleared, and the plate goes with the goblin.
	/// </summary>
	public override void SetDeleted()
	{
		StopLoopedSound();
		pos.y = yOrigin;
		yOrigin = 0f;
		if (linkedPlate != null)
		{
			linkedPlate.SetDeleted();
		}
		base.SetDeleted();
	}

	/// <summary>
	/// Returns the next angle without storing it; Update stores it. The direction flips only once a
	/// limit has been passed, so the angle can overshoot by one step. At 0.18 per step unit, a full
	/// 90-degree sweep takes 500 units.
	/// </summary>
	public float findTailAng(float timestep)
	{
		if (tailAng >= tailAngMax && !reverseTail)
		{
			reverseTail = true;
		}
		else if (tailAng <= tailAngMin && reverseTail)
		{
			reverseTail = false;
		}
		if (reverseTail)
		{
			return tailAng - timestep * 0.18f;
		}
		return tailAng + timestep * 0.18f;
	}

	/// <summary>
	/// Returns the next fork angle and, as a side effect, eases handLerpOffset. The lerp fraction
	/// currentStateTime / 750 reaches 1 halfway through happyTime. Eating leaves the offset
	/// untouched but swings the hands three times faster: the 45-degree sweep takes 75 step units
	/// instead of 225.
	/// </summary>
	public float findForkAng(float timestep)
	{
		if (currentState == STATE_HAPPY)
		{
			if (handLerpOffset > 0f)
			{
				handLerpOffset = MathHelp.Lerp(handLerpOffset, 0f, currentStateTime / (happyTime * 0.5f));
			}
			else
			{
				handLerpOffset = 0f;
			}
		}
		else if (currentState == STATE_IDLE || currentState == STATE_PLAYER_HIT)
		{
			if (handLerpOffset < handLerpOffsetMax)
			{
				handLerpOffset = MathHelp.Lerp(handLerpOffset, handLerpOffsetMax, currentStateTime / (happyTime * 0.5f));
			}
			else
			{
				handLerpOffset = handLerpOffsetMax;
			}
		}
		if (forkAng >= handAngMax && !reverseHands)
		{
			reverseHands = true;
		}
		else if (forkAng <= handAngMin && reverseHands)
		{
			reverseHands = false;
		}
		if (reverseHands)
		{
			if (currentState == STATE_EATING)
			{
				return forkAng - timestep * 0.6f;
			}
			return forkAng - timestep * 0.2f;
		}
		if (currentState == STATE_EATING)
		{
			return forkAng + timestep * 0.6f;
		}
		return forkAng + timestep * 0.2f;
	}

	/// <summary>
	/// Mirrors the angle about 270, giving 540 - a; for example, fork 290 gives knife 250.
	/// </summary>
	public float findKnifeAng(float passedAng)
	{
		float num = passedAng - 270f;
		num = 0f - num + 270f;
		return num;
	}

	/// <summary>
	/// Leaving eating stops the lick loop. Every state turns collision back on, and only flying
	/// turns it off, so a flying goblin is not bumped. Entering eating requires linkedPlate to be
	/// set.
	/// </summary>
	public void SetState(int newState)
	{
		int oldState = currentState;
		if (oldState == STATE_EATING)
		{
			StopLoopedSound();
		}
		CollOn(true);
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_IDLE:
			PlayAnim(0, playSpeed);
			break;
		case STATE_PLAYER_HIT:
			PlayAnim(1, playSpeed);
			break;
		case STATE_HAPPY:
			PlayAnim(2, playSpeed);
			break;
		case STATE_EATING:
			linkedPlate.SetState(FloorGourmetPlate.STATE_EATING);
			rotateAng = 0f;
			addedTime = 0f;
			PlayAnim(3, playSpeed);
			break;
		case STATE_FLYING:
			PlayAnim(5, playSpeed);
			CollOn(false);
			PigGameObj.PlaySound(MidGame.BIRD_FLAP1_SOUND);
			if (linkedPlate != null)
			{
				// Flash at the plate, then remove the plate as the goblin takes off.
				MakeFlash(3f, linkedPlate.pos);
				linkedPlate.SetDeleted();
			}
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// The step is scaled by lm. All motion runs only while gameplay runs; otherwise the loop
		// is stopped, but base.Update is always called.
		float step = frameTime.GetStep() * lm;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			hitTimer.update(step);
			eatingTimer.update(step);
			currentStateTime += step;
			// The swing angles advance before the state switch, so any state change takes effect
			// in the next frame's swing.
			tailAng = findTailAng(step);
			forkAng = findForkAng(step);
			knifeAng = findKnifeAng(forkAng);
			switch (currentState)
			{
			case STATE_IDLE:
				break;
			case STATE_PLAYER_HIT:
				if (currentStateTime >= playerHitTime)
				{
					SetState(STATE_IDLE);
				}
				break;
			case STATE_HAPPY:
				if (currentStateTime >= happyTime)
				{
					SetState(STATE_IDLE);
				}
				break;
			case STATE_EATING:
				// Eating has two phases, told apart by animation. Slot 3 licks until eattingTime;
				// slot 4 waits playerHitTime before flight. For example, the end starting at about
				// 2250 means take-off at about 3750.
				if (currentAnimation.AnimIndex() == 4 && currentStateTime >= playerHitTime + addedTime)
				{
					SetState(STATE_FLYING);
				}
				else if (currentAnimation.AnimIndex() == 3)
				{
					UpdateLickSound();
					if (eatingTimer.isReady())
					{
						eatingTimer.reset();
					}
					rotateAng -= step * 0.72f;
					if (currentStateTime >= eattingTime)
					{
						StopLoopedSound();
						linkedPlate.SetState(FloorGourmetPlate.STATE_END);
						PlayAnim(4, playSpeed);
						addedTime = currentStateTime;
					}
				}
				break;
			case STATE_FLYING:
				UpdateFlySound();
				// The goblin rises 0.4 units per step and is deleted once it is 48 units past y =
				// 0.
				posYOffset = (float)((double)posYOffset - (double)step * 0.4);
				pos.y = yOrigin + posYOffset;
				if (pos.y <= -48f)
				{
					SetDeleted();
				}
				break;
			}
			// Recomputed every frame because flying moves pos.
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents();
		}
		else
		{
			StopLoopedSound();
		}
		base.Update(frameTime);
	}

	public void OtherPillbugHit(PillBugBase otherPillbug)
	{
	}

	/// <summary>
	/// Reports a hit whenever collision is on, which means in every state except flying.
	/// </summary>
	public bool PillbugTest(PillBugBase otherPillbug)
	{
		if (CollOn())
		{
			return true;
		}
		return false;
	}

	public override bool BallBumped(BallObj ballObj)
	{
		// Only a ball with specialAttribute 1 pleases the goblin. Eating and happy are never
		// interrupted, so the happy timer is not restarted.
		if (ballObj.specialAttribute == 1 && currentState != STATE_EATING && currentState != STATE_HAPPY)
		{
			SetState(STATE_HAPPY);
		}
		return base.BallBumped(ballObj);
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		// A repeated bump while already hit restarts the hit timer, because SetState resets
		// currentStateTime.
		if (currentState != STATE_EATING && currentState != STATE_HAPPY)
		{
			SetState(STATE_PLAYER_HIT);
		}
		return base.PlayerBumped(bumpPlayer);
	}

	public override void DrawShadow()
	{
		DrawSpriteAnimationCameraShadow(1, currentAnimation, shadowOfsHigh);
	}

	/// <summary>
	/// Draw order puts the plate parts, shadow and tail behind the body, and the hands on top.
	/// </summary>
	public override void Draw()
	{
		linkedPlate.DrawMissingParts();
		DrawShadow();
		// Idle and bump show the sad tail at radius 20 from 24 units above pos; other animations
		// show the happy tail at radius 30 from 16 above. The sprite is turned by +90 so it lies
		// along the radius.
		if (currentAnimation.AnimIndex() == 0 || currentAnimation.AnimIndex() == 1)
		{
			scrapVec1.set(20f, 0f);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(tailAng));
			scrapVec2.set(pos.x, pos.y - 24f);
			scrapVec1.add(scrapVec2);
			tailsprite.Play(6, playSpeed);
			tailsprite.Draw(0, scrapVec1, tailAng + 90f, origin, scale, color);
		}
		else
		{
			scrapVec1.set(30f, 0f);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(tailAng));
			scrapVec2.set(pos.x, pos.y - 16f);
			scrapVec1.add(scrapVec2);
			tailsprite.Play(7, playSpeed);
			tailsprite.Draw(0, scrapVec1, tailAng + 90f, origin, scale, color);
		}
		DrawSpriteAnimationCamera(0, currentAnimation);
		// While licking, the hand angles are negated and shifted 8 down, mirroring the swing
		// vertically; the hands sit 44 units either side of pos.
		if (currentAnimation.AnimIndex() == 3)
		{
			scrapVec1.set(20f, 0f);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(0f - forkAng));
			scrapVec2.set(pos.x - 44f, pos.y + 8f);
			scrapVec1.add(scrapVec2);
			lhandsprite.Draw(0, scrapVec1, 0f - forkAng + 90f, origin, scale, color);
			scrapVec1.set(20f, 0f);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(0f - knifeAng));
			scrapVec2.set(pos.x + 44f, pos.y + 8f);
			scrapVec1.add(scrapVec2);
			rhandsprite.Draw(0, scrapVec1, 0f - knifeAng + 90f, origin, scale, color);
		}
		else if (currentAnimation.AnimIndex() == 4)
		{
			scrapVec1.set(20f, 0f);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(forkAng));
			scrapVec2.set(pos.x - 44f, pos.y);
			scrapVec1.add(scrapVec2);
			lhandsprite.Draw(0, scrapVec1, forkAng + 90f, origin, scale, color);
			scrapVec1.set(20f, 0f);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(knifeAng));
			scrapVec2.set(pos.x + 44f, pos.y);
			scrapVec1.add(scrapVec2);
			rhandsprite.Draw(0, scrapVec1, knifeAng + 90f, origin, scale, color);
		}
		else
		{
			// Outside eating, the fork turns by +handLerpOffset and the knife by -handLerpOffset,
			// so the hands spread apart symmetrically.
			scrapVec1.set(20f, 0f);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(forkAng + handLerpOffset));
			scrapVec2.set(pos.x - 44f, pos.y);
			scrapVec1.add(scrapVec2);
			lhandsprite.Draw(0, scrapVec1, forkAng + handLerpOffset + 90f, origin, scale, color);
			scrapVec1.set(20f, 0f);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(knifeAng - handLerpOffset));
			scrapVec2.set(pos.x + 44f, pos.y);
			scrapVec1.add(scrapVec2);
			rhandsprite.Draw(0, scrapVec1, knifeAng - handLerpOffset + 90f, origin, scale, color);
		}
	}
}
