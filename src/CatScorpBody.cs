/*
 * Body and tail segments of a segmented creature, taken from fixed game and editor pools and
 * placed by a static launcher. Launch resets a pooled instance, and SetTail then marks it as a
 * tail piece or the stinger. Each frame Update advances animations and the state timer, runs the
 * state machine, and repositions the collision rect. Non-tail segments stack straight along y
 * behind their next segment. Tail segments bend by tailDragMod, which the tail-swing state sweeps
 * back and forth while switching the stinger's collision on and off and reporting that to the
 * head.
 */
using System.IO;

public class CatScorpBody : CatScorpBase {
	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private const int ANIMS_BODY_START = 0;

	private const int ANIMS_BODY_MIDDLE_1 = 1;

	private const int ANIMS_BODY_MIDDLE_2 = 2;

	private const int ANIMS_BODY_END = 3;

	/// <summary>
	/// Index offsets into anims: body frames start at 0, tail frames at 4 and paw frames at 8, so
	/// several names share an index.
	/// </summary>
	public const int TAIL_OFF = 4;

	private const int ANIMS_TAIL_START = 4;

	private const int ANIMS_TAIL_MIDDLE = 5;

	private const int ANIMS_TAIL_END = 6;

	public const int ANIMS_TAIL_STINGER = 7;

	public const int TAIL_OFF_ATTACK = 8;

	private const int ANIMS_TAIL_END_ATTACK = 8;

	public const int ANIMS_TAIL_STINGER_ATTACK = 9;

	public const int ANIMS_BODY_MAX = 4;

	public const int ANIMS_TAIL_MAX = 4;

	public const int PAW_OFF = 8;

	private const int ANIMS_PAW_START = 8;

	private const int ANIMS_PAW_MIDDLE = 9;

	private const int ANIMS_PAW_END = 10;

	private const int ANIMS_MAX = 11;

	/// <summary>
	/// Tail swing state; entering it on one segment passes it down the prevSegment chain.
	/// </summary>
	public const int STATE_TAIL_SWING = 300;

	/// <summary>
	/// Default tail bend added to the direction toward the next segment before renormalizing; see
	/// UpdateSegment.
	/// </summary>
	private Vec2 tailDragModDefault = new Vec2(0f, -0.4f);

	private Vec2 tailDragMod = new Vec2(0f, -0.4f);

	public float playSpeed = 0.4f;

	private bool isTailPart;

	private bool isStingerPart;

	private bool canAttack;

	/// <summary>
	/// Phase boundaries in state time: toward until 1000, away until 2200, back until 3700, then
	/// idle.
	/// </summary>
	private float swingTowardsTime = 1000f;

	private float swingAwayTime = 2200f;

	private float swingTotalTime = 3700f;

	private SpriteAnim segmentAnim;

	private SpriteAnim clawAnim;

	/// <summary>
	/// Stinger collision centre is shifted 40 units in y from its position.
	/// </summary>
	private static float stingerCollOffsetY = 40f;

	private BossPart partSegmentLeft = new BossPart(new Vec2(0f, 0f), 0f, 0.006f, 0.006f, 0.05f, 0.15f, -1f, -1f);

	private BossPart partSegmentRight = new BossPart(new Vec2(0f, 0f), 0f, 0.006f, 0.006f, 0.05f, 0.15f, -1f, 1f);

