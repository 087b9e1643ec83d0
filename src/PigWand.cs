/*
 * Drives a time-slowing wand that trails its owner player. It grows in after a short start delay.
 * While active it slows the global frame speed to timeSlowMod and fires a flash and sparkles on
 * timers. After tickCountMax flashes it eases speed back to normal, then stops drawing. Update
 * runs this state machine, SetState restarts the per-state clock, ResetWand rearms the wand for a
 * new level, and ResetPowerup puts game speed back to normal when the powerup is cleared.
 */
using UnityEngine;
using Rewired;

public sealed class PigWand : PigPart
{
	/// <summary>
	/// Fraction of normal game speed while the wand is active; it also shortens each flash's
	/// lifetime, 1500 * 0.1 = 150.
	/// </summary>
	private static float timeSlowMod = 0.1f;

	/// <summary>
	/// WandIsDead needs this 10000 timer to be ready as well as the DEAD state.
	/// </summary>
	private DelayTimer damageTimerWait = new DelayTimer(10000f);

	private float pieceAngle;

	private float rotateSpeed = 0.01f;

	private float shieldScale = 2f;

	public const int STATE_START = 0;

	public const int STATE_ACTIVE = 1;

	public const int STATE_DYING = 2;

	public const int STATE_DEAD = 3;

	private int flashCount = 1;

	private DelayTimer flashCountChangeTimer = new DelayTimer(30f);

	private float lerpTarget = 0.05f;

	/// <summary>
	/// Distance the wand trails behind its owner, on the side opposite the owner's facing.
	/// </summary>
	private float lockDist = 100f;

	private Vec2 targetPos = new Vec2(0f);

	private int tickCount;

	/// <summary>
	/// Period between flashes; each flash adds one tick toward tickCountMax.
	/// </summary>
	private DelayTimer flashTimer = new DelayTimer(1000f);

	private DelayTimer sparkleTimer = new DelayTimer(80f);

	private int tickCountMax = 10;

	public override void SetState(int newState)
	{
		this.currentState = newState;
		// Every state change restarts currentStateTime, which Update compares against the start
		// and dying durations.
		this.currentStateTime = 0f;
		if (this.currentState == PigWand.STATE_DYING)
		{
			PigGameObj.PlaySound(MidGame.TIME_WAND_END_SOUND);
		}
	}

	public void ResetWand(LevelObj newLevel)
	{
		this.currentLevel = newLevel;
		this.tickCount = 0;
		// The wand starts at scale 0; the START state scales it up to shieldScale once its delay
		// has passed.
		base.Scale(0f);
		this.flashCount = 1;
		this.sparkleTimer.reset();
		this.flashTimer.Delay(1000f);
		this.flashTimer.reset();
		this.targetPos.set(this.ownerPlayer.pos);
		this.SetState(PigWand.STATE_START);
	}

	public override void ResetPowerup()
	{
		if (this.currentState == PigWand.STATE_ACTIVE)
		{
			PigGameObj.PlaySound(MidGame.TIME_WAND_END_SOUND);
		}
		// Both speed multipliers return to 1 whatever state the wand is in, so clearing the
		// powerup mid-slowdown does not leave the game slowed.
		MidGame.staticMidGame.frameTime.speedMod = 1f;
		MidGame.staticMidGame.frameTime.speedModMedal = 1f;
	}

	public bool WandIsDead()
	{
		return this.damageTimerWait.isReady() && this.currentState == PigWand.STATE_DEAD;
	}

	public override void LoadContent()
	{
		base.LoadContent();
		int rowEnd = 32;
		int columnEnd = 32;
		this.idleAnimIndex = 49;
		this.InitAnim(this.idleAnimIndex, true, rowEnd, columnEnd, new Point(5, 16), 1);
		this.respondsToBarf = false;
	}

