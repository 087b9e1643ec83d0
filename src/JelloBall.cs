/*
 * Pooled, spinning ball objects that can be spat or thrown, bounce off walls, and are removed when
 * eaten or scored. LaunchObj picks a slot from the game or editor pool and calls Launch, which
 * sets position, speed and state. Update moves the ball each frame and saves its last good
 * position and velocity. HitWallBounce uses those saved values to recover when the ball starts
 * inside a wall. A spit ball runs without collision until lastSpitterTime passes, then turns idle
 * after spitFlyFastTime and slows toward flySpeed.
 */
using UnityEngine;

public sealed class JelloBall : BallObj
{
	private const int STATE_IDLE = 0;
	private const int STATE_SPIT = 1;
	private const int STATE_DELETED = 10;
	
	private static float lastSpitterTime = 10f;
	private static float spitFlyFastTime = 800f;
	private static float spinSpeed = 0.1f;
	private static float ballScale = 2f;
	
	private static SpriteSheet spriteSheet;
	
	private static SpriteAnimShared[] spriteAnimShared;
	private DelayTimer smokeTimer = new DelayTimer(100f);
	private DelayTimer trailChunkTimer = new DelayTimer(50f);
	public float playSpeed = 1f;
	private static float slowDownTime = 2000f;
	private float spitSpeed = 0.6f;
	private float decelMag = 0.0003f;
	private float decelSlowMag = 0.00001f;
	private Vec2 forwardVec = new Vec2(0.0f);
	
