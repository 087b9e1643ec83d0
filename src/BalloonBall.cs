/*
 * Implements a pooled balloon object that holds an inner ball chosen by type and count and can be
 * tied to another level object by a string. StaticLoad builds two fixed pools, one for gameplay
 * and one for the editor, and LaunchObj takes a deleted entry from the active pool, fills it from
 * level data or a spawn point, and calls Launch. Each frame Update moves the balloon from its
 * saved previous position kh, applies tether pull, speed decay and capture release, then keeps the
 * inner ball effect on it. Draw renders the string, the inner ball and the balloon. Explode
 * releases the inner balls and returns the balloon to its pool.
 */
using System;
using System.IO;
using UnityEngine;

public sealed class BalloonBall : BallGrabObj
{
	/// <summary>
	/// Inner ball effect created in Launch, cleared whenever the balloon is relaunched or deleted,
	/// and drawn by hand in Draw.
	/// </summary>
	private DelayTimer trailChunkTimer = new DelayTimer (50f);
	private FxChunksGeneral insideYellowBall;
	private SpriteAnim ballInsideAnim;
	/// <summary>
	/// Ball type values stored in ballType; they also set which inner-ball animation Launch uses
	/// and which spawn type Explode passes on.
	/// </summary>
	protected const int EDITOR_YELLOW_BALL = 0;
	protected const int EDITOR_BARF_BALL = 1;
	protected const int EDITOR_SPIKE_BALL = 2;
	private int ballType;
	public float playSpeed = 1;
	/// <summary>
	/// Number of inner balls released by Explode and counted by the ball-count queries; level
	/// loading resets it to 1 before reading data.
	/// </summary>
	private int ballNum = 1;

	/// <summary>
	/// Indexes into anims; index 0 is the balloon body, and the three inner-ball indexes equal
	/// ballType plus ANIMS_YELLOW_BALL, which EditorDraw relies on.
	/// </summary>
	private const int ANIMS_STRING = 1;
	private const int ANIMS_YELLOW_BALL = 2;
	private const int ANIMS_BARF_BALL = 3;
	private const int ANIMS_SPIKE_BALL = 4;
	private const int ANIMS_MAX = 5;
	private SpriteAnim stringAnim;
	private float stringPulseTime = 0f;
	private Vec2 stringPos = new Vec2();

	/// <summary>
	/// STATE_OWNED means tied to tetheredObj; Update drops an owned balloon to STATE_FREE as soon
	/// as the tether is null.
	/// </summary>
	private const int STATE_FREE = 0;
	private const int STATE_OWNED = 2;

	private Vec2 forwardVec = new Vec2 (0f);
	private static SpriteSheet spriteSheet = null;
	private static SpriteAnimShared[] spriteAnimShared = null;
	/// <summary>
	/// Each of the two pools holds this many balloons, so at most 50 can be live in game or in the
	/// editor at once.
	/// </summary>
	public const int objMax = 50;
	/// <summary>
	/// Points at whichever pool was set last; the static count and lookup methods scan it, and
	/// StaticLoad leaves it on the editor pool.
	/// </summary>
	private static BalloonBall[] objList;
	private static BalloonBall[] objListGame;
	private static BalloonBall[] objListEditor;

	private static float lastSpitterTime = 500;
	private static float spitFlyFastTime = 800;
	private static int nextAnimFrame = 0;
	private static float spinSpeed = 0.1f;

	private static float ballScale = 2f;
	private int ownerIdLink = -1;
	private int prevOwnerId = -1;
	private PigGameObj tetheredObj = null;
	private Vec2 ownerUseVel = new Vec2 (0f);
	private float ownerDist = 0f;
	private bool atMaxDist = false;
	/// <summary>
	/// In world units these are 192 and 256: pulling starts past the chain length, and the balloon
	/// is held to the tension length.
	/// </summary>
	private const float CHAIN_LENGTH = 32f * 6f;
	private const float TENSION_LENGTH = 32f * 8f;

	/// <summary>
	/// Labels that Update writes into ownerDist in place of a distance once the chain length is
	/// reached; Draw casts ownerDist to int to choose a debug line colour from them.
	/// </summary>
	private const int PIG_CLOSE = 0;
	private const int CHAIN_TOWARDS = 1;
	private const int CHAIN_PULLING = 2;
	private const int TENSION_TOWARDS = 3;
	private const int TENSION_PULLING = 4;

	private Vec2 normalVec = new Vec2();
	private float wallHitSpeedBounce = 0.7f;
	public const int EDITOR_OWNER_LINK = 8;
	public const int EDITOR_BALL_TYPE = 9;
	public const int EDITOR_BALL_NUM = 10;
	/// <summary>
	/// Order here must match SaveEditorData, LoadLevelData and InfoBoxPopulateExtra, which all walk
	/// it by a running index.
	/// </summary>
	private static string[] editorNames = new string[]{"Owner Id Link", "Ball Type", "Ball Num"};

