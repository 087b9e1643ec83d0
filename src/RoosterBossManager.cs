/*
 * Pools rooster boss manager objects and hands each live one's update, damage, camera query and
 * drawing to a RoosterBossStageManager it launches on entering STAGE_ONE and releases on STAGE_END
 * or deletion. StaticLoad must run first: it loads the sprite sheet, builds separate game and
 * editor pools of objMax instances, marks them all deleted, then loads the stage manager, head,
 * body and tail. LaunchObj takes the first deleted slot the level accepts, and Launch resets it
 * before SetState(STAGE_ONE).
 */
using UnityEngine;

// This is now just a small manager class to load the other 4 pieces of the tall rooster boss

public sealed class RoosterBossManager : PillBugBase
{
	public RoosterBossManager()
	{
		classType = EditObj.ROOSTER_BOSS_MANAGER_CLASS;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = 80;
		hitHeightHalf = hitWidthHalf;
		
		worldType = PigGameObj.WORLD_TYPE_FARM;
		
		collFlags |= EditObj.COLL_FLAG_BOSS_HITS;
		
		mIsBoss = true;

		// Caches the square of the half width, 80 * 80 = 6400.
		hitWidthSquared = (hitWidthHalf * hitWidthHalf);
		suctionBallMag = 0;
		flySpeed = 0.4f;		
	}

	public int AttackStage()
	{
		return bossStage.AttackStage();
	}
	
	void StartMovingSound()
	{
	}
	
	void UpdateMovingVolume(float timestep)
	{
	}

	public override void onPause()
	{
	}
	public override void onUnPause()
	{
	}

	public const int STATE_INIT = 0;
	public const int STAGE_ONE = 1;
	public const int STAGE_TWO = 2;
	public const int STAGE_THREE = 3;
	public const int STAGE_END = 4;

	static SpriteAnimShared[] spriteAnimShared;

	const int ANIMS_HEAD = 0;
	const int ANIMS_MAX = 1;

	public float playSpeed = 0.4f;

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}
	
	public static void StaticLoad()
	{
		if( spriteSheet == null )
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}

		// Both pools are built only on the first call, and a non-null game pool is taken to mean
		// the editor pool exists too.
		if (objListGame == null)
		{
			objListGame = new RoosterBossManager[objMax];

			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new RoosterBossManager();
				objListGame[i].LoadContent();
			}

			objListEditor = new RoosterBossManager[objMax];

			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new RoosterBossManager();
				objListEditor[i].LoadContent();	
			}
		}
		
		// Every slot in both pools is marked deleted, so a reload starts with all slots free and
		// releases any stage manager they held.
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
		
		RoosterBossStageManager.StaticLoad();
		RoosterBossHead.StaticLoad();
		RoosterBossBody.StaticLoad();
		RoosterBossTail.StaticLoad();
	}

	public override void SetDeleted()
	{
		if (bossStage != null)
		{
			bossStage.SetDeleted();
			bossStage = null;
		}

		base.SetDeleted();
	}

    static SpriteSheet spriteSheet = null;

	public override void LoadContent()
	{
		// The single head animation uses 128x80 cells, replacing the 32x32 set in the constructor.
		int ANIM = ANIMS_HEAD;
		cellWidth = 128;
		cellHeight = 80;

		anims[ANIM] = new SpriteAnim(spriteAnimShared[ANIM], ANIM, true,
			spriteSheet, cellWidth, cellHeight, 0,
			new Point(1024, 80), 1, animTimePerFrame);

		PlayAnim(0, playSpeed);
		scale.set(2.0f);
		origin.set(0.5f, 0f);
	}

	public const int objMax = 12;
	static RoosterBossManager[] objList;
	static RoosterBossManager[] objListGame;
	static RoosterBossManager[] objListEditor;

	public RoosterBossStageManager bossStage;
	
	public static RoosterBossManager LaunchObj(Vec2 newSpawnPos)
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
			// A slot is used only if it is deleted and the level's GetNewPillBugObj returns zero
			// or more. If none of the 12 qualifies, null is returned.
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}

		return null;
	}

	public static RoosterBossManager LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		// Level data always goes to the game pool, and the position read by LoadLevelData becomes
		// the launch position.
		objList = objListGame;

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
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

		partType = -1;
		pos.set(newPos);
		angle = 0;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();		
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		CollOn(false);		
		vel.set(0f);
		// Entering STAGE_ONE launches the stage manager at pos, so pos must be set before this
		// call.
		SetState(STAGE_ONE);		
		
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		
		SetForceDrawAlways();		
	}

	public void TakeDamage()
	{
		bossStage.TakeDamage();
	}

	public bool MovingCamera()
	{
		return bossStage.MovingCamera();
	}

	public override void SetState(int newState)
	{
		// Each state change turns collision off and restarts the state timer. States other than
		// STAGE_ONE and STAGE_END only record the new value.
		CollOn(false);
		currentState = newState;
		currentStateTime = 0;
		
		switch (currentState)
		{
			case STAGE_ONE:
				bossStage = RoosterBossStageManager.LaunchObj(pos, this);
				break;
				
			case STAGE_END:
			{
				bossStage.SetDeleted();
				bossStage = null;
				break;
			}
		}
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		bossStage.Update(frameTime);
	}

	public override void DrawJumpingCheck()
	{
		ForceDraw();
	}
	
	public override void Draw()
	{
		// Nothing is drawn until ForceDraw has run, which DrawJumpingCheck does. After that,
		// drawing goes through the stage manager while one exists.
		if( forceDrawn == false )
		{
			return;
		}

		if(bossStage != null)
		{
			bossStage.DrawFromManager();
		}
		
	}
}
