/*
 * Wall-mounted bowling pin that pulls a nearby PillBugOnFoot into place, stays solid while
 * standing and topples when hit. StaticLoad preallocates two fixed pools, one for gameplay and one
 * for the editor. LaunchObj recycles the first deleted instance that the current level accepts. A
 * launched pin starts idle with collision off and claims an eligible walker, drawing it in each
 * frame; when the walker arrives it is deleted and the pin becomes solid, alternating between
 * ready and blink. Hits make it bumped or knocked over; a toppled pin spawns a replacement object,
 * waits in reset, then goes idle to gather again.
 */
using System.IO;
using UnityEngine;

public sealed class WallPillBugPin : WallBlock
{
	public WallPillBugPin()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		int animCount = ANIMS_MAX;
		// spriteAnimShared is static, so only the first instance ever constructed allocates it;
		// every later instance passes the same shared slots into its own SpriteAnim objects in
		// LoadContent.
		if (WallPillBugPin.spriteAnimShared == null)
		{
			WallPillBugPin.spriteAnimShared = new SpriteAnimShared[animCount];
		}
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.worldType = 5;
		this.breakable = false;
		this.cancelsBoostOnTouch = true;
		this.classType = 183;
		this.collFlags = 7;
		this.editorSinglePlacement = true;
	}

	/// <summary>
	/// Resets a recycled instance: it clears references left from its previous use, then places and
	/// rescales the pin. The collision rect is rebuilt before SetState(STATE_IDLE) because entering
	/// idle immediately tries to claim and check a walker at the new position.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle)
	{
		this.Spawn();
		// Each launch also spawns a FloorTilesBowling object at the same spot.
		FloorTilesBowling.LaunchObj(spawnPos, 3);
		this.grabbedPbof = null;
		this.knockerObj = null;
		this.PlayAnim(0, this.playSpeed);
		this.pos.set(spawnPos);
		this.angle = newAngle;
		this.scale.set(PillBugOnFoot.defaultScale);
		this.bumpTimer.readyUp();
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		base.UpdateCollExtents();
		this.SetState(WallPillBugPin.STATE_IDLE);
		// SetState(STATE_IDLE) may have just reset grabTimer inside GrabPbof; readying it again
		// lets the first idle Update search for a walker without waiting the 1000-unit delay.
		this.grabTimer.readyUp();
	}

	/// <summary>
	/// Points the shared objList at the pool for the current mode and leaves it there. It then
	/// takes the first deleted instance that the level agrees to register; a refused slot is
	/// skipped and the scan continues. When no slot works it reports CouldntGetNewObj and returns
	/// null, so callers must handle a null pin.
	/// </summary>
	public static WallPillBugPin LaunchObj(Vec2 spawnPos, float newAngle)
	{
		if (PigGameBase.editorActive)
		{
			WallPillBugPin.objList = WallPillBugPin.objListEditor;
		}
		else
		{
			WallPillBugPin.objList = WallPillBugPin.objListGame;
		}
		for (int i = 0; i < WallPillBugPin.objList.Length; i++)
		{
			if (WallPillBugPin.objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(WallPillBugPin.objList[i]) >= 0)
			{
				WallPillBugPin.objList[i].Launch(spawnPos, newAngle);
				return WallPillBugPin.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Level-loading variant: always draws from the gameplay pool, even in editor mode.
	/// LoadLevelData must run first because Launch is fed the position and angle it just read.
	/// </summary>
	public static WallPillBugPin LaunchObj(StringReader scanner, bool verbose)
	{
		WallPillBugPin.objList = WallPillBugPin.objListGame;
		for (int i = 0; i < WallPillBugPin.objList.Length; i++)
		{
			if (WallPillBugPin.objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(WallPillBugPin.objList[i]) >= 0)
			{
				WallPillBugPin.objList[i].LoadLevelData(scanner, verbose);
				WallPillBugPin.objList[i].Launch(WallPillBugPin.objList[i].pos, WallPillBugPin.objList[i].angle);
				return WallPillBugPin.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Sheets and pools are created only on the first call, but every call marks all instances of
	/// both pools deleted, so calling it again frees every pin. It finishes with objList pointing
	/// at the editor pool until the next LaunchObj switches it.
	/// </summary>
	public static void StaticLoad()
	{
		// Toppled pins spawn BowlingPillBugPin objects in Update, so that type's assets are loaded
		// here too.
		BowlingPillBugPin.StaticLoad();
		if (WallPillBugPin.spriteSheet == null)
		{
			WallPillBugPin.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (WallPillBugPin.floorSheet == null)
		{
			WallPillBugPin.floorSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (WallPillBugPin.objListGame == null)
		{
			WallPillBugPin.objListGame = new WallPillBugPin[1800];
			for (int i = 0; i < WallPillBugPin.objListGame.Length; i++)
			{
				WallPillBugPin.objListGame[i] = new WallPillBugPin();
				WallPillBugPin.objListGame[i].LoadContent();
			}
			WallPillBugPin.objListEditor = new WallPillBugPin[1800];
			for (int j = 0; j < WallPillBugPin.objListEditor.Length; j++)
			{
				WallPillBugPin.objListEditor[j] = new WallPillBugPin();
				WallPillBugPin.objListEditor[j].LoadContent();
			}
		}
		WallPillBugPin.objList = WallPillBugPin.objListGame;
		for (int k = 0; k < WallPillBugPin.objList.Length; k++)
		{
			WallPillBugPin.objList[k].SetDeleted();
		}
		WallPillBugPin.objList = WallPillBugPin.objListEditor;
		for (int l = 0; l < WallPillBugPin.objList.Length; l++)
		{
			WallPillBugPin.objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		this.cellWidth = 32;
		this.cellHeight = 32;
		// Frame origins are cell indices times the 32-pixel cell, e.g. column 15, row 29 is (480,
		// 928). Idle and blink share that origin, with blink running 2 frames instead of 1. Bump
		// starts at column 17, and the floor frame comes from the level-object sheet.
		int animIndex = ANIMS_IDLE;
		this.anims[animIndex] = new SpriteAnim(WallPillBugPin.spriteAnimShared[animIndex], animIndex, true, WallPillBugPin.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(15 * this.cellWidth, 29 * this.cellHeight), 1, base.animTimePerFrame);
		animIndex = ANIMS_BLINK;
		this.anims[animIndex] = new SpriteAnim(WallPillBugPin.spriteAnimShared[animIndex], animIndex, true, WallPillBugPin.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(15 * this.cellWidth, 29 * this.cellHeight), 2, base.animTimePerFrame);
		animIndex = ANIMS_BUMP;
		this.anims[animIndex] = new SpriteAnim(WallPillBugPin.spriteAnimShared[animIndex], animIndex, true, WallPillBugPin.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(17 * this.cellWidth, 29 * this.cellHeight), 2, base.animTimePerFrame);
		animIndex = ANIMS_FLOOR;
		this.anims[animIndex] = new SpriteAnim(WallPillBugPin.spriteAnimShared[animIndex], animIndex, false, WallPillBugPin.floorSheet, this.cellWidth, this.cellHeight, 0, new Point(37 * this.cellWidth, 20 * this.cellHeight), 1, base.animTimePerFrame);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.Scale(PillBugOnFoot.defaultScale);
		// Cell sizes are scaled only after the animations are built. Frames are therefore cut at
		// 32 pixels, while cellWidth and cellHeight, used as the draw size in Draw, become 32
		// times the scale, truncated to int.
		this.cellWidth = (int)((float)this.cellWidth * this.scale.x);
		this.cellHeight = (int)((float)this.cellHeight * this.scale.y);
		// Overrides the constructor's 16-unit half extents with half of blockSizeDouble.
		this.hitWidthHalf = 0.5f * PigGameObj.blockSizeDouble;
		this.hitHeightHalf = 0.5f * PigGameObj.blockSizeDouble;
		// Animation 3 is the floor frame; Launch switches to animation 0.
		this.PlayAnim(3, this.playSpeed);
		this.origin.set(0.5f, 0.7f);
	}

	public override void SetDeleted()
	{
		// Dropping both references keeps a deleted pin in the pool from still holding the walker
		// it had claimed or the object that knocked it over.
		this.grabbedPbof = null;
		this.knockerObj = null;
		base.SetDeleted();
	}

	/// <summary>
	/// Returns true once the claimed walker has reached the pin. If no walker is held, or the held
	/// one has left STATE_PIN_CLAIMED, a new grab is attempted, rate-limited by grabTimer. A walker
	/// within hitWidthHalf of the pin is deleted and the pin switches to STATE_READY, turning
	/// collision on.
	/// </summary>
	public bool CheckForPbof()
	{
		if (this.grabbedPbof == null || this.grabbedPbof.currentState != PillBugOnFoot.STATE_PIN_CLAIMED)
		{
			this.GrabPbof();
		}
		if (this.grabbedPbof != null && base.DistToObj(this.grabbedPbof.pos) <= this.hitWidthHalf)
		{
			this.grabbedPbof.SetDeleted();
			this.SetState(WallPillBugPin.STATE_READY);
			return true;
		}
		return false;
	}

	public void GrabPbof()
	{
		if (this.grabTimer.isReady())
		{
			this.grabTimer.reset();
			// Picks the closest ball object within gatherRadius (1024) using the level's filter
			// arguments and casts the hit to PillBugOnFoot.
			this.grabbedPbof = (PillBugOnFoot)MidGame.CurrentLevel().CircleHitClosestBallObjs(this.pos, this.gatherRadius, -1, -1, 82, -1, false, true, 119, 235);
			if (this.grabbedPbof != null)
			{
				// An accepted walker is marked claimed and given this pin's position as its
				// target; an unsuitable one is dropped so the next grab period can try again.
				if (this.grabbedPbof.CanBeBowlingPin())
				{
					this.grabbedPbof.SetState(PillBugOnFoot.STATE_PIN_CLAIMED);
					this.grabbedPbof.PinSetTargetPos(this.pos);
				}
				else
				{
					this.grabbedPbof = null;
				}
			}
		}
	}

	/// <summary>
	/// Every entry restarts currentStateTime. Collision is on only in ready, blink and bumped, the
	/// states in which Draw shows the pin; idle, knocked over and reset leave it non-solid.
	/// </summary>
	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case WallPillBugPin.STATE_IDLE:
			this.grabTimer.readyUp();
			// CheckForPbof can switch straight to STATE_READY from inside this call; returning
			// true then skips the idle animation and collision-off so the nested state stands.
			if (!this.CheckForPbof())
			{
				this.PlayAnim(0, this.playSpeed);
				base.CollOn(false);
			}
			break;
		case WallPillBugPin.STATE_READY:
			this.PlayAnim(0, this.playSpeed);
			base.CollOn(true);
			break;
		case WallPillBugPin.STATE_BLINK:
			// A random offset in [0, blinkTime) keeps pins out of step, so a blink lasts between
			// 1500 and 3000 units.
			this.blinkOffset = WallPillBugPin.blinkTime * (float)CalnoLioBase.Rand.NextDouble();
			this.PlayAnim(1, this.playSpeed);
			base.CollOn(true);
			break;
		case WallPillBugPin.STATE_BUMPED:
			this.PlayAnim(2, this.playSpeed);
			base.CollOn(true);
			break;
		case WallPillBugPin.STATE_KNOCKED_OVER:
			this.PlayAnim(2, this.playSpeed);
			base.CollOn(false);
			break;
		case WallPillBugPin.STATE_RESET:
			this.grabbedPbof = null;
			this.knockerObj = null;
			this.angle = 0f;
			this.PlayAnim(0, this.playSpeed);
			base.CollOn(false);
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		// Shake decays even while gameplay is paused: amplitude falls by shakeSpeed per unit of
		// step, so from 20 it takes 800 units, for example 50 frames of 16.
		if (this.shakeSize > 0f)
		{
			this.totalTime += step;
			this.shakeAngle = 1f * this.shakeSize * Mathf.Sin(1.2f * this.totalTime);
			this.shakeSize -= step * this.shakeSpeed;
		}
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			this.currentStateTime += step;
			this.grabTimer.update(step);
			this.bumpTimer.update(step);
			// First pass: idle keeps checking for the walker and, until it arrives, moves it
			// toward the pin by this frame's step. Ready turns to blink after 3 × blinkTime
			// (4500), and blink returns to ready after blinkTime plus its offset.
			int state = this.currentState;
			if (state != WallPillBugPin.STATE_IDLE)
			{
				if (state != WallPillBugPin.STATE_READY)
				{
					if (state == WallPillBugPin.STATE_BLINK)
					{
						if (this.currentStateTime >= WallPillBugPin.blinkTime + this.blinkOffset)
						{
							this.SetState(WallPillBugPin.STATE_READY);
						}
					}
				}
				else if (this.currentStateTime >= 3f * WallPillBugPin.blinkTime)
				{
					this.SetState(WallPillBugPin.STATE_BLINK);
				}
			}
			else if (!this.CheckForPbof() && this.grabbedPbof != null)
			{
				this.grabbedPbof.RunToPin(this.pos, step);
			}
			// The second pass reads the state as the first pass left it. Knocked over lasts a
			// single frame: it tips the angle by one step, plays a hit sound, spawns a replacement
			// and then resets.
			switch (this.currentState)
			{
			case WallPillBugPin.STATE_BUMPED:
				if (this.currentStateTime >= WallPillBugPin.playerHitTime)
				{
					this.SetState(WallPillBugPin.STATE_READY);
				}
				break;
			case WallPillBugPin.STATE_KNOCKED_OVER:
				this.angle += step;
				PigGameObj.PlaySoundRand(MidGame.BOWLING_PIN_HIT1_SOUND, 3);
				// One chance in four spawns a PillBugOnFoot knocked up by the hitter; otherwise a
				// BowlingPillBugPin flies off with the velocity saved in KnockItOver.
				if ((float)CalnoLioBase.Rand.NextDouble() <= 0.25f)
				{
					PillBugOnFoot.LaunchObj(this.pos).KnockMeUp(this.knockerObj);
				}
				else
				{
					BowlingPillBugPin.LaunchObj(this.pos.x, this.pos.y, this.angle, this.knockedOverVel.x, this.knockedOverVel.y, true, -1, null);
				}
				this.SetState(WallPillBugPin.STATE_RESET);
				break;
			case WallPillBugPin.STATE_RESET:
				// After resetTime (4000) the pin goes idle and starts gathering a new walker.
				if (this.currentStateTime >= WallPillBugPin.resetTime)
				{
					this.SetState(WallPillBugPin.STATE_IDLE);
				}
				break;
			}
			// The collision rect is rebuilt every running frame from the current position.
			this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
			base.UpdateCollExtents();
		}
		base.Update(frameTime);
	}

	public void OtherPillbugHit(PillBugBase otherPillbug)
	{
	}

	public bool PillbugTest(PillBugBase otherPillbug)
	{
		// The pin counts as hit only while its collision is on, that is in ready, blink or bumped.
		return base.CollOn();
	}

	/// <summary>
	/// Both overloads save the hit velocity, read on the next Update to launch the flying pin, and
	/// the knocker, which is passed to a spawned walker.
	/// </summary>
	public void KnockItOver(BallObj hitObj)
	{
		this.knockedOverVel.set(hitObj.vel);
		this.knockerObj = hitObj;
		this.SetState(WallPillBugPin.STATE_KNOCKED_OVER);
	}

	public void KnockItOver(PigGameObj hitObj, Vec2 hitVel)
	{
		this.knockedOverVel.set(hitVel);
		this.knockerObj = hitObj;
		this.SetState(WallPillBugPin.STATE_KNOCKED_OVER);
	}

	public override bool BallBumped(BallObj ballObj)
	{
		// Only a standing pin reacts. Special attribute 35 topples it outright; 32, 44 and 45
		// topple it only at or above the ball's flySpeed; any other ball just bumps it. The base
		// result is returned in all cases.
		if (this.currentState != WallPillBugPin.STATE_IDLE && this.currentState != WallPillBugPin.STATE_KNOCKED_OVER && this.currentState != WallPillBugPin.STATE_RESET)
		{
			if (ballObj.specialAttribute == 35)
			{
				this.KnockItOver(ballObj);
			}
			else if (ballObj.specialAttribute == 32)
			{
				if (ballObj.currSpeed >= ballObj.flySpeed)
				{
					this.KnockItOver(ballObj);
				}
			}
			else if (ballObj.specialAttribute == 44)
			{
				if (ballObj.currSpeed >= ballObj.flySpeed)
				{
					this.KnockItOver(ballObj);
				}
			}
			else if (ballObj.specialAttribute == 45)
			{
				if (ballObj.currSpeed >= ballObj.flySpeed)
				{
					this.KnockItOver(ballObj);
				}
			}
			else
			{
				this.SetState(WallPillBugPin.STATE_BUMPED);
			}
		}
		return base.BallBumped(ballObj);
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Returns true when the pin is not standing and false whenever a standing pin is touched.
		bool result = true;
		if (this.currentState != WallPillBugPin.STATE_IDLE && this.currentState != WallPillBugPin.STATE_KNOCKED_OVER && this.currentState != WallPillBugPin.STATE_RESET)
		{
			// A wobble needs a boosting attack faster than 0.2 and an elapsed bumpTimer, so it
			// fires at most once per 1500 units.
			if (bumpPlayer.IsBoostingAttack() && bumpPlayer.GetVelocity().length() > 0.2f && this.bumpTimer.isReady())
			{
				this.bumpTimer.reset();
				PigGameObj.PlaySound(MidGame.BOWLING_PIN_WOBBLE_SOUND);
				this.shakeSize = 20f;
				this.totalTime = 0f;
				PigGameObj.scrapVec1.set(bumpPlayer.pos);
				PigGameObj.scrapVec1.subtract(this.pos);
				this.shakeSide = true;
				// When the player's offset from the pin is mostly horizontal, the shake starts at
				// full amplitude and shakeSide is set; otherwise it starts from zero.
				if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
				{
					this.shakeAngle = this.shakeSize;
				}
				else
				{
					this.shakeSide = false;
					this.shakeAngle = 0f;
				}
			}
			result = false;
			// Re-entering bumped restarts its 2000-unit timer. Continued contact may do so only
			// after 0.75 × 2000 = 1500 units, so the pin stays bumped for as long as it is
			// touched.
			if (this.currentState != WallPillBugPin.STATE_BUMPED || this.currentStateTime >= 0.75f * WallPillBugPin.playerHitTime)
			{
				this.SetState(WallPillBugPin.STATE_BUMPED);
			}
		}
		return result;
	}

	public override void DrawShadow()
	{
	}

	public override void Draw()
	{
		// Pins that are not standing are not drawn. The shake is added to angle only for this
		// draw, and angle and pos are restored afterward, so it never accumulates into the stored
		// values.
		if (this.currentState != WallPillBugPin.STATE_IDLE && this.currentState != WallPillBugPin.STATE_KNOCKED_OVER && this.currentState != WallPillBugPin.STATE_RESET)
		{
			float angle = this.angle;
			this.oldPos.set(this.pos);
			if (this.shakeSize > 0f)
			{
				this.angle += this.shakeAngle;
			}
			this.currentAnim.ClampFrameNum();
			base.DrawSpriteAnimCamera(this.currentAnim, 0, (float)this.cellWidth, (float)this.cellHeight);
			this.pos.set(this.oldPos);
			this.angle = angle;
		}
	}

	private static SpriteSheet spriteSheet;

	private static SpriteSheet floorSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	/// <summary>
	/// Minimum delay between walker searches.
	/// </summary>
	private DelayTimer grabTimer = new DelayTimer(1000f);

	private const int ANIMS_IDLE = 0;

	private const int ANIMS_BLINK = 1;

	private const int ANIMS_BUMP = 2;

	private const int ANIMS_FLOOR = 3;

	private const int ANIMS_MAX = 4;

	private const int STATE_IDLE = 0;

	private const int STATE_READY = 1;

	private const int STATE_BLINK = 2;

	private const int STATE_BUMPED = 3;

	private const int STATE_KNOCKED_OVER = 4;

	private const int STATE_RESET = 5;

	private const int STATE_DELETED = 30;

	public const int objMax = 1800;

	/// <summary>
	/// How long a bump lasts before the pin returns to ready.
	/// </summary>
	private static float playerHitTime = 2000f;

	/// <summary>
	/// Points at whichever pool LaunchObj or StaticLoad used last.
	/// </summary>
	public static WallPillBugPin[] objList;

	private static WallPillBugPin[] objListGame;

	private static WallPillBugPin[] objListEditor;

	public float playSpeed = 1f;

	public float blinkOffset;

	private static float blinkTime = 1500f;

	private float totalTime;

	private float shakeSpeed = 0.025f;

	private float shakeAngle;

	private float shakeSize = 25f;

	private bool shakeSide;

	private Vec2 oldPos = new Vec2();

	private float gatherRadius = 1024f;

	private PillBugOnFoot grabbedPbof;

	private PigGameObj knockerObj;

	private Vec2 knockedOverVel = new Vec2();

	/// <summary>
	/// Minimum delay between player-triggered wobbles.
	/// </summary>
	private DelayTimer bumpTimer = new DelayTimer(1500f);

	private static float resetTime = 4000f;

	private float spinSpeed = 0.1f;

	private static float spinSpeedStart = 0.1f;
}
