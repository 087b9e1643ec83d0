/*
 * Runs a bird that crosses the level horizontally and drops eggs into free cells. Level loading
 * passes each bird record to one shared bird object, which stores the record's position as one of
 * up to ten starting heights. The bird then cycles through hidden, flying and idle states. On each
 * flight it picks a random stored height and enters from the side nearest its last position, lays
 * at most one egg after a random delay, and goes back to idle once outside the level. A new flight
 * starts only while fewer than four eggs are live. Separate pools for the game and the editor
 * serve LaunchObj(Vec2).
 */
using UnityEngine;
using Rewired;
public sealed class BirdEggSpitter : AnimSpriteObj
{
	/// <summary>
	/// The single bird used for every bird record read from a level file.
	/// </summary>
	private static BirdEggSpitter staticBird = null;
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	private static float playSpeed = 1f;
	private static int nextAnimFrame = 0;
	private static float shootProb = 0.4f;
	private static float preShootTime = 400f;
	private static float preShootTimeExtraBase = 1200f;
	/// <summary>
	/// With this at 0, each idle wait is 0.4 * 2000 = 800 ms.
	/// </summary>
	private static float waitTimeAdd = 0f;
	private static float waitTimeBase = 2000f;
	/// <summary>
	/// Heights recorded from level data and shared by all birds. The count is reset by StaticLoad
	/// and by any SetDeleted.
	/// </summary>
	private static Vec2[] startPositions = new Vec2[10];
	private static int startPositionsUsed = 0;
	protected const int ANIMS_IDLE = 0;

	protected const int ANIMS_SHOOT = 1;

	protected const int ANIMS_MAX = 2;

	protected const int STATE_IDLE = 0;

	protected const int STATE_PRE_SHOOT = 1;

	protected const int STATE_HIDDEN = 2;

	private BirdEgg lastPart;

	private float waitTime;

	private float preShootTimeExtraUse = 800f;

	private Vec2 startingPos = new Vec2(0f);

	private float moveRange = 128f;

	private Vec2 vel = new Vec2(0f);

	private float flySpeed = 0.7f;

	private bool laidEgg;

	private DelayTimer feathersTimer = new DelayTimer(150f);

	public const int objMax = 50;

	private static BirdEggSpitter[] objList;

	private static BirdEggSpitter[] objListGame;

	private static BirdEggSpitter[] objListEditor;

