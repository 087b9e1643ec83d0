/// <summary>
/// A pooled, homing beer stein thrown by a LederhosenBoss. LaunchObj claims a free slot from the
/// fixed pool that StaticLoad builds, and Launch resets the stein and starts it seeking the nearest
/// player or the first reachable, unbroken tap. Each frame, Update moves it, leaves trail decals
/// and runs its current state. A tap that accepts the stein holds it until FillComplete or until
/// the tap is deleted. After that, or after it hits a player or its seek time runs out, the stein
/// flies back to the boss. Near the boss it is recaptured; past explodeTime it either explodes or
/// drifts toward the boss. Effects pass their settings through the shared static FxInfoPack, and
/// steering passes results through PigGameObj.scrapVec1.
/// </summary>
public sealed class LederhosenBeerBall : BallGrabObj {
	/// <summary>
	/// State values for this class; STATE_CAPTURED comes from the base class.
	/// </summary>
	private const int STATE_FIRST_SEEK = 0;

	private const int STATE_RETURN_SEEK = 10;

	private const int STATE_SPAWNING = 11;

	/// <summary>
	/// Indices into anims; LoadContent builds each one from a single cell.
	/// </summary>
	private const int ANIMS_CLOSED = 0;

	private const int ANIMS_OPEN = 1;

	private const int ANIMS_OPEN_FULL = 2;

	/// <summary>
	/// Pool size; StaticLoad allocates the same count of 50.
	/// </summary>
	public const int objMax = 50;

	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	private static LederhosenBeerBall[] objList;

	private static float lastSpitterTime = 500f;

	private static float waitTime = 2000f;

	private static float spitFlyFastTime = 800f;

	/// <summary>
	/// Shared by every instance. Launch starts each stein on this frame and then advances it,
	/// wrapping at the current anim's frame count.
	/// </summary>
	private static int nextAnimFrame = 0;

	private static float spinSpeed = 0.1f;

	/// <summary>
	/// Static, so the tablet override in the constructor applies to every instance.
	/// </summary>
	private static float ballScale = 2f;

	/// <summary>
	/// Launch and SpitBall copy this into lifeTime. Update only counts lifeTime down while it is
	/// above zero, so a value of 0 means a stein is never removed by timeout.
	/// </summary>
	private static float beerBallLifetime = 0f;

	/// <summary>
	/// Homing acceleration per time unit. For example, a step of 16 adds 16 × 0.0005 = 0.008 to the
	/// speed toward the target.
	/// </summary>
	private static float acc = 0.0005f;

	/// <summary>
	/// Time allowed in STATE_FIRST_SEEK before Update sends the stein back to the boss.
	/// </summary>
	private static float firstSeekTime = 8000f;

	/// <summary>
	/// Until this much first-seek time has passed, BeerHitBoss ignores contact with the boss, so a
	/// freshly thrown stein is not caught at once.
	/// </summary>
	private static float minFirstSeekTime = 3000f;

	/// <summary>
	/// Offset used for the shadow sprite and for the foam start height.
	/// </summary>
	private static Vec2 shadowBeerOfs = new Vec2(0f, -20f);

	public float playSpeed = 1f;

	private float lifeTime;

	private bool respawnerVersion = true;

	private Vec2 forwardVec = new Vec2(0f);

	private Vec2 originalPos = new Vec2();

	private Vec2 originalVel = new Vec2(0f);

	/// <summary>
	/// Added to pos.y only while drawing and then subtracted again, so the sprite is drawn above
	/// the collision point.
	/// </summary>
	private float drawOfsY = -30f;

	public bool seekPlayer = true;

	private Vec2 seekTargetPos = new Vec2();

	/// <summary>
	/// Used by CheckAllTaps so its scan does not overwrite seekTargetPos, which UpdateSeeking
	/// relies on.
	/// </summary>
	private Vec2 tempSeekTargetPos = new Vec2();

	/// <summary>
	/// Return-seek time after which Update either explodes the stein or pulls it toward the boss.
	/// </summary>
	private float explodeTime = 10000f;

	/// <summary>
	/// Arrival radius, used both for taps and for the boss.
	/// </summary>
	private float hitTapDist = 50f;

