/*
 * A pinata enemy that behaves like a ball: it sits idle, gets shoved by players and other balls,
 * and slows down by itself. After three counted hits it bursts and spawns balls of its four
 * configured types. Instances come from two fixed pools, one for gameplay and one for the editor,
 * so StaticLoad must run before any LaunchObj or count query. Each frame Update moves the object,
 * decelerates it, picks facing and animation, and runs the idle or hit state. DamageHit counts
 * hits, Explode does the burst, and the editor save, load and info-box methods handle the four
 * ball-type fields in one fixed order.
 */
using System;
using System.IO;

public sealed class MobPinataObj : BallObj
{
	/// <summary>
	/// Gates DamageHit: a hit only counts while this timer is ready. An accepted hit resets it, and
	/// Launch readies it so the first hit after spawning always counts.
	/// </summary>
	private DelayTimer hitTimer = new DelayTimer(1000.0f);
	
	private static SpriteSheet spriteSheet = null;
	
	/// <summary>
	/// Shared by every instance and created once, by the first constructor. LoadContent passes one
	/// entry per animation slot to each SpriteAnim.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null; 
	private const int ANIMS_IDLE = 0;
	private const int ANIMS_AIM_UP = 1;
	private const int ANIMS_AIM_DOWN = 2;
	private const int ANIMS_MAX = 3;
	
	private const int STATE_IDLE = 0;
	private const int STATE_PLAYER_HIT = 1;
	private const int STATE_BROKEN = 2;
	private const int STATE_DELETED = 30;
	
	/// <summary>
	/// Each of the two pools holds this many objects, so up to 3600 instances are built in
	/// StaticLoad.
	/// </summary>
	public const int objMax= 1800;
	/// <summary>
	/// Points at either the game pool or the editor pool. The static count queries scan whichever
	/// pool was selected last: LaunchObj changes it, and StaticLoad leaves it on the editor pool.
	/// </summary>
	public static MobPinataObj[] objList;
	private static MobPinataObj[] objListGame;
	private static MobPinataObj [] objListEditor;
	
	/// <summary>
	/// Kept per instance: Launch resets it to zero for this pinata only, and confetti amounts
	/// elsewhere scale with it.
	/// </summary>
	private int hitCount = 0;
	private static float stunnedFxYOfs = 20.0f;
	/// <summary>
	/// Length of STATE_PLAYER_HIT, measured against currentStateTime. Before it runs out the
	/// confetti trail plays and DamageHit ignores repeat hits.
	/// </summary>
	private static float playerHitTime = 1500.0f;
	private const int HIT_MAX = 3;
	/// <summary>
	/// Each ball-type field that qualifies counts as this many balls, and Explode spawns this many
	/// balls per field.
	/// </summary>
	private const int BALLS_PER_GROUP = 2;
	
	private static float spinSpeedStart = 0.1f;
	/// <summary>
	/// Static, so the tablet override in the constructor applies to every instance, including ones
	/// built before it.
	/// </summary>
	private static float ballScale = 3.0f;
	public float playSpeed = 1.0f;
	
	/// <summary>
	/// Set in the editor and clamped there to 0 through 32. Only the values 0 and 1 count in the
	/// ball counts, but Explode passes all four fields to SpawnOtherBalls.
	/// </summary>
	public int ballType1;
	public int ballType2;
	public int ballType3;
	public int ballType4;
	
	private DelayTimer confettiTimer = new DelayTimer(100.0f);
	
	/// <summary>
	/// Zero means no looping run sound is playing. Any other value is the handle used to change its
	/// volume or stop it.
	/// </summary>
	private long loopSoundId = 0; 
	
	/// <summary>
	/// These are the infoButtons slots and functionNumber values for the four fields, in the same
	/// order as editorNames.
	/// </summary>
	public const int EDITOR_BALL_TYPE1 = 8;
	public const int EDITOR_BALL_TYPE2 = 9;
	public const int EDITOR_BALL_TYPE3 = 10;
	public const int EDITOR_BALL_TYPE4 = 11;
	private static string[] editorNames = 
	{ "Ball Type 1",
	"Ball Type 2",
	"Ball Type 3",
	"Ball Type 4"
	};
	
	private Vec2 normalVec = new Vec2(); // used to hold normal direction of HitPlayerCheck
	private Vec2 targetPos = new Vec2();
	
