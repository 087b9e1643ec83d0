/*
 * Animates a HUD sprite that flies from a start point toward a target and then bursts into
 * sparkles. Launch places the sprite, gives it a small random velocity and moves it to STATES_FLY.
 * Each Update call then runs a timed state machine: steered flight with periodic sparkle trails,
 * then after 900 units a fast glide into the target. After 300 more units it emits a final burst
 * and drops back to STATES_INIT, where IsActive reports false. Both sparkle helpers fill the
 * shared static FxInfoPack.staticPack and fire it at once, so nothing may run between the fill and
 * the launch.
 */
using UnityEngine;

public sealed class HudSpriteFlyBall : HudSprite
{
	public const int STATES_INIT = 0;

	public const int STATES_FLY = 1;

	public const int STATES_FLY_FAST = 2;

	public HudSpriteFlyBall(string resourceId) : base(resourceId)
	{
	}

	public HudSpriteFlyBall(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight, int newEffectType) : base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
	{
		this.effectType = newEffectType;
	}

	/// <summary>
	/// Clearing the state time makes each threshold in Update count from the moment the state
	/// began.
	/// </summary>
	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
	}

	public override void LoadContent()
	{
		// The cell size is taken from the frame size given to the six-argument constructor; the
		// one-argument constructor leaves frameWidth to the base class.
		this.cellWidth = this.frameWidth;
		this.cellHeight = this.frameHeight;
		base.LoadContent();
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.SetState(STATES_INIT);
	}

	public void Launch(Vec2 newTargetPos, Vec2 newPos)
	{
		this.pos.set(newPos);
		this.SetState(STATES_FLY);
		// This random starting drift is what the steering in UpdateFly must bend toward the
		// target.
		MathHelp.RandVector2(this.flyVel, CalnoLioBase.Rand, 0.5f);
		this.flyTargetPos.set(newTargetPos);
	}

	public bool IsActive()
	{
		return this.currentState != STATES_INIT;
	}

	private void UpdateFly(FrameTime frameTime)
	{
		// The step is scaled by the difficulty speed, so flight and state timers both run faster
		// at higher difficulty.
		float step = frameTime.GetStep() * MidGame.DIFFICULTY_SPEED;
		PigGameObj.scrapVec1.set(this.flyTargetPos);
		PigGameObj.scrapVec1.subtract(this.pos);
		// When the sprite already sits exactly on the target, the direction is zero and cannot be
		// normalized, so the sprite does not move that frame.
		if (!PigGameObj.scrapVec1.isZero())
		{
			PigGameObj.scrapVec1.normalize();
			// With flyAcc 0.002 and a step of 16, velocity gains 0.032 toward the target per
			// frame, and the cap below stops it above speed 1.
			PigGameObj.scrapVec1.multiply(this.flyAcc);
			this.flyVel.x += PigGameObj.scrapVec1.x * step;
			this.flyVel.y += PigGameObj.scrapVec1.y * step;
			if (this.flyVel.length() > this.flyLaunchSpeed)
			{
				this.flyVel.normalize();
				this.flyVel.multiply(this.flyLaunchSpeed);
			}
			this.pos.x += this.flyVel.x * step;
			this.pos.y += this.flyVel.y * step;
		}
	}

	private void UpdateFlyFast(FrameTime frameTime)
	{
		// The fixed lerp ignores frame time, so each call closes 20% of the remaining gap: a gap
		// of 100 becomes 80, then 64.
		float t = 0.2f;
		this.pos.x = MathHelp.Lerp(this.pos.x, this.flyTargetPos.x, t);
		this.pos.y = MathHelp.Lerp(this.pos.y, this.flyTargetPos.y, t);
	}

	public static void LaunchSparklesExplode(int launchCount, float mag, Vec2 newPos)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.fxType = 1;
		FxInfoPack.staticPack.startPos.set(newPos);
		FxInfoPack.staticPack.acc.set(0f, 0.0002f);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		// At mag 1 the speed add is 0.3 and the minimum is 0.01; the trail uses mag 0.2, which
		// gives 0.06 and 0.002.
		FxInfoPack.staticPack.speedAdd = 0.3f * mag;
		FxInfoPack.staticPack.speedMin = 0.01f * mag;
		FxInfoPack.staticPack.spawnRangeX = 20f;
		FxInfoPack.staticPack.spawnRangeY = 20f;
		FxInfoPack.staticPack.launchAngleRange = 360f;
		FxInfoPack.staticPack.newIdleAnimIndex = 7;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	public static void LaunchSparkles2(int launchCount, Vec2 newPos, float dirX, float mag, bool hudFx)
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.fxType = (int)(hudFx ? 1 : 0);
		FxInfoPack.staticPack.startPos.set(newPos);
		FxInfoPack.staticPack.playSpeed = 0.6f;
		// Acceleration opposes dirX, so particles thrown sideways slow down; callers pass +1 and
		// -1 to spray both sides.
		FxInfoPack.staticPack.acc.set(-dirX * 1E-05f * mag, 0f);
		FxInfoPack.staticPack.speedAdd = dirX * 0.05f * mag;
		FxInfoPack.staticPack.speedMin = 0.01f * mag;
		FxInfoPack.staticPack.spawnRangeX = 40f;
		FxInfoPack.staticPack.spawnRangeY = 20f;
		FxInfoPack.staticPack.launchAngleRange = 30f;
		FxInfoPack.staticPack.newIdleAnimIndex = 8;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = false;
		FxInfoPack.staticPack.endAlpha = 1f;
		FxInfoPack.staticPack.startScale = 3f;
		FxInfoPack.staticPack.endScale = 3f;
		FxInfoPack.staticPack.lifetime = 1500f;
		FxChunksGeneral.LaunchGroupSpread(launchCount);
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * MidGame.DIFFICULTY_SPEED;
		this.currentStateTime += step;
		int state = this.currentState;
		if (state != STATES_FLY)
		{
			if (state == STATES_FLY_FAST)
			{
				this.UpdateFlyFast(frameTime);
				// The glide lasts just over 300 units before the final burst, and the sprite
				// returns to the inactive state.
				if (this.currentStateTime > 300f)
				{
					if (this.effectType == 7)
					{
						HudSpriteFlyBall.LaunchSparklesExplode(30, 1f, this.pos);
					}
					else
					{
						HudSpriteFlyBall.LaunchSparkles2(20, this.pos, 1f, 1f, true);
						HudSpriteFlyBall.LaunchSparkles2(20, this.pos, -1f, 1f, true);
					}
					this.SetState(STATES_INIT);
				}
			}
		}
		else
		{
			this.UpdateFly(frameTime);
			this.sparkleTimer.update(step);
			if (this.sparkleTimer.isReady())
			{
				this.sparkleTimer.reset();
				float mag = 0.2f;
				if (this.effectType == 7)
				{
					HudSpriteFlyBall.LaunchSparklesExplode(2, mag, this.pos);
				}
				else
				{
					HudSpriteFlyBall.LaunchSparkles2(1, this.pos, 1f, mag, true);
					HudSpriteFlyBall.LaunchSparkles2(1, this.pos, -1f, mag, true);
				}
			}
			// Steered flight lasts 900 units whether or not the target has been reached.
			if (this.currentStateTime > 900f)
			{
				this.SetState(STATES_FLY_FAST);
			}
		}
	}

	private int effectType;

	public int powerupType;

	private Vec2 flyVel = new Vec2(0f);

	private Vec2 flyTargetPos = new Vec2(0f);

	private float flyLaunchSpeed = 1f;

	private float flyAcc = 0.002f;

	/// <summary>
	/// Spaces the trail sparkles every 30 units of scaled time while flying.
	/// </summary>
	private DelayTimer sparkleTimer = new DelayTimer(30f);
}