	public JelloBall() : base()
	{
		suckableBall = true;
		// This writes the static ballScale, so every instance built later returns the tablet
		// scale.
		if (MidGame.IsTablet())
		{
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		anims = new SpriteAnim[13];
		spriteAnimShared = new SpriteAnimShared[13];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 21f;
		hitHeightHalf = hitWidthHalf;
		// With hitWidthHalf 21 this gives 441; suckInSpeedMaxSquared below works the same way, 0.2
		// squared is 0.04.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0.5f;
		suckInSpeedMax = 0.2f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		classType = 816;
	}
	
	public override float GetMyBallScale()
	{
		// A captured ball with an owner is drawn at ballScale times capturedScaleMod; in every
		// other case it uses the plain ballScale.
		if (currentState == STATE_CAPTURED && specialOwnerObj != null)
		{
			return ballScale * capturedScaleMod;
		}
		return ballScale;
	}

	public override void SetState(int newState)
	{
		// Collision is turned on and the spitter is cleared before every state change. Only a spit
		// ball turns collision back off, so it cannot hit anything at the moment it is spat out.
		CollOn(true);
		lastSpitterObj = null;
		base.SetState(newState);
		if (specialAttribute == 0)
		{
			PlayAnim(0, playSpeed);
		}
		if (currentState == STATE_SPIT)
		{
			CollOn(false);
		}
	}
	
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		// Both pools are built only once. Every later call just marks all slots deleted, which
		// leaves objList pointing at the editor pool; LaunchObj chooses the pool again on each
		// call.
		if (objListGame == null)
		{
			objListGame = new JelloBall[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new JelloBall();
				objListGame[i].LoadContent();
			}
			objListEditor = new JelloBall[objMax];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new JelloBall();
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
		int rowAndColumnEnd;
		rowAndColumnEnd = 16;
		InitAnim(0, true, rowAndColumnEnd, rowAndColumnEnd, new Point(13, 10), 1);
		PlayAnim(0, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}
	
	public const int objMax = 50;
	private static JelloBall[] objList;
	private static JelloBall[] objListGame;
	private static JelloBall[] objListEditor;
	private static int nextAnimFrame;
	
	public static JelloBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		bool foundFreeSlot;
		foundFreeSlot = false;
		float oldestStateTime;
		oldestStateTime = 0f;
		int oldestIndex;
		oldestIndex = -1;
		// The oldest slot is the one with the largest currentStateTime. Because the comparison is
		// strict and starts from 0, a pool whose slots all have time 0 leaves oldestIndex at -1,
		// and the call returns null.
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].currentStateTime > oldestStateTime)
			{
				oldestStateTime = objList[i].currentStateTime;
				oldestIndex = i;
			}
			if (objList[i].Deleted())
			{
				foundFreeSlot = true;
				// A deleted slot is only used if the level accepts it; a rejected free slot still
				// sets foundFreeSlot, so no live ball is recycled after it.
				if (MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
				{
					objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
					return objList[i];
				}
			}
		}
		if (!foundFreeSlot && oldestIndex > -1)
		{
			// The oldest live ball is recycled only when no slot was free. It flashes and is
			// deleted first, and the level must still accept it.
			objList[oldestIndex].MakeFlash();
			objList[oldestIndex].SetDeleted();
			if (MidGame.CurrentLevel().GetNewBallObj(objList[oldestIndex]) >= 0)
			{
				objList[oldestIndex].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return objList[oldestIndex];
			}
		}
		return null;
	}
	
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		// specialAttribute is set to 15 before SetState runs, so the PlayAnim(0) branch in
		// SetState is skipped during a launch.
		specialAttribute = 15;
		pos.set(spawnPosX, spawnPosY);
		Spawn();
		partType = -1;
		// Each launch takes the shared spawn angle and then advances it, so balls spawned one
		// after another start at different rotations.
		angle = WallSpaceBreakBlock.spawnAngle;
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		if (newDirX == 0f && newDirY == 0f)
		{
			vel.set(0f);
			SetState(STATE_IDLE);
		}
		else
		{
			vel.x = newDirX;
			vel.y = newDirY;
			vel.normalize();
			if (spit)
			{
				vel.multiply(spitSpeed);
				SetState(STATE_SPIT);
			}
			else
			{
				vel.multiply(flySpeed);
				SetState(STATE_IDLE);
			}
		}
		// kh and oldVel are the restore point that HitWallBounce falls back to when the ball is
		// stuck.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		// The start frame is taken from a shared counter that wraps at the frame count, so
		// neighbouring balls do not animate in step.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		// This is set after SetState because SetState clears lastSpitterObj.
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
	}
	
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	public override bool EatenByPig(Player newEaterPlayer)
	{
		SetDeleted();
		return true;
	}
	
	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}
	
	public override void HitWallBounce(CollHit collHit)
	{
		if (specialAttribute != 4)
		{
			// Only the first wall hit in a frame bounces the ball; any later hit in that frame
			// just puts it back at kh.
			if (!hadWallCollision)
			{
				if (collHit.startInside)
				{
					// The first time the ball starts inside a wall, it goes back to kh and
					// reflects. If that has already happened, or a player was hit, it keeps the
					// old velocity, which stops repeated reflections inside the wall.
					if (stuckInsideSameCount == 0 && !hadPlayerCollision)
					{
						stuckInsideSameCount++;
						pos.set(kh);
						MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
					}
					else
					{
						pos.set(kh);
						vel.set(oldVel);
					}
				}
				else
				{
					// This moves the ball by the difference between the hit point and lineEndPos,
					// reflects its velocity, and then nudges it out by one normal length.
					PigGameObj.pushVec.set(collHit.pos);
					PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
					pos.add(PigGameObj.pushVec);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
					pos.add(collHit.normal);
				}
			}
			else
			{
				pos.set(kh);
			}
		}
		else
		{
			HitPlayerCheck(null);
		}
		UpdateCollExtents();
		hadWallCollision = true;
	}
	
	public override void SetDeleted()
	{
		base.SetDeleted();
		SetState(STATE_DELETED);
	}
	
	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		SetDeleted();
	}
	
	public override void Update(FrameTime frameTime)
	{
		// step is the frame step scaled by lm, and it drives movement, state time and spin.
		float step = frameTime.GetStep() * lm;
		currSpeed = 0f;
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
		{
			currSpeed = vel.length();
			currentStateTime += step;
			// hadWallCollision still holds last frame's result at this point. A frame with no wall
			// hit resets the stuck count, and only then are a new kh and oldVel saved.
			if (!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			if (stuckInsideSameCount == 0)
			{
				if (!hadWallCollision)
				{
					kh.set(pos);
				}
				oldVel.set(vel);
			}
			hadWallCollision = false;
			hadPlayerCollision = false;
			pos.add(step * vel.x, step * vel.y);
		}
		// Spin runs even while gameplay is paused.
		angle += step * spinSpeed;
		switch (currentState)
		{
			case STATE_SPIT:
				// Once lastSpitterTime (10) passes, the spitter is forgotten and collision comes
				// back on. Once spitFlyFastTime (800) passes, the ball becomes idle.
				if (currentStateTime > lastSpitterTime)
				{
					lastSpitterObj = null;
					CollOn(true);
				}
				if (currentStateTime > spitFlyFastTime)
				{
					SetState(STATE_IDLE);
				}
				if (currSpeed > BallObj.bigSpitSpeed)
				{
					currSpeed = BallObj.bigSpitSpeed;
					vel.normalize();
					vel.multiply(currSpeed);
				}
				break;
			case STATE_IDLE:
				// An idle ball faster than flySpeed slows down with decelMag and is capped at
				// bigSpitSpeed; its direction stays the same.
				if (currSpeed > flySpeed)
				{
					currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
					if(currSpeed > BallObj.bigSpitSpeed)
				{
						currSpeed = BallObj.bigSpitSpeed;
					}
					vel.normalize();
					vel.multiply(currSpeed);
				}

				WatchBounds();
				break;
			default:
				break;
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		base.Update(frameTime);
	}
	
	public override void Draw()
	{
		base.Draw();
	}
}
