/// <summary>
/// Runs a nest that hatches a captured egg for the player whose number matches nestType. StaticLoad
/// fills separate game and editor pools of 50 nests. LaunchObj reuses a deleted pool entry that the
/// current level accepts, and Launch resets it to idle. While idle, Update checks BirdEgg balls
/// against the nest; CollHitThisBall puts a ball in the egg slot and starts hatching, where heat
/// builds while a player stands close and drains otherwise. Past heatTimeNeeded the egg hatches
/// into a flash sequence that scores for that player and spawns a BirdChick.
/// </summary>
public sealed class BirdNest : AnimSpriteObj
{
	protected const int ANIMS_IDLE_RED = 0;

	protected const int ANIMS_IDLE_YELLOW = 1;

	protected const int ANIMS_IDLE_GREEN = 2;

	protected const int ANIMS_IDLE_BLUE = 3;

	protected const int ANIMS_EGG = 4;

	protected const int ANIMS_IDLE_BUG = 5;

	protected const int ANIMS_MAX = 6;

	private static SpriteSheet spriteSheet = null;

	/// <summary>
	/// Per-animation shared data; each InitAnim call stores the new animation's sharedData back
	/// here.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;

	private static float playSpeed = 1f;

	/// <summary>
	/// Static start-frame counter advanced by every Launch so successive nests begin on different
	/// frames, wrapping at the current animation's frame count.
	/// </summary>
	private static int nextAnimFrame = 0;

	private static float shootProb = 0.4f;

	private static float waitTimeAdd = 1000f;

	private static float waitTimeBase = 500f;

	private static int flashMax = 8;

	private static float defaultScale = 3f;

	public const int objMax = 50;

	/// <summary>
	/// Points at whichever pool the last LaunchObj or StaticLoad selected; StaticLoad leaves it on
	/// the editor pool.
	/// </summary>
	public static BirdNest[] objList;

	private static BirdNest[] objListGame;

	private static BirdNest[] objListEditor;

	private static float heightPartIncrease = 2f;

	/// <summary>
	/// Static, so every nest shares one value: CollHitThisBall raises it, CleanNest resets it to 0,
	/// and Update stretches the collision rectangle upward by it.
	/// </summary>
	private static float heightPartExtra = 0f;

	private Vec2 oldPos = new Vec2(0f);

	private bool flipHoriz;

	private string bowName = "BOW";

	protected const int STATE_IDLE = 0;

	protected const int STATE_FLASH_TIME = 1;

	protected const int STATE_HATCH_EGG = 2;

	private float waitTime;

	private Vec2 flashPos = new Vec2(0f);

	private int flashCount;

	private DelayTimer flashTimer = new DelayTimer(40f);

	private int nestType;

	private float moveRange = 128f;

	private Vec2 vel = new Vec2(0f);

	private float driveSpeed = 0.3f;

	private float heatTimer;

	private static float heatTimeNeeded = 4000f;

	private float heatScale = 2f;

	private static float shakeDist = 30f;

	private static float shakeMaxAngle = 30f;

	private DelayTimer shakeTimer = new DelayTimer(30f);

	private Vec2 shakePos = new Vec2(0f);

	private float shakeAngle;

	/// <summary>
	/// Radius around the nest for the player test while hatching; the player's side of that test
	/// uses this nest's hitWidthHalf, which is 12 after LoadContent's ×3 scale.
	/// </summary>
	private static float hatchTouchSize = 24f;

	/// <summary>
	/// One slot, so a nest holds at most one egg at a time.
	/// </summary>
	private bool[] eggPartHas = new bool[1];

	private static string[] editorNames = new string[1] { "Nest Type" };

	private int eggPartCount;

	/// <summary>
	/// Info-box index of the nest type field, the same 8 used by InfoBoxUpdateExtra and
	/// InfoBoxEditValueExtra.
	/// </summary>
	public const int EDITOR_NEST_TYPE = 8;

	public BirdNest()
	{
		anims = new SpriteAnim[6];
		spriteAnimShared = new SpriteAnimShared[6];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 4f;
		hitHeightHalf = 4f;
		currentState = 0;
		editorSinglePlacement = true;
		classType = 49;
	}

