/*
 * Applies damage to the pig and tracks its goal counters. It also runs three timers (win check,
 * win accumulation and damage accumulation), handles spike and electric shocks, and holds the
 * static tuning values every Player shares. registerHealthDamage is the central damage path, and
 * BumpSpikes, updateElectricity and UpdateDamageAccumulateTimer all end in it. In order, it checks
 * invincibility, then the shield, then changes state, launches effects, rumbles the pad and
 * finally removes stars and health. Every effect launch fills the shared FxInfoPack.staticPack and
 * then calls LaunchGroupSpread, so the fields must be set after Clear and before each launch.
 */
using UnityEngine;

public partial class Player : AnimSpriteObj
{
	/// <summary>
	/// Launches one flash at the pig whose start size grows with its hit width: with hitWidthHalf
	/// 20 the start scale is 9 + 1 = 10, and it shrinks to 1 over a lifetime of 300.
	/// </summary>
	private void DoWarpFlash()
	{
		// staticPack is one scratch object shared by every effect launch, so it is cleared first
		// to keep fields from an earlier launch out of this one.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.newIdleAnimIndex = 4;
		FxInfoPack.staticPack.attachMatchAngle = false;
		FxInfoPack.staticPack.newOwner = this;
		FxInfoPack.staticPack.newAlpha = 1f;
		FxInfoPack.staticPack.startPos.set(this.pos);
		FxInfoPack.staticPack.startScale = 9 + this.hitWidthHalf * 0.05f;
		FxInfoPack.staticPack.endScale = 1f;
		FxInfoPack.staticPack.lifetime = 300f;
		FlashObj.LaunchGroupSpread(1);
		return;
	}
	
