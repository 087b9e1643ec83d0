/*
 * Drives the head of the segmented boss, which steers the chain and starts its attacks. Like the
 * boss, it keeps game and editor pools of six, and Launch resets an instance into setup-wait with
 * collision on and the idle face. During gameplay, Update moves the head along vel, steered by
 * UpdateTarget toward a point offset from the closest player. It also runs a state machine:
 * setup-wait starts the looped sounds, idle waits, a chase turns into a tail swing once in range,
 * and each phase returns to idle on a timer. DrawPart renders wings, eyes, the two head halves and
 * the ears as attached parts.
 */
using System.IO;
using Rewired;
using UnityEngine;

public sealed class CatScorpHead : CatScorpBase
{
	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Negated in UpdateWings to give the wings' base position relative to the head.
	/// </summary>
	private static Vec2 baseWingOffset = new Vec2(-58f, 16f);

	/// <summary>
	/// Each state sets flySpeed from one of these. UpdateTarget brakes only when the speed exceeds
	/// flySpeed and the head is moving away from the player.
	/// </summary>
	private static float flySpeedMove = 0.7f;

	private static float flySpeedHitPlayer = 0.05f;

	private static float flySpeedAttack = 0.05f;

	/// <summary>
	/// Acceleration per unit of step toward the target point; at a step of 16 it adds 0.0005 * 16 =
	/// 0.008 to vel in one frame.
	/// </summary>
	private static float acc = 0.0005f;

	/// <summary>
	/// Added to the targeting position's y, so the head aims at a point 384 units off the player in
	/// negative y.
	/// </summary>
	private static float targetYOffset = -384f;

	/// <summary>
	/// A chase becomes a tail swing once the head is within this distance of the target point.
	/// </summary>
	private static float attackTargetRadius = 256f;

	private const int ANIMS_HEAD_FORWARD = 0;

	private const int ANIMS_EAR = 4;

	private const int ANIMS_EYEBALL = 5;

	private const int ANIMS_WING = 6;

	private const int ANIMS_EAR_ANGRY = 7;

	private const int ANIMS_HEAD_ANGRY = 8;

	/// <summary>
	/// Sizes the anims table; LoadContent fills slots 0 and 4 to 8.
	/// </summary>
	private const int ANIMS_MAX = 9;

	/// <summary>
	/// These point at either the forward or the angry variants. SetFaceState switches them, and
	/// DrawPart draws whichever is current.
	/// </summary>
	private SpriteAnim headAnimCurrent;

	private SpriteAnim earAnimCurrent;

	private SpriteAnim headAnimForward;

	private SpriteAnim headAnimAngry;

	private SpriteAnim wingAnim;

	private SpriteAnim eyeballAnim;

	private SpriteAnim earAnim;

	private SpriteAnim earAnimAngry;

