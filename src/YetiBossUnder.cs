/*
 * Runs a pooled object that draws a pair of animated shoulders with shadows and up to six arm
 * sprites in the under-draw pass. StaticLoad builds two fixed pools of six, one for the game and
 * one for the editor, and marks every instance deleted. LaunchObj reuses the first deleted
 * instance the level accepts, and Launch places it and clears its hand list. AddNewHand then fills
 * arm positions, Update advances the arm angle and the shoulder parts while gameplay runs, and
 * DrawUnder draws through shared static scratch values that each prep step overwrites.
 */
using System.IO;
using UnityEngine;

public sealed class YetiBossUnder : WallBlock
{
	private static SpriteSheet spriteSheet = null;

	/// <summary>
	/// The constructor replaces this array with a fresh one of ANIMS_MAX entries, indexed by the
	/// ANIMS_ constants.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;

	private const int ANIMS_SHOULDERS = 0;

	private const int ANIMS_ARMS = ANIMS_SHOULDERS + 1;

	private const int ANIMS_MAX = ANIMS_ARMS + 1;

	private SpriteAnim shouldersAnim;

	private SpriteAnim armAnim;

	/// <summary>
	/// These statics are shared by all instances and carry the result of DrawAttachPrep into
	/// DrawAttach and DrawAttachShadow, so each prep must be followed by its draws before another
	/// prep runs.
	/// </summary>
	protected static Vec2 lastDrawPos = new Vec2();

	protected static Vec2 lastDrawScale = new Vec2();

	protected float lastDrawAngle;

	protected static Vec2 lastDrawPosLeft = new Vec2();

	protected static Vec2 lastDrawScaleLeft = new Vec2();

	protected float lastDrawAngleLeft;

	protected static Vec2 lastDrawPosRight = new Vec2();

	protected static Vec2 lastDrawScaleRight = new Vec2();

	protected float lastDrawAngleRight;

	public float playSpeed = 0.4f;

	/// <summary>
	/// The two shoulder parts differ only in the seventh argument, -1 for left and 1 for right.
	/// </summary>
	private BossPart partShoulderLeft = new BossPart(new Vec2(70f, 0 * -0.36f), 0f, 0.004f, 0.002f, 0.03f, 0.01f, -1f, 1f);

	private BossPart partShoulderRight = new BossPart(new Vec2(70f, 0 * -0.36f), 0f, 0.004f, 0.002f, 0.03f, 0.01f, 1f, 1f);

	private Vec2 armOrigin = new Vec2(0.5f, 0.5f);

	private float armAngle;

	/// <summary>
	/// Holds at most six hand positions; only the first armsPosNum entries are drawn.
	/// </summary>
	private Vec2[] armsPosList = new Vec2[6];

	private int armsPosNum;

	public const int objMax = 6;

	public static YetiBossUnder[] objList;

	private static YetiBossUnder[] objListGame;

	private static YetiBossUnder[] objListEditor;

	public YetiBossUnder()
	{
		classType = EditObj.YETI_BOSS_UNDER_CLASS;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth = 32;
		cellHeight = 32;

		// The hit box is square, 760 units across, centred on pos.
		hitWidthHalf = 380f;
		hitHeightHalf = hitWidthHalf;

		worldType = 3;

		collFlags |= 0x00002000;

		classFlags |= EditObj.CLASS_FLAG_TAKES_NO_DECALS;

		useStaticRendering = false;

		for (int i = 0; i < armsPosList.Length; i++)
		{
			armsPosList[i] = new Vec2();
		}
	}

