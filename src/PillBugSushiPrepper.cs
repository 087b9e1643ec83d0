/// <summary>
/// A stationary pill bug faces one of four directions and repeatedly chops at a sushi plate in
/// front of it. Its instances come from fixed pools that StaticLoad fills. LaunchObj takes a
/// deleted pooled instance that the level accepts, and Launch turns the placed angle into a facing
/// and the idle state. During gameplay Update cycles idle, prepping and post-prep whenever
/// PrepUpdate finds a plate on the line ahead, and it shakes that plate while prepping. When a
/// player comes close with line of sight, it spawns a PillBugSushiChef at its position and deletes
/// itself.
/// </summary>
public sealed class PillBugSushiPrepper : PillBugBase
{
	// animations
	private const int FACING_TOP_OFFSET = 0;
	private const int FACING_BOT_OFFSET = 1;
	private const int FACING_SIDE_OFFSET = 2;

	// sides are flipped horizontally
	private const int FACING_RIGHT_OFFSET = 2;
	/// <summary>
	/// Right and left both map to the side anim in PlayAnimBySide. Left is told apart only by the
	/// negative x scale that Launch applies.
	/// </summary>
	private const int FACING_LEFT_OFFSET = 3;

	// for array spriteAnimShared so the list is easier to add to

	private const int ANIMS_PREP = 0;
	/// <summary>
	/// Each group lists top, bottom and side in that order, so a group base plus a facing offset
	/// picks the anim. For example, ANIMS_PREP + FACING_BOT_OFFSET is ANIMS_PREP_BOT (1), and
	/// ANIMS_MAX works out to 6.
	/// </summary>
	private const int ANIMS_PREP_TOP = ANIMS_PREP + 0;
	private const int ANIMS_PREP_BOT = ANIMS_PREP + 1;
	private const int ANIMS_PREP_SIDE = ANIMS_PREP + 2;

	private const int ANIMS_IDLE = 3;
	private const int ANIMS_IDLE_TOP = ANIMS_IDLE + 0;
	private const int ANIMS_IDLE_BOT = ANIMS_IDLE + 1;
	private const int ANIMS_IDLE_SIDE = ANIMS_IDLE + 2;

	private const int ANIMS_MAX = ANIMS_IDLE_SIDE + 1;

	// states
	public const int STATE_PREPPING = 10;
	public const int STATE_POST_PREP = 311;

	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Durations compared against currentStateTime in the same units as the scaled frame step.
	/// Prepping ends past 500 and the post-prep pause ends past 1000.
	/// </summary>
	private static float choppingTime = 500.0f;
	private static float prepPostTime = 1000.0f;

	// objects
	public const int objMax = 50;
	/// <summary>
	/// Paces how often the idle state probes ahead with PrepUpdate. Update resets it after every
	/// probe and also whenever it fires while prepping.
	/// </summary>
	private DelayTimer knifeTimer = new DelayTimer(150.0f); // prep rate
	/// <summary>
	/// Points at whichever pool, game or editor, the last StaticLoad or LaunchObj call selected.
	/// </summary>
	private static PillBugSushiPrepper[] objList;
	private static PillBugSushiPrepper[] objListGame;
	private static PillBugSushiPrepper[] objListEditor;

	public float playSpeed = 1.0f;
	static float defaultScale = PillBugOnFoot.defaultScale;
	public int facingSide = FACING_LEFT_OFFSET;
	/// <summary>
	/// World point where a chopped plate is held, one probe distance ahead of the bug. PrepUpdate
	/// sets it from the facing.
	/// </summary>
	private Vec2 forwardTargetPos = new Vec2();
	/// <summary>
	/// Paces the closest-player check in Update. Launch randomizes its internal timer.
	/// </summary>
	private DelayTimer findPlayerTimer = new DelayTimer(1000.0f);
	/// <summary>
	/// Plate found by the last successful probe. It is cleared on entering idle and on deletion, so
	/// a bug that is idle or deleted stops moving a plate.
	/// </summary>
	private SushiPlate choppedPlate;