	private void UpdateWandSparkles(float timestep)
	{
		this.sparkleTimer.update(timestep);
		// Emits one sparkle roughly every 80 time units at the wand's position, spread over an 80
		// by 80 area.
		if (this.sparkleTimer.isReady())
		{
			this.sparkleTimer.reset();
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos.x, this.pos.y);
			FxInfoPack.staticPack.decelSpeed = 0.0003f;
			FxInfoPack.staticPack.playSpeed = 2f;
			FxInfoPack.staticPack.speedAdd = 0.03f;
			FxInfoPack.staticPack.speedMin = 0.01f;
			FxInfoPack.staticPack.spawnRangeX = 80f;
			FxInfoPack.staticPack.spawnRangeY = 80f;
			FxInfoPack.staticPack.velLaunchAngle = 90f;
			FxInfoPack.staticPack.launchAngleRange = 0f;
			FxInfoPack.staticPack.newIdleAnimIndex = 7;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = false;
			FxInfoPack.staticPack.startScale = 2f;
			FxInfoPack.staticPack.endScale = 2f;
			FxInfoPack.staticPack.lifetime = 800f;
			FxChunksGeneral.LaunchGroupSpread(1);
		}
	}

	private void UpdateTimeFlash(float timestep)
	{
		this.flashTimer.update(timestep);
		if (this.flashTimer.isReady())
		{
			// The first flash, fired on activation while tickCount is 0, plays no tick sound;
			// every later flash does.
			if (this.tickCount > 0)
			{
				PigGameObj.PlaySound(MidGame.TIME_WAND_TICK_SOUND);
			}
			this.tickCount++;
			this.flashTimer.reset();
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.newIdleAnimIndex = 4;
			FxInfoPack.staticPack.fxType = 3;
			FxInfoPack.staticPack.attachMatchAngle = false;
			FxInfoPack.staticPack.newOwner = this;
			FxInfoPack.staticPack.newRed = 0.4f;
			FxInfoPack.staticPack.newGreen = 0.6f;
			FxInfoPack.staticPack.newBlue = 1f;
			FxInfoPack.staticPack.newAlpha = 1f;
			FxInfoPack.staticPack.endAlpha = 0f;
			FxInfoPack.staticPack.startPos.set(this.ownerPlayer.pos);
			FxInfoPack.staticPack.startScale = 1f;
			FxInfoPack.staticPack.endScale = 20f;
			FxInfoPack.staticPack.lifetime = 1500f * PigWand.timeSlowMod;
			FlashObj.LaunchGroupSpread(1);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		float timestep = frameTime.GetStepPlayer() * this.lm;
		if (this.ownerPlayer != null)
		{
			PigGameObj.scrapVec1.set(this.lockDist, 0f);
			// Rotating (lockDist, 0) by the owner's angle plus 180 degrees, then adding the
			// owner's position, places the target lockDist units behind the owner.
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.ownerPlayer.angle + 180f));
			PigGameObj.scrapVec1.add(this.ownerPlayer.pos);
			this.targetPos.set(PigGameObj.scrapVec1);
			this.angle += this.rotateSpeed * timestep;
			// Each frame the wand closes a fixed fraction of the remaining gap, 5% during start
			// and 10% once active, so it eases toward the target instead of snapping to it.
			this.pos.set(MathHelp.Lerp(this.pos.x, this.targetPos.x, this.lerpTarget), MathHelp.Lerp(this.pos.y, this.targetPos.y, this.lerpTarget));
		}
		if (this.currentAnim != null)
		{
			this.currentAnim.Update(frameTime);
		}
		this.currentStateTime += timestep;
		int state = this.currentState;
		if (state != PigWand.STATE_START)
		{
			if (state != PigWand.STATE_ACTIVE)
			{
				if (state == PigWand.STATE_DYING)
				{
					if (!MidGame.staticMidGame.GameplayPaused())
					{
						// Speed is forced to 1 first, so the frame that moves to DEAD leaves
						// normal speed; on other frames the lerp below overwrites this value.
						MidGame.staticMidGame.frameTime.speedMod = 1f;
					}
					float dyingTime = 1000f;
					if (this.currentStateTime >= dyingTime)
					{
						this.SetState(PigWand.STATE_DEAD);
					}
					else if (!MidGame.staticMidGame.GameplayPaused())
					{
						// Ramps speed from 0.1 back to 1 across the dying time; for example, 500
						// units in gives 0.55.
						float speedMod = Mathf.Lerp(PigWand.timeSlowMod, 1f, this.currentStateTime / dyingTime);
						MidGame.staticMidGame.frameTime.speedMod = speedMod;
					}
				}
			}
			else
			{
				// Flashes, sparkles and the slowdown pause while an unlock mover runs or the mode
				// timer may not count, which also holds back the tick count.
				if (UnlockMoverGroup.moverInUse == null && MidGame.CurrentPlayer().GameModeTimerAllowedToCount())
				{
					this.UpdateTimeFlash(timestep);
					this.UpdateWandSparkles(timestep);
					if (!MidGame.staticMidGame.GameplayPaused())
					{
						MidGame.staticMidGame.frameTime.speedMod = PigWand.timeSlowMod;
					}
				}
				// With the first flash at activation and one every 1000 units after it, the tenth
				// flash comes about 9000 units into ACTIVE.
				if (this.tickCount >= this.tickCountMax)
				{
					this.SetState(PigWand.STATE_DYING);
				}
			}
		}
		else
		{
			this.lerpTarget = 0.05f;
			float startTime = 300f;
			if (this.currentStateTime >= startTime)
			{
				this.lerpTarget = 0.1f;
				base.Scale(this.shieldScale);
				// readyUp makes the UpdateTimeFlash call below fire at once, so the first flash
				// lands on activation.
				this.flashTimer.readyUp();
				PigGameObj.PlaySound(MidGame.TIME_WAND_START_SOUND);
				this.UpdateWandSparkles(timestep);
				this.UpdateTimeFlash(timestep);
				this.SetState(PigWand.STATE_ACTIVE);
			}
		}
	}

	public override void Draw()
	{
		if (this.currentState != PigWand.STATE_DEAD)
		{
			// The wand is drawn twice, with the last argument 0 and then 1, at angle 0, in every
			// state except DEAD.
			this.currentAnim.ClampFrameNum();
			this.currentAnim.Draw(this.pos, 0f, this.origin, this.scale, this.color, 0);
			this.currentAnim.Draw(this.pos, 0f, this.origin, this.scale, this.color, 1);
		}
	}
}
