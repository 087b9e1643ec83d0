/// <summary>
/// Places a paddle controller that cannot be eaten or damaged, pooled the same way as the other
/// pill bugs: a game pool and an editor pool of objMax instances that LaunchObj reuses once they
/// are deleted. Launch clears the paddle and follow links so a reused slot starts fresh, and
/// outside the editor it enters STATE_ACTIVE. In that state Update compares the paddle's vertical
/// position with the previous frame's to choose between the sitting and aim animations. Draw
/// renders the sprite and, when followObj is set, two dotted lines from either side of the
/// controller to that object using a separate looping strip animation.
/// </summary>
public sealed class PillBugJoystick : PillBugBase
{
	const int ANIMS_SITTING = 0;
	const int ANIMS_AIM_LEFT = 1;
	const int ANIMS_AIM_RIGHT = 2;
	public const int ANIMS_DOTTED_LINE = 3; // custom sprite strip
	const int ANIMS_MAX = 4;
	// steering its paddle during play (the base has no such state)
	const int STATE_ACTIVE = 13;

	public const int objMax = 50;
	private static PillBugJoystick[] objList;
	private static PillBugJoystick[] objListGame;
	private static PillBugJoystick[] objListEditor;

	private static SpriteSheet spriteSheet = null;
	/// <summary>
	/// Static, so each constructor call replaces it with a new array; InitAnim stores an
	/// animation's shared data back into it.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;

	public float playSpeed = 1.0f;

	// these are temporary it feels like but OK
	private SpriteAnim pullStringAnim;

	private static float defaultScale = PillBugOnFoot.defaultScale;

	public PigGameObj myPaddle;
	public PigGameObj followObj;
	private Vec2 oldPaddlePos = new Vec2();
	/// <summary>
	/// Walking position for dots while DrawDottedLine steps from the end point back toward the
	/// start.
	/// </summary>
	private Vec2 pullStringPos = new Vec2();