	public PillBugSushiPrepper()
	{
		classType = 169;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		worldType = 4;

		attackDamageType = 2052;

		// Caches 16 * 16 = 256 for the 16-unit half-size collision box.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;

		// GetVolumeFromCamera receives these as the maximum and full-volume distances when the
		// chop sound plays.
		soundMaxDist = 800.0f;
		soundFullVolume = 200.0f;
	}

	public override void SetState(int newState)
	{
		// Re-entering the current state is ignored, so the anim and chop sound only restart on a
		// real transition.
		if (currentState == newState)
		{
			return;
		}

		base.SetState(newState);

		switch (currentState)
		{
			case STATE_IDLE:
				choppedPlate = null;
				PlayAnimBySide(ANIMS_IDLE);
				break;

			case STATE_PREPPING:
				if (OnScreen())
				{
					// The chop sound plays only when the bug is on screen, at a volume based on
					// its distance from the camera.
					float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
					PigGameObj.PlaySoundRand(MidGame.BUG_CHOP_FOOD_SOUND1, 2, volume);
				}
				PlayAnimBySide(ANIMS_PREP);
				break;

			case STATE_POST_PREP:
				PlayAnimBySide(ANIMS_IDLE);
				break;

			case STATE_DELETED:
				choppedPlate = null;
				break;
		}
	}