	/// <summary>
	/// Returns false when the hit is ignored, either because invincibility is still running or
	/// because the shield absorbed it. Otherwise it applies the hit and returns true, even when the
	/// state logic was skipped.
	/// </summary>
	public bool registerHealthDamage(int amount)
	{
		// While the invincibility timer runs, the hit is dropped completely: no effects, no star
		// loss and no health loss.
		if (!this.invincibleTimer.isReady())
		{
			return false;
		}

		// With powerupActiveType 1 there are two outcomes. Either the shield absorbs the hit and
		// the method returns false, or the powerup is cleared to -1 and the hit goes on as normal.
		if (this.powerupActiveType == 1)
		{
			if (this.pigShield.AbsorbsDamage())
			{
                this.invincibleTimer.reset(invincibleTimeHurt); // I added this because we don't want shields to take out all the health like this
				return false;
			}

			this.powerupActiveType = -1;
		}

		// Called only when the pig holds no balls, before any state change below.
		if (this.ballCount == 0)
		{
			this.GetRevengeSave(null);
        }

		// While stuck barfing, no state change or invincibility reset happens, but the flashes,
		// rumble, star loss and health loss below still run.
		if (this.currentState != STATE_STUCK_BARFING)
		{
			// Set even when the pig is already in STATE_TAIL_HURT. Only the steps inside the next
			// check are skipped in that case.
			this.tailHurtSpitNeeded = true;
			if (this.currentState != STATE_TAIL_HURT)
			{
				// Restarting invincibility here means later hits within invincibleTimeHurt are
				// rejected by the first check.
				this.invincibleTimer.reset(invincibleTimeHurt);
				int goalTimeChange = 0;
				if (this.pigDisguise != null)
				{
					// The disguise value is negated: if it returns 5, the goal time changes by -5,
					// which shows the falling popup and shortens the level goal time.
					goalTimeChange = -this.pigDisguise.GetDamageRemovesGoalTime();
				}
				if (!MidGame.MapActive() && goalTimeChange != 0)
				{
					this.MakeTimeEffects(this.pos, (float)goalTimeChange);
					MidGame.GetCurrentGameMode().addLevelGoalTime(goalTimeChange);
				}
				// Outside eat-balls goal modes, every accepted hit goes straight to the hurt
				// state.
				if (!MidGame.GetCurrentGameMode().goalModeEatBalls)
				{
					this.SetState(STATE_TAIL_HURT);
				}
				else
				{
					// barfHandled marks that the hit was already handled by the barf path, so the sick
					// or hurt handling below is skipped.
					bool barfHandled = false;
					// In robot or multiplayer games, a hit while already barfing is taken up by
					// the barf. In STATE_BARF with balls to barf, the pig spits and moves to
					// STATE_BARFING. Either way the sick/hurt branch is skipped.
					if (Player.RobotVersions || MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.MULTIPLAYER)
					{
						if (this.currentState == STATE_BARFING)
						{
							barfHandled = true;
						}
						else if (this.currentState == STATE_BARF && this.BallsToBarf())
						{
							this.TailHurtSpit();
							this.SetState(STATE_BARFING);
							barfHandled = true;
						}
					}
					if (!barfHandled)
					{
						// A pig holding balls turns sick: sickCount is refilled and
						// extraBallsToBarfDamage rises by one, capped at 10 (9 becomes 10, and 10
						// stays 10).
						if (this.ballCount > 0)
						{
							PigGameObj.PlaySoundRand(MidGame.PIG_ANNOYED1_SOUND, 3);
							PigGameObj.PlaySound(MidGame.PIG_TAIL_HIT_SOUND);
							this.pigHead.ResetHeadTargetSize();
							this.sickCount = this.sickCountMax;
							if (this.extraBallsToBarfDamage < 10)
							{
								this.extraBallsToBarfDamage++;
							}
							this.SetState(STATE_BARF);
						}
						else
						{
							// With no balls to lose, the extra-barf count is set to -1 and the pig
							// is only hurt.
							this.extraBallsToBarfDamage = -1;
							this.pigHead.ResetHeadTargetSize();
							this.SetState(STATE_TAIL_HURT);
						}
					}
				}
			}
		}
		// First group: three red-only flashes (green and blue zeroed) at 0.7 alpha, spawned within
		// 50 units of the pig in x and y.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(this.pos);
		FxInfoPack.staticPack.spawnRangeX = 50f;
		FxInfoPack.staticPack.spawnRangeY = 50f;
		FxInfoPack.staticPack.newIdleAnimIndex = 0;
		FxInfoPack.staticPack.newLoopingAnim = false;
		FxInfoPack.staticPack.newGreen = 0f;
		FxInfoPack.staticPack.newBlue = 0f;
		FxInfoPack.staticPack.newAlpha = 0.7f;
		FxInfoPack.staticPack.startScale = 2.5f;
		FxInfoPack.staticPack.endScale = 2.5f;
		FxInfoPack.staticPack.newOwner = this;
		FlashObj.LaunchGroupSpread(3);
		// Second group: one flash of type 3 growing from 10 to 13 over 200.
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.newIdleAnimIndex = 4;
		FxInfoPack.staticPack.fxType = 3;
		FxInfoPack.staticPack.attachMatchAngle = false;
		FxInfoPack.staticPack.newOwner = this;
		FxInfoPack.staticPack.startScale = 10f;
		FxInfoPack.staticPack.endScale = 13f;
		FxInfoPack.staticPack.startPos.set(this.pos);
		FxInfoPack.staticPack.lifetime = 200f;
		FlashObj.LaunchGroupSpread(1);
		// No Clear here, so the type, animation, owner and position carry over from the launch
		// above. Only the size (1 to 9) and the lifetime (400) change for this flash.
		FxInfoPack.staticPack.startScale = 1f;
		FxInfoPack.staticPack.endScale = 9f;
		FxInfoPack.staticPack.lifetime = 400f;
		FlashObj.LaunchGroupSpread(1);
		this.LaunchDamageBacon();
		if (MidGame.controllerVibration)
		{
			// Rumble needs the special flag, or else a human player whose control type is 3 to 10
			// inclusive. In both cases Rewired must report at least one joystick for that pad.
			if (EnvironmentAdapter.rmpshkrSpecial || (!this.cpuControlled && MidGame.controlTypePlayer[this.padInputValue] >= 3 && MidGame.controlTypePlayer[this.padInputValue] <= 10))
			{
				if (Rewired.ReInput.players.GetPlayer(this.padInputValue).controllers.Joysticks.Count > 0)
				{
					float rumbleStrength = 0.9155f;
					// The rumble length is scaled by the gameplay speed: a speed mod of 0.5 gives
					// 1000 * 0.5 = 500.
					this.vibrateTimer.reset(Player.tailHurtVibrateTime * MidGame.staticMidGame.frameTime.gameplaySpeedMod);
					Rewired.ReInput.players.GetPlayer(this.padInputValue).controllers.Joysticks[0].SetVibration(0, rumbleStrength);
					Rewired.ReInput.players.GetPlayer(this.padInputValue).controllers.Joysticks[0].SetVibration(1, rumbleStrength);
				}
			}
		}
		// About one hit in ten sets the growl flag. Every other hit clears it, so it never stays
		// set from an earlier hit.
		if (CalnoLioBase.Rand.NextDouble() < 0.1)
		{
			this.playTailHurtGrowlSound = true;
		}
		else
		{
			this.playTailHurtGrowlSound = false;
		}
		// Any accepted hit ends an oil slide.
		if (this.subState == STATE_OILY_SLIDE)
		{
			this.SetSubState(STATE_NONE);
		}
		// The game mode is told only when the pig holds at least amount stars and amount is
		// positive. With 2 stars and amount 3, nothing is reported and the stars clamp to 0.
		if (this.starCount >= amount && amount > 0)
		{
			MidGame.CurrentLevel().gameMode.PigDamaged(this);
		}
		this.starCount -= amount;
		if (this.starCount < 0)
		{
			this.starCount = 0;
		}
		if (this.activeGate != null)
		{
			this.activeGate.RunJumping(this);
		}
		if (MidGame.CurrentLevel().getGameModeUsesHealth())
		{
			// The heart display is reset with the health before the loss, so it can show the
			// hearts being removed. Health is lowered afterwards and clamped at 0.
			this.pigHeart.Reset();
			this.pigHeart.SetHeartsToDraw(this.health);
			this.pigHeart.SetDamagePhase(1);
		}
		this.health -= amount;
		if (this.health < 0)
		{
			this.health = 0;
		}
		return true;
	}
	
