/*
 * A pooled boss object for stage 0. StaticLoad builds two fixed pools of objMax instances once,
 * one for gameplay and one for the editor, and marks every entry deleted on each call. LaunchObj
 * takes the first deleted entry the current level accepts and calls Launch. Launch resets position
 * and health and leaves the boss in STATE_SETUP_WAIT with collision off. The first running
 * gameplay frame configures the head's shooting and moves to STATE_IDLE, and NextStage hands the
 * manager on to STAGE_TWO.
 */
using System.IO;

public sealed class PigBoss1 : PigBossSubManager
{
	public const int objMax = 12;
	private static PigBoss1 [] objList = null;
	private static PigBoss1 [] objListGame = null;
	private static PigBoss1 [] objListEditor = null;

	private const int THIS_STAGE = 0;

	public PigBoss1()
	{

	}

	public override void Spawn()
	{
		base.Spawn();
		// Set after base.Spawn, so this value replaces any value the base assigns.
		eyeballShootMax = 2;
	}
	
	public static void StaticLoad()
	{
		if (objListGame == null)
		{
			objListGame = new PigBoss1[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PigBoss1();
				objListGame[i].LoadContent();
			}
			objListEditor = new PigBoss1[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PigBoss1();
				objListEditor[i].LoadContent();
			}
		}

		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
		
		// objList is left pointing at the editor pool; LaunchObj selects the pool again before
		// each use.
		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}
	
	public static PigBoss1 LaunchObj(Vec2 newSpawnPos)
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
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				//found an empty spot
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Always uses the game pool. LoadLevelData fills pos from the scanner, and Launch then starts
	/// from that position. Returns null when no entry is free or the level refuses every free
	/// entry.
	/// </summary>
	public static PigBoss1 LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;
		
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				//found an empty spot
				objList[i].LoadLevelData(scanner, verbose);

				objList[i].Launch(objList[i].pos);

				return objList[i];
			}
		}
		
		return null;
	}
	
	public void Launch(Vec2 newPos)
	{
		specialAttribute = 20;

		Spawn();
		
		myStage = THIS_STAGE;
		
		pos.set(newPos);
		startPos.set(pos);

		lastDirection = 0;
		health        = 12;
		subHealth     = 4;

		SetState(STATE_SETUP_WAIT);
		CollOn(false);
		vel.set(0);
		SetForceDrawAlways();
	}

	public override void NextStage()
	{
		pBManager.SetState(PigBossManager.STAGE_TWO);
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
			switch (currentState)
			{
				case STATE_SETUP_WAIT:
					myHead.alternateShooting    = true;
					myHead.eyeballShootSubMax   = 3;
					myHead.regularShotCountDoSuper  = 1000;
					myHead.superShotCountMax    = 8;
					myHead.eyeballShootTimerSub.Delay(1000);
					myHead.canTrackPlayer       = true;
					myHead.doPlayerTrackLasers  = true;
					
					SetState(STATE_IDLE);
					break;
			}
		}
	}
}
