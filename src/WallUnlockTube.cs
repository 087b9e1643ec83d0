/*
 * Pooled wall tiles start hidden and, when triggered, grow out from a neighbouring tube's position
 * to their own grid spot, then set off the tubes beside them, so one trigger spreads along a
 * connected run of tubes. StaticLoad builds the shared sprite set once, along with two fixed pools
 * of 1800 instances, one for play and one for the editor, and marks every entry deleted. The
 * LaunchObj overloads hand out the first deleted entry the current level accepts and call Launch,
 * which leaves the tube in the hidden-prep state. Update turns hidden-prep into hidden-real on the
 * next tick and drives the unfold while gameplay runs; TriggerActivate, DoorTrigger and the
 * neighbour search are what start an unfold. Neighbour lookups scan only the game pool and match
 * against each tube's finalPos, the spot it settles on.
 */
using Rewired;

public sealed class WallUnlockTube : WallBlock
{
	private static SpriteAnimationSet spriteAnimSet;
	/// <summary>
	/// objList points at whichever of the two pools the last static call selected; it holds no
	/// instances of its own.
	/// </summary>
	private static WallUnlockTube[] objList;
	private static WallUnlockTube[] objListGame;
	private static WallUnlockTube[] objListEditor;

	public const int STATE_HIDDEN_PREP = 0;
	public const int STATE_HIDDEN_REAL = 1;
	public const int STATE_UNFOLD = 2;
	public const int STATE_VISIBLE = 3;

	public const int EXTEND_NONE = 0;
	public const int EXTEND_RIGHT = 1;
	public const int EXTEND_LEFT = 2;
	public const int EXTEND_UP = 3;
	public const int EXTEND_DOWN = 4;

	public const int ANIMS_END_DOWN_BROKEN = 14;
	public const int ANIMS_END_RIGHT_BROKEN = 15;
	public const int ANIMS_END_UP_BROKEN = 16;
	public const int ANIMS_END_LEFT_BROKEN = 17;

	/// <summary>
	/// Shared by every tube and passed to the level's shadow hide and trigger calls; StaticLoad
	/// allocates it once with 20 slots.
	/// </summary>
	public static PigGameObj[] shadowList;
	private int shapeType;
	public bool fakeUnlock;

