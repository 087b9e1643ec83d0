/*
 * Pooled ghost enemy for the main campaign that drifts toward the nearest player, steals a ball
 * from a ghosting player and throws it back out from the nearest ghost wall block. StaticLoad must
 * run first: it builds a game pool and an editor pool of objMax instances each and marks them all
 * deleted, and LaunchObj then reuses a deleted slot from whichever pool matches the editor flag.
 * Each Update advances a bob and a fading trail, moves by velocity and runs a state machine: idle,
 * attack, grab, throw, then back to idle. DrawGhost paints the trail copies, the shadow and the
 * bobbing body.
 */
using UnityEngine;
using System;
using System.IO;

public sealed class PillBugGhost : PillBugBase {
	// the story campaign, the only one that launches ghosts
	static class GameCampaign {
		/// <summary>
		/// LaunchObj compares MidGame.gameCampaign against this, so no ghost is launched in any
		/// other campaign.
		/// </summary>
		public const MidGame.GAME_CAMPAIGN Main = MidGame.GAME_CAMPAIGN.MAIN;
	}
	protected const int ANIMS_IDLE = 0;
	protected const int ANIMS_MOVING = 1;
	protected const int ANIMS_GRAB = 2;
	protected const int ANIMS_THROW = 3;
	protected const int ANIMS_SHADOW = 4;
	protected const int ANIMS_MAX = 5;
	/// <summary>
	/// Taken from anims in LoadContent and updated every frame in Update, whatever the current body
	/// animation is.
	/// </summary>
	private SpriteAnim shadowAnim;
	protected static SpriteSheet spriteSheet = null;
	protected static SpriteAnimShared[] spriteAnimShared = null;
	/// <summary>
	/// Shared with PillBugOnFoot. LookAtPlayer flips the sign of the x scale to mirror the sprite.
	/// </summary>
	protected static float defaultScale = PillBugOnFoot.defaultScale;
	public const int objMax = 50;
	/// <summary>
	/// Points at either objListGame or objListEditor, depending on the last StaticLoad or LaunchObj
	/// call.
	/// </summary>
	public static PillBugGhost[] objList;
	private static PillBugGhost[] objListGame;
	private static PillBugGhost[] objListEditor;
	/// <summary>
	/// Angular rate of the bob: bobY = sin(0.006 * t), so one full cycle takes about 1047 time
	/// units and bobY stays in [-1, 1].
	/// </summary>
	private static float bobTimeMod = 0.006f;
	/// <summary>
	/// The body and trail are drawn 32 units above pos, while the shadow is drawn at pos plus
	/// shadowOfs.
	/// </summary>
	private static Vec2 bodyOfs = new Vec2(0.0f, -32f);
	/// <summary>
	/// Idle ghosts switch to attack once the target is closer than this. EditorDraw also draws it
	/// as a circle.
	/// </summary>
	private static float wakeupDist = 512f;
	/// <summary>
	/// Idle ghosts wait this long after entering idle before they look for a player.
	/// </summary>
	private static float minIdleTime = 2000f;
	public float playSpeed = 1f;
	private bool threwBall = false;
	private bool didSwipe = false;
	private float bobY = 15f;
	/// <summary>
	/// Scales bobY, so the body rises and falls by up to 3 units.
	/// </summary>
	private float bobYMod = 3f;
	private float bobTime = 0.0f;
	/// <summary>
	/// Nearest WallGhostBlock found on entering STATE_ATTACK_PLAYER. The ghost warps to it before
	/// throwing.
	/// </summary>
	private WallGhostBlock closeGhostBlock = null;
	private float attractSpeed = 0.2f;
	/// <summary>
	/// Length of the warp toward closeGhostBlock. The throw cannot happen before this much state
	/// time has passed.
	/// </summary>
	private float warpTime = 500f;
	/// <summary>
	/// Six past body positions. Index 0 is the newest and is drawn with the highest alpha.
	/// </summary>
	private Vec2[] ghostTrailPos = new Vec2[6];
	/// <summary>
	/// Every 150 time units the trail shifts one slot, so six slots span about 900 time units of
	/// motion.
	/// </summary>
	private DelayTimer ghostTrailTimer = new DelayTimer(150f);

