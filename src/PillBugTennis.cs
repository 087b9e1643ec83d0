/*
 * Implements a stationary pill bug that bats balls, and pill bugs of class 82, a set number of
 * blocks in one of four directions. StaticLoad builds the shared sprite set and two pools,
 * LaunchObj takes a free pooled instance, and Launch turns the placed angle into hitBallDir and a
 * matching idle state. A batted object switches it to STATE_HIT_BALL and is sent along via
 * StartJumpBlocks with hitBallDir and hitBlockDist. Update returns to idle when the hit anim ends.
 * Fire or stun damage replaces the bug with a PillBugOnFoot, and hitBlockDist is saved, loaded,
 * copied and edited within 2 to 20.
 */
using System;

/// <summary>
/// Players touching it are only pushed away. It cannot be eaten and deals no contact damage.
/// </summary>
public sealed class PillBugTennis : PillBugBase
{
	/// <summary>
	/// Shared by all instances; Launch builds each instance's own animation from it.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	protected const int ANIMS_IDLE_DOWN = 0;
	protected const int ANIMS_HIT_DOWN = 1;
	protected const int ANIMS_IDLE_UP = 2;
	protected const int ANIMS_HIT_UP = 3;
	protected const int ANIMS_IDLE_SIDE = 4;
	protected const int ANIMS_HIT_SIDE = 5;
	/// <summary>
	/// Idle anims are set up looping and hit anims not. The side anims serve both right and left,
	/// with left mirrored through a negative x scale.
	/// </summary>
	protected const int ANIMS_MAX = 6;

	protected static float defaultScale = PillBugOnFoot.defaultScale;

	/// <summary>
	/// The only state added here. The idle-direction, stunned and deleted states come from the base
	/// class.
	/// </summary>
	private const int STATE_HIT_BALL = 13;

	public const int objMax = 50;
	private static PillBugTennis[] objList;
	private static PillBugTennis[] objListGame;
	private static PillBugTennis[] objListEditor;

	/// <summary>
	/// Remaining cooldown after a hit sound. A hit plays a sound only when this is zero or less,
	/// then resets it to 150, so hits less than 150 time units apart stay quiet.
	/// </summary>
	float hitSoundTime; // for the mines, to prevent repeated timers playing the sound
	private static float hitSoundTimeMax = 150; // for hitSoundTime

	protected static float steamOfsY = -24;
	protected static float steamOfsX = 5;

	// vars
	public const int EDITOR_HIT_DIST = 8; // (8*64 wide) 5 blocks, the same number from the editor must be checked for the bounds
	public float playSpeed = 1.0f;
	private Vec2 aimDir = new Vec2();
	protected DelayTimer pillbugHitTimer = new DelayTimer(3000); // get stood on again!!
	private Vec2 lastNormalHit = new Vec2();
	/// <summary>
	/// Unit direction in which batted objects are sent. +y is down, as the hit branch in SetState
	/// treats (0, 1).
	/// </summary>
	private Vec2 hitBallDir = new Vec2(1, 0);
	/// <summary>
	/// Batting distance in blocks. The editor keeps it within 2 to 20, and it is saved with the
	/// level.
	/// </summary>
	private int hitBlockDist = 5;

	public PillBugTennis()
	{
		classType = 156;

		cellWidth = 32; //keep multiple of 32
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;

		hitWidthSquared = hitWidthHalf * hitWidthHalf;

		flySpeed = 0.4f;

		// Lets the editor step hitBlockDist through the spawn-count controls and rotate the bug to
		// set its direction.
		editorCanIncrease = true;

		editorCanRotate = true;
	}

