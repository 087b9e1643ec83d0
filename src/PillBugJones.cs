/// <summary>
/// Pools and runs a stationary, cigar-smoking pill bug that uses the enemy hit type. StaticLoad
/// builds two fixed pools of objMax (50) instances, one for gameplay and one for the editor, only
/// on its first call, and marks every instance in both pools deleted on each call. LaunchObj reuses
/// the first deleted instance that the current level accepts. Outside the editor, Update drives
/// SizzleParticleUpdate while in the sit state, and SpawnCigar and ThrowCigar create cigar balls
/// that play the torch animation.
/// </summary>
public sealed class PillBugJones : PillBugCigar
{
	public const int objMax = 50;
	/// <summary>
	/// Points at whichever pool was last chosen by StaticLoad or LaunchObj; after StaticLoad it is
	/// left pointing at the editor pool.
	/// </summary>
	private static PillBugJones[] objList;
	private static PillBugJones[] objListGame;
	private static PillBugJones[] objListEditor;

	// this bug's names for values the other bugs write out
	static class CollLayer
	{
		public const int COLL_IGNORE_DEFAULT = 0;
	}
	const int ANIMS_SITTING = 0;
	const int ANIMS_FIRING = 1;
	const int ANIMS_AIM_LEFT = 2;
	const int ANIMS_AIM_RIGHT = 3;
	// Jones sits in the idle state PillBugCigar launches it in
	const int STATE_JONES_SIT_AND_SMOKE = (int)AI_STATE.IDLE;

	public PillBugJones()
	{
		collIgnoreFlags = CollLayer.COLL_IGNORE_DEFAULT;
		classType = PigConfigs.CLASS_TYPE_PILLBUG_JONES;
	}

	// we do duplicate some stuff from PillBug_Base
	public override void LoadContent()
	{
		int newCellSize = 32;
		cellWidth = newCellSize;
		cellHeight = newCellSize;
		int aI = ANIMS_SITTING;
		// The sheet origin is given in whole cells multiplied by the 32-pixel cell size, so each
		// animation starts at a cell boundary.
		anims[aI] = new SpriteAnim(spriteAnimShared[aI], aI, true, spriteSheet, cellWidth, cellHeight, HitLayer.HIT_TYPE_ENEMY, new Point(29 * newCellSize, 12 * newCellSize), 2, animTimePerFrame);
		aI = ANIMS_FIRING;
		anims[aI] = new SpriteAnim(spriteAnimShared[aI], aI, false, spriteSheet, cellWidth, cellHeight, HitLayer.HIT_TYPE_ENEMY, new Point(26 * newCellSize, 14 * newCellSize), 1, animTimePerFrame);
		aI = ANIMS_AIM_LEFT;
		anims[aI] = new SpriteAnim(spriteAnimShared[aI], aI, true, spriteSheet, cellWidth, cellHeight, HitLayer.HIT_TYPE_ENEMY, new Point(27 * newCellSize, 14 * newCellSize), 2, animTimePerFrame);
		aI = ANIMS_AIM_RIGHT;
		anims[aI] = new SpriteAnim(spriteAnimShared[aI], aI, true, spriteSheet, cellWidth, cellHeight, HitLayer.HIT_TYPE_ENEMY, new Point(29 * newCellSize, 14 * newCellSize), 2, animTimePerFrame);
		// Sitting is made the current animation, so every pooled instance starts out showing it.
		PlayAnim(ANIMS_SITTING, playSpeed);

		pos.x = 600;
		pos.y = 600;
		Scale(defaultScale);
		origin.set(0.5f);
	}

	public static void StaticLoad()
	{
		// The sheet is shared by all instances and loaded only once; the pools below need it
		// before LoadContent builds their animations.
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet(PigConfigs.PLAYER_IMAGENAME);
		}

		if (objListGame == null)
		{
			objListGame = new PillBugJones[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PillBugJones();
				objListGame[i].LoadContent();
			}

			objListEditor = new PillBugJones[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PillBugJones();
				objListEditor[i].LoadContent();
			}
		}

