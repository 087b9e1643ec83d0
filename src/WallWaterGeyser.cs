/*
 * Runs a rotatable wall object that flings players and balls that touch it, plays a splash sound,
 * and steps through a timed bounce cycle of idle, bounced, bounce return and back to idle.
 * LaunchObj creates it from a given position and angle or from level data, and Launch then builds
 * its animations, edge vectors and enlarged collision box. Update advances the state clock, emits
 * water particles on a timer and moves the bounce cycle on. When storyState is 110, each bounce
 * moves a credit counter shared by all geysers, and UpdateCredit draws that credit line next to
 * the object for the length of creditTimer.
 */
using System.IO;

public sealed class WallWaterGeyser : WallBlock
{
    /// <summary>
    /// Shared by every geyser and built once by StaticLoad; Launch reads it to create both
    /// animations, so StaticLoad must run first.
    /// </summary>
    private static SpriteAnimationSet spriteAnimSet;

    /// <summary>
    /// Slot indices into spriteAnimSet (idle defaults to 0); ANIMS_MAX is the slot count passed
    /// when the set is created.
    /// </summary>
    protected static int ANIMS_IDLE;

    protected static int ANIMS_WATER_SPRAY = 1;

    protected static int ANIMS_MAX = 2;

    private static int nextAnimFrame;

    private static float centerMoveRange = 7f;

    private static float bounceAnimTime = 500f;

    private static float defaultScale = 2.5f;

    /// <summary>
    /// Static counters, so bounces on different geysers step through one common sequence; Launch
    /// puts both back to -1 so the next IncCredit lands on index 0.
    /// </summary>
    private static int creditIndex = -1;

    private static int vecOffIndex = -1;

    private float allTime;

    /// <summary>
    /// startSide is the rotated left edge of the small hit box in world space, and diffSide runs
    /// from it to the right edge; with half-width 16 and angle 0 they are pos + (-16, 0) and (32,
    /// 0).
    /// </summary>
    private Vec2 startSide = new Vec2();

    private Vec2 diffSide = new Vec2();

    private Vec2 bobDir = new Vec2();

    private Vec2 bobAdd = new Vec2();

    /// <summary>
    /// Squared edge length, 1024 in the angle 0 example.
    /// </summary>
    private float diffLenSquared = 1f;

    private Vec2 startPos = new Vec2();

    private float bounceReturnTime;

    private float bounceReturnTimeMax = 1300f;

    private float wiggleSpeed = 0.06f;

    private float wiggleScale = 0.3f;

    private float startScaleMag = WallWaterGeyser.defaultScale;

    private const int VEC_OFF_MAX = 4;

    /// <summary>
    /// Credit text offsets from pos, picked cyclically by vecOffIndex; VEC_OFF_MAX and IncCredit's
    /// wrap value match its four entries.
    /// </summary>
    private Vec2[] textOffs = new Vec2[]
    {
        new Vec2(1f, -55f),
        new Vec2(1f, 55f),
        new Vec2(-1f, -55f),
        new Vec2(-1f, 55f)
    };

    private int usingCreditIndex;

    private int usingVecOffIndex;

    /// <summary>
    /// How long a credit line stays drawn; Launch readies it, so nothing is drawn until IncCredit
    /// resets it.
    /// </summary>
    private DelayTimer creditTimer = new DelayTimer(4000f);

    public float playSpeed = 0.05f;

    public SpriteAnimation waterAnim;

    private float slideSpeed = 0.35f;

    /// <summary>
    /// Interval between bursts of water particles in MakeWaterFx.
    /// </summary>
    private DelayTimer waterFxTimer = new DelayTimer(50f);

    private const int STATE_IDLE = 0;

    private const int STATE_BOUNCED = 1;

    private const int STATE_BOUNCE_RETURN = 2;