	/// <summary>
	/// Builds both 50-instance pools once and loads each instance's anims. Every call then marks
	/// all pooled instances deleted and leaves objList on the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		// The sheet must exist before LoadContent runs below, because every SpriteAnim is built
		// from it.
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}

		if (objListGame == null)
		{
			objListGame = new PillBugSushiPrepper[objMax];

			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PillBugSushiPrepper();
				objListGame[i].LoadContent();
			}

			objListEditor = new PillBugSushiPrepper[objMax];

			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PillBugSushiPrepper();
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
	/// Slices the sheet into six 2-frame anims with 32-pixel cells. The prep row starts at (288,
	/// 928), with top, bottom and side at x 288, 352 and 416. The idle row is laid out the same way
	/// one cell lower, at y 960.
	/// </summary>
	public override void LoadContent()
	{
		int imgOffsetX = 288;
		int imgOffsetY = 928;
		int cellSize = 32;

		cellWidth = cellSize;
		cellHeight = cellSize;

		//PREP_TOP
		int numFrames = 2;
		int anim = ANIMS_PREP_TOP;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(imgOffsetX, imgOffsetY), numFrames, animTimePerFrame);
		imgOffsetX += (numFrames * cellSize);

		//PREP_BOT
		anim = ANIMS_PREP_BOT;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(imgOffsetX, imgOffsetY), numFrames, animTimePerFrame);
		imgOffsetX += (numFrames * cellSize);

		//PREP_SIDE
		anim = ANIMS_PREP_SIDE;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(imgOffsetX, imgOffsetY), numFrames, animTimePerFrame);
		// Two steps of 64 undo the two advances and return x to the row start: 416 - 128 = 288.
		imgOffsetX -= (numFrames * cellSize);
		imgOffsetX -= (numFrames * cellSize);
		imgOffsetY += (cellSize);

		//IDLE_TOP
		numFrames = 2;
		anim = ANIMS_IDLE_TOP;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(imgOffsetX, imgOffsetY), numFrames, animTimePerFrame);
		imgOffsetX += (numFrames * cellSize);

		//IDLE_BOT
		anim = ANIMS_IDLE_BOT;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(imgOffsetX, imgOffsetY), numFrames, animTimePerFrame);
		imgOffsetX += (numFrames * cellSize);

		//IDLE_SIDE
		anim = ANIMS_IDLE_SIDE;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(imgOffsetX, imgOffsetY), numFrames, animTimePerFrame);
		imgOffsetX -= (numFrames * cellSize);
		imgOffsetX -= (numFrames * cellSize);
		imgOffsetY += (cellSize);

		// Starts on the side idle at a placeholder position. Launch later sets the real position
		// and facing.
		PlayAnim(ANIMS_IDLE_SIDE, playSpeed);
		pos.x = 600;
		pos.y = 600;
		Scale(defaultScale);

		origin.set(0.50f);
	}

	public void PlayAnimBySide(int basePassedAnim)
	{
		// Example: facing left (3) with ANIMS_IDLE (3) folds to side (2) and plays anim 5,
		// ANIMS_IDLE_SIDE. Facing bottom (1) with ANIMS_PREP (0) plays anim 1.
		int playAnim = facingSide;
		// right and left share the side anim
		if (playAnim == FACING_RIGHT_OFFSET || playAnim == FACING_LEFT_OFFSET)
		{
			playAnim = FACING_SIDE_OFFSET;
		}

		PlayAnim(basePassedAnim + playAnim, playSpeed);
	}

	/// <summary>
	/// Picks the pool by the editor flag, then takes the first deleted instance that the current
	/// level also registers. Returns null when every instance is in use or the level refuses each
	/// free one.
	/// </summary>
	public static PillBugSushiPrepper LaunchObj(Vec2 newSpawnPos)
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
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}

		return null; //could not find an object
	}

	/// <summary>
	/// Level-file path. It always uses the game pool, reads the saved data into the instance first,
	/// then launches it at the position that data set.
	/// </summary>
	public static PillBugSushiPrepper LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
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
		specialAttribute = 22; // special y-pos bump
		Spawn();
		partType = -1; //-1 is no particles
		pos.set(newPos);
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		knifeTimer.readyUp();
		lastHitPillBug = null;


		CollOn(true);

		vel.set(0);

		// The facing is only derived outside the editor. Each loop moves the angle by at most ten
		// 360-degree steps. Anything still outside the bands afterwards falls through to the
		// right-facing default.
		if (!PigGameBase.editorActive)
		{
			int count = 0;

			while (angle < 0 && count < 10) //so we don't get stuck in these
			{
				angle += 360;
				count++;
			}

			count = 0;

			while (angle > 360 && count < 10)  //so we don't get stuck in these
			{
				angle -= 360;
				count++;
			}

			// Example: an angle of 180 faces left with the x scale negated to mirror the side
			// sprite. 270 faces top, and 10 or 350 face right.
			if (angle >= 45 && angle < 135)
			{
				facingSide = FACING_BOT_OFFSET;
				Scale(defaultScale, defaultScale);
			}
			else if (angle >= 135 && angle < 225)
			{
				facingSide = FACING_LEFT_OFFSET;
				Scale(-defaultScale, defaultScale);
			}
			else if (angle >= 225 && angle < 315)
			{
				facingSide = FACING_TOP_OFFSET;
				Scale(defaultScale, defaultScale);
			}
			else //315 to 45
			{
				facingSide = FACING_RIGHT_OFFSET;
				Scale(defaultScale, defaultScale);
			}
		}		
		
		// Zeroing the angle keeps the sprite unrotated; facingSide now carries the direction.
		angle = 0;

		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);

		findPlayerTimer.RandomizeInternalTimer();

		// Pooled instances were put in STATE_DELETED by SetDeleted, so this transition plays the
		// idle anim for the new facing.
		SetState(STATE_IDLE);
	}

	// PILLBUGBASE OVERRIDES

	public override bool EatenByPig(Player newEaterPlayer)
	{
		// Together with the empty burn, barf and ball handlers and a DamageHit that returns false,
		// this leaves the prepper unaffected by those interactions.
		return false;
	}

	public override void BurnMe()
	{
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

	public override void BallHit(BallObj otherBallObj)
	{
	}

	/// <summary>
	/// Pushes each active, overlapping player straight away from the bug. Example: bug at (100,
	/// 100) and player at (80, 100), with radii 16 + 16 = 32. The offset (20, 0) is shorter than
	/// 32, so normalVec becomes (1, 0). It is then scaled by minus a random one to two times
	/// wallHitSpeedBounce, which sends the player toward -x.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		for (int i = 0; i < playerListCurr; i++) //need to check for collision between players and the knife
		{
			Player player = playerList[i];

			if (player != null && player.CollOn() && CanCheckPlayerColl(player) && !player.Deleted())
			{
				CollHelp.finalCollHit.Reset();
				PigGameObj.pushVec.set(0);
				normalVec.set(0);
				int collideCount = 0;
				bool jumpableOverHead = false;

				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(player.pos);

				float bothRadii = hitWidthHalf + player.hitWidthHalf;

				// Coincident centres are skipped because their offset cannot be normalized.
				if (PigGameObj.scrapVec1.length() < bothRadii && !PigGameObj.scrapVec1.isZero())
				{
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(bothRadii);
					normalVec.add(PigGameObj.scrapVec1);

					PigGameObj.scrapVec1.add(player.pos);
					collideCount++;
					PigGameObj.pushVec.add(PigGameObj.scrapVec1);
				}

				if (collideCount > 0) // if we actually hit the player, do the damage/bounce
				{
					// collideCount is at most 1 per player here, so averaging leaves both vectors
					// unchanged.
					PigGameObj.pushVec.multiply(1.0f / ((float)collideCount));
					normalVec.multiply(1.0f / ((float)collideCount));

					if (!normalVec.isZero())
					{
						normalVec.normalize();
						normalVec.multiply(-(wallHitSpeedBounce + ((float)(CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce))));

						DamageInfo.staticDamage.Clear();
						DamageInfo.staticDamage.instigator = this;
						DamageInfo.staticDamage.attackDir.set(normalVec);
						DamageInfo.staticDamage.damageAmount = 1;
						DamageInfo.staticDamage.damageType = attackDamageType;

						if (!(jumpableOverHead && currentState == STATE_IDLE && player.DamageHit(DamageInfo.staticDamage)))
						{
							player.AddExternalVelocity(normalVec);
						}

						// A boosting player also sends a hit back to this bug, whose DamageHit
						// override returns false.
						if (!jumpableOverHead && player.IsBoostingAttack())
						{
							DamageInfo.staticDamage.Clear();
							DamageInfo.staticDamage.instigator = player;
							DamageInfo.staticDamage.damager = player;
							DamageInfo.staticDamage.attackDir.set(player.mainVel);
							DamageInfo.staticDamage.attackPos.set(player.pos);
							DamageInfo.staticDamage.damageAmount = 1; // pillbugs are weak and can only handle 1, 2 does distortion
							DamageInfo.staticDamage.damageType = 2;

							DamageHit(DamageInfo.staticDamage);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Contact applies OutsideDamage to the player and reports no hit to the caller.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		player.OutsideDamage();
		return false;
	}

	public override void SetDeleted()
	{
		// Entering STATE_DELETED after the base call also clears choppedPlate.
		base.SetDeleted();
		SetState(STATE_DELETED);
	}

	// update funcs
	private bool PrepUpdate()
	{
		PigGameObj.scrapVec1.set(pos);
		PigGameObj.scrapVec2.set(pos);

		float sideOffset = 64;
		float topOffset = 32;

		switch(facingSide)
		{
			case 0:
				forwardTargetPos.set(0, -sideOffset);
				PigGameObj.scrapVec1.set(pos.x - topOffset, pos.y - sideOffset);
				PigGameObj.scrapVec2.set(pos.x + topOffset, pos.y - sideOffset);
			break;
			case 1:
				forwardTargetPos.set(0, sideOffset);
				PigGameObj.scrapVec1.set(pos.x - topOffset, pos.y + sideOffset);
				PigGameObj.scrapVec2.set(pos.x + topOffset, pos.y + sideOffset);
			break;
			case 3:
				forwardTargetPos.set(-sideOffset, 0);
				PigGameObj.scrapVec1.set(pos.x - sideOffset, pos.y + topOffset);
				PigGameObj.scrapVec2.set(pos.x - sideOffset, pos.y - topOffset);
			break;
			case 2:
				forwardTargetPos.set(sideOffset, 0);
				PigGameObj.scrapVec1.set(pos.x + sideOffset, pos.y + topOffset);
				PigGameObj.scrapVec2.set(pos.x + sideOffset, pos.y - topOffset);
			break;
		}

		forwardTargetPos.add(pos);

		PigGameBase.debugDraw.DrawLine(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 1.0f, 1.0f, 1.0f);

		PigGameObj hitObj = currentLevel.LineHitFloorTopObjs(PigGameObj.scrapVec1, PigGameObj.scrapVec2, 8, -1, -1, 166);

		// The class check guards the cast, so only a SushiPlate starts prepping.
		if (hitObj != null && hitObj.classType == 166)
		{
			SushiPlate newSushiPlate = (SushiPlate)hitObj;

			if (newSushiPlate != null)
			{
				choppedPlate = newSushiPlate;
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = attackDamageType;
				hitObj.DamageHit(DamageInfo.staticDamage);
				return true;
			}
		}

		return false;
	}

	public override void Update(FrameTime frameTime)
	{
		// All timers and the state time advance by the frame step scaled by lm.
		float t = frameTime.GetStep() * lm;

		if (!PigGameBase.editorActive)
		{
			// kh takes the position before the base update moves the bug. In the editor the base
			// update is skipped entirely.
			kh.set(pos);
			base.Update(frameTime);
		}

		if (!PigGameBase.editorActive && PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += t;
			knifeTimer.update(t);
			UpdateSquish(frameTime);

			if (OnScreen())
			{
				findPlayerTimer.update(t);

				if (findPlayerTimer.isReady()) // using LevelObj rather than PigGameObj for the max condition
				{
					Player closestPlayer = MidGame.ClosestCurrentPlayer(pos);

					if (closestPlayer != null)
					{
						// The shared limit is raised to 262144 (512 squared) only for this check
						// and set back to 65536 (256 squared) after it. The player must be within
						// that limit minus 200 and also pass testLOS.
						LevelObj.MAXCOLLISIONDISTANCESQUARED = 262144f;

						if (pos.distanceSquared(closestPlayer.pos) < LevelObj.MAXCOLLISIONDISTANCESQUARED - 200 && testLOS(closestPlayer.pos))
						{
							findPlayerTimer.reset();
							// The chef spawned here replaces this bug, and SetDeleted returns this
							// instance to the pool and drops its plate.
							PillBugSushiChef.LaunchObj(pos).ConvertFromPrepper();
							SetDeleted();
						}

						LevelObj.MAXCOLLISIONDISTANCESQUARED = 65536f;
					}
				}
			}

			// sushi chef completion
			switch (currentState)
			{

				case STATE_IDLE:
				
						// Each time the knife timer fires while idle, one probe runs. A found
						// plate squishes the bug and starts prepping.
						if (knifeTimer.isReady())
						{
							knifeTimer.reset();
							if (PrepUpdate())
							{
								StartSquishInY(1.00f, 1.00f);
								SetState(STATE_PREPPING);
							}
						}
					break;

				case STATE_PREPPING:

						if (knifeTimer.isReady())
						{
							knifeTimer.reset();
						}

						// Each frame the plate is placed at forwardTargetPos plus a random vector
						// from RandVector2, so it shakes in front of the knife.
						if (choppedPlate != null && !choppedPlate.Deleted())
						{
							MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 5);
							PigGameObj.scrapVec1.add(forwardTargetPos);
							choppedPlate.Pos(PigGameObj.scrapVec1);
						}

						if (currentStateTime > choppingTime)
						{
							SetState(STATE_POST_PREP);
						}
					break;

				case STATE_POST_PREP:

						// After the pause the bug returns to idle, which clears choppedPlate, so
						// the next probe must find a plate again.
						if (currentStateTime > prepPostTime)
						{
							SetState(STATE_IDLE);
						}

					break;
			}
		}

		// Bounds refresh every frame, in the editor as well, so a moved bug keeps matching
		// collision extents.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public override void Draw()
	{
		base.Draw();
	}

	public override void DrawShadow()
	{
	}

	public override void EditorDraw()
	{
		base.EditorDraw();
	}
}