	public PillBugGhost() {
		this.classType = 143;
		this.classFlags = 1024;
		this.collFlags = 2048;
		this.collHitFlags = 1;
		this.anims = new SpriteAnim[PillBugGhost.ANIMS_MAX];
		// This static array is replaced by every constructor call, and InitAnim fills it with the
		// shared data of the most recent instance.
		PillBugGhost.spriteAnimShared = new SpriteAnimShared[PillBugGhost.ANIMS_MAX];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.flySpeed = 0.2f;
		// Filled here so Launch and Update can call set() on the trail slots without allocating.
		for (int index = 0; index < this.ghostTrailPos.Length; ++index)
			this.ghostTrailPos[index] = new Vec2(0.0f, 0.0f);
	}

	public override void SetState(int newState) {
		base.SetState(newState);
		switch (this.currentState) {
			case STATE_IDLE:
				this.CollOn(true);
				this.PlayAnim();
				break;
			// Entered on the grab. Clearing threwBall and didSwipe re-arms the one-shot swipe
			// sound and ball throw for this cycle, and turning collision off keeps the player from
			// being hit again mid-grab.
			case STATE_PLAYER_HIT:
				this.threwBall = false;
				this.didSwipe = false;
				this.CollOn(false);
				this.PlayAnim(PillBugGhost.ANIMS_GRAB, this.playSpeed);
				this.vel.set(0.0f);
				break;
			case STATE_ATTACK:
				this.CollOn(true);
				this.PlayAnim(PillBugGhost.ANIMS_MOVING, this.playSpeed);
				break;
			// Picks the closest live WallGhostBlock by straight-line distance. It stays null when
			// none exists, and then Update skips the warp.
			case STATE_ATTACK_PLAYER:
				this.PlayAnim(PillBugGhost.ANIMS_THROW, this.playSpeed);
				this.vel.set(0.0f);
				this.closeGhostBlock = null;
				float closestDist = 99999f;
				for (int index = 0; index < WallGhostBlock.objList.Length; ++index) {
					WallGhostBlock objWall = WallGhostBlock.objList[index];
					if (objWall != null && !objWall.Deleted()) {
						float blockDist = objWall.pos.distance(this.pos);
						if (blockDist < closestDist) {
							closestDist = blockDist;
							this.closeGhostBlock = objWall;
						}
					}
				}
				break;
		}
	}

