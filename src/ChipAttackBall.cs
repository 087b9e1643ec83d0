/// <summary>
/// A pooled homing projectile that flies at a fixed speed while steering toward a target, then
/// heads back to its owning NachoHead, reports the return, and deletes itself. StaticLoad builds
/// two pools of 30 instances, one for the game and one for the editor, and marks them deleted;
/// LaunchObj takes the first deleted slot the level accepts and returns null otherwise. Launch
/// always starts the spit state; SetSpitChip records the owner head, player and tooth index used
/// when the chip returns. Update adds accVec into the velocity, then renormalizes speed to
/// newMaxSpeed, so the acceleration only turns the direction. It also drives a looping spin sound
/// and switches to the return state on timeout or on a player hit.
/// </summary>
public sealed class ChipAttackBall : BallObj {
	
	// States
	private const int STATE_IDLE = 0;
	private const int STATE_SPIT = 1;
	private const int STATE_RETURN_TO_SPITTER = 2;
	private const int STATE_DELETED = 10;

	private static float spitSpeed = 0.4f;
	private static float lastSpitterTime = 300f;
	private static float spitFlyFastTime = 7000f;
	private static float spinSpeedOrig = 1.8f;
	private static float ballScale = 3f;
	private static float slowDownTime = 2000f;
	/// <summary>
	/// Steering strength toward the target in spit state; the return state uses ten times this
	/// value, 0.008.
	/// </summary>
	private static float accMag = 0.0008f;
		
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;

	private PigGameObj moveTargetObj;
	
	public const int objMax = 30;
	private static ChipAttackBall[] objList;
	private static ChipAttackBall[] objListGame;
	private static ChipAttackBall[] objListEditor;
	private static int nextAnimFrame;
	private Player attackPlayer;
	private NachoHead nachoHeadOwner;
	private int toothIndex;
	/// <summary>
	/// A value of 0 means no looping sound is playing. Every stop path resets it to 0, so a new
	/// loop can start.
	/// </summary>
	private long loopSoundId;
	public float playSpeed = 1f;
	
	private DelayTimer trailChunkTimer = new DelayTimer(50f);	
	private float decelMag = 0.0003f;
	private float decelSlowMag = 1E-05f;
	private float spinSpeed = 1.8f;
	private Vec2 forwardVec = new Vec2(0f);
	private Vec2 accVec = new Vec2();
	
	public ChipAttackBall() {		
		suckableBall = true;
		anims = new SpriteAnim[13];
		spriteAnimShared = new SpriteAnimShared[13];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 30f;
		hitHeightHalf = hitWidthHalf;
		// With a half width of 30, the squared hit radius is 900.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		getSuckInSpeedMax(suctionBallMag);
		classType = 847;
		attackDamageType = 1;
	}
	
	public override float GetMyBallScale() {
		if(currentState == STATE_CAPTURED && specialOwnerObj != null){
			return ballScale * capturedScaleMod;
		}
		return ballScale;
	}

	public override void onPause() {
		if(loopSoundId != 0L){
			StopSound(loopSoundId);
			loopSoundId = 0L;
		}
	}
	
	/// <summary>
	/// Called only from the spit state. The first call starts the loop at volume 0; later calls set
	/// the volume from camera distance and the pitch to 0.5 plus 0.4 times the fraction of
	/// newMaxSpeed, so 0.9 at full speed and 0.5 when stopped.
	/// </summary>
	private void UpdateSpinSound() {
		if(PigGameBase.staticGame.LevelGameplayRunning()){
			if(loopSoundId != 0L){
				// active, so update volume
				float volFromCamera = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				MidGame.soundManager.setSoundVolume(MidGame.CHIP_SPIN_SOUND, loopSoundId, soundFullVolumeMod * volFromCamera);
				float percentage = currSpeed / newMaxSpeed;
				float newPitch = percentage * 0.4f + 0.5f;
				MidGame.soundManager.setSoundPitch(MidGame.CHIP_SPIN_SOUND, loopSoundId, newPitch);
			}else{
				// start
				loopSoundId = PlaySoundLooped(MidGame.CHIP_SPIN_SOUND);
				MidGame.soundManager.setSoundVolume(MidGame.CHIP_SPIN_SOUND, loopSoundId, 0f);
			}
		}else{
			if(loopSoundId != 0L){
				// not active, so stop
				StopSound(loopSoundId);
				loopSoundId = 0L;
			}
		}
	}
	