	/// <summary>
	/// Scratch vectors shared by all instances. scrapVecLocal1 holds shadow offsets and
	/// scrapVecLocal2 holds neighbour test points, so the test point in TriggerNeighbors survives
	/// the TriggerActivate call it leads to.
	/// </summary>
	static Vec2 scrapVecLocal1 = new Vec2();
	static Vec2 scrapVecLocal2 = new Vec2();
	static int shadowListCurr = 0;

//====================
// constructor
//====================
	public WallUnlockTube()
	{
		animEditorCycleMax = animUpMax;

		soundFullVolume = 0;
		soundMaxDist = 700;

		cellWidth = 32;
		cellHeight = 32;
		cellHeightUnder = 64;

		// These half extents are unscaled; LoadContent doubles them to match the 2x sprite scale.
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		classType = 68;

		collFlags = 7;

		worldType = 6;

		classFlags |= 8192;

		layerType = LAYER_TYPE.GROUND_NEAR;
	}
//====================
// static load
//====================
	public static void StaticLoad()
	{
		if(spriteAnimSet == null)
		{
			if(shadowList == null)
			{
				shadowList = new PigGameObj[20 + 0];
			}

			// The null check builds the sprite set only once, so later StaticLoad calls just reset
			// the pools below.
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int tileSizeX = 32;
			int tileSizeY = 32;
			int rowNum = 2;
			//====================
			// get all the sprite anim frames
			//====================
			spriteAnimSet.InitAnimData(0,	true, tileSizeX, tileSizeY, new Point(16, rowNum), 1);
			spriteAnimSet.InitAnimData(1,	true, tileSizeX, tileSizeY, new Point(17, rowNum), 1);

			spriteAnimSet.InitAnimData(2,	true, tileSizeX, tileSizeY, new Point(18, rowNum), 1);
			spriteAnimSet.InitAnimData(4,	true, tileSizeX, tileSizeY, new Point(19, rowNum), 1);
			spriteAnimSet.InitAnimData(3,	true, tileSizeX, tileSizeY, new Point(20, rowNum), 1);
			spriteAnimSet.InitAnimData(5,	true, tileSizeX, tileSizeY, new Point(21, rowNum), 1);

			spriteAnimSet.InitAnimData(9,	true, tileSizeX, tileSizeY, new Point(22, rowNum), 1);
			spriteAnimSet.InitAnimData(10,	true, tileSizeX, tileSizeY, new Point(23, rowNum), 1);
			spriteAnimSet.InitAnimData(11,	true, tileSizeX, tileSizeY, new Point(24, rowNum), 1);
			spriteAnimSet.InitAnimData(12,	true, tileSizeX, tileSizeY, new Point(25, rowNum), 1);
			spriteAnimSet.InitAnimData(13,	true, tileSizeX, tileSizeY, new Point(26, rowNum), 1);
			
			spriteAnimSet.InitAnimData(20,	true, tileSizeX, tileSizeY, new Point(27, rowNum), 1);
			spriteAnimSet.InitAnimData(21,	true, tileSizeX, tileSizeY, new Point(28, rowNum), 1);
			spriteAnimSet.InitAnimData(22,	true, tileSizeX, tileSizeY, new Point(29, rowNum), 1);
			spriteAnimSet.InitAnimData(23,	true, tileSizeX, tileSizeY, new Point(30, rowNum), 1);


			//============================================================
			// end stubs
			//============================================================
			spriteAnimSet.InitAnimData(ANIMS_END_DOWN_BROKEN,	true, 64, 64, tileSizeX, tileSizeY, new Point(49, 14), 1);
			spriteAnimSet.InitAnimData(ANIMS_END_RIGHT_BROKEN,	true, 64, 64, tileSizeX, tileSizeY, new Point(50, 14), 1);
			spriteAnimSet.InitAnimData(ANIMS_END_UP_BROKEN,	true, 64, 64, tileSizeX, tileSizeY, new Point(51, 14), 1);
			spriteAnimSet.InitAnimData(ANIMS_END_LEFT_BROKEN,	true, 64, 64, tileSizeX, tileSizeY, new Point(52, 14), 1);




			// The related unlock classes load their own resources only on this first pass.
			UnlockTubeDoor.StaticLoad();
			UnlockMoverGroup.StaticLoad();
			UnlockMoverDoor.StaticLoad();
		}



		// Both pools are filled together, so a non-null game pool means the editor pool exists as
		// well.
		if(objListGame == null)
		{
			int i;

			objListGame = new WallUnlockTube[1800];
			for(i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new WallUnlockTube();
				objListGame[i].LoadContent();
			}

			objListEditor = new WallUnlockTube[1800];
			for(i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new WallUnlockTube();
				objListEditor[i].LoadContent();
			}
		}

		// Every call, including the first, marks all 3600 entries deleted, which frees both pools
		// for a fresh level or editor session.
		objList = objListGame;
		for(var i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}

		objList = objListEditor;
		for(var i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}
//====================
// load content
//====================
	public override void LoadContent()
	{
		// Starts at 800, 800 until Launch sets pos.
		pos.x = 32*25;
		pos.y = 32*25;

		scale.set(2.0f);

		origin.set(.5f);

		// The half extents are reset before scaling, so repeated calls stay at 16 * 2 = 32 instead
		// of doubling again.
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
//====================
// set state
//====================
	public override void SetState(int newState)
	{
		// base.SetState runs first, so currentState already holds newState when the switch reads
		// it.
		base.SetState(newState);

		switch(currentState)
		{
		case STATE_HIDDEN_PREP:
			// In the editor a hidden tube keeps its scale; in play it shrinks to zero so the
			// unfold can grow it from nothing.
			if(!PigGameBase.editorActive)
			{
				Scale(0);
			}
			drawOn = false;
			break;

		case STATE_VISIBLE:
			// Becoming visible snaps scale and position to their final values, which discards any
			// overshoot from the last unfold step.
			Scale(finalScale);
			pos.set(finalPos);
			drawOn = true;
			break;

		case STATE_HIDDEN_REAL:
			drawOn = false;
			break;

		case STATE_UNFOLD:
			LevelObj level = MidGame.CurrentLevel();
			// 64 is one tile at 2x scale. Shadows are hidden at three points: one tile right; one
			// tile right and one or two down; and one or two down. The extra tile down is added
			// when the level draws floor under walls. Example with pos (100, 100) and floor drawn:
			// (164, 100), (164, 228) and (100, 228).
			float mod = 32*2;
			scrapVecLocal1.set(pos);
			scrapVecLocal1.x += mod;
			level.HideLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);

			scrapVecLocal1.y += mod;
			if(level.drawFloorUnderWalls)
			{
				scrapVecLocal1.y += mod;
			}
			level.HideLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);
	
			scrapVecLocal1.set(pos);
			scrapVecLocal1.y += mod;
			if(level.drawFloorUnderWalls)
			{
				scrapVecLocal1.y += mod;
			}
			level.HideLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);


			drawOn = true;
			break;
		}
	}