	private DelayTimer trailChunkTimer = new DelayTimer(50f);

	private DelayTimer hitTimer = new DelayTimer(40f);

	private DelayTimer foamTimer = new DelayTimer(50f);

	private PigGameObj seekTargetObj;

	private DelayTimer spinFlipTimer = new DelayTimer(100f);

	private LederhosenBoss bossThrower;

	public bool beerIsFull;

	/// <summary>
	/// Round-robin cursor into LederhosenBeerTap.objList. It persists across frames and Launch
	/// resets it to 0.
	/// </summary>
	private int beerTapCheckIndex;

	/// <summary>
	/// Zero means no slide loop is playing; every path that stops the loop sets it back to 0.
	/// </summary>
	private long loopSoundId;

	public LederhosenBeerBall() {
		suckInSpeedMax = 0.2f;
		// Must be recomputed whenever suckInSpeedMax changes: 0.2 gives 0.04.
		suckInSpeedMaxSquared = suckInSpeedMax * suckInSpeedMax;
		if (MidGame.IsTablet()) {
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		anims = new SpriteAnim[13];
		spriteAnimShared = new SpriteAnimShared[13];
		cellWidth = 80;
		cellHeight = 112;
		hitWidthHalf = 70f;
		hitHeightHalf = hitWidthHalf;
		flySpeed = 0.4f;
		spitSpeed = 0.8f;
		suctionBallMag = 0f;
		classType = 825;
		doesFastDamage = true;
		doesAnySpeedDamage = true;
		bounceEnergy = 1f;
		soundMaxDist = 1000f;
		soundFullVolume = 300f;
	}

	public override float GetMyBallScale() {
		if (currentState == STATE_CAPTURED && specialOwnerObj != null) {
			return ballScale * capturedScaleMod;
		}
		return ballScale;
	}

	/// <summary>
	/// Safe to call more than once because of the null checks. It must run before LaunchObj, which
	/// indexes objList. All 50 instances are created and loaded, then marked deleted so they count
	/// as free slots.
	/// </summary>
	public static void StaticLoad() {
		if (spriteSheet == null) {
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objList == null) {
			objList = new LederhosenBeerBall[50];
			for (int i = 0; i < objList.Length; i++) {
				objList[i] = new LederhosenBeerBall();
				objList[i].LoadContent();
			}
			// Deletion is done in a second pass, after every instance has been loaded.
			for (int j = 0; j < objList.Length; j++) {
				objList[j].SetDeleted();
			}
		}
	}

	/// <summary>
	/// Suction applies only while the stein is first seeking.
	/// </summary>
	public override float SuctionBallMag() {
		if (currentState == STATE_FIRST_SEEK) {
			return suctionBallMag;
		}
		return 0f;
	}

	/// <summary>
	/// Damage never registers on the stein.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo) {
		return false;
	}

