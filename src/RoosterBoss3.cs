/*
 * Runs the last rooster boss stage. It uses the same pooling as the other stages, with two pools
 * of six instances, one for game and one for the editor, reset to deleted by each StaticLoad call.
 * Launch sets attackStage 2 and records the camera position when the player's camera wait starts.
 * Update applies this stage's head settings in one frame, with player tracking and tracking lasers
 * turned off, then moves to STATE_CAMERA_START. NextStage sends the manager to STAGE_END rather
 * than to a further stage.
 */
using System.IO;
using UnityEngine;

public sealed class RoosterBoss3 : RoosterBossStageManager
{
	private const int THIS_STAGE = 2;

	public const int objMax = 6;

	private static RoosterBoss3[] objList;

	private static RoosterBoss3[] objListGame;

	private static RoosterBoss3[] objListEditor;

	public RoosterBoss3()
	{
	}

	public override void Spawn()
	{
		base.Spawn();
		this.eyeballShootMax = 6;
	}

	/// <summary>
	/// Creation happens only while objListGame is null. Every call marks all instances in both
	/// pools deleted and leaves objList on the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		int slot = 0;
		if (RoosterBoss3.objListGame == null)
		{
			RoosterBoss3.objListGame = new RoosterBoss3[RoosterBoss3.objMax];
			slot = 0;
			while (slot < RoosterBoss3.objListGame.Length)
			{
				RoosterBoss3.objListGame[slot] = new RoosterBoss3();
				RoosterBoss3.objListGame[slot].LoadContent();
				slot++;
			}
			RoosterBoss3.objListEditor = new RoosterBoss3[RoosterBoss3.objMax];
			slot = 0;
			while (slot < RoosterBoss3.objListEditor.Length)
			{
				RoosterBoss3.objListEditor[slot] = new RoosterBoss3();
				RoosterBoss3.objListEditor[slot].LoadContent();
				slot++;
			}
		}
		RoosterBoss3.objList = RoosterBoss3.objListGame;
	  	int gameSlot = 0;
	  	while (gameSlot < RoosterBoss3.objList.Length)
	  	{
	  		RoosterBoss3.objList[gameSlot].SetDeleted();
	  		gameSlot++;
	  	}
	  	RoosterBoss3.objList = RoosterBoss3.objListEditor;
	  	int editorSlot = 0;
	  	while (editorSlot < RoosterBoss3.objList.Length)
	  	{
	  		RoosterBoss3.objList[editorSlot].SetDeleted();
	  		editorSlot++;
	  	}
	}

	/// <summary>
	/// Chooses the editor or game pool from editorActive, then takes the first deleted slot that
	/// the level accepts; it returns null if none qualifies.
	/// </summary>
	public static RoosterBoss3 LaunchObj(Vec2 newSpawnPos)
	{
		int slot = 0;
		if (PigGameBase.editorActive)
		{
			RoosterBoss3.objList = RoosterBoss3.objListEditor;
		}
		else
		{
			RoosterBoss3.objList = RoosterBoss3.objListGame;
		}
		slot = 0;
		while (slot < RoosterBoss3.objList.Length)
		{
			if (RoosterBoss3.objList[slot].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(RoosterBoss3.objList[slot]) >= 0)
			{
				RoosterBoss3.objList[slot].Launch(newSpawnPos);
				return RoosterBoss3.objList[slot];
			}
			slot++;
		}
		return null;
	}

	/// <summary>
	/// Always draws from the game pool. LoadLevelData sets pos, which Launch then uses as the start
	/// position.
	/// </summary>
	public static RoosterBoss3 LaunchObj(StringReader scanner, bool verbose)
	{
		int slot = 0;
		RoosterBoss3.objList = RoosterBoss3.objListGame;
		slot = 0;
		while (slot < RoosterBoss3.objList.Length)
		{
			if (RoosterBoss3.objList[slot].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(RoosterBoss3.objList[slot]) >= 0)
			{
				RoosterBoss3.objList[slot].LoadLevelData(scanner, verbose);
				RoosterBoss3.objList[slot].Launch(RoosterBoss3.objList[slot].pos);
				return RoosterBoss3.objList[slot];
			}
			slot++;
		}
		return null;
	}

	/// <summary>
	/// Spawn sets eyeballShootMax to 6 after base.Spawn. attackStage 2 matches THIS_STAGE, and
	/// cameraStartPos captures camera2D once the player's camera wait has begun.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		this.specialAttribute = 20;
		this.Spawn();
		this.attackStage = 2;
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
		pBManager.SetState(RoosterBossManager.STAGE_END);
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * lm;
		// Runs once per launch while gameplay is running. It sets super shots to every two regular
		// shots and disables tracking, then leaves STATE_SETUP_WAIT so this block does not repeat.
		if (PigGameBase.staticGame.LevelGameplayRunning() && this.currentState == STATE_SETUP_WAIT)
		{
			this.myHead.alternateShooting = false;
			this.myHead.eyeballShootTimerSub.Delay(500f);
			this.myHead.eyeballShootSubMax = 4;
			this.myHead.superShotCountMax = 24;
			this.myHead.regularShotCountDoSuper = 2;
			this.myHead.canTrackPlayer = false;
			this.myHead.doPlayerTrackLasers = false;
			this.SetState(RoosterBossStageManager.STATE_CAMERA_START);
		}
	}
}