	public override void LoadContent() {
		int cellSize = 32;
		int frameX = 12;
		int frameY = 18;
		// Sheet cells are 32x32. Idle is one frame at (12,18). Moving starts at (13,18) because of
		// the pre-increment and runs two frames, and the shadow sits at 13 + 2 = 15 on the same
		// row.
		this.InitAnim(PillBugGhost.ANIMS_IDLE, true, cellSize, cellSize, new Point(frameX, frameY), 1);
		this.InitAnim(PillBugGhost.ANIMS_MOVING, true, cellSize, cellSize, new Point(++frameX, frameY), 2);
		int newAnimIndex = PillBugGhost.ANIMS_SHADOW;
		frameX = frameX + 2;
		Point newStartFrame = new Point(frameX, frameY);
		this.InitAnim(newAnimIndex, true, cellSize, cellSize, newStartFrame, 1);
		// Grab and throw are non-looping two-frame clips on row 19, at columns 12 and 14. Update
		// waits on AnimDone for both of them.
		frameX = 12;
		frameY = 19;
		this.InitAnim(PillBugGhost.ANIMS_GRAB, false, cellSize, cellSize, new Point(frameX, frameY), 2);
		frameX = 14;
		frameY = 19;
		this.InitAnim(PillBugGhost.ANIMS_THROW, false, cellSize, cellSize, new Point(frameX, frameY), 2);
		// The shadow animation is kept apart from currentAnim so that it plays alongside whichever
		// body clip is active.
		this.shadowAnim = this.anims[PillBugGhost.ANIMS_SHADOW];
		this.shadowAnim.PlayAnim(this.playSpeed);
		this.PlayAnim(PillBugGhost.ANIMS_IDLE, this.playSpeed);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.Scale(PillBugGhost.defaultScale);
		this.origin.set(0.5f);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
		// cellSize is passed as both rowEnd and columnEnd. The new shared data is stored back so
		// later instances reuse it.
		this.anims[newAnimIndex] = new SpriteAnim(PillBugGhost.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, PillBugGhost.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		PillBugGhost.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public static void StaticLoad() {
		// The sprite sheet and both pools are built only once. Later calls just mark every
		// instance deleted again.
		if (PillBugGhost.spriteSheet == null)
			PillBugGhost.spriteSheet = new SpriteSheet("data/playeranims.png");
		if (PillBugGhost.objListGame == null) {
			PillBugGhost.objListGame = new PillBugGhost[PillBugGhost.objMax];
			for (int index = 0; index < PillBugGhost.objListGame.Length; ++index) {
				PillBugGhost.objListGame[index] = new PillBugGhost();
				PillBugGhost.objListGame[index].LoadContent();
			}
			PillBugGhost.objListEditor = new PillBugGhost[PillBugGhost.objMax];
			for (int index = 0; index < PillBugGhost.objListEditor.Length; ++index) {
				PillBugGhost.objListEditor[index] = new PillBugGhost();
				PillBugGhost.objListEditor[index].LoadContent();
			}
		}
		// Every instance of both pools is deleted. objList is left pointing at the editor pool
		// until the next LaunchObj call.
		PillBugGhost.objList = PillBugGhost.objListGame;
		for (int index = 0; index < PillBugGhost.objList.Length; ++index)
			PillBugGhost.objList[index].SetDeleted();
		PillBugGhost.objList = PillBugGhost.objListEditor;
		for (int index = 0; index < PillBugGhost.objList.Length; ++index)
			PillBugGhost.objList[index].SetDeleted();
	}

	public override void SetDeleted() {
		base.SetDeleted();
		this.closeGhostBlock = null;
	}

	public static PillBugGhost LaunchObj(Vec2 newSpawnPos) {
		// The pool is chosen by the editor flag. A slot is taken only if it is free, the campaign
		// is Main and the current level's GetNewPillBugObj returns zero or more for it. Otherwise
		// the next slot is tried, and null is returned when every slot fails.
		if (PigGameBase.editorActive)
			PillBugGhost.objList = PillBugGhost.objListEditor;
		else
			PillBugGhost.objList = PillBugGhost.objListGame;
		for (int index = 0; index < PillBugGhost.objList.Length; ++index) {
			if (PillBugGhost.objList[index].Deleted() && MidGame.gameCampaign == GameCampaign.Main && MidGame.CurrentLevel().GetNewPillBugObj(PillBugGhost.objList[index]) >= 0) {
				PillBugGhost.objList[index].Launch(newSpawnPos);
				return PillBugGhost.objList[index];
			}
		}
		return null;
	}

	/// <summary>
	/// The level-file path always uses the game pool. LoadLevelData reads the position from the
	/// scanner, and Launch then reapplies that same pos.
	/// </summary>
	public static PillBugGhost LaunchObj(StringReader scanner, bool verbose) {
		PillBugGhost.objList = PillBugGhost.objListGame;
		for (int index = 0; index < PillBugGhost.objList.Length; ++index) {
			if (PillBugGhost.objList[index].Deleted() && MidGame.gameCampaign == GameCampaign.Main && MidGame.CurrentLevel().GetNewPillBugObj(PillBugGhost.objList[index]) >= 0) {
				PillBugGhost.objList[index].LoadLevelData(scanner, verbose);
				PillBugGhost.objList[index].Launch(PillBugGhost.objList[index].pos);
				return PillBugGhost.objList[index];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos) {
		// Launch resets position, trail, collision bookkeeping and velocity. Outside the editor it
		// enters STATE_IDLE, and in the editor it only plays the idle animation.
		this.specialAttribute = 20;
		this.Spawn();
		this.partType = -1;
		this.pos.set(newPos);
		for (int index = 0; index < this.ghostTrailPos.Length; ++index)
			this.ghostTrailPos[index].set(this.pos);
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		this.closeGhostBlock = null;
		this.lastHitPillBug = null;
		this.CollOn(true);
		this.vel.set(0.0f);
		this.kh.set(this.pos);
		this.lastSpawnPos.set(this.pos);
		this.oldVel.set(this.vel);
		if (!PigGameBase.editorActive) {
			for (int tries = 0; this.angle < 0.0f && tries < 10; ++tries)
				this.angle += 360f;
			this.SetState(STATE_IDLE);
		}
		else
			this.PlayAnim(0, this.playSpeed);
		this.angle = 0.0f;
	}

	public override bool CanCheckPlayerColl(Player playerObj) {
		// Player collision is checked only while the player is ghosting and holds at least one
		// ball, and never during the grab or throw states.
		if (playerObj.IsGhosting() && this.currentState != STATE_PLAYER_HIT && this.currentState != STATE_ATTACK_PLAYER && playerObj.ballCount > 0)
			return true;
		return false;
	}

	public override void PlayerTouchDidDamage(Player playerObj, Vec2 normalVec) {
		if (!playerObj.IsGhosting() || playerObj.ballCount <= 0)
			return;
		// This runs only while the player is ghosting with a ball left, which matches the
		// condition in CanCheckPlayerColl.
		playerObj.BallStolenByGhost();
	}

	public override void BallTest(BallObj otherBallObj) {
	}

	public override void HitWallBounce(CollHit collHit) {
		// A factor of 0.05 makes the ghost lose almost all speed along the wall normal on a
		// bounce.
		collHit.bounceBallFactor = 0.05f;
		if (!this.hadWallCollision) {
			// Starting inside a wall for the first time reflects velocity from the kh position. On
			// repeated hits, or after a player collision, pos and velocity are restored to kh and
			// oldVel instead.
			if (collHit.startInside) {
				if (this.stuckInsideSameCount == 0 && !this.hadPlayerCollision) {
					++this.stuckInsideSameCount;
					this.pos.set(this.kh);
					MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceBallFactor, collHit.frictionBall);
				}
				else {
					this.pos.set(this.kh);
					this.vel.set(this.oldVel);
				}
			}
			else {
				// Moves the ghost back by the difference between the contact point and lineEndPos,
				// reflects the velocity and then adds the normal to step off the surface.
				PigGameObj.pushVec.set(collHit.pos);
				PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
				this.pos.add(PigGameObj.pushVec);
				MathHelp.ReflectVector(this.vel, collHit.normal, this.vel, collHit.bounceBallFactor, collHit.frictionBall);
				this.pos.add(collHit.normal);
			}
		}
		else
			this.pos.set(this.kh);
		this.UpdateCollExtents();
		this.hadWallCollision = true;
	}

	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr) {
	}

	private void LookAtPlayer() {
		if (this.targetPlayer == null)
			return;
		PigGameObj.scrapVec1.set(this.targetPlayer.getTargetingPos());
		PigGameObj.scrapVec1.subtract(this.pos);
		if (PigGameObj.scrapVec1.x < 0.0f)
			this.Scale(-PillBugGhost.defaultScale, PillBugGhost.defaultScale);
		else
			this.Scale(PillBugGhost.defaultScale, PillBugGhost.defaultScale);
	}

	public override void Update(FrameTime frameTime) {
		// Shadow and bob advance even in the editor and when gameplay is not running. The trail,
		// movement and state logic stop once LevelGameplayRunning is false.
		float floatTime = frameTime.GetStepPlayer();
		this.shadowAnim.Update(frameTime);
		this.bobTime += floatTime;
		this.bobY = Mathf.Sin(PillBugGhost.bobTimeMod * this.bobTime);
		if (!PigGameBase.editorActive)
			base.Update(frameTime);
		if (!PigGameBase.staticGame.LevelGameplayRunning())
			return;
		this.ghostTrailTimer.update(floatTime);
		if (this.ghostTrailTimer.isReady()) {
			this.ghostTrailTimer.reset();
			// The trail shifts from the tail toward index 0, then records the current body
			// position including the bob, which is where DrawGhost draws the body.
			for (int index = this.ghostTrailPos.Length - 1; index > 0; --index)
				this.ghostTrailPos[index].set(this.ghostTrailPos[index - 1]);
			this.ghostTrailPos[0].set(this.pos);
			this.ghostTrailPos[0].y += PillBugGhost.bodyOfs.y;
			this.ghostTrailPos[0].y -= this.bobY * this.bobYMod;
		}
		// The value from before this frame's advance is kept so the warp branch can spot the
		// single frame where state time crosses warpTime.
		float currentStateTime = this.currentStateTime;
		this.currentStateTime += floatTime;
		this.currSpeed = this.vel.length();
		this.currentStateTime += floatTime;
		// hadWallCollision still holds the last frame's result here. kh and oldVel are refreshed
		// only when the ghost is not stuck, which gives HitWallBounce a position and velocity to
		// restore.
		if (!this.hadWallCollision)
			this.stuckInsideSameCount = 0;
		if (this.stuckInsideSameCount == 0) {
			if (!this.hadWallCollision)
				this.kh.set(this.pos);
			this.oldVel.set(this.vel);
		}
		this.hadWallCollision = false;
		this.hadPlayerCollision = false;
		this.pos.add(floatTime * this.vel.x, floatTime * this.vel.y);
		if (PigGameBase.editorActive)
			return;
		switch (this.currentState) {
			case STATE_IDLE:
				// After minIdleTime the ghost re-acquires the closest player when its target is
				// missing or deleted, faces it, and switches to attack within 512 units.
				if (this.currentStateTime > PillBugGhost.minIdleTime) {
					if (this.targetPlayer == null || this.targetPlayer.Deleted())
						this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
					this.LookAtPlayer();
					PigGameObj.scrapVec1.set(this.targetPlayer.getTargetingPos());
					PigGameObj.scrapVec1.subtract(this.pos);
					if (PigGameObj.scrapVec1.length() < PillBugGhost.wakeupDist) {
						this.SetState(STATE_ATTACK);
						break;
					}
					break;
				}
				else
					break;
			case STATE_PLAYER_HIT:
				// The swipe sound plays once, on frame 1 of the grab clip. The switch to the throw
				// state waits for the clip to finish.
				if (!this.didSwipe && this.currentAnim.CurrentFrame() == 1) {
					PigGameObj.PlaySound(MidGame.GHOST_SWIPE_SOUND);
					this.didSwipe = true;
				}
				if (this.AnimDone()) {
					this.SetState(STATE_ATTACK_PLAYER);
					break;
				}
				break;
			case STATE_ATTACK:
				if (this.targetPlayer == null || this.targetPlayer.Deleted())
					this.targetPlayer = MidGame.ClosestCurrentPlayer(this.pos);
				this.LookAtPlayer();
				PigGameObj.scrapVec1.set(this.targetPlayer.getTargetingPos());
				PigGameObj.scrapVec1.subtract(this.pos);
				// Velocity gains attractSpeed * Time.deltaTime toward the target each frame and is
				// then clamped to flySpeed (0.2). For example, a velocity of length 0.3 is
				// rescaled to 0.2 with its direction kept.
				if (!PigGameObj.scrapVec1.isZero()) {
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(this.attractSpeed * Time.deltaTime);
					this.vel.add(PigGameObj.scrapVec1);
					this.currSpeed = this.vel.length();
				}
				if (this.currSpeed > this.flySpeed) {
					this.currSpeed = this.flySpeed;
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
					break;
				}
				break;
			case STATE_ATTACK_PLAYER:
				if (this.closeGhostBlock != null) {
					if (this.currentStateTime < this.warpTime) {
						// The lerp runs from the current position with an amount that grows from 0
						// to 1, so the ghost closes on the block faster as time passes. For
						// example, at 250 of 500 it covers half of what remains in that frame.
						float amount = this.currentStateTime / this.warpTime;
						this.pos.x = MathHelp.Lerp(this.pos.x, this.closeGhostBlock.pos.x, amount);
						this.pos.y = MathHelp.Lerp(this.pos.y, this.closeGhostBlock.pos.y, amount);
					}
					else if (currentStateTime < this.warpTime && this.currentStateTime >= this.warpTime) {
						this.pos.x = this.closeGhostBlock.pos.x;
						this.pos.y = this.closeGhostBlock.pos.y;
					}
				}
				// The ball is thrown once, after the warp, on frame 1 of the throw clip, and the
				// ghost is passed as the final argument. Idle resumes only after the clip ends and
				// the throw has happened.
				if (this.currentStateTime >= this.warpTime && !this.threwBall && this.currentAnim.CurrentFrame() == 1) {
					PigGameObj.PlaySound(MidGame.GHOST_THROW_SOUND);
					this.threwBall = true;
					TennisBall.LaunchObj(this.pos.x, this.pos.y, 0.0f, 0.0f, 1f, true, 0, this);
				}
				if (this.AnimDone() && this.threwBall) {
					this.SetState(STATE_IDLE);
					break;
				}
				break;
		}
	}

	private void DrawGhost(float newAlpha) {
		// drawComplete stops a second paint within one pass. DrawGhostWorld clears it before
		// drawing at full alpha.
		if (this.drawComplete)
			return;
		for (int index = this.ghostTrailPos.Length - 1; index >= 0; --index) {
			// Trail alpha falls by 0.095 per slot from half of newAlpha. At newAlpha 1 that gives
			// 0.5 for index 0 down to 0.025 for index 5, and the oldest slot is drawn first so
			// newer copies lie on top.
			float layerAlpha = newAlpha * 0.5f - index * 0.095f;
			PigGameObj.scrapDrawVec1.set(this.ghostTrailPos[index]);
			this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.Red(), this.Green(), this.Blue(), layerAlpha, 0);
		}
		this.Alpha(newAlpha);
		this.currentAnim.ClampFrameNum();
		PigGameObj.scrapDrawVec1.set(this.pos);
		PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfs);
		this.shadowAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
		PigGameObj.scrapDrawVec1.set(this.pos);
		PigGameObj.scrapDrawVec1.add(PillBugGhost.bodyOfs);
		PigGameObj.scrapDrawVec1.y -= this.bobY * this.bobYMod;
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
		this.drawComplete = true;
	}