	public BirdEggSpitter()
	{
		this.anims = new SpriteAnim[2];
		BirdEggSpitter.spriteAnimShared = new SpriteAnimShared[2];
		this.cellWidth = 128;
		this.cellHeight = 128;
		this.hitWidthHalf = 64f;
		this.hitHeightHalf = 64f;
		// Every construction allocates new vectors for the shared start positions.
		for (int i = 0; i < BirdEggSpitter.startPositions.Length; i++)
		{
			BirdEggSpitter.startPositions[i] = new Vec2(0f);
		}
		this.editorSinglePlacement = true;
	}

	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		// Drawing is on by default and turned off for idle and hidden, so the bird is visible only
		// during a flight.
		this.drawOn = true;
		switch (this.currentState)
		{
			case STATE_IDLE:
				this.drawOn = false;
				this.vel.setZero();
				this.PlayAnim(0, BirdEggSpitter.playSpeed);
				this.waitTime = 0.4f * (BirdEggSpitter.waitTimeBase + (float)CalnoLioBase.Rand.NextDouble() * BirdEggSpitter.waitTimeAdd);
				break;
			case STATE_PRE_SHOOT:
				this.laidEgg = false;
				this.lastPart = null;
				this.PlayAnim(0, BirdEggSpitter.playSpeed);
				// A random recorded start position sets the height. If the bird is left of the
				// level center it flies right from 64 units inside the left edge; otherwise it
				// flies left from 64 units inside the right edge, mirrored by a negative x scale.
				PigGameObj.scrapVec1.set(BirdEggSpitter.startPositions[CalnoLioBase.Rand.Next(BirdEggSpitter.startPositionsUsed)]);
				MidGame.CurrentLevel().FindLevelCenterPos(PigGameObj.scrapVec2);
				if (this.pos.x < PigGameObj.scrapVec2.x)
				{
					this.vel.x = this.flySpeed;
					this.scale.x = Mathf.Abs(this.scale.x);
					PigGameObj.scrapVec1.x = MidGame.CurrentLevel().levelExtentsMin.x + 64f;
				}
				else
				{
					this.vel.x = -this.flySpeed;
					this.scale.x = -Mathf.Abs(this.scale.x);
					PigGameObj.scrapVec1.x = MidGame.CurrentLevel().levelExtentsMax.x - 64f;
				}
				this.pos.set(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y);
				// Extra delay before laying, uniform in [0, 1200) ms, added to the fixed 400 ms.
				this.preShootTimeExtraUse = (float)CalnoLioBase.Rand.NextDouble() * BirdEggSpitter.preShootTimeExtraBase;
				break;
			case STATE_HIDDEN:
				this.drawOn = false;
				break;
		}
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		// Clears the recorded start positions for all birds, since the count is static.
		BirdEggSpitter.startPositionsUsed = 0;
    }

	public override void LoadContent()
	{
		int rowEnd = 4;
		int columnEnd = 4;
		this.InitAnim(0, true, rowEnd, columnEnd, new Point(0, 0), 2);
		this.InitAnim(1, false, rowEnd, columnEnd, new Point(0, 0), 2);
		this.scale.set(1.5f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 64f;
		this.hitHeightHalf = 64f;
		// Hit half sizes scale with the sprite: 64 * 1.5 = 96.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(BirdEggSpitter.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, BirdEggSpitter.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		BirdEggSpitter.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public static BirdEggSpitter LaunchObj(Vec2 newPos)
	{
		// Also points the shared objList at the chosen pool, which the scanner overload and
		// StaticLoad change as well.
		if (PigGameBase.editorActive)
		{
			BirdEggSpitter.objList = BirdEggSpitter.objListEditor;
		}
		else
		{
			BirdEggSpitter.objList = BirdEggSpitter.objListGame;
		}
		for (int i = 0; i < BirdEggSpitter.objList.Length; i++)
		{
			if (BirdEggSpitter.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(BirdEggSpitter.objList[i]) >= 0)
			{
				BirdEggSpitter.objList[i].Launch(newPos);
				return BirdEggSpitter.objList[i];
			}
		}
		return null;
	}

	public static BirdEggSpitter LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		BirdEggSpitter.objList = BirdEggSpitter.objListGame;
		// Only the first record in a level registers the shared bird with the level. Later records
		// reload it, relaunch it and add its new position to the recorded heights, and the same
		// object is returned each time.
		if (BirdEggSpitter.startPositionsUsed == 0)
		{
			MidGame.CurrentLevel().GetNewOtherObj(BirdEggSpitter.staticBird);
		}
		BirdEggSpitter.staticBird.LoadLevelData(scanner, verbose);
		BirdEggSpitter.staticBird.Launch(BirdEggSpitter.staticBird.pos);
		BirdEggSpitter.startPositions[BirdEggSpitter.startPositionsUsed].set(BirdEggSpitter.staticBird.pos);
		BirdEggSpitter.startPositionsUsed++;
		return BirdEggSpitter.staticBird;
	}

	public void Launch(Vec2 newPos)
	{
		this.Spawn();
		this.pos.set(newPos);
		this.startingPos.set(this.pos);
		this.angle = 0f;
		// Starts hidden; the first flight begins once the hidden time passes waitTime, which is
		// assigned only on entering the idle state.
		this.SetState(STATE_HIDDEN);
		this.PlayAnim(0, BirdEggSpitter.playSpeed);
		this.collRect.FindCollRect(newPos.x, newPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.CollOn(false);
		this.lastPart = null;
	}

	public static void LoadTextures()
	{
	}

	public static void StaticLoad()
	{
		// The sprite sheet, the shared bird and both pools are created once, and each call marks
		// every bird in both pools deleted. objList ends up pointing at the editor pool.
		BirdEggSpitter.startPositionsUsed = 0;
		BirdEgg.StaticLoad();
		if (BirdEggSpitter.spriteSheet == null)
		{
			BirdEggSpitter.spriteSheet = new SpriteSheet("data/birdbig.png");
		}
		if (BirdEggSpitter.staticBird == null)
		{
			BirdEggSpitter.staticBird = new BirdEggSpitter();
			BirdEggSpitter.staticBird.LoadContent();
			BirdEggSpitter.staticBird.SetDeleted();
		}
		if (BirdEggSpitter.objListGame == null)
		{
			BirdEggSpitter.objListGame = new BirdEggSpitter[50];
			for (int i = 0; i < BirdEggSpitter.objListGame.Length; i++)
			{
				BirdEggSpitter.objListGame[i] = new BirdEggSpitter();
				BirdEggSpitter.objListGame[i].LoadContent();
			}
			BirdEggSpitter.objListEditor = new BirdEggSpitter[50];
			for (int i = 0; i < BirdEggSpitter.objListEditor.Length; i++)
			{
				BirdEggSpitter.objListEditor[i] = new BirdEggSpitter();
				BirdEggSpitter.objListEditor[i].LoadContent();
			}
		}
		BirdEggSpitter.objList = BirdEggSpitter.objListGame;
		for (int i = 0; i < BirdEggSpitter.objList.Length; i++)
		{
			BirdEggSpitter.objList[i].SetDeleted();
		}
		BirdEggSpitter.objList = BirdEggSpitter.objListEditor;
		for (int i = 0; i < BirdEggSpitter.objList.Length; i++)
		{
			BirdEggSpitter.objList[i].SetDeleted();
		}
	}

	private int CountBirdEggs()
	{
		int eggCount = 0;
		// Counts live slots in the egg pool, so the result is between 0 and 6.
		for (int i = 0; i < BirdEgg.objList.Length; i++)
		{
			if (BirdEgg.objList[i] != null && !BirdEgg.objList[i].Deleted())
			{
				eggCount++;
			}
		}
		return eggCount;
	}

	private void UpdateStates(float timestep)
	{
		this.currentStateTime += timestep;
		switch (this.currentState)
		{
			case STATE_IDLE:
				if (this.currentStateTime > this.waitTime)
				{
					// With four or more live eggs the wait clock restarts, so the bird checks
					// again after another full wait.
					if (this.CountBirdEggs() < 4)
					{
						this.SetState(STATE_PRE_SHOOT);
						PigGameObj.PlaySound(MidGame.BIRD_FLAP1_SOUND);
					}
					else
					{
						this.currentStateTime = 0f;
					}
				}
				break;
			case STATE_PRE_SHOOT:
				this.pos.x += this.vel.x * timestep;
				this.pos.y += this.vel.y * timestep;
				// Every 150 ms of flight it sheds one to three feathers that drift downward under
				// a small acceleration.
				this.feathersTimer.update(timestep);
				if (this.feathersTimer.isReady())
				{
					this.feathersTimer.reset();
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(this.pos);
					FxInfoPack.staticPack.spawnRangeX = 60f;
					FxInfoPack.staticPack.spawnRangeY = 60f;
					FxInfoPack.staticPack.speedAdd = 0.05f;
					FxInfoPack.staticPack.speedMin = 0.01f;
					FxInfoPack.staticPack.acc.set(0f, 0.00003f);
					FxInfoPack.staticPack.launchAngleRange = 360f;
					FxInfoPack.staticPack.launchAngleIsVel = true;
					FxInfoPack.staticPack.newIdleAnimIndex = 17;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.randomizeFrame = true;
					FxInfoPack.staticPack.startScale = this.scale.x;
					FxInfoPack.staticPack.spinSpeedAdd = 0.03f;
					FxInfoPack.staticPack.spinSpeedMin = 0.01f;
					FxInfoPack.staticPack.endScale = this.scale.x;
					FxInfoPack.staticPack.lifetime = 3000f;
					FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(3) + 1);
				}
				if (this.currentStateTime > BirdEggSpitter.preShootTime)
				{
					// One egg per flight, laid once the total delay has passed and only while the
					// bird is over a non-solid cell. It is placed at the block-snapped position,
					// and it flashes when an egg slot was free.
					if (!this.laidEgg && this.currentStateTime >= BirdEggSpitter.preShootTime + this.preShootTimeExtraUse && MidGame.CurrentLevel().HittingNonSolidCell(this.pos))
					{
						this.laidEgg = true;
						PigGameObj.scrapVec1.set(this.pos);
						MidGame.CurrentLevel().SnapToBlockPos(PigGameObj.scrapVec1);
						this.lastPart = BirdEgg.LaunchObj(PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y);
						PigGameObj.PlaySound(MidGame.BIRD_CLUCK1_SOUND);
						if (this.lastPart != null)
						{
							this.lastPart.MakeFlash();
						}
					}
					// Leaving the level ends the flight; from idle the bird waits and then flies
					// again.
					if (MidGame.CurrentLevel().PosOutsideLevel(this.pos))
					{
						this.SetState(STATE_IDLE);
					}
				}
				break;
			case STATE_HIDDEN:
				if (this.currentStateTime > this.waitTime)
				{
					this.SetState(STATE_PRE_SHOOT);
				}
				break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		// The state logic runs only while level gameplay runs; the base update still runs every
		// frame.
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			this.UpdateStates(step);
		}
		base.Update(frameTime);
	}

	public override void Draw()
	{
		this.currentAnim.ClampFrameNum();
		this.DrawSpriteAnimCamera(this.currentAnim, 0);
	}

	public override void EditorDraw()
	{
		this.currentAnim.ClampFrameNum();
		// Drawn at unit scale, with two 200-unit arrows pointing in the two horizontal directions
		// the bird can fly.
		this.currentAnim.Draw(this.pos, this.angle, this.origin, Vec2.ONE, this.color, 0);
		float length = 200f;
		PigGameBase.debugDraw.DrawArrow(this.pos, 0f, length, 1f, 0.3f, 0.3f);
		PigGameBase.debugDraw.DrawArrow(this.pos, 180f, length, 1f, 0.3f, 0.3f);
	}
}
