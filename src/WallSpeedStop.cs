/*
 * Runs a column block that collides while raised and drops out of the way when a boosting player
 * of high enough stage is in the same level. All instances share one sprite set, built once by
 * StaticLoad. LaunchObj registers a new block with the current level, and Launch sets up its
 * animation and collision and leaves it in STATE_INIT, so the first Update raises it. After that,
 * Update drives a state machine of raised, lowered and a timed lowered-wait (entered through
 * SetLowered). SetState picks the raised or lowered animation of the pair that matches
 * lowerAtStage and switches collision on or off. The editor methods save, load and clamp
 * lowerAtStage to 1–3.
 */
using System.IO;
using UnityEngine;

public sealed class WallSpeedStop : WallBlock
{
	public WallSpeedStop()
		: base()
	{
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.worldType = 1;
		this.collFlags = 7;
		this.editorSinglePlacement = true;
	}

	/// <summary>
	/// Builds the shared sprite set only on the first call. Later calls reuse it for every
	/// instance.
	/// </summary>
	public static void StaticLoad()
	{
		if (WallSpeedStop.spriteAnimSet == null)
		{
			WallSpeedStop.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int frameWidth = 32;
			int frameHeight = 48;
			int columnWidth = 32;
			// Six single-column entries side by side, 32 pixels apart. For example, index 0 starts
			// at (32*32, 21*32/2) = (1024, 336) and index 5 at (1184, 336). Even indices are the
			// raised animations and odd indices are the lowered ones.
			WallSpeedStop.spriteAnimSet.InitAnimData(0, true, new Point(32 * columnWidth, 21 * columnWidth / 2), 1, frameWidth, frameHeight);
			WallSpeedStop.spriteAnimSet.InitAnimData(1, true, new Point(33 * columnWidth, 21 * columnWidth / 2), 1, frameWidth, frameHeight);
			WallSpeedStop.spriteAnimSet.InitAnimData(2, true, new Point(34 * columnWidth, 21 * columnWidth / 2), 1, frameWidth, frameHeight);
			WallSpeedStop.spriteAnimSet.InitAnimData(3, true, new Point(35 * columnWidth, 21 * columnWidth / 2), 1, frameWidth, frameHeight);
			WallSpeedStop.spriteAnimSet.InitAnimData(4, true, new Point(36 * columnWidth, 21 * columnWidth / 2), 1, frameWidth, frameHeight);
			WallSpeedStop.spriteAnimSet.InitAnimData(5, true, new Point(37 * columnWidth, 21 * columnWidth / 2), 1, frameWidth, frameHeight);
		}
	}

	public override int CycleAnim(int dir)
	{
		// Indices wrap within 0..ANIMS_MAX_SPEED-1. Going forward from 4 gives 6, which wraps to
		// ANIMS_RAISED_1. Going back from 0 gives -2, which wraps to ANIMS_RAISED_3.
		int animIndex = this.currentAnimation.AnimIndex();
		int stepCount = 0;
		bool found = false;
		// Steps two animations at a time so it stays on the raised frame of each pair; stepCount caps
		// the search at ANIMS_MAX_SPEED / 2 = 3 tries.
		while (!found && stepCount < WallSpeedStop.ANIMS_MAX_SPEED)
		{
			stepCount += 2;
			animIndex += dir * 2;
			if (animIndex >= WallSpeedStop.ANIMS_MAX_SPEED)
			{
				animIndex = WallSpeedStop.ANIMS_RAISED_1;
			}
			else if (animIndex < 0)
			{
				animIndex = WallSpeedStop.ANIMS_RAISED_3;
			}
			if (WallSpeedStop.spriteAnimSet.animations[animIndex] != null)
			{
				found = true;
				this.PlayAnim(animIndex, this.currentAnimation.GetPlaySpeed());
			}
		}
		// Maps the index pair to a stage: 0/1 → 1, 2/3 → 2, 4/5 → 3. For example, moving forward
		// from index 2 lands on 4, which sets lowerAtStage to 3.
		this.lowerAtStage = animIndex / 2 + 1;
		return animIndex;
	}

