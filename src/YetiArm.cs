/*
 * Moves one yeti arm segment along its hand's path points, with pools of 154 for play and 154 for
 * the editor. StaticLoad fills and clears the pools, and LaunchObj reuses a free entry. ArmSetup
 * records the owning hand and path index, then starts a punch. Update moves the segment forward
 * one path point per movePathTimeMax. STATE_RETURN walks it back at double speed unless the hand
 * is in sandwich mode, then waits. Dying moves down the prevSegment chain. Drawing runs through
 * the base DrawAttach helpers and happens at most once per drawComplete cycle.
 */
using System.IO;
using UnityEngine;

public sealed class YetiArm : YetiArmBase
{
	public int armIndex;

	public YetiHand handOwner;

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	/// <summary>
	/// Per-segment part data; Launch makes it partSegmentCurrent, which the base Update advances
	/// each frame.
	/// </summary>
	private BossPart partSegment = new BossPart(new Vec2(0f, 0f), 0f, 0.005f, 0.01f, 0.015f, 0.03f, 1f, 1f);

	private SpriteAnim holeAnim;

	private SpriteAnim holeAnimUnder;

	private const int ANIMS_FUR1 = 0;

	private const int ANIMS_FUR2 = 1;

	private const int ANIMS_HOLE1 = 2;

	private const int ANIMS_MAX = 3;

	public const int objMax = 154;

	private static YetiArm[] objList;

	private static YetiArm[] objListGame;

	private static YetiArm[] objListEditor;

	public float playSpeed = 0.4f;

	private SpriteAnim segmentAnim;

	public YetiArm()
	{
		classType = 862;
		anims = new SpriteAnim[ANIMS_MAX];
		// The static shared array is replaced on every construction, before LoadContent reads it.
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = hitSize;
		// With hitSize 64, hitWidthSquared becomes 4096.
		hitHeightHalf = hitWidthHalf;
		worldType = 3;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		flySpeed = 0.3f;
		damageOnTouch = false;
	}

	public void SetArmAnim(int animType)
	{
		// animType indexes anims, so it must be below ANIMS_MAX.
		segmentAnim = anims[animType];
		segmentAnim.PlayAnim(1f);
	}

	public void ArmSetup(int newPathIndex, YetiHand newOwner)
	{
		handOwner = newOwner;
		movePathIndex = newPathIndex;
		CollOn(newCollOn: false);
		SetState(STATE_PUNCH_PLAYER);
	}

	public void ArmPlayerHit()
	{
		SetState(STATE_PLAYER_HIT);
	}

