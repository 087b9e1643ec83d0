/*
 * Runs a pooled turret that paces up and down around its placed position and spits tennis balls to
 * the side it faces. Each instance comes from one of two fixed pools of 50: one for gameplay and
 * one for the editor. StaticLoad builds both pools once and marks every slot deleted, and
 * LaunchObj reuses the first free slot. Update moves the turret by its velocity and drives a state
 * cycle of idle, move, shoot-think, shoot and back to idle. When the shot limit is reached outside
 * multiplayer goals, the cycle ends in a smoking finished state. Editor data is saved, loaded and
 * edited in a fixed order: single-player limit, then moves-around.
 */
using System;
using System.IO;
using UnityEngine;

public sealed class BallSpitter : AnimSpriteObj
{
	private int shootCount;

	private bool flipHoriz;

	protected const int ANIMS_IDLE = 0;

	protected const int ANIMS_SHOOT = 1;

	protected const int ANIMS_MAX = 2;

	protected const int STATE_IDLE = 0;

	protected const int STATE_SHOOT = 1;

	protected const int STATE_MOVE = 2;

	protected const int STATE_SHOOT_THINK = 3;

	protected const int STATE_SHOOT_FINISHED = 4;

	public const int objMax = 50;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	private static float playSpeed = 1f;

	private static int nextAnimFrame = 0;

	private float moveTime;

	private static float shootProb = 1f;

	private static float moveTimeAdd = 0f;

	private static float moveTimeBase = 1000f;

	private static BallSpitter[] objList;

	private static BallSpitter[] objListGame;

	private static BallSpitter[] objListEditor;

	public new const int EDITOR_SINGLE_PLAYER_LIMIT = 8;

	public new const int EDITOR_MOVES_AROUND = 9;

	private static string[] editorNames = new string[2]
	{
		"Single Player Limit",
		"Moves Around"
	};

	private float shadowExtraY = 60f;

	public int singlePlayerLimit = 10;

	private bool movesAround = true;

	private DelayTimer smokeTimer = new DelayTimer(100);

	private Vec2 startingPos = new Vec2(0f);

	private float moveRange = 128f;

	private Vec2 vel = new Vec2(0f);

	private float driveSpeed = 0.3f;

	private float baseScale = 2f;

