using System.IO;

public sealed class CheckpointInLevel : WallBlock
{
	/// <summary>
	/// Shared animation set built once in StaticLoad, holding slot 7 (empty) and slot 8 (hit) at
	/// neighbouring sheet cells.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	public const int STATE_EMPTY = 0;

	public const int STATE_HIT_FULL = 1;

	public const int STATE_HIT_UPDATING = 2;

	private const float bouncedTime = 1000f;

	private const float bouncedPlaySpeed = 2f;

	public const int objMax = 50;

	private static CheckpointInLevel[] objList;

	private static CheckpointInLevel[] objListGame;

	private static CheckpointInLevel[] objListEditor;

	private static int nextAnimFrame = 0;

	private float sparkleY;

	private bool shakeOnPos;

	private static float sparkleYSpeed = -0.06f;

	private int shapeType;

	public float playSpeed = 1f / 24f;

	private DelayTimer sparkleTimer = new DelayTimer(30f);

	private float sparkleYReset = 30f;

	private DelayTimer shakeTimer = new DelayTimer(30f);

	private float shakeRange = 5f;

	private float shakeAngRange = 10f;

	/// <summary>
	/// Resting position; shaking offsets from it and STATE_HIT_FULL snaps back to it.
	/// </summary>
	private Vec2 startPos = new Vec2();

	/// <summary>
	/// One entry per playerNum (four), storing the ball count a player held when bumping; Launch
	/// clears them.
	/// </summary>
	private int[] ballCounts = new int[4];

	public CheckpointInLevel()
	{
		cellWidth = 64;
		cellHeight = 64;
		hitWidthHalf = 48f;
		hitHeightHalf = 48f;
		collFlags = 10;
		// The block is marked for single placement in the editor.
		editorSinglePlacement = true;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_HIT_FULL:
			// The full state does not change the animation, so the hit animation from
			// STATE_HIT_UPDATING keeps playing.
			pos.set(startPos);
			angle = 0f;
			break;
		case STATE_HIT_UPDATING:
			CollOn();
			angle = shakeAngRange;
			PlayAnim(8, playSpeed);
			// Sparkles start 30 units below the centre and rise as Update lowers sparkleY.
			sparkleY = sparkleYReset;
			break;
		case STATE_EMPTY:
			CollOn();
			PlayAnim(7, playSpeed);
			break;
		}
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 64, 64);
			spriteAnimSet.InitAnimData(8, loop: true, 16, 16, 64, 64, new Point(10, 4));
			spriteAnimSet.InitAnimData(7, loop: true, 16, 16, 64, 64, new Point(9, 4));
		}
		if (objListGame == null)
		{
			// Both pools hold 50 and are built once; every call marks all slots deleted.
			objListGame = new CheckpointInLevel[50];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new CheckpointInLevel();
				objListGame[i].LoadContent();
			}
			objListEditor = new CheckpointInLevel[50];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new CheckpointInLevel();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
	}

	public override void FinishBigMove()
	{
		// After a large move the current position becomes the new resting point.
		startPos.set(pos);
	}

	public override void LoadContent()
	{
		SetState(STATE_EMPTY);
		// Parks unlaunched instances at (800, 800) with a 96 half-size hit box (48 * scale 2).
		pos.x = 800f;
		pos.y = 800f;
		scale.set(2f);
		origin.set(0.5f);
		hitWidthHalf = 48f;
		hitHeightHalf = 48f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();
		shapeType = newShapeType;
		SetState(STATE_EMPTY);
		pos.set(spawnPos);
		startPos.set(spawnPos);
		angle = newAngle;
		currentAnimation = NewAnimationFull(spriteAnimSet, 7, animTimePerFrame, playSpeed);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		for (int i = 0; i < ballCounts.Length; i++)
		{
			ballCounts[i] = 0;
		}
	}

	public static CheckpointInLevel LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			// Slots must be deleted and also accepted by the level as wall objects; null if none
			// qualify.
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newAngle, newShapeType);
				return objList[i];
			}
		}
		return null;
	}

	public static CheckpointInLevel LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				// Level data supplies the shape type through loadAnimIndex.
				objList[i].Launch(objList[i].pos, objList[i].angle, objList[i].loadAnimIndex);
				return objList[i];
			}
		}
		return null;
	}

	public override bool BallBumped(BallObj bumpBall)
	{
		return true;
	}

	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Ignored while already updating or when the player has no balls; a later bump from the
		// full state triggers it again. The bump always reports handled.
		if (bumpPlayer.ballCount > 0 && currentState != STATE_HIT_UPDATING)
		{
			ballCounts[bumpPlayer.playerNum] = bumpPlayer.ballCount;
			bumpPlayer.HitCheckpoint();
			PigGameObj.PlaySound(MidGame.HIT_CHECKPOINT_SOUND);
			SetState(STATE_HIT_UPDATING);
		}
		return true;
	}

	public override bool AirSuckBumped(Player bumpPlayer)
	{
		// Air-suck contact counts only when the player's testAirSuck is set.
		return bumpPlayer.testAirSuck;
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStepPlayer() * lm;
		base.Update(frameTime);
		// Uses the player time step, and state time advances after the base update.
		currentStateTime += step;
		switch (currentState)
		{
		case STATE_HIT_UPDATING:
			shakeTimer.update(step);
			if (shakeTimer.isReady())
			{
				shakeTimer.reset();
				// Each shake jumps to startPos plus a random offset within shakeRange 5, with the
				// angle alternating between -10 and +10.
				MathHelp.RandVector2(scrapVec1, CalnoLioBase.Rand, shakeRange);
				pos.set(startPos);
				pos.add(scrapVec1);
				if (shakeOnPos)
				{
					angle = 0f - shakeAngRange;
				}
				else
				{
					angle = shakeAngRange;
				}
				shakeOnPos = !shakeOnPos;
			}
			if (currentStateTime < 600f)
			{
				sparkleTimer.update(step);
				if (sparkleTimer.isReady())
				{
					scrapVec1.set(pos);
					scrapVec1.y += sparkleY;
					HudSpriteFlyBall.LaunchSparkles2(1, scrapVec1, 1f, 1f, false);
					HudSpriteFlyBall.LaunchSparkles2(1, scrapVec1, -1f, 1f, false);
					sparkleTimer.reset();
				}
				// Example: over 600 units sparkleY moves from 30 by -0.06 per unit to -6, so the
				// emission point rises from below the centre to just above it.
				sparkleY += sparkleYSpeed * step;
			}
			// After 1000 units the full state restores position and angle.
			if (currentStateTime > 1000f)
			{
				SetState(STATE_HIT_FULL);
			}
			break;
		}
	}
}