	/// <summary>
	/// Used in HitPlayerCheck: the push away from the player has a random size between this value
	/// and twice this value, so 0.4 to 0.8.
	/// </summary>
	private float wallHitSpeedBounce = 0.4f;
	/// <summary>
	/// BallTest throws the other ball with this base speed plus a random share of
	/// ballThrowSpeedAdd, so a factor between 0.3 and 0.6.
	/// </summary>
	private float ballThrowSpeedBase = 0.3f;
	private float ballThrowSpeedAdd = 0.3f;
	
	private float decelMag = 0.0001f;
	
	private float spinSpeed = 0.1f;
	
	/// <summary>
	/// Sets per-instance defaults for size, sound falloff and collision. Animations are built
	/// later, in LoadContent, once the shared sprite sheet exists.
	/// </summary>
	public MobPinataObj()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		
		if (spriteAnimShared == null)
			spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		if (MidGame.IsTablet())
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		
		soundMaxDist = 800.0f;
		soundFullVolume = 200.0f;
		soundFullVolumeMod = 0.8f;
		
		cellWidth = 48;
		cellHeight = 48;
		
		hitWidthHalf = 24.0f;
		hitHeightHalf = 24.0f;
		
		worldType = 0;
		breakable = true;
		cancelsBoostOnTouch = false;
		
		classFlags = 129;
		collFlags = 71;
		
		editorSinglePlacement = true;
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
	/// Reset to a fresh idle pinata at spawnPos with no motion and no hits. kh is set to the spawn
	/// point because the wall-bounce code restores that position when the object gets stuck.
	/// flySpeed is zero, so Update slows any later motion toward a stop. The collision rect is
	/// rebuilt before SetState, so the very first frame already collides at the new place.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle)
	{
		pos.set(spawnPos);
		Spawn();
		specialAttribute = 26;
		flySpeed = 0.0f;

		PlayAnim(ANIMS_IDLE, playSpeed);
		
		kh.set(pos);
		angle = newAngle;
		hitCount = 0;
		scale.set(GetMyBallScale());
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		hadWallCollision = false;
		
		hitTimer.readyUp();
		
		vel.set(0);
		
		hitWidthHalf = 24.0f;
		hitHeightHalf = 24.0f;
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		SetState(STATE_IDLE);
	}
	
	/// <summary>
	/// Takes the first deleted slot that the current level accepts, meaning GetNewBallObj returns
	/// zero or more. If none qualifies, CouldntGetNewObj is called and null is returned. This
	/// method also switches objList to the pool that matches editor mode.
	/// </summary>
	public static MobPinataObj LaunchObj(Vec2 spawnPos, float newAngle)
	{
		if (PigGameBase.editorActive)
			objList = objListEditor;
		else
			objList = objListGame;
		
		for (int i = 0; i < objList.Length; i++)
		{
			if ( objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0 )
			{
				objList[i].Launch(spawnPos, newAngle);
				return objList[i];
			}
		}
		
		CouldntGetNewObj();
		
		return null;
	}
	