		// Both pools are reset on every call, so reloading deletes every live Jones whether it was
		// spawned in play or in the editor.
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

	//call this to create an enemy - this will pull from the list and set it up
	public static PillBugJones LaunchObj(Vec2 newSpawnPos)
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
			// A slot is taken only if it is deleted and the level registers it with a non-negative
			// result; a rejected slot is skipped and the search moves on, and null means no slot
			// was taken.
			if (objList[i].Deleted())
			{
				if (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
				{
					objList[i].Launch(newSpawnPos);
					return objList[i];
				}
			}
		}

		return null;
	}

	public static PillBugJones LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		// Level-file loading always fills the gameplay pool, whatever the editor flag is, and
		// launches at the position read from the scanner.
		objList = objListGame;

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{
				if (MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
				{
					objList[i].LoadLevelData(scanner, verbose);
					objList[i].Launch(objList[i].pos);
					return objList[i];
				}
			}
		}

		return null;
	}

	public override void SpawnCigar()
	{
		// The cigar appears at Jones' own position with a null direction, and the first spawned
		// ball is treated as a CigarBall.
		CigarBall c = (CigarBall)WallSpaceBigBlock.SpawnOtherBalls(pos, 0, null, true, -1, this, 1, 14)[0];
		c.PlayAnim(CigarBall.ANIMS_TORCH, c.playSpeed);
	}

	public override void ThrowCigar(Vec2 scarerPos)
	{
		// Builds the unit direction from Jones toward the scarer, keeps a copy in scrapDrawVec2 as
		// the launch direction, then moves scrapDrawVec1 two cell widths along it; with the scarer
		// 100 units to the right and cellWidth 32, the cigar spawns 64 units right of pos.
		scrapDrawVec1.set(scarerPos);
		scrapDrawVec1.subtract(pos);
		scrapDrawVec1.normalize();
		scrapDrawVec2.set(scrapDrawVec1);

		scrapDrawVec1.multiply(cellWidth * 2);
		scrapDrawVec1.add(pos);
		CigarBall c = (CigarBall)WallSpaceBigBlock.SpawnOtherBalls(scrapDrawVec1, 0, scrapDrawVec2, true, -1, this, 1, 14)[0];
		c.PlayAnim(CigarBall.ANIMS_TORCH, c.playSpeed);
	}

	public override void Update(FrameTime frameTime)
	{
		float t = frameTime.GetStep() * lm;

		if(PigGameBase.staticGame.LevelGameplayRunning())
		{
			// The state clock advances only while level gameplay runs, but the hit timer below
			// ticks on every frame.
			currentStateTime += t;
		}

		pillbugHitTimer.update(t);

		if(!PigGameBase.editorActive)
		{
			switch (currentState)
			{
				case STATE_JONES_SIT_AND_SMOKE:
					// not really expecting a sitting Jones to move at all!
					// basically a stationary boss basically
					SizzleParticleUpdate(t);
					break;
			}
		}
	}

	public override void SizzleParticleUpdate(float timestep)
	{
		sizzleTimer.update(timestep);
		// The shared pack is cleared on every call, even when no particle is emitted this frame.
		FxInfoPack.staticPack.Clear();
		if (sizzleTimer.isReady())
		{
			sizzleTimer.reset();
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				// The x offset is scaled by scale.x so a flipped sprite mirrors the steam to the
				// other side; the y offset is not scaled.
				FxInfoPack.staticPack.startPos.set(pos.x + steamOfsX * scale.x, pos.y + steamOfsY);
				FxInfoPack.staticPack.newIdleAnimIndex = 37; // Steam particle
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.startScale = scale.x;
				FxInfoPack.staticPack.endScale = scale.x;
				FxInfoPack.staticPack.lifetime = 1000;
				FxInfoPack.staticPack.attachMatchAngle = false;
				FxInfoPack.staticPack.newOwner = this;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
		}

	}
}
