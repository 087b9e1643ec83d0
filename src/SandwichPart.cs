/*
 * Pooled sandwich-ingredient balls that pigs can suck up, carry and drop onto sandwich plates for
 * points. StaticLoad builds two 60-slot pools, one for the game and one for the editor, and
 * objList points at whichever LaunchObj last selected by the editor flag. Launch places a part
 * with a random tilt and its partType, and SetState(IDLE) then shows the animation for that type.
 * Update slows idle parts and returns spit parts to idle after a set time. Damage type 32, hitting
 * a ball with specialAttribute 48, or spawning inside a non-8 object deletes the part. NeedsPart
 * and GetObjClosest let players find parts their plate still lacks.
 */
using System.Runtime.CompilerServices;

public sealed class SandwichPart : BallGrabObj
{
	public SandwichPart()
	{
		this.suckableBall = true;
		this.anims = new SpriteAnim[SandwichPart.ANIMS_MAX];
		// The shared animation table is allocated once and reused by every later instance.
		if (SandwichPart.spriteAnimShared == null)
		{
			SandwichPart.spriteAnimShared = new SpriteAnimShared[SandwichPart.ANIMS_MAX];
		}
		this.suctionBallMag = 0.2f;
		if (MidGame.IsTablet())
		{
			// An assignment, so repeated construction keeps a single tablet scale (base + 1 +
			// tablet extra).
			SandwichPart.ballScale = BallObj.ballScaleOrig + 1f + Player.tabletExtraScale;
		}
		this.specialAttribute = 6;
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 28f;
		this.hitHeightHalf = this.hitWidthHalf;
		this.bounceEnergy = 0.1f;
		this.spitSpeed = 0.55f;
		this.flySpeed = 0.08f;
		this.classType = 805;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		// A type-32 hit bursts and deletes the part, but the damage is still passed to the base
		// and its result is returned.
		if (damageInfo.HasDamage(32))
		{
			this.Explode();
		}
		return base.DamageHit(damageInfo);
	}

	private void Explode()
	{
		this.MakeFlash();
		// The break sound only plays for parts on screen. The 8 particles are always launched.
		if (this.OnScreen())
		{
			PigGameObj.PlaySoundRand(MidGame.FOOD_BREAK_SOUND1, 3);
		}
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(this.pos.x, this.pos.y);
		FxInfoPack.staticPack.spawnRangeX = 10f;
		FxInfoPack.staticPack.spawnRangeY = 10f;
		FxInfoPack.staticPack.speedAdd = 0.2f;
		FxInfoPack.staticPack.speedMin = 0.3f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.decelSpeed = 0.0008f;
		FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
		FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
		FxInfoPack.staticPack.spinSpeedMin = 0.07f;
		// The chunk animation follows partType. Types 0–3 get their own chunk graphics; any other
		// value, including bread top (4), uses the bread chunks (56).
		switch (this.partType)
		{
		case 0:
			FxInfoPack.staticPack.newIdleAnimIndex = 56;
			break;
		case 1:
			FxInfoPack.staticPack.newIdleAnimIndex = 57;
			break;
		case 2:
			FxInfoPack.staticPack.newIdleAnimIndex = 58;
			break;
		case 3:
			FxInfoPack.staticPack.newIdleAnimIndex = 92;
			break;
		default:
			FxInfoPack.staticPack.newIdleAnimIndex = 56;
			break;
		}
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = true;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 0f;
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(8);
		this.SetDeleted();
	}

	public override void BallHit(BallObj otherBallObj)
	{
		// Base collision handling runs first; a ball with specialAttribute 48 then also bursts
		// this part.
		base.BallHit(otherBallObj);
		if (otherBallObj.specialAttribute == 48)
		{
			this.Explode();
		}
	}

	public override float GetMyBallScale()
	{
		if (this.currentState == BallObj.STATE_CAPTURED && this.specialOwnerObj != null)
		{
			return SandwichPart.ballScale * this.capturedScaleMod;
		}
		return SandwichPart.ballScale;
	}