	public PillBugJoystick()
	{
		classType = PigConfigs.CLASS_TYPE_PILLBUG_JOYSTICK;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16; // sizecfg
		hitHeightHalf = 16;
		drawOffsetY = 32;
		// 16 × 16 = 256, the squared half-width.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		flySpeed = 0.4f;
	}

	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet(PigConfigs.PLAYER_IMAGENAME);
		}

		if (objListGame == null)
		{
			objListGame = new PillBugJoystick[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new PillBugJoystick();
				objListGame[i].LoadContent();
			}

			objListEditor = new PillBugJoystick[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new PillBugJoystick();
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

	public override void LoadContent()
	{
		int newCellSize = 32;
		cellWidth = newCellSize;
		cellHeight = newCellSize;
		int aI = ANIMS_SITTING;
		anims[aI] = new SpriteAnim(spriteAnimShared[aI], aI, true, spriteSheet, cellWidth, cellHeight, HitLayer.HIT_TYPE_ENEMY, 
			new Point(26 * newCellSize, 29 * newCellSize), 2, animTimePerFrame);
		aI = ANIMS_AIM_LEFT;
		anims[aI] = new SpriteAnim(spriteAnimShared[aI], aI, false, spriteSheet, cellWidth, cellHeight, HitLayer.HIT_TYPE_ENEMY,
			new Point(28 * newCellSize, 29 * newCellSize), 1, animTimePerFrame);
		aI = ANIMS_AIM_RIGHT;
		anims[aI] = new SpriteAnim(spriteAnimShared[aI], aI, true, spriteSheet, cellWidth, cellHeight, HitLayer.HIT_TYPE_ENEMY,
			new Point(29 * newCellSize, 29 * newCellSize), 1, animTimePerFrame);

		// Custom sprite anim for dotted line
		const int dotted_line_cell_size = 16; // @sizecfg
		// The dotted strip uses 16-pixel cells instead of the 32-pixel body cells; its start frame
		// is passed as a Point rather than a pixel offset.
		InitAnim(ANIMS_DOTTED_LINE, true, dotted_line_cell_size, dotted_line_cell_size, new Point(2, 14), 4);
		// Kept apart from currentAnim, so the dotted strip animates and draws on its own while the
		// body plays a different animation.
		pullStringAnim = PlayAnimExternal(ANIMS_DOTTED_LINE, 1);

		PlayAnim(ANIMS_SITTING, playSpeed);

		pos.x = 600;
		pos.y = 600;
		Scale(defaultScale);
		origin.set(0.5f);
	}

	//call this to create an enemy - this will pull from the list and set it up
	public static PillBugJoystick LaunchObj(Vec2 newSpawnPos)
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

	public static PillBugJoystick LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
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

	public void Launch(Vec2 newPos)
	{
		// Marked unkillable, which matches EatenByPig and DamageHit always returning false.
		specialAttribute = HitLayer.ENEMY_HURTBOX_UNKILLABLE;
		Spawn();
		partType = -1;

		pos.set(newPos);

		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		// Paddle and follow links are cleared because pooled instances are reused and would
		// otherwise keep references from their last life.
		myPaddle = null;
		lastHitPillBug = null;
		followObj = null;

		Scale(defaultScale);
		CollOn(true);

		vel.set(0);
		kh.set(pos);

		lastSpawnPos.set(pos);
		oldVel.set(vel);

		if (!PigGameBase.editorActive)
		{
			// SetState(STATE_ACTIVE) also starts the sitting animation and randomizes the state
			// clock; in the editor the state is left unchanged and only the sitting animation is
			// played.
			SetState(STATE_ACTIVE);
		}
		else
		{
			PlayAnim(ANIMS_SITTING, playSpeed);
		}

		angle = 0;
		cellWidth = 2048;
		cellHeight = 2048;
	}

	private void InitAnim(int newAnimIndex, bool newLooping,
		int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping,
				spriteSheet, cellWidth, cellHeight, HitLayer.HIT_TYPE_ENEMY, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		// Stores the shared data created for this animation so later instances built from the same
		// static array can reuse it.
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();

		SetState(STATE_DELETED);

		myPaddle = null;
		followObj = null;
	}

	public override void SetState(int newState)
	{
		// The guard stops a repeated request from restarting the animation and re-randomizing the
		// clock.
		if (currentState != newState)
		{
			base.SetState(newState);
			switch (currentState)
			{
				case STATE_ACTIVE:
					PlayAnim(ANIMS_SITTING, playSpeed);
					// Starts the state clock at a random value in [0, 500), so several controllers
					// entering the state together do not share one clock value.
					currentStateTime = 500 * (float)CalnoLioBase.Rand.NextDouble();
					break;
			}
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float t = frameTime.GetStep() * lm;

		// only do this if we're moving or rotating at all
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}

		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += t;
		}

		if (!PigGameBase.editorActive)
		{
			switch (currentState)
			{
				case STATE_ACTIVE:
					if (myPaddle != null)
					{
						// it'd be nicer if paddle had some sort of "velocity"?
						float threshold = 0.001f;
						// The change is the paddle's y movement since the last frame; for example,
						// a move of +3 plays AIM_LEFT, −3 plays AIM_RIGHT, and anything within
						// ±0.001 falls back to sitting.
						float change = myPaddle.pos.y - oldPaddlePos.y;
						int aI = ANIMS_SITTING;
						if (change > threshold)
						{
							aI = ANIMS_AIM_LEFT;
						}
						else if (change < -threshold)
						{
							aI = ANIMS_AIM_RIGHT;
						}
						// The animation is restarted only when its index changes, so a looping
						// animation keeps running across frames.
						if (currentAnim.AnimIndex() != aI)
						{
							PlayAnim(aI, playSpeed);
						}
						// Saved every frame, so the next comparison measures only one frame of
						// movement.
						oldPaddlePos.set(myPaddle.pos);
					}
					break;
			}
		}

		// still find this controller's collRect despite editing -- makes it easier to distinguish which one's gonna do something (impact is what matters here)
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public void SetFollowObj(PigGameObj newObj)
	{
		followObj = newObj;
	}

	public void DrawDottedLine(Vec2 startPos, Vec2 endPos)
	{
		// so in order to make easier drawing including rotatation, we are going to use a custom sprite strip
		pullStringAnim.Update(MidGame.staticMidGame.frameTime);
		pullStringAnim.ClampFrameNum();

		// determine the correct angle to draw the sprite strip facing
		DottedLine.scrapV1.set(endPos);
		DottedLine.scrapV1.subtract(startPos);
		float rad = DottedLine.scrapV1.length();
		float ang = MathHelp.VectorToAng(DottedLine.scrapV1);
		// A zero-length span is skipped, so the vector is never normalized when it has no length.
		if(!DottedLine.scrapV1.isZero())
		{
			// determine how many "dots"
			pullStringPos.set(endPos);
			float dotLen = 32;
			// rad is measured before normalizing; for example, a length of 200 gives 6 dots.
			int dotCount = (int)(rad / dotLen);
			DottedLine.scrapV1.normalize();
			DottedLine.scrapV1.multiply(dotLen);
			// The first dot sits one dot length in from the end point, and each step then moves
			// one more dot length toward the start.
			pullStringPos.subtract(DottedLine.scrapV1);
			ang = MathHelp.toDegrees(MathHelp.VectorToAng(DottedLine.scrapV1));
			// Starting at 3 draws dotCount − 2 dots, so with 6 the dots land 32, 64, 96 and 128
			// units from the end and the stretch nearest the start is left bare; fewer than 3 dots
			// draws nothing.
			for (int i = 3; i < dotCount + 1; i++)
			{
				// @sizecfg
				float halfYOfs = 2;
				PigGameObj.scrapDrawVec2.set(2, halfYOfs);
				pullStringAnim.Draw(pullStringPos, ang, origin, PigGameObj.scrapDrawVec2, color, 0);
				pullStringPos.subtract(DottedLine.scrapV1);
			}
		}
	}

	public override void Draw()
	{
		// drawComplete makes repeated Draw calls in the same pass draw nothing more until the flag
		// is cleared.
		if (!drawComplete)
		{
			currentAnim.Draw(pos, angle, origin, scale, color);

			if (followObj != null)
			{
				// The two lines start 14 units to the right and left of the controller and both
				// end at the follow object, so they form a pair of strings.
				float arbitraryXOffset = 14;
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.x += arbitraryXOffset;
				DrawDottedLine(PigGameObj.scrapVec1, followObj.pos);

				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.x -= arbitraryXOffset;
				DrawDottedLine(PigGameObj.scrapVec1, followObj.pos);
			}

			drawComplete = true;
		}
	}
}