	/// <summary>
	/// Level-file path. It always uses the game pool and clears the four ball types before reading.
	/// After reading, it relaunches at the pos and angle just loaded, so the saved placement is
	/// kept but the motion and hit state start fresh.
	/// </summary>
	public static MobPinataObj LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if ( objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i]) >= 0 )
			{
				objList[i].ballType1 = 0;
				objList[i].ballType2 = 0;
				objList[i].ballType3 = 0;
				objList[i].ballType4 = 0;
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].angle);
				return objList[i];
			}
		}
		
		CouldntGetNewObj();
		
		return null;
	}
	
	/// <summary>
	/// Builds the sprite sheet first, because LoadContent on each new instance reads it. Both pools
	/// are built only once, but every call marks all slots in both pools deleted.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		
		if (objListGame == null)
		{
			objListGame = new MobPinataObj[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new MobPinataObj();
				objListGame[i].LoadContent();
			}
			objListEditor = new MobPinataObj[objMax];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new MobPinataObj();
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
	/// Stops the running loop so it does not keep playing while paused. UpdateRunSound starts it
	/// again once the object moves.
	/// </summary>
	public override void onPause()
	{
		if (loopSoundId != 0)
		{
			StopSound(loopSoundId);
			loopSoundId = 0;
		}
	}
	
	/// <summary>
	/// Makes three looping two-frame animations from the same sheet row at y 320. Their x starts
	/// are 96 apart (1216, 1312, 1408), which is two 48-pixel cells, so the strips sit next to each
	/// other.
	/// </summary>
	public override void LoadContent()
	{
		// Sets both cell sizes to 48 in one step.
		int hp = cellHeight = 48;
		cellWidth = hp;
		
		int curAnim = ANIMS_IDLE;
		// idle
		anims[curAnim] = new SpriteAnim(spriteAnimShared[curAnim], curAnim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1216, 320), 2, animTimePerFrame);
		
		curAnim = ANIMS_AIM_UP;
		anims[curAnim] = new SpriteAnim(spriteAnimShared[curAnim], curAnim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1312, 320), 2, animTimePerFrame);
		
		curAnim = ANIMS_AIM_DOWN;
		anims[curAnim] = new SpriteAnim(spriteAnimShared[curAnim], curAnim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1408, 320), 2, animTimePerFrame);
		
		Scale(GetMyBallScale());
		
		PlayAnim(ANIMS_IDLE, playSpeed);
		
		origin.set(0.5f);
	}
	
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}
	
	/// <summary>
	/// Starts scanning at currIndex and returns the index of the first live pinata in the current
	/// level that has a qualifying ball type, or -1. A caller can pass the result plus one to
	/// continue from there.
	/// </summary>
	public static int GetFirstBalls(int currIndex)
	{
		for (int i = currIndex; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				if (objList[i].ballType1 == 0 || objList[i].ballType1 == 1 ||
					objList[i].ballType2 == 0 || objList[i].ballType2 == 1 ||
					objList[i].ballType3 == 0 || objList[i].ballType3 == 1 ||
					objList[i].ballType4 == 0 || objList[i].ballType4 == 1)
					return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Example: types 0, 1, 5, 1 give three qualifying fields, so the result is 3 × 2 = 6.
	/// </summary>
	public override int GetBallCount()
	{
		int result = 0;
		
		if (ballType1 == 0 || ballType1 == 1)
			result += 1;
		if (ballType2 == 0 || ballType2 == 1)
			result += 1;
		if (ballType3 == 0 || ballType3 == 1)
			result += 1;
		if (ballType4 == 0 || ballType4 == 1)
			result += 1;
		
		return result*BALLS_PER_GROUP;
	}
	
	/// <summary>
	/// Reports only whether any ball qualifies, 1 or 0, however many there are.
	/// </summary>
	public override int GetBallCountForArrow()
	{
		if (GetBallCount() >= 1)
			return 1;
		return 0;
	}
	
	/// <summary>
	/// Counts live pinatas in the current level that hold at least one qualifying ball.
	/// </summary>
	public static int ActiveYellowBallCount()
	{
		int result = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				result += objList[i].GetBallCountForArrow();
			}
		}
		return result;
	}
	
	/// <summary>
	/// Same total as adding GetBallCount over every live pinata in the current level.
	/// </summary>
	public static int ActiveBallCount()
	{
		int result = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel())
			{
				if (objList[i].ballType1 == 0 || objList[i].ballType1 == 1)
					result += 1;
				if (objList[i].ballType2 == 0 || objList[i].ballType2 == 1)
					result += 1;
				if (objList[i].ballType3 == 0 || objList[i].ballType3 == 1)
					result += 1;
				if (objList[i].ballType4 == 0 || objList[i].ballType4 == 1)
					result += 1;
			}
		}
		return result*BALLS_PER_GROUP;
	}

	/// <summary>
	/// Every state change turns collision back on, clears suction and the last spitter, and
	/// restarts the state clock.
	/// </summary>
	public override void SetState(int newState)
	{
		suctionBallMag = 0.0f;
		CollOn(true);
		lastSpitterObj = null;
		currentState = newState;
		currentStateTime = 0.0f;
		switch (currentState)
		{
		case STATE_IDLE:
			break;
		}
	}
	
	/// <summary>
	/// Movement, animation, state logic and sound only run while level gameplay is running.
	/// base.Update runs every frame either way.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep()*lm;
		
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			hitTimer.update(frameTime);
			confettiTimer.update(frameTime);
			
			currentStateTime += step;
			
			currSpeed = 0.0f;
			
			currSpeed = vel.length();
			
			currentStateTime += step;
			
			// kh is saved as the last safe position only when the previous frame had no wall
			// contact. oldVel is saved only when the object is not stuck, so HitWallBounce can
			// roll back to both.
			if (!hadWallCollision)
				stuckInsideSameCount = 0;
			
			if (stuckInsideSameCount == 0)
			{
				if (!hadWallCollision)
					kh.set(pos);
				oldVel.set(vel);
			}
			
			// Cleared before moving, so the collision callbacks later in this frame see only this
			// frame's contacts.
			hadWallCollision = false;
			hadPlayerCollision = false;
			
			pos.add(step*vel.x, step*vel.y);
			
			// Slows the object only while it is faster than flySpeed, and caps it at bigSpitSpeed.
			// Normalizing and then rescaling keeps the direction and changes only the speed.
			if (currSpeed > flySpeed)
			{
				currSpeed = MathHelp.Decel(currSpeed, step, decelMag);
				if (currSpeed > bigSpitSpeed)
					currSpeed = bigSpitSpeed;
				vel.normalize();
				vel.multiply(currSpeed);
			}
			
			// The sprite uses its normal scale when moving left or standing still, and is mirrored
			// on x when moving right.
			if (vel.x <= 0)
			{
				scale.set(GetMyBallScale());
			}
			else if (vel.x > 0)
			{
				scale.set(-GetMyBallScale(), GetMyBallScale());
			}
			
			// Negative y velocity picks ANIMS_AIM_DOWN and positive picks ANIMS_AIM_UP. It only
			// switches when coming from the other aim or from idle, so a running animation is not
			// restarted each frame.
			if (vel.y < 0)
			{
				if (currentAnim.AnimIndex() == ANIMS_AIM_UP || currentAnim.AnimIndex() == ANIMS_IDLE)
				{
					PlayAnim(ANIMS_AIM_DOWN, playSpeed);
				}
			}
			else if (vel.y > 0)
			{
				if (currentAnim.AnimIndex() == ANIMS_AIM_DOWN || currentAnim.AnimIndex() == ANIMS_IDLE)
				{
					PlayAnim(ANIMS_AIM_UP, playSpeed);
				}
			}
			else if (vel.y == 0 && currSpeed != 0)
				PlayAnim(ANIMS_AIM_DOWN, playSpeed);
			
			WatchBounds();
			
			switch (currentState)
			{
			case STATE_IDLE:
				// Below a speed of 0.1 the pinata snaps to rest and goes back to the idle
				// animation.
				if (currSpeed < 0.1)
				{
					if (currentAnim.AnimIndex() != ANIMS_IDLE)
						PlayAnim(ANIMS_IDLE, playSpeed);
					vel.set(0);
				}
				break;
			case STATE_PLAYER_HIT:
				// Trails confetti until playerHitTime is reached, then drops back to idle.
				if (currentStateTime < playerHitTime)
				{
					LaunchConfettiTrail();
				}
				else
				{
					SetState(STATE_IDLE);
				}
				break;
			}
			
			// Rebuilt after movement so this frame's collision tests use the new position.
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents();
			
			UpdateRunSound();
		}
		
		base.Update(frameTime);
	}
	
	public void OtherPillbugHit(PillBugBase otherPillbug)
	{
	}
	
	public bool PillbugTest(PillBugBase otherPillbug)
	{
		if (CollOn())
			return true;
		return false;
	}
	
	public override void BallHit(BallObj otherBallObj)
	{
	}
	
	/// <summary>
	/// On overlap, only the other ball is moved. It is placed at the contact point, pushed out by
	/// one normal plus its radius along the normal, and given a new velocity. Example: this vel
	/// (1,0) and other vel (0,1) become 0.7·(1,0) − 0.3·(0,1) = (0.7, −0.3), before the random
	/// throw is added.
	/// </summary>
	public void BallTest(BallObj otherBallObj)
	{
		if (CollOn() && otherBallObj.CollOn() &&
			CollHelp.CircleCircleHit(pos, hitWidthHalf, otherBallObj.pos, otherBallObj.hitWidthHalf, true))
		{
			scrapVec1.set(otherBallObj.pos);
			scrapVec2.set(otherBallObj.vel);
			
			otherBallObj.pos.set(CollHelp.resultCollHit.pos);
			otherBallObj.pos.add(CollHelp.resultCollHit.normal);
			
			pushVec.set(CollHelp.resultCollHit.normal);
			pushVec.multiply(otherBallObj.hitWidthHalf);
			otherBallObj.pos.add(pushVec);
			
			float speedDampen = 0.7f;
			
			scrapVec1.set(vel);
			scrapVec1.multiply(speedDampen);
			
			scrapVec2.set(otherBallObj.vel);
			scrapVec2.multiply(speedDampen);
			
			otherBallObj.vel.multiply(speedDampen - 1.0f);
			otherBallObj.vel.add(scrapVec1);
			
			scrapVec1.set(otherBallObj.pos);
			scrapVec1.subtract(pos);
			// The throw is the unit separation direction plus 70% of the other ball's old
			// velocity, scaled by 0.3 to 0.6. It is then rotated by an angle between −π/4 and 0.
			// If the centres coincide there is no direction, so this step is skipped.
			if (!scrapVec1.isZero())
			{
				scrapVec1.normalize();
				scrapVec1.add(scrapVec2);
				scrapVec1.multiply(ballThrowSpeedAdd*(float)CalnoLioBase.Rand.NextDouble() + ballThrowSpeedBase);
				MathHelp.RotateVector(scrapVec1, -(0.25f - 0.25f*(float)CalnoLioBase.Rand.NextDouble())*3.1415927f);
				otherBallObj.vel.add(scrapVec1);
				
				otherBallObj.SetStateHitHard();
			}
			
			bool accepts1 = AcceptsCollisionChanges(otherBallObj);
			bool accepts2 = otherBallObj.AcceptsCollisionChanges(this);
			
			if (accepts1) BallHit(otherBallObj);
			if (accepts2) otherBallObj.BallHit(this);
		}
	}
	
	/// <summary>
	/// A hit needs a positive amount, a ready hitTimer, and an instigator that is null or not class
	/// type 82. It returns true once those hold, even when an active hit window blocks the
	/// counting.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0 && hitTimer.isReady())
		{
			if (damageInfo.instigator == null || damageInfo.instigator.classType != 82)
			{
				if (currentState != STATE_PLAYER_HIT || currentStateTime > playerHitTime)
				{
					SetState(STATE_PLAYER_HIT);
					
					hitTimer.reset();
					
					// Confetti runs before the increment, so it uses the old count. On the first
					// hit the count is 0, which gives 2 to 4 pieces per colour.
					LaunchConfetti();
					
					hitCount++;
					// The third counted hit bursts the pinata. Earlier hits only play the neigh
					// sound.
					if (hitCount >= HIT_MAX)
						Explode(damageInfo);
					else
						PlaySound(MidGame.PINATA_NEIGH_SOUND);
				}
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Also stops the run loop, so deleted or pooled objects never leave a sound playing.
	/// </summary>
	public override void SetDeleted()
	{
		base.SetDeleted();
		if (loopSoundId != 0)
		{
			StopSound(loopSoundId);
			loopSoundId = 0;
		}
	}
	
	/// <summary>
	/// When speed goes above 0.1, the loop starts at volume zero. Later frames set it to 0.8 times
	/// the camera-distance volume, and it stops once speed drops to 0.1 or less.
	/// </summary>
	private void UpdateRunSound()
	{
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			if (loopSoundId != 0)
			{
				if (currSpeed > 0.1f)
				{
					float soundVolume = GetVolumeFromCamera(soundMaxDist, soundFullVolume);
					MidGame.soundManager.setSoundVolume(MidGame.PINATA_RUN_SOUND, loopSoundId, soundFullVolumeMod*soundVolume);
				}
				else
				{
					StopSound(loopSoundId);
					loopSoundId = 0;
				}
			}
			else
			{
				if (currSpeed > 0.1f)
				{
					loopSoundId = PlaySoundLooped(MidGame.PINATA_RUN_SOUND);
					MidGame.soundManager.setSoundVolume(MidGame.PINATA_RUN_SOUND, loopSoundId, 0.0f);
				}
			}
		}
	}
	
	/// <summary>
	/// Deletes itself before any effects, so a second call finds the object deleted and returns
	/// false without spawning balls again.
	/// </summary>
	private bool Explode(DamageInfo damageInfo)
	{
		PigGameObj damageInstigator = null;
		bool isBomb = false;
		
		if (damageInfo != null)
		{
			damageInstigator = damageInfo.instigator;
			isBomb = damageInfo.HasDamage(4);
		}
		
		if (!deleted)
		{
			SetDeleted();
			
			if (this.OnScreen())
				PigGameObj.PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
			
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
			{
				FxInfoPack.staticPack.Clear();
				
				FxInfoPack.staticPack.startPos.set(pos);
				
				// For bomb damage with a known instigator, debris flies in a 60-degree cone
				// pointing away from the instigator. If the two positions coincide there is no
				// direction, so it falls back to a full circle.
				if (isBomb && damageInstigator != null)
				{
					FxInfoPack.staticPack.speedAdd = 0.2f;
					FxInfoPack.staticPack.speedMin = 0.4f;
					FxInfoPack.staticPack.launchAngleRange = 60.0f;
					// launch away from instigator
					scrapVec1.set(pos);
					scrapVec1.subtract(damageInstigator.pos);
					if (!scrapVec1.isZero())
					{
						scrapVec1.normalize();
						FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(scrapVec1));
					}
					else
						FxInfoPack.staticPack.launchAngleRange = 360.0f;
				}
				else
				{
					FxInfoPack.staticPack.speedAdd = 0.4f;
					FxInfoPack.staticPack.speedMin = 0.1f;
					FxInfoPack.staticPack.launchAngleRange = 360.0f;
				}
				
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.decelSpeed = 0.0003f;
				FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
				FxInfoPack.staticPack.spinSpeedMin = 0.02f;
				FxInfoPack.staticPack.startScale = 4.0f;
				FxInfoPack.staticPack.endScale = 4.0f;
				FxInfoPack.staticPack.lifetime = 3000.0f;
				
				// Three debris chunk types, with Next(3)+1, Next(2) and Next(2) pieces: 1 to 3,
				// then 0 or 1, then 0 or 1.
				FxInfoPack.staticPack.newIdleAnimIndex = 43;
				int launchAmount = CalnoLioBase.Rand.Next(3);
				FxChunksGeneral.LaunchGroupSpread(launchAmount+1);
				
				FxInfoPack.staticPack.newIdleAnimIndex = 44;
				launchAmount = CalnoLioBase.Rand.Next(2);
				FxChunksGeneral.LaunchGroupSpread(launchAmount+0);
				
				FxInfoPack.staticPack.newIdleAnimIndex = 45;
				launchAmount = CalnoLioBase.Rand.Next(2);
				FxChunksGeneral.LaunchGroupSpread(launchAmount+0);
			}
			
			MakeFlash(8.0f);
			PigGameBase.camera2D.CameraShake(500.0f, 4.0f);
			// Spawns BALLS_PER_GROUP balls for each of the four type fields, whatever their
			// values.
			WallSpaceBigBlock.SpawnOtherBalls(pos, 0.0f, null, true, -1, this, BALLS_PER_GROUP, ballType1);
			WallSpaceBigBlock.SpawnOtherBalls(pos, 0.0f, null, true, -1, this, BALLS_PER_GROUP, ballType2);
			WallSpaceBigBlock.SpawnOtherBalls(pos, 0.0f, null, true, -1, this, BALLS_PER_GROUP, ballType3);
			WallSpaceBigBlock.SpawnOtherBalls(pos, 0.0f, null, true, -1, this, BALLS_PER_GROUP, ballType4);
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Limited by confettiTimer and only shown at particle settings above PARTICLE_OPTION_SOME.
	/// Each colour gets Next(hitCount+1) pieces, so after one hit each colour gives 0 or 1 piece.
	/// </summary>
	public void LaunchConfettiTrail()
	{
		if (confettiTimer.isReady())
		{
			confettiTimer.reset();
			
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				FxInfoPack.staticPack.Clear();
				
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.speedAdd = 0.1f;
				FxInfoPack.staticPack.speedMin = 0.15f;
				FxInfoPack.staticPack.decelSpeed = 0.0005f;
				FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
				FxInfoPack.staticPack.spinSpeedMin = 0.05f;
				FxInfoPack.staticPack.velLaunchAngle = 90.0f;
				FxInfoPack.staticPack.launchAngleRange = 360.0f;
				FxInfoPack.staticPack.newIdleAnimIndex = 42;
				FxInfoPack.staticPack.playSpeed = 1.0f;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.startScale = 4.0f;
				FxInfoPack.staticPack.endScale = 1.0f;
				FxInfoPack.staticPack.lifetime = 3000.0f;
				
				// RGB channels are written as value/256 to get 0 to 1 floats.
				FxInfoPack.staticPack.newRed = 242/256.0f;
				FxInfoPack.staticPack.newGreen = 237/256.0f;
				FxInfoPack.staticPack.newBlue = 66/256.0f;
				int launchAmount = CalnoLioBase.Rand.Next(hitCount+1);
				FxChunksGeneral.LaunchGroupSpread(launchAmount);
				
				FxInfoPack.staticPack.newRed = 99/256.0f;
				FxInfoPack.staticPack.newGreen = 235/256.0f;
				FxInfoPack.staticPack.newBlue = 237/256.0f;
				launchAmount = CalnoLioBase.Rand.Next(hitCount+1);
				FxChunksGeneral.LaunchGroupSpread(launchAmount);
				
				FxInfoPack.staticPack.newRed = 194/256.0f;
				FxInfoPack.staticPack.newGreen = 85/256.0f;
				FxInfoPack.staticPack.newBlue = 127/256.0f;
				
				launchAmount = CalnoLioBase.Rand.Next(hitCount+1);
				FxChunksGeneral.LaunchGroupSpread(launchAmount);
			}
		}
	}
	
	/// <summary>
	/// A one-shot burst that grows with the hit count: each of the three colours gets
	/// Next(3)+hitCount+2 pieces. It also adds a small downward-y pull and a delayed slowdown.
	/// </summary>
	public void LaunchConfetti()
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			FxInfoPack.staticPack.acc.set(0.0f, 0.00003f);
			FxInfoPack.staticPack.decelSpeed = 0.0002f;
			FxInfoPack.staticPack.decelWaitTime = 250.0f;
			FxInfoPack.staticPack.decelActiveTime = 250.0f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.launchAngleRange = 360.0f;
			FxInfoPack.staticPack.newIdleAnimIndex = 42;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 4.0f;
			FxInfoPack.staticPack.endScale = 1.0f;
			FxInfoPack.staticPack.lifetime = 3000.0f;
			
			FxInfoPack.staticPack.newRed = 242/256.0f;
			FxInfoPack.staticPack.newGreen = 237/256.0f;
			FxInfoPack.staticPack.newBlue = 66/256.0f;
			int launchAmount = CalnoLioBase.Rand.Next(3);
			FxChunksGeneral.LaunchGroupSpread(launchAmount+hitCount+2);
			
			FxInfoPack.staticPack.newRed = 99/256.0f;
			FxInfoPack.staticPack.newGreen = 235/256.0f;
			FxInfoPack.staticPack.newBlue = 237/256.0f;
			launchAmount = CalnoLioBase.Rand.Next(3);
			FxChunksGeneral.LaunchGroupSpread(launchAmount+hitCount+2);
			
			FxInfoPack.staticPack.newRed = 194/256.0f;
			FxInfoPack.staticPack.newGreen = 85/256.0f;
			FxInfoPack.staticPack.newBlue = 127/256.0f;
			launchAmount = CalnoLioBase.Rand.Next(3);
			FxChunksGeneral.LaunchGroupSpread(launchAmount+hitCount+2);
		}
	}
	
	public override bool TrashCanCallFunction()
	{
		return false;
	}
	
	/// <summary>
	/// Contact means the centres are closer than the two half-widths added together. normalVec then
	/// points from the player to the pinata with that combined length. Coincident centres count as
	/// no contact.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		if (player != null && player.CollOn() && !player.Deleted())
		{
			CollHelp.finalCollHit.Reset();
			pushVec.set(0.0f);
			normalVec.set(0); // clear
			bool directTest = false;
			
			// direct test
			scrapVec1.set(pos);
			scrapVec1.subtract(player.pos);
			
			float checkDist = hitWidthHalf+player.hitWidthHalf;
			if (scrapVec1.length() < checkDist && !scrapVec1.isZero())
			{
				scrapVec1.normalize();
				scrapVec1.multiply(checkDist);
				normalVec.add(scrapVec1);
				scrapVec1.add(player.pos);
				directTest = true;
				pushVec.add(scrapVec1);
			}
			
			if (directTest)
			{
				// A boosting player deals one point of damage. This pinata is listed as the
				// instigator, so the class type 82 check in DamageHit does not block it.
				if (player.IsBoostingAttack())
				{
					DamageInfo.staticDamage.Clear();
					DamageInfo.staticDamage.instigator = this;
					DamageInfo.staticDamage.attackDir.set(normalVec);
					DamageInfo.staticDamage.damageAmount = 1;
					DamageInfo.staticDamage.damageType = 64;
					DamageHit(DamageInfo.staticDamage);
				}
				// The pinata is pushed away from the player whether or not damage was dealt.
				normalVec.normalize();
				normalVec.multiply(wallHitSpeedBounce+(float)CalnoLioBase.Rand.NextDouble()*wallHitSpeedBounce);
				vel.add(normalVec);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Only the first wall hit in a frame is resolved. Later ones just snap back to kh. The flag
	/// set at the end keeps kh frozen in Update on the next frame.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if (!hadWallCollision)
		{
			// watch for startInside, and properly reject force
			if (collHit.startInside)
			{
				if (stuckInsideSameCount == 0 && !hadPlayerCollision)
				{
					stuckInsideSameCount++;
					pos.set(kh);
					MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				}
				else
				{
					pos.set(kh);
					vel.set(oldVel);
				}
			}
			else
			{
				// Shifts the object by the gap between the contact point and lineEndPos, reflects
				// the velocity, then nudges it one normal off the wall.
				pushVec.set(collHit.pos);
				pushVec.subtract(lineEndPos);
				pos.add(pushVec);
				MathHelp.ReflectVector(vel, collHit.normal, vel, collHit.bounceBallFactor, collHit.frictionBall);
				pos.add(collHit.normal);
			}
		}
		else
			pos.set(kh);
		
		UpdateCollExtents();
		
		hadWallCollision = true;
	}
	
	public override void DrawShadow()
	{
	}
	
	public override void Draw()
	{
		// Keeps the frame index in range before drawing.
		currentAnim.ClampFrameNum();
		DrawSpriteAnimCamera(currentAnim, 0, cellWidth, cellHeight);
	}
	
	/// <summary>
	/// Writes the base fields, then the four ball types as labelled ints. The order must match
	/// LoadLevelData exactly.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		// keep take track of editorNames indices startng at 0
		
		int editorNameIndex = 0; // starting index
		//----- base ---------
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, ballType1);
		editorNameIndex++; // over-increment = ok
		
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, ballType2);
		editorNameIndex++; // over-increment = ok
		
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, ballType3);
		editorNameIndex++; // over-increment = ok
		
		saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[editorNameIndex], verbose);
		saveStr = EditObj.saveValue(saveStr, ballType4);
		editorNameIndex++; // over-increment = ok
		
		return saveStr;
	}
	
	/// <summary>
	/// Reads the same four labelled ints in the order SaveEditorData wrote them.
	/// </summary>
	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		//----- base ---------
		base.LoadLevelData(scanner, verbose);
		
		// find extra vars
		PigGameObj.LoadVerbose(scanner, verbose);
		ballType1 = PigGameObj.LoadInt(scanner);
		
		PigGameObj.LoadVerbose(scanner, verbose);
		ballType2 = PigGameObj.LoadInt(scanner);
		
		PigGameObj.LoadVerbose(scanner, verbose);
		ballType3 = PigGameObj.LoadInt(scanner);
		
		PigGameObj.LoadVerbose(scanner, verbose);
		ballType4 = PigGameObj.LoadInt(scanner);
	}
	
	/// <summary>
	/// Adds four int inputs at the shared PigGameObj.infoIndex and moves it past each one, so later
	/// code adds its buttons after these.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		// keep take track of editorNames indices startng at 0
		int editorNameIndex = 0; // starting index
		
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, 
		                                                                          editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, 
		                                                                          editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, 
		                                                                          editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, 
		                                                                          editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		
		return infoButtons;
	}
	
	/// <summary>
	/// Adds the ball name for ballNum to the label of the button in the given slot. That slot must
	/// hold an EditorButtonInput.
	/// </summary>
	private void SetupDetails(EditorButtonBase[] infoButtons, int ballNum, int _BALL_TYPE)
	{
		EditorButtonInput buttonInfo = (EditorButtonInput)infoButtons[ _BALL_TYPE ];
		string ballString = BallSpawner.GetBallString(ballNum);
		buttonInfo.AddToButtonName(" " + ballString);
	}
	
	/// <summary>
	/// Labels are added first, then the current values are shown.
	/// </summary>
	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		SetupDetails(infoButtons, ballType1, EDITOR_BALL_TYPE1);
		SetupDetails(infoButtons, ballType2, EDITOR_BALL_TYPE2);
		SetupDetails(infoButtons, ballType3, EDITOR_BALL_TYPE3);
		SetupDetails(infoButtons, ballType4, EDITOR_BALL_TYPE4);
		
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[ EDITOR_BALL_TYPE1 ], ballType1);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[ EDITOR_BALL_TYPE2 ], ballType2);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[ EDITOR_BALL_TYPE3 ], ballType3);
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[ EDITOR_BALL_TYPE4 ], ballType4);
	}
	
	/// <summary>
	/// Clamps the value to 0 through 32, so 40 becomes 32, and sets updateInfoButton when it
	/// clamps. The value is then stored in the field that matches the function number.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		int maxType = 32;
		int editValue = inputButton.GetInt();
		if (editValue < 0)
		{
			editValue = 0;
			PigGameObj.updateInfoButton = true;
		}
		else if (editValue > maxType)
		{
			editValue = maxType;
			PigGameObj.updateInfoButton = true;
		}
		
		switch (functionNumber)
		{
		case EDITOR_BALL_TYPE1:
			ballType1 = editValue;
			break;
		case EDITOR_BALL_TYPE2:
			ballType2 = editValue;
			break;
		case EDITOR_BALL_TYPE3:
			ballType3 = editValue;
			break;
		case EDITOR_BALL_TYPE4:
			ballType4 = editValue;
			break;
		}
	}
	
	/// <summary>
	/// Copies the base fields, then the four ball types. src must be a MobPinataObj or the cast
	/// throws.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		MobPinataObj srcObj = (MobPinataObj)src;
		
		ballType1 = srcObj.ballType1;
		ballType2 = srcObj.ballType2;
		ballType3 = srcObj.ballType3;
		ballType4 = srcObj.ballType4;
	}
}