	public override void LoadContent()
	{
		int rowEnd = 16;
		int columnEnd = 16;
		this.InitAnim(SandwichPart.ANIMS_BREAD, true, rowEnd, columnEnd, new Point(4, 5), 1);
		this.InitAnim(SandwichPart.ANIMS_LETTUCE, true, rowEnd, columnEnd, new Point(5, 5), 1);
		this.InitAnim(SandwichPart.ANIMS_CHEESE, true, rowEnd, columnEnd, new Point(6, 5), 1);
		this.InitAnim(SandwichPart.ANIMS_MEAT, true, rowEnd, columnEnd, new Point(7, 5), 1);
		// Bread top reuses the same sprite cell as bread, so the two look alike.
		this.InitAnim(SandwichPart.ANIMS_BREAD_TOP, true, rowEnd, columnEnd, new Point(4, 5), 1);
		// Play speed 0 holds a single static frame.
		this.PlayAnim(SandwichPart.ANIMS_BREAD, 0f);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(this.GetMyBallScale());
		this.origin.set(0.5f);
	}

	public static void LevelResetStatic()
	{
		// Only the pool objList currently refers to is touched, game or editor, depending on the
		// last LaunchObj or StaticLoad.
		if (SandwichPart.objList != null)
		{
			for (int i = 0; i < SandwichPart.objList.Length; i++)
			{
				SandwichPart.objList[i].Deleted(true);
			}
		}
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		if (newState != BallObj.STATE_IDLE)
		{
			return;
		}
		// Animation indices line up with part types, so ANIMS_BREAD + partType picks the right
		// sprite; for example, partType 2 gives index 2 (cheese). partType must already be set
		// before this call.
		this.PlayAnim(SandwichPart.ANIMS_BREAD + this.partType, 0f);
	}