	/// <summary>
	/// The pools are created once, but every call marks all twelve instances deleted again, and
	/// objList ends up pointing at the editor pool.
	/// </summary>
	public static void StaticLoad()
	{

		if (YetiBossUnder.spriteSheet == null)
		{
			YetiBossUnder.spriteSheet = new SpriteSheet("data/playeranims.png");
		}

		if (YetiBossUnder.objListGame == null)
		{
			YetiBossUnder.objListGame = new YetiBossUnder[YetiBossUnder.objMax];

			for (int i = 0; i < YetiBossUnder.objListGame.Length; i++)
			{
				YetiBossUnder.objListGame[i] = new YetiBossUnder();
				YetiBossUnder.objListGame[i].LoadContent();
			}

			YetiBossUnder.objListEditor = new YetiBossUnder[YetiBossUnder.objMax];

			for (int i = 0; i < YetiBossUnder.objListEditor.Length; i++)
			{
				YetiBossUnder.objListEditor[i] = new YetiBossUnder();
				YetiBossUnder.objListEditor[i].LoadContent();
			}
		}

		YetiBossUnder.objList = YetiBossUnder.objListGame;
		for (int i = 0; i < YetiBossUnder.objList.Length; i++)
		{
			YetiBossUnder.objList[i].SetDeleted();
		}

		YetiBossUnder.objList = YetiBossUnder.objListEditor;
		for (int i = 0; i < YetiBossUnder.objList.Length; i++)
		{
			YetiBossUnder.objList[i].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		// The cell size is set before each SpriteAnim is built because the constructor call reads
		// it, so the shoulders use 352x224 cells and the arms 64x64.
		cellWidth = 352; cellHeight = 224;
		int a = ANIMS_SHOULDERS;
		anims[a] = new SpriteAnim(spriteAnimShared[a], a, true, spriteSheet, cellWidth, cellHeight,
			0, new Point(1504, 704), 1, animTimePerFrame);

		cellWidth = 64; cellHeight = 64;
		a = ANIMS_ARMS;
		anims[a] = new SpriteAnim(spriteAnimShared[a], a, true, spriteSheet, cellWidth, cellHeight,
			0, new Point(1568, 416), 1, animTimePerFrame);

		// Index 0 is ANIMS_SHOULDERS and index 1 is ANIMS_ARMS.
		shouldersAnim = anims[0];
		shouldersAnim.PlayAnim(1f);

		armAnim = anims[1];
		armAnim.PlayAnim(1f);

		this.PlayAnim(ANIMS_SHOULDERS, playSpeed);
	}

	public static YetiBossUnder LaunchObj(Vec2 newSpawnPos)
	{
		// The pool is chosen by editor state, so game and editor instances never share slots.
		if (PigGameBase.editorActive)
		{
			YetiBossUnder.objList = YetiBossUnder.objListEditor;
		}
		else
		{
			YetiBossUnder.objList = YetiBossUnder.objListGame;
		}

		for (int i = 0; i < YetiBossUnder.objList.Length; i++)
		{
			// Because of short-circuit evaluation, only a deleted instance is offered to the
			// level, and a negative result means the level refused it; when no slot qualifies the
			// method returns null.
			if (YetiBossUnder.objList[i].Deleted() == true &&
				MidGame.CurrentLevel().GetNewWallObj(YetiBossUnder.objList[i]) >= 0)
			{
				YetiBossUnder.objList[i].Launch(newSpawnPos);
				return YetiBossUnder.objList[i];
			}
		}

		return null;
	}

	public static YetiBossUnder LaunchObj(StringReader scanner, bool verbose)
	{
		// Objects loaded from level data always come from the game pool, whatever the editor
		// state.
		YetiBossUnder.objList = YetiBossUnder.objListGame;

		for (int i = 0; i < YetiBossUnder.objList.Length; i++)
		{
			if (YetiBossUnder.objList[i].Deleted() == true &&
				MidGame.CurrentLevel().GetNewWallObj(YetiBossUnder.objList[i]) >= 0)
			{
				YetiBossUnder.objList[i].LoadLevelData(scanner, verbose);

				// make sure collRect and collExtents are correct.
				YetiBossUnder.objList[i].Launch(YetiBossUnder.objList[i].pos);
				return YetiBossUnder.objList[i];
			}
		}

		return null;
	}

	public void Launch(Vec2 newPos)
	{
		Spawn();

		this.pos.set(newPos);
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);

		UpdateCollExtents();

		// Hands added during an earlier use of this pooled instance are discarded here.
		armsPosNum = 0;

		CollOn(false);


		SetForceDrawAlways();
	}