	private void MakePointsEffect(Vec2 newPos)
	{
		// Points popups appear only in robot or multiplayer games.
		if (!Player.RobotVersions && MidGame.gameCampaign != MidGame.GAME_CAMPAIGN.MULTIPLAYER)
		{
			return;
		}
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(newPos);
		FxInfoPack.staticPack.fxType = 3;
		if (this.robotVersion)
		{
			FxInfoPack.staticPack.newIdleAnimIndex = 14;
		}
		else
		{
			// Each human player gets its own popup animation: player 0 uses 10 and player 2 uses
			// 12. Robots share 14.
			FxInfoPack.staticPack.newIdleAnimIndex = 10 + this.playerNum;
		}
		FxInfoPack.staticPack.startScale = this.scale.x;
		FxInfoPack.staticPack.endScale = this.scale.x + 0.4f;
		FxInfoPack.staticPack.lifetime = 2000f;
		FxChunksGeneralBig.LaunchGroupSpread(1);
	}
	
	private void MakeTimeEffects(Vec2 newPos, float timeScaleNew)
	{
		// No time popups in multiplayer or on the map.
		if (MidGame.MultiplayerActive())
		{
			return;
		}
		if (MidGame.MapActive())
		{
			return;
		}
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(newPos);
		FxInfoPack.staticPack.fxType = 3;
		// A positive change picks animation 22. Zero or negative picks 23.
		if (timeScaleNew > 0f)
		{
			FxInfoPack.staticPack.newIdleAnimIndex = 22;
		}
		else
		{
			FxInfoPack.staticPack.newIdleAnimIndex = 23;
		}
		// The size grows with the amount of time: -5 with scale.x 2 gives 5 * 0.3 + 2 = 3.5, and
		// the size stays the same for the popup's lifetime.
		float popupScale = Mathf.Abs(timeScaleNew) * 0.3f + this.scale.x;
		FxInfoPack.staticPack.startScale = popupScale;
		FxInfoPack.staticPack.endScale = popupScale;
		FxInfoPack.staticPack.lifetime = 3000f;
		FxChunksGeneralBig.LaunchGroupSpread(1);
	}
	
	public int getStarCount()
	{
		return this.starCount;
	}
	
