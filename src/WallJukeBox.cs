/*
 * Jukebox wall object drawn as a 64 by 64 block, taken from fixed pools of 1800 instances rather
 * than created per launch. StaticLoad builds a game pool and an editor pool once and marks every
 * entry deleted on each call; LaunchObj reuses the first deleted entry the level accepts. A ball
 * of class type 854 switches it from off to start-up, which turns into playing after 1000 time
 * units. While playing it loops sound 585, sways, pulses and sprays particles until playingTimer
 * runs out, and each further such ball refills that timer. Boosting players shake it, and Draw
 * applies the shake only while drawing.
 */
using UnityEngine;
using System.IO;

public sealed class WallJukeBox : WallBlock
{
	static private SpriteAnimationSet spriteAnimSet = null;

	public const int ANIMS_JUKEBOX_OFF = 0;
	public const int ANIMS_JUKEBOX_ON = 1;

	public const int objMax = 1800;

	/// <summary>
	/// Points at whichever pool StaticLoad or LaunchObj used last, and is reassigned on every
	/// launch.
	/// </summary>
	static public WallJukeBox[] objList; // all wall objs in the game
	static public WallJukeBox[] objListGame;
	static public WallJukeBox[] objListEditor;

	private static int nextAnimFrame;

	public float playSpeed = 0.041666668f;

	/// <summary>
	/// bumpTimer limits shake reactions to one per 1500 time units; soundFXTimer paces the particle
	/// bursts.
	/// </summary>
	DelayTimer bumpTimer = new DelayTimer (1500);
	DelayTimer soundFXTimer = new DelayTimer (250);
	float playingTimer = 10000f;

	float totalTime = 0;

	float shakeSpeed = 0.06f;
	float shakeSize = 15;
	Vec2 shakePos = new Vec2 ();

	bool shakeSide = false;

	Vec2 oldPos = new Vec2 ();

	/// <summary>
	/// Zero means no looped sound is held; pause, unpause and deletion all test or reset it.
	/// </summary>
	long soundId = 0;

	DelayTimer pulseTimer = new DelayTimer (1000);

	public WallJukeBox () : base()
	{
		cellWidth = 32;
		cellHeight = 32;

		hitWidthHalf = 16;
		hitHeightHalf = 16;

		breakable = true;

		cancelsBoostOnTouch = false;

		classType = 197;

		worldType = 7;

		soundMaxDist = 1200f;
		soundFullVolume = 700f;

		collFlags = 7;
	}

	/// <summary>
	/// The pools are allocated once, but every call marks all entries of both pools deleted, which
	/// through the SetDeleted override also drops their sounds; objList is left pointing at the
	/// editor pool.
	/// </summary>
	public static void StaticLoad ()
	{
		if (spriteAnimSet == null) {
			spriteAnimSet = new SpriteAnimationSet ("data/levelobjs.png", 24, 32, 32);

			int coreCellWidth = 64;
			int coreCellHeight = 64;

			spriteAnimSet.InitAnimData (ANIMS_JUKEBOX_OFF, true, coreCellWidth, coreCellHeight, new Point (13, 18), 1);
			spriteAnimSet.InitAnimData (ANIMS_JUKEBOX_ON, true, coreCellWidth, coreCellHeight, new Point (12, 18), 1);
		}

		if (objListGame == null) {

			objListGame = new WallJukeBox[objMax];

			for (int i = 0; i < objListGame.Length; i++) {
				objListGame [i] = new WallJukeBox ();
				objListGame [i].LoadContent ();
			}

			objListEditor = new WallJukeBox[objMax];

			for (int i = 0; i < objListEditor.Length; i++) {
				objListEditor [i] = new WallJukeBox ();
				objListEditor [i].LoadContent ();
			}
		}

		objList = objListGame;

		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted ();
		}

