/*
 * Runs the head segment of a centipede boss as a pooled object, driven by a state machine.
 * StaticLoad builds two fixed pools of six heads, one for the game and one for the editor.
 * LaunchObj takes a deleted head from the active pool, and Launch resets its health, stage and
 * motion. Each gameplay frame, Update animates the attached parts, moves the head by its velocity
 * and runs the current state: it locates the closest player, charges past them, barfs, and on a
 * stage change pans the camera, rages and spits worms. WallTestAll pushes the head out of walls
 * and reflects its velocity. DrawPart adds the shake offset lw to pos only while drawing. SetState
 * keeps the linked centiBoss tail in step on stage-change transitions.
 */
using UnityEngine;
using System.IO;
using Rewired;

public sealed class CentiHead : CentiBase
{
	/// <summary>
	/// Sets defaults for a new pooled head. LoadContent later overwrites cellWidth and cellHeight
	/// for each part, so the 32 values here do not survive loading. anims belongs to each instance,
	/// but spriteAnimShared is static, so every constructor call replaces the shared array.
	/// </summary>
	public CentiHead()
	{
		classType = 830;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		// Height equals width, so the hit area acts as a circle of radius hitWidthHalf;
		// WallTestAll compares centre distances against this radius.
		hitWidthHalf = CentiBase.hitSize;
		hitHeightHalf = hitWidthHalf;
		worldType = 1;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		this.suctionBallMag = 0f;
		this.flySpeed = 0.3f;
		this.soundMaxDist = 1600f;
		this.maxShakeDist = 1600f;
	}
	
	/// <summary>
	/// Cleanup for the state being left runs first, while currentState still holds the old value:
	/// leaving STATE_BARFING_BIG stops the stored barfing sound, and leaving
	/// STATE_ATTACK_STAGE_CHANGE returns the tail to idle. After base.SetState, the switch sets up
	/// the new state's speed, head sprite, jaw and tusk targets.
	/// </summary>
	public override void SetState(int newState)
	{
		if (this.currentState == STATE_BARFING_BIG) // if we had been barfing
		{
			this.StopSound(this.barfingSoundId);
		}
		else if (this.currentState == STATE_ATTACK_STAGE_CHANGE)
		{
			this.centiBoss.ctail.SetState(STATE_IDLE);
		}
		
		base.SetState(newState);
		switch (this.currentState)
		{
		case STATE_LOCATE_PLAYER:
			this.flySpeed = CentiHead.flySpeedLocate;
			this.headAnimCurrent = this.headAnimClosed;
			this.jawExtendTargetDist = 15f;
			this.tuskExtendTargetDist = 5f;
			this.tuskAngleTarget = CentiHead.tuskAngleClosed;
			break;
		case STATE_PLAYER_HIT:
			this.flySpeed = CentiHead.flySpeedLocate;
			this.headAnimCurrent = this.headAnimClosed;
			this.jawExtendTargetDist = 15f;
			this.tuskExtendTargetDist = 5f;
			this.tuskAngleTarget = CentiHead.tuskAngleClosed;
			break;
		case STATE_MOVE_PLAYER:
			// attackStage only runs from 0 to 2, because Update increments it only while it is
			// below 2. So the charge speed is 0.4, 1 or 1.5; at stage 1, for example, flySpeed
			// becomes 1.
			this.flySpeed = this.flySpeedMove[this.attackStage];
			this.headAnimCurrent = this.headAnimOpen;
			this.jawExtendTargetDist = 40f;
			this.tuskExtendTargetDist = 30f;
			// Restarting the chomp timer and clearing tuskClosed means the first chomp in Update
			// moves the tusks to partly open. The next chomp closes them and plays the bite sound.
			this.tuskChompTimer.reset();
			this.tuskClosed = false;
			this.tuskAngleTarget = CentiHead.tuskAngleOpen;
			break;
		case STATE_IDLE:
			// Clears the held ball type and the ball-transfer counters. Update turns STATE_IDLE
			// into STATE_LOCATE_PLAYER on the next gameplay frame.
			this.hasBallType = -1;
			this.SetColor(1f, 1f, 1f, 1f);
			this.ballCountTransferRegular = 0;
			this.ballCountTransferSpike = 0;
			this.spikeBallCount = 0;
			break;
		case STATE_ATTACK_STAGE_CHANGE_PRE:
			this.SetColor(1f, 1f, 1f, 1f);
			this.headAnimCurrent = this.headAnimPreAngry;
			this.centiBoss.ctail.SetState(STATE_ATTACK_STAGE_CHANGE_PRE);
			// attackStage is raised before STATE_CAMERA_START leads here, so the first stage
			// change plays the first angry sound and the second plays the other one.
			if (this.attackStage == 1)
			{
				PigGameObj.PlaySound(MidGame.BOSS_ANGRY_SOUND1, 1f);
			}
			else
			{
				PigGameObj.PlaySound(MidGame.BOSS_ANGRY_SOUND2, 1f);
			}
			break;
		case STATE_ATTACK_STAGE_CHANGE:
			// Resets the shake timer lv and zeroes the shake offset lw, so this state's shaking
			// starts from rest. DrawPart adds lw to pos only for the draw.
			this.lv.reset();
			this.lw.set(0f);
			this.SetColor(1f, 1f, 1f, 1f);
			this.wormTime = 0f;
			this.headAnimCurrent = this.headAnimAngry;
			this.centiBoss.ctail.SetState(STATE_ATTACK_STAGE_CHANGE);
			break;
		case STATE_BARF_TRANSFER_PRE:
			this.SetColor(1f, 1f, 1f, 1f);
			this.flySpeed = 0f;
			this.headAnimCurrent = this.headAnimClosed;
			this.jawExtendTargetDist = 15f;
			this.tuskExtendTargetDist = 5f;
			this.tuskAngleTarget = CentiHead.tuskAngleClosed;
			break;
		case STATE_BARF_TRANSFER:
			this.lv.reset();
			this.lw.set(0f);
			this.SetColor(1f, 1f, 1f, 1f);
			this.flySpeed = 0f;
			this.headAnimCurrent = this.headAnimPreBarf;
			this.jawExtendTargetDist = 15f;
			this.tuskExtendTargetDist = 5f;
			this.tuskAngleTarget = CentiHead.tuskAngleClosed;
			// The pre-barf sound id is not kept, so nothing here stops the sound or changes its
			// pitch.
			PigGameObj.PlaySoundBarf(MidGame.ACCORD_PRE_BARF_SOUND, 1f);
			break;
		case STATE_BARFING_BIG:
			this.lv.reset();
			this.lw.set(0f);
			this.wormsMadeThisTime = 0;
			this.SetColor(1f, 1f, 1f, 1f);
			this.flySpeed = CentiHead.barfingFlySpeed;
			this.headAnimCurrent = this.headAnimBarfing;
			this.jawExtendTargetDist = 15f;
			this.tuskExtendTargetDist = 5f;
			this.tuskAngleTarget = CentiHead.tuskAngleOpen;
			this.barfingSoundType = MidGame.ACCORD_BARFING_SOUND1;
			// The id is kept so that Update can change this sound's pitch every frame and SetState
			// can stop it when the state ends.
			this.barfingSoundId = PigGameObj.PlaySoundBarf(this.barfingSoundType, 1f);
			break;
		case STATE_START_UP:
			break;
		}
	}
	
