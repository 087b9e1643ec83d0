/*
 * Runs a level object that slides up and down a fixed column, chasing the nearest suitable ball
 * or, if enabled, a player, between a ceiling and a floor it finds by ray casts. LaunchObj builds
 * it, registers it with the level, reads editor data when a reader is given, and Launch resets its
 * state and sprites. Update waits in STATE_INIT for 300 time units, then CheckWalls measures the
 * travel limits and spawns the joystick and rider pillbugs once. After that, STATE_IDLE picks a
 * new target every followTimer period, accelerates toward it, clamps to the limits and damages
 * walls at both ends. Long casts raise the shared LevelObj.MAXCOLLISIONDISTANCESQUARED to 4194304
 * (2048 squared) and set it back to 65536 (256 squared) afterwards.
 */
using System.IO;

public sealed class WallPaddle : PillBugBase
{
	/// <summary>
	/// Shared across all paddles so that each new paddle starts on the next animation frame,
	/// wrapping at the frame count.
	/// </summary>
	private static int nextAnimFrame;
	/// <summary>
	/// Length of every vertical wall ray, and the magnitude of the fallback upper and lower limits.
	/// The static constructor sets it to 2048 before any instance exists.
	/// </summary>
	private new static float testYSize;
	/// <summary>
	/// Pulled in from both measured limits so the paddle stops 58 units short of the ceiling and
	/// the floor it hit.
	/// </summary>
	private static float edgePush;
	private static SpriteAnimationSet spriteAnimSet;
	private const int ANIMS_WHITE = 0;
	private const int ANIMS_BLACK = 1;
	private const int ANIMS_MAX = 2;
	private const int STATE_INIT = 0;
	private const int STATE_CHECK_WALLS = 1;
	private const int STATE_IDLE = 2;
	public new const int objMax = 50;
	/// <summary>
	/// Copied from pos after each idle step. Nothing in this class reads it back.
	/// </summary>
	private Vec2 oldPos;
	/// <summary>
	/// Column the wall rays are cast from. It is set once in Launch, so CheckWalls measures from
	/// the spawn point, not from the current position.
	/// </summary>
	private new Vec2 startPos;
	public float playSpeed;
	private PigGameObj followObj;
	private PillBugRidingPaddle pillbugRider;
	private PillBugJoystick pillbugJoystick;
	private bool madePillbugs;
	private DelayTimer followTimer;
	/// <summary>
	/// Signed vertical speed in units per dt. Positive values move the paddle down, because the
	/// limit checks treat a larger y as lower.
	/// </summary>
	private float speedY;
	/// <summary>
	/// Absolute world y of the top travel limit; the constructor's -2048 stays in place if no
	/// ceiling ray hits.
	/// </summary>
	private float limitUpY;
	private float limitDownY;
	private float speedYMax;
	private float accY;
	private float decelY;
	private float decelYBig;
	/// <summary>
	/// Dead band around the target's y: within ±32 the paddle brakes with decelYBig instead of
	/// chasing.
	/// </summary>
	private float slowRange;
	/// <summary>
	/// Latches while the paddle rests on a limit, so BumpedTop fires once per contact, not every
	/// frame.
	/// </summary>
	private bool bumpedTopLastFrame;
	public const int EDITOR_ONLY_YUMMIES = 8;
	public const int EDITOR_CAN_ATTACK_PLAYER = 9;
	private bool onlyYummies;
	private bool canAttackPlayer;
	private DelayTimer attackPlayerTimer;
	private static string[] editorNames;

	public WallPaddle()
		: base()
	{
		this.oldPos = new Vec2();
		this.startPos = new Vec2();
		// Frame rate passed to NewAnimation for both sprites.
		this.playSpeed = 0.04166667f;
		// FindFollowBall runs each time this 300-unit timer expires in STATE_IDLE.
		this.followTimer = new DelayTimer(300f);
		// Initial fallbacks of -2048 and 2048, absolute world coordinates. CheckWalls replaces
		// them only with ray hits.
		this.limitUpY = (0f - WallPaddle.testYSize);
		this.limitDownY = WallPaddle.testYSize;
		this.speedYMax = 0.8f;
		this.accY = 0.003f;
		this.decelY = 0.0005f;
		this.decelYBig = 0.001f;
		this.slowRange = 32f;
		this.onlyYummies = true;
		// 1500-unit cooldown that starts when the paddle drops a player target for a ball. Player
		// targeting waits until it is ready again.
		this.attackPlayerTimer = new DelayTimer(1500f);
		this.cellWidth = 32;
		this.cellHeight = 80;
		this.classType = 190;
		this.collFlags = 5;
		this.classFlags |= 512;
		this.classFlags |= 8192;
		this.damageOnTouch = false;
		this.editorSinglePlacement = true;
	}