//====================
// cycle anim
//====================
	public override int CycleAnim(int dir)
	{
		// Steps the shape index by dir, wrapping within 0 to animUpMax - 1, and plays the first
		// slot that has an animation. Example from 5 with dir +1 and animUpMax 18: slots 6, 7 and
		// 8 are empty, so 9 is played and returned. If animUpMax tries find nothing, it returns
		// the last index tried without playing it.
		int currAnim = currentAnimation.AnimIndex();
		int i;
		for(i = 0; i < animUpMax; i++)
		{
			currAnim += dir;

			if(currAnim >= animUpMax)
			{
				currAnim = 0;
			}
			else if(currAnim < 0)
			{
				currAnim = animUpMax - 1;
			}

			if(spriteAnimSet.animations[currAnim] != null)
			{
				PlayAnim(currAnim, currentAnimation.GetPlaySpeed());
				break;
			}
		}

		return(currAnim);
	}
//====================
// launch
//====================
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		// Per-launch state is reset here so a reused pool entry carries nothing over from its last
		// use.
		Spawn();

		fakeUnlock = false;
		extendDirection = EXTEND_NONE;

		shapeType = newShapeType;
		// Widens the cycle range to take in the end stubs, covering indices 0 to 17.
		animUpMax = ANIMS_END_LEFT_BROKEN + 1;
		animEditorCycleMax = animUpMax;
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		pos.set(spawnPos);

		// finalPos and unfoldStartPos both start at the spawn point; a neighbour trigger later
		// moves the start.
		finalPos.set(spawnPos);
		unfoldStartPos.set(spawnPos);

		angle = newAngle;

		// nextAnimFrame is static, so consecutive launches take successive frames and wrap at the
		// frame count.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if(nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}

		currentAnimation.CreateSprites(1);

		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

		// The shape picks the under piece. Shapes 2, 3 and 9 use 21; 1, 4 and 11 use 22; 5, 10 and
		// 13 use 23. The down, right and up end stubs get none. All others, including 0, 12 and
		// the left end stub, use 20. DrawUnder skips the same three stubs.
		switch(shapeType)
		{
		case 2:
		case 3:
		case 9:
			currentAnimationUnder = spriteAnimSet.NewAnimation(21, animTimePerFrame, playSpeed);
			SetupAnimUnder();
			break;

		case 1:
		case 4:
		case 11:
			currentAnimationUnder = spriteAnimSet.NewAnimation(22, animTimePerFrame, playSpeed);
			SetupAnimUnder();
			break;

		case 5:
		case 10:
		case 13:
			currentAnimationUnder = spriteAnimSet.NewAnimation(23, animTimePerFrame, playSpeed);
			SetupAnimUnder();
			break;

		case ANIMS_END_DOWN_BROKEN:
		case ANIMS_END_RIGHT_BROKEN:
		case ANIMS_END_UP_BROKEN:
			currentAnimationUnder = null;
			break;

		default:
			currentAnimationUnder = spriteAnimSet.NewAnimation(20, animTimePerFrame, playSpeed);
			SetupAnimUnder();
			break;
		}

		//=====================
		// find initial collsion rect, to
		// determine starting grid placement
		// on tile based objects
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		// Every launch ends hidden, so a tube stays unseen until it is triggered.
		SetState(STATE_HIDDEN_PREP);
	}
