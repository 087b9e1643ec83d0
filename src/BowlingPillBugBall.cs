/*
 * Two pooled projectiles that turn into a stunned PillBugOnFoot. BowlingPillBugBall flies and
 * spins, damages PillBugBase objects it hits fast, and probes walls with three rays. Certain hits
 * or damage put it into STATE_CONVERT_BACK, where it slows, shakes harder over time and then
 * converts. BowlingPillBugPin cannot be eaten or captured; it keeps separate game and editor pools
 * and recycles its oldest slot when no slot is free. Eating it, putting it in a target or letting
 * it idle too long converts it. StaticLoad must run before LaunchObj, because the pools are only
 * created there.
 */
using UnityEngine;

public sealed class BowlingPillBugBall : BallGrabObj
{
	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public const int ANIMS_SPIT = 1;

	public const int ANIMS_SPIT_VERT = 2;

	public float playSpeed = 1f;

	/// <summary>
	/// Time in STATE_SPIT after which lastSpitterObj is cleared, in the same units as
	/// currentStateTime.
	/// </summary>
	private static float lastSpitterTime = 500;

	/// <summary>
	/// Time in STATE_SPIT after which Update returns the ball to STATE_IDLE.
	/// </summary>
	private static float spitFlyFastTime = 800;

	public const int objMax = 50;

	private static BowlingPillBugBall[] objList;

	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	/// <summary>
	/// Shared across all balls, so each launch starts on the next animation frame and pooled balls
	/// don't animate in step.
	/// </summary>
	private static int nextAnimFrame;

	private static float spinSpeed = 0.1f;

	private Vec2 forwardVec = new Vec2(0);

	private Vec2 normalVec = new Vec2();

	private float wallHitSpeedBounce = 0.7f;

	private DelayTimer animTimer = new DelayTimer(50);

	/// <summary>
	/// Static, so the tablet override in the constructor changes the scale for every ball.
	/// </summary>
	private static float ballScale = 2f;

	public static float defaultSize = 30;

	/// <summary>
	/// Between shakes, shakePos keeps its last random offset; Draw adds that offset only while
	/// drawing.
	/// </summary>
	private DelayTimer shakeTimer = new DelayTimer(30f);
	private Vec2 shakePos = new Vec2(0);
	private static float shakeDist = 25;
	/// <summary>
	/// Time in STATE_CONVERT_BACK before the ball becomes a PillBugOnFoot; it also scales the
	/// shake.
	/// </summary>
	private static float convertBackWaitTime = 1000f;