	public void registerStar()
	{
		// No upper limit. Damage is the only thing in this file that lowers the count.
		this.starCount++;
	}

	public int getTrashCount()
	{
		return this.trashCount;
	}
	
	public void registerTrash()
	{
		// The count always rises. The popup shows only for the matching goal, and MakePointsEffect
		// limits it further to robot or multiplayer games.
		this.trashCount++;
		if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_CLEAN_KITCHEN)
		{
			this.MakePointsEffect(this.pos);
		}
	}

	public int getBreakCount()
	{
		return this.breakCount;
	}
	
	public void registerBlockBreak()
	{
		this.breakCount++;
		// The stat event is sent only for human players in single player outside the editor.
		if (MidGame.staticMidGame.SinglePlayerNotEditor() && !this.cpuControlled)
		{
			EventsManager.TriggerStatEvent(EventName.BlocksBroken, 1f);
		}
		if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BREAK_SPACE_BLOCK)
		{
			this.MakePointsEffect(this.pos);
		}
	}

	public int getScrubCount()
	{
		return this.scrubCount;
	}
	
	public void registerScrub(Vec2 pointPos)
	{
		this.scrubCount++;
		if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_SCRUB_FLOOR)
		{
			this.MakePointsEffect(pointPos);
		}
	}
	
	/// <summary>
	/// Humans advance on the player step and CPUs on the general step, both multiplied by lm.
	/// Returns whether the timer has filled.
	/// </summary>
	public bool UpdateWinTimer(FrameTime frameTime)
	{
		float step = frameTime.GetStepPlayer() * this.lm;
		if (this.cpuControlled)
		{
			step = frameTime.GetStep() * this.lm;
		}
		this.winCheckTimer.update(step);
		// In spit-out goals the timer restarts on every call while any ball is held, so it can
		// only fill after the full duration with zero balls.
		if (MidGame.CurrentLevel().goalType == LevelObj.GOAL_SPIT_OUT && this.ballCount > 0)
		{
			this.winCheckTimer.reset();
		}
		return this.winCheckTimer.isReady();
	}
	
	/// <summary>
	/// Each time the timer fills in a circle-power goal, the pig gains health, a sound plays and
	/// two flash groups launch. The timer then restarts and the method returns true.
	/// </summary>
	public bool UpdateWinAccumulateTimer(FrameTime frameTime)
	{
		float step = frameTime.GetStepPlayer() * this.lm;
		if (this.cpuControlled)
		{
			step = frameTime.GetStep() * this.lm;
		}
		this.winAccumulateTimer.update(step);
		// In any other goal, or with no current level, the method returns false even when the
		// timer is ready, and the timer is not reset.
		if (MidGame.CurrentLevel() != null && MidGame.CurrentLevel().goalType == LevelObj.GOAL_CIRCLE_POWER && this.winAccumulateTimer.isReady())
		{
			this.registerHealthAdd();
            PigGameObj.PlaySound(MidGame.HEALTH_ADD1_SOUND);
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos);
			FxInfoPack.staticPack.spawnRangeX = 30f;
			FxInfoPack.staticPack.spawnRangeY = 30f;
			FxInfoPack.staticPack.newIdleAnimIndex = 2;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.endScale = 2f;
			FxInfoPack.staticPack.newOwner = this;
			// Five unlooped flashes spread within 30 units, followed by one blue-tinted flash
			// shrinking from 4 to 0.1.
			FlashObj.LaunchGroupSpread(5);
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.newRed = 0.75f;
			FxInfoPack.staticPack.newGreen = 0.75f;
			FxInfoPack.staticPack.newBlue = 1f;
			FxInfoPack.staticPack.startScale = 4f;
			FxInfoPack.staticPack.endScale = 0.1f;
			FxInfoPack.staticPack.newOwner = this;
			FlashObj.LaunchGroupSpread(1);
			this.winAccumulateTimer.reset();
			return true;
		}
		return false;
	}

	public bool UpdateDamageAccumulateTimer(FrameTime frameTime)
	{
		float step = frameTime.GetStepPlayer() * this.lm;
		if (this.cpuControlled)
		{
			step = frameTime.GetStep() * this.lm;
		}
		this.damageAccumulateTimer.update(step);
		if (this.damageAccumulateTimer.isReady())
		{
			// externalVel is overwritten with a random vector and then scaled by explosionPushMag,
			// pushing the pig before the damage is applied.
			MathHelp.RandVector2(this.externalVel, CalnoLioBase.Rand, Player.explosionPushMag);
			this.externalVel.multiply(Player.explosionPushMag);
			// The push and the true result happen even if invincibility makes registerHealthDamage
			// ignore the hit.
			this.registerHealthDamage(1);
			this.damageAccumulateTimer.reset();
			return true;
		}
		return false;
	}
	

	/// <summary>
	/// A jello-boosted pig damages the spike block instead of being hurt. Otherwise it takes 1
	/// damage only when it can be hurt and the block side facing it can hit.
	/// </summary>
	public void BumpSpikes(PigGameObj hitBlock)
	{
		if (this.jelloBoost)
		{
			// DamageInfo.staticDamage is a shared scratch object, so it is cleared before it is
			// filled.
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.damager = this;
			DamageInfo.staticDamage.attackDir.set(this.mainVel);
			DamageInfo.staticDamage.attackPos.set(this.pos);
			DamageInfo.staticDamage.damageAmount = 1;
			// The player's damage type with bit value 32 OR-ed in.
			DamageInfo.staticDamage.damageType = this.playerDamageType | 32;
			hitBlock.DamageHit(DamageInfo.staticDamage);
		}
		else if (this.CanBeHurt(hitBlock))
		{
			int dir = hitBlock.CoveredSideFind(this.pos);
			if(hitBlock.CoveredSideCanHit(dir))
			{
				this.registerHealthDamage(1);
            }
		}
	}

	public bool IsHurt()
	{
		return this.currentState == STATE_TAIL_HURT;
	}
	
	protected bool isElectric()
	{
		return this.shocks > 0;
	}
	
	/// <summary>
	/// Ignored once the level goal is reached or while a shock is still running.
	/// </summary>
	public void shockPig()
	{
		if (MidGame.staticMidGame.LevelGoalReached() || this.shocks > 0)
		{
			return;
		}
		// readyUp makes the first updateElectricity call deal damage at once.
		this.shockTimer.readyUp();
		if (CalnoLioBase.Rand.NextDouble() < 0.5)
		{
			PigGameObj.PlaySound(MidGame.LASER_HIT1_SOUND);
		}
		else
		{
			PigGameObj.PlaySound(MidGame.LASER_HIT2_SOUND);
		}
		// Two shocks mean two damage ticks.
		this.shocks = 2;
	}
	
	/// <summary>
	/// With shocks at 2, the first tick hits at once and the second after a full timer period, then
	/// the updates stop. Each tick uses up a shock even if invincibility rejects its damage.
	/// </summary>
	public void updateElectricity(FrameTime frameTime)
	{
		if (this.shocks <= 0)
		{
			return;
		}
		this.shockTimer.update(frameTime);
		if (this.shockTimer.isReady())
		{
			this.registerHealthDamage(1);
			this.shockTimer.reset();
			this.shocks--;
		}
	}
	
	/// <summary>
	/// The static fields below are shared by every Player instance.
	/// </summary>
	private static SpriteSheet spriteSheet = null;

	private static SpriteSheet gumSpriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	public static int ARROW_ON_AT = 1;

	private static float stuckTimeWait = 300f;

	private static float preBarfFlashTime = 500f;

	private static float invincibleTimeHurtMulti = 300f;

	private static float invincibleTimeHurtSingle = 1000f;

	private static float invincibleTimeHurtSingleSurv = 4000f;

	private static float spitBallTestDist = -20f;

	private static float headForwardTestDist = 12f;

	private static bool debugCameraDetached = false;

	public static bool RobotVersions = false;

	private static int HIT_DIR_LEFT = 0;

	private static int HIT_DIR_RIGHT = 1;

	private static int HIT_DIR_UP = 2;

	private static int HIT_DIR_DOWN = 3;
	
	/// <summary>
	/// Four opaque colours whose components are byte values divided by 256, for example 220 / 256 ≈
	/// 0.86.
	/// </summary>
	public static Color[] pigColors = new Color[]
	{
		new Color(220f / 256f, 84f / 256f, 110f / 256f, 1f),
		new Color(240f / 256f, 205f / 256f, 40f / 256f, 1f),
		new Color(97f / 256f, 238f / 256f, 68f / 256f, 1f),
		new Color(61f / 256f, 167f / 256f, 171f / 256f, 1f)
	};

	private static int gasMax = 40;

	private static int barfMax = 40;

	private static int fireMax = 40;

	private static int gasBarfMax = 40;
	
	private static int ballsSpatMax = 15;

	private static int ballsSpatMaxSingle = 10;

	private static float barfRange = 80f;

	/// <summary>
	/// 80 * 80 = 6400. Static initializers in one file run in textual order, so barfRange must stay
	/// declared above this line.
	/// </summary>
	private static float barfRangeSqrd = Player.barfRange * Player.barfRange;

	public static float sickColor = 0.45f;

	private static float boostTimeNoControl = 200f;

	private static float boostTimeTravel = 600f;

	private static float boostTimePlayer = 1000f;

	private static float boostTimeCPU = 1000f;

	private static float boostAttackTime = 1000f;

	public static int boostPosMax = 4;

	private static float boostTrailFadeTime = 500f;

	private static float boostTrailFadeTimeFast = 2500f;

	private static float boostTrailTime = 30f;

	private static float boostTrailTimeFast = 30f;

	public static float pigTargetBoostMod = 0.3f;
	
	public static float zoomTargetBarf = 1.25f;
	
	public static float zoomTargetMouthClosed = 1.5f;
	
	private static float insideClamZoomStart = 2f;

	private static float stoppedBoostingTimeRange = 800f;

	private static float stoppedBoostingTimeEffects = 300f;

	private static float playerWallSizeMod = 1.8f;
	
	private static float playerWallSizeOffset = 9f;
	
	private static int lineTests = 5;
	
	private static float stuckSizeMod = 1.43f;
	
	private static float aimTestLen = 1600f;

	private static float tailHurtVibrateTime = 1000f;

	private static float lastBumpTime = 700f;

	private static float gasStartTimeMax = 5000f;

	private static float gasShortTime = 1500f;

	private static float barfTimeSingleUnit = 800f;

	/// <summary>
	/// 800 * 3 = 2400, and barfTimeSingle2 below is 800 * 2 = 1600. Changing barfTimeSingleUnit
	/// rescales both.
	/// </summary>
	private static float barfTimeSingleFull = Player.barfTimeSingleUnit * 3f;

	private static float barfTimeSingle2 = Player.barfTimeSingleUnit * 2f;

	private static float tailHurtTime = 1500f;

	/// <summary>
	/// Four scratch vectors shared by all players, so no two players can hold on to one across
	/// calls.
	/// </summary>
	private static Vec2 useVec1 = new Vec2(0.0f);

	private static Vec2 useVec2 = new Vec2(0.0f);

	private static Vec2 useVec3 = new Vec2(0.0f);

	private static Vec2 useVec4 = new Vec2(0.0f);

	private static float roofZHeight = 60f;

	private static float jumpSpeedZStart = 0.42f;

	private static float jumpSpeedZStartSushiGrass = 0.5f;

	private static float jumpSpeedSushiGrass = 0.42f;

	private static float jumpSpeedZHalf = 0.2f;

	private static float timeSinceLastJumpCanBarf = 1000f;

	private static float timeSinceLastJumpRecover = 200f;

	private static float externalSpeedMax = 1f;

	/// <summary>
	/// Squared limits avoid square roots: 1 * 1 = 1 here, 0.5 * 0.5 = 0.25 for touch and 0.7 * 0.7
	/// = 0.49 for boost touch.
	/// </summary>
	private static float externalSpeedMaxSquared = Player.externalSpeedMax * Player.externalSpeedMax;

	private static float explosionPushMag = 0.35f;

	private static float wallBounceSpeedLoss = 0.35f;

	private static float wallBounceSpeedLossBoost = 0.35f;

	private static float wallBounceExtSpeedLoss = 0.7f;

	private static float touchSpeedMax = 0.5f;

	private static float touchSpeedMaxSquared = Player.touchSpeedMax * Player.touchSpeedMax;

	private static float touchSpeedBoost = 0.7f;

	private static float touchSpeedBoostSquared = Player.touchSpeedBoost * Player.touchSpeedBoost;
	
	private static float pushInwardsSpeed = 0.005f;
	
	private static string cpuDrawName = "CPU";
	
	public static float deadZone = 0.35f;
	
	private static float timeSlowModOnBoost = 0.25f;
	
	private static float timeSlowModOnBrakes = 0.25f;

	private static int ballMax = 100;
	
	public static int ballMaxStuckOneBlock = 5;
	
	public static int ballMaxStuckTwoBlock = 30;

	private static float sickWaitTimerAdd = 1000f;

	private static int sickCountDefault = 3;

	private static float sickWaitBubblesTimeMax = 60f;

	public static bool hasBoosted = false;

	public static bool ateOnlyAtMaxBoost = true;

	public static float pcExtraSpeedMod = 1.1f;

	public static float pcExtraScale = 0.1f;

	public static float tabletExtraSpeedMod = 1.15f;

	public static float tabletExtraScale = 0.7f;

	public static float minScaleOrig = 2f;

	/// <summary>
	/// Starts equal to minScaleOrig (2).
	/// </summary>
	public static float minScale = 2f;
	
	public static float minScaleBody = 2f;
	
	public static float scaleBodyModAdd = 1.5f;
	
	public static float bodyDownScale = 0.23f;
	
	private static float spikesScaleBase = 0.05f;
	
	private static float spikesScaleAdd = 0.05f;
	
	private static float spikesTimeScale = 0.02f;

	private static float hitWidthHalfStart = 8f;
	
	private static float playerHitMod = 1.5f;
	
	private static float playerToPlayerBounceMod = 1f;
	
	public static float stickMagRotateThreshold = 0.6f;
	
	/// <summary>
	/// 0.05 below each threshold: 0.55 for rotation and, further down, 0.9 for slowing.
	/// </summary>
	public static float stickMagRotateThresholdUse = Player.stickMagRotateThreshold - 0.05f;
	
	public static float stickMagSlowThreshold = 0.95f;
	
	public static float stickMagSlowThresholdUse = Player.stickMagSlowThreshold - 0.05f;
	
	private static float oldBoostAngleMax = 8f;
	
	private static float boostAdjustAcc = 0.1f;
	
	private static float captureBallBoostMod = 0.99f;
	
	private static float oilSlideTime = 5000f;
	
	private static float oilAccMag = 0.001f;
	
	private static float idleAccMag = 0.06f;
	
	private static float slowAccMag = 0.01f;
	
	private static float boostAccMag = 0.006f;
	
	/// <summary>
	/// Three deceleration values, with a matching three-entry array for boosting below.
	/// </summary>
	private static float[] idleDecelMags = new float[]
	{
		0.003f,
		0.003f,
		0.003f
	};
	
	private static float[] boostDecelMags = new float[]
	{
		0.0002f,
		0.0001f,
		0.00015f
	};
	
	private static float minSpeedWallBumpSound = 0.2f;
	
	private static int wallBouncerMax = 3;
	
	/// <summary>
	/// 250 * 250 = 62500.
	/// </summary>
	private static float wallBouncerRadiusSquared = 250f * 250f;
	
	private static float wallBouncerStartTime = 1500f;
	
	private static float wallBounceDist = 128f;
	
	private static float teleportTime = 1000f;
	
	private static float teleportExitTimeShort = 1000f;
	
	private static float teleportExitTimeLong = 2000f;
	
	private static float warpInTime = 500f;
	
	private static float mudStuckTime = 1000f;
	
	/// <summary>
	/// Four slots, each null when the array is created.
	/// </summary>
	private static Vec2[] cardinalVecs = new Vec2[4];
	
	private static float barfDecalTimeNormal = 80000f;
	
	private static float barfDecalTimeAdditive = 15000f;
	
	/// <summary>
	/// Fractions just under one third and two thirds.
	/// </summary>
	private static float pointsOneThird = 0.33f;
	
	private static float pointsTwoThird = 0.66f;
}
