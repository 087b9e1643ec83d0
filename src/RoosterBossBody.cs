/*
 * Runs body segments of the rooster boss from fixed pools of 36 objects, one pool for gameplay and
 * one for the editor. StaticLoad builds both pools once and marks every object deleted. LaunchObj
 * takes the first deleted object the current level accepts and launches it, or returns null when
 * none is free. A launched segment starts in STATE_DIG_IN and moves to STATE_STOPPED on the first
 * running gameplay update. It refuses damage and eating, and draws a mirrored pair of body halves
 * plus a pair of wings whose pose follows the head segment.
 */
using System.IO;
using UnityEngine;


public sealed class RoosterBossBody : RoosterBossBase
{
	/// <summary>
	/// Loaded once by StaticLoad and shared by all body objects.
	/// </summary>
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;

	public static int ANIMS_BODY_BASE;
	public static int ANIMS_WING_IN = 1;
	public static int ANIMS_WING_OUT = 2;
	private const int ANIMS_MAX = 3;

	public const int objMax = 36;
	private static RoosterBossBody[] objList;
	private static RoosterBossBody[] objListGame;
	private static RoosterBossBody[] objListEditor;

	/// <summary>
	/// The left and right halves differ only in the sign of the last argument; Launch makes them
	/// partLeft and partRight.
	/// </summary>
	private BossPart partSegmentLeft = new BossPart(new Vec2(0,0), 0, 0.003f, 0.003f, 0.05f, 0.1f, 1f, 1f);
	private BossPart partSegmentRight = new BossPart(new Vec2(0,0), 0, 0.003f, 0.003f, 0.05f, 0.1f, 1f, -1f);

	private BossPart partSegmentMiddle = new BossPart(new Vec2(0,0), 0, 0.006f, 0.006f, 0.05f, 0.05f, 1f, -1f);

	/// <summary>
	/// Wing pairs sit at opposite y offsets (±60 out, ±50 in); DrawPart rewrites their x offset on
	/// each draw.
	/// </summary>
	private BossPart partWingLeftOut = new BossPart(new Vec2(0,60), 0, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f);
	private BossPart partWingRightOut = new BossPart(new Vec2(0,-60), 0, 0.006f, 0.006f, 0.05f, 0.15f, 1f, -1f);
	private BossPart partWingLeftIn = new BossPart(new Vec2(0,50), 0, 0.006f, 0.006f, 0.05f, 0.15f, 1f, 1f);
	private BossPart partWingRightIn = new BossPart(new Vec2(0,-50), 0, 0.006f, 0.006f, 0.05f, 0.15f, 1f, -1f);
	private int currentStage;
	private SpriteAnim bodyAnimBase;
	private SpriteAnim bodyAnimCurrent;
	private SpriteAnim wingInAnim;
	private SpriteAnim wingOutAnim;
	private float wingXPos;
	private long moveSoundId;
	private int moveSoundType;
	/// <summary>
	/// Launch starts it at a random point; it advances only during running gameplay.
	/// </summary>
	private DelayTimer moveSoundTimer = new DelayTimer(1500);
	public float playSpeed = 0.4f;

	private const int STATE_EAT_AIR = 450;
	private const int STATE_STOPPED = 451;
	private const int STATE_DIG_OUT = 452;
	private const int STATE_DIG_IN = 453;

	/// <summary>
	/// Runs once per pooled object. Writing RoosterBossBase.hitSize changes the static for every
	/// segment class; a half-size of 164 gives hitWidthSquared 26896. spriteAnimShared is static,
	/// so each construction replaces the shared array.
	/// </summary>
	public RoosterBossBody()
	{

		classType = EditObj.ROOSTER_BOSS_BODY_CLASS;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth = 32;
		cellHeight = 32;

		RoosterBossBase.hitSize = 164;
		hitWidthHalf = RoosterBossBase.hitSize;
		hitHeightHalf = hitWidthHalf;
		worldType = WorldTypeFarm;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0;

		flySpeed = 0.4f;
		soundFullVolume = 600;
	}