	/// <summary>
	/// Clearing centiBoss first makes the STATE_DELETED branch in Update notify the boss only once,
	/// because that branch needs a non-null centiBoss and then calls SetDeleted.
	/// </summary>
	public override void SetDeleted()
	{
		this.centiBoss = null;
		base.SetDeleted();
	}
	
	/// <summary>
	/// Loads the shared sprite sheet once and builds both pools once, six heads each. On every
	/// call, it marks every head in both pools deleted. The sheet must exist before the pools,
	/// because each LoadContent reads CentiHead.spriteSheet.
	/// </summary>
	public static void StaticLoad()
	{
		if (CentiHead.spriteSheet == null)
		{
			CentiHead.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (CentiHead.objListGame == null)
		{
			CentiHead.objListGame = new CentiHead[6];
			for (int i = 0; i < CentiHead.objListGame.Length; i++)
			{
				CentiHead.objListGame[i] = new CentiHead();
				CentiHead.objListGame[i].LoadContent();
			}
			CentiHead.objListEditor = new CentiHead[6];
			for (int j = 0; j < CentiHead.objListEditor.Length; j++)
			{
				CentiHead.objListEditor[j] = new CentiHead();
				CentiHead.objListEditor[j].LoadContent();
			}
		}
		// objList serves only as a cursor here and ends pointing at the editor pool. Both
		// LaunchObj overloads set it again before they use it.
		CentiHead.objList = CentiHead.objListGame;
		for (int k = 0; k < CentiHead.objList.Length; k++)
		{
			CentiHead.objList[k].SetDeleted();
		}
		CentiHead.objList = CentiHead.objListEditor;
		for (int l = 0; l < CentiHead.objList.Length; l++)
		{
			CentiHead.objList[l].SetDeleted();
		}
	}
	
	/// <summary>
	/// Builds ten animations from one sheet. The head sprites are 160x112 cells placed side by side
	/// from (864,1600), so closed starts at x 1024, pre-barf at 1184, barfing at 1344 and pre-angry
	/// at 1504. The jaw, antenna, tusk and tongue sprites each set their own cell size first, so
	/// the fields end at the tongue's 96x64.
	/// </summary>
	public override void LoadContent()
	{
		int animIndex = ANIMS_HEAD_OPEN;
		cellWidth = 160;
		cellHeight = 112;
		Point animStartFrame = new Point(864, 1600);
		int animFrames = 1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, animStartFrame, animFrames, this.animTimePerFrame);
		this.headAnimOpen = this.anims[ANIMS_HEAD_OPEN];
		this.headAnimOpen.PlayAnim(1f);
		this.headAnimCurrent = this.headAnimOpen;
		
		animIndex = ANIMS_HEAD_CLOSED;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, new Point(animStartFrame.x + cellWidth, animStartFrame.y), animFrames, this.animTimePerFrame);
		this.headAnimClosed = this.anims[ANIMS_HEAD_CLOSED];
		this.headAnimClosed.PlayAnim(1f);
		