	public void AddNewHand(Vec2 newPos)
	{
		// Hands past the sixth are dropped without notice.
		if (armsPosNum < armsPosList.Length)
		{
			armsPosList[armsPosNum].set(newPos);
			++armsPosNum;
		}
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd,
			int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],
				newAnimIndex, newLooping, spriteSheet, cellWidth,
				cellHeight, 0, rowEnd, columnEnd, startFrame,
				frames, animTimePerFrame);

		// The static table keeps the shared data of the animation built last for each index.
		YetiBossUnder.spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override void Update(FrameTime frameTime)
	{
		// stepLm is the frame step scaled by lm, and it drives every timer below.
		float stepLm = frameTime.GetStep() * lm;

		// In the editor only the collision rect is refreshed, so a moved object keeps matching hit
		// extents without animating.
		if (PigGameBase.editorActive == false)
		{
			base.Update(frameTime);
			CollOn(false);

			float prevStateTime = currentStateTime;
			currentStateTime += stepLm;
			if (PigGameBase.staticGame.LevelGameplayRunning() == true)
			{
				// With a step of 1 and lm of 1, armAngle grows by 0.01 per frame, reaching 1.0
				// after 100 frames.
				armAngle += stepLm * 0.01f;

				this.partShoulderLeft.Update(stepLm);
				this.partShoulderRight.Update(stepLm);
			}
		}

		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		DrawAttachPrep(drawPart, drawSprite, usePartAngle);
		if (drawShadow == true)
		{
			DrawAttachShadow(drawPart, drawSprite, usePartAngle);
		}
		DrawAttach(drawPart, drawSprite, usePartAngle);
	}

	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite)
	{
		DrawAttachPrep(drawPart, drawSprite, false);
		if (drawShadow == true)
		{
			DrawAttachShadow(drawPart, drawSprite, false);
		}
		DrawAttach(drawPart, drawSprite, false);
	}

	/// <summary>
	/// Both parts are prepared first, each result saved to the left or right statics because the
	/// next prep overwrites lastDraw*; both shadows are then drawn before either sprite so no
	/// shadow covers a sprite.
	/// </summary>
	protected void DrawAttachPair(BossPart drawPartRight, BossPart drawPartLeft,
		SpriteAnim drawSprite, bool drawShadow)
	{
		DrawAttachPrep(drawPartLeft, drawSprite, false);
		lastDrawPosLeft.set(lastDrawPos);
		lastDrawScaleLeft.set(lastDrawScale);
		lastDrawAngleLeft = lastDrawAngle;

		DrawAttachPrep(drawPartRight, drawSprite, false);
		lastDrawPosRight.set(lastDrawPos);
		lastDrawScaleRight.set(lastDrawScale);
		lastDrawAngleRight = lastDrawAngle;

		if (drawShadow == true)
		{
			DrawAttachShadow(drawPartRight, drawSprite, false);

			lastDrawPos.set(lastDrawPosLeft);
			lastDrawScale.set(lastDrawScaleLeft);
			lastDrawAngle = lastDrawAngleLeft;

			DrawAttachShadow(drawPartLeft, drawSprite, false);
		}

		// The right part's saved values are restored before it is drawn, then the left part's.
		lastDrawPos.set(lastDrawPosRight);
		lastDrawScale.set(lastDrawScaleRight);
		lastDrawAngle = lastDrawAngleRight;
		DrawAttach(drawPartRight, drawSprite, false);

		lastDrawPos.set(lastDrawPosLeft);
		lastDrawScale.set(lastDrawScaleLeft);
		lastDrawAngle = lastDrawAngleLeft;
		DrawAttach(drawPartLeft, drawSprite, false);
	}

	protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		// The part offset is scaled by the object's scale, rotated by the object's angle and added
		// to pos; offset (70,0), scale (1,1), angle 0 and pos (100,50) give (170,50).
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		PigGameObj.scrapDrawVec1.multiply(scale);

		float rotAngle = this.angle + drawPart.angle;

		if (usePartAngle == true)
		{
			rotAngle = drawPart.angle;
		}

		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle));

		PigGameObj.scrapDrawVec1.add(pos);

		if (drawPart.animScaleX != 0 || drawPart.animScaleY != 0)
		{
			// Each axis wobbles around the object's scale by animScale*sin(animTime*animSpeed);
			// when both animScale values are zero the plain scale is used.
			float sx = (drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + scale.x);
			float sy = (drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + scale.y);
			PigGameObj.scrapDrawVec2.set(sx, sy);
		}
		else
		{
			PigGameObj.scrapDrawVec2.set(scale);
		}

		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;

		lastDrawPos.set(PigGameObj.scrapDrawVec1);
		lastDrawScale.set(PigGameObj.scrapDrawVec2);
		lastDrawAngle = rotAngle;
	}

	private void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		// Parts without their own origin are drawn around the object's origin.
		if (drawPart.usesOrigin == false)
		{
			PigGameObj.scrapDrawVec3.set(lastDrawPos);
			drawSprite.Draw(PigGameObj.scrapDrawVec3, lastDrawAngle, this.origin, lastDrawScale, color, 0);
		}
		else
		{
			PigGameObj.scrapDrawVec3.set(lastDrawPos);
			drawSprite.Draw(PigGameObj.scrapDrawVec3, lastDrawAngle, drawPart.origin, lastDrawScale, color, 0);
		}
	}

	protected void DrawAttachShadow(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		if (drawPart.usesOrigin == false)
		{
			// The shadow is drawn at the same angle and scale, shifted by shadowOfsExtraHigh, with
			// zero colour components and shadowAlpha.
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, this.origin, lastDrawScale, 0, 0, 0,
				PigGameObj.shadowAlpha, 0);
		}
		else
		{
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, drawPart.origin, lastDrawScale, 0, 0, 0,
				PigGameObj.shadowAlpha, 0);
		}
	}

	public override void DrawUnder()
	{
		DrawAttachPair(partShoulderRight, partShoulderLeft, shouldersAnim, true);

		for (int i = 0; i < armsPosNum; i++)
		{
			PigGameObj.scrapDrawVec3.set(armsPosList[i]);
			// The shared lastDrawScale is reused as the arm scale, fixed at 4x4.
			lastDrawScale.set(4, 4);
			// Each arm is turned 20 more than the one before it, so hand 2 is drawn at armAngle +
			// 40.
			this.armAnim.Draw(PigGameObj.scrapDrawVec3, armAngle + (i * 20),
				this.armOrigin, lastDrawScale, color, 0);
		}
	}

	/// <summary>
	/// All drawing for this object, its shadows included, happens in DrawUnder.
	/// </summary>
	public override void Draw()
	{
	}

	public override void DrawShadow()
	{
	}
}
