/*
 * Makes a rotating wall block that starts spinning when a player or ball strikes it roughly
 * side-on, then slows down and accepts new hits after a fixed time. StaticLoad must run before any
 * Launch, because every instance draws from the one static sprite set. ObjBumped moves the
 * hitter's position and velocity into the block's rotated frame and picks the spin direction.
 * Update advances the angle, slows the spin and ends the turning state. The LaunchObj overloads
 * register the block with the current level before launching it.
 */
using System.IO;
using UnityEngine;

public sealed class WallTurnStile : WallBlock
{
	private static SpriteAnimationSet spriteAnimSet;
	/// <summary>
	/// Shared by all instances so that turnstiles launched one after another start on successive
	/// animation frames.
	/// </summary>
	private static int nextAnimFrame;
	private float spinSpeed;
	private const int STATE_IDLE = 0;
	private const int STATE_START_TURN = 1;
	private static float startSpinSpeed = 1f;
	private static float spinSpeedDecel = 0.006f;
	private static float turnTimeStart = 900f;
	public float playSpeed = 0.041666668f;

	public WallTurnStile()
	{
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.collFlags = 14;
		this.playerCanJumpAgainOnMe = false;
		this.editorSinglePlacement = true;
	}

	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case WallTurnStile.STATE_IDLE:
			break;
		case WallTurnStile.STATE_START_TURN:
			PigGameObj.PlaySoundRand(MidGame.TURNSTILE1_SOUND, 3);
			break;
		}
	}

	public static void StaticLoad()
	{
		if (WallTurnStile.spriteAnimSet == null)
		{
			WallTurnStile.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			WallTurnStile.spriteAnimSet.InitAnimData(7, true, 16, 16, 32, 32, new Point(12, 0), 1);
		}
	}

	public override void LoadContent()
	{
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		// Both half-sizes use scale.x, so 16 becomes 32 with the scale of 2.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		this.angle = newAngle;
		this.spinSpeed = 0f;
		this.currentAnimation = WallTurnStile.spriteAnimSet.NewAnimation(7, this.animTimePerFrame, this.playSpeed);
		this.SetAnimFrame(WallTurnStile.nextAnimFrame);
		WallTurnStile.nextAnimFrame++;
		// Wraps the shared counter so the next turnstile starts again at frame 0.
		if (WallTurnStile.nextAnimFrame >= this.currentAnimation.NumFrames())
		{
			WallTurnStile.nextAnimFrame = 0;
		}
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	public static WallTurnStile LaunchObj(StringReader scanner, bool verbose)
	{
		WallTurnStile wallTurnStile = new WallTurnStile();
		wallTurnStile.LoadContent();
		// If the level has no free slot, null is returned and nothing is read from the scanner.
		int newFloorTopGameplayObj = MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wallTurnStile);
		if (newFloorTopGameplayObj >= 0)
		{
			wallTurnStile.LoadLevelData(scanner, verbose);
			// LoadLevelData has already filled pos and angle, so Launch reuses them as the spawn
			// values.
			wallTurnStile.Launch(wallTurnStile.pos, wallTurnStile.angle);
			return wallTurnStile;
		}
		return null;
	}

	public static WallTurnStile LaunchObj(Vec2 spawnPos, float newAngle)
	{
		WallTurnStile wallTurnStile = new WallTurnStile();
		wallTurnStile.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wallTurnStile) >= 0)
		{
			wallTurnStile.Launch(spawnPos, newAngle);
			return wallTurnStile;
		}
		return null;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		if (this.ObjBumped(bumpPlayer, bumpPlayer.mainVel))
		{
			// An accepted hit reverses the player's velocity and keeps 10% of it.
			bumpPlayer.mainVel.multiply(-0.1f);
		}
		return true;
	}

	public override bool BallBumped(BallObj bumpBall)
	{
		// Returns false only for a non-null ball whose hit started a turn.
		return bumpBall == null || !this.ObjBumped(bumpBall, bumpBall.vel);
	}

	public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
	{
		// A block that is already turning ignores hits, even though the spin keeps decaying after
		// it returns to idle.
		if (!this.deleted && this.currentState == WallTurnStile.STATE_IDLE)
		{
			PigGameObj.scrapVec1.set(bumpObj.pos);
			PigGameObj.scrapVec1.subtract(this.pos);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(-this.angle));
			PigGameObj.scrapVec3B.Set(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, 0f);
			float x = PigGameObj.scrapVec1.x;
			PigGameObj.scrapVec1.set(1f, 0f);
			PigGameObj.scrapVec3A.Set(1f, 0f, 0f);
			PigGameObj.scrapVec2.set(objVel);
			if (!PigGameObj.scrapVec2.isZero())
			{
				PigGameObj.scrapVec2.normalize();
				MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(-this.angle));
				float axisCos = Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2);
				// With local position (px, py, 0) crossed with (1, 0, 0), z equals -py. For
				// example, at local (10, 5), z is -5 and x is positive, so spinSpeed becomes -1.
				// Only the position picks the direction; the velocity only passes the angle test.
				PigGameObj.scrapVec3B = Vector3.Cross(PigGameObj.scrapVec3B, PigGameObj.scrapVec3A);
				// The normalized velocity must lie within about 53 degrees of the local y axis
				// (|cos| < 0.6), so glancing hits along the block's x axis are ignored.
				if (Mathf.Abs(axisCos) < 0.6f)
				{
					if (x > 0f)
					{
						if (PigGameObj.scrapVec3B.z < 0f)
						{
							this.spinSpeed = -WallTurnStile.startSpinSpeed;
							this.SetState(WallTurnStile.STATE_START_TURN);
						}
						else
						{
							this.spinSpeed = WallTurnStile.startSpinSpeed;
							this.SetState(WallTurnStile.STATE_START_TURN);
						}
					}
					else if (PigGameObj.scrapVec3B.z > 0f)
					{
						this.spinSpeed = -WallTurnStile.startSpinSpeed;
						this.SetState(WallTurnStile.STATE_START_TURN);
					}
					else
					{
						this.spinSpeed = WallTurnStile.startSpinSpeed;
						this.SetState(WallTurnStile.STATE_START_TURN);
					}
					return true;
				}
			}
		}
		return false;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * this.lm;
		// The angle advances by the current speed before the speed is reduced.
		this.angle += this.spinSpeed * step;
		this.spinSpeed = MathHelp.Decel(this.spinSpeed, step, WallTurnStile.spinSpeedDecel);
		this.currentStateTime += step;
		switch (this.currentState)
		{
		case WallTurnStile.STATE_IDLE:
			break;
		case WallTurnStile.STATE_START_TURN:
			// After 900 scaled time units the block goes back to idle and can be bumped again.
			if (this.currentStateTime > WallTurnStile.turnTimeStart)
			{
				this.SetState(WallTurnStile.STATE_IDLE);
			}
			break;
		}
	}
}