	public static void StaticLoad()
	{
		if (SandwichPart.spriteSheet == null)
		{
			SandwichPart.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		// Both pools are built together on first call only. internalIndex records each instance's
		// slot.
		if (SandwichPart.objListGame == null)
		{
			SandwichPart.objListGame = new SandwichPart[60];
			for (int i = 0; i < SandwichPart.objListGame.Length; i++)
			{
				SandwichPart.objListGame[i] = new SandwichPart();
				SandwichPart.objListGame[i].LoadContent();
				SandwichPart.objListGame[i].internalIndex = i;
			}
			SandwichPart.objListEditor = new SandwichPart[60];
			for (int j = 0; j < SandwichPart.objListEditor.Length; j++)
			{
				SandwichPart.objListEditor[j] = new SandwichPart();
				SandwichPart.objListEditor[j].LoadContent();
				SandwichPart.objListEditor[j].internalIndex = j;
			}
		}
		// Each call frees every part in both pools. objList is left pointing at the editor pool
		// until LaunchObj reselects.
		SandwichPart.objList = SandwichPart.objListGame;
		for (int k = 0; k < SandwichPart.objList.Length; k++)
		{
			SandwichPart.objList[k].SetDeleted();
		}
		SandwichPart.objList = SandwichPart.objListEditor;
		for (int l = 0; l < SandwichPart.objList.Length; l++)
		{
			SandwichPart.objList[l].SetDeleted();
		}
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(SandwichPart.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, SandwichPart.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		SandwichPart.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public void Launch(Vec2 spawnPos, int newPartType)
	{
		this.pos.set(spawnPos);
		this.SetSafeSpawnPos(spawnPos);
		this.Spawn();
		float amt = 20f;
		MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, amt);
		this.kh.set(this.pos);
		this.vel.set(0f);
		float tiltRange = 30f;
		// NextDouble is in [0, 1), so the tilt falls in [-15, 15) degrees. It is also stored in
		// angleOfs.
		this.angle = (float)CalnoLioBase.Rand.NextDouble() * tiltRange - tiltRange * 0.5f;
		this.angleOfs = this.angle;
		// partType must be assigned before SetState(IDLE), which picks the animation from it.
		this.partType = newPartType;
		this.SetState(BallObj.STATE_IDLE);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.eaterPlayer = null;
		this.lastEaterPlayer = null;
		this.plateOwner = null;
		this.CollOn(true);
	}

	public static SandwichPart LaunchObj(Vec2 spawnPos, int newPartType)
	{
		// Switches the shared objList to the pool matching the editor flag. Other static helpers
		// then see that pool.
		if (PigGameBase.editorActive)
		{
			SandwichPart.objList = SandwichPart.objListEditor;
		}
		else
		{
			SandwichPart.objList = SandwichPart.objListGame;
		}
		for (int i = 0; i < SandwichPart.objList.Length; i++)
		{
			// Takes the first free slot the level accepts. Returns null when all 60 are in use or
			// refused.
			if (SandwichPart.objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(SandwichPart.objList[i]) >= 0)
			{
				SandwichPart.objList[i].Launch(spawnPos, newPartType);
				return SandwichPart.objList[i];
			}
		}
		return null;
	}

	public override void SandwichPartGoesOnPlate(SandwichPlate targetPlate, bool finalPoint)
	{
		Player player = null;
		// The plate's owner is the player whose playerNum equals the plate's plateType; the points
		// go to that player.
		for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
		{
			if (MidGame.staticMidGame.playerList[i].playerNum == targetPlate.plateType)
			{
				player = MidGame.staticMidGame.playerList[i];
				break;
			}
		}
		// A part still held scores 1, and a final part adds 5 plus a full-sandwich point. The
		// holder then releases it. A part dropped earlier scores the same through lastEaterPlayer.
		// A part nobody has held scores nothing.
		if (this.eaterPlayer != null)
		{
			player.ScoreSandwichPartPoint(1);
			if (finalPoint)
			{
				player.ScoreSandwichPartPoint(5);
				player.ScoreSandwichFullPoint();
			}
			this.eaterPlayer.DisconnectCapturedBall();
		}
		else if (this.lastEaterPlayer != null)
		{
			player.ScoreSandwichPartPoint(1);
			if (finalPoint)
			{
				player.ScoreSandwichPartPoint(5);
				player.ScoreSandwichFullPoint();
			}
		}
		// Plate ownership is recorded, then the part leaves play either way.
		this.plateOwner = targetPlate;
		this.SetDeleted();
	}

	public override void HitWallBounce(CollHit collHit)
	{
		// A part that starts overlapping an object other than classType 8 is flashed and removed.
		// Any start-inside hit skips the normal bounce.
		if (collHit.startInside)
		{
			PigGameObj pigGameObj = (PigGameObj)collHit.gameObj;
			if (pigGameObj != null && pigGameObj.classType != 8)
			{
				this.MakeFlash();
				this.stuckTimer.reset();
				this.SetDeleted();
			}
			return;
		}
		base.HitWallBounce(collHit);
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		this.angle += step * this.kg;
		this.kh.set(this.pos);
		this.pos.add(step * this.vel.x, step * this.vel.y);
		this.currSpeed = this.vel.length();
		int state = this.currentState;
		// A spit part turns collision back on and forgets its spitter after lastSpitterTime. It
		// goes idle after spitFlyFastTime, and its speed is capped at bigSpitSpeed plus
		// spitterSpeed.
		if (state != BallObj.STATE_IDLE)
		{
			if (state == BallObj.STATE_SPIT)
			{
				if (this.currentStateTime > BallGrabObj.lastSpitterTime)
				{
					this.lastSpitterObj = null;
					this.CollOn(true);
				}
				if (this.currentStateTime > BallGrabObj.spitFlyFastTime)
				{
					this.SetState(BallObj.STATE_IDLE);
				}
				if (this.currSpeed > BallObj.bigSpitSpeed + this.spitterSpeed)
				{
					this.currSpeed = BallObj.bigSpitSpeed + this.spitterSpeed;
					this.vel.normalize();
					this.vel.multiply(this.currSpeed);
				}
			}
		}
		else
		{
			// An idle part above flySpeed (0.08) is slowed by kf and capped at bigSpitSpeed,
			// keeping its direction.
			if (this.currSpeed > this.flySpeed)
			{
				this.currSpeed = MathHelp.Decel(this.currSpeed, step, this.kf);
				if (this.currSpeed > BallObj.bigSpitSpeed)
				{
					this.currSpeed = BallObj.bigSpitSpeed;
				}
				this.vel.normalize();
				this.vel.multiply(this.currSpeed);
			}
			// The stuck timer is held at zero while idle.
			this.stuckTimer.reset();
			this.WatchBounds();
		}
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		base.Update(frameTime);
	}

	public override void DrawBall()
	{
		if (this.currentState != BallGrabObj.STATE_DELETED)
		{
			// The frame is clamped before drawing. A white circle of the hit radius is also drawn
			// through the debug drawer.
			this.currentAnim.ClampFrameNum();
			this.DrawSpriteAnimCamera(this.currentAnim, 0, (float)this.cellWidth, (float)this.cellHeight);
			PigGameBase.debugDraw.DrawCircle(this.pos, this.hitWidthHalf, 1f, 1f, 1f);
		}
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		// Outside the two sandwich goal types, no part is favoured. A player without a plate wants
		// any part. Otherwise the part is wanted if it fills any slot the plate still lacks.
		if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_SANDWICH || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_SANDWICH_TIMER)
		{
			if (playerObj.targetPlate == null)
			{
				return true;
			}
			bool[] sandwichPartHas = playerObj.targetPlate.sandwichPartHas;
			for (int i = 0; i < sandwichPartHas.Length; i++)
			{
				if (SandwichPart.NeedsPart(this.partType, i, sandwichPartHas))
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool NeedsPart(int gameObjPartType, int checkIndex, bool[] searchPartType)
	{
		// A part fills an empty slot of its own index, and bread also fills an empty bread-top
		// slot. With has = [true, false, false, false, false], bread (0) fails slot 0 but matches
		// slot 4.
		return (!searchPartType[checkIndex] && gameObjPartType == checkIndex) || (!searchPartType[checkIndex] && gameObjPartType == SandwichPart.PART_BREAD && checkIndex == SandwichPart.PART_BREAD_TOP);
	}

	public static PigGameObj GetObjClosest(SandwichPart[] gameObjList, Vec2 testPos, bool[] searchPartType)
	{
		if (gameObjList != null)
		{
			int closestIndex = -1;
			// Starts at 1e8 squared distance, so parts 10000 or more units away are never chosen.
			float closestDistSq = 1E+08f;
			for (int i = 0; i < gameObjList.Length; i++)
			{
				SandwichPart sandwichPart = gameObjList[i];
				if (sandwichPart != null && !sandwichPart.Deleted())
				{
					float distSq = testPos.distanceSquared(sandwichPart.pos);
					if (distSq < closestDistSq)
					{
						// The candidate is kept if it fills any slot still missing in
						// searchPartType. The result is null when no live part qualifies.
						for (int j = 0; j < searchPartType.Length; j++)
						{
							if (SandwichPart.NeedsPart(sandwichPart.partType, j, searchPartType))
							{
								closestDistSq = distSq;
								closestIndex = i;
							}
						}
					}
				}
			}
			if (closestIndex > -1)
			{
				return gameObjList[closestIndex];
			}
		}
		return null;
	}

	/// <summary>
	/// These animation indices must stay equal to the matching PART values, because SetState adds
	/// partType to ANIMS_BREAD.
	/// </summary>
	protected static int ANIMS_BREAD = 0;

	protected static int ANIMS_LETTUCE = 1;

	protected static int ANIMS_CHEESE = 2;

	protected static int ANIMS_MEAT = 3;

	protected static int ANIMS_BREAD_TOP = 4;

	protected static int ANIMS_MAX = 5;

	public static int ANIMS_MAX_INTERNAL = SandwichPart.ANIMS_MEAT;

	public static int PART_BREAD = 0;

	public static int PART_LETTUCE = 1;

	public static int PART_CHEESE = 2;

	public static int PART_MEAT = 3;

	public static int PART_BREAD_TOP = 4;

	public const float expandTime = 200f;

	public static SpriteAnimShared[] spriteAnimShared;

	public static SpriteSheet spriteSheet;

	public const int objMax = 60;

	public static SandwichPart[] objList;

	private static SandwichPart[] objListGame;

	private static SandwichPart[] objListEditor;

	private static float eatScale = 4f;

	public float playSpeed = 1f;

	private int internalIndex;

	private static float ballScale = 3f;

	/// <summary>
	/// Reset while idle and on start-inside removal.
	/// </summary>
	private DelayTimer stuckTimer = new DelayTimer(1500f);

	private int sandwichOrder;

	private SandwichPlate plateOwner;
}
