/// <summary>
/// A pooled ball that can be launched either at rest or moving, then moves by its velocity each
/// frame and spins, unless it is pinned to another object at a scaled offset. StaticLoad builds two
/// fixed pools of 50 instances, one for the game and one for the editor, and marks every slot
/// deleted. LaunchObj picks a pool from PigGameBase.editorActive and hands a slot to Launch, which
/// resets per-shot state and picks a state from the direction and the spit flag. Update applies the
/// per-state speed rules, follows attachObj, and runs an optional self-delete countdown. Most
/// collision callbacks end in SetDeleted or FlashDelete.
/// </summary>
public sealed class ChiliBall : BallObj {
	
	private const int STATE_IDLE = 0;
	private const int STATE_SPIT = 1;
	private const int STATE_DELETED = 10;

	private const int ANIMS_WASABI = 0;
	private const int ANIMS_PEPPER = 1;
	private const int ANIMS_MAX = 2;

	/// <summary>
	/// Times below are measured in the same units as the scaled frame step that Update adds to
	/// currentStateTime each frame.
	/// </summary>
	private static float lastSpitterTime = 10f;
	private static float spitFlyFastTime = 800f;
	private static float spinSpeed = 0.1f;
	private static float ballScale = 2f;
	/// <summary>
	/// Once idle time passes this value, Update applies the slower decelSlowMag decay on every
	/// frame.
	/// </summary>
	private static float slowDownTime = 2000f;
	/// <summary>
	/// Countdown length loaded by SetDieAfterSpawnTimer; when it runs out, Update calls
	/// FlashDelete.
	/// </summary>
	private static float dieAfterSpawnMaxTime = 15000f;

	private bool isPepper;

	private PigGameObj lastAttachObj;
	private PigGameObj attachObj;
	private Vec2 attachPos = new Vec2();

	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;

	private DelayTimer smokeTimer = new DelayTimer(100f);
	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	public const int objMax = 50;
	private static ChiliBall[] objList;
	private static ChiliBall[] objListGame;
	private static ChiliBall[] objListEditor;
	private static int nextAnimFrame;
	public float playSpeed = 1f;
	private float spitSpeed = 0.6f;
	private float decelMag = 0.0003f;
	private float decelSlowMag = 1E-05f;
	private Vec2 forwardVec = new Vec2(0f);
	private float dieAfterSpawnTimer;
	