	/// <summary>
	/// Replaces the base SetState entirely, since base.SetState is not called. STATE_EAT_AIR
	/// notifies the owner through PartHitPlayer, so roosterBoss must be set before entering it.
	/// </summary>
	public override void SetState(int newState)
	{
		lastSpitterObj = null;
		this.currentState = newState;
		this.currentStateTime = 0f;
		switch (this.currentState)
		{
			case STATE_EAT_AIR:
				roosterBoss.PartHitPlayer();
				break;
			case STATE_STOPPED:
				break;
			case STATE_DIG_OUT:
			case STATE_DIG_IN:
				break;

		}
	}

	/// <summary>
	/// The sheet and pools are created only on the first call. Every call marks all 72 pooled
	/// objects deleted and leaves objList pointing at the editor pool.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objListGame == null)
		{
			objListGame = new RoosterBossBody[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new RoosterBossBody();
				objListGame[i].LoadContent();
			}
			objListEditor = new RoosterBossBody[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new RoosterBossBody();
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
	/// The three animations are adjacent strips on the sheet: the body is 160 wide from x 1024,
	/// wing-in is 96 wide from 1184 (1024 + 160), and wing-out starts at 1280 (1184 + 96).
	/// cellWidth and cellHeight end at 96 by 64. The wings get their own external animation
	/// instances, while the body uses the object's main animation.
	/// </summary>
	public override void LoadContent()
	{
		scale.set(defaultScale);

		int eye = ANIMS_BODY_BASE;
		cellWidth = 160;
		cellHeight = 80;
		anims[eye] = new SpriteAnim(spriteAnimShared[eye], eye, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1024, 0), 1, animTimePerFrame);

		eye = ANIMS_WING_IN;
		cellWidth = 96;
		cellHeight = 64;
		anims[eye] = new SpriteAnim(spriteAnimShared[eye], eye, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1184, 0), 1, animTimePerFrame);

		eye = ANIMS_WING_OUT;
		cellWidth = 96;
		cellHeight = 64;
		anims[eye] = new SpriteAnim(spriteAnimShared[eye], eye, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1280, 0), 1, animTimePerFrame);

		wingInAnim = PlayAnimExternal(ANIMS_WING_IN, playSpeed);
		wingOutAnim = PlayAnimExternal(ANIMS_WING_OUT, playSpeed);

		PlayAnim(ANIMS_BODY_BASE, playSpeed);

