/*
 * Drives a talking-head character through two scripted sequences: a level-start appearance (states
 * 49 to 53) and a win-screen routine (states 60 to 66) in which the head arrives, waits, spits out
 * a reward pearl, lets it fly, and then zaps it with sparkle bursts. SetState applies each state's
 * entry effects once, when the state actually changes. Update moves the win-screen states forward
 * on time thresholds by calling SetState, but it has no case for the level-start states. The pearl
 * sprite and boss icon sprites are static, so every instance shares them, and they are built once
 * in LoadContent. Draw shows the pearl, plus an optional boss icon that follows it.
 */
using UnityEngine;

public sealed class TalkingHeadLevelStart : TalkingHead
{
    public const int STATES_LEVELSTART_OFF = 49;
    public const int STATES_LEVELSTART_BEGIN = 50;
    public const int STATES_LEVELSTART_SHOW = 51;
    public const int STATES_LEVELSTART_RESUME_WAIT = 52;
    public const int STATES_LEVELSTART_RESUME_FINISHED = 53;

    /// <summary>
    /// Win-screen states run in numeric order from 60 to 66. Draw depends on that order: it shows
    /// the pearl for states 63 to 65 and the boss icon only for 63 and 64.
    /// </summary>
    public const int STATES_WINSCREEN_START = 60;
    public const int STATES_WINSCREEN_WAIT = 61;
    public const int STATES_WINSCREEN_START_SPIT = 62;
    public const int STATES_WINSCREEN_SPIT = 63;
    public const int STATES_WINSCREEN_END_SPIT = 64;
    public const int STATES_WINSCREEN_END_SPIT_ZAP = 65;
    public const int STATES_WINSCREEN_SPIT_FINISHED = 66;

    /// <summary>
    /// Static, so a single pearl sprite and a single set of boss icons are shared by all instances.
    /// DrawBossIcon is also static, so LoadContent must have run on some instance before it is
    /// called.
    /// </summary>
    static HudSprite rewardPearl;
    static HudSprite[] rewardBossIcons;

    /// <summary>
    /// Counts zap frames in STATES_WINSCREEN_END_SPIT_ZAP once the pearl is within 10 units of its
    /// target, up to pearlZappedMax.
    /// </summary>
    int pearlZapped;
    /// <summary>
    /// -1 means no boss icon is drawn with the pearl.
    /// </summary>
    public int bossIcon = -1;
    Vec2 rewardPearlVel = new Vec2(0);
    public Vec2 rewardPearlTargetPos = new Vec2(0);
    /// <summary>
    /// Launch speed, pull toward the target per step, and velocity decay per step.
    /// SetState(STATES_WINSCREEN_SPIT) and UpdatePearl use these values.
    /// </summary>
    float rewardPearlLaunchSpeed = 2.7f;
    float rewardPearlAcc = 0.035f;
    float rewardPearlDecel = 0.003f;
    public bool sparklesLaunched;

    DelayTimer sparkleTimer = new DelayTimer(20f);
    public const int pearlZappedMax = 6;
    /// <summary>
    /// Handle of the looping flight sound, kept so it can be stopped on the next state change or on
    /// the first zap.
    /// </summary>
    long pearlSoundId;

    public TalkingHeadLevelStart(int newHeadType, int newActiveGroup): base(newHeadType, newActiveGroup)
	{
	}

	public  override void LoadContent()
	{
		base.LoadContent();
        
        // The null check means the shared sprites load only on the first instance; later instances
        // reuse them.
        if (rewardPearl == null)
        {
            int rewardSize = 96;
            rewardPearl = PigMenu.HudSpriteSetup("data/menuart.png", 1184, 1952, rewardSize, rewardSize, 2);
            rewardPearl.Scale(3f);

            rewardSize = 48;
            rewardBossIcons = new HudSprite[MenuWinScreen.MAX_BOSS_ICONS];
            for (int i = 0; i < MenuWinScreen.MAX_BOSS_ICONS; i++)
            {
                // Boss icons are 48-pixel cells side by side in one row, so icon i starts at x = i
                // * 48; for example, icon 2 starts at x = 96.
                rewardBossIcons[i] = PigMenu.HudSpriteSetup("data/playeranims.png", i * rewardSize, 896, rewardSize, rewardSize, 2);
                rewardBossIcons[i].Scale(3f);
            }
        }
	}