	public ChiliBall() {		
		suckableBall = true;
		// ballScale is static, so on a tablet every constructor call rewrites it for all ChiliBall
		// instances.
		if(MidGame.IsTablet()){
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		anims = new SpriteAnim[2];
		spriteAnimShared = new SpriteAnimShared[2];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 21f;
		hitHeightHalf = hitWidthHalf;
		// With a half width of 21, the squared hit radius is 441.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0.5f;
		suckInSpeedMax = 0.2f;
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		classType = 853;
	}
	
	public override float GetMyBallScale() {
		if(currentState == STATE_CAPTURED && specialOwnerObj != null){
			return ballScale * capturedScaleMod;
		}
		return ballScale;
	}
	
	public override void SetState(int newState) {
		// Every state change first turns collision back on and clears the spitter; only STATE_SPIT
		// then switches collision off again. Because of this, Launch must set lastSpitterObj after
		// calling SetState.
		CollOn(true);
		lastSpitterObj = null;
		base.SetState(newState);
		switch(currentState){
			case STATE_IDLE: {
				break;
			}
			case STATE_SPIT: {
				CollOn(false);
				break;
			}
		}
	}

	public static void StaticLoad() {
		if(spriteSheet == null){
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if(objListGame == null){
			objListGame = new ChiliBall[objMax];
			for(int i = 0; i < objListGame.Length; i++){
				objListGame[i] = new ChiliBall();
				objListGame[i].LoadContent();
			}
			objListEditor = new ChiliBall[objMax];
			for(int i = 0; i < objListEditor.Length; i++){
				objListEditor[i] = new ChiliBall();
				objListEditor[i].LoadContent();
			}
		}
		// Both pools start fully deleted, so every slot is free for LaunchObj. The last assignment
		// leaves objList on the editor pool until LaunchObj picks a pool again.
		objList = objListGame;
		for(int i = 0; i < objList.Length; i++){
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for(int i = 0; i < objList.Length; i++){
			objList[i].SetDeleted();
		}
	}
	
	public override void LoadContent() {
		int cwidth = 16;
		InitAnim(ANIMS_WASABI, true, cwidth, cwidth, new Point(9, 10), 4);
		InitAnim(ANIMS_PEPPER, true, cwidth, cwidth, new Point(12, 9), 2);
		PlayAnim(ANIMS_WASABI, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
		// Update also sets this same red colour on every frame.
		color = new UnityEngine.Color(1f, 0f, 0f, 1f);
	}
	
	public static ChiliBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj) {
		if(PigGameBase.editorActive){
			objList = objListEditor;
		}else{
			objList = objListGame;
		}
		// The flag becomes true as soon as any deleted slot is seen, even if the level then
		// refuses that slot. In that case no recycling happens and null is returned.
		bool isFullActiveList = false;
		float oldestStateTime = 0f;
		int oldestStateTimeIndex = -1;
		for(int i = 0; i < objList.Length; i++){
			// A strict greater-than starting from 0 tracks the slot that has been in its state the
			// longest. With times 100, 300 and 200 the index ends at 1; if every time is 0, it
			// stays at -1.
			if(objList[i].currentStateTime > oldestStateTime){
				oldestStateTime = objList[i].currentStateTime;
				oldestStateTimeIndex	= i;
			}
			if(objList[i].Deleted()){
				isFullActiveList = true;
				if(MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0){
					objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
					return objList[i];
				}
			}
		}
		// Runs only when no slot was deleted: the longest-lived ball is flashed away and its slot
		// is reused for the new launch.
		if(!isFullActiveList && oldestStateTimeIndex > -1){
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(objList[oldestStateTimeIndex].pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 3f;
			FlashObj.LaunchGroupSpread(1);
			objList[oldestStateTimeIndex].SetDeleted();
			if(MidGame.CurrentLevel().GetNewBallObj(objList[oldestStateTimeIndex]) >= 0){
				objList[oldestStateTimeIndex].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpecialAttr, newSpitterObj);
				return objList[oldestStateTimeIndex];
			}
		}
		return null;
	}
	
	public void SetDieAfterSpawnTimer() {
		dieAfterSpawnTimer = dieAfterSpawnMaxTime;
	}

	/// <summary>
	/// Launch resets isPepper and the animation, so this must be called after Launch. Stopping the
	/// animation freezes it on the random frame, and Update neither spins a pepper ball nor emits a
	/// trail for it.
	/// </summary>
	public void SetAsPepper() {
		isPepper = true;
		PlayAnim(ANIMS_PEPPER, playSpeed);
		RandomizeAnimFrame();
		StopAnim();
	}
	
	public void SetAttach(Vec2 newAttachPos, PigGameObj newAttachObj) {
		attachObj = newAttachObj;
		lastAttachObj = attachObj;
		attachPos.set(newAttachPos);
		// Random.Next(50) gives a whole-number angle from 0 to 49.
		angle = (float)CalnoLioBase.Rand.Next(50);
	}
	
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, int newSpecialAttr, PigGameObj newSpitterObj) {
		// Launch clears isPepper and dieAfterSpawnTimer, so any pepper or timed-death setup must
		// be applied after it returns.
		specialAttribute = 49;
		isPepper = false;
		PlayAnim(ANIMS_WASABI, playSpeed);
		dieAfterSpawnTimer = 0f;
		pos.set(spawnPosX, spawnPosY);
		Spawn();
		partType = -1;
		// The shared spawn angle moves forward on each launch, so balls spawned one after another
		// start at different rotations.
		angle = WallSpaceBreakBlock.spawnAngle;
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		// A zero direction gives a stationary idle ball. Any other direction is normalized first
		// and then scaled: direction (3,4) becomes (0.6,0.8), and a spit scales it by 0.6 to
		// (0.36,0.48).
		if(newDirX == 0f && newDirY == 0f){
			vel.set(0f);
			SetState(STATE_IDLE);
		}else{
			vel.x = newDirX;
			vel.y = newDirY;
			vel.normalize();
			if(spit){
				vel.multiply(spitSpeed);
				SetState(STATE_SPIT);
			}else{
				vel.multiply(flySpeed);
				SetState(STATE_IDLE);
			}
		}
		// kh and oldVel are seeded here so that a wall hit on the first frame has a valid position
		// and velocity to restore.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		// nextAnimFrame is shared by all ChiliBall instances and wraps at the frame count, so
		// balls launched one after another start on successive frames.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if(nextAnimFrame >= currentAnim.NumFrames()){
			nextAnimFrame = 0;
		}
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
	}
	
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}
	
