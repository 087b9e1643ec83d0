/*
 * Runs the second rooster boss stage. It keeps two pools of six instances, one for game and one
 * for the editor, built once by StaticLoad and marked deleted on every StaticLoad call. LaunchObj
 * claims the first deleted instance that the level accepts through GetNewPillBugObj and returns
 * it, or null when none is free. Launch also starts the current player's camera wait and records
 * the camera position. Update applies this stage's head settings in one frame and moves to
 * STATE_CAMERA_START; NextStage advances the manager to stage three.
 */
using System.IO;
using UnityEngine;

public sealed class RoosterBoss2 : RoosterBossStageManager
{
	private const int THIS_STAGE = 1;

	public const int objMax = 6;

	private static RoosterBoss2[] objList;

	private static RoosterBoss2[] objListGame;

	private static RoosterBoss2[] objListEditor;

	public RoosterBoss2()
	{
	}

	public override void Spawn()
	{
		base.Spawn();
		this.eyeballShootMax = 4;
	}

	/// <summary>
	/// Repeat calls skip creation and only mark all twelve pooled instances deleted, leaving
	/// objList on the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		int slot = 0;
		if (RoosterBoss2.objListGame == null)
		{
			RoosterBoss2.objListGame = new RoosterBoss2[RoosterBoss2.objMax];
			slot = 0;
			while (slot < RoosterBoss2.objListGame.Length)
			{
				RoosterBoss2.objListGame[slot] = new RoosterBoss2();
				RoosterBoss2.objListGame[slot].LoadContent();
				slot++;
			}
			RoosterBoss2.objListEditor = new RoosterBoss2[RoosterBoss2.objMax];
			slot = 0;
			while (slot < RoosterBoss2.objListEditor.Length)
			{
				RoosterBoss2.objListEditor[slot] = new RoosterBoss2();
				RoosterBoss2.objListEditor[slot].LoadContent();
				slot++;
			}
		}
		RoosterBoss2.objList = RoosterBoss2.objListGame;
	  	int gameSlot = 0;
	  	while (gameSlot < RoosterBoss2.objList.Length)
	  	{
	  		RoosterBoss2.objList[gameSlot].SetDeleted();
	  		gameSlot++;
	  	}
	  	RoosterBoss2.objList = RoosterBoss2.objListEditor;
	  	int editorSlot = 0;
	  	while (editorSlot < RoosterBoss2.objList.Length)
	  	{
	  		RoosterBoss2.objList[editorSlot].SetDeleted();
	  		editorSlot++;
	  	}
	}

	public static RoosterBoss2 LaunchObj(Vec2 newSpawnPos)
	{
		int slot = 0;
		if (PigGameBase.editorActive)
		{
			RoosterBoss2.objList = RoosterBoss2.objListEditor;
		}
		else
		{
			RoosterBoss2.objList = RoosterBoss2.objListGame;
		}
		slot = 0;
		while (slot < RoosterBoss2.objList.Length)
		{
			// The slot must be deleted and must be accepted by the current level; a negative
			// GetNewPillBugObj result skips it.
			if (RoosterBoss2.objList[slot].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(RoosterBoss2.objList[slot]) >= 0)
			{
				RoosterBoss2.objList[slot].Launch(newSpawnPos);
				return RoosterBoss2.objList[slot];
			}
			slot++;
		}
		return null;
	}

	/// <summary>
	/// Always uses the game pool. pos is read from the level data before Launch reuses it.
	/// </summary>
	public static RoosterBoss2 LaunchObj(StringReader scanner, bool verbose)
	{
		int slot = 0;
		RoosterBoss2.objList = RoosterBoss2.objListGame;
		slot = 0;
		while (slot < RoosterBoss2.objList.Length)
		{
			if (RoosterBoss2.objList[slot].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(RoosterBoss2.objList[slot]) >= 0)
			{
				RoosterBoss2.objList[slot].LoadLevelData(scanner, verbose);
				RoosterBoss2.objList[slot].Launch(RoosterBoss2.objList[slot].pos);
				return RoosterBoss2.objList[slot];
			}
			slot++;
		}
		return null;
	}

	/// <summary>
	/// Spawn sets eyeballShootMax to 4 after base.Spawn. attackStage 1 matches THIS_STAGE.
	/// cameraStartPos is taken from camera2D right after the player's camera wait starts.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		this.specialAttribute = 20;
		this.Spawn();
		this.attackStage = 1;
		this.pos.set(newPos);
		this.startPos.set(this.pos);
		this.lastDirection = 0;
		this.SetState(STATE_SETUP_WAIT);
		MidGame.CurrentPlayer().StartCameraWait();
		this.cameraStartPos.set(PigGameBase.camera2D.pos);
		this.CollOn(false);
		this.vel.set(0f);
		this.SetForceDrawAlways();
	}

	public override void NextStage()
	{
		pBManager.SetState(RoosterBossManager.STAGE_THREE);
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * lm;
		// The settings are applied only in the one frame spent in STATE_SETUP_WAIT. This class
		// handles no other state, so later frames run only base.Update.
		if (PigGameBase.staticGame.LevelGameplayRunning() && this.currentState == STATE_SETUP_WAIT)
		{
			this.myHead.alternateShooting = false;
			this.myHead.eyeballShootSubMax = 4;
			this.myHead.regularShotCountDoSuper = 3;
			this.myHead.superShotCountMax = 12;
			this.myHead.eyeballShootTimerSub.Delay(500f);
			this.myHead.canTrackPlayer = true;
			this.myHead.doPlayerTrackLasers = true;
			this.SetState(RoosterBossStageManager.STATE_CAMERA_START);
		}
	}
}