		objList = objListEditor;

		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted ();
		}
	}

	override public void onPause()
	{		
		// soundId is kept after stopping, so onUnPause can tell that a loop was running and start
		// a new one if the box is still playing.
		if (soundId != 0) {
			StopSound (soundId );
		}
	}

	override public void onUnPause()
	{
		if (soundId != 0 && currentState == STATE_PLAYING) {
			soundId = PigGameObj.PlaySoundLooped (585);
			UpdateVolume ();
		}
	}

	override public void SetDeleted()
	{
		StopSound (soundId);
		// Clearing soundId stops onUnPause from restarting the loop on a deleted object.
		soundId = 0;
		base.SetDeleted ();
	}

	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;

		scale.set(2f);
		origin.set(0.5f);

		hitWidthHalf = 32;
		hitHeightHalf = 32;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch (Vec2 spawnPos, float newAngle)
	{
		Spawn ();

		currentAnimation = spriteAnimSet.NewAnimation (ANIMS_JUKEBOX_OFF, animTimePerFrame, playSpeed);

		pos.set(spawnPos);
		oldPos.set (spawnPos);

		angle = newAngle;

		// nextAnimFrame is shared and goes round robin, so successive jukeboxes start on different
		// frames, wrapping at the frame count of the off animation.
		SetAnimFrame (nextAnimFrame);
		nextAnimFrame++;

		if (nextAnimFrame >= currentAnimation.NumFrames ()) {
			nextAnimFrame = 0;
		}

		currentAnimation.CreateSprites (3);
		currentAnimation.SetupSprite (0, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite (1, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite (2, false, origin, 1, pos, angle, scale, color);

		// The randomized timer and pulse phase keep several playing jukeboxes from pulsing in
		// step.
		pulseTimer.RandomizeInternalTimer ();
		pulseState = CalnoLioBase.Rand.Next (PULSE_STATE_MAX);

		soundId = 0;

		// The centre moves 32 along each axis, turning with the angle: spawn (100, 100) becomes
		// (132, 132) at 0, (68, 132) at 90, (68, 68) at 180 and (132, 68) at 270; any other angle
		// is treated like 0.
		if (newAngle == 90) {
			pos.set (spawnPos.x - 32, spawnPos.y + 32);
		} else if (newAngle == 180) {
			pos.set (spawnPos.x - 32, spawnPos.y - 32);
		} else if (newAngle == 270) {
			pos.set (spawnPos.x + 32, spawnPos.y - 32);
		} else {
			pos.set (spawnPos.x + 32, spawnPos.y + 32);
		}



		cellWidth = 64;
		cellHeight = 64;

		// Half sizes become the full 64, overriding LoadContent; Update also uses hitWidthHalf as
		// the circle radius for ball hits.
		hitWidthHalf = cellWidth;
		hitHeightHalf = cellHeight;

		collRect.FindCollRect (pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents ();


		SetState (STATE_OFF);
	}

	/// <summary>
	/// Scans the pool for the first deleted entry that the level also accepts; if none qualifies it
	/// reports through CouldntGetNewObj and returns null.
	/// </summary>
	public static WallJukeBox LaunchObj (Vec2 spawnPos, float newAngle)
	{
		if (PigGameBase.editorActive) {
			objList = objListEditor;
		} else {
			objList = objListGame;
		}

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList [i].Deleted () && MidGame.CurrentLevel ().GetNewWallObj (objList [i]) >= 0)
			{
				objList [i].Launch (spawnPos, newAngle);
				return objList [i];
			}        
		}

		PigGameObj.CouldntGetNewObj ();
		return null ;
	}

	public static WallJukeBox LaunchObj (StringReader scanner, bool verbose)
	{        
		objList = objListGame; // always using the game list here

		for (int i = 0; i < objList.Length; i++)
		{
			if (objList [i].Deleted () && MidGame.CurrentLevel ().GetNewWallObj (objList [i]) >= 0)
			{
				objList [i].LoadLevelData (scanner, verbose);
				objList [i].Launch (objList[i].pos, objList[i].angle);                
				return objList [i];
			}         
		}

		PigGameObj.CouldntGetNewObj ();
		return null;
	}

	public override bool DamageHit (DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0 && damageInfo.instigator != null) {
		}
		return false;
	}

	/// <summary>
	/// Only class type 854 returns true: it starts an off jukebox, refills the timer of a playing
	/// one and leaves start-up unchanged.
	/// </summary>
	public bool IsCoin(int classType)
	{
		if(classType == 854)
		{
			if (currentState == STATE_OFF) {
				SetState (STATE_START_UP);
			} else if (currentState == STATE_PLAYING) {
				playingTimer = PLAYING_TIMER_MAX;
			}

			return true;
		}
		return false;
	}

	public override bool CollHitThisBall(BallObj ballObj)
	{
		// IsCoin runs first for its state change, its result goes to the ball's Deleted, and base
		// handling follows in every case.
		ballObj.Deleted (IsCoin (ballObj.classType));
		
		return base.CollHitThisBall (ballObj);
	}

	override public bool BallBumped(BallObj ballObj)
	{
		ballObj.Deleted (IsCoin (ballObj.classType));

		return base.BallBumped (ballObj);
	}

	override public bool PlayerBumped (Player bumpPlayer)
	{
		base.PlayerBumped (bumpPlayer);

		// A shake needs a boosting attack, speed above 0.2 and a ready bumpTimer; base handling
		// runs first regardless, and the method always returns false.
		if (bumpPlayer.IsBoostingAttack () && bumpPlayer.GetVelocity ().length () > 0.2f && bumpTimer.isReady()) {

			bumpTimer.reset ();

			PigGameObj.PlaySound (285);
			shakeSize = 13f;
			// Resetting totalTime starts the shake sine at 0, and since totalTime also drives the
			// playing sway, a bump restarts the sway phase as well.
			totalTime = 0;

			PigGameObj.scrapVec1.set (bumpPlayer.pos);
			PigGameObj.scrapVec1.subtract (pos);

			shakeSide = true;
			// The shake axis follows the larger offset component: a player at (+50, +10) from the
			// centre shakes it horizontally.
			if (Mathf.Abs (PigGameObj.scrapVec1.x) > Mathf.Abs (PigGameObj.scrapVec1.y)) {
				shakePos.set (shakeSize, 0);
			} else {
				shakeSide = false;
				shakePos.set (0, shakeSize);
			}
		}

		return false;
	}

	void UpdateVolume()
	{
		float distVol = GetVolumeFromCamera (soundMaxDist, soundFullVolume);

		// Volume is soundFullVolumeMod times a camera distance factor based on the 1200 maximum
		// and 700 full-volume distances.
		MidGame.soundManager.setSoundVolume (585, soundId, soundFullVolumeMod * distVol);

	}

	public override void SetState (int newState)
	{
		// oldState keeps a repeated switch to playing from starting a second loop; in that case it
		// only refills playingTimer. The start-up sound plays only while the box is on screen.
		int oldState = currentState;

		currentState = newState;
		currentStateTime = 0;

		switch (currentState)
		{
		case STATE_OFF:

			StopSound (soundId);
			soundId = 0;
			PlayAnim (ANIMS_JUKEBOX_OFF, playSpeed);
			break;
		case STATE_START_UP:
			if(OnScreen())
			{
				PigGameObj.PlaySound (590);
			}
			PlayAnim (ANIMS_JUKEBOX_ON, playSpeed);	
			break;
		case STATE_PLAYING:

			playingTimer = PLAYING_TIMER_MAX;

			if (oldState != currentState) {
				soundId = PigGameObj.PlaySoundLooped (585);
				UpdateVolume ();
			}
		
			PlayAnim (ANIMS_JUKEBOX_ON, playSpeed);	
			break;
		}
	}

	public const int STATE_OFF = 0;
	public const int STATE_START_UP = 1;
	public const int STATE_PLAYING = 2;

	private const float PLAYING_TIMER_MAX = 10000f;
	private const float SOUND_FX_BASE = 250;

	public override void Update(FrameTime frameTime)
	{

		base.Update(frameTime);

		float step = frameTime.GetStep () * lm;
		currentStateTime += step;
		totalTime += step;

		// The shake oscillates with sin(1.2 * totalTime) and shrinks by step * 0.06, so starting
		// from 13 it fades out in about 217 time units.
		if (shakeSize > 0) {
			if (shakeSide) {
				shakePos.set (shakeSize * Mathf.Sin (1.2f * totalTime), 0);
			} else {
				shakePos.set (0, shakeSize * Mathf.Sin (1.2f * totalTime));				
			}

			shakeSize -= step * shakeSpeed;
		}

		if (!Deleted ()) {

			if (currentState == STATE_START_UP) {

				if (currentStateTime > 1000f) {
					SetState (STATE_PLAYING);
				}           

			} else if (currentState == STATE_PLAYING) {
				// The sway swings between -20 and 20 degrees with a period of about 628 time
				// units.
				angle = 20f * Mathf.Sin (.01f * totalTime);
				UpdateVolume ();
				playingTimer -= step;

				if (playingTimer <= 0) {
					SetState (STATE_OFF);
				}
			}

			// Only the first live, collidable ball overlapping the circle of radius hitWidthHalf
			// is handled each update.
			for (int i = 0; i < currentLevel.ballListCurr; i++) {

				BallObj curBall = currentLevel.ballList [i];

				if (curBall != null && curBall.CollOn () && !curBall.Deleted () && CollHelp.CircleCircleHit (pos, hitWidthHalf, curBall.pos, curBall.hitWidthHalf, true)) {
					CollHitThisBall (curBall);
					break;
				}

			}

		}

		bumpTimer.update (step);

		if (currentState == STATE_OFF) {
			angle = 0f;
			pulseState = PULSE_STATE_OFF;

		} else if (currentState == STATE_PLAYING) {

			SoundFXUpdate (step, false);

			pulseTimer.update (step);

			if (pulseTimer.isReady ()) {
				pulseTimer.reset ();

				// Pulse phases go grow, shrink, off, then wrap back to grow, each lasting one
				// pulseTimer interval of 1000.
				pulseState++;

				if (pulseState == PULSE_STATE_MAX) {
					pulseState = PULSE_STATE_GROW;
				}
			}

		}
	}

	const int PULSE_STATE_GROW = 0;
	const int PULSE_STATE_SHRINK = 1;
	const int PULSE_STATE_OFF = 2;
	const int PULSE_STATE_MAX = 3;
	int pulseState = PULSE_STATE_GROW;

	override public bool CanBeBouncer()
	{
		if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BREAK_SPACE_BLOCK) {
			return false;
		}

		return true;
	}

	public void SoundFXUpdate(float timestep, bool force)
	{
		soundFXTimer.update (timestep);

		if (soundFXTimer.isReady () || force) {
			// The next burst follows after 250 plus a random amount from RandFloatRange with 100.
			soundFXTimer.reset (SOUND_FX_BASE + MathHelp.RandFloatRange (CalnoLioBase.Rand, 100f));

			float ofsY = 48;
			float startPrepFire = 0.0015f;

			FxInfoPack.staticPack.Clear();

			MathHelp.AngToVector (MathHelp.toRadians(angle + 90f), PigGameObj.scrapVec1);
			MathHelp.AngToVector (MathHelp.toRadians(angle), PigGameObj.scrapVec2);

			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1.x * ofsY, PigGameObj.scrapVec1.y * ofsY);


			FxInfoPack.staticPack.speedAdd = .2f;
			FxInfoPack.staticPack.speedMin = .5f;
			FxInfoPack.staticPack.decelSpeed = startPrepFire;
			FxInfoPack.staticPack.decelSpeedSpin = 0.0002f;
			FxInfoPack.staticPack.velLaunchAngle = angle + 90f;
			FxInfoPack.staticPack.launchAngle = angle + 90f;
			FxInfoPack.staticPack.launchAngleRange = 180f;
			FxInfoPack.staticPack.newIdleAnimIndex = 9;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.playSpeed = 0;
			FxInfoPack.staticPack.startScale = 1f;
			FxInfoPack.staticPack.endScale = 5f;

			FxInfoPack.staticPack.newRed = (float) CalnoLioBase.Rand.NextDouble ();
			FxInfoPack.staticPack.newGreen = (float) CalnoLioBase.Rand.NextDouble ();
			FxInfoPack.staticPack.newBlue = (float) CalnoLioBase.Rand.NextDouble ();
			FxInfoPack.staticPack.endAlpha = 1f;
			FxInfoPack.staticPack.advColors = true;
			FxInfoPack.staticPack.endRed = (float) CalnoLioBase.Rand.NextDouble ();
			FxInfoPack.staticPack.endGreen = (float) CalnoLioBase.Rand.NextDouble ();
			FxInfoPack.staticPack.endBlue = (float) CalnoLioBase.Rand.NextDouble ();

			FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
			FxInfoPack.staticPack.spinSpeedMin = 0.03f;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.lifetime = 1500;
			FxChunksGeneral.LaunchGroupSpread (CalnoLioBase.Rand.Next(1,2));

			// The second burst reuses every pack field from the first except position and angles,
			// and is placed 48 units on the opposite side, at angle - 90 instead of angle + 90.
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.velLaunchAngle = angle - 90f;
			MathHelp.AngToVector (MathHelp.toRadians(FxInfoPack.staticPack.velLaunchAngle), PigGameObj.scrapVec1);
			FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1.x * ofsY, PigGameObj.scrapVec1.y * ofsY);

			FxInfoPack.staticPack.launchAngle = FxInfoPack.staticPack.velLaunchAngle;
			FxChunksGeneral.LaunchGroupSpread (CalnoLioBase.Rand.Next(1,2));
		}
	}

	public override void Draw()
	{
		// pos is shifted by the shake only while drawing and restored from oldPos at the end, so
		// logic and collision keep the unshaken position.
		oldPos.set (pos);

		if (shakeSize > 0)
		{
			pos.add (shakePos);
		}

		DrawSpriteAnimationCameraShadow (ANIMS_JUKEBOX_ON, currentAnimation, PigGameObj.shadowOfsHigh);

		DrawSpriteAnimationCamera (ANIMS_JUKEBOX_OFF, currentAnimation);

		if (pulseState != PULSE_STATE_OFF) {
			float old = color.b;
			color.b = 0.5f;

			if (pulseState == PULSE_STATE_GROW) {
				// Pulse sprite alpha follows pulseTimer: at 30% done it is 0.3 while growing and
				// 0.7 while shrinking; afterwards alpha goes back to 1 and blue to its saved
				// value.
				color.a = pulseTimer.percentDone ();
			} else {
				color.a = 1f - pulseTimer.percentDone ();
			}
			DrawSpriteAnimationCamera (2, currentAnimation);
			color.a = 1f;
			color.b = old;
		}

		DrawDecals ();

		pos.set (oldPos);
	}
}