	public override void SetState(int newState) {
		// Leaving the spit state stops the spin loop, because UpdateSpinSound is no longer called
		// to stop it.
		if(currentState == STATE_SPIT && newState != STATE_SPIT){
			if(loopSoundId != 0L){
				StopSound(loopSoundId);
				loopSoundId = 0L;
			}
		}
		// Collision is turned on by default for every state; the return and spit states switch it
		// off again. Because SetState also clears the spitter, Launch must assign lastSpitterObj
		// after calling it.
		CollOn(true);
		lastSpitterObj = null;
		base.SetState(newState);
		Alpha(1f);
		if(specialAttribute == 0){
			PlayAnim(0, playSpeed);
		}
		// A returning chip is drawn at half alpha and passes through everything.
		if(currentState == STATE_RETURN_TO_SPITTER){
			Alpha(0.5f);
			CollOn(false);
		}
		if(currentState == STATE_SPIT){
			CollOn(false);
		}
	}

	public static void StaticLoad() {
		if(spriteSheet == null){
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if(objListGame == null){
			objListGame = new ChipAttackBall[objMax];
			for(int i = 0; i < objListGame.Length; i++){
				objListGame[i] = new ChipAttackBall();
				objListGame[i].LoadContent();
			}
			objListEditor = new ChipAttackBall[objMax];
			for(int i = 0; i < objListEditor.Length; i++){
				objListEditor[i] = new ChipAttackBall();
				objListEditor[i].LoadContent();
			}
		}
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
		int anim = 0;
		// This 48-pixel cell size replaces the constructor's 32 before the single-frame animation
		// is built.
		cellWidth = 48;
		cellHeight = 48;
		anims[anim] = new SpriteAnim(spriteAnimShared[anim], anim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1376, 1248), 1, animTimePerFrame);
		PlayAnim(0, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}
	
	public static ChipAttackBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj, PigGameObj newAttackTarget) {
		if(PigGameBase.editorActive){
			objList = objListEditor;
		}else{
			objList = objListGame;
		}
		// There is no recycling: when every slot is active or the level refuses all free slots,
		// null is returned.
		for(int i = 0; i < objList.Length; i++){
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0){
				objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpitterObj, newAttackTarget);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj, PigGameObj newAttackTarget) {
		specialAttribute = 8;
		pos.set(spawnPosX, spawnPosY);		
		Spawn();
		moveTargetObj = newAttackTarget;
		partType = -1;
		angle = WallSpaceBreakBlock.spawnAngle;
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		accVec.set(0f);
		vel.x = newDirX;
		vel.y = newDirY;
		vel.normalize();
		// Flight speed is fixed at 70% of BallObj.bigSpitSpeed; Update renormalizes to this value
		// in the spit and return states.
		newMaxSpeed = BallObj.bigSpitSpeed * 0.7f;
		// Restores the spin that the return state sets to zero on the previous use of this slot.
		spinSpeed = spinSpeedOrig;
		// The chip enters STATE_SPIT in every case, and the normalized direction is then scaled to
		// newMaxSpeed.
		SetState(STATE_SPIT);
		movingFromSpawn = true;
		vel.multiply(newMaxSpeed);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if(nextAnimFrame >= currentAnim.NumFrames()){
			nextAnimFrame = 0;
		}
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
	}
	
	public void SetSpitChip(Player newPlayer, NachoHead newNachoHead, int newToothIndex) {
		attackPlayer = newPlayer;
		nachoHeadOwner = newNachoHead;
		toothIndex = newToothIndex;
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer) {
		SetDeleted();
		return true;
	}
	
	public override bool DamageHit(DamageInfo damageInfo) {
		return false;
	}

	public override void BallHit(BallObj otherBallObj) {
		base.BallHit(otherBallObj);
		movingFromSpawn = false;
	}

	public override bool HitPlayerCheck(Player player) {
		if(player != null){
			player.OutsideDamage();
		}
		movingFromSpawn = false;
		// Touching a player damages them and sends the chip back to its owner. The return value of
		// false is kept in every case.
		if(currentState != STATE_RETURN_TO_SPITTER){
			SetState(STATE_RETURN_TO_SPITTER);
		}
		return false;
	}
	