    public override void SetState(int newState)
    {
        // Setting the same state again does nothing, so entry sounds and position resets fire only
        // on a real change.
        if (currentState != newState)
        {
            currentState = newState;
            currentStateTime = 0;
            // Any looping pearl sound from the previous state is stopped on every change, before
            // the new state may start its own.
            StopSound(pearlSoundId);

            switch (currentState)
            {
                case STATES_LEVELSTART_OFF:
                    StopSound(pearlSoundId);
                    pearlZapped = 0;
                    sparklesLaunched = false;

                    updateBubbles = false;

                    PlayAnimHead(0, 0.6f);

                    targetScale.set(idleScale);
                    // Parks the head 250 units past the right edge, off screen, at mid height.
                    targetPos.set((CalnoLioBase.GameWidth) + 250.0f, (CalnoLioBase.GameHeight) * 0.5f);
                    break;
                case STATES_LEVELSTART_BEGIN:
                    updateBubbles = true;
                    bubblesTimer.Delay(20f);
                    bubbleCount = 3;
                    bubblesTimer.reset();
                    PlaySound(MidGame.CLAM_ARRIVE_SOUND);

                    PlayAnimHead(0, 0.6f);

                    targetScale.set(idleScale);
                    // For example, with GameWidth 1920 and GameHeight 1080 the head settles at
                    // (1460, 640).
                    targetPos.set((CalnoLioBase.GameWidth) * 0.5f + 500f, (CalnoLioBase.GameHeight) * 0.5f + 100f);
                    break;
                case STATES_LEVELSTART_SHOW:
                    bubblesTimer.Delay(400f);
                    bubblesTimer.reset();
                    bubbleCount = 1;
                    updateBubbles = true;
                    targetScale.set(activeScale);

                    PlayAnimHead(1, 0.8f);
                    break;
                case STATES_LEVELSTART_RESUME_WAIT:
                    updateBubbles = false;
                    bubblesTimer.Delay(20f);
                    bubblesTimer.reset();
                    bubbleCount = 3;
                    PlayAnimHead(0, 0.8f);
                    targetScale.set(idleScale);
                    break;
                case STATES_LEVELSTART_RESUME_FINISHED:
                    LaunchMoveBubbles(10);
                    updateBubbles = true;
                    PlaySound(MidGame.CLAM_LEAVE_SOUND);
                    targetPos.set(CalnoLioBase.GameWidth + 250, (CalnoLioBase.GameHeight * 0.5f) - 100f);
                    break;
                case STATES_WINSCREEN_START:
                    doesUpdateLerp = true;
                    updateBubbles = true;
                    bubblesTimer.Delay(20f);
                    bubblesTimer.reset();
                    bubbleCount = 3;

                    PlayAnimHead(0, 0.6f);

                    targetScale.set(idleScale);
                    targetPos.set((CalnoLioBase.GameWidth * 0.5f) + 400f, (CalnoLioBase.GameHeight * 0.5f) - 50f);
                    PlaySound(MidGame.CLAM_ARRIVE_SOUND);
                    rewardPearl.pos.set(targetPos);
                    break;
                case STATES_WINSCREEN_WAIT:
                    updateBubbles = false;
                    targetScale.set(activeScale);
                    PlayAnimHead(0, 0.6f);
                    break;
                case STATES_WINSCREEN_START_SPIT:
                    LaunchMoveBubbles(10);
                    targetScale.set(bigScale);
                    PlayAnimHead(2, 0.6f);
                    PlaySound(MidGame.CLAM_SPIT_PEARL_SOUND);
                    break;
                case STATES_WINSCREEN_SPIT:
                    pearlSoundId = PlaySoundLooped(MidGame.PEARL_FLY_SOUND);
                    LaunchMoveBubbles(10);
                    targetScale.set(activeScale);
                    PlayAnimHead(3, 0.6f);
                    // The pearl starts at the head's current position. Its velocity is (-1, -0.5)
                    // plus a random 0 to 0.2 on y, normalized and scaled to 2.7; for example, (-1,
                    // -0.4) becomes about (-2.51, -1.00).
                    rewardPearl.pos.set(pos);
                    rewardPearlVel.set(-1, -0.5f);
                    rewardPearlVel.y += (float)CalnoLioBase.Rand.NextDouble() * 0.2f;
                    rewardPearlVel.normalize();
                    rewardPearlVel.multiply(rewardPearlLaunchSpeed);

                    // The target is the horizontal centre, at 30% of the height plus 150.
                    // UpdatePearl steers the pearl toward it, and UpdatePearlZap later lerps it
                    // onto it.
                    rewardPearlTargetPos.set((CalnoLioBase.GameWidth * 0.5), (CalnoLioBase.GameHeight * 0.3) + 150);
                    break;
                case STATES_WINSCREEN_END_SPIT:
                    doesUpdateLerp = false;
                    updateBubbles = false;
                    targetScale.set(activeScale);
                    PlayAnimHead(0, 0.6f);
                    break;
                case STATES_WINSCREEN_END_SPIT_ZAP:
                    // Resets the zap counter so the zap burst can run again whenever this state is
                    // entered anew.
                    pearlZapped = 0;
                    break;
            }

            // Mirroring negates the x scale after the state's own setup has run.
            if (flipHoriz)
            {
                targetScale.x = -targetScale.x;
            }
        }
    }

