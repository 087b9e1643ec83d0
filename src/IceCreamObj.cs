/*
 * Runs a pooled falling ice-cream pickup from launch until a pig eats it. LaunchObj picks the
 * editor or game pool of 60 and takes the first deleted slot that also gets a spark entry. Launch
 * places the item at a random offset from its destination and aims it back there. The item then
 * passes through timed states: warming up (hidden while a target marker shows), flying in while
 * shrinking and fading in, waiting on the ground, and being eaten. RunCollision must be called
 * each frame: it advances the shared sound timers and lets players claim items that are waiting.
 */
using UnityEngine;

public sealed class IceCreamObj : FxObj
{
	public IceCreamObj()
	{
		this.anims = new SpriteAnim[IceCreamObj.ANIMS_MAX];
		// The shared animation data is allocated once for all instances; InitAnim fills it in and
		// later instances reuse it.
		if (IceCreamObj.spriteAnimShared == null)
		{
			IceCreamObj.spriteAnimShared = new SpriteAnimShared[IceCreamObj.ANIMS_MAX];
		}
		this.cellWidth = 32;
		this.cellHeight = 64;
		this.hitWidthHalf = 24f;
		this.hitHeightHalf = 24f;
	}

	public override void LoadContent()
	{
		int columnEnd = 16;
		int rowEnd = 8;
		// Each animation is a single frame, idle at cell (2,2) and splat at (3,2).
		this.InitAnim(IceCreamObj.ANIMS_IDLE, true, columnEnd, rowEnd, new Point(2, 2), 1);
		this.InitAnim(IceCreamObj.ANIMS_SPLAT, true, columnEnd, rowEnd, new Point(3, 2), 1);
		this.PlayAnim(IceCreamObj.ANIMS_IDLE, 0f);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(2f);
		this.origin.set(0.5f);
	}