	public BowlingPillBugBall()
	{
		suctionBallMag = 0.05f;
		suckInSpeedMax = 0.4f;
		// Kept in step with suckInSpeedMax so squared-speed comparisons need no square root.
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		if (MidGame.IsTablet())
		{
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		anims = new SpriteAnim[13];
		spriteAnimShared = new SpriteAnimShared[13];
		cellWidth = 32;
		cellHeight = 32;

		// Collision half-size; Launch resets it from defaultSize, so changing defaultSize affects
		// later launches.
		hitWidthHalf = defaultSize;
		hitHeightHalf = hitWidthHalf;



		worldType = 5;

		flySpeed = 0.3f;
		spitSpeed = 1f;

		classType = 840;
		doesFastDamage = true;

		ballMass = 5;
		bounceEnergy = 0.95f;

	}

	public override float GetMyBallScale()
	{
		return ballScale;
	}

	/// <summary>
	/// Builds the 50-slot pool once, then marks every slot deleted on each call, so nothing carries
	/// over from the previous level.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objList == null)
		{
			objList = new BowlingPillBugBall[50];
			for (int i = 0; i < objList.Length; i++)
			{
				objList[i] = new BowlingPillBugBall();
				objList[i].LoadContent();
			}
		}
		for (int j = 0; j < objList.Length; j++)
		{
			objList[j].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		int cellScale = 32;
		cellWidth = cellScale;
		cellHeight = cellScale;
		int ind = 0;

		// Animations 0 and ANIMS_SPIT both start at cell (16,12) with 1 and 2 frames;
		// ANIMS_SPIT_VERT starts at (18,12) with 4 frames.
		anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, true, spriteSheet, cellWidth, cellHeight, 0, new Point(16*cellScale, 12*cellScale), 1, animTimePerFrame);
		ind = ANIMS_SPIT;
		anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, true, spriteSheet, cellWidth, cellHeight, 0, new Point(16*cellScale, 12*cellScale), 2, animTimePerFrame);
		ind = ANIMS_SPIT_VERT;
		anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, true, spriteSheet, cellWidth, cellHeight, 0, new Point(18*cellScale, 12*cellScale), 4, animTimePerFrame);

		PlayAnim(0, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}

	public override void SetState(int newState)
	{
		switch (currentState)
		{

		case STATE_CONVERT_BACK:
		    shakeTimer.reset();
		    shakePos.set(0);
		    break;
		}

		switch (currentState)
		{
		case STATE_IDLE:
			animTimer.reset();
			PlayAnim(0, playSpeed);
			break;
		// This case label compares the state against the animation constant ANIMS_SPIT.
		case ANIMS_SPIT:
			animTimer.reset();

			// Chooses the horizontal animation when horizontal speed dominates; for example vel
			// (0.2, 0.5) plays ANIMS_SPIT_VERT.
			if (Mathf.Abs(vel.x) > Mathf.Abs(vel.y))
			{
				PlayAnim(ANIMS_SPIT, playSpeed);
			}
			else
			{
				PlayAnim(ANIMS_SPIT_VERT, playSpeed);
			}
			break;
		}

	    base.SetState(newState);
	}

	/// <summary>
	/// Uses the first deleted slot that the current level accepts through GetNewBallObj; live balls
	/// are never recycled, so it returns null when all 50 are in use or every free slot is refused.
	/// </summary>
	public static BowlingPillBugBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		playerNum = -1;
		partType = -1;
		// Marks the object with specialAttribute 44; other code compares this attribute, as
		// BallHit does with 8 and 38.
		specialAttribute = 44;
		pos.set(spawnPosX, spawnPosY);
		Spawn();
		kh.set(pos);
		angle = newAngle;

		hitWidthHalf = defaultSize;
		hitHeightHalf = hitWidthHalf;

		// The collision rectangle is placed at the spawn point before the first Update, so
		// collisions work on the first frame.
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		shakeTimer.reset();
		shakePos.set(0);

		vel.x = newDirX;
		vel.y = newDirY;
		// Only the direction of newDirX/newDirY counts; the speed comes from spitSpeed (1) when
		// spit is true and flySpeed (0.3) otherwise.
		vel.normalize();
		if (spit)
		{
			vel.multiply(spitSpeed);
			SetState(ANIMS_SPIT);
		}
		else
		{
			vel.multiply(flySpeed);
			SetState(STATE_IDLE);
		}
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		// Wraps the shared counter against the current animation's frame count.
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
		eaterPlayer = null;
		lastEaterPlayer = null;
		PlayAnim(0, playSpeed);
	}

	public override bool TrashCanCallFunction()
	{
		return false;
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		return base.AcceptsCollisionChanges(otherBallObj);
	}

	public override void BallHit(BallObj otherBallObj)
	{
		// Only a hit faster than flySpeed (0.3) while not captured deals 1 point of damage, aimed
		// along the ball's current spin angle.
		if (otherBallObj is PillBugBase) {
			if (currSpeed > flySpeed) {
				if (currentState != STATE_CAPTURED) {
					DamageInfo.staticDamage.Clear();
					DamageInfo.staticDamage.instigator = this;
					DamageInfo.staticDamage.damager = this;
					DamageInfo.staticDamage.attackPos.set(pos);
					MathHelp.AngToVector(angle, PigGameObj.scrapVec1);
					DamageInfo.staticDamage.attackDir.set(PigGameObj.scrapVec1);
					DamageInfo.staticDamage.damageAmount = 1;
					DamageInfo.staticDamage.damageType = 256;
					if (otherBallObj.DamageHit(DamageInfo.staticDamage)) {
		            }
		        }
		    }
		}
		// Other balls with specialAttribute 8 or 38 start the convert-back sequence, and
		// base.BallHit is then skipped for that hit.
		if (otherBallObj.specialAttribute == 8 || otherBallObj.specialAttribute == 38) {
			if (currentState != STATE_CONVERT_BACK) {
				SetState(STATE_CONVERT_BACK);
			}
		}
		else {
		    base.BallHit(otherBallObj);

	    }
	}

	public override bool FavoriteGoalTypeInUse(Player playerObj)
	{
		return MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_EIGHT_BALL;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		// Any damage from a damager whose floorDamager is false starts convert-back, once; the
		// damage is still passed to the base class.
		if (damageInfo.damager != null && damageInfo.damager.floorDamager == false  && currentState != STATE_CONVERT_BACK)
		{
			SetState(STATE_CONVERT_BACK);
		}

		return base.DamageHit(damageInfo);
	}

	/// <summary>
	/// Fast impacts above flySpeed + 0.05 (0.35) may break the wall through DamageWall; the ball
	/// bounces only when DamageWall returns false or is not called.
	/// </summary>
	private void HitWallBounceInternal(CollHit collHit)
	{
		bool hitAllTheWalls = false;
		if (doesFastDamage)
		{
			if (vel.length() > flySpeed + 0.05f)
			{
				hitAllTheWalls = DamageWall((PigGameObj)collHit.gameObj, collHit.normal);
			}
		}
		else if (doesAnySpeedDamage)
		{
			hitAllTheWalls = DamageWall((PigGameObj)collHit.gameObj, collHit.normal);
		}

		if (!hitAllTheWalls)
		{
			// Moves the ball back by the gap between the recorded hit point and the probe end,
			// then reflects the velocity and keeps 95% of the speed (bounceEnergy).
			PigGameObj.pushVec.set(CollHelp.resultCollHit.pos);
			PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
			pos.add(PigGameObj.pushVec);
			MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
			vel.multiply(bounceEnergy);
		}
	}

	public override void HitWallBounce(CollHit collHit)
	{
		PigGameObj bgo = (PigGameObj)collHit.gameObj;
		if (bgo != null) {
			// Walls of classType 2 or 146 deal 1 damage to the ball itself, which through
			// DamageHit starts convert-back; the bounce runs in every case.
			if (bgo.classType == 2 || bgo.classType == 146) {
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.damager = bgo;
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 1;
				DamageHit(DamageInfo.staticDamage);
			}
			HitWallBounceInternal(collHit);
		}
    }

	/// <summary>
	/// When kl is above zero, the in-air test replaces the ray probes.
	/// </summary>
	public override void TestWalls()
	{
		km = false;
		if (kl > 0) {
			TestWallsInAir();
			return;
		}
		// Casts three rays of length hitWidthHalf: one along the velocity and two rotated by +40
		// and -40 degrees. Each ray that hits is handled on its own, so one frame can run more
		// than one bounce.
		if (currentState != STATE_CAPTURED) {
			PigGameObj.collVec4.set(kh);
			UpdateIgnoreList();
			// With zero velocity the forward vector is zero, and all three rays end at pos itself.
			if (vel.isZero()) {
				forwardVec.set(0, 0);
			}
			else {
				forwardVec.set(vel);
				forwardVec.normalize();
				forwardVec.multiply(hitWidthHalf);
			}
			// Rays start at kh, which Update sets to the position before this frame's move, so a
			// wall crossed during the move is still found.
			PigGameObj.lineStartPos.set(kh);
			PigGameObj.lineEndPos.set(pos.x + forwardVec.x, pos.y + forwardVec.y);
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1);
			if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, true)) {
				if (CollHelp.finalCollHit.startInside) {
					TestWallsStartInside();
				}
				else {
					HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
					HitWallBounce(CollHelp.finalCollHit);
				}
			}

			float additionalCollAngle = 40;
			PigGameObj.scrapVec1.set(forwardVec);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(additionalCollAngle));
			PigGameObj.lineStartPos.set(kh);
			PigGameObj.lineEndPos.set(pos.x + PigGameObj.scrapVec1.x, pos.y + PigGameObj.scrapVec1.y);
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1);
			if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, true)) {
				if (CollHelp.finalCollHit.startInside) {
					TestWallsStartInside();
				}
				else {
					HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
					HitWallBounce(CollHelp.finalCollHit);
				}
			}

			PigGameObj.scrapVec1.set(forwardVec);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(-additionalCollAngle));
			PigGameObj.lineStartPos.set(kh);
			PigGameObj.lineEndPos.set(pos.x + PigGameObj.scrapVec1.x, pos.y + PigGameObj.scrapVec1.y);
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0.5f, 0.5f, 1);
			if (MidGame.CurrentLevel().BallLineHitWallObjs(this, PigGameObj.lineStartPos, PigGameObj.lineEndPos, true)) {
				if (CollHelp.finalCollHit.startInside) {
					TestWallsStartInside();
				}
				else {
					HitWallEffects(CollHelp.finalCollHit.pos, CollHelp.finalCollHit.normal, (PigGameObj)CollHelp.finalCollHit.gameObj);
					HitWallBounce(CollHelp.finalCollHit);
				}
			}
		}
	}

	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}

	/// <summary>
	/// A ball in the middle of converting can't be eaten; once eaten it takes on the eater's
	/// playerNum.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		if (currentState != STATE_CONVERT_BACK && base.EatenByPig(newEaterPlayer))
		{
			playerNum = eaterPlayer.playerNum;
			return true;
		}
		return false;
	}

	/// <summary>
	/// If no PillBugOnFoot slot is free the ball stays, and because currentStateTime is still past
	/// the wait, Update tries again on later frames.
	/// </summary>
	private void ConvertToPillBug() {
		PillBugOnFoot phone = PillBugOnFoot.LaunchObj(pos);
		if (phone != null) {
			phone.StunMeBasic();
			SetDeleted();
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep()*lm;
		currentStateTime += step;

		// The ball spins every frame, even when gameplay is not running.
		angle += step * spinSpeed;

		if (MidGame.staticMidGame.LevelGameplayRunning()) {
			kh.set(pos);
			pos.add(step*vel.x, step*vel.y);
			currSpeed = vel.length();
			// Every animTimer period (50), the animation is chosen again from the velocity's
			// dominant axis; it restarts only when the choice changes.
			animTimer.update(step);
			if (animTimer.isReady()) {
				animTimer.reset();
				if (Mathf.Abs(vel.x) > Mathf.Abs(vel.y))
				{
					if (GetAnimIndex() != ANIMS_SPIT) {
						PlayAnim(ANIMS_SPIT, playSpeed);
					}
				}
				else if (GetAnimIndex() != ANIMS_SPIT_VERT) {
					PlayAnim(ANIMS_SPIT_VERT, playSpeed);
				}
			}

			switch (currentState) {
			case STATE_CONVERT_BACK:


				if (currSpeed > 0) {
					// Slows the ball with kf while the direction is kept; the spin angle eases
					// toward 0 by 1% each frame.
					currSpeed = MathHelp.Decel(currSpeed, step, kf);
					vel.normalize();
					vel.multiply(currSpeed);
				}

				angle = MathHelp.Lerp(angle, 0, 0.01f);

				shakeTimer.update(step);
				if (shakeTimer.isReady()) {
					shakeTimer.reset();
					// Shake radius grows linearly: at currentStateTime 500, progress is 0.5 and
					// the magnitude passed is 0.5 × 25 = 12.5.
					float progress = currentStateTime / convertBackWaitTime;
					MathHelp.RandVector2(shakePos, CalnoLioBase.Rand, progress * shakeDist);
				}


				if (currentStateTime >= convertBackWaitTime) {
					ConvertToPillBug();
				}

				break;
			case STATE_SPIT:
				if (currentStateTime > lastSpitterTime) {
					lastSpitterObj = null;
				}
				if (currentStateTime > spitFlyFastTime) {
					SetState(STATE_IDLE);
				}
				// Spit speed is capped at bigSpitSpeed plus spitterSpeed.
				if (currSpeed > BallObj.bigSpitSpeed + spitterSpeed) {
					currSpeed = BallObj.bigSpitSpeed + spitterSpeed;
					vel.normalize();
					vel.multiply(currSpeed);
				}
				break;
			case STATE_IDLE:
				// Above flySpeed, idle balls slow down and are capped at bigSpitSpeed; below it
				// the speed is left unchanged.
				if (currSpeed > flySpeed) {
					currSpeed = MathHelp.Decel(currSpeed, step, kf);
					if (currSpeed > BallObj.bigSpitSpeed) {
						currSpeed = BallObj.bigSpitSpeed;
					}
					vel.normalize();
					vel.multiply(currSpeed);
				}
				WatchBounds();
				break;
			}
			// Collision bounds follow the new position after the move and any speed changes.
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents();
		}
		base.Update(frameTime);
	}

	public override void Draw()
	{
		// pos is offset by the shake only for drawing and then restored from kh, so kh equals pos
		// when Draw returns.
		kh.set(pos);
		if (!MidGame.staticMidGame.frameTime.Paused()) {
		    pos.add(shakePos);
		}
		base.Draw();
		pos.set(kh);
	}
}