	/// <summary>
	/// The sprite set and both 50-instance pools are created once. Each call then marks every
	/// pooled instance deleted and leaves objList on the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/playeranims.png", ANIMS_MAX, 32, 32);
			int bullShit = 32;  // both are 32 for the cell size
			// Each entry gives an index, a looping flag, a sheet origin, a frame count and 32×32
			// cells. For example, idle down reads 4 frames from x 640 to 767 at y 864.
			spriteAnimSet.InitAnimData(ANIMS_IDLE_DOWN, true, new Point(640, 864), 4, bullShit, bullShit);
			spriteAnimSet.InitAnimData(ANIMS_HIT_DOWN, false, new Point(544, 864), 3, bullShit, bullShit);
			spriteAnimSet.InitAnimData(ANIMS_IDLE_UP, true, new Point(640, 896), 2, bullShit, bullShit);
			spriteAnimSet.InitAnimData(ANIMS_HIT_UP, false, new Point(576, 896), 2, bullShit, bullShit);
			spriteAnimSet.InitAnimData(ANIMS_IDLE_SIDE, true, new Point(512, 896), 2, bullShit, bullShit);
			spriteAnimSet.InitAnimData(ANIMS_HIT_SIDE, false, new Point(448, 896), 2, bullShit, bullShit);
		}

		if (objListGame == null)
		{
			objListGame = new PillBugTennis[objMax];

			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PillBugTennis();
				objListGame[i].LoadContent();
			}

			objListEditor = new PillBugTennis[objMax]; // the bubble and enemy both cannot exist in the editor at once

			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PillBugTennis();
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
	/// Only sets a placeholder position, the scale and a centred origin; the anims come from the
	/// shared set in Launch.
	/// </summary>
	public override void LoadContent()
	{
		pos.x = 600;
		pos.y = 600;
		Scale(defaultScale);
		origin.set(0.50f);
	}

	/// <summary>
	/// Picks the pool by the editor flag and launches the first deleted instance the level also
	/// registers. Returns null if none qualifies.
	/// </summary>
	public static PillBugTennis LaunchObj(Vec2 newSpawnPos)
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
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0) //needs to also notify the current level that it exists
			{
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}

		return null; //returned null because it searched all instances of the objects and they were all used already!
	}

	/// <summary>
	/// Level-file path. It always uses the game pool and loads the saved data, including
	/// hitBlockDist, before launching at the loaded position.
	/// </summary>
	public static PillBugTennis LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0) //needs to also notify the current level that it exists
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}

		return null; //returned null because it searched all instances of the objects and they were all used already!
	}

	public void Launch(Vec2 newPos)
	{
		specialAttribute = 20; // special y-pos bump
		Spawn();
		partType = -1; //-1 is no particles
		pos.set(newPos);

		// Each launch builds a fresh one-sprite animation from the shared set, placed with the
		// current position, angle and scale.
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_IDLE_DOWN, animTimePerFrame, playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		lastHitPillBug = null;
		hitSoundTime = 0;

		CollOn(true);

		vel.set(0);

		kh.set(pos); // for the prev positions
		lastSpawnPos.set(pos);
		oldVel.set(vel);

		int count = 0;

		// The placed angle in degrees is converted to radians, wrapped by MathHelp.WrapAngle and
		// converted back. Any negative result is then raised by 360 at most ten times.
		float angleCalc = (float)(((MathHelp.WrapAngle(angle * (float)(Math.PI / 180.0)))) * (180.0f / Math.PI));

		while (angleCalc < 0 && count < 10) //so we don't get stuck in these
		{
			angleCalc += 360;
			count++;
		}

		Scale(defaultScale);

		// Quarter bands pick the direction: below 90 is right (1, 0), below 180 is down (0, 1),
		// below 270 is left (-1, 0), and anything else is up (0, -1). For example, 135 yields down
		// and STATE_IDLE_DOWN.
		if (angleCalc < 90)
		{
			hitBallDir.set(1, 0);
			SetState(STATE_IDLE_RIGHT);

		}
		else if (angleCalc < 180)
		{
			hitBallDir.set(0, 1);
			SetState(STATE_IDLE_DOWN);
		}
		else if (angleCalc < 270)
		{
			hitBallDir.set(-1, 0);
			SetState(STATE_IDLE_LEFT);
		}
		else
		{
			hitBallDir.set(0, -1);
			SetState(STATE_IDLE_UP);
		}

		// In the editor the down idle anim is forced here; EditorDraw sets its own preview anim
		// each draw.
		if (PigGameBase.editorActive)
		{
			PlayAnim(ANIMS_IDLE_DOWN, playSpeed); 
		}

		// Zeroing the angle keeps the sprite upright; the direction now lives in hitBallDir.
		angle = 0;
	}

	public override void SetState(int newState)
	{
		// Only a real state change replays an anim. Idle states start on a random frame.
		if (currentState != newState)
		{
			base.SetState(newState);

			switch (currentState)
			{
				case STATE_IDLE_DOWN: // idle down
	
						PlayAnim(ANIMS_IDLE_DOWN, playSpeed);
						RandomizeAnimFrame();
					break;

				case STATE_IDLE_UP: // idle up

						PlayAnim(ANIMS_IDLE_UP, playSpeed);
						RandomizeAnimFrame();
					break;

				case STATE_IDLE_RIGHT: // idle right

						Scale(defaultScale);
						PlayAnim(ANIMS_IDLE_SIDE, playSpeed);
						RandomizeAnimFrame();
					break;

				case STATE_IDLE_LEFT: // idle left

						Scale(defaultScale);
						PlayAnim(ANIMS_IDLE_SIDE, playSpeed);
						RandomizeAnimFrame();
						// Left idle mirrors the side sprite only when hitBallDir points left.
						if (hitBallDir.x < 0)
						{
							scale.x = -defaultScaleX;
						}
					break;

				case STATE_HIT_BALL:
					Scale(defaultScale);

					// The hit anim and sound are chosen from hitBallDir in the same order Update
					// uses to return to idle: down, right, left, then up.
					if (hitBallDir.y == 1) // down
					{
						PlayAnim(ANIMS_HIT_DOWN, playSpeed);

						if (OnScreen() && hitSoundTime <= 0)
						{
							PigGameObj.PlaySound(MidGame.TENNIS_BALL_HIT_SOUND1, 2);
						}
					}
					else if (hitBallDir.x > 0) // right
					{
						PlayAnim(ANIMS_HIT_SIDE, playSpeed);

						if (OnScreen() && hitSoundTime <= 0)
						{
							PigGameObj.PlaySound(MidGame.TENNIS_BALL_HIT_SOUND1, 2);
						}
					}
					else if (hitBallDir.x < 0) // left
					{
						PlayAnim(ANIMS_HIT_SIDE, playSpeed);
						scale.x = -defaultScaleX;

						if (OnScreen() && hitSoundTime <= 0)
						{
							PigGameObj.PlaySound(MidGame.TENNIS_BALL_HIT_SOUND2, 2);
						}
					}
					else // up
					{
						PlayAnim(ANIMS_HIT_UP, playSpeed);

						if (OnScreen() && hitSoundTime <= 0) // to match the sounds the vines and the mines make
						{
							PigGameObj.PlaySound(MidGame.TENNIS_BALL_HIT_SOUND2, 2);
						}
					}

					// Set after every hit, whether or not a sound played.
					hitSoundTime = hitSoundTimeMax; // to match the sounds the vines and the mines make
					break;
				case STATE_STUNNED: // downed

					// Stunning swaps in a stunned PillBugOnFoot at the same spot and frees this
					// instance.
					PillBugOnFoot.LaunchObj(pos).StunMeBasic();

					SetDeleted();
					break;

				case STATE_DELETED: // disappear
					// Collision is switched off so a pooled, deleted instance is not hit.
					CollOn(false);
					break;
			}
		}
	}

	// PILLBUGBASE OVERRIDES

	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	public override void BurnMe()
	{
		// Burning swaps in a PillBugOnFoot, which handles the burn, then frees this instance.
		PillBugOnFoot.LaunchObj(pos).BurnMe();

		SetDeleted();
	}

	/// <summary>
	/// Zero damage is ignored, and so is any damage while stunned. A damager whose classFlags has
	/// bit 1 set is cast to BallObj and sent hitBlockDist blocks along hitBallDir. Otherwise,
	/// damage type 8 burns the bug and 120 stuns it. Any positive damage returns true even when
	/// neither type matches.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0 && currentState != STATE_STUNNED)
		{
			if (damageInfo.damager != null && ((damageInfo.damager.classFlags & 1) != 0))
			{
				SetState(STATE_HIT_BALL);
				BallObj ball = (BallObj)(damageInfo.damager);
				ball.StartJumpBlocks(pos, hitBallDir, hitBlockDist);
				return true;
			}
			else if (damageInfo.HasDamage(8))
			{
				BurnMe();
			}
			else if (damageInfo.HasDamage(120)) //damagetype2 was causing the weird shrink, so weird 
			{
				SetState(STATE_STUNNED);
			}

			return true;
		}

		return false;
	}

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

				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(player.getTargetingPos());
				float tempLength = PigGameObj.scrapVec1.length2();

				float bothRadii = hitWidthHalf + player.hitWidthHalf;

				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(player.pos);

				// Overlapping players are pushed away at one to two times wallHitSpeedBounce.
				// Neither side is damaged, and coincident centres are skipped.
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
					PigGameObj.pushVec.multiply(1.0f / ((float)collideCount));
					normalVec.multiply(1.0f / ((float)collideCount));

					if (!normalVec.isZero())
					{
						normalVec.normalize();
						normalVec.multiply(-(wallHitSpeedBounce + ((float)(CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce))));
						player.AddExternalVelocity(normalVec);
					}
				}
			}
		}
	}

	/// <summary>
	/// Launches a grounded player hitBlockDist blocks along hitBallDir. Example: hitBlockDist 5
	/// with (1, 0) gives an offset of (320, 0) and a flyTime of 320 * 2.4 = 768, unless
	/// BallObj.minFlyTime is larger. The launch vector is (0.6, 0).
	/// </summary>
	private void HitPlayerJump(Player passedPlayer)
	{
		// Players already mid-jump are left alone.
		if (!passedPlayer.isJumping())
		{
			float jumpSpeedOfsBlockSize = 64; // 64 is a block size and the base speed numbers were set for a 64 spaced area

			PigGameObj.scrapVec1.set((hitBlockDist * hitBallDir.x) * jumpSpeedOfsBlockSize, (hitBlockDist * hitBallDir.y) * jumpSpeedOfsBlockSize);
			PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
			PigGameObj.scrapVec2.add(pos);

			float flyTime = (PigGameObj.scrapVec1.length() * 2.4f);

			if (flyTime < BallObj.minFlyTime)
			{
				flyTime = BallObj.minFlyTime;
			}

			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.multiply(0.6f);

			SetState(STATE_HIT_BALL);

			// The player is snapped onto the bug first, so the flight starts from its centre.
			passedPlayer.Pos(pos);
			passedPlayer.StartJumpZapGate(PigGameObj.scrapVec2, PigGameObj.scrapVec1, flyTime);
		}
	}

	public override void BallHit(BallObj otherBallObj)
	{
		// Balls are batted only while gameplay runs and only when they are not captured.
		if (MidGame.staticMidGame.LevelGameplayRunning() && !otherBallObj.IsCaptured())
		{
			SetState(STATE_HIT_BALL);
			otherBallObj.StartJumpBlocks(pos, hitBallDir, hitBlockDist);
		}
	}

	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		// Only pill bugs of class 82 that are not captured get batted.
		if (otherPillbug.classType == 82 && !otherPillbug.IsCaptured())
		{
			SetState(STATE_HIT_BALL);
			otherPillbug.StartJumpBlocks(pos, hitBallDir, hitBlockDist);
		}
	}

	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}

	public override void SetDeleted()
	{
		// Entering STATE_DELETED afterwards turns collision off.
		base.SetDeleted();
		SetState(STATE_DELETED);
	}

	public override void Update(FrameTime frameTime)
	{
		float t = frameTime.GetStep() * lm;

		if (!PigGameBase.editorActive)
		{
			// The base update runs only outside the editor, while the collision bounds below
			// refresh in both modes.
			base.Update(frameTime);
		}

		// State time advances only while level gameplay runs.
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += t;
		}

		pillbugHitTimer.update(t);

		if (!PigGameBase.editorActive)
		{
			if (hitSoundTime > 0)
			{
				hitSoundTime -= t;
			}

			switch (currentState)
			{
				case STATE_HIT_BALL:

						// Once the hit anim reports done, the bug returns to the idle state that
						// faces hitBallDir.
						if (currentAnimation.AnimDone())
						{
							if (hitBallDir.y == 1) // down
							{
								SetState(STATE_IDLE_DOWN);
							}
							else if (hitBallDir.x > 0) // right
							{
								SetState(STATE_IDLE_RIGHT);
							}
							else if (hitBallDir.x < 0) // left
							{
								SetState(STATE_IDLE_LEFT);
							}
							else // up
							{
								SetState(STATE_IDLE_UP);

							}
						}
					break;
			}
		}

		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public override void EditorDraw()
	{
		// Picks the preview anim from the angle with the same bands as Launch, mirroring it for
		// left. The base is drawn with the angle zeroed, then a point, a line and a long arrow
		// mark hitBlockDist * blockSizeDouble along the angle.
		int count = 0;

		float angleCalc = (float)(((MathHelp.WrapAngle(angle * (float)(Math.PI / 180.0)))) * (180.0f / Math.PI));

		while (angleCalc < 0 && count < 10) //so we don't get stuck in these
		{
			angleCalc += 360;
			count++;
		}

		Scale(defaultScale);

		if (angleCalc < 90)
		{
			PlayAnim(ANIMS_IDLE_SIDE, playSpeed);
		}
		else if (angleCalc < 180)
		{
			PlayAnim(ANIMS_IDLE_DOWN, playSpeed);
		}
		else if (angleCalc < 270)
		{
			PlayAnim(ANIMS_IDLE_SIDE, playSpeed);
			Scale(-defaultScale, defaultScale);
		}
		else
		{
			PlayAnim(ANIMS_IDLE_UP, playSpeed);
		}

		float origAngle = angle;
		angle = 0;

		base.EditorDraw();

		// Restored because the distance marker below is rotated by it.
		angle = origAngle;

		PigGameObj.scrapDrawVec1.set((hitBlockDist * blockSizeDouble), 0);
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, angle * (float)(Math.PI / 180.0));
		PigGameObj.scrapDrawVec1.add(pos);

		PigGameBase.debugDraw.DrawPoint(PigGameObj.scrapDrawVec1, 5, 1, 0, 1);
		PigGameBase.debugDraw.DrawLine(pos, PigGameObj.scrapDrawVec1, 1, 0, 1);

		MidGame.DrawLongArrow(pos, angle, hitBlockDist, Alpha());
	}

	public override void Draw()
	{
		// drawComplete stops a second draw of the same frame. The animation is drawn with zero
		// rotation.
		if (!drawComplete)
		{
			currentAnimation.Draw(0, pos, 0, origin, scale, color);
			drawComplete = true;
		}
	}

	public override void DrawShadow()
	{
	}

	// EDITOR STUFF

	private static string[] editorNames = { "Hit Dist (in Blocks)" };

	/// <summary>
	/// Limits for hitBlockDist used by both the input box and the spawn-count stepping.
	/// </summary>
	private static int HIT_BLOCK_DIST_MIN = 2; // 2 blocks
	private static int HIT_BLOCK_DIST_MAX = 20;

	/// <summary>
	/// Writes the base data, then the label when verbose, then hitBlockDist. LoadLevelData reads
	/// the same order, so the two must change together.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int tempIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[tempIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, hitBlockDist);
		tempIndex++;

		return saveStr;
	}

	/// <summary>
	/// After the base data it skips the verbose label and reads hitBlockDist as an int.
	/// </summary>
	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		hitBlockDist = PigGameObj.LoadInt(scanner);
	}

	/// <summary>
	/// Adds one field at the shared infoIndex and advances it for the next field.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int tempIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[tempIndex], PigGameObj.infoIndex);
		tempIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Index 8 here matches function number 8 in InfoBoxEditValueExtra.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], hitBlockDist);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case 8:
				// Out-of-range input is clamped to 2 to 20 and flags updateInfoButton. For
				// example, 25 becomes 20.
				hitBlockDist = inputButton.GetInt();

				if (hitBlockDist < HIT_BLOCK_DIST_MIN)
				{
					hitBlockDist = HIT_BLOCK_DIST_MIN;
					PigGameObj.updateInfoButton = true;
				}
				else if (hitBlockDist > HIT_BLOCK_DIST_MAX)
				{
					hitBlockDist = HIT_BLOCK_DIST_MAX;
					PigGameObj.updateInfoButton = true;
				}
				break;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		PillBugTennis srcObj = (PillBugTennis)src;
		// Copies hitBlockDist so a duplicated bug keeps its distance.
		hitBlockDist = srcObj.hitBlockDist;
	}

	public override void EditorIncreaseSpawnCount()
	{
		// Steps the distance by one and wraps. For example, 20 becomes 21 and then 2, and a result
		// below 2 becomes 20.
		hitBlockDist++;

		if (hitBlockDist < HIT_BLOCK_DIST_MIN)
		{
			hitBlockDist = HIT_BLOCK_DIST_MAX;
			PigGameObj.updateInfoButton = true;
		}

		if (hitBlockDist > HIT_BLOCK_DIST_MAX)
		{
			hitBlockDist = HIT_BLOCK_DIST_MIN;
			PigGameObj.updateInfoButton = true;
		}
	}

	public override int EditorGetSpawnCount()
	{
		// hitBlockDist is reported as the spawn count, which ties it to the editor's count
		// controls.
		return hitBlockDist;
	}

}
