/*
 * Runs a pool of clam figures on the level map, each driven by an integer state machine.
 * StaticLoad builds the pool once, and LaunchObj hands out free instances. SetState applies each
 * state's entry effects (animation, sounds, overlay, level power), and Update changes state by
 * elapsed time, the playerEntered flag and the map player's boost button. Draw renders two shadow
 * passes and the bobbing body, plus a full-screen dark overlay during the power-out states 20–23.
 * A gold clam adds 6 to every animation index it plays.
 */
using UnityEngine;

public sealed class MapClam : MapGameObj
{
	public MapClam()
	{
		// Each instance owns its anims, but spriteAnimShared is static and shared by all clams;
		// InitAnim fills it.
		this.anims = new SpriteAnim[ANIMS_MAX];
		MapClam.spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		this.cellWidth = 64;
		this.cellHeight = 64;
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
	}

	/// <summary>
	/// Resetting currentStateTime here is what makes the timed transitions in Update count from
	/// state entry. Animation indexes are a base plus isGoldOffset, so sleeping on a gold clam
	/// plays 1+6 = 7 (ANIMS_GOLD_SLEEPING). STATES_CONFRONT_CONTROLS_WAIT hits default and changes
	/// only the state and its timer.
	/// </summary>
	public override void SetState(int newState)
	{
		this.currentStateTime = 0f;
		this.currentState = newState;
		switch (this.currentState)
		{
		case STATES_SLEEPING:
			this.PlayAnim(1 + this.isGoldOffset, this.playSpeed);
			// bobYMod 0 stops the bob in Draw, and a zero shadow offset leaves the body at its
			// resting height.
			this.bobYMod = 0f;
			this.mapShadowYOfsUse = 0f;
			return;
		case STATES_MOUTH_FULL:
			this.barfOfs.set(0f);
			this.PlayAnim(3 + this.isGoldOffset, this.playSpeed);
			this.bobYMod = 0f;
			this.mapShadowYOfsUse = 0f;
			return;
		case STATES_SPIT_OUT:
			if (MidGame.storySuperHelper == null)
			{
				PigGameObj.PlaySound(MidGame.CLAM_SPIT_PLAYER_SOUND);
			}
			this.PlayAnim(4 + this.isGoldOffset, this.playSpeed);
			this.bobYMod = 0f;
			this.mapShadowYOfsUse = 0f;
			return;
		case STATES_JUST_PLAYED:
			this.barfOfs.set(0f);
			this.PlayAnim(2 + this.isGoldOffset, this.playSpeed);
			this.bobYMod = 0f;
			this.mapShadowYOfsUse = 0f;
			return;
		// bobYMod and the shadow offset are not set here, because Update ramps them from 0 to 1
		// over wakeUpTime.
		case STATES_WAKE_UP:
			this.barfOfs.set(0f);
			this.PlayAnim(this.isGoldOffset, this.playSpeed);
			return;
		case STATES_WAIT:
			// Entering WAIT clears the overlay and the static power-out flag, and it drops
			// playerEntered. A confront from WAIT therefore needs a new PlayerEnteredTile call.
			this.SetFullScreenDark(0f);
			MapClam.powerOutActive = false;
			this.barfOfs.set(0f);
			this.playerEntered = false;
			this.PlayAnim(this.isGoldOffset, this.playSpeed);
			return;
		case STATES_CONFRONT_START:
			this.barfOfs.set(0f);
			PigGameObj.PlaySoundRand(MidGame.CLAM_TALK1_SOUND, 3);
			this.PlayAnim(2 + this.isGoldOffset, this.playSpeed);
			return;
		case STATES_CONFRONT:
			this.barfOfs.set(0f);
			this.PlayAnim(2 + this.isGoldOffset, this.playSpeed);
			return;
		case STATES_CONFRONT_FINISHED:
			this.barfOfs.set(0f);
			this.PlayAnim(this.isGoldOffset, this.playSpeed);
			return;
		case STATES_POWER_OUT_START:
			PigGameObj.PlaySound(MidGame.LEVEL_POWER_DOWN);
			MidGame.SetAllPlayersToMovieMode();
			MusicManager.StopLevelMusicInstantly();
			// powerOutActive is static, so it blocks WAIT→CONFRONT_START for every clam until some
			// clam re-enters WAIT.
			MapClam.powerWasJustOut = true;
			MapClam.powerOutActive = true;
			currentLevel.ToggleAllPower(false);
			return;
		case STATES_POWER_OUT_WAIT:
			// Jumps straight to 0.8 darkness from the 0.95-scaled ramp of the start state.
			this.SetFullScreenDark(this.powerTargetDark);
			return;
		case STATES_POWER_OUT_COME_BACK:
			PigGameObj.PlaySound(MidGame.LEVEL_POWER_FLICKER);
			this.SetFullScreenDark(this.powerTargetDark);
			return;
		case STATES_POWER_OUT_END:
			PigGameObj.PlaySound(MidGame.LEVEL_POWER_UP);
			// Darkness is not cleared here; Update fades it from powerTargetDark to 0 over
			// powerOffStartTime.
			MidGame.EndAllPlayersToMovieMode();
			MusicManager.PlayMusicSimple();
			currentLevel.ToggleAllPower(true);
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Only Draw reads fullscreenAlpha, and only while the state is 20–23.
	/// </summary>
	private void SetFullScreenDark(float newAlpha)
	{
		this.fullscreenAlpha = newAlpha;
	}

	/// <summary>
	/// Only sleeping or just-played clams wake; calls in any other state do nothing.
	/// </summary>
	public void WakeUp()
	{
		if (this.currentState == STATES_SLEEPING || this.currentState == STATES_JUST_PLAYED)
		{
			this.SetState(STATES_WAKE_UP);
		}
	}

	/// <summary>
	/// The pool is filled once with objMax instances. Each instance loads its content and is then
	/// marked deleted, so LaunchObj sees every slot as free.
	/// </summary>
	public static void StaticLoad()
	{
		if (MapClam.spriteSheet == null)
		{
			MapClam.spriteSheet = new SpriteSheet("data/levelmap.png");
		}
		if (MapClam.objList == null)
		{
			MapClam.objList = new MapClam[objMax];
			for (int i = 0; i < MapClam.objList.Length; i++)
			{
				MapClam.objList[i] = new MapClam();
				MapClam.objList[i].LoadContent();
			}
			for (int j = 0; j < MapClam.objList.Length; j++)
			{
				MapClam.objList[j].SetDeleted();
			}
		}
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// Passes in any shared data already stored for this index, then stores the new animation's
		// shared data back for later instances.
		this.anims[newAnimIndex] = new SpriteAnim(MapClam.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, MapClam.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		MapClam.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override void LoadContent()
	{
		// A tinted sprite scaled by 100 serves as the black full-screen overlay; Draw changes only
		// its alpha.
		this.fullscreenDarkTexture = GLTexture.GetSpriteCollection("data/pigeatball_yellow_block.png");
		this.fullscreenDarkSprite = new SpriteObj(this.fullscreenDarkTexture);
		this.fullscreenDarkSprite.scale.set(100f, 100f);
		this.fullscreenDarkSprite.SetColor(0f, 0f, 0f, 1f);
		int rowEnd = 8;
		int columnEnd = 8;
		// Indexes 0–5 are the normal animations and 6–11 the gold ones. Each gold start frame is
		// its normal one with the second Point coordinate raised by 6, e.g. idle (3,1) and gold
		// idle (3,7).
		this.InitAnim(0, true, rowEnd, columnEnd, new Point(3, 1), 2);
		this.InitAnim(2, true, rowEnd, columnEnd, new Point(0, 0), 2);
		this.InitAnim(1, true, rowEnd, columnEnd, new Point(5, 1), 1);
		this.InitAnim(3, true, rowEnd, columnEnd, new Point(6, 1), 1);
		this.InitAnim(4, true, rowEnd, columnEnd, new Point(7, 1), 1);
		this.InitAnim(5, false, rowEnd, columnEnd, new Point(2, 0), 6);
		this.InitAnim(6, true, rowEnd, columnEnd, new Point(3, 7), 2);
		this.InitAnim(8, true, rowEnd, columnEnd, new Point(0, 6), 2);
		this.InitAnim(7, true, rowEnd, columnEnd, new Point(5, 7), 1);
		this.InitAnim(9, true, rowEnd, columnEnd, new Point(6, 7), 1);
		this.InitAnim(10, true, rowEnd, columnEnd, new Point(7, 7), 1);
		this.InitAnim(11, false, rowEnd, columnEnd, new Point(2, 6), 6);
		// Must follow the InitAnim calls, since SetState plays an animation.
		this.SetState(STATES_SLEEPING);
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(MapClam.defaultScale);
		this.origin.set(0.5f);
		this.hitWidthHalf = 32f;
		this.hitHeightHalf = 32f;
		// The 32-pixel half-size is scaled by defaultScale: 32 × 2.7 = 86.4.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	/// <summary>
	/// Resets an instance taken from the pool to the non-gold variant. It gives bobTime a random
	/// start below 2000 so clams bob out of phase. The WakeUp call at the end moves the fresh
	/// SLEEPING state straight into WAKE_UP.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		this.isGoldClam = false;
		this.isGoldOffset = 0;
		this.isBlinking = false;
		this.blinkTimer.resetRand(0.5f);
		this.SetState(STATES_SLEEPING);
		this.playerEntered = false;
		this.bobTime = (float)CalnoLioBase.Rand.NextDouble() * 2000f;
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.WakeUp();
		this.CollOn(false);
	}

	/// <summary>
	/// Returns the first deleted clam that the current level accepts (GetNewOtherObj ≥ 0), or null
	/// if none qualifies.
	/// </summary>
	public static MapClam LaunchObj(Vec2 spawnPos, float newAngle)
	{
		for (int i = 0; i < MapClam.objList.Length; i++)
		{
			if (MapClam.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(MapClam.objList[i]) >= 0)
			{
				MapClam.objList[i].Launch(spawnPos, newAngle);
				return MapClam.objList[i];
			}
		}
		return null;
	}

	public override void SetDeleted()
	{
		// Clearing gold before deletion makes a reused instance start as a normal clam.
		this.isGoldClam = false;
		this.isGoldOffset = 0;
		base.SetDeleted();
	}

	public void MakePowerOut()
	{
	}

	public void MakeGold()
	{
		this.isGoldClam = true;
		this.isGoldOffset = 6;
		// Moves the running animation into the gold range, e.g. awake 2 becomes 8. Later SetState
		// calls keep adding the offset.
		this.PlayAnim(this.GetAnimIndex() + this.isGoldOffset, this.playSpeed);
	}

	public void SetToMouthFull()
	{
		this.SetState(STATES_MOUTH_FULL);
	}

	public void PlayerEnteredTile()
	{
		if (!this.playerEntered)
		{
			this.playerEntered = true;
		}
	}

	public void PlayerExitedTile()
	{
		this.playerEntered = false;
	}

	public void PlayerPlayedLevels()
	{
		this.SetState(STATES_WAIT);
	}

	/// <summary>
	/// Ends a confront only while still confronting and with the player on the tile.
	/// </summary>
	public void PlayerTalkFinished()
	{
		if (this.currentState == STATES_CONFRONT && this.playerEntered)
		{
			this.SetState(STATES_CONFRONT_FINISHED);
		}
	}

	public bool FinishingJustPlayed()
	{
		// True for states 7, 8 and 9, the mouth-full → spit-out → just-played chain.
		return this.currentState == STATES_MOUTH_FULL || this.currentState == STATES_SPIT_OUT || this.currentState == STATES_JUST_PLAYED;
	}

	public bool PlayerStartedConfront()
	{
		return this.currentState == STATES_CONFRONT_START;
	}

	public bool PlayerConfronted()
	{
		return this.currentState == STATES_CONFRONT;
	}

	public void SetPlayerStartConfront()
	{
		this.SetState(STATES_CONFRONT_START);
	}

	public void SetPlayerConfrontControlsWait()
	{
		this.SetState(STATES_CONFRONT_CONTROLS_WAIT);
	}

	public void SetPlayerPowerOut(Player player)
	{
		this.SetState(STATES_POWER_OUT_START);
	}

	public bool PlayerCanConfront()
	{
		return this.currentState == STATES_WAIT || this.currentState == STATES_CONFRONT_FINISHED;
	}

	/// <summary>
	/// While not blinking, a ready blinkTimer starts the one-shot blink animation at triple speed.
	/// Once that animation finishes, the awake animation resumes. Update pauses blinkTimer during a
	/// blink.
	/// </summary>
	private void UpdateBlink(float timestep)
	{
		if (!this.isBlinking)
		{
			if (this.blinkTimer.isReady())
			{
				this.blinkTimer.reset();
				this.isBlinking = true;
				this.PlayAnim(5 + this.isGoldOffset, 3f * this.playSpeed);
				return;
			}
		}
		else if (this.AnimDone())
		{
			this.PlayAnim(2 + this.isGoldOffset, this.playSpeed);
			this.isBlinking = false;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// Step is frame step times lm. State time and bob advance even when gameplay is not
		// running, but no transition happens then.
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		this.bobTime += step;
		// Amplitude 5, angular rate 0.003, so one bob cycle takes about 2π/0.003 ≈ 2094 time
		// units.
		this.bobY = 5f * Mathf.Sin(MapClam.bobTimeMod * this.bobTime);
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			if (!this.isBlinking)
			{
				this.blinkTimer.update(step);
			}
			switch (this.currentState)
			{
			case STATES_SLEEPING:
				// Every 1000 units of sleepTimer, emits one looping fx chunk from the clam. Its
				// launch angle is 270 ± 20, and it grows from 0.5 to 1.5 scale over a 2500
				// lifetime.
				this.sleepTimer.update(step);
				if (this.sleepTimer.isReady())
				{
					this.sleepTimer.reset();
					PigGameObj.scrapVec1.set(1f, 0f);
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(this.pos);
					FxInfoPack.staticPack.speedAdd = 0.01f;
					FxInfoPack.staticPack.speedMin = 0.03f;
					FxInfoPack.staticPack.velLaunchAngle = 270f;
					FxInfoPack.staticPack.launchAngleRange = 20f;
					FxInfoPack.staticPack.newIdleAnimIndex = 5;
					FxInfoPack.staticPack.newLoopingAnim = true;
					FxInfoPack.staticPack.startScale = 0.5f;
					FxInfoPack.staticPack.endScale = 1.5f;
					FxInfoPack.staticPack.lifetime = 2500f;
					FxChunksGeneral.LaunchGroupSpread(1);
				}
				break;
			case STATES_WAKE_UP:
			{
				// Example: at 500 of 1000, bobYMod is 0.5 and the shadow offset is 0.5 × 10 = 5.
				// At 1000 the state goes to WAIT with bobYMod forced to 1.
				float wakeProgress = this.currentStateTime / MapClam.wakeUpTime;
				this.bobYMod = wakeProgress;
				this.mapShadowYOfsUse = wakeProgress * MapClam.mapShadowYOfs;
				if (this.currentStateTime >= MapClam.wakeUpTime)
				{
					this.SetState(STATES_WAIT);
					this.bobYMod = 1f;
				}
				break;
			}
			case STATES_JUST_PLAYED:
				// Wakes again only after 1000 units and once the player has left the tile.
				if (this.currentStateTime > 1000f && !this.playerEntered)
				{
					this.SetState(STATES_WAKE_UP);
				}
				break;
			case STATES_MOUTH_FULL:
			{
				float fillTime = 400f;
				float spitTime = 800f;
				if (this.currentStateTime < fillTime)
				{
					float fillProgress = this.currentStateTime / fillTime;
					// Swells over 400 units. At 200, progress is 0.5, barfOfs is (5, −5), and
					// scale is (3.2, 2.85). The spit starts after 800.
					this.barfOfs.set(fillProgress * MapClam.mouthFullOfs, -fillProgress * MapClam.mouthFullOfs);
					this.scale.set(Mathf.Lerp(MapClam.defaultScale, MapClam.mouthFullScaleX, fillProgress), Mathf.Lerp(MapClam.defaultScale, MapClam.mouthFullScaleY, fillProgress));
				}
				else
				{
					this.scale.set(MapClam.mouthFullScaleX, MapClam.mouthFullScaleY);
				}
				if (this.currentStateTime > spitTime)
				{
					this.SetState(STATES_SPIT_OUT);
				}
				break;
			}
			case STATES_SPIT_OUT:
			{
				float easeTime = 200f;
				float doneTime = 1000f;
				if (this.currentStateTime < easeTime)
				{
					// Scale eases back over 200 units (x is 3.2 at 100). After that, offset and
					// scale snap to rest, and the state becomes JUST_PLAYED after 1000.
					float easeProgress = this.currentStateTime / easeTime;
					this.barfOfs.set((easeProgress - 1f) * MapClam.mouthFullOfs, -(easeProgress - 1f) * MapClam.mouthFullOfs);
					this.scale.set(Mathf.Lerp(MapClam.mouthFullScaleX, MapClam.defaultScale, easeProgress), Mathf.Lerp(MapClam.mouthFullScaleY, MapClam.defaultScale, easeProgress));
				}
				else
				{
					this.barfOfs.set(0f, 0f);
					this.scale.set(MapClam.defaultScale);
				}
				if (this.currentStateTime > doneTime)
				{
					this.SetState(STATES_JUST_PLAYED);
				}
				break;
			}
			case STATES_POWER_OUT_START:
				// Ramps alpha linearly toward 0.95 over 2000 units, e.g. 0.475 at 1000.
				this.SetFullScreenDark(this.currentStateTime / MapClam.powerOffStartTime * this.powerTargetDarkStart);
				if (this.currentStateTime > MapClam.powerOffStartTime)
				{
					this.SetState(STATES_POWER_OUT_WAIT);
				}
				break;
			case STATES_POWER_OUT_WAIT:
				if (this.currentStateTime > MapClam.powerOffWaitTime)
				{
					this.SetState(STATES_POWER_OUT_COME_BACK);
				}
				break;
			case STATES_POWER_OUT_COME_BACK:
				// powerTimer is not reset on entry, so it carries over. Every 100 units it sets
				// the dark to 0.8 plus a random amount from RandFloatRange with 0.4.
				this.powerTimer += step;
				if (this.powerTimer >= this.powerTimerMax)
				{
					this.powerTimer = 0f;
					this.SetFullScreenDark(this.powerTargetDark + MathHelp.RandFloatRange(CalnoLioBase.Rand, 0.4f));
				}
				if (this.currentStateTime > MapClam.powerComeBackTime)
				{
					this.SetState(STATES_POWER_OUT_END);
				}
				break;
			case STATES_POWER_OUT_END:
			{
				// Fades from 0.8 to 0 over 2000 (0.4 at 1000), then snaps to 0 and returns to
				// WAIT.
				float fadeProgress = this.currentStateTime / MapClam.powerOffStartTime;
				float targetValue = Mathf.Lerp(this.powerTargetDark, 0f, fadeProgress);
				this.SetFullScreenDark(targetValue);
				if (this.currentStateTime > MapClam.powerOffStartTime)
				{
					this.SetFullScreenDark(0f);
					this.SetState(STATES_WAIT);
				}
				break;
			}
			case STATES_WAIT:
				// A confront needs all three conditions: player on the tile, no power-out, and the
				// boost button released.
				if (this.playerEntered && !MapClam.powerOutActive && MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
				{
					this.SetState(STATES_CONFRONT_START);
				}
				break;
			case STATES_CONFRONT_START:
				this.UpdateBlink(step);
				// Leaving the tile cancels only after 100 units in this state.
				if (this.currentStateTime > 100f && !this.playerEntered)
				{
					this.SetState(STATES_WAIT);
				}
				break;
			case STATES_CONFRONT_CONTROLS_WAIT:
				if (MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
				{
					this.SetState(STATES_CONFRONT);
				}
				// Checked after the boost test, so a player who has left the tile ends in WAIT
				// even in the same frame.
				if (!this.playerEntered)
				{
					this.SetState(STATES_WAIT);
				}
				break;
			case STATES_CONFRONT_FINISHED:
				// Falls back to WAIT after 1000 units or as soon as the player leaves.
				if (!this.playerEntered || this.currentStateTime > 1000f)
				{
					this.SetState(STATES_WAIT);
				}
				break;
			}
		}
	}

	public override void Draw()
	{
		if (this.currentAnim != null)
		{
			this.currentAnim.Update(MidGame.staticMidGame.frameTime);
		}
		this.currentAnim.ClampFrameNum();
		// First pass draws the shadow at the ground position. The lifted point then subtracts bob
		// × bobYMod, the shadow offset and defaultYOfs, and adds barfOfs. At full bob this raises
		// the body 5 + 10 + 16 = 31.
		this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		PigGameObj.scrapDrawVec1.set(this.pos);
		PigGameObj.scrapDrawVec1.y -= this.bobY * this.bobYMod;
		PigGameObj.scrapDrawVec1.y -= this.mapShadowYOfsUse;
		PigGameObj.scrapDrawVec1.y -= this.defaultYOfs;
		PigGameObj.scrapDrawVec1.add(this.barfOfs);
		PigGameObj.scrapDrawVec1.subtract(PigGameObj.shadowOfs2);
		// A second shadow-alpha pass at the lifted point shifted by shadowOfs2, before the offset
		// is added back for the body.
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfs2);
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 0);
		if (this.isGoldClam)
		{
			// Gold clams draw the same frame again with final argument 1.
			this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, this.scale, this.color, 1);
		}
		if (this.currentState >= 20 && this.currentState <= 23 && this.fullscreenAlpha > 0f)
		{
			bool isUI = BatchQuad.isUI;
			// The overlay is drawn with isUI set, and the caller's previous value is restored
			// afterwards.
			BatchQuad.isUI = true;
			this.fullscreenDarkSprite.SetColor(0f, 0f, 0f, this.fullscreenAlpha);
			this.fullscreenDarkSprite.Draw();
			BatchQuad.isUI = isUI;
		}
	}

	public override void DrawJumpingCheck()
	{
		// Covers the same state range as the overlay check in Draw.
		if (this.currentState >= 20 && this.currentState <= 23)
		{
			this.ForceDraw();
		}
	}

	private float fullscreenAlpha;

	protected SpriteObj fullscreenDarkSprite;

	private solnoroSpriteCollectionData fullscreenDarkTexture;

	/// <summary>
	/// Resting scale; the mouth-full and spit-out states lerp between this and the two mouthFull
	/// scales.
	/// </summary>
	private static float defaultScale = 2.7f;

	private static float mouthFullScaleY = 3f;

	private static float mouthFullScaleX = 3.7f;

	private static float mouthFullOfs = 10f;

	private float powerTimer;

	/// <summary>
	/// Flicker interval used in POWER_OUT_COME_BACK.
	/// </summary>
	private float powerTimerMax = 100f;

	private float powerTargetDark = 0.8f;

	/// <summary>
	/// Target of the start ramp; POWER_OUT_WAIT then sets powerTargetDark.
	/// </summary>
	private float powerTargetDarkStart = 0.95f;

	private static float powerComeBackTime = 2000f;

	private static float powerOffWaitTime = 1500f;

	private bool powerFlashOn;

	private static float powerOffStartTime = 2000f;

	/// <summary>
	/// Set when a power-out starts and never cleared in this class.
	/// </summary>
	public static bool powerWasJustOut;

	public static bool powerOutActive;

	public const int ANIMS_IDLE = 0;

	public const int ANIMS_SLEEPING = 1;

	public const int ANIMS_AWAKE = 2;

	public const int ANIMS_FULL = 3;

	public const int ANIMS_TONGUE_OUT = 4;

	public const int ANIMS_BLINK = 5;

	/// <summary>
	/// Distance from each normal animation to its gold one; isGoldOffset holds 0 or this value.
	/// </summary>
	private const int ANIMS_GOLD_OFFSET = 6;

	public const int ANIMS_GOLD_IDLE = 6;

	public const int ANIMS_GOLD_SLEEPING = 7;

	public const int ANIMS_GOLD_AWAKE = 8;

	public const int ANIMS_GOLD_FULL = 9;

	public const int ANIMS_GOLD_TONGUE_OUT = 10;

	public const int ANIMS_GOLD_BLINK = 11;

	public const int ANIMS_MAX = 12;

	private static SpriteSheet spriteSheet;

	public float playSpeed = 0.083333336f;

	private static SpriteAnimShared[] spriteAnimShared;

	public const int STATES_SLEEPING = 0;

	public const int STATES_WAKE_UP = 1;

	public const int STATES_WAIT = 2;

	public const int STATES_CONFRONT_START = 3;

	public const int STATES_CONFRONT_CONTROLS_WAIT = 4;

	public const int STATES_CONFRONT = 5;

	public const int STATES_CONFRONT_FINISHED = 6;

	public const int STATES_MOUTH_FULL = 7;

	public const int STATES_SPIT_OUT = 8;

	public const int STATES_JUST_PLAYED = 9;

	/// <summary>
	/// Power-out states sit from 20 to 23, and Draw and DrawJumpingCheck test that exact range.
	/// </summary>
	public const int STATES_POWER_OUT_START = 20;

	public const int STATES_POWER_OUT_WAIT = 21;

	public const int STATES_POWER_OUT_COME_BACK = 22;

	public const int STATES_POWER_OUT_END = 23;

	private Vec2 vel = new Vec2(0f);

	private bool playerEntered;

	private float travelTime;

	private static float confrontMoveSpeed = 0.3f;

	private static float returnMoveSpeed = 0.1f;

	/// <summary>
	/// Body offset during swallow and spit; SetState zeroes it in most states.
	/// </summary>
	private Vec2 barfOfs = new Vec2(0f, 0f);

	private float bobY;

	private static float bobTimeMod = 0.003f;

	private float bobTime;

	/// <summary>
	/// 0 while asleep or full, ramped to 1 while waking, and scales bobY in Draw.
	/// </summary>
	private float bobYMod;

	private float mapShadowYOfsUse;

	private float defaultYOfs = 16f;

	private static float mapShadowYOfs = 10f;

	private static float wakeUpTime = 1000f;

	private Vec2 launchOfs = new Vec2(-64f, -32f);

	private bool isBlinking;

	/// <summary>
	/// Delay between blinks, advanced only outside a blink.
	/// </summary>
	private DelayTimer blinkTimer = new DelayTimer(4000f);

	private bool isGoldClam;

	private int isGoldOffset;

	private static float confrontWaitTime = 200f;

	private DelayTimer sleepTimer = new DelayTimer(1000f);

	/// <summary>
	/// Pool size; LaunchObj returns null once all instances are in use.
	/// </summary>
	public const int objMax = 80;

	private static MapClam[] objList;
}
