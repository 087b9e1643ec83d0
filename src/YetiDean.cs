/*
 * Runs a boss-fight companion character as a timed state machine. Launch resets an instance and
 * enters the setup-wait state. Update then advances currentStateTime and, while level gameplay
 * runs, steps through jump, skull-opening, plunge and death states. Each transition goes through
 * SetState, which resets the timer, turns collision off and picks an animation and sound. Jump and
 * fall movement lerps toward offsets from the static yetiBoss's deanPos, which SetBoss provides. A
 * camera-wait mode holds the camera on this object until a countdown runs out, and instances come
 * from two six-slot pools (game and editor) built in StaticLoad and handed out by LaunchObj.
 */
using System.IO;
using UnityEngine;
public sealed class YetiDean : PillBugBase
{
	public YetiDean() : base()
	{
		this.classType = 863;
		this.anims = new SpriteAnim[15];
		// The shared-animation array is static, so every construction, including each of the
		// twelve pooled instances, replaces it with a fresh 15-slot array.
		YetiDean.spriteAnimShared = new SpriteAnimShared[15];
		this.cellWidth = 32;
		this.cellHeight = 32;
		// The hit box is a square with half-size 80, so the squared value below is 6400.
		this.hitWidthHalf = 80f;
		this.hitHeightHalf = this.hitWidthHalf;
		this.worldType = 8;
		this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
		this.attackDamageType = 292;
		this.suctionBallMag = 0f;
		this.lu = 0f;
	}

	public override void Spawn()
	{
		base.Spawn();
		// Both flags are ORed in, so any bits base.Spawn set are kept.
		this.collFlags |= 8192;
		this.classFlags |= 65536;
	}

