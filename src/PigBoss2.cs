/*
 * A pooled boss object for stage 1, with separate game and editor pools of objMax instances built
 * once and reset to deleted by StaticLoad. LaunchObj uses the first deleted entry the current
 * level accepts. Launch resets health and position and also puts the current player into camera
 * wait while recording the camera position. On the first running gameplay frame the head gets
 * faster, non-alternating shooting, and the state moves to STATE_CAMERA_START. NextStage advances
 * the manager to STAGE_THREE.
 */
using System.IO;

/// <summary>
/// Calls its head for eyeball shooting
/// </summary>
public sealed class PigBoss2 : PigBossSubManager
{
	public const int objMax = 6;
	private static PigBoss2 [] objList = null;
	private static PigBoss2 [] objListGame = null;
	private static PigBoss2 [] objListEditor = null;

	private const int THIS_STAGE = 1;

	public PigBoss2()
	{

	}

	public override void Spawn()
	{
		base.Spawn();
		
		// Assigned after base.Spawn, so it overrides any base value for this stage.
		eyeballShootMax = 4;
	}

	public static void StaticLoad()
	{
		if (objListGame == null)
		{
			objListGame = new PigBoss2[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PigBoss2();
				objListGame[i].LoadContent();
			}
			objListEditor = new PigBoss2[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PigBoss2();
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
	
	public static PigBoss2 LaunchObj(Vec2 newSpawnPos)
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

	public static PigBoss2 LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		// Level loading always targets the game pool, regardless of editorActive.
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
		// The camera position is captured at launch in cameraStartPos, and the player is put into
		// camera wait.
		MidGame.CurrentPlayer().StartCameraWait();
		cameraStartPos.set(PigGameBase.camera2D.pos);
		CollOn(false);
		vel.set(0);
		SetForceDrawAlways();
	}

	public override void NextStage()
	{
		pBManager.SetState(PigBossManager.STAGE_THREE);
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
				// The head settings are applied once. Leaving STATE_SETUP_WAIT right after
				// prevents them from being reapplied on later frames.
				case STATE_SETUP_WAIT:
					myHead.alternateShooting    = false;
					myHead.eyeballShootSubMax   = 4;
					myHead.regularShotCountDoSuper  = 3;
					myHead.superShotCountMax    = 12;
					myHead.eyeballShootTimerSub.Delay(500);
					myHead.canTrackPlayer       = true;
					myHead.doPlayerTrackLasers  = true;
					
					SetState(STATE_CAMERA_START);
					break;
			}
		}
	}
}
