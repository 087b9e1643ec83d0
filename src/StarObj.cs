/*
 * A pooled star pickup that players collect by coming close, after which it flies to another open
 * cell. StaticLoad builds a pool of 50 stars once and marks them all deleted, and LaunchObj reuses
 * the first deleted one the level accepts. Update cycles through three states. In waiting, the
 * star is collectable and checks player distance. In expanding, it grows and fades over 200 time
 * units. In traveling, it moves from oldPos to nextPos over travelTimer and then waits again.
 * Temporary stars are deleted on collection instead of moving.
 */
using System;
using System.Runtime.CompilerServices;

public sealed class StarObj : AnimSpriteObj
{
	public StarObj()
	{
		this.anims = new SpriteAnim[StarObj.ANIMS_MAX];
		if (StarObj.spriteAnimShared == null)
		{
			StarObj.spriteAnimShared = new SpriteAnimShared[StarObj.ANIMS_MAX];
		}
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 24f;
		this.hitHeightHalf = 24f;
	}

	/// <summary>
	/// Every state change clears lastSpitterObj and restarts the single idle anim at speed 1.
	/// States differ only in the frame Draw chooses.
	/// </summary>
	public override void SetState(int newState)
	{
		this.lastSpitterObj = null;
		this.currentState = newState;
		this.currentStateTime = 0f;
		this.PlayAnim(StarObj.ANIMS_IDLE, 1f);
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// The pool is built only once. Every call, including the first, marks all stars deleted, so a
	/// new level starts with the whole pool free.
	/// </summary>
	public static void StaticLoad()
	{
		if (StarObj.spriteSheet == null)
		{
			StarObj.spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (StarObj.objList == null)
		{
			StarObj.objList = new StarObj[StarObj.objMax];
			for (int i = 0; i < StarObj.objList.Length; i++)
			{
				StarObj.objList[i] = new StarObj();
				StarObj.objList[i].LoadContent();
			}
		}
		for (int j = 0; j < StarObj.objList.Length; j++)
		{
			StarObj.objList[j].SetDeleted();
		}
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(StarObj.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, StarObj.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		StarObj.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override void LoadContent()
	{
		this.InitAnim(StarObj.ANIMS_IDLE, true, 16, 16, new Point(0, 11), 3);
		this.PlayAnim(StarObj.ANIMS_IDLE, this.playSpeed);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(2f);
		this.nextPos.set(this.pos);
		this.oldPos.set(this.pos);
		this.origin.set(0.5f);
	}

	/// <summary>
	/// Scans in pool order and returns the first deleted star the level accepts. It returns null
	/// when none is free or the level refuses each one.
	/// </summary>
	public static StarObj LaunchObj(float spawnPosX, float spawnPosY, PigGameObj newSpitterObj)
	{
		for (int i = 0; i < StarObj.objList.Length; i++)
		{
			if (StarObj.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(StarObj.objList[i], false) >= 0)
			{
				StarObj.objList[i].Launch(spawnPosX, spawnPosY, newSpitterObj);
				return StarObj.objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Does not change state, so the star resumes whatever state it was left in.
	/// </summary>
	public void Launch(float spawnPosX, float spawnPosY, PigGameObj newSpitterObj)
	{
		this.Spawn();
		this.pos.set(spawnPosX, spawnPosY);
		this.oldPos.set(this.pos);
		this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.PlayAnim(StarObj.ANIMS_IDLE, this.playSpeed);
		this.tempStar = false;
	}

	/// <summary>
	/// Reads the new spot from the shared scrapVec1 after GetRandomOpenCell. Because oldPos and
	/// nextPos are set to it as well, the star stays there instead of travelling.
	/// </summary>
	public void reset()
	{
		MidGame.CurrentLevel().GetRandomOpenCell();
		this.pos.set(PigGameObj.scrapVec1);
		this.oldPos.set(this.pos);
		this.nextPos.set(this.pos);
	}

	/// <summary>
	/// Marks the star to be deleted when collected, then sends it off, starting from its current
	/// position.
	/// </summary>
	public void NewTempStar()
	{
		this.tempStar = true;
		this.nextPos.set(this.pos);
		this.movePickNewSpot();
	}

	public bool isCollectable()
	{
		return this.currentState == StarObj.STATE_WAITING;
	}

	public void EatenByPig()
	{
	}

	/// <summary>
	/// Shakes the camera and places 6 flashes tinted with the player's pig colour. They sit 60
	/// units from the star, with the offset turned by 2π/6 (about 1.047) between each flash.
	/// </summary>
	private void pigHitEffect(Player playerObj)
	{
		PigGameBase.camera2D.CameraShake(300f, 8f);
		float radius = 60f;
		float startAngle = this.angle;
		int flashCount = 6;
		float angleStep = 6.2831855f / (float)flashCount;
		PigGameObj.scrapVec1.set(radius, 0f);
		MathHelp.RotateVector(PigGameObj.scrapVec1, startAngle);
		for (int i = 0; i < flashCount; i++)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
			FxInfoPack.staticPack.startPos.add(this.pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.newRed = Player.pigColors[playerObj.pigType].r;
			FxInfoPack.staticPack.newGreen = Player.pigColors[playerObj.pigType].g;
			FxInfoPack.staticPack.newBlue = Player.pigColors[playerObj.pigType].b;
			FxInfoPack.staticPack.newAlpha = Player.pigColors[playerObj.pigType].a;
			FxInfoPack.staticPack.startScale = 4f;
			FxInfoPack.staticPack.endScale = 0.1f;
			FxInfoPack.staticPack.newOwner = null;
			FlashObj.LaunchGroupSpread(1);
			MathHelp.RotateVector(PigGameObj.scrapVec1, angleStep);
		}
	}

	public void pigHit(Player chosenPig)
	{
		// Credits the star to the player first, then plays the flashes and one of three grab
		// sounds chosen by a random roll.
		chosenPig.registerStar();
		this.pigHitEffect(chosenPig);
		float roll = (float)CalnoLioBase.Rand.NextDouble();
		if (roll < 0.33f)
		{
			PigGameObj.PlaySound(MidGame.STAR_GRAB1_SOUND);
		}
		else if (roll >= 0.33f && roll >= 0.66f)
		{
			PigGameObj.PlaySound(MidGame.STAR_GRAB2_SOUND);
		}
		else
		{
			PigGameObj.PlaySound(MidGame.STAR_GRAB3_SOUND);
		}
	}

	/// <summary>
	/// The current position becomes the travel start, and the new target is read from scrapVec1.
	/// The travel timer restarts before expanding begins.
	/// </summary>
	public void movePickNewSpot()
	{
		this.oldPos.set(this.pos);
		MidGame.CurrentLevel().GetRandomOpenCell();
		this.nextPos.set(PigGameObj.scrapVec1);
		this.travelTimer.reset();
		this.SetState(StarObj.STATE_EXPANDING);
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float prevStateTime = this.currentStateTime;
		// State time advances by the frame step scaled by lm, but the travel timer further down is
		// updated with the raw frameTime.
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		switch (this.currentState)
		{
		case StarObj.STATE_WAITING:
			// Once the level goal is reached, a waiting star does nothing; Draw also hides it.
			if (!MidGame.staticMidGame.LevelGoalReached())
			{
				this.pos.set(this.nextPos);
				this.scale.set(3f);
				this.Alpha(1f);
				this.angle += 0.1f * UnityEngine.Mathf.Cos(this.currentStateTime / 200f);
				Vec2 toPlayer = this.oldPos;
				MidGame staticMidGame = MidGame.staticMidGame;
				for (int i = 0; i < staticMidGame.playerList.Length; i++)
				{
					Player player = staticMidGame.playerList[i];
					if (player != null && player.CollOn() && !player.Deleted())
					{
						toPlayer.set(player.pos);
						toPlayer.subtract(this.pos);
						// Collects for the first eligible player in list order within Range (100
						// units). The break stops other players from collecting the same star in
						// that frame.
						if (toPlayer.length() < (float)StarObj.Range)
						{
							this.pigHit(player);
							if (this.tempStar)
							{
								this.SetDeleted();
							}
							else
							{
								this.movePickNewSpot();
							}
							break;
						}
					}
				}
				// An uncollected star moves on by itself after 25000 time units.
				if (this.currentStateTime > this.maxWaitTime)
				{
					this.movePickNewSpot();
				}
			}
			break;
		case StarObj.STATE_EXPANDING:
		{
			// The square root front-loads the change. At 50 time units the factor is 0.5, giving
			// scale 4 and alpha 0.5; at 200 it reaches scale 6 and alpha 0, then travel begins.
			float expandPct = this.currentStateTime / 200f;
			expandPct = UnityEngine.Mathf.Sqrt(expandPct);
			this.scale.set(2f + 4f * expandPct);
			this.Alpha(1f - expandPct);
			if (this.currentStateTime > 200f)
			{
				this.SetState(StarObj.STATE_TRAVELING);
			}
			break;
		}
		case StarObj.STATE_TRAVELING:
			this.travelTimer.update(frameTime);
			// Comparing the previous and current state time plays the fly sound exactly once, on
			// the frame that crosses 500.
			if (prevStateTime < 500f && this.currentStateTime >= 500f)
			{
				PigGameObj.PlaySound(MidGame.STAR_FLY_SOUND);
			}
			if (!this.travelTimer.isReady())
			{
				float targetAngle = 180f * UnityEngine.Mathf.Atan2(this.nextPos.y - this.pos.y, this.nextPos.x - this.pos.x) / 3.1415927f;
				this.angle *= 0.95f;
				this.angle += targetAngle * 0.01f;
				this.angle = targetAngle;
				float travelPct = this.travelTimer.percentDone();
				travelPct = UnityEngine.Mathf.Sqrt(travelPct);
				float angleDiff = targetAngle - this.angle;
				// With angleDiff at 0 and progress at 0, scale.x is 5 and scale.y is 0.2. At
				// progress 1 they are 2 and 1.28, so the star starts stretched and settles.
				this.scale.x = 2f + (1f - UnityEngine.Mathf.Abs(angleDiff / 360f)) * (1f - travelPct) * 3f;
				this.scale.y = 2f - 1.8f * (this.scale.x / 5f);
				// Blends linearly from oldPos to the square root of the timer's progress. At 25%
				// of the timer the star is already halfway, and its alpha is 0.5.
				this.pos.set(this.oldPos);
				this.pos.multiply(1f - travelPct);
				this.pos.add(this.nextPos.x * travelPct, this.nextPos.y * travelPct);
				this.Alpha(travelPct);
			}
			else
			{
				this.SetState(StarObj.STATE_WAITING);
			}
			// Leaves a trail decal every 30 lm-scaled time units, but only when the particle
			// option is above PARTICLE_OPTION_LEAST.
			this.trailChunkTimer.update(step);
			if (this.trailChunkTimer.isReady())
			{
				this.trailChunkTimer.reset();
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
				{
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(this.pos);
					FxInfoPack.staticPack.speedAdd = 0.01f;
					FxInfoPack.staticPack.speedMin = 0.005f;
					FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(this.vel));
					FxInfoPack.staticPack.launchAngleIsVel = true;
					FxInfoPack.staticPack.newIdleAnimIndex = 14;
					FxInfoPack.staticPack.fxType = 6;
					FxInfoPack.staticPack.newAlpha = 0.35f;
					FxInfoPack.staticPack.startScale = this.scale.x;
					FxInfoPack.staticPack.endScale = 0.5f * this.scale.x;
					FxInfoPack.staticPack.lifetime = 1000f;
					FxDecalsGeneral.LaunchNew();
				}
			}
			break;
		}
	}

	public override void Draw()
	{
		if (MidGame.staticMidGame.LevelGoalReached())
		{
			return;
		}
		int animFrame = 0;
		// Frame 0 is shown only while waiting; the expanding and traveling states show frame 1.
		if (this.currentState != StarObj.STATE_WAITING)
		{
			animFrame = 1;
		}
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, animFrame);
	}

	protected static int ANIMS_IDLE;

	protected static int ANIMS_MAX = 1;

	public const float expandTime = 200f;

	private bool tempStar;

	/// <summary>
	/// Collection distance in world units, compared against each player's distance from the star's
	/// centre.
	/// </summary>
	public static int Range = 100;

	public const int objMax = 50;

	public static StarObj[] objList;

	public const int STATE_WAITING = 0;

	public const int STATE_EXPANDING = 1;

	public const int STATE_TRAVELING = 2;

	public PigGameObj lastSpitterObj;

	public static SpriteAnimShared[] spriteAnimShared;

	public static SpriteSheet spriteSheet;

	protected Vec2 vel = new Vec2(0f);

	public float playSpeed = 1f;

	private float maxWaitTime = 25000f;

	private DelayTimer trailChunkTimer = new DelayTimer(30f);

	private Vec2 nextPos = new Vec2();

	private Vec2 oldPos = new Vec2();

	/// <summary>
	/// Travel duration. Its percentDone drives both position and alpha during traveling.
	/// </summary>
	private DelayTimer travelTimer = new DelayTimer(400f);
}