	public BalloonBall ()
	{
		suctionBallMag = 1f;
		suckInSpeedMax = 0.4f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		// ballScale is static, so on a tablet every balloon, built or not, shares the enlarged
		// scale.
		if (MidGame.IsTablet ()) {
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		anims = new SpriteAnim[ANIMS_MAX];
		// The shared animation array is static and is replaced with a fresh one by every
		// constructor call.
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = cellWidth / 2;
		hitHeightHalf = hitWidthHalf;
		worldType = 9;
		flySpeed = 0.4f;
		spitSpeed = 1f;
		classType = 142;
		doesFastDamage = true;
		ballMass = 0.005f;
		bounceEnergy = 0.001f;
	}

	public override float GetMyBallScale ()
	{
		return ballScale;
	}

	private void ClearYellowBall ()
	{
		if (insideYellowBall != null) {
			insideYellowBall.Deleted (true);
			insideYellowBall = null;
		}
	}
	private void UpdateYellowBall (FxChunksGeneral insideBall)
	{
		insideBall.pos.set (pos);
	}
	
	/// <summary>
	/// The sprite sheet and both pools are built only on the first call; later calls just mark all
	/// 100 pooled balloons deleted so they can be launched again.
	/// </summary>
	public static void StaticLoad ()
	{
		if (spriteSheet == null) {
			spriteSheet = new SpriteSheet ("data/levelobjs.png");
		}
		
		if (objListGame == null) {
			objListGame = new BalloonBall[objMax];
			
			for (int i = 0; i < objListGame.Length; i++) {
				objListGame [i] = new BalloonBall ();
				objListGame [i].LoadContent ();
			}

			objListEditor = new BalloonBall[objMax];
			
			for (int i = 0; i < objListEditor.Length; i++) {
				objListEditor [i] = new BalloonBall ();
				objListEditor [i].LoadContent ();
			}
		}
		
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			objList [i].SetDeleted ();
		}

		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++) {
			objList [i].SetDeleted ();
		}
	}

	public override float SuctionBallMag ()
	{
		return 1f;
	}

	/// <summary>
	/// Balloon body and string use 32-pixel cells with 6 frames; the inner-ball animations use
	/// 16-pixel single-frame cells, so cellWidth and cellHeight end at 16 and Launch later makes
	/// the hit half-size 8.
	/// </summary>
	public override void LoadContent ()
	{
		int scaling = 32;

		cellWidth = scaling;
		cellHeight = scaling;
		int index = 0;
		anims [index] = new SpriteAnim (spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, 
			new Point (57 * scaling, 3 * scaling), 6, 
			animTimePerFrame);
		index = ANIMS_STRING;
		anims [index] = new SpriteAnim (spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, 
			new Point (57 * scaling, 4 * scaling), 6, 
			animTimePerFrame);

		scaling = 16;
		//default anim
		index = ANIMS_YELLOW_BALL;
		cellWidth = scaling;
		cellHeight = scaling;
		anims [index] = new SpriteAnim (spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, 
			new Point (26 * scaling, 2 * scaling), 1, 
			animTimePerFrame);

		//other balls inside
		index = ANIMS_SPIKE_BALL;
		cellWidth = scaling;
		cellHeight = scaling;
		anims [index] = new SpriteAnim (spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, 
			new Point (30 * scaling, 8 * scaling), 1, 
			animTimePerFrame);

		index = ANIMS_BARF_BALL;
		cellWidth = scaling;
		cellHeight = scaling;
		anims [index] = new SpriteAnim (spriteAnimShared[index], index, true, spriteSheet, cellWidth, cellHeight, 0, 
			new Point (31 * scaling, 8 * scaling), 1, 
			animTimePerFrame);

		PlayAnim (0, playSpeed);
		// The string and inner ball are played as separate animation objects so they can be drawn
		// apart from currentAnim.
		stringAnim = PlayAnimExternal (ANIMS_STRING, playSpeed);
		ballInsideAnim = PlayAnimExternal (ANIMS_YELLOW_BALL, playSpeed);
		pos.x = 600;
		pos.y = 600;

		scale.set (GetMyBallScale ());
		origin.set (0.5f);
	}

	public override void SetState (int newState)
	{
		base.SetState (newState);
	}
	
	/// <summary>
	/// Takes the first deleted balloon that the current level accepts; GetNewBallObj must return 0
	/// or more for the slot to be used, otherwise the search goes on and a null result follows
	/// CouldntGetNewObj.
	/// </summary>
	public static BalloonBall LaunchObj (Vec2 spawnPos)
	{
		if (editorActive == true) {
			objList = objListEditor;
		} else {
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++) {
			if (objList [i].Deleted () && MidGame.CurrentLevel ().GetNewBallObj (objList [i]) >= 0) {
				objList [i].Launch (spawnPos);
				return objList [i];
			}
		}
		CouldntGetNewObj ();
		return null;
	}

	/// <summary>
	/// Always fills from the game pool; ballType and ballNum are reset first because files older
	/// than version 40 do not store them, and the loaded position becomes the launch point.
	/// </summary>
	public static BalloonBall LaunchObj (StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			if (objList [i].Deleted () && MidGame.CurrentLevel ().GetNewBallObj (objList [i]) >= 0) {
				objList [i].ballType = 0;
				objList [i].ballNum = 1;
				objList [i].LoadLevelData (scanner, verbose);
				objList [i].Launch (objList [i].pos);
				return objList [i];
			}
		}
		CouldntGetNewObj ();
		return null;
	}
	
	/// <summary>
	/// Resets physics and links for a reused pool entry; kh is set to the spawn point so the first
	/// wall sweep in TestWalls starts there rather than at a stale position.
	/// </summary>
	public void Launch (Vec2 spawnPos)
	{
		ballMass = 0.5f;
		bounceEnergy = 0.1f;
		frictionBallMod = 1f;
		bounceBallFactor = 1f;
		prevOwnerId = -1;
		partType = -1;
		specialAttribute = 40;

		pos.set (spawnPos);
		Spawn ();
		kh.set (pos);
		angle = 0;
		hitWidthHalf = cellWidth / 2;
		hitHeightHalf = hitWidthHalf;
		collRect.FindCollRect (spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents ();

		vel.set (0);
		vel.normalize ();
		// Balloons start owned; Update changes this to free on the first frame if no tether was
		// found.
		SetState (STATE_OWNED);

		// nextAnimFrame is static, so consecutive launches start on successive body frames,
		// wrapping at the animation's frame count, 6 for the body.
		SetAnimFrame (nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames ()) {
			nextAnimFrame = 0;
		}
		eaterPlayer = null;
		lastEaterPlayer = null;
		PlayAnim (0, playSpeed);

		// Clearing first means a new inner effect is always built, even for a reused balloon.
		ClearYellowBall ();
		if (insideYellowBall == null) {
			FxInfoPack.staticPack.Clear ();
			FxInfoPack.staticPack.startPos.set (pos);
			FxInfoPack.staticPack.launchAngleRange = 360;
			// Spike and barf types get their own idle animation indexes; yellow and any other
			// value fall to the default.
			switch (ballType) {
			case EDITOR_SPIKE_BALL:
				FxInfoPack.staticPack.newIdleAnimIndex = 14;
				break;
			case EDITOR_BARF_BALL:
				FxInfoPack.staticPack.newIdleAnimIndex = 15;
				break;
			default:
				FxInfoPack.staticPack.newIdleAnimIndex = 1;
				break;
			}
			FxInfoPack.staticPack.testOffScreen = false;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = scale.x;
			FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.lifetime = -1;
			insideYellowBall = FxChunksGeneral.LaunchGroupSpread (1);
			if (insideYellowBall != null) {
				// The effect is hidden from its own drawing so Draw can render it with a shadow
				// under the balloon.
				insideYellowBall.drawOn = false;
			}
		}
	}

	private void InitAnim (int newAnimIndex, bool newLooping,int rowEnd,int columnEnd, 
	                       Point startFrame, int frames)
	{
		anims [newAnimIndex] = new SpriteAnim (
			spriteAnimShared [newAnimIndex] /*sharedData*/,
			newAnimIndex /*id*/,
			newLooping /*looping*/,
			spriteSheet /*spriteSheet*/,
			cellWidth,
			cellHeight,
			0 /*rowStart*/,
			rowEnd /*rowEnd*/,
			columnEnd /*columnEnd*/,
			startFrame /*startFrame*/,
			frames /* numFrames*/,
			animTimePerFrame /* timePerFrame */);

		spriteAnimShared [newAnimIndex] = anims [newAnimIndex].sharedData;
	}
	
	/// <summary>
	/// Resolves ownerIdLink to the tied object by its level id; Update and Draw use the result.
	/// </summary>
	public override void FinalLevelPrep ()
	{
		tetheredObj = MidGame.CurrentLevel().FindObjByIdLevel (ownerIdLink);
	}

	//static utils
	public static BalloonBall GetFirstBalls (){
		for (int i = 0; i < objList.Length; i++) {
			if (objList [i] != null && !objList [i].Deleted () && objList [i].currentLevel == MidGame.CurrentLevel ()) {
				if (objList [i].ballType == EDITOR_YELLOW_BALL
					|| objList [i].ballType == EDITOR_BARF_BALL) {
					return objList [i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Spike balloons count as zero; yellow and barf return ballNum, so a yellow balloon with
	/// ballNum 3 gives 3.
	/// </summary>
	public override int GetBallCount ()
	{
		int count = 0;
		if (ballType == EDITOR_YELLOW_BALL
			|| ballType == EDITOR_BARF_BALL) {
			count = count + ballNum;
		}
		return count;
	}

	public override int GetBallCountForArrow ()
	{
		if (GetBallCount() >= 1) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Counts balloons, not balls: each live balloon whose GetBallCount is at least 1 adds 1. With
	/// a yellow balloon of 3 and a spike balloon of 2 this gives 1, while ActiveBallCount gives 3.
	/// </summary>
	public static int ActiveYellowBallCount ()
	{
		int count = 0;
		for (int i = 0; i < objList.Length; i++) {
			if (objList [i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel()) {
				count = count + objList [i].GetBallCountForArrow ();
			}
		}
		return count;
	}
	
	public static int ActiveBallCount ()
	{
		int count = 0;

		for (int i = 0; i < objList.Length; i++) {
			if (objList [i] != null && !objList [i].Deleted () && objList [i].currentLevel == MidGame.CurrentLevel ()) {
				if (objList [i].ballType == EDITOR_YELLOW_BALL
				    || objList [i].ballType == EDITOR_BARF_BALL) {
					count = count + objList [i].ballNum;
				}
			}
		}
		
		return count;
	}

	/// <summary>
	/// Release from capture returns to owned when still tied, otherwise free, and remembers the
	/// last eater before clearing it.
	/// </summary>
	public override void DisconnectCapturedBall ()
	{
		if (tetheredObj != null) {
			SetState (STATE_OWNED);
		} else {
			SetState (STATE_FREE);
		}

		if (eaterPlayer != null) {
			lastEaterPlayer = eaterPlayer;
		}

		if (specialOwnerObj != null) {
			specialOwnerObj = null;
		}
		CollOn (true);
		eaterPlayer = null;
	}

	public override bool TrashCanCallFunction ()
	{
		return false;
	}

	public override bool FavoriteGoalTypeInUse (Player playerObj)
	{
		return MidGame.GetCurrentGameMode ().goalType == LevelObj.GOAL_PEARL_TIE;
	}
	
	/// <summary>
	/// Casts three probe lines from last frame's position kh to the current position plus the
	/// forward vector, and that vector turned by 40 and by minus 40 degrees. The forward vector has
	/// length hitWidthHalf along vel, or is zero when not moving, in which case all three probes
	/// end at pos.
	/// </summary>
	public void TestWalls ()
	{
		if (currentState != STATE_CAPTURED) {
			collVec4.set (kh);
			UpdateIgnoreList ();
			if (vel.isZero ()) {
				forwardVec.set (0, 0);
			} else {
				forwardVec.set (vel);
				forwardVec.normalize ();
				forwardVec.multiply (hitWidthHalf);
			}
			//straight forward test
			lineStartPos.set (kh);
			lineEndPos.set (pos.x + forwardVec.x, pos.y + forwardVec.y);
			PigGameBase.debugDraw.DrawLine (lineStartPos, lineEndPos, 0.5f, 0.5f, 1f);
			if (MidGame.CurrentLevel ().BallLineHitWallObjs (this, lineStartPos, lineEndPos, true)) {
				if (CollHelp.finalCollHit.startInside) {
					TestWallsStartInside ();
				} else {
					HitWallEffects (CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal,
						(PigGameObj)CollHelp.finalCollHit.gameObj);
					HitWallBounce (CollHelp.finalCollHit);
				}
			}

			//left side test
			float deltaAngle = 40;
			scrapVec1.set (forwardVec);
			MathHelp.RotateVector (scrapVec1, MathHelp.toRadians (deltaAngle));
			lineStartPos.set (kh);
			lineEndPos.set (pos.x + scrapVec1.x, pos.y + scrapVec1.y);
			PigGameBase.debugDraw.DrawLine (lineStartPos, lineEndPos, 0.5f, 0.5f, 1f);
			if (MidGame.CurrentLevel ().BallLineHitWallObjs (this, lineStartPos, lineEndPos, true)) {
				if (CollHelp.finalCollHit.startInside) {
					TestWallsStartInside ();
				} else {
					HitWallEffects (CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal,
						(PigGameObj)CollHelp.finalCollHit.gameObj);
					HitWallBounce (CollHelp.finalCollHit);
				}
			}
			
			//right side test
			scrapVec1.set (forwardVec);
			MathHelp.RotateVector (scrapVec1, MathHelp.toRadians (-deltaAngle));
			lineStartPos.set (kh);
			lineEndPos.set (pos.x + scrapVec1.x, pos.y + scrapVec1.y);
			PigGameBase.debugDraw.DrawLine (lineStartPos, lineEndPos, 0.5f, 0.5f, 1f);
			if (MidGame.CurrentLevel ().BallLineHitWallObjs (this, lineStartPos, lineEndPos, true)) {
				if (CollHelp.finalCollHit.startInside) {
					TestWallsStartInside ();
				} else {
					HitWallEffects (CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal,
						(PigGameObj)CollHelp.finalCollHit.gameObj);
					HitWallBounce (CollHelp.finalCollHit);
				}
			}
		}
	}
	
	#region overrides
	/// <summary>
	/// Only the first wall hit in a frame is resolved while hadWallCollision is false; later hits
	/// just restore the previous position kh.
	/// </summary>
	public override void HitWallBounce (CollHit collHit)
	{
		if (!hadWallCollision) {
			if (collHit.startInside) {
				// A first start-inside hit with no player collision reflects the velocity; repeats
				// restore the old velocity so the balloon backs out instead of bouncing again.
				if (stuckInsideSameCount == 0 && !hadPlayerCollision) {
					stuckInsideSameCount++;
					pos.set (kh);
					MathHelp.ReflectVector (vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				} else {
					pos.set (kh);
					vel.set (oldVel);
				}
			} else { 
				// Shifts the balloon by the gap between the probe end and the hit point, reflects
				// vel off the normal, then nudges it one normal length off the wall.
				pushVec.set (collHit.pos);
				pushVec.subtract (lineEndPos);
				pos.add (pushVec);
				MathHelp.ReflectVector (vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				pos.add (collHit.normal);
			}
		} else {
			pos.set (kh);
		}
		base.HitWallBounce (collHit);
		UpdateCollExtents ();
		hadWallCollision = true;
	}
	
	public override void BallHit (BallObj otherBallObj)
	{
		// Attributes 8 and 38 build a damage of amount 1 and type 1 for DamageHit; attribute 14 is
		// treated as a DartBall and lets it run its own hit test.
		if (otherBallObj.specialAttribute == 8
			|| otherBallObj.specialAttribute == 38) {
			DamageInfo.staticDamage.Clear ();
			DamageInfo.staticDamage.damager = otherBallObj;
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = 1;
			DamageHit (DamageInfo.staticDamage);
		} else if (otherBallObj.specialAttribute == 14) {
			DartBall dartBall = (DartBall)otherBallObj;
			dartBall.OutsideHitTest (this, true);
		} else {
			base.BallHit (otherBallObj);
		}
	}
	
	/// <summary>
	/// Any positive damage from an instigator of class type 82 is ignored; otherwise only damage
	/// for which HasDamage(33) is true makes the balloon explode.
	/// </summary>
	public override bool DamageHit (DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0) {
			if (damageInfo.instigator != null && damageInfo.instigator.classType == 82) {
				return false;
			}
			if (damageInfo.HasDamage (33)) {
				Explode ();
				return true;
			} 
		}
		return false;
	}
	
	public override void SetDeleted ()
	{
		ClearYellowBall ();
		base.SetDeleted ();
	}
	
	/// <summary>
	/// Guarded by deleted so a balloon pops only once. Two flash effects play, then ballNum balls
	/// are spawned with type 1 for barf, 8 for spike and 0 otherwise, before the balloon returns to
	/// its pool.
	/// </summary>
	public bool Explode ()
	{
		if (!deleted) {
			PigGameObj.PlaySoundRand (365, 3);
			FxInfoPack.staticPack.Clear ();
			FxInfoPack.staticPack.startPos.set (pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4;
			FxInfoPack.staticPack.endScale = 4;
			FlashObj.LaunchGroupSpread (1);
			
			FxInfoPack.staticPack.newAlpha = 0.4f;
			FxInfoPack.staticPack.startScale = 6;
			FxInfoPack.staticPack.endScale = 0;
			FlashObj.LaunchGroupSpread (1);
			int typeHolder = 0;
			if (ballType == EDITOR_BARF_BALL) {
				typeHolder = 1;
			} else if (ballType == EDITOR_SPIKE_BALL) {
				typeHolder = 8;
			}
			WallSpaceBigBlock.SpawnSomeBalls (pos, this, typeHolder, ballNum);
			typeHolder = 0;
			SetDeleted ();
			return true;
		}
		return false;
	}

	public override void Update (FrameTime frameTime)
	{
		// Step time is scaled by lm before it drives motion and state time.
		float adjTime = frameTime.GetStep () * lm;
		currentStateTime += adjTime;
		
		if (MidGame.staticMidGame.LevelGameplayRunning ()) {
			// kh keeps the position before this frame's move; TestWalls sweeps from it and
			// HitWallBounce restores it.
			kh.set (pos);
			pos.add (adjTime * vel.x, adjTime * vel.y);
			switch (currentState) {
			case STATE_OWNED:
				if (tetheredObj == null) {
					SetState (STATE_FREE);
				} else {
					ownerDist = OwnerDistFinder ();
					atMaxDist = false;
					// atMaxDist is set at 256 or more, before ownerDist is overwritten with a
					// label below.
					if (ownerDist >= TENSION_LENGTH) {
						atMaxDist = true;
					}
					if (ownerDist >= CHAIN_LENGTH) {
						float movingBallAng = MathHelp.VectorToAng (vel);
						float movingOwnerSpeed = ownerUseVel.length ();
						scrapVec1.set (pos);
						scrapVec1.subtract (tetheredObj.pos);
						float angFromOwner = MathHelp.VectorToAng (scrapVec1);
						// Angle between the balloon's travel direction and the direction from the
						// owner to the balloon; the check below treats a difference between 90 and
						// 270 degrees of either sign as moving back toward the owner.
						angFromOwner = movingBallAng - angFromOwner;

						float cosDir = Mathf.Cos (angFromOwner);

						scrapVec1.normalize ();
						scrapVec2.set (scrapVec1);
						if ((angFromOwner > Mathf.PI / 2 && angFromOwner < Mathf.PI * 3 / 2)
						|| (angFromOwner < -(Mathf.PI / 2) && angFromOwner > -(Mathf.PI * 3 / 2))) { //moving ball is towards/away from owner
							if (ownerDist > TENSION_LENGTH) {
								ownerUseVel.set (0);
								ownerDist = TENSION_TOWARDS;
							} else {
								ownerUseVel.set (0);
								ownerDist = CHAIN_TOWARDS;
							}
						} else { //moving perpendicular. swap directions
							// Builds a push along the owner-to-balloon line scaled by owner speed,
							// the cosine above and minus adjTime over 1000; within tension it goes
							// to the owner, then its negation is added to the balloon's velocity.
							scrapVec1.multiply (movingOwnerSpeed * cosDir);
							scrapVec1.multiply (-adjTime / 1000f);
							if (ownerDist > TENSION_LENGTH) {
								ownerUseVel.set (0);
								ownerDist = TENSION_PULLING;
							} else {
								tetheredObj.AddExternalVelocity (scrapVec1);
								ownerUseVel.set (0);
								ownerDist = CHAIN_PULLING;
							}
							scrapVec1.multiply (-1);
							vel.add (scrapVec1);
						}
						if (atMaxDist && (int)ownerDist == TENSION_PULLING) {
							if (tetheredObj.GetVelocity () != null) {
								cosDir = OwnerDistFinder ();
								scrapVec1.set (pos);
								scrapVec1.subtract (tetheredObj.pos);
								scrapVec1.normalize ();
								// ownerDist holds TENSION_PULLING (4) here, not a distance, so
								// the real distance is measured again above.
								cosDir = .5f * (cosDir - TENSION_LENGTH) + TENSION_LENGTH;
								scrapVec1.multiply (cosDir);
								scrapDrawVec2.set (tetheredObj.pos);
								scrapDrawVec3.set (pos);
								scrapDrawVec2.add (scrapVec1);
								scrapVec1.multiply (-1);
								scrapDrawVec3.add (scrapVec1);
								pos.set (scrapDrawVec2);
								tetheredObj.pos.set (scrapDrawVec3);
							} else {
								scrapVec1.set (pos);
								scrapVec1.subtract (tetheredObj.pos);
								scrapVec1.normalize ();
								scrapVec1.multiply (TENSION_LENGTH);
								scrapVec1.add (tetheredObj.pos);
								pos.set (scrapVec1);
							}
						}
					} else {
						ownerUseVel.set (0);
						ownerDist = PIG_CLOSE;
					}

					currSpeed = vel.length ();
					// Above flySpeed the speed decays at the full kf rate, below it at a tenth,
					// and it never exceeds BallObj.bigSpitSpeed; direction is kept.
					if (currSpeed > flySpeed) {
						currSpeed = MathHelp.Decel (currSpeed, adjTime, kf);
						if (currSpeed > BallObj.bigSpitSpeed) {
							currSpeed = BallObj.bigSpitSpeed;
						}
						vel.normalize ();
						vel.multiply (currSpeed);
					} else {
						currSpeed = MathHelp.Decel (currSpeed, adjTime, kf * .1f);
						if (currSpeed > BallObj.bigSpitSpeed) {
							currSpeed = BallObj.bigSpitSpeed;
						}
						vel.normalize ();
						vel.multiply (currSpeed);
					}

					WatchBounds ();
				}
				break;
			case STATE_CAPTURED:
				if (tetheredObj != null) {
					// A captured balloon stretched to 256 or more is released through its eater
					// player, or through itself when held by a special owner.
					if (OwnerDistFinder () >= TENSION_LENGTH) {
						if (eaterPlayer != null) {
							eaterPlayer.DisconnectCapturedBall ();
						} else if (specialOwnerObj != null) {
							DisconnectCapturedBall ();
						}
					}
				}
				CapturedState (frameTime);
				break;
			case STATE_FREE:
				currSpeed = vel.length ();
				if (currSpeed > flySpeed) {
					currSpeed = MathHelp.Decel (currSpeed, adjTime, kf);
					if (currSpeed > BallObj.bigSpitSpeed) {
						currSpeed = BallObj.bigSpitSpeed;
					}
					vel.normalize ();
					vel.multiply (currSpeed);
				} else {
					currSpeed = MathHelp.Decel (currSpeed, adjTime, kf * .1f);
					if (currSpeed > BallObj.bigSpitSpeed) {
						currSpeed = BallObj.bigSpitSpeed;
					}
					vel.normalize ();
					vel.multiply (currSpeed);
				}
				
				WatchBounds ();
				break;
			}
			
			// Collision rectangle and inner effect follow the new position only while gameplay
			// runs; base.Update runs every frame.
			collRect.FindCollRect (pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents ();
			if (insideYellowBall != null) {
				UpdateYellowBall (insideYellowBall);
			}
		}
		base.Update (frameTime);
	}

	/// <summary>
	/// Drops the tether and frees the balloon unless it is already free.
	/// </summary>
	public override void BreakTether ()
	{
		if (currentState != STATE_FREE) {
			tetheredObj = null;
			SetState (STATE_FREE);
		}
	}

	public float OwnerDistFinder ()
	{
		scrapVec1.set (tetheredObj.pos);
		scrapVec1.subtract (pos);
		return scrapVec1.length ();
	}

	/// <summary>
	/// Rebuilds the owner's and the balloon's velocities along the direction ang + 90, each scaled
	/// by its speed times the sine of the angle between its velocity and the tether; the owner's
	/// current velocity is cancelled first by adding its negation.
	/// </summary>
	public void OwnerVelSet ()
	{
		float ownerVelAng = MathHelp.VectorToAng (ownerUseVel);
		float ownerSpeed = ownerUseVel.length ();
		scrapVec1.set (tetheredObj.pos);
		scrapVec1.subtract (pos);
		float ang = MathHelp.VectorToAng (scrapVec1);
		ownerVelAng = ownerVelAng - ang;
		float sinDir = Mathf.Sin (ownerVelAng);
		MathHelp.AngToVector (ang + 90, ownerUseVel);
		ownerUseVel.multiply (ownerSpeed * sinDir);
		scrapVec1.set (tetheredObj.GetVelocity ());
		scrapVec1.multiply (-1);
		tetheredObj.AddExternalVelocity (scrapVec1);
		tetheredObj.AddExternalVelocity (ownerUseVel);
		
		ownerVelAng = MathHelp.VectorToAng (vel);
		ownerSpeed = vel.length ();
		scrapVec1.set (pos);
		scrapVec1.subtract (tetheredObj.pos);
		ang = MathHelp.VectorToAng (scrapVec1);
		ownerVelAng = ownerVelAng - ang;
		sinDir = Mathf.Sin (ownerVelAng);
		MathHelp.AngToVector (ang + 90, vel);
		vel.multiply (ownerSpeed * sinDir);
	}

	/// <summary>
	/// With no tether one string sprite is drawn at the balloon at scale 2; when owned and not on
	/// the same point, segments are laid every 32 units from the owner toward the balloon.
	/// </summary>
	public void DrawString ()
	{
		stringAnim.Update (MidGame.staticMidGame.frameTime);

		stringAnim.ClampFrameNum ();
		if (tetheredObj == null) {
			scrapDrawVec1.set (pos);
			scrapDrawVec2.set (2);
			stringAnim.Draw (scrapDrawVec1, angle, origin, scrapDrawVec2,
				Red (), Green (), Blue (), Alpha (), 1);
		} else if (currentState == STATE_OWNED) {
			DottedLine.scrapV1.set (tetheredObj.pos);
			DottedLine.scrapV1.subtract (pos);
			float dist = DottedLine.scrapV1.length ();
			float angle = MathHelp.VectorToAng (DottedLine.scrapV1);
			if (!DottedLine.scrapV1.isZero ()) {
				float pulseSpacing = 500;
				stringPos.set (tetheredObj.pos);
				float stringSpacing = 32;
				// Segment count is floor(dist / 32) + 1, so a distance of 100 gives 4 segments at
				// 0, 32, 64 and 96.
				int patternMax = (int)(dist / stringSpacing);
				DottedLine.scrapV1.normalize ();
				DottedLine.scrapV1.multiply (stringSpacing);

				angle = MathHelp.toDegrees (MathHelp.VectorToAng (DottedLine.scrapV1));
				for (int i = 0; i < patternMax + 1; i++) {
					// Each segment's height runs from 1 to 3 and is offset by 500 time units per
					// segment, so a wave travels along the string; the pulse time advances only
					// while the string is drawn.
					float height = 1 * Mathf.Sin (
						(stringPulseTime - (i * pulseSpacing)) * .002f) + 2;
					scrapDrawVec2.set (2, height);
					stringAnim.Draw (stringPos, angle, origin, scrapDrawVec2,
						Red (), Green (), Blue (), Alpha (), 1);
					stringPos.subtract (DottedLine.scrapV1);
				}
				stringPulseTime += MidGame.staticMidGame.frameTime.GetStep ();
			}
		}
	}
	
	public override void Draw ()
	{
		DrawString ();
		if (insideYellowBall != null) {
			scrapDrawVec1.set (insideYellowBall.pos);
			scrapDrawVec1.add (shadowOfs);
			insideYellowBall.currentAnim.Draw (scrapDrawVec1,
			    insideYellowBall.angle,
			    insideYellowBall.origin, insideYellowBall.scale,
			    0, 0, 0, shadowAlphaDark, 0);
			insideYellowBall.Draw ();
		}
		if (tetheredObj != null && tetheredObj.pos.x > 0 && tetheredObj.pos.y > 0) {
			// Picks a debug line colour from the label Update left in ownerDist; distances within
			// the chain length are stored as PIG_CLOSE.
			switch ((int)ownerDist) {
				case PIG_CLOSE:
				PigGameBase.debugDraw.DrawLine (pos, tetheredObj.pos, .3f, 1f, .3f);
				break;
				case CHAIN_TOWARDS:
				PigGameBase.debugDraw.DrawLine (pos, tetheredObj.pos, .3f, .3f, 1f);
				break;
				case CHAIN_PULLING:
				PigGameBase.debugDraw.DrawLine (pos, tetheredObj.pos, 1f, .3f, .3f);
				break;
				case TENSION_TOWARDS:
				PigGameBase.debugDraw.DrawLine (pos, tetheredObj.pos, 1f, 1f, .3f);
				break;
				case TENSION_PULLING:
				PigGameBase.debugDraw.DrawLine (pos, tetheredObj.pos, .3f, 1f, 1f);
				break;
			}
		}
		currentAnim.ClampFrameNum ();
		DrawSpriteAnimCamera (currentAnim, 0, cellWidth, cellHeight);
	}
	
	public override void EditorDraw ()
	{
		// The inner-ball animation is ballType + 2, so types 0, 1 and 2 map to the yellow, barf
		// and spike animations.
		ballInsideAnim = PlayAnimExternal (ballType + ANIMS_YELLOW_BALL, playSpeed);
		DrawSpriteAnimCamera (ballInsideAnim, 0);
		currentAnim.ClampFrameNum ();
		DrawSpriteAnimCamera (currentAnim, 0, cellWidth, cellHeight);
		// Keeps the link in step with the editor; an unresolved link sets ownerIdLink back to -1.
		tetheredObj = ManageDrawObjLink (tetheredObj, ownerIdLink, pos);
		if (tetheredObj == null) {
			ownerIdLink = -1;
		} else if (ownerIdLink != prevOwnerId) {
			prevOwnerId = ownerIdLink;
		}
	}
	
	/// <summary>
	/// Writes the base data, then owner link, ball type and ball count, each after its verbose
	/// name.
	/// </summary>
	public override string SaveEditorData (string saveStr, bool verbose)
	{
		int index = 0;
		saveStr = base.SaveEditorData (saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose (saveStr, editorNames [index], verbose);
		saveStr = EditObj.saveValue (saveStr, ownerIdLink);
		index ++;
		saveStr = PigGameObj.SaveVerbose (saveStr, editorNames [index], verbose);
		saveStr = EditObj.saveValue (saveStr, ballType);
		index ++;
		saveStr = PigGameObj.SaveVerbose (saveStr, editorNames [index], verbose);
		saveStr = EditObj.saveValue (saveStr, ballNum);
		index ++;
		return saveStr;
	}
	
	public override void LoadLevelData (StringReader scanner, bool verbose)
	{
		base.LoadLevelData (scanner, verbose);
		PigGameObj.LoadVerbose (scanner, verbose);
		ownerIdLink = PigGameObj.LoadInt (scanner);
		// Files before version 40 store only the owner link, so type and count keep the values set
		// by the caller.
		if (EditorLevelObj.fileVersionNum_ActiveLoad >= 40) {
			PigGameObj.LoadVerbose (scanner, verbose);
			ballType = PigGameObj.LoadInt (scanner);
			
			PigGameObj.LoadVerbose (scanner, verbose);
			ballNum = PigGameObj.LoadInt (scanner);
		}
		prevOwnerId = -1;
	}
	
	/// <summary>
	/// Adds the owner link, ball type and ball count buttons in editorNames order, advancing
	/// infoIndex once per button.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra (EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int index = 0;
		infoButtons [infoIndex] = InternalInfoBoxPopulateObjLink (infoButtons [infoIndex],
		                                                          pmenu, editorNames [index], 
			infoIndex, this);
		index++;
		infoIndex++;
		infoButtons [infoIndex] = InternalInfoBoxPopulateInt (infoButtons [infoIndex],
		                                                      pmenu, editorNames [index],
			infoIndex);
		index++;
		infoIndex++;
		infoButtons [infoIndex] = InternalInfoBoxPopulateInt (infoButtons [infoIndex],
		                                                      pmenu, editorNames [index],
			infoIndex);
		index++;
		infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// Appends the spawner's text for the value passed as ballNum, which InfoBoxUpdateExtra fills
	/// with ballType, to the button at index _BALL_TYPE.
	/// </summary>
	private void SetupDetails (EditorButtonBase[] infoButtons, int ballNum, int _BALL_TYPE)
	{
		EditorButtonInput inputButton = (EditorButtonInput)infoButtons [_BALL_TYPE];

		string details = BallSpawner.GetBallString (ballNum);
		inputButton.AddToButtonName (" " + details);
	}
	
	/// <summary>
	/// Indexes infoButtons by the EDITOR_ constants, so the three buttons must sit at 8, 9 and 10.
	/// </summary>
	public override void InfoBoxUpdateExtra (EditorButtonBase[] infoButtons)
	{
		SetupDetails(infoButtons, ballType, EDITOR_BALL_TYPE);
		PigGameObj.UpdateEditorBox ((EditorButtonInput)infoButtons [EDITOR_OWNER_LINK], ownerIdLink);
		PigGameObj.UpdateEditorBox ((EditorButtonInput)infoButtons [EDITOR_BALL_TYPE], ballType);
		PigGameObj.UpdateEditorBox ((EditorButtonInput)infoButtons [EDITOR_BALL_NUM], ballNum);
	}
	
	public override void InfoBoxEditValueExtra (int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		if (functionNumber == EDITOR_OWNER_LINK) {
			ownerIdLink = inputButton.GetInt ();
		} else {
			// Ball type and ball count are both clamped to 0 through 2; entering 5 stores 2 and
			// sets updateInfoButton so the box is redrawn.
			int max = EDITOR_SPIKE_BALL;
			int val = inputButton.GetInt ();
			if (val < 0) {
				val = 0;
				updateInfoButton = true;
			} else if (val > max) {
				val = max;
				updateInfoButton = true;
			}

			switch (functionNumber) {
			case EDITOR_BALL_TYPE:
				ballType = val;
				break;
			case EDITOR_BALL_NUM:
				ballNum = val;
				break;
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Copies the tether reference as well as its id, so the copy is tied to the same object.
	/// </summary>
	public override void Copy (PigGameObj src)
	{
		base.Copy (src);
		BalloonBall srcObj = (BalloonBall)src;
		tetheredObj = srcObj.tetheredObj;
		ownerIdLink = srcObj.ownerIdLink;
		ballType = srcObj.ballType;
		ballNum = srcObj.ballNum;
	}
}