public sealed class BowlingPillBugPin : BallObj
{
	private const int STATE_IDLE = 0;

	private const int STATE_SPIT = 1;

	private const int STATE_DELETED = 10;

	/// <summary>
	/// Collision is turned off while spitting and comes back after this time.
	/// </summary>
	private static float lastSpitterTime = 10;

	private static float spitFlyFastTime = 200;

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private DelayTimer smokeTimer = new DelayTimer(100);
	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	public float playSpeed = 1f;

	public const int objMax = 50;

	private static BowlingPillBugPin[] objList;

	private static BowlingPillBugPin[] objListGame;

	private static BowlingPillBugPin[] objListEditor;

	private static int nextAnimFrame;

	private float spitSpeed = 0.6f;

	private static float spinSpeed = 0.1f;

	private float decelMag = 0.001f;

	/// <summary>
	/// Second, weaker deceleration, applied once an idle pin has been around longer than
	/// slowDownTime.
	/// </summary>
	private float decelSlowMag = 1e-05f;

	/// <summary>
	/// Idle time after which the pin flashes and turns into a PillBugOnFoot.
	/// </summary>
	private float dieTimeAfterFall = 2000;

	private static float ballScale = 2f;

	private Vec2 forwardVec = new Vec2(0);

	private static float slowDownTime = 300;