	public override void Update(FrameTime frameTime)
	{
		// Scaled step drives both the state timer and the camera countdown; for example, a raw
		// step of 16 with lm at 0.5 adds 8 per update.
		float step = frameTime.GetStep() * this.lm;
		// In the editor the base update, squish and head animation are skipped, but the state
		// timer below still advances.
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
			this.UpdateSquish(frameTime);
			if (this.headAnimCurrent != null)
			{
				this.headAnimCurrent.Update(frameTime);
			}
		}
		this.currentStateTime += step;
		// The state machine, camera following and collision-rect refresh all run only while level
		// gameplay is running.
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			switch (this.currentState)
			{
			// Setup-wait lasts a single gameplay update before moving to the idle-outside state.
			case PillBugBase.STATE_SETUP_WAIT:
				this.SetState(YetiDean.STATE_IDLE_OUT);
				break;
			// This state has no timed exit of its own; StartJumpToBoss, called from outside, moves
			// it on after 800.
			case YetiDean.STATE_IDLE_OUT:
				// Refilling the countdown every update keeps the decrement at the bottom of Update
				// from ending the camera wait while the intro sequence plays.
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				break;
			case YetiDean.STATE_JUMP_TO_BOSS:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				// Landing target is deanPos plus (0, 50); scrapVec1 is a shared static scratch
				// vector, so it is rebuilt here every update.
				PigGameObj.scrapVec1.@set(this.jumpUpOfs1);
				PigGameObj.scrapVec1.@add(YetiDean.yetiBoss.deanPos);
				this.pos.lerp(PigGameObj.scrapVec1, YetiDean.jumpLerp);
				// The position test ends the jump normally, and the 1000 timeout ends it even if
				// the lerp never gets within 2 units.
				if (this.pos.distance(PigGameObj.scrapVec1) < 2f || this.currentStateTime > 1000f)
				{
					// Snaps onto the offset landing target, so the next state starts exactly at
					// the landing spot.
					this.pos.@set(PigGameObj.scrapVec1);
					this.SetState(YetiDean.STATE_OUTSIDE_STAND);
				}
				break;
			case YetiDean.STATE_OUTSIDE_STAND:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				// Stand 500, reach down 1000, then pull up 700 before jumping into the brains.
				if (this.currentStateTime > 500f)
				{
					this.SetState(YetiDean.STATE_OUTSIDE_REACH_DOWN);
				}
				break;
			case YetiDean.STATE_OUTSIDE_REACH_DOWN:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				if (this.currentStateTime > 1000f)
				{
					this.SetState(YetiDean.STATE_OUTSIDE_PULL_UP);
				}
				break;
			case YetiDean.STATE_OUTSIDE_PULL_UP:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				if (this.currentStateTime > 700f)
				{
					this.SetState(YetiDean.STATE_JUMP_INTO_BRAINS_UP);
				}
				break;
			case YetiDean.STATE_JUMP_INTO_BRAINS_UP:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				// Rises toward deanPos plus (0, -150), the same peak the death fall uses.
				PigGameObj.scrapVec1.@set(this.jumpUpOfs2);
				PigGameObj.scrapVec1.@add(YetiDean.yetiBoss.deanPos);
				this.pos.lerp(PigGameObj.scrapVec1, YetiDean.jumpLerp);
				// This test uses a looser 5-unit tolerance and does not snap, so the descent
				// starts from wherever the rise stopped.
				if (this.pos.distance(PigGameObj.scrapVec1) < 5f || this.currentStateTime > 1000f)
				{
					this.SetState(YetiDean.STATE_JUMP_INTO_BRAINS_DOWN);
				}
				break;
			case YetiDean.STATE_JUMP_INTO_BRAINS_DOWN:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				// The descent targets deanPos itself with no offset and snaps onto it, so the
				// plunge states start exactly at that point.
				this.pos.lerp(YetiDean.yetiBoss.deanPos, YetiDean.jumpLerp);
				if (this.pos.distance(YetiDean.yetiBoss.deanPos) < 2f || this.currentStateTime > 1000f)
				{
					this.pos.@set(YetiDean.yetiBoss.deanPos);
					this.SetState(YetiDean.STATE_PRE_PLUNGE);
				}
				break;
			case YetiDean.STATE_FALL_DEAD_UP:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				// Death starts with the same rise to deanPos plus (0, -150) as the jump into the
				// brains.
				PigGameObj.scrapVec1.@set(this.jumpUpOfs2);
				PigGameObj.scrapVec1.@add(YetiDean.yetiBoss.deanPos);
				this.pos.lerp(PigGameObj.scrapVec1, YetiDean.jumpLerp);
				if (this.pos.distance(PigGameObj.scrapVec1) < 5f || this.currentStateTime > 1000f)
				{
					this.SetState(YetiDean.STATE_FALL_DEAD_DOWN);
				}
				break;
			case YetiDean.STATE_FALL_DEAD_DOWN:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				// The fall target is 700 units from deanPos along y. This state does not snap on
				// arrival.
				PigGameObj.scrapVec1.@set(this.deadGroundOfs);
				PigGameObj.scrapVec1.@add(YetiDean.yetiBoss.deanPos);
				this.pos.lerp(PigGameObj.scrapVec1, YetiDean.jumpLerp);
				if (this.pos.distance(PigGameObj.scrapVec1) < 2f || this.currentStateTime > 1000f)
				{
					this.SetState(YetiDean.STATE_DEAD_ON_GROUND);
				}
				break;
			case YetiDean.STATE_DEAD_ON_GROUND:
				// This is the only state that checks yetiBoss for null. While the boss lives, the
				// body keeps following deanPos plus the ground offset.
				if (YetiDean.yetiBoss != null && !YetiDean.yetiBoss.Deleted())
				{
					PigGameObj.scrapVec1.@set(this.deadGroundOfs);
					PigGameObj.scrapVec1.@add(YetiDean.yetiBoss.deanPos);
					this.pos.lerp(PigGameObj.scrapVec1, YetiDean.jumpLerp);
				}
				else
				{
					// Zeroing the countdown lets the camera block below end an active wait on this
					// same update once the boss is gone.
					this.cameraWaitTimer = 0f;
				}
				break;
			case YetiDean.STATE_PRE_PLUNGE:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				if (this.currentStateTime > 500f)
				{
					this.SetState(YetiDean.STATE_PLUNGE_HANDS_IN_BRAINS);
				}
				break;
			// This state does not refill the countdown, so it runs down here. Starting from 2000,
			// it outlasts this state's 500 unless a single step is very large.
			case YetiDean.STATE_PLUNGE_HANDS_IN_BRAINS:
				if (this.currentStateTime > 500f)
				{
					this.SetState(YetiDean.STATE_PLUNGE_INTRO);
				}
				break;
			case YetiDean.STATE_PLUNGE_INTRO:
				if (this.cameraWait)
				{
					this.cameraWaitTimer = this.cameraWaitTimerMax;
				}
				// After 500, the camera offset becomes the vertical distance to the attack-stage
				// hand, so pos.y plus the offset lands on the hand's y.
				if (this.currentStateTime > 500f)
				{
					YetiHand attackStageHand = YetiDean.yetiBoss.GetAttackStageHand();
					if (attackStageHand != null)
					{
						this.cameraOffsetY = attackStageHand.pos.y - this.pos.y;
					}
				}
				// At 2000 the camera wait is ended explicitly, paired with the player's
				// StartCameraWait, before settling into brains-idle.
				if (this.currentStateTime > 2000f)
				{
					if (this.cameraWait)
					{
						this.cameraWait = false;
						this.cameraWaitTimer = 0f;
						MidGame.CurrentPlayer().EndCameraWait();
					}
					this.SetState(YetiDean.STATE_BRAINS_IDLE);
				}
				break;
			// The hurt pose holds for 1000 and always returns to brains-idle.
			case PillBugBase.STATE_PLAYER_HIT:
				if (this.currentStateTime > 1000f)
				{
					this.SetState(YetiDean.STATE_BRAINS_IDLE);
				}
				break;
			// Brains-idle has no timed exit. Only BossHurt, NextStageDamageHit or StartFallDie
			// leave it.
			case YetiDean.STATE_BRAINS_IDLE:
				break;
			}
			if (this.cameraWait)
			{
				MidGame.mouseDrawCursorReset = false;
				// In idle-outside the camera frames the boss rather than this object; every other
				// state frames this object.
				if (this.currentState == YetiDean.STATE_IDLE_OUT)
				{
					this.cameraPos.@set(YetiDean.yetiBoss.pos);
				}
				else
				{
					this.cameraPos.@set(this.pos);
				}
				// Example: with pos.y at 300 and the default offset of 150, the camera aims at y
				// 450.
				this.cameraPos.y += this.cameraOffsetY;
				PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
				this.cameraWaitTimer -= step;
				// When the countdown runs out, the wait flag is cleared and the player's camera
				// wait ended, mirroring StartCameraFocus.
				if (this.cameraWaitTimer <= 0f)
				{
					this.cameraWait = false;
					this.cameraWaitTimer = 0f;
					MidGame.CurrentPlayer().EndCameraWait();
				}
			}
			// Rebuilding the collision rect each update keeps it on the lerped position.
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			this.UpdateCollExtents();
		}
	}

	public void StartDying()
	{
		if (this.currentState != PillBugBase.STATE_DYING && !this.deleted)
		{
		}
	}

	public void SetBoss(YetiBoss newBoss)
	{
		// The boss reference is static, so setting it here changes it for every instance.
		YetiDean.yetiBoss = newBoss;
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	public override void SetDeleted()
	{
		// Because yetiBoss is static, deleting any one instance clears the boss for all of them;
		// Draw then stops skipping.
		if (YetiDean.yetiBoss != null)
		{
			YetiDean.yetiBoss = null;
		}
		base.SetDeleted();
	}

	public void BossHurt()
	{
		// Enters the hurt state from any state; after 1000 it goes to brains-idle even if it was
		// elsewhere before.
		this.SetState(PillBugBase.STATE_PLAYER_HIT);
	}

	public override void SetState(int newState)
	{
		// Every transition clears the last spitter, restarts the state timer and disables
		// collision. Only brains-idle turns collision back on, so it is the sole collidable state.
		this.lastSpitterObj = null;
		this.currentState = newState;
		this.currentStateTime = 0f;
		this.CollOn(false);
		switch (this.currentState)
		{
		case PillBugBase.STATE_PLAYER_HIT:
			this.PlayAnim(YetiDean.ANIMS_HURT_IN_BRAINS, this.playSpeed);
			break;
		case YetiDean.STATE_IDLE_OUT:
			this.PlayAnim(YetiDean.ANIMS_OUTSIDE_STAND, this.playSpeed);
			break;
		case YetiDean.STATE_JUMP_TO_BOSS:
			PigGameObj.PlaySound(MidGame.DEAN_JUMP);
			this.PlayAnim(YetiDean.ANIMS_JUMP_IDLE, this.playSpeed);
			break;
		case YetiDean.STATE_OUTSIDE_STAND:
			PigGameObj.PlaySound(MidGame.DEAN_LAND);
			this.PlayAnim(YetiDean.ANIMS_OUTSIDE_STAND, this.playSpeed);
			break;
		case YetiDean.STATE_OUTSIDE_REACH_DOWN:
			PigGameObj.PlaySound(MidGame.YETI_BRAINS_OPEN_START);
			this.PlayAnim(YetiDean.ANIMS_OUTSIDE_REACH_DOWN, this.playSpeed);
			break;
		case YetiDean.STATE_OUTSIDE_PULL_UP:
			PigGameObj.PlaySound(MidGame.YETI_BRAINS_OPEN);
			// Opening the skull happens on entry to pull-up, alongside the open sound.
			YetiDean.yetiBoss.FlipUpSkull(false);
			this.PlayAnim(YetiDean.ANIMS_OUTSIDE_PULL_UP, this.playSpeed);
			break;
		case YetiDean.STATE_JUMP_INTO_BRAINS_UP:
			PigGameObj.PlaySound(MidGame.DEAN_JUMP);
			this.PlayAnim(YetiDean.ANIMS_JUMP_IDLE, this.playSpeed);
			break;
		case YetiDean.STATE_JUMP_INTO_BRAINS_DOWN:
			PigGameObj.PlaySound(MidGame.DEAN_JUMP_IN_BRAINS);
			this.PlayAnim(YetiDean.ANIMS_JUMP_IDLE, this.playSpeed);
			break;
		case YetiDean.STATE_FALL_DEAD_UP:
			PigGameObj.PlaySound(MidGame.DEAN_DIE);
			this.PlayAnim(YetiDean.ANIMS_HURT_FALLING, this.playSpeed);
			break;
		case YetiDean.STATE_FALL_DEAD_DOWN:
			this.PlayAnim(YetiDean.ANIMS_HURT_FALLING, this.playSpeed);
			break;
		case YetiDean.STATE_DEAD_ON_GROUND:
			PigGameObj.PlaySound(MidGame.DEAN_DIE_LAND);
			this.PlayAnim(YetiDean.ANIMS_HURT_GROUND, this.playSpeed);
			break;
		case YetiDean.STATE_PRE_PLUNGE:
			this.PlayAnim(YetiDean.ANIMS_IDLE_STAND_BRAINS, this.playSpeed);
			break;
		case YetiDean.STATE_PLUNGE_HANDS_IN_BRAINS:
			this.PlayAnim(YetiDean.ANIMS_PLUNGE_HANDS_DOWN, this.playSpeed);
			break;
		case YetiDean.STATE_PLUNGE_INTRO:
			PigGameObj.PlaySoundRand(MidGame.YETI_BRAINS_MOVE1, 3);
			// Entering the plunge intro also tells the boss to start its own plunge intro.
			YetiDean.yetiBoss.SetPlungeIntro();
			this.PlayAnim(YetiDean.ANIMS_SQUEEZE_HANDS_IN, this.playSpeed);
			break;
		case YetiDean.STATE_BRAINS_IDLE:
			this.CollOn(true);
			this.PlayAnim(YetiDean.ANIMS_SQUEEZE_HANDS_IN, this.playSpeed);
			break;
		}
	}

	public static void StaticLoad()
	{
		// The sprite sheet is loaded only once and shared by all instances.
		if (YetiDean.spriteSheet == null)
		{
			YetiDean.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		// Both pools are built only on the first call; later calls reuse the same twelve
		// instances.
		if (YetiDean.objListGame == null)
		{
			YetiDean.objListGame = new YetiDean[6];
			for (int i = 0; i < YetiDean.objListGame.Length; i++)
			{
				YetiDean.objListGame[i] = new YetiDean();
				YetiDean.objListGame[i].LoadContent();
			}
			YetiDean.objListEditor = new YetiDean[6];
			for (int j = 0; j < YetiDean.objListEditor.Length; j++)
			{
				YetiDean.objListEditor[j] = new YetiDean();
				YetiDean.objListEditor[j].LoadContent();
			}
		}
		// Every pooled instance is marked deleted so LaunchObj finds all slots free. objList is
		// left pointing at the editor pool until LaunchObj reassigns it.
		YetiDean.objList = YetiDean.objListGame;
		for (int k = 0; k < YetiDean.objList.Length; k++)
		{
			YetiDean.objList[k].SetDeleted();
		}
		YetiDean.objList = YetiDean.objListEditor;
		for (int l = 0; l < YetiDean.objList.Length; l++)
		{
			YetiDean.objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		// Each animation gets its own cell size, start point and frame count on the shared sheet.
		// cellWidth and cellHeight stay at the last values set, 64 by 144.
		int sharedDataIndex = YetiDean.ANIMS_OUTSIDE_STAND;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1216, 608), 1, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_OUTSIDE_REACH_DOWN;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1312, 608), 2, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_OUTSIDE_PULL_UP;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1504, 608), 1, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_REACH_UP_SKULL;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1888, 160), 1, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_PULL_DOWN_SKULL;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1792, 160), 1, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_JUMP_IDLE;
		this.cellWidth = 128;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1472, 160), 1, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_IDLE_STAND_BRAINS;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1920, 240), 1, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_IDLE_HANDS_IN;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1600, 160), 2, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_PLUNGE_HANDS_DOWN;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1824, 320), 1, this.animTimePerFrame);
		// Squeeze-hands-in uses the same start point and two frames as idle-hands-in.
		sharedDataIndex = YetiDean.ANIMS_SQUEEZE_HANDS_IN;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1600, 160), 2, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_HURT_IN_BRAINS;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1536, 240), 1, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_BARF_IDLE;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1632, 240), 1, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_BARF_CLEAN_OFF;
		this.cellWidth = 96;
		this.cellHeight = 80;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1728, 240), 2, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_HURT_FALLING;
		this.cellWidth = 80;
		this.cellHeight = 128;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1968, 608), 1, this.animTimePerFrame);
		sharedDataIndex = YetiDean.ANIMS_HURT_GROUND;
		this.cellWidth = 64;
		this.cellHeight = 144;
		this.anims[sharedDataIndex] = new SpriteAnim(YetiDean.spriteAnimShared[sharedDataIndex], sharedDataIndex, true, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1920, 320), 2, this.animTimePerFrame);
		// Starts on the jump pose; Launch then moves into the setup-wait state.
		this.PlayAnim(YetiDean.ANIMS_JUMP_IDLE, this.playSpeed);
		// A default scale of 2 is applied to both the scale and the squish scale, with the origin
		// centred.
		this.defaultScaleX = YetiDean.defaultScale;
		this.scale.@set(this.defaultScaleX);
		this.squishScale.@set(this.defaultScaleX, this.defaultScaleX);
		this.origin.@set(0.5f, 0.5f);
	}

	/// <summary>
	/// Builds one animation from the current cellWidth and cellHeight and stores its shared data
	/// back in the static array for other instances to reuse.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(YetiDean.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, YetiDean.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		YetiDean.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Chooses the pool by editor mode and launches the first slot that is deleted and accepted by
	/// the level (result 0 or above). Example: if slots 0 and 1 are live and slot 2 is deleted,
	/// slot 2 is launched. Returns null when none of the six qualify.
	/// </summary>
	public static YetiDean LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			YetiDean.objList = YetiDean.objListEditor;
		}
		else
		{
			YetiDean.objList = YetiDean.objListGame;
		}
		for (int i = 0; i < YetiDean.objList.Length; i++)
		{
			if (YetiDean.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(YetiDean.objList[i]) >= 0)
			{
				YetiDean.objList[i].Launch(newSpawnPos);
				return YetiDean.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The level-load path always uses the game pool. LoadLevelData must set pos, since Launch is
	/// passed the object's own pos.
	/// </summary>
	public static YetiDean LaunchObj(StringReader scanner, bool verbose)
	{
		YetiDean.objList = YetiDean.objListGame;
		for (int i = 0; i < YetiDean.objList.Length; i++)
		{
			if (YetiDean.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(YetiDean.objList[i]) >= 0)
			{
				YetiDean.objList[i].LoadLevelData(scanner, verbose);
				YetiDean.objList[i].Launch(YetiDean.objList[i].pos);
				return YetiDean.objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos)
	{
		// The special attribute is set before Spawn, and Spawn runs before pos is assigned.
		this.specialAttribute = 20;
		this.Spawn();
		this.partType = -1;
		this.pos.@set(newPos);
		// A fixed 90-degree angle drives the rotation in UpdateWallAttack and the angle passed to
		// Draw.
		this.angle = 90f;
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		this.regularShotCount = 0;
		this.lv.reset();
		this.lw.@set(0f);
		this.cameraWait = false;
		this.cameraWaitTimer = 0f;
		this.talkingSoundId = 0L;
		this.defaultScaleX = YetiDean.defaultScale;
		this.scale.@set(this.defaultScaleX);
		this.squishScale.@set(this.defaultScaleX, this.defaultScaleX);
		this.CollOn(false);
		this.vel.@set(0f);
		// The state is set after collision is turned off and velocity zeroed. Update's first
		// gameplay pass then leaves setup-wait.
		this.SetState(PillBugBase.STATE_SETUP_WAIT);
		// The spawn-related vectors are copied after pos is set, so they hold the launch position.
		this.kh.@set(this.pos);
		this.lastSpawnPos.@set(this.pos);
		this.oldVel.@set(this.vel);
	}

	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
	}

	public override void HitWallBounce(CollHit collHit)
	{
	}

	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		return true;
	}

	public override void BallHit(BallObj otherBallObj)
	{
		// Deals 1 damage to the ball unless its special attribute is 52 or it is jumping or
		// captured. The static DamageInfo is cleared first so no earlier hit's fields carry over.
		if (otherBallObj.specialAttribute != 52 && !otherBallObj.isJumping() && !otherBallObj.IsCaptured())
		{
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.damager = this;
			DamageInfo.staticDamage.attackDir.@set(otherBallObj.vel);
			DamageInfo.staticDamage.attackPos.@set(this.pos);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = 4;
			otherBallObj.DamageHit(DamageInfo.staticDamage);
		}
	}

	/// <summary>
	/// Launches two flashes from the shared static FxInfoPack. The second is not cleared, so it
	/// keeps the first one's start position, animation index and owner and overrides only green,
	/// scale and lifetime. For example, flashTimeUse 100 gives lifetimes of 100 and 150.
	/// </summary>
	private void FlashAttack(Vec2 attackPos, float flashTimeUse)
	{
		PigGameObj.scrapDrawVec1.@set(attackPos);
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.@set(PigGameObj.scrapDrawVec1);
		FxInfoPack.staticPack.newIdleAnimIndex = 4;
		FxInfoPack.staticPack.startScale = 6f;
		FxInfoPack.staticPack.endScale = 0f;
		FxInfoPack.staticPack.lifetime = flashTimeUse;
		FxInfoPack.staticPack.newOwner = this;
		FlashObj.LaunchGroupSpread(1);
		FxInfoPack.staticPack.newGreen = 0.4f;
		FxInfoPack.staticPack.startScale = 5f;
		FxInfoPack.staticPack.endScale = 0f;
		FxInfoPack.staticPack.lifetime = flashTimeUse + 50f;
		FxInfoPack.staticPack.newOwner = this;
		FlashObj.LaunchGroupSpread(1);
	}

	private void UpdateWallAttack()
	{
		PigGameObj pigGameObj = null;
		// All offsets are one double block size, so each test spans the square's diagonal before
		// rotation by angle.
		float startOfsX = PigGameObj.blockSizeDouble;
		float endOfsX = PigGameObj.blockSizeDouble;
		float startOfsY = PigGameObj.blockSizeDouble;
		float endOfsY = PigGameObj.blockSizeDouble;
		int ignoredClassType = 136;
		PigGameObj.scrapVec1.@set(startOfsX, -startOfsY);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
		PigGameObj.lineStartPos.@set(this.pos);
		PigGameObj.lineStartPos.@add(PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.@set(-endOfsX, endOfsY);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
		PigGameObj.lineEndPos.@set(this.pos);
		PigGameObj.lineEndPos.@add(PigGameObj.scrapVec1);
		// The collision-distance limit is a global static. It is raised to 512 squared for this
		// test and restored to 256 squared right after, so other callers see the usual limit.
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;
		pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, 0, ignoredClassType, -1, -1, -1, false, false, false, this);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
		if (pigGameObj != null)
		{
			// scrapVec1 still holds the rotated end offset here, and that offset becomes the
			// normal passed to DamageWall.
			this.normalVec.@set(PigGameObj.scrapVec1);
			this.DamageWall(pigGameObj);
		}
		pigGameObj = null;
		// The second test runs the same diagonal in the opposite direction, with a 2048-squared
		// limit.
		PigGameObj.scrapVec1.@set(-startOfsX, startOfsY);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
		PigGameObj.lineStartPos.@set(this.pos);
		PigGameObj.lineStartPos.@add(PigGameObj.scrapVec1);
		PigGameObj.scrapVec1.@set(endOfsX, -endOfsY);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
		PigGameObj.lineEndPos.@set(this.pos);
		PigGameObj.lineEndPos.@add(PigGameObj.scrapVec1);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 4.194304E+06f;
		pigGameObj = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, 0, ignoredClassType, -1, -1, -1, false, false, false, this);
		LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
		if (pigGameObj != null)
		{
			this.normalVec.@set(PigGameObj.scrapVec1);
			this.DamageWall(pigGameObj);
		}
	}

	public void NextStageDamageHit()
	{
		// Sends the object back to pre-plunge, replaying the plunge sequence from there.
		this.SetState(YetiDean.STATE_PRE_PLUNGE);
	}

	public bool LookAtDean()
	{
		// True for states 600 through 609, which all fall below brains-idle.
		return this.currentState < YetiDean.STATE_BRAINS_IDLE;
	}

	public bool MakeCrazyFace()
	{
		return this.currentState == YetiDean.STATE_PLUNGE_INTRO;
	}

	public void StartCameraFocus(bool force)
	{
		// Does nothing while a wait is active. Otherwise it needs 500 in the current state unless
		// forced, and the wait starts with a 150 upward camera offset.
		if (!this.cameraWait)
		{
			if (this.currentStateTime > 500f || force)
			{
				MidGame.CurrentPlayer().StartCameraWait();
				this.cameraWaitTimer = this.cameraWaitTimerMax;
				this.cameraWait = true;
				this.cameraStartPos.@set(PigGameBase.camera2D.targetPos);
				this.cameraOffsetY = 150f;
			}
		}
	}

	public void StartJumpToBoss()
	{
		// Meant to be called repeatedly while idle-outside: after 100 it starts the camera wait,
		// and after 800 it starts the jump.
		if (this.currentState == YetiDean.STATE_IDLE_OUT)
		{
			if (!this.cameraWait && this.currentStateTime > 100f)
			{
				MidGame.CurrentPlayer().StartCameraWait();
				this.cameraWaitTimer = this.cameraWaitTimerMax;
				this.cameraWait = true;
				this.cameraStartPos.@set(PigGameBase.camera2D.targetPos);
				this.cameraOffsetY = 150f;
			}
			if (this.currentStateTime > 800f)
			{
				this.SetState(YetiDean.STATE_JUMP_TO_BOSS);
			}
		}
	}

	public bool IsDeadOnGround()
	{
		// True only once the body has lain on the ground for more than 2000.
		return this.currentStateTime > 2000f && this.currentState == YetiDean.STATE_DEAD_ON_GROUND;
	}

	public void StartFallDie()
	{
		// Only states numbered below 625 can start the fall, so repeated calls during the fall or
		// once dead do nothing. Focus is forced so the camera follows even early in a state.
		if (this.currentState < YetiDean.STATE_FALL_DEAD_UP)
		{
			this.StartCameraFocus(true);
			this.SetState(YetiDean.STATE_FALL_DEAD_UP);
		}
	}

	public void DoCameraWait()
	{
		this.StartCameraFocus(true);
	}

	public bool DrawInsideBrains()
	{
		// True below 600 and from jump-into-brains-down (606) onward, which includes the death
		// states 625 to 630.
		return this.currentState < YetiDean.STATE_IDLE_OUT || !(this.currentState < YetiDean.STATE_JUMP_INTO_BRAINS_DOWN);
	}

	public override void Draw()
	{
		// While a live boss exists, this object draws only when forceDrawn is set.
		if (YetiDean.yetiBoss != null && !YetiDean.yetiBoss.Deleted() && !this.forceDrawn)
		{
			return;
		}
		PigGameObj.PrepScrapDrawVecsCamera(this.pos, this.kl, this.scale, this.kl);
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color);
	}

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public static YetiBoss yetiBoss;

	public static int ANIMS_OUTSIDE_PULL_UP = 0;

	public static int ANIMS_OUTSIDE_REACH_DOWN = 1;

	public static int ANIMS_JUMP_IDLE = 2;

	public static int ANIMS_IDLE_STAND_BRAINS = 3;

	public static int ANIMS_IDLE_HANDS_IN = 4;

	public static int ANIMS_REACH_UP_SKULL = 5;

	public static int ANIMS_PULL_DOWN_SKULL = 6;

	public static int ANIMS_PLUNGE_HANDS_DOWN = 7;

	public static int ANIMS_SQUEEZE_HANDS_IN = 8;

	public static int ANIMS_HURT_IN_BRAINS = 9;

	public static int ANIMS_BARF_IDLE = 10;

	public static int ANIMS_BARF_CLEAN_OFF = 11;

	public static int ANIMS_HURT_FALLING = 12;

	public static int ANIMS_HURT_GROUND = 13;

	public static int ANIMS_OUTSIDE_STAND = 14;

	private const int ANIMS_MAX = 15;

	private int currentStage;

	public float playSpeed = 0.4f;

	private float cameraWaitTimer;

	/// <summary>
	/// The camera wait lasts at most 2000 of scaled step between refills.
	/// </summary>
	private float cameraWaitTimerMax = 2000f;

	private bool cameraWait;

	private Vec2 cameraPos = new Vec2();

	private Vec2 cameraStartPos = new Vec2();

	private SpriteAnim headAnimCurrent;

	private SpriteAnim neckAnim;

	protected int eyeballShootSub;

	public DelayTimer eyeballShootTimer = new DelayTimer(2500f);

	public DelayTimer eyeballShootTimerSub = new DelayTimer(50f);

	public int eyeballShootSubMax = 1;

	protected int regularShotCount;

	public int regularShotCountDoSuper = 3;

	private float superShotAngle;

	private float superShotSpin = 0.09f;

	private int superShotCount;

	public int superShotCountMax = 24;

	private static float laserFlashWaitTime = 70f;

	private static float laserShootWaitTime = 800f;

	private static float laserShootWaitTimeSuper = 220f;

	public bool doPlayerTrackLasers;

	private bool shootLeft = true;

	public bool canTrackPlayer;

	public bool alternateShooting;

	private DelayTimer chunkTimer = new DelayTimer(60f);

	/// <summary>
	/// The fraction passed to every position lerp in Update.
	/// </summary>
	private static float jumpLerp = 0.1f;

	private Vec2 jumpUpOfs1 = new Vec2(0f, 50f);

	private Vec2 jumpUpOfs2 = new Vec2(0f, -150f);

	/// <summary>
	/// Death landing spot, 700 units from deanPos along y.
	/// </summary>
	private Vec2 deadGroundOfs = new Vec2(0f, 700f);

	private BossPart partHead = new BossPart(new Vec2(-20f, 0f), 0f, 0.005f, 0.005f, 0.15f, 0.05f, 1f, -1f);

	private static float defaultScale = 2f;

	private long talkingSoundId;

	/// <summary>
	/// Set to 150 when a wait starts and replaced in the plunge intro to aim the camera at the
	/// attack hand.
	/// </summary>
	private float cameraOffsetY;

	/// <summary>
	/// Matches the six slots StaticLoad gives each pool.
	/// </summary>
	public const int objMax = 6;

	/// <summary>
	/// Points at whichever pool was last selected by StaticLoad or LaunchObj.
	/// </summary>
	private static YetiDean[] objList;

	private static YetiDean[] objListGame;

	private static YetiDean[] objListEditor;

	/// <summary>
	/// Numeric order matters: LookAtDean, StartFallDie and DrawInsideBrains compare states by
	/// range, so new states must keep this ordering.
	/// </summary>
	public const int STATE_IDLE_OUT = 600;

	public const int STATE_JUMP_TO_BOSS = 601;

	public const int STATE_OUTSIDE_STAND = 602;

	public const int STATE_OUTSIDE_REACH_DOWN = 603;

	public const int STATE_OUTSIDE_PULL_UP = 604;

	public const int STATE_JUMP_INTO_BRAINS_UP = 605;

	public const int STATE_JUMP_INTO_BRAINS_DOWN = 606;

	public const int STATE_PRE_PLUNGE = 607;

	public const int STATE_PLUNGE_HANDS_IN_BRAINS = 608;

	public const int STATE_PLUNGE_INTRO = 609;

	public const int STATE_BRAINS_IDLE = 615;

	public const int STATE_BRAINS_ATTACK = 620;

	public const int STATE_FALL_DEAD_UP = 625;

	public const int STATE_FALL_DEAD_DOWN = 626;

	public const int STATE_DEAD_ON_GROUND = 630;
}