	public override bool EatenByPig(Player newEaterPlayer) {
		SetDeleted();
		return true;
	}

	public override bool HitPlayerCheck(Player player) {
		return false;
	}
	
	public override void HitWallBounce(CollHit collHit) {
		// Only the first wall hit in a frame moves or reflects the ball; later hits in the same
		// frame just restore the saved position. Update clears hadWallCollision each frame.
		if(hadWallCollision == false){
			if(collHit.startInside){
				// When the ball starts a frame inside a wall, the first time it is restored and
				// reflected. After that it is put back to its saved position and velocity until a
				// frame ends with no wall hit.
				if(stuckInsideSameCount == 0 && hadPlayerCollision == false){
					stuckInsideSameCount++;
					pos.set(kh);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				}else{
					pos.set(kh);
					vel.set(oldVel);
				}
			}else{
				// Pushes the ball back by the offset from the line end to the contact point,
				// reflects the velocity, then steps one normal length off the surface.
				PigGameObj.pushVec.set(collHit.pos);
				PigGameObj.pushVec.subtract(PigGameObj.lineEndPos);
				pos.add(PigGameObj.pushVec);
				MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				pos.add(collHit.normal);
			}
		}else{
			pos.set(kh);
		}
		UpdateCollExtents();
		hadWallCollision = true;
	}
	
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer) {
		FlashDelete();
	}

	public override void BallHit(BallObj otherBallObj) {
		base.BallHit(otherBallObj);
		if(otherBallObj.specialAttribute == 48) {
			FlashDelete();
		}
	}

	public override void SetDeleted() {
		base.SetDeleted();
		// Attachment references are cleared so a recycled slot never follows its previous owner.
		attachObj = null;
		lastAttachObj = null;
		SetState(STATE_DELETED);	
	}

	private void FlashDelete() {
		// The effect pack is a shared static, so it is cleared before filling to drop fields set
		// by earlier users.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FlashObj.LaunchGroupSpread(1);
		SetDeleted();
	}
	
	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint) {
		SetDeleted();
	}
	
	public override void Update(FrameTime frameTime) {
		// Movement, state timers and the trail run only while gameplay is running or in menu mode.
		// Spin, state rules, attachment and the death countdown run on every frame.
		float step = frameTime.GetStep() * lm;
		color = new UnityEngine.Color(1f, 0f, 0f, 1f);
		currSpeed = 0f;
		if(MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU){
			if(attachObj == null){
				currSpeed = vel.length();
			}else{
				// An attached ball has its velocity zeroed, so currSpeed stays 0 and no trail is
				// emitted.
				vel.set(0f);
			}
			currentStateTime += step;
			if(currSpeed > 0.01f && kl == 0f && isPepper == false){
				trailChunkTimer.update(step);
				if(trailChunkTimer.isReady()){
					trailChunkTimer.reset();
					if(MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME){	
						FxInfoPack.staticPack.Clear();
						FxInfoPack.staticPack.startPos.set(pos);
						FxInfoPack.staticPack.speedAdd = 0.01f;
						FxInfoPack.staticPack.speedMin = 0.005f;
						FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
						FxInfoPack.staticPack.launchAngle = angle;
						FxInfoPack.staticPack.newIdleAnimIndex = 12;
						FxInfoPack.staticPack.fxType = 6;
						FxInfoPack.staticPack.newAlpha = 0.35f;
						FxInfoPack.staticPack.startScale = scale.x;
						FxInfoPack.staticPack.endScale = 0.5f * scale.x;
						FxInfoPack.staticPack.lifetime = 400f;
						FxDecalsGeneral.LaunchNew();
					}
				}
			}
			if(hadWallCollision == false){
				stuckInsideSameCount = 0;
			}
			// kh is saved only on frames with no wall hit and not stuck, so HitWallBounce always
			// restores a position that was outside walls.
			if(stuckInsideSameCount == 0){
				if(hadWallCollision == false){
					kh.set(pos);
				}
				oldVel.set(vel);
			}
			hadWallCollision = false;
			hadPlayerCollision = false;
			pos.add(step * vel.x, step * vel.y);
		}
		if(isPepper == false){
			angle += step * spinSpeed;
		}
		if(attachObj == null){
			switch(currentState){
				case STATE_SPIT: {
					// After 10 units the spitter is forgotten and collision turns back on. At 800
					// the ball turns idle, and while in spit state its speed is capped at
					// BallObj.bigSpitSpeed.
					if(currentStateTime > lastSpitterTime){
						lastSpitterObj = null;
						CollOn(true);
					}
					if(currentStateTime > spitFlyFastTime){
						SetState(STATE_IDLE);
					}
					if(currSpeed > BallObj.bigSpitSpeed){
						currSpeed = BallObj.bigSpitSpeed;
						vel.normalize();
						vel.multiply(currSpeed);
					}
					break;
				}
				case STATE_IDLE: {
					// Above flySpeed, speed decays at decelMag; after slowDownTime any remaining
					// speed decays further at decelSlowMag, and both results are capped at
					// bigSpitSpeed.
					if(currSpeed > flySpeed){
						currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
						if(currSpeed > BallObj.bigSpitSpeed){
							currSpeed = BallObj.bigSpitSpeed;
						}
						vel.normalize();
						vel.multiply(currSpeed);
					}
					if(currentStateTime > slowDownTime && currSpeed > 0f){
						currSpeed = MathHelp.Decel(currSpeed, step, decelSlowMag);
						if(currSpeed > BallObj.bigSpitSpeed){
							currSpeed = BallObj.bigSpitSpeed;
						}
						vel.normalize();
						vel.multiply(currSpeed);
					}
					WatchBounds();
					break;
				}
			}
		}
		if(attachObj != null){
			// An attached ball sits at its offset scaled by the owner's scale and added to the
			// owner's position. For example, offset (10,0), scale 2 and owner at (100,100) give
			// (120,100).
			PigGameObj.scrapVec1.set(attachPos);
			PigGameObj.scrapVec1.multiply(attachObj.scale);
			PigGameObj.scrapVec1.add(attachObj.pos);
			pos.set(PigGameObj.scrapVec1);
		}
		// Only positive values count down, so a ball launched with a timer of 0 never
		// self-deletes.
		if(dieAfterSpawnTimer > 0f){
			dieAfterSpawnTimer -= step;
			if(dieAfterSpawnTimer <= 0f){
				FlashDelete();
			}
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtentsNoAngle();
		base.Update(frameTime);
	}
}