	public override void Draw() {
		// Regular drawing uses alpha 0.3, so the ghost appears faint.
		this.DrawGhost(0.3f);
	}

	public override void EditorDraw() {
		base.EditorDraw();
		PigGameBase.debugDraw.DrawCircle(this.pos, PillBugGhost.wakeupDist, 1f, 0.0f, 1f);
		MidGame.fontDrawerEditor.SetColor(1f, 1f, 1f, this.Alpha());
		PigGameObj.scrapDrawVec1.set(this.pos);
		PigGameObj.scrapDrawVec1.x += 50f;
		PigGameObj.scrapDrawVec2.set(this.scale);
		PigGameObj.scrapDrawVec2.multiply(0.5f);
		MidGame.fontDrawerEditor.Clear();
		// Labels the ghost 50 units to the right at half of its own scale. The font scale is reset
		// to 1 afterward so later editor text is not affected.
		MidGame.fontDrawerEditor.AppendLocal("Only Works In Single-Player");
		MidGame.fontDrawerEditor.Scale(PigGameObj.scrapDrawVec2);
		MidGame.fontDrawerEditor.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, 2f, 5f);
		MidGame.fontDrawerEditor.Scale(1f);
	}

	public void DrawGhostWorld() {
		this.drawComplete = false;
		this.DrawGhost(1f);
	}

	public override void DrawShadow() {
	}
}