	/// <summary>
	/// Three still anims taken from one sprite-sheet row at different x offsets. The stein starts
	/// closed and is parked at (600, 600) until it is launched.
	/// </summary>
	public override void LoadContent() {
		int animIndex = ANIMS_CLOSED;
		cellWidth = 80;
		cellHeight = 112;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1120, 880), 1, animTimePerFrame);
		animIndex = ANIMS_OPEN;
		cellWidth = 80;
		cellHeight = 112;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1200, 880), 1, animTimePerFrame);
		animIndex = ANIMS_OPEN_FULL;
		cellWidth = 80;
		cellHeight = 112;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1360, 880), 1, animTimePerFrame);
		PlayAnim(ANIMS_CLOSED, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}

	public override void SetState(int newState) {
		// The base call runs first so that currentState already holds newState for the switch.
		base.SetState(newState);
		switch (currentState) {
		case STATE_CAPTURED:
			vel.set(0f, 0f);
			if (loopSoundId != 0L) {
				StopSound(loopSoundId);
				loopSoundId = 0L;
			}
			break;
		case STATE_FIRST_SEEK:
			CollOn(newCollOn: true);
			// Snaps to the eater and reverses at a tenth of the speed: vel (0.4, 0) becomes
			// (-0.04, 0). FindTarget then replaces vel whenever it finds a target.
			if (!canSpitForward) {
				pos.set(eaterPlayer.pos);
				kh.set(pos);
				float reverseFactor = -0.1f;
				vel.multiply(reverseFactor);
			}
			FindTarget();
			break;
		case STATE_SPAWNING:
			// Starts invisible and without collision; the STATE_SPAWNING case in Update grows the
			// scale back.
			scale.set(0f);
			CollOn(newCollOn: false);
			break;
		}
	}

	/// <summary>
	/// Uses the first deleted slot that the level also accepts (GetNewBallObj returns 0 or more).
	/// Returns null when no slot qualifies.
	/// </summary>
	public static LederhosenBeerBall LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, bool newSeekPlayer, PigGameObj newSpitterObj) {
		for (int i = 0; i < objList.Length; i++) {
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0) {
				objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSeekPlayer, newSpitterObj);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets all per-flight state before the stein is reused from the pool.
	/// </summary>
	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, bool newSeekPlayer, PigGameObj newSpitterObj) {
		respawnerVersion = false;
		beerTapCheckIndex = 0;
		beerIsFull = false;
		seekTargetObj = null;
		partType = -1;
		specialAttribute = 35;
		seekPlayer = newSeekPlayer;
		pos.set(spawnPosX, spawnPosY);
		Spawn();
		Scale(GetMyBallScale());
		kh.set(pos);
		originalPos.set(pos);
		angle = (float)CalnoLioBase.Rand.NextDouble() * 360f;
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		vel.x = newDirX;
		vel.y = newDirY;
		// Direction (3, 4) normalizes to (0.6, 0.8), then becomes (0.24, 0.32) at flySpeed or
		// (0.48, 0.64) at spitSpeed. SetState(STATE_FIRST_SEEK) calls FindTarget, which resets vel
		// to flySpeed toward any target it finds.
		vel.normalize();
		if (spit) {
			vel.multiply(spitSpeed);
			SetState(STATE_FIRST_SEEK);
		}
		else {
			vel.multiply(flySpeed);
			SetState(STATE_FIRST_SEEK);
		}
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames()) {
			nextAnimFrame = 0;
		}
		lifeTime = beerBallLifetime;
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
		// The cast throws unless the spitter is a LederhosenBoss or null.
		bossThrower = (LederhosenBoss)(object)lastSpitterObj;
		eaterPlayer = null;
		lastEaterPlayer = null;
		PlayAnim(0, playSpeed);
	}

	/// <summary>
	/// Builds an anim and stores its shared data back into the static array.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames) {
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override void onPause() {
		if (loopSoundId != 0L) {
			StopSound(loopSoundId);
			loopSoundId = 0L;
		}
	}

	/// <summary>
	/// When speed rises above 0.1, starts the loop at volume 0. Later calls set volume from camera
	/// distance and pitch from speed: at 0.4 the pitch is 1.0, at 0.2 it is 0.75, at 0.8 it is 1.5.
	/// The loop stops once speed drops to 0.1 or below.
	/// </summary>
	private void UpdateSpinSound() {
		if (!PigGameBase.staticGame.LevelGameplayRunning()) {
			return;
		}
		if (loopSoundId != 0L) {
			if (currSpeed > 0.1f) {
				float volumeFromCamera = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
				MidGame.soundManager.setSoundVolume(MidGame.BEER_STEIN_SLIDE_SOUND, loopSoundId, soundFullVolumeMod * volumeFromCamera);
				float pitch = currSpeed / flySpeed * 0.5f + 0.5f;
				MidGame.soundManager.setSoundPitch(MidGame.BEER_STEIN_SLIDE_SOUND, loopSoundId, pitch);
			}
			else {
				StopSound(loopSoundId);
				loopSoundId = 0L;
			}
		}
		else if (currSpeed > 0.1f) {
			loopSoundId = PlaySoundLooped(MidGame.BEER_STEIN_SLIDE_SOUND);
			MidGame.soundManager.setSoundVolume(MidGame.BEER_STEIN_SLIDE_SOUND, loopSoundId, 0f);
		}
	}

	public override void BallHit(BallObj otherBallObj) {
		// Collisions with classType 825 (this class) and 824 are ignored.
		if (otherBallObj.classType != 825 && otherBallObj.classType != 824) {
			base.BallHit(otherBallObj);
		}
	}

	/// <summary>
	/// Damages the player and notifies the boss, then sends the stein back to it; the return value
	/// is always false.
	/// </summary>
	public override bool HitPlayerCheck(Player player) {
		player.OutsideDamage();
		bossThrower.PlayerWasHit();
		seekTargetObj = bossThrower;
		SetState(STATE_RETURN_SEEK);
		return false;
	}

	public override bool EatenByPig(Player newEaterPlayer) {
		if (base.EatenByPig(newEaterPlayer)) {
			return true;
		}
		return false;
	}

	public override void SpitBall(float newDirX, float newDirY, PigGameObj spitterObj, bool spitFromAttacked) {
		base.SpitBall(newDirX, newDirY, spitterObj, spitFromAttacked);
		// A spit restarts the lifetime countdown.
		lifeTime = beerBallLifetime;
	}

	public override bool CanShootInsideObj(PigGameObj hitBlock) {
		if (hitBlock.classType == 2) {
			return true;
		}
		return false;
	}

	public override void HitWallBounce(CollHit collHit) {
		// No bounce off classType 109, the class UpdateSeeking casts to LederhosenBeerTap.
		if (((PigGameObj)collHit.gameObj).classType != 109) {
			base.HitWallBounce(collHit);
		}
	}

	public override bool CanBeEaten(Player playerObj) {
		return false;
	}

	public override void SetDeleted() {
		base.SetDeleted();
		if (loopSoundId != 0L) {
			StopSound(loopSoundId);
			loopSoundId = 0L;
		}
		// Drops the boss reference so a pooled slot holds no stale thrower.
		bossThrower = null;
	}

	/// <summary>
	/// Skipped at low particle settings. The start point is raised 26 plus the 20 from
	/// shadowBeerOfs, 46 above passPos in total, and chunks launch upward within ±30 degrees.
	/// </summary>
	public static void LaunchBeerFoam(int launchCount, Vec2 passPos) {
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_SOME) {
			return;
		}
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(passPos);
		FxInfoPack.staticPack.startPos.y -= 26f;
		FxInfoPack.staticPack.startPos.y += shadowBeerOfs.y;
		FxInfoPack.staticPack.acc.set(0f, 0.00015f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.06f;
		FxInfoPack.staticPack.speedMin = 0.02f;
		FxInfoPack.staticPack.spawnRangeX = 65f;
		FxInfoPack.staticPack.spawnRangeY = 10f;
		FxInfoPack.staticPack.velLaunchAngle = -90f;
		FxInfoPack.staticPack.launchAngleRange = 30f;
		FxInfoPack.staticPack.newIdleAnimIndex = 20;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 600f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	/// <summary>
	/// Radial burst: with launchAngleIsVel set, the full 360-degree range is used for velocity.
	/// </summary>
	private static void LaunchBeerFoamBreak(int launchCount, Vec2 passPos) {
		if (MidGame.particleOption <= MidGame.PARTICLE_OPTION_LEAST) {
			return;
		}
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(passPos);
		FxInfoPack.staticPack.acc.set(0f, 0.00015f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		FxInfoPack.staticPack.speedAdd = 0.12f;
		FxInfoPack.staticPack.speedMin = 0.02f;
		FxInfoPack.staticPack.spawnRangeX = 20f;
		FxInfoPack.staticPack.spawnRangeY = 20f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 20;
		FxInfoPack.staticPack.launchAngleIsVel = true;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 2f;
		FxInfoPack.staticPack.lifetime = 800f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	private static void LaunchBeerGlassBreak(Vec2 passPos) {
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME) {
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(passPos);
			FxInfoPack.staticPack.launchAngle = CalnoLioBase.Rand.Next(360);
			FxInfoPack.staticPack.newIdleAnimIndex = 15;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.fxType = 3;
			FxInfoPack.staticPack.endScale = 2f;
			FxInfoPack.staticPack.lifetime = 20000f;
			FxDecalsGeneral.LaunchNew();
		}
	}

	/// <summary>
	/// Marks the stein full, shows the full anim and sends it back to the boss.
	/// </summary>
	public void FillComplete() {
		seekTargetObj = bossThrower;
		beerIsFull = true;
		PlayAnim(2, playSpeed);
		SetState(STATE_RETURN_SEEK);
	}

	/// <summary>
	/// Targets the nearest player, or the first unbroken, undeleted tap in array order that has no
	/// blocking wall on the line (not the nearest tap). If no such tap exists, it falls back to the
	/// nearest player.
	/// </summary>
	private void FindTarget() {
		if (seekPlayer) {
			seekTargetObj = MidGame.ClosestCurrentPlayer(pos);
		}
		else {
			seekTargetObj = null;
			for (int i = 0; i < LederhosenBeerTap.objList.Length; i++) {
				LederhosenBeerTap lederhosenBeerTap = LederhosenBeerTap.objList[i];
				if (lederhosenBeerTap != null && !lederhosenBeerTap.Deleted() && !lederhosenBeerTap.IsBrokenTap()) {
					if (MidGame.CurrentLevel().LineHitWallObjs4(pos, lederhosenBeerTap.pos, 1, 109, -1, -1) == null) {
						seekTargetObj = lederhosenBeerTap;
						break;
					}
				}
			}
			if (seekTargetObj == null) {
				seekTargetObj = MidGame.ClosestCurrentPlayer(pos);
			}
		}
		if (seekTargetObj != null) {
			vel.set(seekTargetObj.getTargetingPos());
			vel.subtract(pos);
			// When the stein sits exactly on the target, vel stays zero instead of being
			// normalized.
			if (!vel.isZero()) {
				vel.normalize();
				vel.multiply(flySpeed);
			}
		}
	}

	public void BeerHitBoss() {
		if (currentState != STATE_FIRST_SEEK || currentStateTime > minFirstSeekTime) {
			bossThrower.RecapturedBeer(this);
			SetDeleted();
		}
	}

	/// <summary>
	/// Acts only when the target is on the same level as the stein. It decelerates excess speed,
	/// adds homing acceleration and checks for arrival at the boss or a tap.
	/// </summary>
	private void UpdateSeeking(float timestep) {
		UpdateSpinSound();
		if (seekTargetObj != null && seekTargetObj.currentLevel == currentLevel) {
			if (seekTargetObj.classType == 109) {
				((LederhosenBeerTap)seekTargetObj).GetBeerTargetPos();
				seekTargetPos.set(PigGameObj.scrapVec1);
			}
			else {
				seekTargetPos.set(seekTargetObj.getTargetingPos());
			}
			if (currSpeed > flySpeed) {
				currSpeed = MathHelp.Decel(currSpeed, timestep, kf);
				vel.normalize();
				vel.multiply(currSpeed);
			}
			PigGameObj.scrapVec1.set(seekTargetPos);
			PigGameObj.scrapVec1.subtract(pos);
			if (!PigGameObj.scrapVec1.isZero()) {
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(acc * timestep);
				vel.add(PigGameObj.scrapVec1);
			}
			if (seekTargetObj == bossThrower) {
				float distToBoss = Vec2.distance(seekTargetPos, pos);
				if (distToBoss < hitTapDist) {
					BeerHitBoss();
				}
			}
			else if (seekTargetObj.classType == 109) {
				LederhosenBeerTap targetTap = (LederhosenBeerTap)seekTargetObj;
				targetTap.GetBeerTargetPos();
				float distToTap = Vec2.distance(seekTargetPos, pos);
				if (distToTap < hitTapDist) {
					// If the tap accepts the stein, it snaps there and is captured open. If the
					// tap refuses, the stein heads back to the boss.
					if (targetTap.NewBeerToFill(this)) {
						pos.set(seekTargetPos);
						SetState(STATE_CAPTURED);
						PlayAnim(ANIMS_OPEN, playSpeed);
					}
					else {
						seekTargetObj = bossThrower;
					}
				}
			}
		}
		// Mirrors the sprite every 100 time units to fake a spin.
		spinFlipTimer.update(timestep);
		if (spinFlipTimer.isReady()) {
			spinFlipTimer.reset();
			Scale(0f - scale.x, scale.y);
		}
	}

	/// <summary>
	/// Checks up to five tap slots per call, wrapping around the list. With 12 slots, every tap is
	/// checked within three calls. Full or captured steins skip the scan.
	/// </summary>
	private void CheckAllTaps() {
		if (beerIsFull || currentState == STATE_CAPTURED) {
			return;
		}
		for (int i = 0; i < 5; i++) {
			if (LederhosenBeerTap.objList[beerTapCheckIndex] != null && !LederhosenBeerTap.objList[beerTapCheckIndex].Deleted()) {
				LederhosenBeerTap lederhosenBeerTap = LederhosenBeerTap.objList[beerTapCheckIndex];
				lederhosenBeerTap.GetBeerTargetPos();
				tempSeekTargetPos.set(PigGameObj.scrapVec1);
				float distToTap = Vec2.distance(tempSeekTargetPos, pos);
				if (distToTap < hitTapDist && lederhosenBeerTap.NewBeerToFill(this)) {
					pos.set(tempSeekTargetPos);
					SetState(STATE_CAPTURED);
					PlayAnim(ANIMS_OPEN, playSpeed);
					seekTargetObj = lederhosenBeerTap;
					// The loop ends before the cursor advances, so the cursor stays on the
					// accepting tap.
					break;
				}
			}
			beerTapCheckIndex++;
			if (beerTapCheckIndex >= LederhosenBeerTap.objList.Length) {
				beerTapCheckIndex = 0;
			}
		}
	}

	/// <summary>
	/// Emits 4 foam chunks every 50 time units.
	/// </summary>
	private void UpdateFoam(float timestep) {
		foamTimer.update(timestep);
		if (foamTimer.isReady()) {
			foamTimer.reset();
			LaunchBeerFoam(4, pos);
		}
	}

	private void Explode() {
		LaunchBeerFoam(8, pos);
		LaunchBeerFoamBreak(8, pos);
		LaunchBeerGlassBreak(pos);
		// In return-seek, BeerHitBoss hands the stein to the boss and deletes it.
		BeerHitBoss();
	}

	public override void Update(FrameTime frameTime) {
		// Movement is applied before the state logic, and kh keeps the previous position.
		float step = frameTime.GetStep() * lm;
		angle = 0f;
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU) {
			kh.set(pos);
			pos.add(step * vel.x, step * vel.y);
			currentStateTime += step;
			currSpeed = vel.length();
			if (currSpeed > 0.01f && kl == 0f) {
				trailChunkTimer.update(step);
				if (trailChunkTimer.isReady() && currentState != STATE_CAPTURED) {
					trailChunkTimer.reset();
					if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME) {
						FxInfoPack.staticPack.Clear();
						FxInfoPack.staticPack.startPos.set(pos);
						FxInfoPack.staticPack.speedAdd = 0.01f;
						FxInfoPack.staticPack.speedMin = 0.005f;
						FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
						FxInfoPack.staticPack.launchAngle = angle;
						FxInfoPack.staticPack.newIdleAnimIndex = 18;
						FxInfoPack.staticPack.fxType = 6;
						FxInfoPack.staticPack.newAlpha = 0.35f;
						// Absolute value because the spin flip makes scale.x negative.
						FxInfoPack.staticPack.startScale = UnityEngine.Mathf.Abs(scale.x);
						FxInfoPack.staticPack.endScale = 0.5f * UnityEngine.Mathf.Abs(scale.x);
						FxInfoPack.staticPack.lifetime = 400f;
						FxDecalsGeneral.LaunchNew();
					}
				}
			}
			switch (currentState) {
			case STATE_CAPTURED:
				UpdateFoam(step);
				vel.set(0f);
				// If the tap that holds the stein is gone, it returns to the boss.
				if (seekTargetObj == null || seekTargetObj.Deleted()) {
					seekTargetObj = bossThrower;
					SetState(STATE_RETURN_SEEK);
				}
				break;
			case STATE_FIRST_SEEK:
				UpdateSeeking(step);
				if (currentStateTime > firstSeekTime) {
					seekTargetObj = bossThrower;
					SetState(STATE_RETURN_SEEK);
				}
				// Speed above flySpeed decays and is capped at BallObj.bigSpitSpeed.
				if (currSpeed > flySpeed) {
					currSpeed = MathHelp.Decel(currSpeed, step, kf);
					if (currSpeed > BallObj.bigSpitSpeed) {
						currSpeed = BallObj.bigSpitSpeed;
					}
					vel.normalize();
					vel.multiply(currSpeed);
				}
				WatchBounds();
				if (beerIsFull) {
					UpdateFoam(step);
				}
				CheckAllTaps();
				break;
			case STATE_RETURN_SEEK:
				UpdateSeeking(step);
				// UpdateSeeking can delete the stein through BeerHitBoss, so the rest of this case
				// is skipped.
				if (deleted) {
					break;
				}
				if (currSpeed > flySpeed) {
					currSpeed = MathHelp.Decel(currSpeed, step, kf);
					if (currSpeed > BallObj.bigSpitSpeed) {
						currSpeed = BallObj.bigSpitSpeed;
					}
					vel.normalize();
					vel.multiply(currSpeed);
				}
				WatchBounds();
				if (beerIsFull) {
					UpdateFoam(step);
				}
				if (currentStateTime > explodeTime) {
					// When testLOS toward the boss returns false the stein explodes. Otherwise
					// collision is turned off and it closes 5% of the distance to the boss each
					// frame.
					if (!testLOS(bossThrower.pos)) {
						Explode();
					}
					else {
						CollOn(newCollOn: false);
						pos.lerp(bossThrower.pos, 0.05f);
					}
				}
				CheckAllTaps();
				break;
			case STATE_SPAWNING:
				// Scale grows linearly to 2 over waitTime: at 1000 of 2000 it is 1. After that it
				// takes GetMyBallScale and first seek starts.
				if (currentStateTime < waitTime) {
					scale.set(MathHelp.Lerp(0f, 2f, currentStateTime / waitTime));
				}
				else {
					scale.set(GetMyBallScale());
					SetState(STATE_FIRST_SEEK);
				}
				break;
			}
			// Captured steins do not age; reaching zero deletes the stein and flashes.
			if (!deleted && currentState != STATE_CAPTURED && lifeTime > 0f) {
				lifeTime -= step;
				if (lifeTime <= 0f) {
					SetDeleted();
					MakeFlash();
				}
			}
			// The collision rect is rebuilt every frame and ignores angle.
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtentsNoAngle();
		}
		else if (loopSoundId != 0L) {
			StopSound(loopSoundId);
			loopSoundId = 0L;
		}
		base.Update(frameTime);
	}

	/// <summary>
	/// A stein held by an owner draws a shadow only when specialOwnerDraw is set.
	/// </summary>
	public override void DrawShadow() {
		if (currentState == STATE_CAPTURED && specialOwnerObj != null) {
			if (specialOwnerDraw) {
				currentAnim.ClampFrameNum();
				DrawSpriteAnimCameraShadow(currentAnim, 0, shadowBeerOfs, shadowAlphaBall, cellWidth, cellHeight);
			}
		}
		else {
			currentAnim.ClampFrameNum();
			DrawSpriteAnimCameraShadow(currentAnim, 0, shadowBeerOfs, shadowAlphaBall, cellWidth, cellHeight);
		}
	}

	public override void Draw() {
		if (currentState == STATE_CAPTURED && specialOwnerObj != null) {
			if (specialOwnerDraw) {
				// Shift for drawing and undo it right afterward, so pos is unchanged for game
				// logic.
				pos.y += drawOfsY;
				currentAnim.ClampFrameNum();
				DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
				pos.y -= drawOfsY;
				PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1f, 1f, 1f);
			}
			return;
		}
		pos.y += drawOfsY;
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
		pos.y -= drawOfsY;
		PigGameBase.debugDraw.DrawCircle(pos, hitWidthHalf, 1f, 1f, 1f);
	}
}
