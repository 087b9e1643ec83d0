/*
 * Runs a pooled barf projectile that flies from a spitter, slows down and splashes on almost
 * anything it touches. A fixed gameplay pool and a fixed editor pool of 400 each are built by
 * StaticLoad, and LaunchObj takes the first deleted slot. Launch sets the direction and a speed
 * that depends on the spitter's class. Update moves the blob, wobbles its sprite and advances the
 * spit and idle states. Walls, damage, players, other balls and the lifetime limit all lead to
 * Explode, which plays effects and returns the blob to the pool through SetDeleted.
 */
using UnityEngine;

public sealed class BarfBlob : BallObj
{
	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	public new const int STATE_IDLE = 0;

	public new const int STATE_SPIT = 1;

	public new const int STATE_HIT_HARD = 20;

	public new const int STATE_DELETED = 21;

	public const int objMax = 400;

	public static BarfBlob[] objList;

	private static BarfBlob[] objListGame;

	private static BarfBlob[] objListEditor;

	private static int nextAnimFrame;

	private static float ballScale = 2f;

	public static float pushHitMag = 0.2f;

	private float totalLifetime;

	private static float spitSpeed = 0.55f;

	private static float lastSpitterTime = 100f;

	private static float spitFlyFastTime = 1000f;

	private static float lifetime = 3000f;

	private DelayTimer barfChunkTimer = new DelayTimer(100);

	private DelayTimer trailChunkTimer = new DelayTimer(50);

	public float playSpeed = 1f;

	private float decelMag = 0.0003f;

	private float decelSlowMag = 0.00015f;

	public BarfBlob()
	{
		suckableBall = true;
		flashBackgroundAlpha = 0f;
		// Other code can compare against classType 829 to recognise a blob; OtherBallCollision
		// also uses it to ignore blobs.
		classType = 829;
		if (MidGame.IsTablet())
		{
			// ballScale is static, so on tablets this changes the size of every blob, not only
			// this one.
			ballScale = BallObj.ballScaleOrig + Player.tabletExtraScale;
		}
		anims = new SpriteAnim[13];
		spriteAnimShared = new SpriteAnimShared[13];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 19f;
		hitHeightHalf = hitWidthHalf;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 2f;
	}

	public override bool isCaptureable()
	{
		return false;
	}

	public override float GetMyBallScale()
	{
		return ballScale;
	}

	public override void SetState(int newState)
	{
		// Every state change restores full suction, turns collision on and forgets the recent
		// spitter. Launch therefore assigns lastSpitterObj after calling SetState.
		suctionBallMag = 1f;
		CollOn(newCollOn: true);
		lastSpitterObj = null;
		base.SetState(newState);
		if (specialAttribute == 0)
		{
			PlayAnim(0, playSpeed);
		}
		switch (currentState)
		{
		case STATE_SPIT:
			// A freshly spat blob is barely affected by suction.
			suctionBallMag = 0.1f;
			break;
		}
	}

	public bool SetBarf()
	{
		specialAttribute = 1;
		PlayAnim(0, playSpeed);
		return true;
	}

	public override bool IsBarfedOn()
	{
		return true;
	}

	public override bool SetClean()
	{
		Explode(null);
		return true;
	}

	public override int GetBallCount()
	{
		return 1;
	}

	public static void LoadTextures()
	{
	}

