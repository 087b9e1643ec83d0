/*
 * Pooled goal holes for a pearl-scoring mode, one per owner index 0 to 3, each drawn in its
 * owner's colour or as a bug sprite when that owner's player is a robot. StaticLoad builds two
 * fixed pools of six, one for gameplay and one for the editor, and marks every slot deleted.
 * LaunchObj then reuses the first deleted slot that the current level accepts. A launched goal
 * starts in STATE_INIT; on its first gameplay Update it either removes itself when its owner
 * trails the leader in pearls, or drops into STATE_IDLE, where it polls TiePearlBall objects for
 * capture. CollHitThisBall credits one pearl to the owner's player, and the editor save, load and
 * info-box code keep the owner index within 0 to 3.
 */
using System.IO;
using UnityEngine;

public sealed class TiePearlGoal : AnimSpriteObj
{
	/// <summary>
	/// Shared by all instances; StaticLoad creates it once, and every InitAnim call hands it to the
	/// new SpriteAnim.
	/// </summary>
	new private static SpriteSheet spriteSheet = null;
	/// <summary>
	/// InitAnim passes the current entry at an index into each new SpriteAnim, then stores that
	/// anim's sharedData back at the same index. The constructor replaces the whole array each time
	/// an instance is made.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;
	protected const int ANIMS_IDLE_RED = 0;
	protected const int ANIMS_IDLE_YELLOW = 1;
	protected const int ANIMS_IDLE_GREEN = 2;
	protected const int ANIMS_IDLE_BLUE = 3;
	protected const int ANIMS_PEARL_START = 4;
	protected const int ANIMS_IDLE_BUG = 5;
	protected const int ANIMS_MAX = 6;
	private static float playSpeed = 1f;
	/// <summary>
	/// Frame the next Launch starts its animation on. It is shared by all goals and wraps back to 0
	/// once it reaches the current animation's frame count.
	/// </summary>
	private static int nextAnimFrame = 0;

	/// <summary>
	/// Pool size per list, so at most six goals can be live in gameplay and six in the editor at
	/// once.
	/// </summary>
	public const int objMax = ANIMS_MAX;
	/// <summary>
	/// Points at whichever pool the last LaunchObj or StaticLoad selected; objListGame and
	/// objListEditor hold the actual slots.
	/// </summary>
	private static TiePearlGoal[] objList;
	private static TiePearlGoal[] objListGame;
	private static TiePearlGoal[] objListEditor;

	string bowName = "BOW";

	// OBJECT RANDOMIZATION STUFF
	private static float shootProb = .4f;
	private static int eightBallMax = 1;

	private bool flipHoriz = false;
	private Vec2 oldPos = new Vec2(0);

	private Vec2 flashPos = new Vec2(0);

	private DelayTimer flashTimer = new DelayTimer(30);

	private float moveRange = 128f;
	private Vec2 vel = new Vec2(0);
	private float driveSpeed = .3f;

	private float plateSizeWidth = 8f;
	private float plateSizeHeight = 8f;