	private BossPart partClawLeft = new BossPart(new Vec2(0f, -64f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, -1f);

	private BossPart partClawRight = new BossPart(new Vec2(0f, 64f), 0f, 0.004f, 0.001f, 0.01f, 0.01f, 1f, 1f);

	private bool segmentCanSquish = true;

	private float collOffsetY;

	/// <summary>
	/// Size of each of the two pools built in StaticLoad.
	/// </summary>
	public const int objMax = 120;

	private static CatScorpBody[] objList;

	private static CatScorpBody[] objListGame;

	private static CatScorpBody[] objListEditor;

	private DelayTimer moveSoundTimer = new DelayTimer(1500f);

	private long moveSoundId;

	/// <summary>
	/// Per-instance sound timer state; the timer's phase is randomized at each Launch.
	/// </summary>
	private static float acc = 5E-4f;

	private int moveSoundType;

	public CatScorpBody() {
		classType = 835;
		anims = new SpriteAnim[11];
		spriteAnimShared = new SpriteAnimShared[11];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = CatScorpBase.hitSize;
		hitHeightHalf = hitWidthHalf;
		worldType = 1;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		flySpeed = 0.4f;
		soundFullVolume = 600f;
	}

	public override void SetState(int newState) {
		// Player-hit state requests are dropped without resetting the state timer.
		if (newState == STATE_PLAYER_HIT) {
			return;
		}
		lastSpitterObj = null;
		currentState = newState;
		currentStateTime = 0f;
		switch (currentState) {
			case STATE_IDLE: {
				tailDragMod.set(tailDragModDefault);
				break;
			}
			case STATE_START_UP: {
				SetColor(1f, 1f, 1f, 1f);
				break;
			}
			case STATE_TAIL_SWING: {
				// The stinger gets its collision offset back each swing; other segments have it
				// cleared.
				if (isStingerPart) {
					collOffsetY = stingerCollOffsetY;
				} else {
					collOffsetY = 0f;
				}
				if (prevSegment != null) {
					// Recursion carries the swing to every segment linked through prevSegment
					// until a null link.
					prevSegment.SetState(STATE_TAIL_SWING);
				}
				break;
			}
		}
	}

	public override void SetTail(int tailPart) {
		isTailPart = true;
		// Part 0 uses a 48-wide cell; any other value uses 64 wide, and part 3 also becomes the
		// attacking stinger. Launch resets these fields, so SetTail has to be called after Launch.
		if (tailPart != 0) {
			cellWidth = 64;
			cellHeight = 32;
			collOffsetY = 0f;
			if (tailPart == 3) {
				isStingerPart = true;
				SetCanAttack(true);
				collOffsetY = stingerCollOffsetY;
				// Moves the stinger sprite's left part off centre; Launch sets it back to (0,0).
				partSegmentLeft.posOffset.set(-28f, 20f);
			}
		} else {
			cellWidth = 48;
			cellHeight = 32;
		}
	}

	public void SetCanAttack(bool canAttackSet) {
		canAttack = canAttackSet;
	}

	/// <summary>
	/// Loads the sheet once and builds both pools on the first call; every call, including the
	/// first, marks every pooled body as deleted. It also loads the attack pools.
	/// </summary>
	public static void StaticLoad() {
		if (spriteSheet == null) {
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		CatScorpBodyAttack.StaticLoad();
		int i;
		if (objListGame == null) {
			objListGame = new CatScorpBody[120];
			for (i = 0; i < objListGame.Length; i++) {
				objListGame[i] = new CatScorpBody();
				objListGame[i].LoadContent();
			}
			objListEditor = new CatScorpBody[120];
			for (i = 0; i < objListEditor.Length; i++) {
				objListEditor[i] = new CatScorpBody();
				objListEditor[i].LoadContent();
			}
		}
		// objList ends this method pointing at the editor pool; LaunchObj picks its pool again
		// anyway.
		objList = objListGame;
		for (i = 0; i < objList.Length; i++) {
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for (i = 0; i < objList.Length; i++) {
			objList[i].SetDeleted();
		}
	}

	public override void LoadContent() {
		scale.set(2f);
		int animIndex = 0;
		int animYpos = 0;
		cellWidth = 48;
		cellHeight = 64;
		animYpos = 1344;
		// Each entry reads one frame from the sheet at the given pixel corner, sized by the
		// cellWidth and cellHeight current at that moment, so the order of the size assignments
		// matters.
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1200, animYpos), 1, animTimePerFrame);
		segmentAnim = anims[0];
		segmentAnim.PlayAnim(1f);
		animIndex = 1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1248, animYpos), 1, animTimePerFrame);
		animIndex = 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1296, animYpos), 1, animTimePerFrame);
		cellWidth = 40;
		animIndex = 3;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1344, animYpos), 1, animTimePerFrame);
		cellWidth = 48;
		cellHeight = 32;
		animYpos = 1408;
		animIndex = 4;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1200, animYpos), 1, animTimePerFrame);
		cellWidth = 64;
		animIndex = 5;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1248, animYpos), 1, animTimePerFrame);
		cellWidth = 80;
		animIndex = 6;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1312, animYpos), 1, animTimePerFrame);
		cellWidth = 80;
		animIndex = 8;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1200, 1440), 1, animTimePerFrame);
		cellWidth = 76;
		// Indices 6, 8 and 9 are written more than once; only the last assignment to each is kept.
		animIndex = 6;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1312, animYpos), 1, animTimePerFrame);
		cellWidth = 54;
		cellHeight = 28;
		animYpos = 1444;
		animIndex = 8;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1200, animYpos), 1, animTimePerFrame);
		cellWidth = 62;
		animIndex = 9;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1264, animYpos), 1, animTimePerFrame);
		cellWidth = 76;
		animIndex = 10;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1312, animYpos), 1, animTimePerFrame);
		cellWidth = 80;
		cellHeight = 48;
		animIndex = 7;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1200, 1520), 1, animTimePerFrame);
		cellWidth = 80;
		cellHeight = 48;
		animIndex = 9;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1392, 1344), 1, animTimePerFrame);
		// Set while cellWidth is 80 and scale.x is 2, giving 160.
		partClawRight.aimAngleDist = cellWidth * scale.x;
		partClawLeft.aimAngleDist = cellWidth * scale.x;
		partClawLeft.origin = new Vec2(0.1f, 0.5f);
		partClawLeft.usesOrigin = true;
		partClawRight.origin = new Vec2(0.1f, 0.5f);
		partClawRight.usesOrigin = true;
		partClawLeft.leftSide = true;
		PlayAnim(0, playSpeed);
		// Origin at horizontal centre and top edge, so the segment sprite hangs from pos.
		origin.set(0.5f, 0f);
	}

	public static CatScorpBody LaunchObj(Vec2 newSpawnPos) {
		// Picks the pool that matches the current mode, then takes the first deleted instance that
		// the level accepts through GetNewPillBugObj. Returns null when every instance is in use
		// or the level refuses them all.
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		} else {
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0) {
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}
		return null;
	}

	public static CatScorpBody LaunchObj(StringReader scanner, bool verbose) {
		// Level file loads always use the game pool, and the instance launches at the position
		// read by LoadLevelData.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0) {
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets every per-use field of a pooled instance. Tail flags and offsets return to plain-body
	/// values until SetTail is called.
	/// </summary>
	public virtual void Launch(Vec2 newPos) {
		specialAttribute = 20;
		Spawn();
		isTailPart = false;
		isStingerPart = false;
		canAttack = false;
		collOffsetY = 0f;
		partSegmentLeft.posOffset.set(0f, 0f);
		partType = -1;
		pos.set(newPos);
		angle = 0f;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		segmentCanSquish = true;
		ballCountTransfer = 0;
		// Randomized start so segments launched together do not fire their move sounds in step.
		moveSoundTimer.resetRand((float)CalnoLioBase.Rand.NextDouble());
		CollOn(true);
		vel.set(0f);
		// Setup-wait turns into idle on the first UpdateStates pass.
		SetState(STATE_SETUP_WAIT);
		PlayAnimSegment(0, 1f);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		// Exposes this body's own segment parts through the base part slots.
		partLeft = partSegmentLeft;
		partRight = partSegmentRight;
	}

	public override void PlayAnimSegment(int newIndex, float playS) {
		segmentAnim = PlayAnimExternal(newIndex, playS);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
		// Builds an animation from a row and column range and stores its shared data back into the
		// static array.
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer) {
		return false;
	}

	public override bool DamageHit(DamageInfo damageInfo) {
		return false;
	}

	public override void UpdateSegment(float timestep) {
		if (nextSegment != null) {
			// Tail pieces point toward the next segment, bent by tailDragMod. From direction (1,0)
			// with mod (0,-0.4), the sum (1,-0.4) normalizes to about (0.93,-0.37).
			if (isTailPart) {
				PigGameObj.scrapVec1.set(nextSegment.pos);
				PigGameObj.scrapVec1.subtract(pos);
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.add(tailDragMod);
				PigGameObj.scrapVec1.normalize();
			} else {
				// Non-tail pieces ignore the next segment's bearing and always sit bodySegmentLen
				// further along y.
				PigGameObj.scrapVec1.set(0f, -1f);
				PigGameObj.scrapVec1.normalize();
			}
			PigGameObj.scrapVec1.multiply(bodySegmentLen);
			pos.set(nextSegment.pos);
			pos.subtract(PigGameObj.scrapVec1);
			angle = 57.29578f * MathHelp.VectorToAng(PigGameObj.scrapVec1);
			kh.set(pos);
		}
	}

	public virtual void UpdateStates(float timestep) {
		// Editor mode and paused gameplay freeze the state machine, although Update still advances
		// currentStateTime.
		if (!PigGameBase.editorActive) {
			if (!PigGameBase.staticGame.LevelGameplayRunning()) {
				return;
			}
			moveSoundTimer.update(timestep);
			switch (currentState) {
				case STATE_IDLE: {
					break;
				}
				case STATE_PLAYER_HIT: {
					SetState(STATE_IDLE);
					break;
				}
				case STATE_TAIL_SWING: {
					if (isStingerPart) {
						CollOn(false);
					}
					// Sweeps the bend's x. At t=500 it is 0.3; at t=1100 it is -0.6*1100/2200 =
					// -0.3; at t=3000 it is about 0.49.
					if (currentStateTime < swingTowardsTime) {
						tailDragMod.set(0.6f * (currentStateTime / swingTowardsTime), -0.1f);
					} else if (currentStateTime < swingAwayTime) {
						if (isStingerPart) {
							CollOn(true);
						}
						tailDragMod.set(-0.6f * (currentStateTime / swingAwayTime), -0.1f);
					} else if (currentStateTime < swingTotalTime) {
						if (isStingerPart) {
							CollOn(true);
						}
						tailDragMod.set(0.6f * (currentStateTime / swingTotalTime), -0.1f);
					} else {
						if (isStingerPart) {
							CollOn(false);
						}
						SetState(STATE_IDLE);
					}
					if (isStingerPart) {
						// Each frame reports whether the stinger can hit, which lets the attack
						// overlay decide to draw and spark.
						headSegment.SetTailAttack(collOn);
					}
					break;
				}
				case STATE_SETUP_WAIT: {
					SetState(STATE_IDLE);
					break;
				}
			}
		}
	}

	public override void Update(FrameTime frameTime) {
		// lm scales the frame step; the scaled step drives the part wobble and state time.
		float step = frameTime.GetStep() * lm;
		if (!PigGameBase.editorActive) {
			base.Update(frameTime);
			if (segmentAnim != null) {
				segmentAnim.Update(frameTime);
			}
			partSegmentLeft.Update(step);
			partSegmentRight.Update(step);
			partClawLeft.Update(step);
			partClawRight.Update(step);
		}
		currentStateTime += step;
		UpdateStates(step);
		// The collision rect follows pos plus collOffsetY, so the stinger's hit area sits 40 units
		// off its sprite.
		collRect.FindCollRect(pos.x, pos.y + collOffsetY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	private void FlashEffects(Vec2 startPos) {
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(startPos);
		FxInfoPack.staticPack.spawnRangeX = 50f;
		FxInfoPack.staticPack.spawnRangeY = 50f;
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.newRed = 1f;
		FxInfoPack.staticPack.newGreen = 1f;
		FxInfoPack.staticPack.newBlue = 0.5f;
		FxInfoPack.staticPack.newAlpha = 0.7f;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 3f;
		FlashObj.LaunchGroupSpread(3);
	}

	public override void DrawPartShadow() {
		if (isStingerPart) {
			DrawAttachShadowFull(partSegmentLeft, segmentAnim, false);
		} else {
			DrawAttachPairShadow(partSegmentRight, partSegmentLeft, segmentAnim);
		}
	}

	public override void DrawPart() {
		// Debug circle of the hit radius, drawn only while collision is on.
		if (collOn) {
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.y += collOffsetY;
			PigGameBase.debugDraw.DrawCircle(PigGameObj.scrapVec1, hitWidthHalf, 1f, 1f, 1f);
		}
		// The stinger draws a single part; other segments draw a left and right pair.
		if (isStingerPart) {
			DrawAttach(false, partSegmentLeft, segmentAnim, false);
		} else {
			DrawAttachPair(partSegmentRight, partSegmentLeft, segmentAnim, false);
		}
	}
}