	/// <summary>
	/// Scans whichever pool objList last pointed to, and counts live blobs in the current level
	/// whose attribute matches either argument.
	/// </summary>
	public static int ActiveCount(int attrType, int attrType2)
	{
		int count = 0;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i] != null && !objList[i].Deleted() && objList[i].currentLevel == MidGame.CurrentLevel() && (objList[i].specialAttribute == attrType || objList[i].specialAttribute == attrType2))
			{
				count++;
			}
		}
		return count;
	}

	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}
		if (objListGame == null)
		{
			objListGame = new BarfBlob[400];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new BarfBlob();
				objListGame[i].LoadContent();
			}
			objListEditor = new BarfBlob[400];
			for (int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new BarfBlob();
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
		int rowEnd = 32;
		// A looping 4-frame animation starting at cell (19,7) on 32-pixel cells.
		InitAnim(0, newLooping: true, rowEnd, rowEnd, new Point(19, 7), 4);
		PlayAnim(0, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		scale.set(GetMyBallScale());
		origin.set(0.5f);
	}

	public static BarfBlob LaunchObj(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj)
	{
		objList = ((!PigGameBase.editorActive) ? objListGame : objListEditor);
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted())
			{
				objList[i].Launch(spawnPosX, spawnPosY, newAngle, newDirX, newDirY, spit, newSpitterObj);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY, float newAngle, float newDirX, float newDirY, bool spit, PigGameObj newSpitterObj)
	{
		specialAttribute = 1;
		pos.set(spawnPosX, spawnPosY);
		Spawn();
		partType = -1;
		// Each spawn takes the shared spawn angle and then advances it, so consecutive spawns
		// start at different rotations.
		angle = WallSpaceBreakBlock.spawnAngle;
		WallSpaceBreakBlock.spawnAngle += WallSpaceBreakBlock.spawnAngleAddBall;
		collRect.FindCollRect(spawnPosX, spawnPosY, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		totalLifetime = 0f;
		CollOn(newCollOn: true);
		// A zero direction cannot be normalised, so the blob is placed at rest in the idle state.
		if (newDirX == 0f && newDirY == 0f)
		{
			vel.set(0f);
			SetState(STATE_IDLE);
		}
		else
		{
			vel.x = newDirX;
			vel.y = newDirY;
			vel.normalize();
			if (spit)
			{
				// Spitters of class 11 give flySpeed and class 810 gives spitSpeed (0.55); any
				// other or null spitter gives bigSpitSpeed.
				if (newSpitterObj != null && newSpitterObj.classType == 11)
				{
					newMaxSpeed = flySpeed;
				}
				else if (newSpitterObj != null && newSpitterObj.classType == 810)
				{
					newMaxSpeed = spitSpeed;
				}
				else
				{
					newMaxSpeed = BallObj.bigSpitSpeed;
				}
				vel.multiply(newMaxSpeed);
				SetState(STATE_SPIT);
			}
			else
			{
				newMaxSpeed = BallObj.initialFlySpeed;
				vel.multiply(newMaxSpeed);
				SetState(STATE_IDLE);
			}
		}
		// kh and oldVel are the last known position and velocity that Update keeps while no wall
		// collision occurs.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
		SetBarf();
		// Staggers the starting animation frame across blobs, wrapping at the frame count.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnim.NumFrames())
		{
			nextAnimFrame = 0;
		}
		lastSpitterObj = newSpitterObj;
		originalSpitterObj = newSpitterObj;
	}

	private new void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		SetDeleted();
		return true;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		// A blob cannot be damaged by the object that spat it.
		if (originalSpitterObj != null && damageInfo.instigator == originalSpitterObj)
		{
			return false;
		}
		Explode(null);
		return true;
	}

	public override void HitWallBounce(CollHit collHit)
	{
		Explode(null);
	}

	public override bool Explode(PigGameObj hitObj)
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.spawnRangeX = 10f;
			FxInfoPack.staticPack.spawnRangeY = 10f;
			FxInfoPack.staticPack.speedAdd = 0.4f;
			FxInfoPack.staticPack.speedMin = 0.05f;
			FxInfoPack.staticPack.decelSpeed = 0.0006f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.05f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.decelSpeedSpin = 0.0005f;
			FxInfoPack.staticPack.velLaunchAngle = 0f;
			FxInfoPack.staticPack.launchAngleRange = 360f;
			FxInfoPack.staticPack.newIdleAnimIndex = 23;
			FxInfoPack.staticPack.newAlpha = 0.75f;
			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = 5f;
			FxInfoPack.staticPack.endScale = 0f;
			FxInfoPack.staticPack.lifetime = 900f;
			FxChunksGeneral.LaunchGroupSpread(2);
		}
		// The splash sound and deletion happen at every particle setting; only the particle burst
		// depends on it.
		PlaySoundInRangeRandBarf(MidGame.BARF_BLOB_SPLASH_SOUND1, 4, 400f, 50f);
		SetDeleted();
		return true;
	}

	public override bool HitPlayerCheck(Player player)
	{
		// Scales the blob's own velocity by 0.2 before pushing the player with it; the blob is
		// deleted right after.
		vel.multiply(pushHitMag);
		player.AddExternalVelocity(vel);
		Explode(player);
		return true;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
		// Deletion also moves the blob to STATE_DELETED, so the Update switch no longer drives it.
		SetState(STATE_DELETED);
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		if (otherBallObj == originalSpitterObj)
		{
			return false;
		}
		return base.AcceptsCollisionChanges(otherBallObj);
	}

	public override void SetStateHitHard()
	{
		SetState(STATE_HIT_HARD);
	}

	public override void OutOfBounds()
	{
		SetDeleted();
	}

	public override void BallGoesInTarget(PigGameObj targetObj, bool finalPoint)
	{
		SetDeleted();
	}

	private void IdleUpdate(float timestep)
	{
		// Above flySpeed the blob slows by decelMag, and its speed is capped at bigSpitSpeed; the
		// direction is kept by normalising and rescaling.
		if (currSpeed > flySpeed)
		{
			currSpeed = MathHelp.Decel(currSpeed, timestep, decelMag);
			if (currSpeed > BallObj.bigSpitSpeed)
			{
				currSpeed = BallObj.bigSpitSpeed;
			}
			vel.normalize();
			vel.multiply(currSpeed);
		}
		WatchBounds();
	}

	public override void BallHit(BallObj otherBallObj)
	{
		if (originalSpitterObj != null && otherBallObj == originalSpitterObj)
		{
			return;
		}
		// Balls of class 156 pass through without a splash.
		if (otherBallObj.classType == 156)
		{
			return;
		}
		// Pushes the other ball with 0.2 of the velocity from before this frame's collision, then
		// marks it barfed on.
		oldVel.multiply(pushHitMag);
		otherBallObj.AddExternalVelocity(oldVel);
		otherBallObj.BarfedOn(vel, pos, this, null);
		Explode(otherBallObj);
	}

	public override bool OtherBallCollision(BallObj otherBallObj)
	{
		// Blobs do not collide with other blobs.
		if (otherBallObj.classType == classType)
		{
			return false;
		}
		return base.OtherBallCollision(otherBallObj);
	}

	public override void Update(FrameTime frameTime)
	{
		float twoTimeStep = frameTime.GetStep() * lm;
		// currSpeed stays 0 while the game is paused outside menu goals, so speed-based logic sees
		// a stopped blob.
		currSpeed = 0f;
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
		{
			currSpeed = vel.length();
			currentStateTime += twoTimeStep;
			angle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
			totalLifetime += twoTimeStep;
			// After 3000 time units of movement, the blob explodes and skips the rest of the
			// update.
			if (!(totalLifetime <= lifetime))
			{
				Explode(null);
				return;
			}
			if (!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			// The last position is saved only when the blob is not stuck in a wall, so it holds a
			// point outside the wall to fall back to.
			if (stuckInsideSameCount == 0)
			{
				if (!hadWallCollision)
				{
					kh.set(pos);
				}
				oldVel.set(vel);
			}
			hadWallCollision = false;
			hadPlayerCollision = false;
			pos.add(twoTimeStep * vel.x, twoTimeStep * vel.y);
			// The width wobbles with a sine wave; with ballScale 2, x scale moves between 1.5 and
			// 2.5.
			float xScale = 0.5f * Mathf.Sin(currentStateTime * 0.01f) + ballScale;
			scale.set(xScale, scale.y);
			// For headings in the left half, including the same range one turn higher, the sprite
			// is mirrored and turned by 180 so it never draws upside down.
			if ((angle > 90f && angle < 270f) || (angle > 450f && angle < 630f))
			{
				Scale(0f - scale.x, scale.y);
				angle -= 180f;
			}
			else
			{
				Scale(scale.x, scale.y);
			}
		}
		switch (currentState)
		{
		case STATE_SPIT:
			// After 100 time units the spitter is forgotten and collision is turned back on; after
			// 1000 the blob drops to idle and starts slowing.
			if (lastSpitterObj != null && currentStateTime > lastSpitterTime)
			{
				lastSpitterObj = null;
				CollOn(newCollOn: true);
			}
			if (currentStateTime > spitFlyFastTime)
			{
				SetState(STATE_IDLE);
			}
			break;
		case STATE_IDLE:
			IdleUpdate(twoTimeStep);
			break;
		case STATE_HIT_HARD:
			// Returning here skips the collision-rect update and base.Update for the deleted blob.
			Explode(null);
			return;
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtentsNoAngle();
		base.Update(frameTime);
	}

	public override void RemoveFromMovingList()
	{
	}

	public override void AddToMovingList()
	{
	}

	public override void Draw()
	{
		// Outside the jumping state, a faint trail copy is drawn two hit radii behind the blob
		// against its velocity, stretched 1.8 times along x and squashed to 0.7 along y at 35%
		// alpha.
		if (currentState != STATE_JUMPING)
		{
			PigGameObj.scrapVec1.set(vel);
			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.multiply(-2f * hitWidthHalf);
			PigGameObj.scrapDrawVec1.set(pos);
			PigGameObj.scrapDrawVec1.add(PigGameObj.scrapVec1);
			PigGameObj.scrapDrawVec2.set(scale);
			PigGameObj.scrapDrawVec2.x *= 1.8f;
			PigGameObj.scrapDrawVec2.y *= 0.7f;
			currentAnim.Draw(PigGameObj.scrapDrawVec1, angle, origin, PigGameObj.scrapDrawVec2, Red(), Green(), Blue(), 0.35f * Alpha());
		}
		base.Draw();
	}
}