	/// <summary>
	/// Allocates the per-instance anim slots. The anims themselves are built later by LoadContent,
	/// which StaticLoad calls right after construction.
	/// </summary>
	public TiePearlGoal()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth = 32;
		cellHeight = 32;
	}
	protected const int STATE_INIT = 0;
	protected const int STATE_IDLE = 1;
	protected const int STATE_FLASH_TIME = 2;
	protected const int STATE_GET_BALL = 3;
	
	private static float waitTimeAdd = (float)(1000);
	private static float waitTimeBase = 500;

	private float waitTime = 0f;

	/// <summary>
	/// Resets currentStateTime on every transition, so each state's timing starts from zero. Idle
	/// clears velocity and rolls a wait time: with a random draw of 0.5, waitTime = 0.4 * (500 +
	/// 0.5 * 1000) = 400. Flash time snapshots the current position as the first burst point and
	/// reloads flashMax bursts.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;

		currentStateTime = 0;

		switch (currentState)
		{
			case STATE_INIT:
				{
				PlayIdleAnim();
			} break;
			case STATE_IDLE:
				{
				vel.setZero();
				PlayIdleAnim();
				waitTime = .4f * (float)(waitTimeBase + CalnoLioBase.Rand.NextDouble() * waitTimeAdd);
			} break;
			case STATE_FLASH_TIME:
				{
				flashPos.set(pos);
				flashCount = flashMax;
				flashTimer.reset();
			} break;
			case STATE_GET_BALL:
				{
				} break;
		}
	}
	int flashCount = 0;
	private static int flashMax = 8;
	int holeOwnerIndex = 0;

	/// <summary>
	/// playerList is indexed directly by holeOwnerIndex, so the owner's player slot must exist. An
	/// owner outside 0 to 3 who is not a robot starts no new animation here.
	/// </summary>
	private void PlayIdleAnim()
	{
		if (MidGame.staticMidGame.playerList[holeOwnerIndex].robotVersion)
		{
			PlayAnim(ANIMS_IDLE_BUG, playSpeed);
		}
		else
		{
			switch (holeOwnerIndex)
			{
				case (0):
					{
					PlayAnim(ANIMS_IDLE_RED, playSpeed);
				} break;
				case (1):
					{
					PlayAnim(ANIMS_IDLE_YELLOW, playSpeed);
				} break;
				case (2):
					{
					PlayAnim(ANIMS_IDLE_GREEN, playSpeed);
				} break;
				case (3):
					{
					PlayAnim(ANIMS_IDLE_BLUE, playSpeed);
				} break;

			}
		}
	}

	/// <summary>
	/// The four owner idles sit on consecutive cells 7 to 10 of row 4, in the order red, yellow,
	/// green, blue, matching the ANIMS_IDLE_ constants and owner indices 0 to 3. The bug idle uses
	/// cell (34, 0), and each anim is a single looping frame.
	/// </summary>
	public override void LoadContent()
	{
		int cellWidth = (int)64;
		int cellHeight = (int)64;
		int tmpInit = 0;
		InitAnim(tmpInit, true, cellWidth, cellHeight, new Point(7 + tmpInit, 4), 1);
		tmpInit++;
		InitAnim(tmpInit, true, cellWidth, cellHeight, new Point(7 + tmpInit, 4), 1);
		tmpInit++;
		InitAnim(tmpInit, true, cellWidth, cellHeight, new Point(7 + tmpInit, 4), 1);
		tmpInit++;
		InitAnim(tmpInit, true, cellWidth, cellHeight, new Point(7 + tmpInit, 4), 1);
		tmpInit++;
		InitAnim(ANIMS_IDLE_BUG, true, cellWidth, cellHeight, new Point(34, 0), 1);

		//What size should our grounded middle plate be?
		scale.set(3.0f);

		// Centres the sprite on pos, matching the collision rect below, which is built from
		// half-extents around pos.
		origin.set(.5f);

		// The hit half-size is the 8-unit plate scaled by scale.x on both axes: 8 * 3 = 24, giving
		// a 48 by 48 box.
		hitWidthHalf = plateSizeWidth;
		hitHeightHalf = plateSizeHeight;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// Builds the SpriteAnim for one slot from the shared sheet, then stores its sharedData back
	/// into spriteAnimShared at the same index.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex]
			, newAnimIndex
			, newLooping
			, spriteSheet
			, cellWidth, cellHeight
			, 0, rowEnd
			, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Level-load path. It always uses the gameplay pool, reads the saved data into the first free
	/// slot the level accepts, then relaunches that slot at the position and owner that loading
	/// left on it. Returns null when all six slots are in use or the level refuses them.
	/// </summary>
	public static TiePearlGoal LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{
				if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
				{
					objList[i].LoadLevelData(scanner, verbose);
					objList[i].Launch(objList[i].pos, objList[i].holeOwnerIndex);
					return objList[i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Spawns a goal at newPos for owner newPlateType, choosing the editor or gameplay pool by
	/// whether the editor is active. The first deleted slot the level accepts is reused, and null
	/// comes back when none is available.
	/// </summary>
	public static TiePearlGoal LaunchObj(Vec2 newPos, int newPlateType)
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
			if (objList[i].Deleted())
			{
				if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
				{
					objList[i].Launch(newPos, newPlateType);
					return objList[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Resets a pooled slot into a fresh goal. SetState(STATE_INIT) runs before SetAnimFrame so
	/// that the idle animation for the new owner is current when the start frame is applied.
	/// </summary>
	public void Launch(Vec2 newPos, int newHoleOwner)
	{
		Spawn();

		pos.set(newPos);

		angle = 0;

		holeOwnerIndex = newHoleOwner;
		SetState(STATE_INIT);

		//Let's make it so the previous plate doesn't have the first animation shown
		SetAnimFrame(nextAnimFrame);
		// With the single-frame idle anims built in LoadContent, this wraps straight back to 0 on
		// every launch.
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}

		//Immediately get it's collRect in check
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		// Collision is switched off on launch. Pearl capture is polled from UpdateStates while the
		// goal is idle.
		CollOn(false);
	}

	public static void LoadTextures()
	{

	}

	/// <summary>
	/// Can be called repeatedly: the sheet and both pools are created only once, but every call
	/// marks all slots in both pools deleted, clearing goals from a previous level. It must run
	/// before either LaunchObj, which indexes the pools without a null check.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}

		//Now handling the game version of this
		if (objListGame == null)
		{
			objListGame = new TiePearlGoal[TiePearlGoal.objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new TiePearlGoal();
				objListGame[i].LoadContent();
			}

			//And load for the editor version as well
			objListEditor = new TiePearlGoal[TiePearlGoal.objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new TiePearlGoal();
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

	/// <summary>
	/// Only TiePearlBall hits count. The owner is matched by each player's playerNum rather than by
	/// array position, and at most one player is credited. The method still returns true for a
	/// pearl ball even when no playerNum matches.
	/// </summary>
	public override bool CollHitThisBall(BallObj ballObj)
	{
		bool retValue = false;

		//There's actually a lot we should be doing here, releasing the ball etc.
		if (ballObj is TiePearlBall)
		{
			//We need to collect a pearl for the player
			for (int p = 0; p < MidGame.staticMidGame.playerList.Length; p++)
			{
				if (MidGame.staticMidGame.playerList[p].playerNum == holeOwnerIndex)
				{
					MidGame.staticMidGame.playerList[p].ScorePearlPoint();
					break;
				}
			}
			retValue = true;
		}

		return retValue;
	}

	/// <summary>
	/// Advances the state time and runs the per-state logic. Update calls this only while level
	/// gameplay is running.
	/// </summary>
	private void UpdateStates(float timeStep)
	{
		currentStateTime += timeStep;

		switch (currentState)
		{
			case STATE_IDLE:
				{
				CapturedBallCheckCollByHole(TiePearlBall.objList);
			} break;
			case STATE_FLASH_TIME:
				{
				flashTimer.update(timeStep);
				// Each time the timer fires, the camera shakes and one flash in the owner's colour
				// is launched at flashPos. Once flashCount runs out, the goal returns to idle.
				if (flashTimer.isReady())
				{
					//Make sure the camera shakes
					PigGameBase.camera2D.CameraShake(800, 10);

					flashTimer.reset();
					// The pack is static and shared, so it is cleared before this goal fills in
					// its own values.
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(flashPos);
					FxInfoPack.staticPack.newIdleAnimIndex = 0;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.newRed = Player.pigColors[holeOwnerIndex].r;
					FxInfoPack.staticPack.newGreen = Player.pigColors[holeOwnerIndex].g;
					FxInfoPack.staticPack.newBlue = Player.pigColors[holeOwnerIndex].b;
					FxInfoPack.staticPack.newAlpha = Player.pigColors[holeOwnerIndex].a;
					// Later bursts are smaller: with flashMax 8, the first scales from 3.8 to 1.8
					// and the last from 3.1 to 1.1.
					FxInfoPack.staticPack.startScale = 3 + (flashCount * .1f);
					FxInfoPack.staticPack.endScale = 1 + (flashCount * .1f);
					FlashObj.LaunchGroupSpread(1);

					// Moves each burst 64 units up, so the eight bursts stack into a rising
					// column.
					flashPos.y -= 64f;

					flashCount--;
				}

				if (flashCount <= 0)
				{
					SetState(STATE_IDLE);
				}
			} break;
			// Leaves only once the current animation reports done.
			case STATE_GET_BALL:
				{
				if (AnimDone())
				{
					SetState(STATE_IDLE);
				}
			} break;
		}
	}
	public override void Update(FrameTime frameTime)
	{
		float timeStep = frameTime.GetStep() * lm;

		//Let's first make sure we shouldn't be deleted if the other player won already
		if (currentState == STATE_INIT)
		{
			//Don't delete if in the editor
			if (!PigGameBase.editorActive)
			{
				// Runs on the first gameplay update after launch. If the current winner holds more
				// pearls than this goal's owner, the goal deletes itself before base.Update runs;
				// for example, owner 2 pearls and winner 3 deletes it, while a tie keeps the goal
				// and moves it to idle. In the editor the goal stays in STATE_INIT.
				int scoreUs = MidGame.GetPlayerProgressMP().GetPearls(holeOwnerIndex);
				int winner = MidGame.GetPlayerProgressMP().FindWinner();
				int scoreWinner = MidGame.GetPlayerProgressMP().GetPearls(winner);
				if (scoreWinner > scoreUs)
				{
					//Okay now we delete this animation
					this.SetDeleted();
					//The rest won't update so we should be fine
					return;
				}
				SetState(STATE_IDLE);
			}
		}

		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			UpdateStates(timeStep);
		}

		// The box is shifted by heightPartExtra and its half-height grows by the same amount. One
		// edge therefore stays at pos.y + hitHeightHalf while the other extends by twice
		// heightPartExtra.
		collRect.FindCollRect(pos.x, pos.y - heightPartExtra, hitWidthHalf, hitHeightHalf + heightPartExtra);
		UpdateCollExtents();

		PigGameBase.debugDraw.DrawRect(collRect.min, collRect.max, 1, 1, 1);

		base.Update(frameTime);
	}

	static float heightPartIncrease = 5f;

	float heightPartExtra = 0f;

	public const int EDITOR_PLATE_TYPE = 8;

	/// <summary>
	/// Draws a half-transparent label beside the goal. In easy story mode only owner 0 gets the
	/// bowName text; otherwise the 1-based owner number shows when symbolExtraSizeIndex is above
	/// zero. Placement with hitWidthHalf 24: within 100 of the right edge the label shifts 94 left,
	/// otherwise 74 right. When y is under 150 it moves +24, otherwise -104.
	/// </summary>
	public void DrawEasyViewSymbol()
	{
		if (MidGame.easyModeSet && MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.STORY)
		{
			if (holeOwnerIndex == 0)
			{
				PigGameBase.fontDrawer.color = new Color(1f, 1f, 1f, .5f);
				// The scale grows by one per size step: index 1 gives 2, and index 3 gives 4.
				PigGameBase.fontDrawer.scale.set(2f + (PigSymbol.symbolExtraSizeIndex - 1));
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.AppendLocal(bowName);

				PigGameObj.scrapDrawVec1.set(pos);

				if (PigGameObj.scrapDrawVec1.x > CalnoLioBase.GameWidth - 100f)
				{
					PigGameObj.scrapDrawVec1.x -= 70f + hitWidthHalf;
				}
				else
				{
					PigGameObj.scrapDrawVec1.x += 50f + hitWidthHalf;
				}

				if (PigGameObj.scrapDrawVec1.y < 150f)
				{
					PigGameObj.scrapDrawVec1.y += hitWidthHalf;
				}
				else
				{
					PigGameObj.scrapDrawVec1.y -= 80f + hitWidthHalf;
				}

				PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
			}
		}
		else if (PigSymbol.symbolExtraSizeIndex > 0)
		{
			PigGameBase.fontDrawer.color = new Color(1f, 1f, 1f, .5f);
			PigGameBase.fontDrawer.scale.set(2f + (PigSymbol.symbolExtraSizeIndex - 1));
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append(holeOwnerIndex + 1);

			PigGameObj.scrapDrawVec1.set(pos);

			if (PigGameObj.scrapDrawVec1.x > CalnoLioBase.GameWidth - 100f)
			{
				PigGameObj.scrapDrawVec1.x -= 70f + hitWidthHalf;
			}
			else
			{
				PigGameObj.scrapDrawVec1.x += 50f + hitWidthHalf;
			}

			if (PigGameObj.scrapDrawVec1.y < 150f)
			{
				PigGameObj.scrapDrawVec1.y += hitWidthHalf;
			}
			else
			{
				PigGameObj.scrapDrawVec1.y -= 80f + hitWidthHalf;
			}

			PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
		}
	}

	static string[] editorNames = new string[]
	{
		"Goal Owner",
	};

	public override void Draw()
	{
		DrawEasyViewSymbol();

		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0);

		//This is how we make sure it doesn't show a pearl
		PlayIdleAnim();
	}

	public override void EditorDraw()
	{
		// Picks the anim directly by owner index, so the editor shows the colour idle for owners 0
		// to 3 and never the bug sprite.
		currentAnim = anims[holeOwnerIndex];
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0);
	}

	/// <summary>
	/// Returns the nearest live goal whose owner equals searchPlateType, or null. Distances are
	/// compared squared against a start of 100000000, so goals 10000 or more units away are never
	/// chosen. Null entries and deleted slots are skipped.
	/// </summary>
	public static PigGameObj GetObjClosest(TiePearlGoal[] gameObjList, Vec2 testPos, int searchPlateType)
	{
		if (gameObjList != null)
		{
			int closestIndex = -1;
			float closestdistSqr = 100000000f;
			for (int i = 0; i < gameObjList.Length; i++)
			{
				TiePearlGoal scrapPig = gameObjList[i];
				if (scrapPig != null)
				{
					if (!scrapPig.Deleted())
					{
						float testdistSqr = testPos.distanceSquared(scrapPig.pos);
						if (testdistSqr < closestdistSqr)
						{
							if (scrapPig.holeOwnerIndex == searchPlateType)
							{
								closestdistSqr = testdistSqr;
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
	/// Steps the owner by arg0 and clamps it to 0 to 3 rather than wrapping: owner 3 cycled by +1
	/// stays 3.
	/// </summary>
	public override bool CycleVariables(int arg0)
	{
		holeOwnerIndex += arg0;

		//Clamp the owner index
		if (holeOwnerIndex > 3)
		{
			holeOwnerIndex = 3;
		}
		else if (holeOwnerIndex < 0)
		{
			holeOwnerIndex = 0;
		}
		return true;
	}
	/// <summary>
	/// Writes the base data, a verbose "Goal Owner" label, then the owner index. LoadLevelData must
	/// read these back in the same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		//General info like pos and angle
		int editorButtonChangeNum = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		//Can still add object data here
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorButtonChangeNum], verbose);
		saveStr = EditObj.saveValue(saveStr, holeOwnerIndex);
		editorButtonChangeNum++;
		return saveStr;
	}

	/// <summary>
	/// Mirrors SaveEditorData: the base fields, then the optional verbose label, then the owner
	/// index.
	/// </summary>
	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);

		PigGameObj.LoadVerbose(scanner, verbose);
		holeOwnerIndex = PigGameObj.LoadInt(scanner);
	}

	/// <summary>
	/// Adds one integer field for the owner at the shared infoIndex, then advances infoIndex so the
	/// next populator writes to the following slot.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		//First send our previous infoButton index as the saver/
		int editorButtonChangeNum = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[editorButtonChangeNum], PigGameObj.infoIndex);
		editorButtonChangeNum++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Maps owners 0 to 3 to a display name for the editor button; any other value gives an empty
	/// string.
	/// </summary>
	private string GetPlayerString(int playerNum)
	{
		switch (playerNum)
		{
			case (0):
				{
				return "Bow";
			}
			case (1):
				{
				return "Sparky";
			}
			case (2):
				{
				return "Leif";
			}
			case (3):
				{
				return "Inja";
			}
			default:
				{
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// Appends the owner's name to the button at slot EDITOR_PLATE_TYPE, which must be an
	/// EditorButtonInput or the cast throws.
	/// </summary>
	private void SetupDetails(EditorButtonBase[] infoButtons, int playerNum)
	{
		EditorButtonInput teamInput = ((EditorButtonInput)(infoButtons[EDITOR_PLATE_TYPE]));
		string colName = GetPlayerString(playerNum);
		teamInput.AddToButtonName(" " + colName);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		SetupDetails(infoButtons, holeOwnerIndex);
		PigGameObj.UpdateEditorBox(((EditorButtonInput)(infoButtons[EDITOR_PLATE_TYPE])), holeOwnerIndex);
	}
	/// <summary>
	/// Clamps an edited owner into 0 to 3, so 5 becomes 3 and -1 becomes 0. It raises
	/// updateInfoButton whenever it had to clamp.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case (EDITOR_PLATE_TYPE):
				{
				holeOwnerIndex = inputButton.GetInt();
				//Make sure we can't take these below 0
				if (holeOwnerIndex < 0)
				{
					holeOwnerIndex = 0;
					PigGameObj.updateInfoButton = true;
				}
				if (holeOwnerIndex >= 4)
				{
					holeOwnerIndex = 3;
					PigGameObj.updateInfoButton = true;
				}
			} break;
		}
	}

	//This is set up to allow presets
	public override void Copy(PigGameObj src)
	{
		// src must be a TiePearlGoal or the cast throws InvalidCastException. Beyond the base
		// data, only the owner index is copied.
		base.Copy(src);

		TiePearlGoal newObj = (TiePearlGoal)src;


		holeOwnerIndex = newObj.holeOwnerIndex;
	}
}