    /// <summary>
    /// Lets a caller poll for the end of the win-screen routine, which Update reaches on its own
    /// once STATES_WINSCREEN_START has been set.
    /// </summary>
    public bool FinishedSpit()
    {
        return currentState == STATES_WINSCREEN_SPIT_FINISHED;
    }

    public bool PearlZapped()
    {
        return currentState == STATES_WINSCREEN_END_SPIT_ZAP;
    }

    public override void Draw()
    {
        base.Draw();

        if (currentState >= STATES_WINSCREEN_SPIT)
        {
            // there are 3 states that pearl remains alive for - thus it is drawed
            if (currentState <= STATES_WINSCREEN_END_SPIT_ZAP)
            {
                rewardPearl.Draw();
            }

            // some boss icons show off a little
            if (bossIcon > -1 && currentState < STATES_WINSCREEN_END_SPIT_ZAP)
            {
                // The icon is drawn at the pearl's position, so it travels with the pearl.
                DrawBossIcon(bossIcon, rewardPearl.pos.x, rewardPearl.pos.y);
            }
        }
    }

    public static void DrawBossIcon(int newBossIndex, float drawX, float drawY)
    {
        // Turns a boss index into an offset in rewardBossIcons by subtracting the first world-boss
        // anim index. The result must lie between 0 and MAX_BOSS_ICONS - 1.
        int rewardAnimSkip = MenuWinScreen.GetBossWorldAnimIndex(newBossIndex) - MenuWinScreen.ANIMS_WORLD1_BOSS;

        rewardBossIcons[rewardAnimSkip].pos.set(drawX, drawY);
        rewardBossIcons[rewardAnimSkip].Draw();
    }

    private void UpdatePearl(FrameTime frameTime)
    {
        // The frame step multiplied by lm drives acceleration, movement and decay alike.
        float step = frameTime.GetStep() * lm;

        rewardPearl.Update(frameTime);

        PigGameObj.scrapVec1.set(rewardPearlTargetPos);
        PigGameObj.scrapVec1.subtract(rewardPearl.pos);

        // When the pearl sits exactly on its target the direction is zero, so the update skips
        // normalizing it and the pearl stays put.
        if (!PigGameObj.scrapVec1.isZero())
        {
            PigGameObj.scrapVec1.normalize();
            PigGameObj.scrapVec1.multiply(rewardPearlAcc);
            // The order is accelerate, move, then decay. The pull adds up to 0.035 per step toward
            // the target, while the launch velocity carries the pearl onward, so its path curves
            // in toward the target.
            rewardPearlVel.x += PigGameObj.scrapVec1.x * step;
            rewardPearlVel.y += PigGameObj.scrapVec1.y * step;
            rewardPearl.pos.x += rewardPearlVel.x * step;
            rewardPearl.pos.y += rewardPearlVel.y * step;
            rewardPearlVel.x = MathHelp.Decel(rewardPearlVel.x, step, rewardPearlDecel);
            rewardPearlVel.y = MathHelp.Decel(rewardPearlVel.y, step, rewardPearlDecel);

        }
    }