	public override void LoadContent()
	{
		// Placeholder position; Launch overwrites it.
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitHeightHalf = 16f;
		this.hitWidthHalf = 16f;
		// The half-sizes are scaled by the uniform scale, so 16 * 2 gives a 32-unit half-extent
		// for collision.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		this.Spawn();
		// Clearing the shared flag lets a newly launched block play its first rise sound.
		WallSpeedStop.changeSoundPlayed = false;
		this.shapeType = newShapeType;
		this.currentAnimation = WallSpeedStop.spriteAnimSet.NewAnimation(this.shapeType, this.animTimePerFrame, this.playSpeed);
		this.pos.set(spawnPos);
		this.angle = newAngle;
		// The shared counter gives successive launches staggered starting frames. It wraps back to
		// 0 at the animation's frame count.
		this.SetAnimFrame(WallSpeedStop.nextAnimFrame);
		WallSpeedStop.nextAnimFrame++;
		if (WallSpeedStop.nextAnimFrame >= this.currentAnimation.NumFrames())
		{
			WallSpeedStop.nextAnimFrame = 0;
		}
		this.currentAnimation.CreateSprites(1);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		// STATE_INIT only does the base work. Update moves the block to STATE_RAISED on its next
		// tick.
		this.SetState(WallSpeedStop.STATE_INIT);
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	public static WallSpeedStop LaunchObj(StringReader scanner, bool verbose)
	{
		WallSpeedStop wallSpeedStop = new WallSpeedStop();
		wallSpeedStop.LoadContent();
		// A negative result means the level would not take the object, and the caller gets null.
		if (MidGame.CurrentLevel().GetNewWallObj(wallSpeedStop) >= 0)
		{
			wallSpeedStop.LoadLevelData(scanner, verbose);
			// Position and angle come from the loaded data. The animation index comes from
			// loadAnimIndex.
			wallSpeedStop.Launch(wallSpeedStop.pos, wallSpeedStop.angle, wallSpeedStop.loadAnimIndex);
			return wallSpeedStop;
		}
		return null;
	}

	public static WallSpeedStop LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallSpeedStop wallSpeedStop = new WallSpeedStop();
		wallSpeedStop.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(wallSpeedStop) >= 0)
		{
			wallSpeedStop.Launch(spawnPos, newAngle, newShapeType);
			return wallSpeedStop;
		}
		return null;
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
		case WallSpeedStop.STATE_RAISED:
			// Plays the raised animation for the block's stage. A stage outside 1–3 leaves the
			// current animation playing.
			switch (this.lowerAtStage)
			{
			case 1:
				this.PlayAnim(0, this.playSpeed);
				break;
			case 2:
				this.PlayAnim(2, this.playSpeed);
				break;
			case 3:
				this.PlayAnim(4, this.playSpeed);
				break;
			}
			// changeSoundPlayed is static, so at most one rise or lower sound plays across all
			// blocks between Draw calls.
			if (!WallSpeedStop.changeSoundPlayed && this.OnScreen() && MidGame.staticMidGame.LevelGameplayRunning())
			{
				PigGameObj.PlaySound(MidGame.BOOST_COLUMN_RISE_SOUND);
				WallSpeedStop.changeSoundPlayed = true;
			}
			// While raised the block is solid; the lowered states below turn collision off.
			this.CollOn(true);
			break;
		case WallSpeedStop.STATE_LOWERED:
		case WallSpeedStop.STATE_LOWERED_WAIT:
			switch (this.lowerAtStage)
			{
			case 1:
				this.PlayAnim(1, this.playSpeed);
				break;
			case 2:
				this.PlayAnim(3, this.playSpeed);
				break;
			case 3:
				this.PlayAnim(5, this.playSpeed);
				break;
			}
			if (!WallSpeedStop.changeSoundPlayed && this.OnScreen() && MidGame.staticMidGame.LevelGameplayRunning())
			{
				PigGameObj.PlaySound(MidGame.BOOST_COLUMN_LOWER_SOUND);
				WallSpeedStop.changeSoundPlayed = true;
			}
			this.CollOn(false);
			break;
		}
	}

	public void SetLowered()
	{
		// Skipped when already lowered, so the wait timer is not restarted. Collision goes off at
		// once because LOWERED_WAIT shares the lowered branch of SetState.
		if (this.currentState != WallSpeedStop.STATE_LOWERED && this.currentState != WallSpeedStop.STATE_LOWERED_WAIT)
		{
			this.SetState(WallSpeedStop.STATE_LOWERED_WAIT);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		this.currentStateTime += frameTime.GetStep();
		// The angle is forced back to 0 each tick whatever was launched. The draw call also uses
		// angle 0.
		this.angle = 0f;
		if (this.currentState == WallSpeedStop.STATE_INIT)
		{
			this.SetState(WallSpeedStop.STATE_RAISED);
			return;
		}
		bool fastPlayerFound = false;
		foreach (Player player in MidGame.staticMidGame.playerListAll)
		{
			// Any player in this level who is alive, boosting and at boostStage of at least
			// lowerAtStage - 1 counts. For example, lowerAtStage 3 needs boostStage 2 or more.
			if (player != null && (object)player.currentLevel == (object)this.currentLevel && !player.Deleted() && player.IsBoosting() && player.boostStage >= this.lowerAtStage - 1)
			{
				fastPlayerFound = true;
			}
		}
		// During the wait, players are ignored until loweredWaitTime (measured in GetStep units)
		// has passed, and then the block settles into plain LOWERED.
		if (this.currentState == WallSpeedStop.STATE_LOWERED_WAIT)
		{
			if (this.currentStateTime > WallSpeedStop.loweredWaitTime)
			{
				this.SetState(WallSpeedStop.STATE_LOWERED);
			}
		}
		else if (fastPlayerFound)
		{
			if (this.currentState != WallSpeedStop.STATE_LOWERED)
			{
				this.SetState(WallSpeedStop.STATE_LOWERED);
			}
		}
		else if (this.currentState == WallSpeedStop.STATE_LOWERED)
		{
			PigGameObj.scrapVec1.set(MidGame.CurrentPlayer().Pos());
			PigGameObj.scrapVec2.set(PigGameObj.scrapVec1.x - this.pos.x, PigGameObj.scrapVec1.y - this.pos.y);
			// Raises again only when no fast player remains and the current player is more than 96
			// units from the block's position. Other players' distances are not checked.
			if (PigGameObj.scrapVec1.distance(this.pos) > 96f)
			{
				this.SetState(WallSpeedStop.STATE_RAISED);
			}
		}
	}

	public override void Draw()
	{
		// Resetting here starts a new sound window for the next frame's state changes.
		WallSpeedStop.changeSoundPlayed = false;
		// Drawn 8 units above the logical position, with no rotation.
		PigGameObj.scrapDrawVec1.set(this.pos.x, this.pos.y - 8f);
		this.currentAnimation.Draw(0, PigGameObj.scrapDrawVec1, 0f, new Vec2(0.5f), this.scale, 1f, 1f, 1f, 1f);
	}

	public void EditorColorUpdate()
	{
		switch (this.lowerAtStage)
		{
		case 1:
			this.PlayAnim(0, this.playSpeed);
			break;
		case 2:
			this.PlayAnim(2, this.playSpeed);
			break;
		case 3:
			this.PlayAnim(4, this.playSpeed);
			break;
		}
	}

	public void EditorColorUpdateAnim()
	{
		// When loadAnimIndex is 0–5, this replaces lowerAtStage with the stage of that pair. For
		// example, 3 gives stage 2. Other values keep the stage already set.
		switch (this.loadAnimIndex)
		{
		case 0:
		case 1:
			this.lowerAtStage = 1;
			this.PlayAnim(0, this.playSpeed);
			break;
		case 2:
		case 3:
			this.lowerAtStage = 2;
			this.PlayAnim(2, this.playSpeed);
			break;
		case 4:
		case 5:
			this.lowerAtStage = 3;
			this.PlayAnim(4, this.playSpeed);
			break;
		}
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int nameIndex = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		// This write order (label, then value) must match the LoadVerbose-then-LoadInt order in
		// LoadLevelData.
		saveStr = PigGameObj.SaveVerbose(saveStr, WallSpeedStop.editorNames[nameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, this.lowerAtStage);
		nameIndex++;
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.lowerAtStage = PigGameObj.LoadInt(scanner);
		this.EditorColorUpdateAnim();
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int nameIndex = 0;
		// PigGameObj.infoIndex is a shared cursor across the info box. It is advanced so the next
		// populated field goes into the following slot.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallSpeedStop.editorNames[nameIndex], PigGameObj.infoIndex);
		nameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		// Slot 8 is EDITOR_LOWER_STAGE. This assumes the field populated above landed at that
		// index.
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.lowerAtStage);
	}

	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		if (functionNumber != 8)
		{
			return;
		}
		this.lowerAtStage = inputButton.GetInt();
		// The animation updates before clamping. An input of 5 plays nothing here, is then clamped
		// to 3, and flags the info button for refresh.
		this.EditorColorUpdate();
		int maxStage = 3;
		if (this.lowerAtStage < 1)
		{
			this.lowerAtStage = 1;
			PigGameObj.updateInfoButton = true;
			return;
		}
		if (this.lowerAtStage > maxStage)
		{
			this.lowerAtStage = maxStage;
			PigGameObj.updateInfoButton = true;
			return;
		}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		// The cast throws if src is not a WallSpeedStop.
		WallSpeedStop wallSpeedStop = (WallSpeedStop)src;
		this.lowerAtStage = wallSpeedStop.lowerAtStage;
	}

	private static SpriteAnimationSet spriteAnimSet;

	public const int ANIMS_RAISED_1 = 0;

	public const int ANIMS_LOWERED_1 = 1;

	public const int ANIMS_RAISED_2 = 2;

	public const int ANIMS_LOWERED_2 = 3;

	public const int ANIMS_RAISED_3 = 4;

	public const int ANIMS_LOWERED_3 = 5;

	public const int STATE_RAISED = 0;

	public const int STATE_LOWERED = 1;

	public const int STATE_INIT = 2;

	public const int STATE_LOWERED_WAIT = 3;

	/// <summary>
	/// Used as the count of animations and as the wrap bound in CycleAnim.
	/// </summary>
	protected static int ANIMS_MAX_SPEED = 6;

	public float playSpeed = 0.5f;

	private static float loweredWaitTime = 2000f;

	/// <summary>
	/// Shared by all instances to give each new launch a different starting frame.
	/// </summary>
	private static int nextAnimFrame = 0;

	private static bool changeSoundPlayed = false;

	private int shapeType;

	public const int EDITOR_LOWER_STAGE = 8;

	/// <summary>
	/// Stage threshold 1–3. The editor clamps it to this range, and stage N needs boostStage ≥ N-1
	/// to lower the block.
	/// </summary>
	public int lowerAtStage = 3;

	private static string[] editorNames = new string[]
	{
		"Lower at: "
	};
}