	/// <summary>
	/// Resets the state clock and runs the entry setup for the new state; Launch, CollHitThisBall,
	/// EggHatched and the end of the flash sequence all change state through here.
	/// </summary>
	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState)
		{
		case STATE_IDLE:
			vel.setZero();
			PlayIdleAnim();
			// Example: a random value of 0.5 gives 0.4 × (500 + 500) = 400; the full range is 200
			// up to 600.
			waitTime = 0.4f * (waitTimeBase + (float)CalnoLioBase.Rand.NextDouble() * waitTimeAdd);
			break;
		case STATE_FLASH_TIME:
			// The shared FxInfoPack is cleared before each burst so settings from the previous
			// launch do not carry over; one flash is launched, then twelve chunks spread over 360
			// degrees.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 6f;
			FxInfoPack.staticPack.endScale = FxInfoPack.staticPack.startScale;
			FlashObj.LaunchGroupSpread(1);
			PigGameObj.scrapVec1.set(1f, 0f);
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.spawnRangeX = 48f;
			FxInfoPack.staticPack.spawnRangeY = 48f;
			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.2f;
			FxInfoPack.staticPack.decelSpeed = 0.0005f;
			FxInfoPack.staticPack.launchAngleRange = 360f;
			FxInfoPack.staticPack.newIdleAnimIndex = 3;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = scale.x;
			FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
			FxInfoPack.staticPack.spinSpeedMin = 0.02f;
			FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.lifetime = 1500f;
			FxChunksGeneral.LaunchGroupSpread(12);
			// flashPos starts at the nest and climbs 64 units per flash tick in UpdateStates; with
			// flashMax 8 it ends 512 units above.
			flashPos.set(pos);
			flashCount = flashMax;
			flashTimer.isReady();
			break;
		// Starting a hatch clears any heat and shake left from an earlier egg.
		case STATE_HATCH_EGG:
			heatTimer = 0f;
			shakeTimer.reset();
			shakePos.set(0f);
			shakeAngle = 0f;
			break;
		}
	}

	/// <summary>
	/// nestType values 0 to 3 match idle animation indices 0 to 3; when the player at
	/// playerList[nestType] is a robot version, the bug animation 5 is used instead. nestType must
	/// therefore be a valid playerList index.
	/// </summary>
	private void PlayIdleAnim()
	{
		if (MidGame.staticMidGame.playerList[nestType].robotVersion)
		{
			PlayAnim(5, playSpeed);
			return;
		}
		switch (nestType)
		{
		case 0:
			PlayAnim(0, playSpeed);
			break;
		case 1:
			PlayAnim(1, playSpeed);
			break;
		case 2:
			PlayAnim(2, playSpeed);
			break;
		case 3:
			PlayAnim(3, playSpeed);
			break;
		}
	}

	/// <summary>
	/// Builds six single-frame looping animations, then applies the ×3 default scale to the hit
	/// box, giving half sizes of 4 × 3 = 12.
	/// </summary>
	public override void LoadContent()
	{
		int newRowEnd = 64;
		int newColumnEnd = 64;
		int animIndex = 0;
		InitAnim(animIndex, true, newRowEnd, newColumnEnd, new Point(animIndex, 7), 1);
		animIndex++;
		InitAnim(animIndex, true, newRowEnd, newColumnEnd, new Point(animIndex, 7), 1);
		animIndex++;
		InitAnim(animIndex, true, newRowEnd, newColumnEnd, new Point(animIndex, 7), 1);
		animIndex++;
		InitAnim(animIndex, true, newRowEnd, newColumnEnd, new Point(animIndex, 7), 1);
		animIndex++;
		InitAnim(4, true, newRowEnd, newColumnEnd, new Point(4, 4), 1);
		InitAnim(5, true, newRowEnd, newColumnEnd, new Point(35, 0), 1);
		scale.set(defaultScale);
		origin.set(0.5f);
		hitWidthHalf = 4f;
		hitHeightHalf = 4f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// Creates the animation from the shared data recorded for this index, then stores its
	/// sharedData back into the static table.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Takes the first deleted nest in the pool that matches the editor state and that the current
	/// level accepts. The level registration happens before Launch, and null comes back when no
	/// entry qualifies, so callers must check.
	/// </summary>
	public static BirdNest LaunchObj(Vec2 newPos, int newPlateType)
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
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
			{
				objList[i].Launch(newPos, newPlateType);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Always uses the game pool; level data is read into the pooled nest first so Launch can reuse
	/// the loaded position and nest type.
	/// </summary>
	public static BirdNest LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{
				if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0)
				{
					objList[i].LoadLevelData(scanner, verbose);
					objList[i].Launch(objList[i].pos, objList[i].nestType);
					return objList[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// SetState(STATE_IDLE) selects the idle animation before the shared frame counter picks its
	/// starting frame; the egg slot and extra height are cleared last through CleanNest.
	/// </summary>
	public void Launch(Vec2 newPos, int newNestType)
	{
		Spawn();
		pos.set(newPos);
		angle = 0f;
		nestType = newNestType;
		SetState(STATE_IDLE);
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		heatTimer = 0f;
		shakeTimer.reset();
		shakePos.set(0f);
		shakeAngle = 0f;
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		CollOn(false);
		CleanNest();
	}

	/// <summary>
	/// Empties the egg slot and restores the base hit box of 4 × scale.x per side; it also zeroes
	/// the static heightPartExtra shared by all nests.
	/// </summary>
	private void CleanNest()
	{
		eggPartCount = 0;
		for (int i = 0; i < eggPartHas.Length; i++)
		{
			eggPartHas[i] = false;
		}
		hitWidthHalf = 4f;
		hitHeightHalf = 4f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
		heightPartExtra = 0f;
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// The sprite sheet and both 50-nest pools are created only on the first call, but every call
	/// marks all nests in both pools deleted. BirdChick is loaded first.
	/// </summary>
	public static void StaticLoad()
	{
		BirdChick.StaticLoad();
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new BirdNest[50];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new BirdNest();
				objListGame[i].LoadContent();
			}
			objListEditor = new BirdNest[50];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new BirdNest();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
	}

	/// <summary>
	/// True while an egg sits in the nest waiting for enough heat.
	/// </summary>
	public bool EggNeedsHatching()
	{
		return currentState == STATE_HATCH_EGG;
	}

	private void EggHatched()
	{
		CleanNest();
		PigGameObj.PlaySound(MidGame.BIRD_EGG_HATCH_SOUND);
		SetState(STATE_FLASH_TIME);
	}

	/// <summary>
	/// Fills every empty egg slot (there is one). When a slot was filled, the ball is handed to the
	/// nest as imprisoned and hatching starts. With the slot already full nothing changes, yet the
	/// call still returns true.
	/// </summary>
	public override bool CollHitThisBall(BallObj ballObj)
	{
		bool eggAdded = false;
		for (int i = 0; i < eggPartHas.Length; i++)
		{
			if (!eggPartHas[i])
			{
				eggPartHas[i] = true;
				eggAdded = true;
				PigGameObj.PlaySound(MidGame.EIGHTBALL_HOLE_HIT_SOUND);
			}
		}
		if (eggAdded)
		{
			bool newBallImprisoned = true;
			if (eggAdded)
			{
				// Example: with scale 3 each egg adds 2 × 3 = 6 to the extra height.
				heightPartExtra += heightPartIncrease * scale.x;
				ballObj.BirdEggGoesOnNest(this, newBallImprisoned);
				SetState(STATE_HATCH_EGG);
			}
		}
		return true;
	}

	/// <summary>
	/// Sparkle settings follow heat: deceleration falls from 0.00025 at zero heat to 0.00015 at
	/// heatTimeNeeded, and the launch angle turns with heatTimer / 3, e.g. 500 at heatTimer 1500.
	/// </summary>
	private void LaunchSparkles(int launchCount)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.decelSpeed = 0.00025f - 0.0001f * (heatTimer / heatTimeNeeded);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0f;
		FxInfoPack.staticPack.speedMin = 0.25f;
		FxInfoPack.staticPack.spawnRangeX = 40f;
		FxInfoPack.staticPack.spawnRangeY = 40f;
		FxInfoPack.staticPack.velLaunchAngle = heatTimer / 3f;
		FxInfoPack.staticPack.launchAngleRange = 5f;
		FxInfoPack.staticPack.newIdleAnimIndex = 7;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 1100f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	/// <summary>
	/// Advances the state machine by timestep, which Update has already scaled by lm.
	/// </summary>
	private void UpdateStates(float timestep)
	{
		currentStateTime += timestep;
		switch (currentState)
		{
		case STATE_IDLE:
			// While idle the nest only watches BirdEgg.objList for a ball captured by its hole.
			CapturedBallCheckCollByHole(BirdEgg.objList);
			break;
		case STATE_HATCH_EGG:
		{
			bool playerNear = false;
			MidGame staticMidGame = MidGame.staticMidGame;
			for (int i = 0; i < staticMidGame.playerList.Length; i++)
			{
				Player player = staticMidGame.playerList[i];
				// A player counts only when present, not deleted, not TailHurtAngry, and within
				// the circle of radius hatchTouchSize around the nest.
				if (player != null && !player.Deleted() && !player.TailHurtAngry() && CollHelp.CircleCircleHit(pos, hatchTouchSize, player.pos, hitWidthHalf, true))
				{
					playerNear = true;
				}
			}
			// Without a nearby player, heat drains at the same rate it builds; at zero it is
			// clamped and the shake offset and timer are reset, so the egg draws still.
			if (!playerNear)
			{
				heatTimer -= timestep;
				if (heatTimer < 0f)
				{
					heatTimer = 0f;
					shakeTimer.reset();
					shakePos.set(0f);
				}
				break;
			}
			heatTimer += timestep;
			// wasShaking is computed but not read.
			bool wasShaking = !shakeTimer.isReady();
			shakeTimer.update(timestep);
			// Each time the shake timer fires, one sparkle is launched and a new random offset and
			// tilt are picked. Example: heatTimer 2000 gives step 0.5, an offset scaled by 0.5 ×
			// 30 = 15, and a tilt from -15 to 15.
			if (shakeTimer.isReady())
			{
				LaunchSparkles(1);
				shakeTimer.reset();
				float step = heatTimer / heatTimeNeeded;
				MathHelp.RandVector2(shakePos, CalnoLioBase.Rand, step * shakeDist);
				shakeAngle = (float)CalnoLioBase.Rand.NextDouble() * shakeMaxAngle - 0.5f * shakeMaxAngle;
			}
			// Heat must exceed heatTimeNeeded (4000) to hatch; EggHatched empties the nest and
			// moves to the flash state.
			if (heatTimer > heatTimeNeeded)
			{
				EggHatched();
			}
			break;
		}
		case STATE_FLASH_TIME:
			flashTimer.update(timestep);
			// Each flash tick shakes the camera only when the nest is on screen or in multiplayer,
			// then moves flashPos up 64 and counts down.
			if (flashTimer.isReady())
			{
				if (OnScreen() || MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
				{
					PigGameBase.camera2D.CameraShake(400f, 8f);
				}
				flashTimer.reset();
				flashPos.y -= 64f;
				flashCount--;
			}
			// After the last flash the nest returns to idle. The player whose playerNum equals
			// nestType scores a nest point, and a BirdChick spawns at the nest.
			if (flashCount <= 0)
			{
				SetState(STATE_IDLE);
				Player player = null;
				for (int j = 0; j < MidGame.staticMidGame.playerList.Length; j++)
				{
					if (MidGame.staticMidGame.playerList[j].playerNum == nestType)
					{
						player = MidGame.staticMidGame.playerList[j];
						break;
					}
				}
				player.ScoreNestPoint();
				BirdChick.LaunchObj(pos.x, pos.y);
			}
			break;
		}
	}

	/// <summary>
	/// States advance only while level gameplay runs, but the collision rectangle is rebuilt every
	/// frame. With one egg its center rises by 6 and its half height grows to 12 + 6 = 18, so the
	/// bottom edge stays put and the box extends over the egg.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			UpdateStates(step);
		}
		collRect.FindCollRect(pos.x, pos.y - heightPartExtra, hitWidthHalf, hitHeightHalf + heightPartExtra);
		UpdateCollExtents();
		base.Update(frameTime);
	}

	/// <summary>
	/// Draws a half-transparent label beside the nest. In the normal campaign only nest type 0 gets
	/// the bowName text; in other campaigns a nest shows nestType + 1, but only when the symbol
	/// size index is above 0. The label scale is 2 + index - 1, e.g. 2 at index 1.
	/// </summary>
	public void DrawEasyViewSymbol()
	{
		if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.NORMAL)
		{
			if (nestType == 0)
			{
				PigGameBase.fontDrawer.color = new UnityEngine.Color(1f, 1f, 1f, 0.5f);
				PigGameBase.fontDrawer.scale.set(2f + (float)PigSymbol.symbolExtraSizeIndex - 1f);
				PigGameBase.fontDrawer.Clear();
				PigGameBase.fontDrawer.AppendLocal(bowName);
				PigGameObj.scrapDrawVec1.set(pos.x, pos.y);
				// Near the right edge the label goes left: with hitWidthHalf 12 it shifts 82 left,
				// otherwise 62 right. Above y 150 it drops by 12; elsewhere it rises by 92.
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
			PigGameBase.fontDrawer.color = new UnityEngine.Color(1f, 1f, 1f, 0.5f);
			PigGameBase.fontDrawer.scale.set(2f + (float)PigSymbol.symbolExtraSizeIndex - 1f);
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.Append(nestType + 1);
			PigGameObj.scrapDrawVec1.set(pos.x, pos.y);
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

	/// <summary>
	/// Temporarily changes pos, scale, angle and the current animation to draw the egg above the
	/// nest, then restores them and the idle animation, so the rest of the frame sees the nest
	/// unchanged.
	/// </summary>
	private void DrawStackedNest()
	{
		Scale(defaultScale);
		DrawEasyViewSymbol();
		oldPos.set(pos);
		float eggHeight = 10f;
		// Starts half an egg height up: 3 × 10 × 0.5 = 15 units at default scale.
		pos.y -= scale.y * eggHeight * 0.5f;
		if (!MidGame.staticMidGame.frameTime.Paused())
		{
			pos.add(shakePos);
		}
		for (int i = 0; i < eggPartHas.Length; i++)
		{
			if (eggPartHas[i])
			{
				PlayAnim(4, playSpeed);
				// The egg grows with heat: at heatTimer 2000 of 4000 it draws at 3 + 2 × 0.5 = 4.
				Scale(defaultScale + heatScale * heatTimer / heatTimeNeeded);
				if (!MidGame.staticMidGame.frameTime.Paused())
				{
					angle = shakeAngle;
				}
				DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh);
				DrawSpriteAnimCamera(currentAnim, 0);
				// Each drawn egg moves the next one up by a full egg height.
				pos.y -= scale.y * eggHeight;
			}
		}
		Scale(defaultScale);
		pos.set(oldPos);
		angle = 0f;
		PlayIdleAnim();
	}

	/// <summary>
	/// The nest sprite and shadow are drawn before DrawStackedNest so the egg appears over the
	/// nest.
	/// </summary>
	public override void Draw()
	{
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCameraShadow(currentAnim, 0, PigGameObj.shadowOfsHigh);
		DrawSpriteAnimCamera(currentAnim, 0);
		DrawStackedNest();
	}

	/// <summary>
	/// The editor view shows the idle animation for nestType directly, without the robot-version
	/// check.
	/// </summary>
	public override void EditorDraw()
	{
		currentAnim = anims[nestType];
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0);
	}

	/// <summary>
	/// Returns the nearest live nest of the given type, or null. The starting bound is a squared
	/// distance of 1E+08, so nests 10000 units or more away are never returned.
	/// </summary>
	public static PigGameObj GetObjClosest(BirdNest[] gameObjList, Vec2 testPos, int searchNestType)
	{
		if (gameObjList != null)
		{
			int closestIndex = -1;
			float closestDistSq = 1E+08f;
			for (int i = 0; i < gameObjList.Length; i++)
			{
				BirdNest birdNest = gameObjList[i];
				if (birdNest != null && !birdNest.Deleted())
				{
					float distSq = testPos.distanceSquared(birdNest.pos);
					if (distSq < closestDistSq && birdNest.nestType == searchNestType)
					{
						closestDistSq = distSq;
						closestIndex = i;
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
	/// Steps nestType by arg0 and clamps it to 0–3 instead of wrapping: 3 plus 1 stays 3.
	/// </summary>
	public override bool CycleVariables(int arg0)
	{
		nestType += arg0;
		if (nestType > 3)
		{
			nestType = 3;
		}
		else if (nestType < 0)
		{
			nestType = 0;
		}
		return true;
	}

	/// <summary>
	/// Writes the base fields, then the optional label and nestType; LoadLevelData reads them back
	/// in this order, so both must change together.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, nestType);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		nestType = PigGameObj.LoadInt(scanner);
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)(object)infoButtons[8], nestType);
	}

	/// <summary>
	/// Applies a typed nest type, clamping below 0 to 0 and 3 or more to 3, and flagging
	/// updateInfoButton in either case.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		if (functionNumber == 8)
		{
			nestType = inputButton.GetInt();
			if (nestType < 0)
			{
				nestType = 0;
				PigGameObj.updateInfoButton = true;
			}
			if (nestType >= 3)
			{
				nestType = 3;
				PigGameObj.updateInfoButton = true;
			}
		}
	}

	/// <summary>
	/// Copies only nestType beyond what the base class copies; src must be a BirdNest or the cast
	/// throws.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		BirdNest birdNest = (BirdNest)src;
		nestType = birdNest.nestType;
	}
}