	public void ArmSetReturn()
	{
		if (handOwner != null)
		{
			SetState(STATE_RETURN);
		}
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		// Collision is turned off on every state change, after the base handles the state.
		CollOn(newCollOn: false);
		switch (currentState)
		{
		case STATE_WAIT:
			// Fans the arms out by index: arm 3 rests at 54 degrees.
			angle = armIndex * 18f;
			break;
		case STATE_PLAYER_HIT:
			// Only an arm still at path index 0 or 1 snaps back to its resting angle when the
			// player is hit.
			if (movePathIndex <= 1)
			{
				angle = (float)armIndex * 18f;
			}
			break;
		case STATE_PUNCH_PLAYER:
			movePathTime = 0f;
			break;
		}
	}

	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objListGame == null)
		{
			objListGame = new YetiArm[154];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new YetiArm();
				objListGame[i].LoadContent();
			}
			objListEditor = new YetiArm[154];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new YetiArm();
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

	public override void LoadContent()
	{
		scale.set(defaultScale);
		int animIndex = ANIMS_FUR1;
		cellWidth = 64;
		cellHeight = 96;
		int frameX = 1568;
		int frameY = 400;
		// Two 64x96 fur frames sit side by side at x 1568 and 1632. The hole uses a 96x96 cell at
		// x 1696, leaving cellWidth at 96.
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameX, frameY), 1, animTimePerFrame);
		segmentAnim = anims[ANIMS_FUR1];
		segmentAnim.PlayAnim(1f);
		frameX += cellWidth;
		animIndex = ANIMS_FUR2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(frameX, frameY), 1, animTimePerFrame);
		cellWidth = 96;
		cellHeight = 96;
		animIndex = ANIMS_HOLE1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1696, 400), 1, animTimePerFrame);
		holeAnim = anims[ANIMS_HOLE1];
		holeAnim.PlayAnim(1f);
		// The same SpriteAnim instance as segmentAnim, so both share one playback.
		holeAnimUnder = anims[ANIMS_FUR1];
		holeAnimUnder.PlayAnim(1f);
		PlayAnim(0, playSpeed);
		origin.set(0.5f, 0.5f);
	}

	public static YetiArm LaunchObj(Vec2 newSpawnPos)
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

	public static YetiArm LaunchObj(StringReader scanner, bool verbose)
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
		angle = 0f;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		CollOn(newCollOn: false);
		vel.set(0f);
		// Sets the state before movePathIndex is 1, so SetState sees the previous index.
		SetState(STATE_SETUP_WAIT);
		movePathIndex = 1;
		// kh holds the previous position. Setting it here keeps the first velocity from jumping
		// from an old spot.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		partSegmentCurrent = partSegment;
		SetForceDrawAlways();
	}

	public void SetHidden()
	{
		SetState(STATE_HIDDEN);
	}

	public void SetWait()
	{
		SetState(STATE_WAIT);
	}

	public void SetHome()
	{
		SetState(STATE_HOME);
	}

	/// <summary>
	/// Runs the punch path in reverse. Time counts down, so the fraction falls from 1 to 0 and pos
	/// moves from point[index] back to point[index-1]. When time runs out, the index drops and the
	/// timer restarts. Once index is 0, one more full timer passes with no movement before
	/// STATE_WAIT. The angle comes from the smoothed velocity plus 180 degrees, so the segment
	/// faces back along its travel.
	/// </summary>
	private void ReturnUpdate(float timestep)
	{
		movePathTime -= timestep;
		if (movePathIndex > 0)
		{
			float pathFraction = movePathTime / movePathTimeMax;
			pos.lerp(handOwner.movePathPoints[movePathIndex - 1], handOwner.movePathPoints[movePathIndex], pathFraction);
			vel.set(pos);
			vel.subtract(kh);
		}
		if (movePathTime <= 0f)
		{
			if (movePathIndex <= 0)
			{
				SetState(STATE_WAIT);
			}
			else
			{
				movePathTime = movePathTimeMax;
				movePathIndex--;
			}
		}
		if (!vel.isZero())
		{
			// Smoothing by 0.1 per call softens turns; 57.29578 converts radians to degrees.
			smoothVel.lerp(vel, 0.1f);
			angle = 57.29578f * MathHelp.VectorToAng(smoothVel) + 180f;
			// Cleared so a frame with no movement keeps the last angle.
			vel.set(0f);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		if (!MidGame.staticMidGame.CheckLevelGameplayRunningSpecial())
		{
			return;
		}
		float step = frameTime.GetStep();
		currentStateTime += step;
		// Stores the position before moving, so pos minus kh is this frame's movement.
		kh.set(pos);
		switch (currentState)
		{
		case STATE_HOME:
			// Sways within ±20 degrees on a slow sine of state time.
			angle = 20f * Mathf.Sin(0.0005f * currentStateTime);
			break;
		case STATE_DYING:
			// Segments at index 0 or 1 pass dying on and vanish at once. Others explode, start
			// prevSegment at 200 and delete themselves at 400, so death runs down the chain.
			if (movePathIndex <= 1)
			{
				if (prevSegment != null)
				{
					prevSegment.StartDying();
				}
				SetDeleted();
				break;
			}
			DoDyingExplosions(step);
			if (currentStateTime > dyingTimeTrigger && prevSegment != null)
			{
				prevSegment.StartDying();
			}
			if (currentStateTime > dyingTime)
			{
				SetDeleted();
			}
			break;
		case STATE_PUNCH_PLAYER:
			if (handOwner == null)
			{
				break;
			}
			movePathTime += step;
			// Example: with movePathTime 125 and max 250, the segment is halfway between
			// point[index-1] and point[index].
			float pathFraction = movePathTime / movePathTimeMax;
			if (movePathIndex > 0)
			{
				pos.lerp(handOwner.movePathPoints[movePathIndex - 1], handOwner.movePathPoints[movePathIndex], pathFraction);
				vel.set(pos);
				vel.subtract(kh);
				if (!vel.isZero())
				{
					smoothVel.lerp(vel, 0.1f);
					angle = 57.29578f * MathHelp.VectorToAng(smoothVel);
				}
				if (movePathTime >= movePathTimeMax)
				{
					movePathTime = 0f;
					movePathIndex++;
				}
			}
			break;
		case STATE_RETURN:
			ReturnUpdate(step);
			// Reached through ArmSetReturn, which sets this state only when handOwner is set.
			// Without sandwich mode the path is walked twice per frame.
			if (!handOwner.GetSandwichMode())
			{
				ReturnUpdate(step);
			}
			break;
		}
	}

	/// <summary>
	/// Empty override: the arm runs no player tests of its own.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
	}

	public override void DrawJumpingCheck()
	{
		ForceDraw();
	}

	public override void Draw()
	{
		// Draws only when force-drawn and not yet drawn. drawComplete stops repeated calls from
		// drawing twice.
		if (!forceDrawn)
		{
			return;
		}
		if (drawComplete)
		{
			return;
		}
		if (currentState != STATE_DYING && !deleted && currentState != STATE_HOME)
		{
			if (currentState == STATE_WAIT)
			{
				// A segment shows only after moving past path point 1; the shadow flag is always
				// true inside these branches.
				if (movePathIndex > 1)
				{
					DrawAttach(movePathIndex > 1, partSegmentCurrent, segmentAnim);
				}
			}
			else if (currentState != STATE_SETUP_WAIT && currentState != STATE_HIDDEN && movePathIndex > 1)
			{
				DrawAttach(movePathIndex > 1, partSegmentCurrent, segmentAnim);
			}
		}
		drawComplete = true;
	}

	/// <summary>
	/// Only in STATE_HOME: the fur frame first, then the hole on top, both without shadow.
	/// </summary>
	public void DrawHoleAnim()
	{
		if (currentState == STATE_HOME)
		{
			DrawAttach(drawShadow: false, partSegmentCurrent, holeAnimUnder);
			DrawAttach(drawShadow: false, partSegmentCurrent, holeAnim);
		}
	}

	public override void DrawPart()
	{
	}
}