    public WallWaterGeyser() : base()
    {
        this.classType = 164;
        this.cellWidth = 32;
        this.cellHeight = 32;
        this.hitWidthHalf = 16f;
        this.hitHeightHalf = 16f;
        this.worldType = 0;
        // The 16-unit half sizes are replaced by 56 in Launch once the edge vectors are built.
        this.collFlags = 16398;
        this.animUpMax = 1;
        this.editorSinglePlacement = true;
        this.wallBlockType = false;
    }

    public override void SetState(int newState)
    {
        // The earlier state is kept so the sound plays only when entering bounced from a different
        // state.
        int previousState = this.currentState;
        this.currentState = newState;
        this.currentStateTime = 0f;
        int state = this.currentState;
        if (state != WallWaterGeyser.STATE_IDLE)
        {
            if (state == WallWaterGeyser.STATE_BOUNCED)
            {
                // Each bounce snaps the geyser back to its launch position.
                this.pos.set(this.startPos);
                this.bounceReturnTime = 0f;
                if (previousState != WallWaterGeyser.STATE_BOUNCED)
                {
                    // Volume falls off with the local player's distance; multiplayer forces full
                    // volume.
                    float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 600f, 200f);
                    if (MidGame.MultiplayerActive())
                    {
                        volume = 1f;
                    }
                    if (this.OnScreen())
                    {
                        PigGameObj.PlaySound(MidGame.SUSHI_GRASS_BOUNCE_SOUND, volume);
                    }
                }
                // Each call that sets bounced at this story state moves the shared credit on by
                // one.
                if (MidGame.playerProgress.storyState == 110)
                {
                    this.IncCredit();
                }
            }
            else if (state == WallWaterGeyser.STATE_BOUNCE_RETURN)
            {
                this.PlayAnim(WallWaterGeyser.ANIMS_IDLE, this.playSpeed);
            }
        }
        else
        {
            // Idle restores launch position, idle animation and the 2.5 starting scale.
            this.pos.set(this.startPos);
            this.PlayAnim(WallWaterGeyser.ANIMS_IDLE, this.playSpeed);
            this.Scale(this.startScaleMag);
        }
    }

    public new static void StaticLoad()
    {
        // The null check makes repeat calls do nothing once the set exists.
        if (WallWaterGeyser.spriteAnimSet == null)
        {
            int width = 32;
            WallWaterGeyser.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", WallWaterGeyser.ANIMS_MAX, 64, 64);
            int height = width;
            WallWaterGeyser.spriteAnimSet.InitAnimData(WallWaterGeyser.ANIMS_IDLE, true, 64, 64, width, height, new Point(62, 0), 1);
            WallWaterGeyser.spriteAnimSet.InitAnimData(WallWaterGeyser.ANIMS_WATER_SPRAY, true, 64, 64, 16, 16, new Point(32, 40), 7);
        }
    }

    public override void LoadContent()
    {
        // Launch, or LoadLevelData before it, overwrites this position.
        this.pos.x = 800f;
        this.pos.y = 800f;
        this.scale.set(WallWaterGeyser.defaultScale);
        this.origin.set(0.5f, 0.5f);
    }

    public void Launch(Vec2 spawnPos, float newAngle)
    {
        this.Spawn();
        this.pos.set(spawnPos);
        this.startPos.set(spawnPos);
        this.angle = newAngle;
        // Launching any geyser restarts the shared credit and offset sequence for all of them.
        WallWaterGeyser.creditIndex = -1;
        WallWaterGeyser.vecOffIndex = -1;
        this.usingCreditIndex = -1;
        this.usingVecOffIndex = -1;
        // Readying the timer keeps Update from drawing a credit before the first bounce.
        this.creditTimer.readyUp();
        this.currentAnimation = this.NewAnimationFull(WallWaterGeyser.spriteAnimSet, WallWaterGeyser.ANIMS_IDLE, this.animTimePerFrame, this.playSpeed);
        this.waterAnim = this.NewAnimationFull(WallWaterGeyser.spriteAnimSet, WallWaterGeyser.ANIMS_WATER_SPRAY, this.animTimePerFrame, this.playSpeed);
        // Order matters: edges use the 16-unit box, and collision uses the 56-unit box set further
        // down.
        this.hitWidthHalf = 16f;
        this.startSide.set(-this.hitWidthHalf, 0f);
        MathHelp.RotateVector(this.startSide, MathHelp.toRadians(this.angle));
        this.startSide.add(this.pos);
        PigGameObj.scrapVec1.set(this.hitWidthHalf, 0f);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
        PigGameObj.scrapVec1.add(this.pos);
        this.diffSide.set(PigGameObj.scrapVec1);
        this.diffSide.subtract(this.startSide);
        this.diffLenSquared = this.diffSide.length2();
        this.bobDir.set(0f);
        // Skips normalizing a zero vector; bobDir stays zero in that case.
        if (!this.diffSide.isZero())
        {
            this.bobDir.set(this.diffSide);
            this.bobDir.normalize();
        }
        // Sets pos back to startPos, the idle animation and the starting scale before the
        // collision box is built.
        this.SetState(WallWaterGeyser.STATE_IDLE);
        this.hitWidthHalf = 56f;
        this.hitHeightHalf = 56f;
        // Builds a 112 by 112 collision rectangle around spawnPos, rotated by the angle.
        this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf, this.angle);
        this.UpdateCollExtents();
    }

    public static WallWaterGeyser LaunchObj(Vec2 spawnPos, float newAngle)
    {
        WallWaterGeyser wallWaterGeyser = new WallWaterGeyser();
        wallWaterGeyser.LoadContent();
        // A negative result means the level had no slot, so the new object is dropped and null
        // returned.
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wallWaterGeyser) >= 0)
        {
            wallWaterGeyser.Launch(spawnPos, newAngle);
            return wallWaterGeyser;
        }
        return null;
    }

    public static WallWaterGeyser LaunchObj(StringReader scanner, bool verbose)
    {
        WallWaterGeyser wallWaterGeyser = new WallWaterGeyser();
        wallWaterGeyser.LoadContent();
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(wallWaterGeyser) >= 0)
        {
            // LoadLevelData fills pos and angle, which are then passed to Launch.
            wallWaterGeyser.LoadLevelData(scanner, verbose);
            wallWaterGeyser.Launch(wallWaterGeyser.pos, wallWaterGeyser.angle);
            return wallWaterGeyser;
        }
        return null;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        // Acts only in the single-player campaign with no CPU players; otherwise it just returns
        // true.
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER && !MidGame.CurrentLevel().singlePlayerCPUsActive)
        {
            PigGameObj.scrapVec1.set(bumpPlayer.GetVelocity());
            // The launch uses 70% of the player's velocity, so (10, -4) becomes (7, -2.8).
            PigGameObj.scrapVec1.multiply(0.7f);
            if (bumpPlayer.StartJumpWaterGeyser(PigGameObj.scrapVec1, bumpPlayer.pos) && this.OnScreen())
            {
                float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 1000f, 50f);
                PigGameObj.PlaySoundRand(MidGame.BARF_BALL_SPLASH1_SOUND, 2, volume);
            }
            // Skips SetState while already bounced, so the 500-unit bounce timer is not restarted.
            if (this.currentState != WallWaterGeyser.STATE_BOUNCED)
            {
                this.SetState(WallWaterGeyser.STATE_BOUNCED);
            }
        }
        return true;
    }

    public override bool BallBumped(BallObj bumpBall)
    {
        // ObjBumped returns true, so the check comes down to single-player campaign and a non-null
        // ball.
        if (MidGame.gameCampaign == MidGame.GAME_CAMPAIGN.SINGLE_PLAYER && bumpBall != null && this.ObjBumped(bumpBall, bumpBall.vel))
        {
            PigGameObj.scrapVec1.set(bumpBall.vel);
            if (bumpBall.StartJumpWaterGeyser(PigGameObj.scrapVec1, bumpBall.pos))
            {
                if (this.OnScreen())
                {
                    float volume = GetVolumeFromPos(MidGame.CurrentPlayer().pos, 1000f, 50f);
                    PigGameObj.PlaySoundRand(MidGame.BARF_BALL_SPLASH1_SOUND, 2, volume);
                }
                if (this.currentState != WallWaterGeyser.STATE_BOUNCED)
                {
                    this.SetState(WallWaterGeyser.STATE_BOUNCED);
                }
                return true;
            }
        }
        // When no launch happened, the ball is let through only when collision is off.
        return !this.collOn;
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        return bumpPlayer.testAirSuck;
    }

    public bool ObjBumped(PigGameObj bumpObj, Vec2 objVel)
    {
        return true;
    }

    public void IncCredit()
    {
        // Wraps at the credit list length, so from -1 the indices run 0, 1, … and back to 0.
        WallWaterGeyser.creditIndex++;
        if (WallWaterGeyser.creditIndex >= MenuCredits.creditLinesFull.Length)
        {
            WallWaterGeyser.creditIndex = 0;
        }
        this.usingCreditIndex = WallWaterGeyser.creditIndex;
        WallWaterGeyser.vecOffIndex++;
        // Wraps at the four entries of textOffs.
        if (WallWaterGeyser.vecOffIndex >= 4)
        {
            WallWaterGeyser.vecOffIndex = 0;
        }
        this.usingVecOffIndex = WallWaterGeyser.vecOffIndex;
        this.creditTimer.reset();
    }

    public void UpdateCredit()
    {
        // An underscore splits a credit into two lines, so "ab_cd" shows "ab" then "cd"; without
        // one, only the first line is drawn.
        string firstLine = MenuCredits.creditLinesFullAlt[this.usingCreditIndex];
        string secondLine = string.Empty;
        int length = MenuCredits.creditLinesFullAlt[this.usingCreditIndex].Length;
        int splitIndex = firstLine.IndexOf('_');
        if (splitIndex > -1)
        {
            firstLine = MenuCredits.creditLinesFullAlt[this.usingCreditIndex].Substring(0, splitIndex);
            // Takes everything after the underscore: length minus the split index minus one
            // characters.
            secondLine = MenuCredits.creditLinesFullAlt[this.usingCreditIndex].Substring(splitIndex + 1, length - splitIndex - 1);
        }
        PigGameBase.fontDrawer.scale.set(0.9f);
        PigGameBase.fontDrawer.color = new UnityEngine.Color(255f, 255f, 255f, 255f);
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.Append(firstLine);
        // A negative x offset right-aligns the text, ending at pos.x - 1 by subtracting the text
        // width.
        if (this.textOffs[this.usingVecOffIndex].x < 0f)
        {
            PigGameObj.scrapDrawVec1.x = this.pos.x + this.textOffs[this.usingVecOffIndex].x - PigGameBase.fontDrawer.getWidth();
        }
        else
        {
            PigGameObj.scrapDrawVec1.x = this.pos.x + this.textOffs[this.usingVecOffIndex].x;
        }
        // For upward offsets with two lines, the first line goes at -110 and the second at -55, so
        // the lines keep their order; downward offsets use +55 then +110.
        if (this.textOffs[this.usingVecOffIndex].y < 0f && splitIndex > -1)
        {
            PigGameObj.scrapDrawVec1.y = this.pos.y + 2f * this.textOffs[this.usingVecOffIndex].y;
        }
        else
        {
            PigGameObj.scrapDrawVec1.y = this.pos.y + this.textOffs[this.usingVecOffIndex].y;
        }
        PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 12f);
        if (splitIndex > -1)
        {
            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.Append(secondLine);
            if (this.textOffs[this.usingVecOffIndex].y < 0f)
            {
                PigGameObj.scrapDrawVec1.y = this.pos.y + this.textOffs[this.usingVecOffIndex].y;
            }
            else
            {
                PigGameObj.scrapDrawVec1.y = this.pos.y + 2f * this.textOffs[this.usingVecOffIndex].y;
            }
            PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 0.7f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 4f, 12f);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        if (MidGame.staticMidGame.LevelGameplayRunning())
        {
            // The frame step is scaled by lm, and all timers and the state clock use it.
            float step = frameTime.GetStep() * this.lm;
            this.currentStateTime += step;
            this.waterFxTimer.update(step);
            if (this.waterFxTimer.isReady())
            {
                this.waterFxTimer.reset();
                this.MakeWaterFx();
            }
            // The credit timer advances only until ready and only at story state 110; drawing also
            // needs the map active and insideCakePalace set.
            if (!this.creditTimer.isReady() && MidGame.playerProgress.storyState == 110)
            {
                this.creditTimer.update(step);
                if (MidGame.MapActive() && MidGame.insideCakePalace)
                {
                    this.UpdateCredit();
                }
            }
            int state = this.currentState;
            // Bounced moves to bounce return after 500 units, and bounce return moves to idle
            // after another 500.
            if (state != WallWaterGeyser.STATE_IDLE)
            {
                if (state != WallWaterGeyser.STATE_BOUNCED)
                {
                    if (state == WallWaterGeyser.STATE_BOUNCE_RETURN)
                    {
                        this.bounceReturnTime += step;
                        if (this.currentStateTime > WallWaterGeyser.bounceAnimTime)
                        {
                            this.SetState(WallWaterGeyser.STATE_IDLE);
                        }
                    }
                }
                else
                {
                    this.bounceReturnTime += step;
                    if (this.currentStateTime > WallWaterGeyser.bounceAnimTime)
                    {
                        this.SetState(WallWaterGeyser.STATE_BOUNCE_RETURN);
                    }
                }
            }
        }
    }

    public override void UpdateCollExtents()
    {
        // Rotating a zero offset leaves it at zero, so the rectangle centre is pos.
        PigGameObj.scrapVec1.set(0f, 0f);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.angle));
        PigGameObj.scrapVec1.add(this.pos);
        CollHelp.GetRectPoints(PigGameObj.scrapVec1, this.hitWidthHalf, this.hitHeightHalf, MathHelp.toRadians(this.angle), this.collRect.extentPts);
        this.collRect.CalcExtentsPoints();
    }

    private void MakeWaterFx()
    {
        // Four particles start 16 units above pos, scatter over a full circle, keep the object's
        // current scale and last 1500 units.
        float z = 16f;
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(this.pos.x, this.pos.y - z);
        FxInfoPack.staticPack.speedAdd = 0.2f;
        FxInfoPack.staticPack.speedMin = 0.03f;
        FxInfoPack.staticPack.decelSpeed = 0.0009f;
        FxInfoPack.staticPack.launchAngleRange = 360f;
        FxInfoPack.staticPack.spinSpeedAdd = 0.4f;
        FxInfoPack.staticPack.spinSpeedMin = 0.4f;
        FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
        FxInfoPack.staticPack.speedAddZ = 0.1f;
        FxInfoPack.staticPack.speedMinZ = 0.8f;
        FxInfoPack.staticPack.zPercentJump = 1f;
        FxInfoPack.staticPack.newIdleAnimIndex = 69;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.startScale = this.scale.x;
        FxInfoPack.staticPack.endScale = this.scale.x;
        FxInfoPack.staticPack.lifetime = 1500f;
        FxChunksGeneral.LaunchGroupSpread(4);
    }

    public override void Draw()
    {
        // Only the body animation is drawn here; the spray animation appears through DrawShadow.
        this.DrawSpriteAnimationCamera(0, this.currentAnimation);
    }

    public override void DrawShadow()
    {
        // The spray animation is drawn in the shadow pass with the high shadow offset.
        this.DrawSpriteAnimationCameraShadow(0, this.waterAnim, PigGameObj.shadowOfsHigh);
    }
}