	public void Launch(Vec2 spawnPos)
	{
		this.Spawn();
		this.destination.set(spawnPos);
		float mag = IceCreamObj.expandTime;
		// The velocity is the negated offset divided by flyTime, so the item drifts back exactly
		// to the destination over the ON state. For example, an offset of (120, -160) gives a
		// velocity of (-0.12, 0.16).
		MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, mag);
		this.pos.set(PigGameObj.scrapVec1.x + this.destination.x, PigGameObj.scrapVec1.y + this.destination.y);
		this.vel.set(PigGameObj.scrapVec1);
		float offsetLength = this.vel.length();
		this.vel.normalize();
		this.vel.multiply(-offsetLength / IceCreamObj.flyTime);
		// The sprite faces its direction of travel, and angleOfs keeps that angle until EatenByPig
		// makes it relative to the eater.
		this.angle = MathHelp.toDegrees(MathHelp.VectorToAng(this.vel));
		this.angleOfs = this.angle;
		this.SetState(IceCreamObj.STATE_WARMING_UP);
		// The collision rectangle is built at the landing spot, not at the start point, because
		// eating is only possible after landing.
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		// Clearing the eater lets a reused slot be claimed again in CollisionAgainstObj.
		this.eaterPlayer = null;
		if (this.currentAnimation != null)
		{
			FxSparkLists.SparkWorldChange(this);
		}
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		// STATE_DELETED has no branch in Update or Draw, so a deleted item stays idle and
		// invisible.
		this.SetState(IceCreamObj.STATE_DELETED);
	}

	public static IceCreamObj LaunchObj(Vec2 spawnPos)
	{
		if (PigGameBase.editorActive)
		{
			// objList is switched on every launch, so collision and reset work on whichever pool
			// was used last.
			IceCreamObj.objList = IceCreamObj.objListEditor;
		}
		else
		{
			IceCreamObj.objList = IceCreamObj.objListGame;
		}
		for (int i = 0; i < IceCreamObj.objList.Length; i++)
		{
			// A slot is taken only if a spark entry can also be made for it; otherwise the search
			// goes on.
			if (IceCreamObj.objList[i].Deleted() && MidGame.fxSparkLists.NewFxSparkEmpty(IceCreamObj.objList[i]))
			{
				IceCreamObj.objList[i].Launch(spawnPos);
				return IceCreamObj.objList[i];
			}
		}
		return null;
	}

	public static void LevelResetStatic()
	{
		// Before StaticLoad runs, objList is null and there is nothing to reset.
		if (IceCreamObj.objList != null)
		{
			for (int i = 0; i < IceCreamObj.objList.Length; i++)
			{
				IceCreamObj.objList[i].Deleted(true);
			}
			return;
		}
	}

	public override void SetState(int newState)
	{
		switch (newState)
		{
		case IceCreamObj.STATE_WARMING_UP:
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.destination);
			FxInfoPack.staticPack.newIdleAnimIndex = 1;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.newRed = 0.19607843f;
			FxInfoPack.staticPack.newGreen = 1f;
			FxInfoPack.staticPack.newBlue = 0.23529412f;
			// The marker outlives the 1500-unit warm-up by 1000, for 2500 in all.
			FxInfoPack.staticPack.lifetime = IceCreamObj.warmUpTime + 1000f;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.endScale = 1f;
			FxAirTarget.Launch();
			this.color.a = 0f;
			// The item starts invisible at scale 6 + 2 = 8; the ON state then shrinks it toward 2.
			this.Scale(IceCreamObj.startAddScale + IceCreamObj.baseScale);
			break;
		}
		case IceCreamObj.STATE_ON:
			this.PlayAnim(IceCreamObj.ANIMS_IDLE, 0f);
			// The static timer limits the whistle across all items; after it plays, the next one
			// waits 800, 600 at FAST or 400 at FASTEST.
			if (IceCreamObj.soundTimer.isReady())
			{
				float time = 800f;
				int speedState = GameModeIceCream.speedState;
				if (speedState != GameModeIceCream.STATE_SPEED_FAST)
				{
					if (speedState == GameModeIceCream.STATE_SPEED_FASTEST)
					{
						time = 400f;
					}
				}
				else
				{
					time = 600f;
				}
				IceCreamObj.soundTimer.reset(time);
				PigGameObj.PlaySoundRand(MidGame.FALL_WHISTLE1_SOUND, 2);
			}
			break;
		case IceCreamObj.STATE_EAT_WAIT:
			this.PlayAnim(IceCreamObj.ANIMS_SPLAT, 0f);
			// The splat sound is limited in the same way, waiting 700, 500 or 300.
			if (IceCreamObj.soundSplatTimer.isReady())
			{
				float splatSoundDelay = 700f;
				int speedState = GameModeIceCream.speedState;
				if (speedState != GameModeIceCream.STATE_SPEED_FAST)
				{
					if (speedState == GameModeIceCream.STATE_SPEED_FASTEST)
					{
						splatSoundDelay = 300f;
					}
				}
				else
				{
					splatSoundDelay = 500f;
				}
				IceCreamObj.soundSplatTimer.reset(splatSoundDelay);
				PigGameObj.PlaySoundRand(MidGame.ICECREAM_HIT1_SOUND, 2);
			}
			break;
		}
		// State and timer are set after the switch, so the entry actions above run first.
		this.currentState = newState;
		this.currentStateTime = 0f;
	}

	public static void StaticLoad()
	{
		// The sheet and both pools are created only once; later calls just mark every item deleted
		// again.
		if (IceCreamObj.spriteSheet == null)
		{
			IceCreamObj.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (IceCreamObj.objListGame == null)
		{
			IceCreamObj.objListGame = new IceCreamObj[IceCreamObj.objMax];
			for (int i = 0; i < IceCreamObj.objListGame.Length; i++)
			{
				IceCreamObj.objListGame[i] = new IceCreamObj();
				IceCreamObj.objListGame[i].LoadContent();
				IceCreamObj.objListGame[i].internalIndex = i;
			}
			IceCreamObj.objListEditor = new IceCreamObj[IceCreamObj.objMax];
			for (int j = 0; j < IceCreamObj.objListEditor.Length; j++)
			{
				IceCreamObj.objListEditor[j] = new IceCreamObj();
				IceCreamObj.objListEditor[j].LoadContent();
				IceCreamObj.objListEditor[j].internalIndex = j;
			}
		}
		IceCreamObj.objList = IceCreamObj.objListGame;
		for (int k = 0; k < IceCreamObj.objList.Length; k++)
		{
			IceCreamObj.objList[k].SetDeleted();
		}
		IceCreamObj.objList = IceCreamObj.objListEditor;
		for (int l = 0; l < IceCreamObj.objList.Length; l++)
		{
			IceCreamObj.objList[l].SetDeleted();
		}
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(IceCreamObj.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, IceCreamObj.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		// Writing the shared data back lets the next instance's SpriteAnim reuse it.
		IceCreamObj.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	private void EatenByPig(Player newPlayer)
	{
		this.eaterPlayer = newPlayer;
		// The angle is stored relative to the pig, so the item turns with the head while it is
		// eaten.
		this.angleOfs = this.angle - newPlayer.angle;
		this.SetState(IceCreamObj.STATE_BEING_EATEN);
		newPlayer.EatIceCream();
	}

	private static void CollisionAgainstObj(Player playerObj)
	{
		for (int i = 0; i < IceCreamObj.objList.Length; i++)
		{
			IceCreamObj iceCreamObj = IceCreamObj.objList[i];
			// Only landed, unclaimed items can be hit, so an item is eaten by at most one player.
			if (iceCreamObj != null && !iceCreamObj.Deleted() && iceCreamObj.currentState == IceCreamObj.STATE_EAT_WAIT && iceCreamObj.eaterPlayer == null)
			{
				PigGameBase.debugDraw.DrawCircle(iceCreamObj.pos, iceCreamObj.hitWidthHalf * iceCreamObj.scale.x, 1f, 1f, 0.5f);
				// The item's radius grows with scale: 24 × 2 = 48 at rest, checked against the pig
				// head's circle.
				if (CollHelp.CircleCircleHit(iceCreamObj.pos, iceCreamObj.hitWidthHalf * iceCreamObj.scale.x, playerObj.pigHead.pos, playerObj.hitWidthHalf, true))
				{
					iceCreamObj.EatenByPig(playerObj);
				}
			}
		}
	}

	public static void RunCollision()
	{
		float step = MidGame.staticMidGame.frameTime.GetStep();
		// The sound timers advance here with the raw frame step, once per frame, not once per
		// item.
		IceCreamObj.soundTimer.update(step);
		IceCreamObj.soundSplatTimer.update(step);
		LevelObj levelObj = MidGame.CurrentLevel();
		for (int i = 0; i < MidGame.staticMidGame.playerList.Length; i++)
		{
			Player player = MidGame.staticMidGame.playerList[i];
			if (player != null && player.CollOn() && !player.Deleted())
			{
				IceCreamObj.CollisionAgainstObj(player);
			}
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// The base update still runs when gameplay is paused, but state timers and movement
		// freeze.
		if (!MidGame.staticMidGame.LevelGameplayRunning())
		{
			return;
		}
		float add = frameTime.GetStep() * MidGame.DIFFICULTY_SPEED;
		this.currentStateTime += add;
		switch (this.currentState)
		{
		case IceCreamObj.STATE_WARMING_UP:
			if (this.currentStateTime > IceCreamObj.warmUpTime)
			{
				this.SetState(IceCreamObj.STATE_ON);
			}
			break;
		case IceCreamObj.STATE_ON:
		{
			this.jiggleTimer.update(add);
			if (this.jiggleTimer.isReady())
			{
				this.jiggleTimer.reset();
				// Every 80 units the item gets a fresh random wobble, added on top of its steady
				// approach velocity.
				MathHelp.RandVector2(this.jiggleVel, CalnoLioBase.Rand, IceCreamObj.jiggleSpeed);
			}
			this.pos.add(add * this.jiggleVel.x, add * this.jiggleVel.y);
			this.pos.add(add * this.vel.x, add * this.vel.y);
			float flyProgress = this.currentStateTime / IceCreamObj.flyTime;
			// Progress p goes from 0 to 1 over 1000 units, so scale falls from 8 to 2 (5 at p 0.5)
			// while color and alpha rise with p.
			this.Scale(IceCreamObj.startAddScale * (1f - flyProgress) + IceCreamObj.baseScale);
			this.color.g = (this.color.b = (this.color.a = (this.color.r = flyProgress)));
			if (this.currentStateTime > IceCreamObj.flyTime)
			{
				// Color is set exactly to 1 so the landed item is fully opaque however far the
				// last step went past flyTime.
				this.color.g = (this.color.b = (this.color.a = (this.color.r = 1f)));
				this.SetState(IceCreamObj.STATE_EAT_WAIT);
			}
			break;
		}
		case IceCreamObj.STATE_EAT_WAIT:
			if (this.currentStateTime > IceCreamObj.eatWaitTime)
			{
				this.SetDeleted();
			}
			break;
		case IceCreamObj.STATE_BEING_EATEN:
		{
			float eatProgress = this.currentStateTime / IceCreamObj.eatTime;
			// Scale falls from 3 to 0 over 800 units; at 400 it is 1.5, so the item sits 30 units
			// ahead of the pig head along the player's angle.
			this.Scale((1f - eatProgress) * IceCreamObj.eatScale);
			PigGameObj.scrapVec1.set(this.scale.x * 20f, 0f);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.eaterPlayer.angle));
			this.pos.set(this.eaterPlayer.pigHead.pos);
			this.pos.add(PigGameObj.scrapVec1);
			this.angle = this.eaterPlayer.angle + this.angleOfs;
			if (this.currentStateTime > IceCreamObj.eatTime)
			{
				this.SetDeleted();
			}
			break;
		}
		}
	}

	public override void Draw()
	{
		if (this.currentState == IceCreamObj.STATE_ON || this.currentState == IceCreamObj.STATE_EAT_WAIT || this.currentState == IceCreamObj.STATE_BEING_EATEN)
		{
			// Frames are clamped before drawing in case the current frame index is past the
			// single-frame animation.
			this.currentAnim.ClampFrameNum();
			this.DrawSpriteAnimCamera(this.currentAnim, 0);
		}
	}

	protected Vec2 vel = new Vec2(0f);

	public float playSpeed = 1f;

	protected DelayTimer attackTimer = new DelayTimer(100f);

	private DelayTimer jiggleTimer = new DelayTimer(80f);

	private Vec2 jiggleVel = new Vec2(0f);

	private Vec2 destination = new Vec2(0f);

	/// <summary>
	/// Set only while a player is eating the item; BEING_EATEN follows this player's head.
	/// </summary>
	private Player eaterPlayer;

	private float angleOfs;

	public const int STATE_WARMING_UP = 1;

	public const int STATE_ON = 2;

	public const int STATE_EAT_WAIT = 3;

	public const int STATE_BEING_EATEN = 4;

	public const int STATE_DELETED = 10;

	protected static int ANIMS_IDLE = 0;

	protected static int ANIMS_SPLAT = 1;

	protected static int ANIMS_MAX = 2;

	/// <summary>
	/// The durations below are in the same scaled time units that Update adds to currentStateTime.
	/// </summary>
	private static float warmUpTime = 1500f;

	private static float flyTime = 1000f;

	private static float eatWaitTime = 1000f;

	private static float eatTime = 800f;

	public static DelayTimer soundTimer = new DelayTimer(1000f);

	public static DelayTimer soundSplatTimer = new DelayTimer(800f);

	private static float jiggleSpeed = 0.1f;

	private static float startAddScale = 6f;

	private static float baseScale = 2f;

	private static float eatScale = 3f;

	public static SpriteAnimShared[] spriteAnimShared;

	public static SpriteSheet spriteSheet;

	/// <summary>
	/// Passed to RandVector2 as the scale of the launch offset from the destination.
	/// </summary>
	public const float expandTime = 200f;

	public const int objMax = 60;

	public static IceCreamObj[] objList;

	private static IceCreamObj[] objListGame;

	private static IceCreamObj[] objListEditor;

	private int internalIndex;
}