	/// <summary>
	/// The last argument is -1 for each left part and 1 for each right part, matching the y sign of
	/// their offsets. The two head halves become partLeft and partRight in Launch.
	/// </summary>
	private BossPart partHeadLeft = new BossPart(new Vec2(0f, 0f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, -1f);

	private BossPart partHeadRight = new BossPart(new Vec2(0f, 0f), 0f, 0.004f, 0.004f, 0.03f, 0.1f, 1f, 1f);

	/// <summary>
	/// SetFaceState rewrites these offsets, so these values are also the idle-face positions it
	/// restores.
	/// </summary>
	private BossPart partEarLeft = new BossPart(new Vec2(-74f, -20f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f);

	private BossPart partEarRight = new BossPart(new Vec2(-74f, 20f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f);

	private BossPart partWingLeft = new BossPart(new Vec2(-70f, -16f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f);

	private BossPart partWingRight = new BossPart(new Vec2(-70f, 16f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f);

	private BossPart partEyeLeft = new BossPart(new Vec2(-15f, -5f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f);

	private BossPart partEyeRight = new BossPart(new Vec2(-15f, 5f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f);

	/// <summary>
	/// One flap direction lasts one 50-unit period of this timer; UpdateWings flips the direction
	/// each time the timer is ready.
	/// </summary>
	private DelayTimer wingFlapTimer = new DelayTimer(50f);

	private bool wingsMovingDown = true;

	/// <summary>
	/// Length of the swing vector added to the wing offsets in UpdateWings.
	/// </summary>
	private float wingOffset = 128f;

	private float wingAngOffset = 270f;

	private float minSpeed = 0.05f;

	/// <summary>
	/// Durations in step units: the idle time before a chase, the longest chase, and the length of
	/// a tail swing.
	/// </summary>
	private float idleTime = 1000f;

	private float moveTime = 6000f;

	private float swingTotalTime = 4000f;

	private float decelMagAttack = 0.005f;

	/// <summary>
	/// Set by the boss when it launches this head, and cleared in SetDeleted.
	/// </summary>
	public CatScorpBoss catScorpBoss;

	public const int objMax = 6;

	private static CatScorpHead[] objList;

	private static CatScorpHead[] objListGame;

	private static CatScorpHead[] objListEditor;

	private float wingAngle;

	private float flySoundVolumeMax;

	/// <summary>
	/// A sound id of zero means no loop; every stop and restart path checks for it.
	/// </summary>
	private long flySoundId;

	private float buzzSoundVolumeMax;

	private long buzzSoundId;

	public float playSpeed = 0.4f;

	/// <summary>
	/// Head-only states, used alongside the states of the base class.
	/// </summary>
	public const int STATE_TAIL_SWING = 300;

	public const int STATE_MOVE_PLAYER = 301;

	/// <summary>
	/// SetFaceState and Update compare faceState against the literals 0 and 1, which match these
	/// values.
	/// </summary>
	public const int FACE_STATE_IDLE = 0;

	public const int FACE_STATE_ANGRY = 1;

	private int faceState;

	private float faceStateTime;

	private float attachWiggleAngleTime;

	private bool tailAttacking;

	public CatScorpHead()
	{
		classType = 834;
		anims = new SpriteAnim[9];
		spriteAnimShared = new SpriteAnimShared[9];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = CatScorpBase.hitSize;
		hitHeightHalf = hitWidthHalf;
		worldType = 1;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		// lu is the braking rate UpdateTarget uses when the head is moving away from the player.
		lu = 0.03f;
	}

	/// <summary>
	/// Switches the head and ear animations together and resets faceStateTime. The angry face moves
	/// the ears from x -74 to -60 and spreads them from y ±20 to ±28; any other value only resets
	/// the time.
	/// </summary>
	private void SetFaceState(int newState)
	{
		faceState = newState;
		faceStateTime = 0f;
		switch (faceState)
		{
		case 0:
			headAnimCurrent = headAnimForward;
			earAnimCurrent = earAnim;
			partEarLeft.posOffset.set(-74f, -20f);
			partEarRight.posOffset.set(-74f, 20f);
			break;
		case 1:
			headAnimCurrent = headAnimAngry;
			earAnimCurrent = earAnimAngry;
			partEarLeft.posOffset.set(-60f, -28f);
			partEarRight.posOffset.set(-60f, 28f);
			break;
		}
	}

	public void SetTailAttack(bool newBool)
	{
		tailAttacking = newBool;
	}

	public bool GetTailAttack()
	{
		return tailAttacking;
	}

	/// <summary>
	/// Sets the state fields directly instead of calling the base SetState, clears lastSpitterObj
	/// and picks flySpeed for the new state.
	/// </summary>
	public override void SetState(int newState)
	{
		lastSpitterObj = null;
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_PLAYER_HIT:
			flySpeed = flySpeedHitPlayer;
			break;
		case STATE_MOVE_PLAYER:
			// The target is chosen at launch and again whenever a chase starts. UpdateTarget reads
			// targetPlayer every frame.
			targetPlayer = MidGame.ClosestCurrentPlayer(pos);
			flySpeed = flySpeedMove;
			break;
		case STATE_IDLE:
			flySpeed = flySpeedMove;
			// Entering idle also resets the ball fields and restores white colour at full alpha.
			hasBallType = -1;
			SetColor(1f, 1f, 1f, 1f);
			ballCountTransfer = 0;
			break;
		case STATE_TAIL_SWING:
			PigGameObj.PlaySoundRand(MidGame.CAT_CRY_SOUND1, 2);
			flySpeed = flySpeedAttack;
			// The swing spreads down the chain: the segment behind the head is put into the same
			// state.
			if (prevSegment != null)
			{
				prevSegment.SetState(STATE_TAIL_SWING);
			}
			break;
		case STATE_START_UP:
			break;
		}
	}

	/// <summary>
	/// Stops any running loops before starting new ones, so no loop plays twice, and sets their
	/// volume at once rather than waiting for the next Update.
	/// </summary>
	private void StartMovingSound()
	{
		StopSound(flySoundId);
		flySoundId = PigGameObj.PlaySoundLooped(MidGame.CAT_FLYING_SOUND);
		StopSound(buzzSoundId);
		buzzSoundId = PigGameObj.PlaySoundLooped(MidGame.CAT_BUZZING_SOUND);
		UpdateMovingVolume(0f);
	}

	/// <summary>
	/// Each loop's volume follows the camera distance, using different parameters for the flying
	/// loop and the buzzing loop; a zero id skips that loop.
	/// </summary>
	private void UpdateMovingVolume(float timestep)
	{
		if (flySoundId != 0L)
		{
			float flyVolume = GetVolumeFromCamera(500f, 150f);
			MidGame.soundManager.setSoundVolume(MidGame.CAT_FLYING_SOUND, flySoundId, flyVolume);
		}
		if (buzzSoundId != 0L)
		{
			float buzzVolume = GetVolumeFromCamera(1000f, 200f);
			MidGame.soundManager.setSoundVolume(MidGame.CAT_BUZZING_SOUND, buzzSoundId, buzzVolume);
		}
	}

	public override void onPause()
	{
		if (flySoundId != 0L)
		{
			StopSound(flySoundId);
		}
		if (buzzSoundId != 0L)
		{
			StopSound(buzzSoundId);
		}
	}

	/// <summary>
	/// onPause stops the loops but keeps their ids, so the loops that were playing are restarted
	/// here.
	/// </summary>
	public override void onUnPause()
	{
		if (flySoundId != 0L)
		{
			flySoundId = PigGameObj.PlaySoundLooped(MidGame.CAT_FLYING_SOUND);
		}
		if (buzzSoundId != 0L)
		{
			buzzSoundId = PigGameObj.PlaySoundLooped(MidGame.CAT_BUZZING_SOUND);
		}
	}

	/// <summary>
	/// Clears the ids after stopping the loops, so a later onUnPause does not restart them for a
	/// deleted head.
	/// </summary>
	public override void SetDeleted()
	{
		if (flySoundId != 0L)
		{
			StopSound(flySoundId);
			flySoundId = 0L;
		}
		if (buzzSoundId != 0L)
		{
			StopSound(buzzSoundId);
			buzzSoundId = 0L;
		}
		catScorpBoss = null;
		base.SetDeleted();
	}

	/// <summary>
	/// Uses the same pooling as the boss: the pools are built once, and every instance is marked
	/// deleted on each call.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new CatScorpHead[6];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new CatScorpHead();
				objListGame[i].LoadContent();
			}
			objListEditor = new CatScorpHead[6];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new CatScorpHead();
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
	/// Builds each part's animation with its own cell size, so cellWidth and cellHeight are left at
	/// the angry-ear size of 32 by 64 on return. Ears and wings draw with origin (0.2, 0.2).
	/// </summary>
	public override void LoadContent()
	{
		int animIndex = 0;
		cellWidth = 96;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1104, 1344), 1, animTimePerFrame);
		headAnimForward = anims[animIndex];
		headAnimForward.PlayAnim();
		headAnimCurrent = headAnimForward;
		animIndex = 4;
		cellWidth = 80;
		cellHeight = 48;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1232, 1472), 1, animTimePerFrame);
		earAnim = anims[animIndex];
		earAnim.PlayAnim();
		partEarLeft.origin = new Vec2(0.2f, 0.2f);
		partEarLeft.usesOrigin = true;
		partEarRight.origin = new Vec2(0.2f, 0.2f);
		partEarRight.usesOrigin = true;
		animIndex = 5;
		cellWidth = 32;
		cellHeight = 32;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1200, 1472), 1, animTimePerFrame);
		eyeballAnim = anims[animIndex];
		eyeballAnim.PlayAnim();
		animIndex = 6;
		cellWidth = 128;
		cellHeight = 128;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1072, 1408), 1, animTimePerFrame);
		wingAnim = anims[animIndex];
		wingAnim.PlayAnim();
		partWingLeft.origin = new Vec2(0.2f, 0.2f);
		partWingLeft.usesOrigin = true;
		partWingRight.origin = new Vec2(0.2f, 0.2f);
		partWingRight.usesOrigin = true;
		animIndex = 8;
		cellWidth = 96;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1392, 1408), 1, animTimePerFrame);
		headAnimAngry = anims[animIndex];
		headAnimAngry.PlayAnim();
		animIndex = 7;
		cellWidth = 32;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1360, 1440), 1, animTimePerFrame);
		earAnimAngry = anims[animIndex];
		earAnimAngry.PlayAnim();
		// Restores the idle-face pointers once all animations exist, matching SetFaceState(0).
		headAnimCurrent = headAnimForward;
		earAnimCurrent = earAnim;
		PlayAnim(0, playSpeed);
		scale.set(2f);
		origin.set(0.5f, 0f);
	}

	/// <summary>
	/// Returns null when every instance in the active pool is live or the level refuses each free
	/// one.
	/// </summary>
	public static CatScorpHead LaunchObj(Vec2 newSpawnPos)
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
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Always uses the game pool; LoadLevelData fills pos, which Launch then reuses as the spawn
	/// point.
	/// </summary>
	public static CatScorpHead LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos)
	{
		specialAttribute = 20;
		Spawn();
		partType = -1;
		pos.set(newPos);
		targetPlayer = MidGame.ClosestCurrentPlayer(pos);
		angle = 90f;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		wingsMovingDown = true;
		// Unlike the boss, the head collides from the moment it is launched.
		CollOn(newCollOn: true);
		vel.set(0f);
		SetState(STATE_SETUP_WAIT);
		SetFaceState(0);
		// Loops left over from an earlier use are stopped here; setup-wait starts them again on
		// the first gameplay Update.
		if (flySoundId != 0L)
		{
			StopSound(flySoundId);
			flySoundId = 0L;
		}
		if (buzzSoundId != 0L)
		{
			StopSound(buzzSoundId);
			buzzSoundId = 0L;
		}
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		partLeft = partHeadLeft;
		partRight = partHeadRight;
		// Makes the head its own headSegment, like every segment the boss links to it.
		headSegment = this;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	/// <summary>
	/// The head ignores other pillbugs, wall bounces, wall tests and ball hits; these overrides do
	/// nothing.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
	}

	public override void HitWallBounce(CollHit collHit)
	{
	}

	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
	}

	public override void BallHit(BallObj otherBallObj)
	{
	}

	private void UpdateTarget(float timestep)
	{
		currSpeed = vel.length();
		// During a swing, the head only brakes at decelMagAttack and keeps its direction, but it
		// still accelerates toward the target below.
		if (currentState == STATE_TAIL_SWING)
		{
			currSpeed = MathHelp.Decel(currSpeed, timestep, decelMagAttack);
			vel.normalize();
			vel.multiply(currSpeed);
		}
		else if (currSpeed > flySpeed)
		{
			// Outside a swing, a head faster than flySpeed brakes by lu only while the dot product
			// of its velocity with the direction to the player is negative, i.e. while it is
			// moving away from the player.
			PigGameObj.scrapVec1.set(vel);
			PigGameObj.scrapVec2.set(targetPlayer.pos);
			PigGameObj.scrapVec2.subtract(pos);
			float towardTargetDot = PigGameObj.scrapVec2.dot(PigGameObj.scrapVec1);
			if (towardTargetDot < 0f)
			{
				currSpeed = MathHelp.Decel(currSpeed, timestep, lu);
				vel.normalize();
				vel.multiply(currSpeed);
			}
		}
		// lt is recomputed every frame, and Update's chase branch measures its distance against
		// it.
		lt.set(targetPlayer.getTargetingPos());
		lt.y += targetYOffset;
		PigGameObj.scrapVec1.set(lt);
		PigGameObj.scrapVec1.subtract(pos);
		// A zero difference is skipped so that a zero vector is never normalized.
		if (!PigGameObj.scrapVec1.isZero())
		{
			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.multiply(acc * timestep);
			vel.add(PigGameObj.scrapVec1);
		}
	}

	public void UpdateWings(float timeStep)
	{
		wingFlapTimer.update(timeStep);
		if (wingFlapTimer.isReady())
		{
			wingFlapTimer.reset();
			wingsMovingDown = !wingsMovingDown;
		}
		// With p as the timer's progress, a downward stroke sweeps wingAngle from 0 to -90 and an
		// upward stroke sweeps it from -90 back to 0; at p = 0.5 both give -45.
		if (wingsMovingDown)
		{
			wingAngle = (0f - 90f) * wingFlapTimer.percentDone();
		}
		else
		{
			wingAngle = (0f - 90f) * (1f - wingFlapTimer.percentDone());
		}
		MathHelp.AngToVector(MathHelp.toRadians(wingAngle), PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.multiply(wingOffset);
		// Both wings start from the negated base offset and move by the same swing vector in x,
		// mirrored in y; their angles are mirrored too.
		partWingLeft.posOffset.set((0f - baseWingOffset.x) - PigGameObj.scrapVec1.x, (0f - baseWingOffset.y) + PigGameObj.scrapVec1.y);
		partWingRight.posOffset.set((0f - baseWingOffset.x) - PigGameObj.scrapVec1.x, baseWingOffset.y - PigGameObj.scrapVec1.y);
		partWingLeft.angle = 0f - wingAngle;
		partWingRight.angle = wingAngle;
		partWingLeft.Update(timeStep);
		partWingRight.Update(timeStep);
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		// Animation, part and wing updates run only outside the editor, while the state time
		// always advances.
		if (!PigGameBase.editorActive)
		{
			attachWiggleAngleTime += step;
			base.Update(frameTime);
			if (headAnimCurrent != null)
			{
				headAnimCurrent.Update(frameTime);
			}
			partHeadLeft.Update(step);
			partHeadRight.Update(step);
			partEarLeft.Update(step);
			partEarRight.Update(step);
			partEyeLeft.Update(step);
			partEyeRight.Update(step);
			UpdateWings(step);
		}
		currentStateTime += step;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			// Steering and volume run before the position step, so this frame's vel and lt are
			// used below.
			UpdateTarget(step);
			UpdateMovingVolume(step);
			if (!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			else
			{
				hadWallCollision = false;
			}
			hadPlayerCollision = false;
			if (stuckInsideSameCount == 0)
			{
				kh.set(pos);
				oldVel.set(vel);
			}
			// Position integrates velocity: pos += vel * step.
			pos.add(step * vel.x, step * vel.y);
			faceStateTime += step;
			switch (faceState)
			{
			case 1:
				// The angry face reverts 500 units before the swing ends, once faceStateTime
				// passes 3500.
				if (faceStateTime > swingTotalTime - 500f)
				{
					SetFaceState(0);
				}
				break;
			}
			float speed = vel.length();
			switch (currentState)
			{
			// Setup-wait lasts a single gameplay frame: it starts the loops and goes idle.
			case STATE_SETUP_WAIT:
				StartMovingSound();
				SetState(STATE_IDLE);
				break;
			case STATE_IDLE:
				if (currentStateTime > idleTime)
				{
					// Each new chase re-picks the closest player in SetState.
					SetState(STATE_MOVE_PLAYER);
				}
				break;
			case STATE_PLAYER_HIT:
				if (currentStateTime > 4000f)
				{
					SetState(STATE_IDLE);
				}
				break;
			case STATE_MOVE_PLAYER:
			{
				// Uses the lt that UpdateTarget set this frame. Within 256 units the swing starts
				// with the angry face; otherwise the chase gives up after 6000 units.
				float targetDist = Vec2.distance(lt, pos);
				if (targetDist < attackTargetRadius)
				{
					SetState(STATE_TAIL_SWING);
					SetFaceState(1);
				}
				else if (currentStateTime > moveTime)
				{
					SetState(STATE_IDLE);
				}
				break;
			}
			case STATE_TAIL_SWING:
				if (currentStateTime > swingTotalTime)
				{
					SetState(STATE_IDLE);
					SetFaceState(0);
				}
				break;
			}
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	private void FlashEffects(Vec2 startPos)
	{
		// Fills the shared static FxInfoPack, clearing it first so settings from an earlier effect
		// do not carry over. It then launches a group of 3 flashes in colour (1, 1, 0.5) at alpha
		// 0.7, scaling from 2 to 3, within 50 units of startPos.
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

	public override void DrawPart()
	{
		if (!drawComplete)
		{
			// pos is shifted by lw only for drawing, and not at all while paused, then restored
			// from kh at the end; this overwrites the kh snapshot that Update takes.
			kh.set(pos);
			if (!MidGame.staticMidGame.frameTime.Paused())
			{
				pos.add(lw);
			}
			if (collOn)
			{
				// Draws a debug circle of the hit radius while collision is on.
				PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1f, 1f, 0f);
			}
			// The draw order sets the layering: wings and eyes first, then both head halves, with
			// the ears last on top.
			DrawAttach(drawShadow: true, partWingLeft, wingAnim);
			DrawAttach(drawShadow: true, partWingRight, wingAnim);
			DrawAttach(drawShadow: false, partEyeLeft, eyeballAnim);
			DrawAttach(drawShadow: false, partEyeRight, eyeballAnim);
			DrawAttachPair(partHeadRight, partHeadLeft, headAnimCurrent, drawShadow: true);
			DrawAttach(drawShadow: false, partEarLeft, earAnimCurrent);
			DrawAttach(drawShadow: false, partEarRight, earAnimCurrent);
			drawComplete = true;
			pos.set(kh);
		}
	}
}