//====================
// load level data
//====================
	public static WallUnlockTube LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		// Level files always fill the game pool, even while the editor is active.
		objList = objListGame;

		// An entry is taken only when it is deleted and GetNewWallObj returns 0 or more for it; if
		// no entry qualifies, null is returned.
		for(var i = 0; i < objList.Length; i++)
		{
			if
			(
				objList[i].Deleted()
				&& MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0
			)
			{
				objList[i].LoadLevelData(scanner, verbose);
				// LoadLevelData fills pos, angle and loadAnimIndex, which Launch then uses as the
				// spawn point, angle and shape.
				objList[i].Launch(objList[i].pos, objList[i].angle, objList[i].loadAnimIndex);
				return(objList[i]);
			}
		}

		return(null);
	}
//====================
// launch obj
//====================
	public static WallUnlockTube LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		// The editor draws from its own pool, leaving the game pool's entries untouched.
		if(PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}

		for(var i = 0; i < objList.Length; i++)
		{
			if
			(
				objList[i].Deleted()
				&& MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0
			)
			{
				objList[i].Launch(spawnPos, newAngle, newShapeType);
				return(objList[i]);
			}
		}

		return(null);
	}
//====================
// trigger activate
//====================
	public override void TriggerActivate()
	{
		// Does nothing while triggered is set, and that includes the unfold. Otherwise it first
		// triggers shadows at the same three points that SetState then hides for the unfold.
		if(!triggered)
		{
			base.TriggerActivate();

			var mod = 64.0f;
			scrapVecLocal1.set(pos);
			scrapVecLocal1.x += mod;
			LevelObj level = MidGame.CurrentLevel();
			level.TriggerLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);
	
			scrapVecLocal1.y += mod;
			if(level.drawFloorUnderWalls)
			{
				scrapVecLocal1.y += mod;
			}
			level.TriggerLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);
	
			scrapVecLocal1.set(pos);
			scrapVecLocal1.y += mod;
			if(level.drawFloorUnderWalls)
			{
				scrapVecLocal1.y += mod;
			}
			level.TriggerLevelShadows(scrapVecLocal1, shadowList, shadowListCurr);

			SetState(STATE_UNFOLD);
		}
	}
//====================
// trigger activate
//====================
	public void TriggerActivate(int newExtendDir, Vec2 startPos, bool newFakeUnlock)
	{
		// Lines the tube up with the neighbour that reached it. The unfold starts at startPos,
		// grows along the given direction toward finalPos, and the fake flag passes along the
		// chain to mute the clank. Because pos is set to startPos first, the shadow offsets in
		// TriggerActivate are measured from there.
		if(!triggered)
		{
			extendDirection = newExtendDir;
			unfoldStartPos.set(startPos);
			pos.set(startPos);
			fakeUnlock = newFakeUnlock;
			TriggerActivate();
		}
	}