	public BallSpitter()
	{
		// Sets the raw state field only; the state timers are set when Launch calls
		// SetState(STATE_IDLE).
		currentState = 0;
		anims = new SpriteAnim[2];
		spriteAnimShared = new SpriteAnimShared[2];
		cellWidth = 64;
		cellHeight = 64;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		worldType = 1;
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_IDLE:
			vel.setZero();
			PlayAnim(0, playSpeed);
			// With moveTimeAdd at 0 the random term adds nothing, so idle lasts 0.4 * 1000 = 400
			// time units before the turret moves.
			moveTime = 0.4f * (moveTimeBase + (float)CalnoLioBase.Rand.NextDouble() * moveTimeAdd);
			break;
		case STATE_SHOOT:
			vel.setZero();
			PlayAnim(1, playSpeed);
			// Shots are skipped while the level already holds the ball cap, and skipped shots do
			// not count toward singlePlayerLimit.
			if (currentLevel.ballListCurr < LevelObj.ballSpitterTestAmountMax)
			{
				// The ball spawns at the edge of the hit box on the facing side; a negative
				// scale.x means mirrored, so the shot goes left.
				float dirX = ((scale.x > 0f) ? hitWidthHalf : (0f - hitWidthHalf));
				float shootSideDir = ((scale.x > 0f) ? 1f : (-1f));
				// If NextDouble returns values in [0,1), the vertical direction falls between -0.3
				// and 0, giving a slight upward spread.
				TennisBall tennisBall = TennisBall.LaunchObj(pos.x + dirX, pos.y, 0f, shootSideDir, -0.3f + (float)CalnoLioBase.Rand.NextDouble() * 0.3f, spit: true, 0, this);
				if (tennisBall != null)
				{
					tennisBall.SetSafeSpawnPos(tennisBall.pos);
				}
				shootCount++;
			}
			break;
		case STATE_SHOOT_THINK:
			vel.setZero();
			PlayAnim(0, playSpeed);
			// Shoot-think is a short pause: 0.1 * 1000 = 100 time units.
			moveTime = 0.1f * (moveTimeBase + (float)CalnoLioBase.Rand.NextDouble() * moveTimeAdd);
			break;
		case STATE_SHOOT_FINISHED:
			vel.setZero();
			StopAnim();
			break;
		case STATE_MOVE:
		{
			PlayAnim(0, playSpeed);
			float type = (float)CalnoLioBase.Rand.NextDouble();
			// About one move in five is a pause with zero velocity.
			if (type < 0.2f)
			{
				vel.set(0f);
			}
			else if (pos.y > startingPos.y + moveRange)
			{
				vel.y = 0f - driveSpeed;
			}
			else if (pos.y < startingPos.y - moveRange)
			{
				vel.y = driveSpeed;
			}
			else
			{
				type = (float)CalnoLioBase.Rand.NextDouble();
				if (type < 0.5f)
				{
					vel.y = driveSpeed;
				}
				else
				{
					vel.y = 0f - driveSpeed;
				}
			}
			// Turrets with movement disabled still run through this state, so they still pause for
			// moveTime between shots.
			if (!movesAround)
			{
				vel.set(0f);
			}
			moveTime = moveTimeBase + (float)CalnoLioBase.Rand.NextDouble() * moveTimeAdd;
			break;
		}
		}
	}

	public override void LoadContent()
	{
		int animFrames = 8;
		int spitFrames = 8;
		InitAnim(0, newLooping: true, animFrames, spitFrames, new Point(1, 1), 3);
		// The shoot animation does not loop, so AnimDone can end STATE_SHOOT.
		InitAnim(1, newLooping: false, animFrames, spitFrames, new Point(4, 1), 2);
		scale.set(baseScale);
		origin.set(0.5f);
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		// Hit half-sizes scale with the sprite: 32 * 2 = 64.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	private new void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// The shared data created for one animation index is stored back into the static array so
		// later instances can pass it in.
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public static BallSpitter LaunchObj(Vec2 newPos)
	{
		// Editor and gameplay use separate pools. A slot is used only if it is deleted and the
		// level accepts it, which GetNewOtherObj shows by returning a non-negative result; null
		// means no slot could be used.
		objList = ((!PigGameBase.editorActive) ? objListGame : objListEditor);
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].Launch(newPos);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 newPos)
	{
		Spawn();
		// Records the mirror sign before Scale(baseScale) sets the size; UpdateScale then puts the
		// sign back on scale.x.
		flipHoriz = scale.x < 0f;
		Scale(baseScale);
		UpdateScale();
		pos.set(newPos);
		startingPos.set(pos);
		shootCount = 0;
		angle = 0f;
		SetState(STATE_IDLE);
		PlayAnim(0, playSpeed);
		// Gives each new turret the next animation frame, wrapping at the frame count, so
		// neighbouring turrets do not animate in lockstep.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		// Collision is switched off for the turret after its rectangle is computed.
		CollOn(newCollOn: false);
	}

	public static BallSpitter LaunchObj(StringReader scanner, bool verbose)
	{
		// Level loading always draws from the gameplay pool. LoadLevelData fills in position and
		// settings before Launch, so the loaded position becomes startingPos.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	public void UpdateScale()
	{
		if (flipHoriz)
		{
			scale.x = 0f - Mathf.Abs(scale.x);
		}
		else
		{
			scale.x = Mathf.Abs(scale.x);
		}
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// Safe to call again: the sheet and pools are built only once, but every slot in both pools is
	/// reset to deleted on each call.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objListGame == null)
		{
			objListGame = new BallSpitter[50];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new BallSpitter();
				objListGame[i].LoadContent();
			}
			objListEditor = new BallSpitter[50];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new BallSpitter();
				objListEditor[i].LoadContent();
			}
		}
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}

	private void UpdateStates(float timeStep)
	{
		// The timer is reset to 0 by each SetState, so moveTime is measured from entry into the
		// current state.
		currentStateTime += timeStep;
		switch (currentState)
		{
		case STATE_IDLE:
			if (currentStateTime > moveTime)
			{
				SetState(STATE_MOVE);
			}
			break;
		case STATE_SHOOT_THINK:
			if (currentStateTime > moveTime)
			{
				// With shootProb at 1, any NextDouble result up to 1 passes, so the think state
				// always leads to a shot.
				if ((float)CalnoLioBase.Rand.NextDouble() <= shootProb)
				{
					SetState(STATE_SHOOT);
				}
				else
				{
					SetState(STATE_IDLE);
				}
			}
			break;
		case STATE_MOVE:
			// Movement ends early if the turret leaves the band around its start, so it cannot
			// drift far past moveRange.
			if (pos.y > startingPos.y + moveRange || pos.y < startingPos.y - moveRange || currentStateTime > moveTime)
			{
				// Multiplayer goal levels ignore the shot limit and keep shooting.
				if (shootCount >= singlePlayerLimit && !MidGame.CurrentLevel().MultiplayerGoalType())
				{
					SetState(STATE_SHOOT_FINISHED);
				}
				else
				{
					SetState(STATE_SHOOT_THINK);
				}
			}
			break;
		case STATE_SHOOT_FINISHED:
			smokeTimer.update(timeStep);
			// Each time the smoke timer fires, one smoke chunk is launched upward (angle 270,
			// spread 30) and grows from 1.2 to 1.5 times the turret's scale.
			if (smokeTimer.isReady())
			{
				smokeTimer.reset();
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.speedAdd = 0.06f;
				FxInfoPack.staticPack.speedMin = 0.04f;
				FxInfoPack.staticPack.accAdd = -0.05f;
				FxInfoPack.staticPack.accMin = -0.03f;
				FxInfoPack.staticPack.velLaunchAngle = 270f;
				FxInfoPack.staticPack.launchAngleRange = 30f;
				FxInfoPack.staticPack.newIdleAnimIndex = 2;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.randomizeFrame = false;
				FxInfoPack.staticPack.startScale = scale.x * 1.2f;
				FxInfoPack.staticPack.endScale = scale.x * 1.5f;
				FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
				FxInfoPack.staticPack.spinSpeedMin = 0.02f;
				FxInfoPack.staticPack.lifetime = 2000f;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
			break;
		case STATE_SHOOT:
			if (AnimDone())
			{
				SetState(STATE_IDLE);
			}
			break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		// The frame step is multiplied by lm; motion and states freeze while level gameplay is not
		// running, but base.Update still runs.
		float twoTimeStep = frameTime.GetStep() * lm;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			pos.add(twoTimeStep * vel.x, twoTimeStep * vel.y);
			UpdateStates(twoTimeStep);
		}
		base.Update(frameTime);
	}

	public override void Draw()
	{
		currentAnim.ClampFrameNum();
		PigGameObj.scrapDrawVec2.set(scale);
		// The shadow is the same sprite flattened and flipped vertically (y scale times -0.6),
		// pushed by the shared shadow offset plus 60 down, and drawn black at shadow alpha.
		PigGameObj.scrapDrawVec2.y *= -0.6f;
		PigGameObj.scrapDrawVec1.set(pos);
		PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfs);
		PigGameObj.scrapDrawVec1.y += shadowExtraY;
		currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, 0f, 0f, 0f, PigGameObj.shadowAlpha * Alpha());
		DrawSpriteAnimCamera(currentAnim);
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int onPrint = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		// Write order must match LoadLevelData: limit first, then moves-around.
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[onPrint], verbose);
		saveStr = EditObj.saveValue(saveStr, singlePlayerLimit);
		onPrint++;
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[onPrint], verbose);
		saveStr = EditObj.saveValue(saveStr, movesAround);
		onPrint++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		// Files older than version 14 carry neither value, so the field defaults (limit 10, moves
		// around) stay in force.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 14)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			singlePlayerLimit = PigGameObj.LoadInt(scanner);
			PigGameObj.LoadVerbose(scanner, verbose);
			movesAround = PigGameObj.LoadBoolean(scanner);
		}
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int onPrint = 0;
		// Adds two editor rows and advances the shared infoIndex past them; their positions must
		// line up with the 8 and 9 used in the update and edit methods.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[onPrint], PigGameObj.infoIndex);
		onPrint++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[onPrint], PigGameObj.infoIndex);
		onPrint++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Indices 8 and 9 equal EDITOR_SINGLE_PLAYER_LIMIT and EDITOR_MOVES_AROUND.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], singlePlayerLimit);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], movesAround);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
		case 8:
			singlePlayerLimit = inputButton.GetInt();
			// A limit of zero or less is raised to 1, and updateInfoButton is set so the box shows
			// the corrected value.
			if (singlePlayerLimit <= 0)
			{
				singlePlayerLimit = 1;
				PigGameObj.updateInfoButton = true;
			}
			break;
		case 9:
			movesAround = inputButton.GetBoolean();
			break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		// Only the two editor settings are copied here; everything else comes from base.Copy.
		base.Copy(src);
		BallSpitter s = (BallSpitter)src;
		singlePlayerLimit = s.singlePlayerLimit;
		movesAround = s.movesAround;
	}
}