    private void UpdatePearlZap(FrameTime frameTime)
    {
        rewardPearl.Update(frameTime);
        float lerpSpeed = 0.2f;

        // move pearl to center of play screen
        rewardPearl.pos.x = MathHelp.Lerp(rewardPearl.pos.x, rewardPearlTargetPos.x, lerpSpeed);
        rewardPearl.pos.y = MathHelp.Lerp(rewardPearl.pos.y, rewardPearlTargetPos.y, lerpSpeed);

        // increase pearl scale to zap size
        float newScale = Mathf.Lerp(rewardPearl.scale.x, 2f, lerpSpeed);
        rewardPearl.Scale(newScale);

        // At most six zap frames: each update within 10 units of the target counts one and fires a
        // sparkle explosion at the pearl.
        if (pearlZapped < pearlZappedMax)
        {
            PigGameObj.scrapVec1.set(rewardPearlTargetPos);
            PigGameObj.scrapVec1.subtract(rewardPearl.pos);

            // we are close enough to pearl target, explode sparkles on this pearl
            if (PigGameObj.scrapVec1.length() < 10)
            {
                // The flight sound is swapped for the hit sound only on the first zap frame.
                if (pearlZapped == 0)
                {
                    StopSound(pearlSoundId);
                    PlaySound(MidGame.PEARL_HIT_SOUND);
                }

                pearlZapped++;
                HudSpriteFlyBall.LaunchSparklesExplode(20, 1f, rewardPearl.pos);
                sparklesLaunched = true;
            }
        }
    }

    /// <summary>
    /// The shared static pack is cleared and then filled with this effect's settings right before
    /// LaunchGroupSpread, which is given only a count.
    /// </summary>
    private void LaunchSparkles(int launchCount)
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.fxType = 1;
        FxInfoPack.staticPack.startPos.set(rewardPearl.pos);
        FxInfoPack.staticPack.playSpeed = 0.6f;
        FxInfoPack.staticPack.speedAdd = 0.03f;
        FxInfoPack.staticPack.speedMin = 0.01f;
        FxInfoPack.staticPack.spawnRangeX = 60f;
        FxInfoPack.staticPack.spawnRangeY = 60f;
        FxInfoPack.staticPack.velLaunchAngle = 90;
        FxInfoPack.staticPack.launchAngleRange = 0;
        FxInfoPack.staticPack.newIdleAnimIndex = 7;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.randomizeFrame = false;
        FxInfoPack.staticPack.startScale = 3f;
        FxInfoPack.staticPack.endScale = 3f;
        FxInfoPack.staticPack.lifetime = 1500f;
        FxChunksGeneral.LaunchGroupSpread(launchCount);
    }

    private void UpdatePearlSparkles(FrameTime frameTime)
    {
        // Emits one sparkle each time the 20-unit timer elapses. Update calls this every frame
        // from STATES_WINSCREEN_SPIT onward.
        sparkleTimer.update(frameTime.GetStep());

        if (sparkleTimer.isReady())
        {
            sparkleTimer.reset();
            LaunchSparkles(1);
        }
    }

    public override void Update(FrameTime frameTime)
	{
        base.Update(frameTime);

        // Each win-screen state moves on once currentStateTime passes its threshold: 600, 1000,
        // 500, 500, 2000, then 2000.
        switch (currentState)
        {
            case STATES_WINSCREEN_START:
                if (currentStateTime > 600f)
                {
                    SetState(STATES_WINSCREEN_WAIT);
                }
                break;
            case STATES_WINSCREEN_WAIT:
                if (currentStateTime > 1000f)
                {
                    SetState(STATES_WINSCREEN_START_SPIT);
                }
                break;
            case STATES_WINSCREEN_START_SPIT:
                if (currentStateTime > 500f)
                {
                    SetState(STATES_WINSCREEN_SPIT);
                }
                break;
            case STATES_WINSCREEN_SPIT:
                UpdatePearl(frameTime);
                UpdatePearlSparkles(frameTime);
                if (currentStateTime > 500f)
                {
                    SetState(STATES_WINSCREEN_END_SPIT);
                }
                break;
            
            // pearl stays alive for these 2 states
            case STATES_WINSCREEN_END_SPIT:
                UpdatePearl(frameTime);
                UpdatePearlSparkles(frameTime);

                if (currentStateTime > 2000f)
                {
                    SetState(STATES_WINSCREEN_END_SPIT_ZAP);
                }
                break;
            case STATES_WINSCREEN_END_SPIT_ZAP:
                // sin wave hover up and down
                pos.y = targetPos.y + (10 * Mathf.Sin(0.003f * currentStateTime));

                UpdatePearlZap(frameTime);
                UpdatePearlSparkles(frameTime);

                if (currentStateTime > 2000f)
                {
                    SetState(STATES_WINSCREEN_SPIT_FINISHED);
                }
                break;
            case STATES_WINSCREEN_SPIT_FINISHED:
                // sin wave hover up and down
                pos.y = targetPos.y + (10 * Mathf.Sin(0.003f * currentStateTime));
                // The final state keeps hovering and emitting sparkles until a caller changes
                // state, but the pearl is no longer drawn.
                UpdatePearlSparkles(frameTime);
                break;
        }
    }
}