//====================
// spawn dust
//====================
	private static void SpawnDust(Vec2 newPos)
	{
		// Fills the shared static fx pack and launches two grey, half-transparent chunks spread
		// over a 32 by 32 area around newPos, with a lifetime of 1500.
		PigGameObj.scrapVec2.set(1,0);

		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(newPos);
		FxInfoPack.staticPack.spawnRangeX = 32;
		FxInfoPack.staticPack.spawnRangeY = 32;

		FxInfoPack.staticPack.speedAdd = .02f;
		FxInfoPack.staticPack.speedMin = .02f;

		FxInfoPack.staticPack.launchAngleRange = 360;

		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;

		FxInfoPack.staticPack.spinSpeedAdd = .01f;
		FxInfoPack.staticPack.spinSpeedMin = .01f;

		FxInfoPack.staticPack.newAlpha = .5f;

		float tempGray = .8f;
		FxInfoPack.staticPack.newRed = tempGray;
		FxInfoPack.staticPack.newGreen = tempGray;
		FxInfoPack.staticPack.newBlue = tempGray;

		FxInfoPack.staticPack.startScale = 2.0f;
		FxInfoPack.staticPack.endScale = 2.0f;
		FxInfoPack.staticPack.lifetime = 1.5f * 1000;


		FxChunksGeneralBig.LaunchGroupSpread(2);
	}
//====================
// trigger neighbor here
//====================
	public static bool TriggerNeighborHere
	(
		Vec2 thisPos, Vec2 extendTestPos, int newExtendDir, bool fakeUnlock
	)
	{
		// Matches a live tube in the current level whose finalPos lies strictly within 1 unit of
		// extendTestPos on both axes. Only the first match gets dust and is triggered, growing
		// from thisPos; the return value is true when a match was found.
		var hitDist = 1.0f;

		LevelObj level = MidGame.CurrentLevel();
		// Only the game pool is searched, so editor-pool tubes never join a chain.
		for(var i = 0; i < objListGame.Length; i++)
		{
			WallUnlockTube obj = objListGame[i];
			if
			(
				obj != null
				&& !obj.Deleted()
				&& obj.currentLevel == level
			)
			{

				if
				(
				obj.finalPos.x > extendTestPos.x - hitDist
				&& obj.finalPos.x < extendTestPos.x + hitDist
				&& obj.finalPos.y > extendTestPos.y - hitDist
				&& obj.finalPos.y < extendTestPos.y + hitDist
				)
				{
					SpawnDust(thisPos);

					obj.TriggerActivate(newExtendDir, thisPos, fakeUnlock);
					return(true);
				}
			}
		}

		return(false);
	}
//====================
// door trigger
//====================
	public void DoorTrigger()
	{
		// Neighbours are triggered straight away, and again when this tube finishes unfolding in
		// Update; repeat calls meet the triggered check in TriggerActivate.
		TriggerActivate();
		TriggerNeighbors(finalPos, fakeUnlock);
	}
//====================
// trigger neighbors
//====================
	private static void TriggerNeighbors(Vec2 checkPos, bool fakeUnlock)
	{
		// Neighbours sit one 64-unit tile away, and each is given the direction it lies in as the
		// axis it grows along. Up is negative y. The four results are ignored.
		var extendMod = 64;

		scrapVecLocal2.set(checkPos.x + extendMod, checkPos.y);
		TriggerNeighborHere(checkPos, scrapVecLocal2, EXTEND_RIGHT, fakeUnlock);

		scrapVecLocal2.set(checkPos.x - extendMod, checkPos.y);
		TriggerNeighborHere(checkPos, scrapVecLocal2, EXTEND_LEFT, fakeUnlock);


		scrapVecLocal2.set(checkPos.x, checkPos.y - extendMod);
		TriggerNeighborHere(checkPos, scrapVecLocal2, EXTEND_UP, fakeUnlock);

		scrapVecLocal2.set(checkPos.x, checkPos.y + extendMod);
		TriggerNeighborHere(checkPos, scrapVecLocal2, EXTEND_DOWN, fakeUnlock);
	}
//====================
// draw under
//====================
	public override void DrawUnder()
	{
		// These three end stubs get no under animation in Launch, so they skip the under draw.
		if(shapeType != ANIMS_END_DOWN_BROKEN && shapeType != ANIMS_END_RIGHT_BROKEN && shapeType != ANIMS_END_UP_BROKEN)
		{
			DoDrawUnder();
		}
	}