		origin.set(0.5f, 0f);
	}

	/// <summary>
	/// The pool is chosen by editorActive; a slot is taken only if it is deleted and the level's
	/// GetNewPillBugObj returns 0 or more.
	/// </summary>
	public static RoosterBossBody LaunchObj(Vec2 newSpawnPos)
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
			if (objList[i].Deleted() && (MidGame.CurrentLevel()).GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Always uses the game pool; level data is read first so Launch can use the loaded pos.
	/// </summary>
	public static RoosterBossBody LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && (MidGame.CurrentLevel()).GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Hides rather than overrides the base Launch, so a call through a RoosterBossBase reference
	/// runs the base version. Hit points are reset, the angle zeroed and the collision rectangle
	/// rebuilt at the new position before collision is turned on.
	/// </summary>
	public new void Launch(Vec2 newPos)
	{
		specialAttribute = HpMax;
		Spawn();
		partType = -1;
		pos.set(newPos);
		angle = 0;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		ballCountTransfer = 0;
		damageOnTouch = false;
		moveSoundTimer.resetRand((float)CalnoLioBase.Rand.NextDouble());
		CollOn(true);
		vel.set(0);
		SetState(STATE_DIG_IN);
		PlayAnimSegment(ANIMS_BODY_BASE, 1.0f);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		partLeft = partSegmentLeft;
		partRight = partSegmentRight;
    }

	public override void PlayAnimSegment(int newIndex, float playS)
	{
		bodyAnimBase = PlayAnimExternal(newIndex, playS);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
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

	public override void BallHit(BallObj otherBallObj)
	{
	}

	private static float acc = 0.0005f;
	public override void Update(FrameTime frameTime)
	{
		// t is the frame step scaled by lm and drives state time, the sound timer and part
		// animations.
		float t = frameTime.GetStep() * lm;

		// In the editor the base update is skipped, and with it UpdateSegment's follow of the
		// owner, along with the body animation.
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
			if (bodyAnimBase != null)
			{
				bodyAnimBase.Update(frameTime);
			}
		}
		currentStateTime += t;
		if (!PigGameBase.editorActive && PigGameBase.staticGame.LevelGameplayRunning())
		{
			moveSoundTimer.update(t);
			// EAT_AIR and DIG_IN last one gameplay frame before switching to STOPPED; only STOPPED
			// animates the segment halves.
			switch (currentState)
			{
				case STATE_STOPPED:
					partSegmentRight.Update(t);
					partSegmentLeft.Update(t);
					break;
				case STATE_RETURN_START:
					break;
				case STATE_EAT_AIR:
					SetState(STATE_STOPPED);
					break;
				case STATE_DIG_IN:
					SetState(STATE_STOPPED);
					break;
			}
		}
		// Rebuilt every frame, in the editor too, so the hit box tracks pos.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	/// <summary>
	/// Fills the shared FxInfoPack after clearing it, then launches 3 sparkles tinted red 1, green
	/// 1, blue 0.5 within a 50 by 50 range of startPos.
	/// </summary>
	private void FlashEffects(Vec2 startPos)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(startPos);
		FxInfoPack.staticPack.spawnRangeX = 50;
		FxInfoPack.staticPack.spawnRangeY = 50;
		FxInfoPack.staticPack.newIdleAnimIndex = FlashObj.ANIMS_SPARKLES;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.newRed = 1;
		FxInfoPack.staticPack.newGreen = 1;
		FxInfoPack.staticPack.newBlue = 0.5f;
		FxInfoPack.staticPack.newAlpha = 0.7f;
		FxInfoPack.staticPack.startScale = 2;
		FxInfoPack.staticPack.endScale = 3;
		FlashObj.LaunchGroupSpread(3);
	}

	/// <summary>
	/// Draws shadows only; DrawPart draws the body without them.
	/// </summary>
	public override void DrawPartShadow(){
		DrawAttachPairShadow(partSegmentRight, partSegmentLeft, bodyAnimBase);
	}
	public override void DrawPart()
	{
		// drawComplete blocks a second draw until it is reset.
		if(drawComplete == false){
			PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1f, 1f, 1f); // Body Draw
			DrawAttachPair(partSegmentRight, partSegmentLeft, bodyAnimBase, false);
			// headSegment must be set. wingXPos eases 10% per draw toward its target: with
			// WingsForwardPos 100 the target is -10, giving -1 and then -1.9 starting from 0.
			// Otherwise it eases back toward 0.
			if(headSegment.WingsOut() || headSegment.FaceIsHurt()){ // Wing Draw
				float wingSpeed = 0.1f;
				wingXPos = Mathf.Lerp(wingXPos, -wingSpeed * headSegment.WingsForwardPos(), 0.1f);
				partWingRightOut.posOffset.x = wingXPos;
				partWingLeftOut.posOffset.x = wingXPos;
				// Wings are drawn with shadows after the body, so they appear on top of it.
				DrawAttachPair(partWingRightOut, partWingLeftOut, wingOutAnim, true);
			}else{
				wingXPos = Mathf.Lerp(wingXPos, 0, 0.1f);
				partWingRightIn.posOffset.x = wingXPos;
				partWingLeftIn.posOffset.x = wingXPos;
				DrawAttachPair(partWingRightIn, partWingLeftIn, wingInAnim, true);
			}
			drawComplete = true;
		}
	}
}