		animIndex = ANIMS_HEAD_PRE_BARF;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, new Point(animStartFrame.x + cellWidth * 2, animStartFrame.y), animFrames, this.animTimePerFrame);
		this.headAnimPreBarf = this.anims[ANIMS_HEAD_PRE_BARF];
		this.headAnimPreBarf.PlayAnim(1f);
		
		animIndex = ANIMS_HEAD_BARFING;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, new Point(animStartFrame.x + cellWidth * 3, animStartFrame.y), animFrames, this.animTimePerFrame);
		this.headAnimBarfing = this.anims[ANIMS_HEAD_BARFING];
		this.headAnimBarfing.PlayAnim(1f);
		
		animIndex = ANIMS_HEAD_PRE_ANGRY;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, new Point(animStartFrame.x + cellWidth * 4, animStartFrame.y), animFrames, this.animTimePerFrame);
		this.headAnimPreAngry = this.anims[ANIMS_HEAD_PRE_ANGRY];
		this.headAnimPreAngry.PlayAnim(0.5f);
		
		animIndex = ANIMS_HEAD_ANGRY;
		// Angry starts on the same cell as pre-angry but has two frames, so its first frame is the
		// pre-angry image.
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, new Point(animStartFrame.x + cellWidth * 4, animStartFrame.y), animFrames + 1, this.animTimePerFrame);
		this.headAnimAngry = this.anims[ANIMS_HEAD_ANGRY];
		this.headAnimAngry.PlayAnim(0.5f);
		
		animIndex = ANIMS_JAW;
		cellWidth = 128;
		cellHeight = 112;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, new Point(736, 1600), animFrames, this.animTimePerFrame);
		this.jawAnim = this.anims[ANIMS_JAW];
		this.jawAnim.PlayAnim(1f);
		
		animIndex = ANIMS_ANT;
		cellWidth = 112;
		cellHeight = 176;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, new Point(672, 1424), animFrames, this.animTimePerFrame);
		this.antAnim = this.anims[ANIMS_ANT];
		this.antAnim.PlayAnim(1f);
		
		animIndex = ANIMS_TUSK;
		cellWidth = 80;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, new Point(786, 1408), animFrames, this.animTimePerFrame);
		this.tuskAnim = this.anims[ANIMS_TUSK];
		this.tuskAnim.PlayAnim(1f);
		// The tusks rotate by tuskAngle in Update. Setting an origin near their corner makes them
		// turn about that point rather than their centre.
		this.partTuskLeft.origin = new Vec2(0.2f, 0.2f);
		this.partTuskLeft.usesOrigin = true;
		this.partTuskRight.origin = new Vec2(0.2f, 0.2f);
		this.partTuskRight.usesOrigin = true;
		
		animIndex = ANIMS_TONGUE;
		cellWidth = 96;
		cellHeight = 64;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, CentiHead.spriteSheet, cellWidth, cellHeight, 0, new Point(864, 1536), animFrames, this.animTimePerFrame);
		this.tongueAnim = this.anims[ANIMS_TONGUE];
		this.tongueAnim.PlayAnim(1f);
		
		// Animation index 0 is the open head, played at playSpeed.
		this.PlayAnim(0, this.playSpeed);
		
		this.scale.set(2f);
		this.origin.set(0.5f, 0f);
	}
	
	/// <summary>
	/// Uses the editor pool when the editor is active, otherwise the game pool. It launches the
	/// first deleted head that the current level accepts, meaning GetNewPillBugObj returns 0 or
	/// more. It returns null if every head is in use or the level refuses them all.
	/// </summary>
	public static CentiHead LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			CentiHead.objList = CentiHead.objListEditor;
		}
		else
		{
			CentiHead.objList = CentiHead.objListGame;
		}
		for (int i = 0; i < CentiHead.objList.Length; i++)
		{
			if (CentiHead.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(CentiHead.objList[i]) >= 0)
			{
				CentiHead.objList[i].Launch(newSpawnPos);
				return CentiHead.objList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Always uses the game pool. It reads the level data first, so the head launches at the pos
	/// that data set.
	/// </summary>
	public static CentiHead LaunchObj(StringReader scanner, bool verbose)
	{
		CentiHead.objList = CentiHead.objListGame;
		for (int i = 0; i < CentiHead.objList.Length; i++)
		{
			if (CentiHead.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(CentiHead.objList[i]) >= 0)
			{
				CentiHead.objList[i].LoadLevelData(scanner, verbose);
				CentiHead.objList[i].Launch(CentiHead.objList[i].pos);
				return CentiHead.objList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Resets a pooled head for a new fight. health 6 and subHealth 2 mean each finished big barf
	/// costs one of each. Stage 1 starts after 2 barfs, stage 2 after 4, and the sixth barf brings
	/// health to 0, which ends the boss; stage 2 never advances again.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		this.specialAttribute = 20;
		this.Spawn();
		this.partType = -1;
		this.pos.set(newPos);
		this.angle = 0f;
		this.collRect.FindCollRect(this.pos.x, this.pos.y, (float)this.hitWidthHalf, (float)this.hitHeightHalf);
		this.UpdateCollExtents();
		this.stuckInsideSameCount = 0;
		this.hadPlayerCollision = false;
		this.attackStage = 0;
		this.wormTime = 0f;
		this.health = 6;
		this.subHealth = 2; // so it switches to next phase
		this.CollOn(true);
		this.vel.set(0f);
		// The head passes through STATE_SETUP_WAIT before kh, lastSpawnPos and oldVel are captured
		// from the fresh position. It then settles in STATE_LOCATE_PLAYER.
		this.SetState(STATE_SETUP_WAIT);
		this.kh.set(this.pos);
		this.lastSpawnPos.set(this.pos);
		this.oldVel.set(this.vel);
		this.SetState(STATE_LOCATE_PLAYER);
		// Hands the head's own left and right parts and this head to the base class as the head
		// segment.
		base.partLeft = this.partHeadLeft;
		base.partRight = this.partHeadRight;
		base.headSegment = this;
		base.SetForceDrawAlways();
	}
	
	/// <summary>
	/// Builds an animation using the row and column end limits, then writes its sharedData back
	/// into the static array at that index.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(CentiHead.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, CentiHead.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		CentiHead.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}
	
	/// <summary>
	/// The head can never be eaten; this always returns false.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}
	
	/// <summary>
	/// The ball starts hitWidthHalf - 5 out from pos along barfBlobAngle and faces that way. For
	/// angle 0, it spawns at pos.x + hitWidthHalf - 5 with direction (1,0). Type 8 launches a
	/// SpikeBall; any other type launches a TennisBall of type 1.
	/// </summary>
	private void SpitBall(int newSpitType)
	{
		float spitAngle = this.barfBlobAngle;
		PigGameObj.scrapVec1.set((float)(this.hitWidthHalf - 5), 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(spitAngle));
		PigGameObj.scrapVec1.add(this.pos);
		PigGameObj.scrapVec2.set(1f, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(spitAngle));
		if (newSpitType == 8)
		{
			SpikeBall spikeBall = SpikeBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, spitAngle, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, 8, this);
		}
		else
		{
			TennisBall tennisBall = TennisBall.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, spitAngle, PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, true, 1, this);
		}
	}
	
	/// <summary>
	/// Checks walls that have collision on, collFlags bit 1 set and are not deleted, and that lie
	/// closer than the sum of the two radii. A wall marked broken by DamageWall only turns the
	/// velocity and the scan goes on. The first intact wall pushes the head out, reflects its
	/// velocity and retargets lt beyond the bounce.
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		CollHelp.finalCollHit.Reset();
		PigGameObj.pushVec.set(0f);
		this.normalVec.set(0f);
		int wallHitCount = 0;
		for (int i = 0; i < wallListCurr; i++)
		{
			PigGameObj pigGameObj = wallList[i];
			if (pigGameObj != null && pigGameObj.CollOn() && (pigGameObj.collFlags & 1) != 0 && !pigGameObj.Deleted())
			{
				PigGameObj.scrapVec1.set(this.pos);
				PigGameObj.scrapVec1.subtract(pigGameObj.pos);
				float d = (float)this.hitWidthHalf + pigGameObj.hitWidthHalf;
				// Skipping a zero offset avoids normalizing a zero vector when both centres
				// coincide.
				if (PigGameObj.scrapVec1.length() < d && !PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, 0.2f);
					PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
					// Adding random jitter of up to 0.2 to a unit vector can still leave zero, so
					// it is checked again before normalizing.
					if (!PigGameObj.scrapVec1.isZero())
					{
						PigGameObj.scrapVec1.normalize();
						PigGameObj.scrapVec1.multiply(d);
						this.FlashEffects(pigGameObj.pos);
						this.DamageWall(pigGameObj);
						if (this.brokeBlock)
						{
							this.brokeBlock = false;
							PigGameObj.scrapVec1.normalize();
							// Adds a 0.05 nudge along the push direction, then rescales to
							// currSpeed. Only the direction changes; the speed stays the same.
							PigGameObj.scrapVec1.multiply(this.brokenWallHitSpeedBounce);
							this.vel.add(PigGameObj.scrapVec1);
							this.vel.normalize();
							this.vel.multiply(this.currSpeed);
						}
						else
						{
							// Pushes out toward kh, the position saved before this frame's move.
							// The new point is the wall centre plus d in that direction, so the
							// two circles just touch.
							PigGameObj.scrapVec1.set(this.kh);
							PigGameObj.scrapVec1.subtract(pigGameObj.pos);
							PigGameObj.scrapVec1.normalize();
							MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, 0.2f);
							PigGameObj.scrapVec1.add(PigGameObj.scrapVec2);
							PigGameObj.scrapVec1.normalize();
							PigGameObj.scrapVec1.multiply(d);
							this.normalVec.add(PigGameObj.scrapVec1);
							// The velocity is reflected about normalVec after VecToCardinal has
							// processed it, not about the raw direction from wall to head.
							MathHelp.VecToCardinal(this.normalVec);
							PigGameObj.scrapVec1.add(pigGameObj.pos);
							wallHitCount++;
							PigGameObj.pushVec.add(PigGameObj.scrapVec1);
							this.MakeFlash(5f, PigGameObj.scrapVec1);
							PigGameObj.scrapVec1.set(this.vel);
							MathHelp.ReflectVector(PigGameObj.scrapVec1, this.normalVec, PigGameObj.scrapVec1);
							this.vel.set(PigGameObj.scrapVec1);
							PigGameObj.scrapVec1.normalize();
							// The next target lies this far along the bounce: 512 at stage 0, 2048
							// at stage 1 and 3584 at stage 2, from 512 + 512*3*stage.
							PigGameObj.scrapVec1.multiply(CentiHead.drivePastDist + CentiHead.drivePastDist * 3f * this.attackStage);
							PigGameObj.scrapVec1.add(this.pos);
							this.lt.set(PigGameObj.scrapVec1);
							// Only the first intact wall hit is handled each call, so wallHitCount is at
							// most 1 and the averaging below just applies that single push.
							break;
						}
					}
				}
			}
		}
		if (wallHitCount > 0)
		{
			PigGameObj.pushVec.multiply(1f / wallHitCount);
			this.normalVec.multiply(1f / wallHitCount);
			this.pos.set(PigGameObj.pushVec);
			if (!this.normalVec.isZero())
			{
				this.normalVec.normalize();
				// The extra bounce is between one and two times wallHitSpeedBounce, because
				// NextDouble is in [0,1).
				this.normalVec.multiply(this.wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * this.wallHitSpeedBounce);
				this.vel.add(this.normalVec);
				this.PlaySoundInRange(MidGame.CENTIPEDE_HIT_WALL_SOUND, this.soundMaxDist, this.soundFullVolume);
				float playerDist = 0f;
				playerDist = MidGame.ClosestCurrentPlayer(this.pos).getTargetingPos().distance(this.pos);
				// Shake applies within 3200 of the closest player, twice maxShakeDist. The
				// magnitude is 9 + 10*(1 - d/3200): 19 at distance 0 and 14 at 1600.
				if (playerDist < 2f * this.maxShakeDist)
				{
					this.cameraShakeTimer.reset(250f);
					float magnitude = 9f + 10f * (1f - playerDist / (2f * this.maxShakeDist));
					PigGameBase.camera2D.CameraShake(250f, magnitude);
				}
			}
		}
	}
	
	/// <summary>
	/// Counts as one ball while health is above 0, or while it is not yet deleted. It returns 0
	/// only when the head is both out of health and deleted.
	/// </summary>
	public override int GetBallCount()
	{
		if (this.health > 0)
		{
			return 1;
		}
		if (this.deleted)
		{
			return 0;
		}
		return 1;
	}
	
	public override void BallHit(BallObj otherBallObj)
	{
	}
	
	/// <summary>
	/// Each barf sound gets a random pitch from 0.8 up to 1.0.
	/// </summary>
	public override void PlayBarfingSound()
	{
		long soundId = this.PlaySoundInRangeBarf(MidGame.CENTIPEDE_BARF_SOUND, this.soundMaxDist, 200f);
		MidGame.soundManager.setSoundPitch(MidGame.CENTIPEDE_BARF_SOUND, soundId, 0.8f + (float)CalnoLioBase.Rand.NextDouble() * 0.2f);
	}
	
	/// <summary>
	/// Spawns the worm at the barf offset, raised 16 units. The worm counts toward centiBoss and
	/// wormsMadeThisTime only when CentiWorm.LaunchObj returns a worm. wormsMadeThisTime is zeroed
	/// only when STATE_BARFING_BIG is entered.
	/// </summary>
	protected void SpitWorm()
	{
		float newBlobAngle = this.barfBlobAngle;
		PigGameObj.scrapVec1.set((float)(this.hitWidthHalf - 5), 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(newBlobAngle));
		PigGameObj.scrapVec1.add(this.pos);
		PigGameObj.scrapVec1.add(0f, -16f);
		PigGameObj.scrapVec2.set(1f, 0f);
		if (this.kl != 0f)
		{
			PigGameObj.scrapVec2.multiply(0.3f);
		}
		MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(newBlobAngle));
		CentiWorm centiWorm = CentiWorm.LaunchObj(PigGameObj.scrapVec1);
		if (centiWorm != null)
		{
			this.centiBoss.NewWormMade();
			this.wormsMadeThisTime++;
		}
	}
	
	/// <summary>
	/// Emits two smoke bursts, at the heading plus 110 and minus 110 degrees, with mirrored y
	/// offsets. The pack is cleared once, so the second burst reuses all the first burst's settings
	/// except start position and launch angle. Each burst spawns 3 chunks above the lowest particle
	/// option and 1 otherwise.
	/// </summary>
	private void MakeAngryFxSmoke()
	{
		FxInfoPack.staticPack.Clear();
		float angle = this.angle + 110f;
		float smokeOfsY = -40f;
		PigGameObj.scrapVec1.set(0.5f * (float)this.hitWidthHalf, smokeOfsY);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		FxInfoPack.staticPack.startPos.set(this.pos);
		FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.velLaunchAngle = angle;
		FxInfoPack.staticPack.decelSpeed = 0.001f;
		FxInfoPack.staticPack.spawnRangeX = 16f;
		FxInfoPack.staticPack.spawnRangeY = 16f;
		FxInfoPack.staticPack.speedAdd = 0.05f;
		FxInfoPack.staticPack.speedMin = 0.15f;
		FxInfoPack.staticPack.launchAngleRange = 30f;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.newIdleAnimIndex = 16;
		FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
		FxInfoPack.staticPack.spinSpeedMin = 0.01f;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 2000f;
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxChunksGeneralBig.LaunchGroupSpread(3);
		}
		else
		{
			FxChunksGeneralBig.LaunchGroupSpread(1);
		}
		angle = this.angle - 110f;
		PigGameObj.scrapVec1.set(0.5f * (float)this.hitWidthHalf, -smokeOfsY);
		MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
		FxInfoPack.staticPack.startPos.set(this.pos);
		FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
		FxInfoPack.staticPack.velLaunchAngle = angle;
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxChunksGeneralBig.LaunchGroupSpread(3);
		}
		else
		{
			FxChunksGeneralBig.LaunchGroupSpread(1);
		}
	}
	
	public override void Update(FrameTime frameTime)
	{
		// The frame step is scaled by lm. The part animations only run outside the editor, while
		// the collision rect is refreshed in both modes.
		float stepSec = frameTime.GetStep() * lm;
		if (!PigGameBase.editorActive)
		{
			this.attachWiggleAngleTime += stepSec;
			base.Update(frameTime);
			if (this.headAnimCurrent != null)
			{
				this.headAnimCurrent.Update(frameTime);
				this.jawAnim.Update(frameTime);
			}
			// Adds a swing of up to 16 units either way, taken from the sine of the right jaw
			// part's timer.
			this.jawExtraDist = 16f * Mathf.Sin(this.partJawRight.animTimeX * this.partJawRight.animSpeedX);
			// Each call closes 10% of the gap to the target. From 32 toward 15, for example, the
			// value goes to 30.3 on the first call.
			this.jawExtensionDist = Mathf.Lerp(this.jawExtensionDist, this.jawExtendTargetDist, 0.1f);
			this.tuskExtensionDist = Mathf.Lerp(this.tuskExtensionDist, this.tuskExtendTargetDist, 0.1f);
			this.partHeadLeft.Update(stepSec);
			this.partHeadRight.Update(stepSec);
			this.partJawLeft.Update(stepSec);
			this.partJawRight.Update(stepSec);
			this.partAntLeft.Update(stepSec);
			this.partAntRight.Update(stepSec);
			this.partTuskLeft.Update(stepSec);
			this.partTuskRight.Update(stepSec);
			this.partTuskLeft.angle = -this.tuskAngle;
			this.partTuskRight.angle = this.tuskAngle;
			this.partTongue.Update(stepSec);
			// The tongue's x offset follows the tusk angle: -20 when closed at -80, and 30 when
			// open at 20.
			this.tongueExtensionDistance = this.tuskAngle;
			this.partTongue.posOffset.set(this.tuskAngle * 0.5f + 20f, this.partTongue.posOffset.y);
			this.partTuskLeft.posOffset.set(this.tuskExtensionDist + this.tuskExtraDist, this.partTuskLeft.posOffset.y);
			this.partTuskRight.posOffset.set(this.tuskExtensionDist + this.tuskExtraDist, this.partTuskRight.posOffset.y);
			this.partJawLeft.posOffset.set(this.jawExtensionDist + this.jawExtraDist, this.partJawLeft.posOffset.y);
			this.partJawRight.posOffset.set(this.jawExtensionDist + this.jawExtraDist, this.partJawRight.posOffset.y);
		}
		this.currentStateTime += stepSec;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			// stuckInsideSameCount is cleared only after a frame with no wall hit. kh and oldVel
			// keep their pre-stuck values while the head stays stuck, and WallTestAll pushes out
			// toward kh.
			if (!this.hadWallCollision)
			{
				this.stuckInsideSameCount = 0;
			}
			else
			{
				this.hadWallCollision = false;
			}
			this.hadPlayerCollision = false;
			if (this.stuckInsideSameCount == 0)
			{
				this.kh.set(this.pos);
				this.oldVel.set(this.vel);
			}
			// The head holds its place during both stage-change states, although vel is kept.
			if (this.currentState != STATE_ATTACK_STAGE_CHANGE && this.currentState != STATE_ATTACK_STAGE_CHANGE_PRE)
			{
				this.pos.add(stepSec * this.vel.x, stepSec * this.vel.y);
			}
			this.currSpeed = this.vel.length();
			// tuskAngle closes 30% of the gap to its target each frame.
			this.tuskAngle = Mathf.Lerp(this.tuskAngle, this.tuskAngleTarget, 0.3f);
			switch (this.currentState)
			{
			case STATE_IDLE:
				this.SetState(STATE_LOCATE_PLAYER);
				break;
			case STATE_PLAYER_HIT:
				// Slows the head until its speed is 0.05 or less, and drops to idle once the state
				// passes 4000.
				if (this.currSpeed > 0.05f)
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, stepSec, this.lu);
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				if (this.currentStateTime > 4000f)
				{
					this.SetState(STATE_IDLE);
				}
				break;
			case STATE_BARF_TRANSFER_PRE:
			{
				float prepTime = 250f;
				// Red and blue fade from 1 to 0.7 over 250 while green stays at 1; at 125 the tint
				// is 0.85. Mathf.Lerp clamps, so the tint holds at 0.7 if the state runs longer.
				float tint = Mathf.Lerp(1f, 0.7f, this.currentStateTime / prepTime);
				this.SetColor(tint, 1f, tint, 1f);
				this.currSpeed = MathHelp.Decel(this.currSpeed, stepSec, this.lu);
				this.vel.normalize();
				this.vel.multiply(this.currSpeed);
				if (this.currentStateTime > prepTime)
				{
					this.SetState(STATE_BARF_TRANSFER);
				}
				break;
			}
			case STATE_BARF_TRANSFER:
			{
				float prepTime = 1250f;
				this.lv.update(stepSec);
				if (this.lv.isReady())
				{
					this.lv.reset();
					float prepProgress = this.currentStateTime / prepTime;
					float shakeMax = 0f;
					shakeMax = 2f * PillBugBase.shakeDist + PillBugBase.shakeDistExtra;
					// The shake grows with progress through the 1250 wind-up, up to 2*shakeDist +
					// shakeDistExtra. A new offset is only picked each time lv fires.
					MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, prepProgress * shakeMax);
				}
				this.currSpeed = MathHelp.Decel(this.currSpeed, stepSec, this.lu);
				this.vel.normalize();
				this.vel.multiply(this.currSpeed);
				if (this.currentStateTime > prepTime)
				{
					this.SetState(STATE_BARFING_BIG);
				}
				break;
			}
			case STATE_BARFING_BIG:
				// Steers toward the closest player. flySpeed equals barfingFlySpeed in this state,
				// both 0.2, so the clamps below hold the speed at 0.2.
				this.lt.set(MidGame.ClosestCurrentPlayer(this.pos).getTargetingPos());
				PigGameObj.scrapVec1.set(this.lt);
				PigGameObj.scrapVec1.subtract(this.pos);
				if (!PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(CentiHead.acc * stepSec);
					this.vel.add(PigGameObj.scrapVec1);
				}
				if (this.currSpeed > this.flySpeed)
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, stepSec, this.lu);
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				else if (this.currSpeed < CentiHead.barfingFlySpeed)
				{
					this.currSpeed = CentiHead.barfingFlySpeed;
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				float spreadAngle = 45f;
				// Each frame, the blob angle is the heading plus a random spread from -22.5 up to
				// +22.5 degrees.
				this.barfBlobAngle = this.angle + (float)CalnoLioBase.Rand.NextDouble() * spreadAngle - spreadAngle * 0.5f;
				this.lv.update(stepSec);
				if (this.lv.isReady())
				{
					this.lv.reset();
					float shakeScale = 1f;
					float shakeExtra = PillBugBase.shakeDistExtra;
					MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, shakeScale * (PillBugBase.shakeDist + shakeExtra));
				}
				// The pitch moves halfway to its target each frame. The target alternates between
				// 1 and a random value within 0.075 of the current pitch.
				this.barfingSoundPitch = Mathf.Lerp(this.barfingSoundPitch, this.barfingSoundPitchTarget, 0.5f);
				MidGame.soundManager.setSoundPitch(this.barfingSoundType, this.barfingSoundId, this.barfingSoundPitch);
				this.barfBlobTimer.update(stepSec);
				if (this.barfBlobTimer.isReady())
				{
					this.barfBlobTimer.reset();
					float pitchRange = 0.15f;
					if (this.barfingPitchMiddle)
					{
						this.barfingSoundPitchTarget = 1f;
					}
					else
					{
						this.barfingSoundPitchTarget = this.barfingSoundPitch + pitchRange * (float)CalnoLioBase.Rand.NextDouble() - pitchRange * 0.5f;
					}
					this.barfingPitchMiddle = !this.barfingPitchMiddle;
					bool spitBlob = true;
					// After 800, each blob tick first uses up a spike-transfer count, then a
					// regular one, and spits no blob for that tick. Blobs resume once both counts
					// are zero.
					if (this.currentStateTime > 800f)
					{
						if (this.ballCountTransferSpike > 0)
						{
							this.ballCountTransferSpike--;
							spitBlob = false;
						}
						else if (this.ballCountTransferRegular > 0)
						{
							this.ballCountTransferRegular--;
							spitBlob = false;
						}
					}
					if (spitBlob)
					{
						this.SpitBarfBlob();
					}
				}
				// The stage-advance path breaks out of the switch straight into
				// STATE_CAMERA_START, skipping the idle and death checks below.
				if (this.currentStateTime > this.barfingBigTime)
				{
					if (this.health > 0)
					{
						this.subHealth--;
						this.health--;
						if (this.subHealth <= 0 && this.attackStage < 2)
						{
							this.attackStage++;
							this.subHealth = 2;
							MidGame.CurrentPlayer().StartCameraWait();
							this.cameraStartPos.set(PigGameBase.camera2D.pos);
							this.SetState(STATE_CAMERA_START);
							break;
						}
					}
					if (this.health > 0)
					{
						this.SetState(STATE_IDLE);
					}
					else
					{
						MidGame.staticMidGame.BossIsDead();
						this.centiBoss.ctail.StartDying();
						this.SetState(STATE_IDLE);
					}
				}
				break;
			case STATE_CAMERA_START:
			{
				MidGame.mouseDrawCursorReset = false;
				// Pans linearly from the saved camera position to the head over 1500; at 750 the
				// camera sits halfway.
				float panProgress = this.currentStateTime / CentiHead.cameraStartPauseTime;
				this.cameraPos.x = MathHelp.Lerp(this.cameraStartPos.x, this.pos.x, panProgress);
				this.cameraPos.y = MathHelp.Lerp(this.cameraStartPos.y, this.pos.y, panProgress);
				PigGameBase.camera2D.FollowPos(this.cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax);
				if (this.currentStateTime > CentiHead.cameraStartPauseTime)
				{
					this.SetState(STATE_ATTACK_STAGE_CHANGE_PRE);
				}
				break;
			}
			case STATE_ATTACK_STAGE_CHANGE_PRE:
				this.lv.update(stepSec);
				if (this.lv.isReady())
				{
					this.lv.reset();
					MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, 0.5f * PillBugBase.shakeDist);
				}
				if (this.currentStateTime > 1000f)
				{
					this.SetState(STATE_ATTACK_STAGE_CHANGE);
				}
				break;
			case STATE_ATTACK_STAGE_CHANGE:
			{
				// Rages for 3000. The shake grows from shakeDist to 2*shakeDist + shakeDistExtra,
				// smoke puffs every 500, and every 400 a worm is spat while the boss needs one and
				// fewer than 3 have been made.
				float angryAllTime = 3000f;
				this.lv.update(stepSec);
				if (this.lv.isReady())
				{
					this.lv.reset();
					float rageProgress = this.currentStateTime / angryAllTime;
					float rageShakeExtra = PillBugBase.shakeDistExtra;
					MathHelp.RandVector2(this.lw, CalnoLioBase.Rand, rageProgress * (PillBugBase.shakeDist + rageShakeExtra) + PillBugBase.shakeDist);
				}
				this.angryFxSmokeTimer += stepSec;
				if (this.angryFxSmokeTimer > this.angryFxSmokeTimeMax)
				{
					this.angryFxSmokeTimer = 0f;
					this.MakeAngryFxSmoke();
				}
				this.wormTime += stepSec;
				if (this.wormTime > CentiHead.wormTimeMax)
				{
					this.wormTime = 0f;
					if (this.centiBoss.NeedsWorm() && this.wormsMadeThisTime < this.wormsMakeMax)
					{
						this.SpitWorm();
					}
				}
				if (this.currentStateTime > angryAllTime)
				{
					this.SetState(STATE_CAMERA_END);
				}
				break;
			}
			case STATE_CAMERA_END:
				MidGame.mouseDrawCursorReset = false;
				if (this.currentStateTime > CentiHead.cameraEndPauseTime)
				{
					// Gives the camera back to the player and grants 700 of invincibility before
					// the head resumes.
					MidGame.CurrentPlayer().EndCameraWait();
					MidGame.staticMidGame.SetPlayerInvincibility(700f);
					this.SetState(STATE_IDLE);
				}
				break;
			case STATE_MOVE_PLAYER:
				// Chomping starts after 1000 in the charge and toggles every 250 of the chomp
				// timer. The bite sound plays only when the tusks close.
				if (this.currentStateTime > 1000f)
				{
					this.tuskChompTimer.update(stepSec);
					if (this.tuskChompTimer.isReady())
					{
						this.tuskChompTimer.reset();
						if (this.tuskClosed)
						{
							this.tuskAngleTarget = CentiHead.tuskAngleClosed;
							this.PlaySoundInRange(MidGame.CENTIPEDE_BITE_SOUND, this.soundMaxDist, this.soundFullVolume);
						}
						else
						{
							this.tuskAngleTarget = CentiHead.tuskAngleOpenPartial;
						}
						this.tuskClosed = !this.tuskClosed;
					}
				}
				// Slows to the stage speed if above it, accelerates toward lt by acc*stepSec, and
				// keeps the speed at least minSpeed.
				if (this.currSpeed > this.flySpeed)
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, stepSec, this.lu);
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				PigGameObj.scrapVec1.set(this.lt);
				PigGameObj.scrapVec1.subtract(this.pos);
				if (!PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(CentiHead.acc * stepSec);
					this.vel.add(PigGameObj.scrapVec1);
				}
				if (this.currSpeed < this.minSpeed)
				{
					this.currSpeed = this.minSpeed;
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				this.cameraShakeTimer.update(stepSec);
				float dist = 0f;
				if (this.cameraShakeTimer.isReady())
				{
					dist = MidGame.ClosestCurrentPlayer(this.pos).getTargetingPos().distance(this.pos);
					if (dist < this.maxShakeDist)
					{
						// The shake period scales with speed: 100 at full flySpeed and 50 at half.
						// The magnitude is 5 + 12*(1 - dist/1600).
						this.cameraShakeTimer.reset(100f - 100f * (1f - this.currSpeed / this.flySpeed));
						float shakeMagnitude = 5f + 12f * (1f - dist / this.maxShakeDist);
						PigGameBase.camera2D.CameraShake(130f, shakeMagnitude);
					}
				}
				dist = this.lt.distance(this.pos);
				// The charge ends within 32 of lt or after moveTime of 6000, whichever comes
				// first.
				if (dist < 32f || this.currentStateTime > this.moveTime)
				{
					this.SetState(STATE_LOCATE_PLAYER);
				}
				break;
			case STATE_LOCATE_PLAYER:
			{
				this.tuskAngleTarget = CentiHead.tuskAngleOpen;
				if (this.currSpeed > this.flySpeed)
				{
					this.currSpeed = MathHelp.Decel(this.currSpeed, stepSec, this.lu);
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				// Aims beyond the closest player, along the line from the head through the player,
				// by the same stage distance used after wall bounces. For example, at stage 0 the
				// aim point is 512 past the player.
				this.lt.set(MidGame.ClosestCurrentPlayer(this.pos).getTargetingPos());
				PigGameObj.scrapVec2.set(this.lt);
				PigGameObj.scrapVec2.subtract(this.pos);
				PigGameObj.scrapVec2.normalize();
				PigGameObj.scrapVec2.multiply(CentiHead.drivePastDist + CentiHead.drivePastDist * 3f * this.attackStage);
				this.lt.add(PigGameObj.scrapVec2);
				if (!PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec2.normalize();
					PigGameObj.scrapVec2.multiply(CentiHead.acc * stepSec);
					this.vel.add(PigGameObj.scrapVec2);
				}
				if (this.currSpeed < this.minSpeed)
				{
					this.currSpeed = this.minSpeed;
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
				// After the first stage, the head waits 500 before charging instead of 1000.
				if (this.attackStage > 0)
				{
					if (this.currentStateTime > this.locateTime2)
					{
						this.SetState(STATE_MOVE_PLAYER);
					}
				}
				else if (this.currentStateTime > this.locateTime)
				{
					this.SetState(STATE_MOVE_PLAYER);
				}
				break;
			}
			case STATE_DELETED:
				if (this.centiBoss != null)
				{
					this.centiBoss.pos.set(this.pos);
					this.centiBoss.StartDying();
					SetDeleted();
				}
				break;
			case STATE_DYING:
				DoDyingExplosions(stepSec);
				if (this.currentStateTime > CentiBase.dyingTime)
				{
					this.SetState(STATE_DELETED);
				}
				break;
			}
			if (MidGame.staticMidGame.LevelGameplayRunning() && !this.vel.isZero())
			{
				// Converts the velocity direction to degrees; 57.29578 is 180 divided by pi.
				this.angle = 57.29578f * MathHelp.VectorToAng(this.vel);
			}
		}
		this.collRect.FindCollRect(this.pos.x, this.pos.y, (float)this.hitWidthHalf, (float)this.hitHeightHalf);
		this.UpdateCollExtents();
	}
	
	private void FlashEffects(Vec2 startPos)
	{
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
	
	/// <summary>
	/// Draws once per frame, guarded by drawComplete. pos is offset by the shake vector lw, except
	/// while paused, and then restored from kh. This overwrites kh with the pre-draw position.
	/// </summary>
	public override void DrawPart()
	{
		if (!base.drawComplete)
		{
			this.kh.set(this.pos);
			if (!MidGame.staticMidGame.frameTime.Paused())
			{
				this.pos.add(this.lw);
			}
			PigGameBase.debugDraw.DrawCircle(this.pos, this.hitWidthHalf, 1f, 1f, 0f);
			// The jaw and tongue are hidden while barfing and during stage changes. The head pair
			// is drawn last.
			if (this.currentState != CentiBase.STATE_BARF_TRANSFER && this.currentState != STATE_BARFING_BIG &&
			   this.currentState != STATE_ATTACK_STAGE_CHANGE && this.currentState != STATE_ATTACK_STAGE_CHANGE_PRE)
			{
				this.DrawAttachPair(this.partJawRight, this.partJawLeft, this.jawAnim, true);
			}
			this.DrawAttach(true, this.partAntLeft, this.antAnim);
			this.DrawAttach(true, this.partAntRight, this.antAnim);
			this.DrawAttach(true, this.partTuskLeft, this.tuskAnim);
			this.DrawAttach(true, this.partTuskRight, this.tuskAnim);
			if (this.currentState != CentiBase.STATE_BARF_TRANSFER && this.currentState != STATE_BARFING_BIG &&
			   this.currentState != STATE_ATTACK_STAGE_CHANGE && this.currentState != STATE_ATTACK_STAGE_CHANGE_PRE)
			{
				this.DrawAttach(true, this.partTongue, this.tongueAnim);
			}
			this.DrawAttachPair(this.partHeadRight, this.partHeadLeft, this.headAnimCurrent, true);

			base.drawComplete = true;
			this.pos.set(this.kh);
		}
	}
	
	private static float wormTimeMax = 400f;
	/// <summary>
	/// The tusk angle targets: -80 closed, -20 partly open while chomping, and 20 open.
	/// </summary>
	private static float tuskAngleClosed = -80f;
	private static float tuskAngleOpenPartial = -20f;
	private static float tuskAngleOpen = 20f;
	private static float cameraStartPauseTime = 1500f;
	private static float cameraEndPauseTime = 1000f;
	private static float flySpeedLocate = 0.2f;
	private static float barfingFlySpeed = 0.2f;
	private static float acc = 0.0006f;
	/// <summary>
	/// The base overshoot past the target. It is scaled by 1 + 3*attackStage wherever it is used.
	/// </summary>
	private static float drivePastDist = 512f;

	
	public float playSpeed = 0.4f;
	private float angryFxSmokeTimer;
	
	public CentiBoss centiBoss;
	
	/// <summary>
	/// Matches the literal 6 used for both pool sizes in StaticLoad.
	/// </summary>
	public const int objMax = 6;
	private static CentiHead[] objList;
	private static CentiHead[] objListGame;
	private static CentiHead[] objListEditor;
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	
	private const int ANIMS_HEAD_OPEN = 0;
	private const int ANIMS_HEAD_CLOSED = 1;
	private const int ANIMS_HEAD_PRE_BARF = 2;
	private const int ANIMS_HEAD_BARFING = 3;
	private const int ANIMS_HEAD_PRE_ANGRY = 4;
	private const int ANIMS_HEAD_ANGRY = 5;
	private const int ANIMS_JAW = 6;
	private const int ANIMS_ANT = 7;
	private const int ANIMS_TUSK = 8;
	private const int ANIMS_TONGUE = 9;
	private const int ANIMS_MAX = 10;

	private SpriteAnim headAnimCurrent;
	private SpriteAnim headAnimOpen;
	private SpriteAnim headAnimClosed;
	private SpriteAnim headAnimPreBarf;
	private SpriteAnim headAnimBarfing;
	private SpriteAnim headAnimPreAngry;
	private SpriteAnim headAnimAngry;
	private SpriteAnim jawAnim;
	private SpriteAnim antAnim;
	private SpriteAnim tuskAnim;
	private SpriteAnim tongueAnim;
	/// <summary>
	/// The left and right parts differ only in the seventh argument, -1 or 1. The antennae and
	/// tusks also mirror their y offsets.
	/// </summary>
	private BossPart partHeadLeft = new BossPart(new Vec2(0f, 0f), 0f, 0.004f, 0.004f, 0.030f, 0.1f, -1f, 1f);
	private BossPart partHeadRight = new BossPart(new Vec2(0f, 0f), 0f, 0.004f, 0.004f, 0.030f, 0.1f, 1f, 1f);
	private BossPart partJawLeft = new BossPart(new Vec2(32f, 0f), 0f, 0.002f, 0.002f, 0.010f, 0.01f, -1f, 1f);
	private BossPart partJawRight = new BossPart(new Vec2(32f, 0f), 0f, 0.002f, 0.002f, 0.010f, 0.01f, 1f, 1f);
	private BossPart partAntLeft = new BossPart(new Vec2(-48f, -48f), 0f, 0.004f, 0.001f, 0.010f, 0.01f, -1f, 1f);
	private BossPart partAntRight = new BossPart(new Vec2(-48f, 48f), 0f, 0.004f, 0.001f, 0.010f, 0.01f, 1f, 1f);
	private BossPart partTuskLeft = new BossPart(new Vec2(64f, -52f), 0f, 0.004f, 0.001f, 0.010f, 0.01f, -1f, 1f);
	private BossPart partTuskRight = new BossPart(new Vec2(64f, 52f), 0f, 0.004f, 0.001f, 0.010f, 0.01f, 1f, 1f);
	private BossPart partTongue = new BossPart(new Vec2(30f, -32f), 0f, 0.004f, 0.006f, 0.040f, 0.15f, 1f, 1f);
	private float jawExtensionDist = 32f;
	private float jawExtraDist = 32f;
	private float jawExtendTargetDist = 32f;

	private float tuskExtensionDist = 32f;
	private float tuskExtraDist;
	private float tuskExtendTargetDist = 32f;

	private float wormTime;
	private float tuskAngle;
	private float tuskAngleTarget;
	private float tongueExtensionDistance = 30f;

	private bool tuskClosed;
	private DelayTimer tuskChompTimer = new DelayTimer(250f);
	
	public const int STATE_LOCATE_PLAYER = 300;
	public const int STATE_MOVE_PLAYER = 301;
	public const int STATE_PREP_BITE = 302;
	// see CentiBase for other states
	public const int STATE_DO_BITE = 303;
	public const int STATE_TAIL_HURT = 304;
	public const int STATE_RELEASE_WORMS = 305;
	public const int STATE_CAMERA_START = 306;
	public const int STATE_CAMERA_END = 307;
	
	/// <summary>
	/// Runs from 0 to 2; it indexes flySpeedMove and scales drivePastDist.
	/// </summary>
	protected int attackStage;
	public int health;
	protected float brokenWallHitSpeedBounce = 0.05f;
	private DelayTimer cameraShakeTimer = new DelayTimer(100f);
	private float minSpeed = 0.05f;
	private float locateTime = 1000f;
	private float locateTime2 = 500f;
	private float moveTime = 6000f;

	private float attachWiggleAngle;
	private float attachWiggleAngleTime;
	private Vec2 cameraPos = new Vec2();
	private Vec2 cameraStartPos = new Vec2();

	protected float barfingBigTime = 3500f;
	/// <summary>
	/// Counts the barfs left before the next stage; it is reset to 2 at each stage change.
	/// </summary>
	private int subHealth = 2;
	private float[] flySpeedMove = new float[]
	{
		0.4f,
		1f,
		1.5f
	};
	private float barfingSoundPitchTarget = 1f;
	private bool barfingPitchMiddle = true;
	private long barfingSoundId;
	private float barfingSoundPitch = 1f;
	private int barfingSoundType;
	/// <summary>
	/// The cap on worms spat during one stage change.
	/// </summary>
	private int wormsMakeMax = 3;
	private float angryFxSmokeTimeMax = 500f;
	private int wormsMadeThisTime;
	
	public int spikeBallCount;
}