//====================
// update
//====================
	public override void Update(FrameTime frameTime)
	{
		// Hidden-prep lasts exactly one update before it becomes hidden-real.
		if(currentState == STATE_HIDDEN_PREP)
		{
			SetState(STATE_HIDDEN_REAL);
			return;
		}
		else if(MidGame.staticMidGame.LevelGameplayRunning())
		{
			// Only the unfold state advances, and only while gameplay runs; the step is scaled by
			// lm.
			var step = frameTime.GetStep() * lm;
			currentStateTime += step;

			switch(currentState)
			{
			case STATE_UNFOLD:
				// Example: with unfoldTime 120 and 60 elapsed, the ratio is 0.5, so a rightward
				// tube has x scale 1 and y scale 2 and sits halfway from unfoldStartPos to
				// finalPos. fakeUnlockBeforeLevel forces the ratio to 1, so the unfold finishes on
				// this tick.
				var scaleRatio = currentStateTime / unfoldTime;
				if(UnlockBaseObj.fakeUnlockBeforeLevel)
				{
					scaleRatio = 1.0f;
				}

				switch(extendDirection)
				{
				case EXTEND_LEFT:
					Scale(finalScale * scaleRatio, finalScale);
					break;
	
				case EXTEND_RIGHT:
					Scale(finalScale * scaleRatio, finalScale);
					break;
	
				case EXTEND_UP:
					Scale(finalScale, finalScale * scaleRatio);
					break;
	
				case EXTEND_DOWN:
					Scale(finalScale, finalScale * scaleRatio);
					break;

				case EXTEND_NONE:
					Scale(finalScale * scaleRatio);
					break;
				}

				// A tube with no direction grows in place; the others slide over from the
				// neighbour's position.
				if(extendDirection != EXTEND_NONE)
				{
					pos.x = MathHelp.Lerp(unfoldStartPos.x, finalPos.x, scaleRatio);
					pos.y = MathHelp.Lerp(unfoldStartPos.y, finalPos.y, scaleRatio);
				}

				if(currentStateTime >= unfoldTime || UnlockBaseObj.fakeUnlockBeforeLevel)
				{
					if(!UnlockBaseObj.fakeUnlockBeforeLevel && !fakeUnlock)
					{
						// The clank is skipped for fake unlocks, and its volume never drops below
						// 0.4.
						float volume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
						float soundVolumeMin = .4f;
						if(volume < soundVolumeMin)
						{
							// min volume when offscreen
							volume = soundVolumeMin;
						}
						PlaySound(MidGame.SPACE_DOOR_CLANK_SOUND, volume);
					}

					SetState(STATE_VISIBLE);

					// destroy decor under it
					scrapVec1.set(pos);
					PigGameObj decorTemp = MidGame.CurrentLevel().LineHitDecor(scrapVec1, scrapVec1, 72, 69);
					if(decorTemp != null && !decorTemp.Deleted())
					{
						// destroy it
						decorTemp.SetDeleted();
					}

					// Finishing passes the trigger on, which is how a single trigger travels along
					// the whole run of tubes.
					TriggerNeighbors(finalPos, fakeUnlock);


				}
				return;
			}
		}

	}


	static int nextAnimFrame = 0;
	/// <summary>
	/// Unfold duration, in the same units as currentStateTime after the lm scaling.
	/// </summary>
	public static float unfoldTime = 120;
	public float playSpeed = 1.0f / 24;

	/// <summary>
	/// Static and shared by all tubes; it matches the 2x scale set in LoadContent.
	/// </summary>
	static float finalScale = 2;
	/// <summary>
	/// The grid position the tube settles on; neighbour searches match against this point.
	/// </summary>
	Vec2 finalPos = new Vec2();
	Vec2 unfoldStartPos = new Vec2();
	int extendDirection = EXTEND_NONE;
}
