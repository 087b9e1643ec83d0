/*
 * Runs a fixed block, placed on the level's floor-top gameplay list, that converts balls passing
 * through its rotatable collision rectangle. BallBumped does the conversion: a ball whose
 * SpikeYummyTryConversion succeeds is replaced by a new TennisBall (classType 827) or
 * SpikeBallYummy (classType 800). The new ball takes the old ball's position and velocity and is
 * handed the old ball. A ball that is not ready yet gets SpikeYummyUpdateConversion instead.
 * Players always get true from PlayerBumped.
 */
using System.IO;
using UnityEngine;

public sealed class WallSpikeConverter : WallBlock
{
	public WallSpikeConverter()
		: base()
	{
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.worldType = 8;
		this.collFlags = 14;
		this.collFlags |= 8192;
		this.playerCanJumpAgainOnMe = false;
		this.editorSinglePlacement = true;
	}

	/// <summary>
	/// Only records the state and zeroes its timer. It does not call the base SetState.
	/// </summary>
	public void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
	}

	public static void StaticLoad()
	{
		if (WallSpikeConverter.spriteAnimSet == null)
		{
			WallSpikeConverter.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			// A single animation at index 7, which Launch later selects.
			WallSpikeConverter.spriteAnimSet.InitAnimData(7, true, 64, 64, 32, 32, new Point(40, 9), 1);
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
		// Scaled like the sprite, so each half-extent becomes 32.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		this.angle = newAngle;
		// Index 7 matches the only entry StaticLoad creates.
		this.currentAnimation = base.NewAnimationFull(WallSpikeConverter.spriteAnimSet, 7, this.animTimePerFrame, this.playSpeed);
		// startSide is one end of the block's horizontal centre line, rotated by the angle in
		// degrees. diffSide runs from that end to the other. For example, at angle 0 with pos
		// (100,100): startSide (68,100), other end (132,100), diffSide (64,0).
		this.startSide.set(-this.hitWidthHalf, 0f);
		MathHelp.RotateVector(this.startSide, MathHelp.toRadians(this.angle));
		this.startSide.add(this.pos);
		PigGameObj.scrapVec1.set(this.hitWidthHalf, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
		PigGameObj.scrapVec1.add(this.pos);
		this.diffSide.set(PigGameObj.scrapVec1);
		this.diffSide.subtract(this.startSide);
		// Unlike WallSpeedStop, the collision rectangle is rotated with the block's angle.
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
		this.UpdateCollExtents();
	}

	public static WallSpikeConverter LaunchObj(Vec2 spawnPos, float newAngle)
	{
		WallSpikeConverter wallSpikeConverter = new WallSpikeConverter();
		wallSpikeConverter.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wallSpikeConverter) >= 0)
		{
			wallSpikeConverter.Launch(spawnPos, newAngle);
			return wallSpikeConverter;
		}
		return null;
	}

	public static WallSpikeConverter LaunchObj(StringReader scanner, bool verbose)
	{
		WallSpikeConverter wallSpikeConverter = new WallSpikeConverter();
		wallSpikeConverter.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wallSpikeConverter) >= 0)
		{
			wallSpikeConverter.LoadLevelData(scanner, verbose);
			wallSpikeConverter.Launch(wallSpikeConverter.pos, wallSpikeConverter.angle);
			return wallSpikeConverter;
		}
		return null;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		return true;
	}

	public override bool BallBumped(BallObj bumpBall)
	{
		// A jumping ball passes over with no conversion attempt.
		if (bumpBall.isJumping())
		{
			return true;
		}
		// The ball's centre must lie inside the rotated rectangle's corner points, not just
		// overlap it.
		if (bumpBall != null && this.ObjBumped(bumpBall, bumpBall.vel) && CollHelp.PointRectHit(bumpBall.pos, this.collRect.extentPts) && !bumpBall.Deleted())
		{
			if (bumpBall.SpikeYummyTryConversion())
			{
				if (bumpBall.classType == 827)
				{
					TennisBall tennisBall = TennisBall.LaunchObj(bumpBall.pos.x, bumpBall.pos.y, 0f, bumpBall.vel.x, bumpBall.vel.y, false, 0, null);
					if (tennisBall != null)
					{
						tennisBall.SpikeYummyStartConverted(bumpBall);
					}
					// Returning false marks the ball as consumed by the conversion. The same
					// applies to the branch below. Other class types fall through to return true.
					return false;
				}
				if (bumpBall.classType == 800)
				{
					SpikeBallYummy spikeBallYummy = SpikeBallYummy.LaunchObj(bumpBall.pos.x, bumpBall.pos.y, 0f, bumpBall.vel.x, bumpBall.vel.y, false, 0, null);
					if (spikeBallYummy != null)
					{
						spikeBallYummy.SpikeYummyStartConverted(bumpBall);
					}
					return false;
				}
			}
			else
			{
				bumpBall.SpikeYummyUpdateConversion();
			}
		}
		return true;
	}

	public override bool AirSuckBumped(Player bumpPlayer)
	{
		// The result follows the player's testAirSuck flag.
		return bumpPlayer.testAirSuck;
	}

	public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
	{
		// True unless this block is deleted while the other object is not. The velocity argument
		// is not consulted.
		return !this.deleted || bumpObj.Deleted();
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
	}

	private static float centerMoveRange = 7f;

	private static SpriteAnimationSet spriteAnimSet;

	private const int STATE_IDLE = 0;

	public float playSpeed = 0.5f;

	private Vec2 startSide = new Vec2();

	private Vec2 diffSide = new Vec2();
}