	public BowlingPillBugPin()
	{
		anims = new SpriteAnim[13];
		spriteAnimShared = new SpriteAnimShared[13];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = hitWidthHalf;
		hitWidthSquared = hitWidthHalf*hitWidthHalf;

		// ballScale is static, so each new pin sets the scale for all pins.
		ballScale = PillBugOnFoot.defaultScale;

		suctionBallMag = 0.5f;
		suckInSpeedMax = 0.2f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;

		classType = 841;

		ballMass = 3;

	}

	public override bool isCaptureable()
	{
		return false;
	}

	public override float GetMyBallScale()
	{
		return ballScale;
	}

	/// <summary>
	/// Every state change turns collision back on, clears lastSpitterObj and restarts the state
	/// timer; only STATE_SPIT turns collision off again.
	/// </summary>
	public override void SetState(int newState)
	{
		CollOn(true);
		lastSpitterObj = null;
		currentState = newState;
		currentStateTime = 0;
		if (specialAttribute == 0) {
			PlayAnim(0, playSpeed);
		}
		switch (currentState)
		{
		case STATE_IDLE:
		    break;
		case STATE_SPIT:
		    CollOn(false);
		    break;
		}
	}

	/// <summary>
	/// Both pools are built once. Every call marks all slots in both deleted, and objList is left
	/// on the editor pool until LaunchObj picks the pool again.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objListGame == null)
		{
			objListGame = new BowlingPillBugPin[50];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new BowlingPillBugPin();
				objListGame[i].LoadContent();
			}
			objListEditor = new BowlingPillBugPin[50];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new BowlingPillBugPin();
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

