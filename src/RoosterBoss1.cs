/*
 * Runs the first stage of the rooster boss fight. It keeps two fixed pools of twelve instances,
 * one for the game and one for the editor; StaticLoad builds them once and marks every instance
 * deleted on each call. LaunchObj takes the first deleted instance that the current level accepts
 * through GetNewPillBugObj, places it with Launch and returns it, or returns null when none is
 * free. Update sets the head's shooting settings during the single frame in STATE_SETUP_WAIT, then
 * moves to STATE_IDLE, where it seeks targets every frame. NextStage moves the manager on to stage
 * two.
 */
using System.IO;
using UnityEngine;

public sealed class RoosterBoss1 : RoosterBossStageManager
{
	private const int THIS_STAGE = 0;

	public const int objMax = 12;

	private static RoosterBoss1[] objList;

	private static RoosterBoss1[] objListGame;

	private static RoosterBoss1[] objListEditor;

	public RoosterBoss1()
	{
	}

	public override void Spawn()
	{
		base.Spawn();
		this.eyeballShootMax = 2;
	}

	/// <summary>
	/// Calling this again reuses the existing pools and only marks every instance deleted. objList
	/// ends up pointing at the editor pool until the next LaunchObj call.
	/// </summary>
	public static void StaticLoad()
	{
		int slot = 0;
		if (RoosterBoss1.objListGame == null)
		{
			RoosterBoss1.objListGame = new RoosterBoss1[RoosterBoss1.objMax];
			slot = 0;
			while (slot < RoosterBoss1.objListGame.Length)
			{
				RoosterBoss1.objListGame[slot] = new RoosterBoss1();
				RoosterBoss1.objListGame[slot].LoadContent();
				slot++;
			}
			RoosterBoss1.objListEditor = new RoosterBoss1[RoosterBoss1.objMax];
			slot = 0;
			while (slot < RoosterBoss1.objListEditor.Length)
			{
				RoosterBoss1.objListEditor[slot] = new RoosterBoss1();
				RoosterBoss1.objListEditor[slot].LoadContent();
				slot++;
			}
		}
		RoosterBoss1.objList = RoosterBoss1.objListGame;
	  	int gameSlot = 0;
	  	while (gameSlot < RoosterBoss1.objList.Length)
	  	{
	  		RoosterBoss1.objList[gameSlot].SetDeleted();
	  		gameSlot++;
	  	}
	  	RoosterBoss1.objList = RoosterBoss1.objListEditor;
	  	int editorSlot = 0;
	  	while (editorSlot < RoosterBoss1.objList.Length)
	  	{
	  		RoosterBoss1.objList[editorSlot].SetDeleted();
	  		editorSlot++;
	  	}
	}

	public static RoosterBoss1 LaunchObj(Vec2 newSpawnPos)
	{
		int slot = 0;
		if (PigGameBase.editorActive)
		{
			RoosterBoss1.objList = RoosterBoss1.objListEditor;
		}
		else
		{
			RoosterBoss1.objList = RoosterBoss1.objListGame;
		}
		slot = 0;
		while (slot < RoosterBoss1.objList.Length)
		{
			// The && means GetNewPillBugObj is called only for deleted slots, and a negative
			// result moves on to the next slot.
			if (RoosterBoss1.objList[slot].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(RoosterBoss1.objList[slot]) >= 0)
			{
				RoosterBoss1.objList[slot].Launch(newSpawnPos);
				return RoosterBoss1.objList[slot];
			}
			slot++;
		}
		return null;
	}

	/// <summary>
	/// Level-file loading always draws from the game pool, whatever editorActive is. LoadLevelData
	/// fills pos, which Launch then reuses as the spawn point.
	/// </summary>
	public static RoosterBoss1 LaunchObj(StringReader scanner, bool verbose)
	{
		int slot = 0;
		RoosterBoss1.objList = RoosterBoss1.objListGame;
		slot = 0;
		while (slot < RoosterBoss1.objList.Length)
		{
			if (RoosterBoss1.objList[slot].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(RoosterBoss1.objList[slot]) >= 0)
			{
				RoosterBoss1.objList[slot].LoadLevelData(scanner, verbose);
				RoosterBoss1.objList[slot].Launch(RoosterBoss1.objList[slot].pos);
				return RoosterBoss1.objList[slot];
			}
			slot++;
		}
		return null;
	}

	/// <summary>
	/// Spawn runs before pos is set, and its eyeballShootMax of 2 is applied after base.Spawn.
	/// attackStage 0 matches THIS_STAGE. The boss starts without collision or velocity and with
	/// both targets cleared.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		this.specialAttribute = 20;
		this.Spawn();
		this.attackStage = 0;
		this.pos.set(newPos);
		this.startPos.set(this.pos);
		this.lastDirection = 0;
		this.SetState(STATE_SETUP_WAIT);
		this.CollOn(false);
		this.vel.set(0f);
		this.SetForceDrawAlways();
		this.targetPlayer = null;
		this.targetBall = null;
	}

	public override void NextStage()
	{
		pBManager.SetState(RoosterBossManager.STAGE_TWO);
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * lm;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			switch (this.currentState)
			{
			// This case lasts one frame: it applies the head settings and switches to STATE_IDLE.
			// The idle case then runs on each later frame while gameplay is running.
			case STATE_SETUP_WAIT:
				this.myHead.alternateShooting = true;
				this.myHead.eyeballShootSubMax = 3;
				this.myHead.regularShotCountDoSuper = 1000;
				this.myHead.superShotCountMax = 8;
				this.myHead.eyeballShootTimerSub.Delay(1000f);
				this.myHead.canTrackPlayer = true;
				this.myHead.doPlayerTrackLasers = true;
				this.SetState(STATE_IDLE);
				break;
			case STATE_IDLE:
				this.FindPlayerTarget();
				this.FindBallTarget();
				this.UpdateTarget(step);
				break;
			}
		}
	}
}