	/// <summary>
	/// Restarts currentStateTime, so the 300-unit wait in STATE_INIT counts from this call.
	/// </summary>
	public void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
	}

	/// <summary>
	/// Loads the shared sheet once; later calls do nothing while spriteAnimSet is non-null. Both
	/// entries use 32x80 cells, which matches cellWidth and cellHeight.
	/// </summary>
	public static void StaticLoad()
	{
		if (WallPaddle.spriteAnimSet == null)
		{
			WallPaddle.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 2, 64, 64);
			WallPaddle.spriteAnimSet.InitAnimData(0, true, new Point(2016, 1024), 1, 32, 80);
			WallPaddle.spriteAnimSet.InitAnimData(1, true, new Point(1984, 1024), 1, 32, 80);
		}
	}

	public override void LoadContent()
	{
		// Placeholder position. The reader overload of LaunchObj passes val.pos into Launch after
		// LoadLevelData.
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(4f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 40f;
		// The hit box is scaled by scale.x in both axes, giving half sizes of 64 by 160 at scale
		// 4.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle)
	{
		// Sets every runtime field again so a reused object starts fresh. madePillbugs is cleared
		// so the next CheckWalls spawns new helper pillbugs.
		this.Spawn();
		this.madePillbugs = false;
		this.scale.set(4f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 40f;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
		this.pos.set(spawnPos);
		this.oldPos.set(this.pos);
		this.startPos.set(spawnPos);
		this.angle = 0f;
		this.Scale(4f);
		this.currentAnimation = WallPaddle.spriteAnimSet.NewAnimation(0, this.animTimePerFrame, this.playSpeed);
		// Staggers frames across paddles: with 3 frames, successive launches get frames 0, 1, 2, 0
		// and so on.
		this.SetAnimFrame(WallPaddle.nextAnimFrame);
		WallPaddle.nextAnimFrame++;
		if (WallPaddle.nextAnimFrame >= this.currentAnimation.NumFrames())
		{
			WallPaddle.nextAnimFrame = 0;
		}
		// Sprite 0 is drawn as the body and sprite 1 as its shadow in Draw.
		this.currentAnimation.CreateSprites(2);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.currentAnimation.SetupSprite(1, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.followObj = null;
		this.pillbugRider = null;
		this.pillbugJoystick = null;
		this.bumpedTopLastFrame = false;
		this.followTimer.reset();
		// Starts ready, so a paddle with canAttackPlayer may choose a player on its first search.
		this.attackPlayerTimer.readyUp();
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		// Sends the paddle back into the initial wait, so walls are measured again 300 units after
		// each launch.
		this.SetState(WallPaddle.STATE_INIT);
	}

	public static WallPaddle LaunchObj(StringReader scanner, bool verbose)
	{
		WallPaddle val = new WallPaddle();
		val.LoadContent();
		// Both slot requests must return a non-negative index, otherwise null is returned. If the
		// first request succeeds and the second fails, the method still returns null.
		if (MidGame.CurrentLevel().GetNewPillBugObj(val) >= 0 && MidGame.CurrentLevel().GetNewEnvCollObj(val) >= 0)
		{
			val.LoadLevelData(scanner, verbose);
			val.Launch(val.pos, val.angle);
			return val;
		}
		return null;
	}

	public new static WallPaddle LaunchObj(Vec2 spawnPos, float newAngle)
	{
		WallPaddle val = new WallPaddle();
		val.LoadContent();
		if (MidGame.CurrentLevel().GetNewPillBugObj(val) >= 0 && MidGame.CurrentLevel().GetNewEnvCollObj(val) >= 0)
		{
			val.Launch(spawnPos, newAngle);
			return val;
		}
		return null;
	}

	/// <summary>
	/// Unhooks the joystick's target before the base deletion, so the joystick does not keep
	/// tracking through this paddle.
	/// </summary>
	public override void SetDeleted()
	{
		this.followObj = null;
		this.pillbugRider = null;
		if (this.pillbugJoystick != null)
		{
			this.pillbugJoystick.SetFollowObj(null);
			this.pillbugJoystick = null;
		}
		base.SetDeleted();
	}

	/// <summary>
	/// Casts three rays up and three down from the spawn column: left edge, centre and right edge,
	/// each inset 1 unit. The upper limit keeps the largest hit y, which is the nearest ceiling,
	/// and the lower limit keeps the smallest hit y, which is the nearest floor. Example: ceiling
	/// hits at 100 and 140 with a floor hit at 900 give limits of 198 and 842 after edgePush.
	/// </summary>
	private void CheckWalls()
	{
		int testCollFlags = 5;
		int ignoreCollFlags = 64;
		bool foundCeiling = false;
		float joystickX = this.startPos.x;
		// Raised so the 2048-unit rays are not culled by the default distance limit. It is set
		// back to 65536 at the end.
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
		PigGameObj.lineStartPos.set(this.startPos.x, this.startPos.y - this.hitHeightHalf - 1f);
		PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x, PigGameObj.lineStartPos.y - WallPaddle.testYSize);
		PigGameObj pigGameObj = this.currentLevel.LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testCollFlags, ignoreCollFlags, 190, 7);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0.95f);
		if (pigGameObj != null)
		{
			// Records which ray found the ceiling, so the joystick is placed above that column.
			joystickX = PigGameObj.lineStartPos.x;
			this.limitUpY = CollHelp.finalCollHit.pos.y;
			foundCeiling = true;
		}
		PigGameObj.lineStartPos.set(this.startPos.x - this.hitWidthHalf + 1f, this.startPos.y - this.hitHeightHalf - 1f);
		PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x, PigGameObj.lineStartPos.y - WallPaddle.testYSize);
		pigGameObj = this.currentLevel.LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testCollFlags, ignoreCollFlags, 190, 7);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0f);
		if (pigGameObj != null && this.limitUpY < CollHelp.finalCollHit.pos.y)
		{
			joystickX = PigGameObj.lineStartPos.x;
			this.limitUpY = CollHelp.finalCollHit.pos.y;
			foundCeiling = true;
		}
		PigGameObj.lineStartPos.set(this.startPos.x + this.hitWidthHalf - 1f, this.startPos.y - this.hitHeightHalf - 1f);
		PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x, PigGameObj.lineStartPos.y - WallPaddle.testYSize);
		pigGameObj = this.currentLevel.LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testCollFlags, ignoreCollFlags, 190, 7);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0.5f);
		if (pigGameObj != null && this.limitUpY < CollHelp.finalCollHit.pos.y)
		{
			joystickX = PigGameObj.lineStartPos.x;
			this.limitUpY = CollHelp.finalCollHit.pos.y;
			foundCeiling = true;
		}
		// The joystick goes 42 units above the ceiling hit. Any decor found at its exact position
		// is deleted.
		if (foundCeiling && !this.madePillbugs)
		{
			PigGameObj.scrapVec1.set(joystickX, this.limitUpY - 42f);
			this.pillbugJoystick = PillBugJoystick.LaunchObj(PigGameObj.scrapVec1);
			if (this.pillbugJoystick != null)
			{
				this.pillbugJoystick.myPaddle = this;
				pigGameObj = MidGame.CurrentLevel().LineHitDecor(this.pillbugJoystick.pos, this.pillbugJoystick.pos, 72, 69);
				if (pigGameObj != null && !pigGameObj.Deleted())
				{
					pigGameObj.SetDeleted();
				}
			}
		}
		// The rider spawns even when no ceiling was found.
		if (!this.madePillbugs)
		{
			PillBugRidingPaddle pillBugRidingPaddle = PillBugRidingPaddle.LaunchObj(this.pos);
			if (pillBugRidingPaddle != null)
			{
				this.pillbugRider = pillBugRidingPaddle;
				pillBugRidingPaddle.myPaddle = this;
			}
		}
		// Set after the spawn attempts whether they succeeded or not, so a later CheckWalls during
		// this launch spawns nothing.
		this.madePillbugs = true;
		PigGameObj.lineStartPos.set(this.startPos.x - this.hitWidthHalf + 1f, this.startPos.y + this.hitHeightHalf + 1f);
		PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x, PigGameObj.lineStartPos.y + WallPaddle.testYSize);
		pigGameObj = this.currentLevel.LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testCollFlags, ignoreCollFlags, 190, 7);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0f, 0f);
		if (pigGameObj != null)
		{
			this.limitDownY = CollHelp.finalCollHit.pos.y;
		}
		PigGameObj.lineStartPos.set(this.startPos.x + this.hitWidthHalf - 1f, this.startPos.y + this.hitHeightHalf + 1f);
		PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x, PigGameObj.lineStartPos.y + WallPaddle.testYSize);
		pigGameObj = this.currentLevel.LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testCollFlags, ignoreCollFlags, 190, 7);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0f, 0.5f);
		if (pigGameObj != null && this.limitDownY > CollHelp.finalCollHit.pos.y)
		{
			this.limitDownY = CollHelp.finalCollHit.pos.y;
		}
		PigGameObj.lineStartPos.set(this.startPos.x, this.startPos.y + this.hitHeightHalf + 1f);
		PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x, PigGameObj.lineStartPos.y + WallPaddle.testYSize);
		pigGameObj = this.currentLevel.LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testCollFlags, ignoreCollFlags, 190, 7);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 0f, 0.95f);
		if (pigGameObj != null && this.limitDownY > CollHelp.finalCollHit.pos.y)
		{
			this.limitDownY = CollHelp.finalCollHit.pos.y;
		}
		// Shrinks the range from both ends. If no ceiling was hit, this moves the fallback from
		// -2048 to -1990.
		this.limitUpY += WallPaddle.edgePush;
		this.limitDownY -= WallPaddle.edgePush;
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
	}

	private void CheckWallsActive()
	{
		int testCollFlags = 5;
		float edgeGap = 16f;
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
		PigGameObj.lineStartPos.set(this.pos.x - this.hitWidthHalf + 1f, this.pos.y - this.hitHeightHalf - edgeGap);
		PigGameObj.lineEndPos.set(this.pos.x + this.hitWidthHalf - 1f, this.pos.y - this.hitHeightHalf - edgeGap);
		PigGameObj pigGameObj = this.currentLevel.LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testCollFlags, 190, -1, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0.95f);
		if (pigGameObj != null)
		{
			this.DamageWall(pigGameObj);
		}
		PigGameObj.lineStartPos.set(this.pos.x - this.hitWidthHalf + 1f, this.pos.y + this.hitHeightHalf + edgeGap);
		PigGameObj.lineEndPos.set(this.pos.x + this.hitWidthHalf - 1f, this.pos.y + this.hitHeightHalf + edgeGap);
		pigGameObj = this.currentLevel.LineHitWallObjs4(PigGameObj.lineStartPos, PigGameObj.lineEndPos, testCollFlags, 190, -1, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1f, 1f, 0.95f);
		if (pigGameObj != null)
		{
			this.DamageWall(pigGameObj);
		}
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
	}

	/// <summary>
	/// Empty override: the paddle ignores burning.
	/// </summary>
	public override void BurnMe()
	{
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	/// <summary>
	/// Reports success without changing any state.
	/// </summary>
	public override bool SetClean()
	{
		return true;
	}

	/// <summary>
	/// Casts from 48 below the joystick to the target. When no joystick exists, the cast starts 48
	/// below the paddle centre instead. FindFollowBall calls it only after CheckWalls has run.
	/// </summary>
	protected override bool testLOS(Vec2 testPos)
	{
		// The line to a target may run up to 2048 units, so the culling distance is raised for
		// this cast and reset right after it.
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 4194304f;
		PigGameObj.lineStartPos.set(this.pillbugJoystick != null ? this.pillbugJoystick.pos : this.pos);
		PigGameObj.lineStartPos.y += 48f;
		PigGameObj.lineEndPos.set(testPos);
		// A hit returns false, so any wall matching flag 1, other than those excluded by 64 or
		// this class type, blocks line of sight.
		PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 64, this.classType);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.3f, 1f, 0.3f);
		if (pigGameObj != null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The paddle's motion is never altered by ball collisions; it moves only through its own
	/// Update.
	/// </summary>
	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		return false;
	}

	public override bool BallBumpedDetail(CollHit collHit, BallObj bumpBall)
	{
		// A ball whose contact starts inside the paddle is sent out of bounds, not pushed out.
		if (collHit.startInside)
		{
			bumpBall.OutOfBounds();
		}
		return !this.collOn;
	}

	/// <summary>
	/// Picks the nearest moving ball within 2048 units that has collision on, is suckable, is not
	/// deleted, passes the yummy or class filter and has line of sight. A player replaces it only
	/// if noticeably closer. Example: with no ball, the limit is 4194304 minus 262144, so the
	/// player must be within about 1983 units. With a ball at 1000 units, the player must be within
	/// about 859 units.
	/// </summary>
	private void FindFollowBall()
	{
		// Kept so the attack cooldown can restart when the paddle switches from a player to a
		// ball.
		bool wasFollowingPlayer = false;
		if (this.followObj != null)
		{
			wasFollowingPlayer = this.followObj.isPlayer();
		}
		// Cleared first, so the paddle stops chasing if nothing qualifies in this search.
		this.followObj = null;
		LevelObj levelObj = MidGame.CurrentLevel();
		float maxDistance = 2048f;
		float closestDistanceSq = maxDistance * maxDistance;
		for (int i = 0; i < levelObj.ballListMovingCurr; i++)
		{
			BallObj ballObj = levelObj.ballListMoving[i];
			if (ballObj != null && ballObj.CollOn() && ballObj.suckableBall && !ballObj.Deleted())
			{
				bool isCandidate = false;
				// With onlyYummies set, only balls with classFlags bit 0x20000 qualify. Otherwise
				// every class except 816 qualifies.
				if (this.onlyYummies)
				{
					if ((ballObj.classFlags & 0x20000) != 0)
					{
						isCandidate = true;
					}
				}
				else if (ballObj.classType != 816)
				{
					isCandidate = true;
				}
				if (isCandidate)
				{
					float distanceSq = Vec2.distanceSquared(this.pos, ballObj.pos);
					// Distance is checked before testLOS, so the ray is cast only for candidates
					// closer than the best so far.
					if (distanceSq < closestDistanceSq && this.testLOS(ballObj.pos))
					{
						if (wasFollowingPlayer)
						{
							this.attackPlayerTimer.reset();
						}
						closestDistanceSq = distanceSq;
						this.followObj = ballObj;
					}
				}
			}
		}
		if (this.canAttackPlayer && this.attackPlayerTimer.isReady())
		{
			Player player = MidGame.ClosestCurrentPlayer(this.pos);
			float playerMarginSq = 512f;
			playerMarginSq *= playerMarginSq;
			float playerDistanceSq = Vec2.distanceSquared(this.pos, player.pos);
			// 512 squared is subtracted from the best ball's squared distance, so a player must
			// beat the ball by a margin.
			if (playerDistanceSq < closestDistanceSq - playerMarginSq && this.testLOS(player.pos))
			{
				this.followObj = player;
			}
		}
		// The joystick mirrors the new target, and gets null when nothing was found.
		if (this.pillbugJoystick != null)
		{
			this.pillbugJoystick.SetFollowObj(this.followObj);
		}
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
	}

	/// <summary>
	/// Returns 1 when moving down, -1 when moving up, and 0 when |speedY| is at most 0.01.
	/// </summary>
	public int MovingDirection()
	{
		float deadZone = 0.01f;
		if (this.speedY > deadZone)
		{
			return 1;
		}
		if (this.speedY < 0f - deadZone)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Halves the paddle's speed and pushes the ball by a unit vector pointing from the paddle
	/// centre to the ball. Zeroing vel does not stop the paddle, which moves only through speedY.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		this.speedY *= 0.5f;
		PigGameObj.scrapVec1.set(otherBallObj.pos);
		PigGameObj.scrapVec1.subtract(this.pos);
		PigGameObj.scrapVec1.normalize();
		otherBallObj.SetStateHitHard();
		otherBallObj.AddExternalVelocity(PigGameObj.scrapVec1);
		this.vel.setZero();
	}

	/// <summary>
	/// Applies the same response as BallHit, and returns true to report the bump as handled.
	/// </summary>
	public override bool BallBumped(BallObj ballObj)
	{
		this.speedY *= 0.5f;
		PigGameObj.scrapVec1.set(ballObj.pos);
		PigGameObj.scrapVec1.subtract(this.pos);
		PigGameObj.scrapVec1.normalize();
		ballObj.SetStateHitHard();
		ballObj.AddExternalVelocity(PigGameObj.scrapVec1);
		this.vel.setZero();
		return true;
	}

	public override bool PlayerStuckInMe()
	{
		this.ignoringPlayer = true;
		this.ignorePlayerTimer.reset();
		return true;
	}

	/// <summary>
	/// Skips every test while ignoringPlayer is set. Otherwise it nudges each overlapping player 3
	/// units directly away from the paddle centre per call. A player whose centre is inside the box
	/// also sets ignoringPlayer, which cuts the tests short from the next call on.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		if (this.ignoringPlayer)
		{
			return;
		}
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && this.CanCheckPlayerColl(player) && !player.Deleted())
			{
				if (CollHelp.RectCircleHit(this.pos, this.hitWidthHalf, this.hitHeightHalf, 0f, player.pos, player.hitWidthHalf, fullInfo: true))
				{
					PigGameObj.scrapVec1.set(player.pos);
					PigGameObj.scrapVec1.subtract(this.pos);
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(3f);
					PigGameObj.scrapVec2.set(player.pos);
					PigGameObj.scrapVec2.add(PigGameObj.scrapVec1);
					player.Pos(PigGameObj.scrapVec2);
				}
				if (CollHelp.PointRectHit(player.pos, this.pos, new Vec2(this.hitWidthHalf, this.hitHeightHalf), CollHelp.resultCollHit))
				{
					this.PlayerStuckInMe();
				}
			}
		}
	}

	/// <summary>
	/// The paddle's own rider is ignored. A pillbug of class 82 is knocked, and any other pillbug
	/// takes 1 damage of type 64 in the direction from the other pillbug toward the paddle.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if (otherPillbug != this.pillbugRider)
		{
			this.lastHitPillBug = otherPillbug;
			PigGameObj.scrapVec1.set(this.pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);
			// Coincident centres give a zero direction, so a random vector of length up to 1 is
			// used in its place.
			if (PigGameObj.scrapVec1.isZero())
			{
				MathHelp.RandVector2Max(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
			}
			if (otherPillbug.classType == 82)
			{
				this.KnockPbof((PillBugOnFoot)otherPillbug);
				return;
			}
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damager = this;
			DamageInfo.staticDamage.damageType = 64;
			otherPillbug.DamageHit(DamageInfo.staticDamage);
		}
	}

	/// <summary>
	/// Knock direction is the vector from the pillbug toward the paddle plus random jitter of
	/// length up to 1, normalised. Its strength is 0.1 to 0.2; for example, a roll of 0.5 gives
	/// 0.15.
	/// </summary>
	public void KnockPbof(PillBugOnFoot passedPbof)
	{
		PigGameObj.scrapVec1.set(this.pos);
		PigGameObj.scrapVec1.subtract(passedPbof.pos);
		if (PigGameObj.scrapVec1.isZero())
		{
			MathHelp.RandVector2Max(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
		}
		MathHelp.RandVector2Max(PigGameObj.scrapVec2, CalnoLioBase.Rand, 1f);
		PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
		PigGameObj.scrapVec1.normalize();
		PigGameObj.scrapVec1.multiply((float)CalnoLioBase.Rand.NextDouble() * 0.1f + 0.1f);
		passedPbof.KnockMeUp(PigGameObj.scrapVec1);
	}

	/// <summary>
	/// Forwards the bump to a live rider. A deleted rider is dropped, so later bumps skip it.
	/// </summary>
	private void BumpedTop(bool topSide)
	{
		if (this.pillbugRider != null && !this.pillbugRider.Deleted())
		{
			this.pillbugRider.BumpedEdge(topSide);
		}
		else
		{
			this.pillbugRider = null;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// lm scales the frame step for every timer and for movement.
		float dt = frameTime.GetStep() * this.lm;
		if (!PigGameBase.editorActive)
		{
			this.currentStateTime += dt;
			switch (this.currentState)
			{
			// Waits 300 units before the first wall scan. If canAttackPlayer is set, it switches
			// to animation 1.
			case WallPaddle.STATE_INIT:
				if (this.currentStateTime > 300f)
				{
					this.CheckWalls();
					if (this.canAttackPlayer)
					{
						this.PlayAnim(1, 1f);
					}
					this.SetState(WallPaddle.STATE_IDLE);
				}
				break;
			case WallPaddle.STATE_IDLE:
				if (PigGameBase.staticGame.LevelGameplayRunning())
				{
					this.followTimer.update(dt);
					this.attackPlayerTimer.update(dt);
					if (this.followTimer.isReady())
					{
						this.followTimer.reset();
						this.FindFollowBall();
					}
					this.CheckWallsActive();
					if (this.followObj != null)
					{
						PigGameBase.debugDraw.DrawLine(this.pos, this.followObj.pos, 1f, 0f, 0.95f);
						// The paddle accelerates down when it is more than slowRange above the
						// target, and up when more than slowRange below it. Acceleration stops
						// near the matching limit, but any existing speed is kept.
						if (this.pos.y < this.followObj.pos.y - this.slowRange)
						{
							if (this.pos.y < this.limitDownY - this.hitHeightHalf)
							{
								this.speedY = MathHelp.AccLimit(this.speedYMax, this.speedY, dt, this.accY);
							}
						}
						else if (this.pos.y > this.followObj.pos.y + this.slowRange)
						{
							if (this.pos.y > this.limitUpY + this.hitHeightHalf)
							{
								this.speedY = MathHelp.AccLimit(this.speedYMax, this.speedY, dt, 0f - this.accY);
							}
						}
						else
						{
							this.speedY = MathHelp.Decel(this.speedY, dt, this.decelYBig);
						}
					}
					else
					{
						this.speedY = MathHelp.Decel(this.speedY, dt, this.decelY);
					}
					// Example: limitDownY 1000 with hitHeightHalf 160 clamps pos.y to 840 and
					// zeroes speedY.
					this.pos.y += this.speedY * dt;
					if (this.pos.y + this.hitHeightHalf > this.limitDownY)
					{
						this.speedY = 0f;
						this.pos.y = this.limitDownY - this.hitHeightHalf;
						if (!this.bumpedTopLastFrame)
						{
							this.BumpedTop(topSide: false);
						}
						this.bumpedTopLastFrame = true;
					}
					else if (this.pos.y - this.hitHeightHalf < this.limitUpY)
					{
						this.speedY = 0f;
						this.pos.y = this.limitUpY + this.hitHeightHalf;
						if (!this.bumpedTopLastFrame)
						{
							this.BumpedTop(topSide: true);
						}
						this.bumpedTopLastFrame = true;
					}
					else
					{
						this.bumpedTopLastFrame = false;
					}
					this.oldPos.set(this.pos);
				}
				break;
			}
			// The collision rectangle is rebuilt every frame outside the editor, even during the
			// initial wait.
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtentsNoAngle();
		}
	}

	public override void Draw()
	{
		// The shadow is drawn first so the body, sprite 0, covers it.
		this.DrawSpriteAnimationCameraShadow(1, this.currentAnimation, PigGameObj.shadowOfsExtraHigh);
		this.DrawSpriteAnimationCamera(0, this.currentAnimation);
	}

	/// <summary>
	/// Writes onlyYummies, then canAttackPlayer, each under its editorNames label. LoadLevelData
	/// reads them back in this order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, WallPaddle.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.onlyYummies);
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose(saveStr, WallPaddle.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.canAttackPlayer);
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.onlyYummies = PigGameObj.LoadBoolean(scanner);
		// Files older than version 61 lack the second flag, so canAttackPlayer keeps its current
		// value.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 61)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.canAttackPlayer = PigGameObj.LoadBoolean(scanner);
		}
	}

	/// <summary>
	/// Adds two boolean boxes at the current PigGameObj.infoIndex and advances it by two. The fixed
	/// slots 8 and 9 used by the update and edit methods line up only when the index is 8 on entry.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, WallPaddle.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, WallPaddle.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Slots 8 and 9 match EDITOR_ONLY_YUMMIES and EDITOR_CAN_ATTACK_PLAYER.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.onlyYummies);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], this.canAttackPlayer);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			this.onlyYummies = inputButton.GetBoolean();
			break;
		case 9:
			this.canAttackPlayer = inputButton.GetBoolean();
			break;
		}
	}

	/// <summary>
	/// Beyond the base copy, only the two editor flags are copied. Runtime state comes from Launch.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		WallPaddle wallPaddle = (WallPaddle)src;
		this.onlyYummies = wallPaddle.onlyYummies;
		this.canAttackPlayer = wallPaddle.canAttackPlayer;
	}

	static WallPaddle()
	{
		WallPaddle.nextAnimFrame = 0;
		WallPaddle.testYSize = 2048f;
		WallPaddle.edgePush = 58f;
		WallPaddle.spriteAnimSet = null;
		// Order matches the save, load and info box order: only yummies first, then attacks
		// player.
		WallPaddle.editorNames = new string[2] { "Only Yummies", "Attacks Player" };
	}
}
