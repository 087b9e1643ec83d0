/*
 * Runs a decorative beer glass that slides along the wall block under it, bounces back and pauses,
 * and falls and breaks when that block reports a big bump. LaunchObj creates a glass, registers it
 * with the current level and calls Launch, which resets it and enters INIT. Each Update checks for
 * a bump first, then advances the states: INIT picks an axis from the block underneath, MOVE and
 * WAIT alternate, and FALLING leads to FALL_HIT and FALL_DONE. Foam, glass decals and sound go
 * through the shared FxInfoPack.staticPack, filled just before each launch.
 */
using System.IO;
using UnityEngine;
public sealed class DecorationBeer : PigGameObj
{
	/// <summary>
	/// Animation slot indices; LoadContent maps them to neighbouring cells of the sprite sheet.
	/// </summary>
	private const int ANIMS_SLIDING_RIGHT = 0;
	private const int ANIMS_SLIDING_LEFT = 1;
	private const int ANIMS_STILL = 2;
	private const int ANIMS_BROKEN = 3;
	private const int ANIMS_MAX = 4;
	/// <summary>
	/// Shared by all glasses; StaticLoad creates the sheet only if it is not loaded yet.
	/// </summary>
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	public const int objMax = 100;
	private static float basicScale = 2f;
	private bool validHits;
	private bool movesHorizontal;
	private WallBlock currentBlock;
	private static float artOffsetHeight;
	public float playSpeed = 1f;
	/// <summary>
	/// Speed per unit of update step; each vel component only ever holds 0 or plus or minus this
	/// value.
	/// </summary>
	private float travelSpeed = 0.15f;
	private Vec2 vel = new Vec2(0f);
	private Vec2 targetPos = new Vec2();
	/// <summary>
	/// Interval between foam bursts while moving, in update-step units.
	/// </summary>
	private DelayTimer foamTimer = new DelayTimer(120f);
	public static int makeLightChance = 10;
	private static float fallSpinSpeed = 0.0003f;
	/// <summary>
	/// Delay before INIT may start moving, and the length of each WAIT.
	/// </summary>
	private static float waitTime = 1500f;
	private DelayTimer hitTimer = new DelayTimer(40f);
	/// <summary>
	/// State values; Draw relies on their numeric order and draws only states below FALL_HIT.
	/// </summary>
	private const int STATE_MOVE = 0;
	private const int STATE_WAIT = 1;
	private static float testTime = 100f;
	private const int STATE_INIT = 2;
	private const int STATE_FALLING = 3;
	private const int STATE_FALL_HIT = 4;
	private const int STATE_FALL_DONE = 5;
	/// <summary>
	/// Uses 32-pixel cells and a 40 by 40 hit box around pos.
	/// </summary>
	public DecorationBeer()
	{
		anims = new SpriteAnim[4];
		spriteAnimShared = new SpriteAnimShared[4];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 20f;
		hitHeightHalf = 20f;
		worldType = 5;
	}
	/// <summary>
	/// Also restarts currentStateTime. MOVE plays slot 0 when a velocity component is positive and
	/// slot 1 when one is negative; with zero velocity the current animation stays.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_MOVE:
			if (vel.x > 0f || vel.y > 0f)
			{
				PlayAnim(0, playSpeed);
			}
			else if (vel.x < 0f || vel.y < 0f)
			{
				PlayAnim(1, playSpeed);
			}
			break;
		case STATE_WAIT:
			PlayAnim(2, playSpeed);
			break;
		case STATE_INIT:
			PlayAnim(2, playSpeed);
			break;
		case STATE_FALLING:
			PlayAnim(1, playSpeed);
			break;
		// Breaking plays one of four glass sounds, straightens the glass and shows the broken
		// frame.
		case STATE_FALL_HIT:
			PigGameObj.PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);
			angle = 0f;
			PlayAnim(3, playSpeed);
			break;
		}
	}
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
	}
	/// <summary>
	/// Each animation is one frame from row 8, columns 24 to 27, in slot order 0, 2, 1, 3.
	/// </summary>
	public override void LoadContent()
	{
		int cellSize = 32;
		int column = 24;
		InitAnim(0, true, cellSize, cellSize, new Point(column, 8), 1);
		column++;
		InitAnim(2, true, cellSize, cellSize, new Point(column, 8), 1);
		column++;
		InitAnim(1, true, cellSize, cellSize, new Point(column, 8), 1);
		column++;
		InitAnim(3, true, cellSize, cellSize, new Point(column, 8), 1);
		column++;
		PlayAnim(2, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
	}
	/// <summary>
	/// Returns null without launching when the level gives a negative slot index.
	/// </summary>
	public static DecorationBeer LaunchObj(Vec2 spawnPos)
	{
		DecorationBeer decorationBeer = new DecorationBeer();
		decorationBeer.LoadContent();
		if (MidGame.CurrentLevel().GetNewDecorObj(decorationBeer) >= 0)
		{
			decorationBeer.Scale(2f);
			decorationBeer.Launch(spawnPos);
			return decorationBeer;
		}
		return null;
	}
	/// <summary>
	/// Same, but position and other settings are read from level data before Launch.
	/// </summary>
	public static DecorationBeer LaunchObj(StringReader scanner, bool verbose)
	{
		DecorationBeer decorationBeer = new DecorationBeer();
		decorationBeer.LoadContent();
		if (MidGame.CurrentLevel().GetNewDecorObj(decorationBeer) >= 0)
		{
			decorationBeer.LoadLevelData(scanner, verbose);
			decorationBeer.Launch(decorationBeer.pos);
			return decorationBeer;
		}
		return null;
	}
	/// <summary>
	/// Resets movement and collision so a glass starts at rest on spawnPos. The random start time
	/// of 0 to 2000 lets some glasses pass the 1500 wait at once and staggers the rest; StopAnim
	/// holds the randomized frame until the next PlayAnim.
	/// </summary>
	public void Launch(Vec2 spawnPos)
	{
		Spawn();
		pos.set(spawnPos);
		movesHorizontal = false;
		angle = 0f;
		currentBlock = null;
		origin.set(0.5f, 0.65f);
		SetState(STATE_INIT);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		RandomizeAnimFrame();
		StopAnim();
		currentStateTime = 2000f * (float)CalnoLioBase.Rand.NextDouble();
	}
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	/// <summary>
	/// Moves pos by vel × timestep, then probes 5 units ahead along the travel direction for a wall
	/// block. Hits are ignored until a block with the axis' matching animation index (0 horizontal,
	/// 5 vertical) has been touched; after that, a block with another index adds
	/// CollHelp.resultCollHit.pushVec, reverses that axis and waits. Finding no block waits without
	/// reversing.
	/// </summary>
	private void TestMove(float timestep)
	{
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			// Foam only counts down while gameplay runs: four particles every 120 units.
			foamTimer.update(timestep);
			if (foamTimer.isReady())
			{
				foamTimer.reset();
				LaunchBeerFoam(4);
			}
		}
		PigGameObj.scrapVec1.set(vel);
		PigGameObj.scrapVec1.multiply(timestep);
		pos.add(PigGameObj.scrapVec1);
		PigGameObj.lineStartPos.set(pos);
		PigGameObj.lineEndPos.set(vel);
		PigGameObj.lineEndPos.normalize();
		float probeLength = 5f;
		PigGameObj.lineEndPos.set(PigGameObj.lineStartPos.x + probeLength * PigGameObj.lineEndPos.x, PigGameObj.lineStartPos.y + probeLength * PigGameObj.lineEndPos.y);
		PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjsClassFlag(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 8);
		if (pigGameObj != null)
		{
			if (movesHorizontal)
			{
				if (!validHits)
				{
					if (pigGameObj.GetAnimIndex() == 0)
					{
						validHits = true;
					}
				}
				else if (pigGameObj.GetAnimIndex() != 0)
				{
					pos.add(CollHelp.resultCollHit.pushVec);
					vel.x = 0f - vel.x;
					SetState(STATE_WAIT);
				}
			}
			else if (!validHits)
			{
				if (pigGameObj.GetAnimIndex() == 5)
				{
					validHits = true;
				}
			}
			else if (pigGameObj.GetAnimIndex() != 5)
			{
				pos.add(CollHelp.resultCollHit.pushVec);
				vel.y = 0f - vel.y;
				SetState(STATE_WAIT);
			}
			// Whatever block was hit becomes the one checked for big bumps.
			currentBlock = (WallBlock)pigGameObj;
		}
		else
		{
			SetState(STATE_WAIT);
		}
	}
	/// <summary>
	/// Starts a fall when the current block's bigBumpCounter is positive, unless already falling or
	/// broken.
	/// </summary>
	private void CheckForBigBump()
	{
		if (currentBlock != null && currentState != STATE_FALLING && currentState != STATE_FALL_HIT && currentState != STATE_FALL_DONE && currentBlock.bigBumpCounter > 0)
		{
			targetPos.set(currentBlock.pos);
			// Target is 64 units from the block's centre along the dominant axis of the vector
			// from the glass to the bump. A bump at (+100,+20) from the glass gives block centre
			// plus (64,0).
			float offset = 64f;
			PigGameObj.scrapVec1.set(currentBlock.bigBumpPos);
			PigGameObj.scrapVec1.subtract(pos);
			if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
			{
				if (PigGameObj.scrapVec1.x > 0f)
				{
					targetPos.x += offset;
				}
				else
				{
					targetPos.x -= offset;
				}
			}
			else if (PigGameObj.scrapVec1.y > 0f)
			{
				targetPos.y += offset;
			}
			else
			{
				targetPos.y -= offset;
			}
			SetState(STATE_FALLING);
		}
	}
	private void LaunchBeerFoam(int launchCount)
	{
		// staticPack is shared, so Clear runs first to drop the previous effect's settings; foam
		// starts 30 units toward −y and launches within 30 degrees of −90.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.startPos.y -= 30f;
		FxInfoPack.staticPack.acc.set(0f, 0.00015f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.06f;
		FxInfoPack.staticPack.speedMin = 0.02f;
		FxInfoPack.staticPack.spawnRangeX = 18f;
		FxInfoPack.staticPack.spawnRangeY = 10f;
		FxInfoPack.staticPack.velLaunchAngle = -90f;
		FxInfoPack.staticPack.launchAngleRange = 30f;
		FxInfoPack.staticPack.newIdleAnimIndex = 20;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 2f;
		FxInfoPack.staticPack.lifetime = 600f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}
	/// <summary>
	/// Spreads over a full 360 degrees from pos, with twice the moving foam's extra speed and 800
	/// lifetime instead of 600.
	/// </summary>
	private void LaunchBeerFoamBreak(int launchCount)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.acc.set(0f, 0.00015f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.12f;
		FxInfoPack.staticPack.speedMin = 0.02f;
		FxInfoPack.staticPack.spawnRangeX = 20f;
		FxInfoPack.staticPack.spawnRangeY = 20f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 20;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 2f;
		FxInfoPack.staticPack.lifetime = 800f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}
	/// <summary>
	/// One glass decal at a random whole angle from Rand.Next(360), lasting 20000.
	/// </summary>
	private void LaunchBeerGlassBreak()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.launchAngle = CalnoLioBase.Rand.Next(360);
		FxInfoPack.staticPack.newIdleAnimIndex = 15;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.fxType = 3;
		FxInfoPack.staticPack.endScale = 2f;
		FxInfoPack.staticPack.lifetime = 20000f;
		FxDecalsGeneral.LaunchNew();
	}
	/// <summary>
	/// Step is the frame step times lm. In the editor the bump check and states are skipped and
	/// only base.Update runs.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		if (!PigGameBase.editorActive)
		{
			CheckForBigBump();
			switch (currentState)
			{
			case STATE_INIT:
				if (currentStateTime > waitTime && MidGame.staticMidGame.LevelGameplayRunning())
				{
					// A zero-length probe at pos finds the block the glass stands on. With vel
					// still zero, the axis chosen gets +travelSpeed.
					PigGameObj.lineStartPos.set(pos);
					PigGameObj.lineEndPos.set(PigGameObj.lineStartPos);
					PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitWallObjsClassFlag(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 8);
					if (pigGameObj != null)
					{
						currentBlock = (WallBlock)pigGameObj;
						if (pigGameObj.GetAnimIndex() == 0)
						{
							movesHorizontal = true;
							vel.y = 0f;
							if (vel.x > 0f)
							{
								vel.x = 0f - travelSpeed;
							}
							else
							{
								vel.x = travelSpeed;
							}
							SetState(STATE_MOVE);
						}
						else if (pigGameObj.GetAnimIndex() == 5)
						{
							movesHorizontal = false;
							vel.x = 0f;
							if (vel.y > 0f)
							{
								vel.y = 0f - travelSpeed;
							}
							else
							{
								vel.y = travelSpeed;
							}
							SetState(STATE_MOVE);
						}
					}
				}
				break;
			case STATE_WAIT:
				// Back to MOVE keeps the velocity reversed in TestMove, so the glass heads the
				// other way.
				if (currentStateTime > waitTime)
				{
					SetState(STATE_MOVE);
				}
				break;
			case STATE_MOVE:
				TestMove(step);
				break;
			case STATE_FALLING:
			{
				// Each update closes 20% of the remaining distance (100 becomes 80, then 64) while
				// spinning fallSpinSpeed per unit of step.
				float t = 0.2f;
				pos.lerp(targetPos, t);
				angle += step * fallSpinSpeed;
				hitTimer.update(step);
				if (hitTimer.isReady())
				{
					hitTimer.reset();
					LaunchBeerFoamBreak(6);
				}
				// After 250 the glass lands: a 20-particle burst, a glass decal and the break
				// state.
				if (currentStateTime > 250f)
				{
					LaunchBeerFoamBreak(20);
					LaunchBeerGlassBreak();
					SetState(STATE_FALL_HIT);
				}
				break;
			}
			case STATE_FALL_HIT:
				hitTimer.update(step);
				if (hitTimer.isReady())
				{
					hitTimer.reset();
					LaunchBeerFoamBreak(8);
				}
				// After 300 it rests in FALL_DONE, which no branch of Update handles further.
				if (currentStateTime > 300f)
				{
					SetState(STATE_FALL_DONE);
				}
				break;
			}
		}
		base.Update(frameTime);
	}
	public override void Draw()
	{
		// Only states 0 to 3 draw; the shadow goes first so the glass draws over it.
		if (currentState < 4)
		{
			DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh);
			currentAnim.ClampFrameNum();
			DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
		}
	}
}