	public override void LoadContent()
	{
		cellWidth = 32;
		cellHeight = 32;
		int ind = 0;
		
		anims[ind] = new SpriteAnim(spriteAnimShared[ind], ind, true, spriteSheet, cellWidth, cellHeight, 0, new Point(19*32, 29*32), 1, animTimePerFrame);

		PlayAnim(0, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}

	/// <summary>
	/// Picks the editor or game pool, then tracks the slot with the largest currentStateTime while
	/// it searches for the first deleted slot the level accepts. Only when no slot is deleted at
	/// all is the oldest one flashed, converted to a pill bug and reused. For example, with times
	/// 50, 300 and 120 and no free slot, slot 1 is recycled. Returns null if deleted slots exist
	/// but the level rejects them all.
	/// </summary>
	public static BowlingPillBugPin LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		}
		else {
			objList = objListGame;
		}

		bool foundDeleted = false;
		float oldestTime = 0;
		int oldestBall = -1;

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].currentStateTime > oldestTime) {
				oldestTime = objList[i].currentStateTime;
				oldestBall = i;
			}
			if (objList[i].Deleted())
			{
				foundDeleted = true;
				if (MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0)
				{
					objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
					return objList[i];
				}
			}
		}

		if (!foundDeleted && oldestBall > -1) {
			objList[oldestBall].MakeFlash();
			objList[oldestBall].SpawnAndDelete();
			if (MidGame.CurrentLevel().GetNewBallObj(objList[oldestBall]) >= 0)
			{
				objList[oldestBall].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
		        return objList[oldestBall];
			}
		}

		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj)
	{
		specialAttribute = 45;
		pos.set(spawnPosX, spawnPosY);
		Spawn();
		partType = -1;
		// Each spawn takes the shared spawn angle and moves it on by spawnAngleAddBall, so
		// successive pins start at different angles.
		angle = WallSpaceBreakBlock.spawnAngle;
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;

		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;

		// A zero direction spawns the pin at rest in STATE_IDLE; otherwise the speed is spitSpeed
		// (0.6) or flySpeed.
		if (newDirX == 0 && newDirY == 0) {
			vel.set(0);
			SetState(STATE_IDLE);
		}
		else {
			vel.x = newDirX;
			vel.y = newDirY;
			vel.normalize();
			if (spit) {
				vel.multiply(spitSpeed);
				SetState(STATE_SPIT);
			}
			else {
				vel.multiply(flySpeed);
				SetState(STATE_IDLE);
			}
		}
		// Seeds the previous position and velocity so the stuck-inside handling in HitWallBounce
		// has values to fall back on.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
	}

	/// <summary>
	/// Builds an animation from a row/column range and stores its sharedData back into
	/// spriteAnimShared.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool CanBeEaten(Player newEaterPlayer)
	{
		return false;
	}

	/// <summary>
	/// Eating never succeeds normally; the pin turns into a stunned PillBugOnFoot and is reported
	/// as eaten.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		SpawnAndDelete();
		return true;
	}

	public override void HitWallBounce(CollHit collHit)
	{
		// Pins with specialAttribute 4 don't bounce; HitPlayerCheck is called with null instead.
		if (specialAttribute != 4)
		{
			// Only the first wall hit in a frame bounces; any later hit that frame just puts the
			// pin back at kh.
			if (!hadWallCollision)
			{
				if (collHit.startInside)
				{
					// The first start-inside hit with no player collision reflects the velocity
					// from the old position. A repeated one restores the old position and the
					// velocity from before the move.
					if ((stuckInsideSameCount == 0) && (!hadPlayerCollision))
					{
						stuckInsideSameCount += 1;
						pos.set(kh);
						MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
					}
					else { 
						pos.set(kh);
						vel.set(oldVel);
					}
				}
				else
				{
					PigGameObj.pushVec.set(collHit.pos);
					PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
					pos.add(PigGameObj.pushVec);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
					// After the push-back and reflection, the pin is moved one normal length
					// further so it ends clear of the wall.
					pos.add(collHit.normal);
				}
			}
			else
			{
				pos.set(kh);
			}
		}
		else
		{
			HitPlayerCheck(null);
		}
		UpdateCollExtents();
		hadWallCollision = true;
	}

	public void SpawnAndDelete()
	{
		// The pill bug is stunned as it spawns, and then the pin is removed.
		PillBugOnFoot.LaunchObj(pos).StunMeBasic();
		SetDeleted();
	}

	/// <summary>
	/// Moving to STATE_DELETED first resets currentStateTime to 0, so deleted slots never look
	/// oldest to LaunchObj.
	/// </summary>
	public override void SetDeleted()
	{
		SetState(STATE_DELETED);
		base.SetDeleted();
	}

	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
	    SpawnAndDelete();
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;

		currSpeed = 0;

		// Pins also move on menu screens. When they don't move, currSpeed stays 0, so the speed
		// limits below do nothing.
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU) {
			currSpeed = vel.length();
			currentStateTime += step;
			if (currSpeed > 0.01f && kl == 0) {
				trailChunkTimer.update(step);
				if (trailChunkTimer.isReady()) {
					trailChunkTimer.reset();
				}
			}

			// The stuck count lasts only while wall hits keep coming; kh and oldVel are only
			// updated while the pin is not stuck, so they keep the last position outside the wall.
			if (!hadWallCollision) {
				stuckInsideSameCount = 0;
			}
			if (stuckInsideSameCount == 0) {
				if (!hadWallCollision) {
					kh.set(pos);
				}
				oldVel.set(vel);
			}
			hadWallCollision = false;
			hadPlayerCollision = false;
			pos.add(step*vel.x, step*vel.y);
		}
		angle += step * spinSpeed;
		switch (currentState) {
		case STATE_SPIT:
			if (currentStateTime > lastSpitterTime) {
				lastSpitterObj = null;
				CollOn(true);
			}
			if (currentStateTime > spitFlyFastTime) {
				SetState(STATE_IDLE);
			}
			if (currSpeed > BallObj.bigSpitSpeed) {
				currSpeed = BallObj.bigSpitSpeed;
				vel.normalize();
				vel.multiply(currSpeed);
			}
			break;
		case STATE_IDLE:
			if (currSpeed > flySpeed) {
				currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
				if (currSpeed > BallObj.bigSpitSpeed) {
					currSpeed = BallObj.bigSpitSpeed;
				}
				vel.normalize();
				vel.multiply(currSpeed);
			}

			// After slowDownTime (300), idle pins also decelerate by decelSlowMag. After
			// dieTimeAfterFall (2000) they flash and turn into pill bugs.
			if (currentStateTime > slowDownTime && currSpeed > 0) {
				currSpeed = MathHelp.Decel(currSpeed, step, decelSlowMag);
				if (currSpeed > BallObj.bigSpitSpeed) {
					currSpeed = BallObj.bigSpitSpeed;
				}
				vel.normalize();
				vel.multiply(currSpeed);
			}

			if (currentStateTime > dieTimeAfterFall) {
				MakeFlash();
				SpawnAndDelete();
			}

			WatchBounds();
			break;
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		// Collision extents ignore the spin angle.
		UpdateCollExtentsNoAngle();
		base.Update(frameTime);
	}
}