	public override void HitWallBounce(CollHit collHit) {
		// When specialAttribute is 4, hitting a wall sends the chip back through HitPlayerCheck
		// with no player instead of bouncing. Launch sets the attribute to 8, so bouncing is the
		// default.
		if(specialAttribute != 4){
			if(hadWallCollision == false){
				if(collHit.startInside){
					// The first frame that starts inside a wall restores and reflects the chip;
					// after that it is put back to its saved position and velocity until a frame
					// ends with no wall hit.
					if(stuckInsideSameCount == 0 && hadPlayerCollision == false){
						stuckInsideSameCount++;
						pos.set(kh);
						MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
					}else{
						pos.set(kh);
						vel.set(oldVel);
					}
				}else{
					// Pushes the chip back by the offset from the line end to the contact point,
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
		}else{
			HitPlayerCheck(null);
		}
		UpdateCollExtents();
		hadWallCollision = true;
	}

	public override void SetDeleted() {
		base.SetDeleted();
		moveTargetObj = null;
		attackPlayer = null;
		nachoHeadOwner = null;
		// The loop sound is stopped so a pooled slot does not keep playing after it is deleted.
		if(loopSoundId != 0L){
			StopSound(loopSoundId);
			loopSoundId = 0L;
		}
		SetState(STATE_DELETED);	
	}
	
	public override bool NeedsJumpingDraw() {
		return true;
	}
	
	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint) {
	}
	
	public override void Update(FrameTime frameTime) {
		float step = frameTime.GetStep() * lm;
		// Spin runs even while gameplay is paused; position, velocity and state time advance only
		// during gameplay or menu mode.
		angle += step * spinSpeed;
		currSpeed = 0f;
		if(MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU){
			currSpeed = vel.length();
			currentStateTime += step;
			if(hadWallCollision == false){
				stuckInsideSameCount = 0;
			}
			if(stuckInsideSameCount == 0){
				if(hadWallCollision == false){
					kh.set(pos);
				}
				oldVel.set(vel);
			}
			hadWallCollision = false;
			hadPlayerCollision = false;
			// Uses the accVec computed in the previous frame's state step. For example, velocity
			// (0.5,0) with accVec (0,0.0008) and a step of 16 becomes (0.5,0.0128) before the
			// state step renormalizes its length.
			PigGameObj.scrapVec1.set(accVec);
			PigGameObj.scrapVec1.multiply(step);
			vel.add(PigGameObj.scrapVec1);
			pos.add(step * vel.x, step * vel.y);
			if(currSpeed > 0.01f && kl == 0f){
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
						FxInfoPack.staticPack.newIdleAnimIndex = 27;
						FxInfoPack.staticPack.fxType = 6;
						FxInfoPack.staticPack.newAlpha = 0.35f;
						FxInfoPack.staticPack.startScale = scale.x;
						FxInfoPack.staticPack.endScale = 0.5f * scale.x;
						FxInfoPack.staticPack.lifetime = 400f;
						FxDecalsGeneral.LaunchNew();
					}
				}
			}
		}
		switch(currentState){
			case STATE_SPIT: {
				UpdateSpinSound();
				// Without a target, accVec keeps its last value, which Launch sets to zero, so the
				// chip flies straight.
				if(moveTargetObj != null){
					PigGameObj.scrapVec1.set(moveTargetObj.pos);
					PigGameObj.scrapVec1.subtract(pos);
					PigGameObj.scrapVec1.normalize();
					accVec.set(PigGameObj.scrapVec1);
					accVec.multiply(accMag);
				}
				if(vel.isZero() == false){
					vel.normalize();
					vel.multiply(newMaxSpeed);
					currSpeed = newMaxSpeed;
				}
				// After 300 units the spitter is forgotten and collision turns back on; after 7000
				// the chip turns back toward its owner.
				if(lastSpitterObj != null && currentStateTime > lastSpitterTime){
					lastSpitterObj = null;
					CollOn(true);
				}
				if(currentStateTime > spitFlyFastTime){
					SetState(STATE_RETURN_TO_SPITTER);
				}
				break;
			}
			case STATE_RETURN_TO_SPITTER: {
				spinSpeed = 0f;
				float dist = 0f;
				// Without an owner, dist stays 0, so the check below deletes the chip on its first
				// update in this state.
				if(nachoHeadOwner != null){
					PigGameObj.scrapVec1.set(nachoHeadOwner.pos);
					PigGameObj.scrapVec1.subtract(pos);
					dist = PigGameObj.scrapVec1.length();
					PigGameObj.scrapVec1.normalize();
					accVec.set(PigGameObj.scrapVec1);
					accVec.multiply(accMag * 10f);
				}
				if(vel.isZero() == false){
					vel.normalize();	
					vel.multiply(newMaxSpeed);
					currSpeed = newMaxSpeed;
				}
				// The chip is delivered when it is within 30 units of the owner or after 2000
				// units in this state, whichever comes first; the owner is told which tooth
				// returned before the chip is deleted.
				if(dist < 30f || currentStateTime > 2000f){
					if(nachoHeadOwner != null){
						nachoHeadOwner.AttackChipReturned(toothIndex);
					}
					SetDeleted();
				}
				break;
			}
			case STATE_IDLE: {
				// Launch never chooses this state; it applies only if a caller sets STATE_IDLE.
				// Above flySpeed the speed decays at decelMag, and after slowDownTime it also
				// decays at decelSlowMag once the chip is no longer moving from its spawn point.
				if(currSpeed > flySpeed){
					currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
					if(currSpeed > BallObj.bigSpitSpeed){
						currSpeed = BallObj.bigSpitSpeed;
					}
					vel.normalize();
					vel.multiply(currSpeed);
				}
				if(currentStateTime > slowDownTime && movingFromSpawn == false){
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
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		base.Update(frameTime);
	}
}
