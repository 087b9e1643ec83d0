/*
 * Runs an enemy that sweeps an aim angle across a configurable arc, throwing knives along it. It
 * cycles through start-up, shooting and waiting states, and reacts to damage, balls and nearby
 * players by burning, stunning, being traumatized or being replaced by a PillBugOnFoot. Instances
 * come from two fixed pools of objMax objects, one for gameplay and one for the editor. StaticLoad
 * must build the pools and sprite sheets before either LaunchObj hands out a deleted slot.
 * SetState does the entry work for each state, Update advances state time and drives the
 * transitions, and eight editor settings share one order across editorNames, saving, loading, the
 * info box and Copy.
 */
using System.IO;

public sealed class PillBugSushiChef : PillBugBase
{
    /// <summary>
    /// Indices into anims and spriteAnimShared. ANIMS_MAX sizes both arrays, so a new animation
    /// needs an index below it and ANIMS_MAX raised to match.
    /// </summary>
    private const int ANIMS_BODY = 0;
    private const int ANIMS_STUNNED = 1;
    private const int ANIMS_SPIN_HEAD = 2;
    private const int ANIMS_SPIN_BODY = 3;
    private const int ANIMS_TRAUMATIZED = 4;
    private const int ANIMS_CLEANING = 5;
    private const int ANIMS_MAX = 6;
    /// <summary>
    /// These separate players come from PlayAnimExternal in LoadContent, are advanced only in the
    /// idle state and are drawn by Draw in place of the normal animation.
    /// </summary>
    private SpriteAnim spinHeadAnim;
    private SpriteAnim spinBodyAnim;
    /// <summary>
    /// Loaded once by StaticLoad and shared by every instance. LoadContent builds its SpriteAnims
    /// from them, so the sheets must exist before any instance's LoadContent runs.
    /// </summary>
    private static SpriteSheet spriteSheet = null;
    private static SpriteSheet traumaspriteSheet = null;
    /// <summary>
    /// Each pool holds this many preallocated instances; when every slot is in use, LaunchObj
    /// returns null.
    /// </summary>
    public const int objMax = 100;
    /// <summary>
    /// Points at whichever pool was selected last: StaticLoad leaves it on the editor pool, and
    /// each LaunchObj reassigns it.
    /// </summary>
    public static PillBugSushiChef[] objList;
    public static PillBugSushiChef[] objListGame;
    public static PillBugSushiChef[] objListEditor;
    /// <summary>
    /// Reallocated by each constructor call. InitAnim fills only the entries it builds (body and
    /// stunned) from the sharedData of the anims it creates.
    /// </summary>
    private static SpriteAnimShared[] spriteAnimShared = null;
    /// <summary>
    /// Update flips the sprite by passing the negative of this value as the x scale.
    /// </summary>
    private static float defaultScale = PillBugOnFoot.defaultScale;
    /// <summary>
    /// Knife direction in degrees. The editor allows 0 to 720, and the idle sweep wraps it by 360
    /// only when it crosses 360 going up or 0 going down.
    /// </summary>
    private float aimAngle;
    /// <summary>
    /// Set on entering idle and cleared after the first throw, so each sweep plays the throw sound
    /// once.
    /// </summary>
    private bool playSoundOnShot;
    public float playSpeed = 1f;
    private Vec2 headOfs = new Vec2(0f, 0f);
    private Vec2 bodyOfs = new Vec2(0f, 5f);
    /// <summary>
    /// Timer delays: knife effects during idle, the gap between knives, and barf bits while
    /// cleaning. nextShotTimer's delay is replaced from knifeReshootSec on every idle entry.
    /// </summary>
    private DelayTimer knifeFxTimer = new DelayTimer(150f);
    private DelayTimer nextShotTimer = new DelayTimer(60f);
    private DelayTimer barfTimer = new DelayTimer(120f);
    /// <summary>
    /// Three body layers, each with its own angle and spin rate. Index i of both arrays is drawn as
    /// layer i in Draw.
    /// </summary>
    private float[] bodyAngle = new float[] { 0f, 90f, 180f };
    private float[] bodySpin = new float[] { 0.7f, -1f, 1.5f };
    /// <summary>
    /// Degrees of aim change per unit of step, recomputed on each idle entry so the sweep spans the
    /// configured arc in shootTimeSec.
    /// </summary>
    private float aimSpin = 0.1f;
    /// <summary>
    /// These equal the info box slots and function numbers used literally in InfoBoxUpdateExtra and
    /// InfoBoxEditValueExtra.
    /// </summary>
    public const int EDITOR_SPINS_CLOCKWISE = 8;
    public const int EDITOR_RESET_ANGLE = 9;
    public const int EDITOR_WAIT_SECONDS = 10;
    public const int EDITOR_SHOOT_SECONDS = 11;
    public const int EDITOR_RESHOOT_SECONDS = 12;
    public const int EDITOR_START_ANGLE = 13;
    public const int EDITOR_END_ANGLE = 14;
    public const int EDITOR_OFS_TIME = 15;
    /// <summary>
    /// The eight editor settings, in the order editorNames, SaveEditorData, LoadLevelData, the info
    /// box methods and Copy all follow.
    /// </summary>
    private bool spinsClockwise = true;
    private bool resetAngleEachTime = true;
    private float waitTimeSec = 2f;
    private float shootTimeSec = 2f;
    private float knifeReshootSec = 0.05f;
    private int shootStartAngle;
    private int shootEndAngle = 360;
    private float startOffsetSec;
    /// <summary>
    /// Labels for verbose save data and the info box. Reordering them desynchronises saved files
    /// and the info box rows.
    /// </summary>
    private static string[] editorNames = new string[]
    {
        "Spins Clockwise",
        "Reset Angle Each Time",
        "Wait Seconds",
        "Shoot Seconds",
        "Knife Reshoot Seconds",
        "Start Angle",
        "End Angle",
        "Start Offset Seconds"
    };

    /// <summary>
    /// Fixes the hitbox at 16 by 16 half extents, so hitWidthSquared is 16 × 16 = 256. Sounds are
    /// heard up to 1200 units away and play at full volume within 800.
    /// </summary>
    public PillBugSushiChef()
    {
        this.classType = 59;
        this.anims = new SpriteAnim[PillBugSushiChef.ANIMS_MAX];
        PillBugSushiChef.spriteAnimShared = new SpriteAnimShared[PillBugSushiChef.ANIMS_MAX];
        this.cellWidth = 32;
        this.cellHeight = 32;
        this.hitWidthHalf = 16f;
        this.hitHeightHalf = 16f;
        this.worldType = 4;
        this.hitWidthSquared = this.hitWidthHalf * this.hitWidthHalf;
        this.soundMaxDist = 1200f;
        this.soundFullVolume = 800f;
    }

    public override void SetState(int newState)
    {
        // Requesting the state the object is already in does nothing, so repeated calls neither
        // restart state entry sounds nor reset the aim.
        if (this.currentState != newState)
        {
            // base.SetState runs before the switch, so the switch sees the new state.
            base.SetState(newState);
            switch (this.currentState)
            {
                case STATE_IDLE:
                    this.PlayAnim(PillBugSushiChef.ANIMS_BODY, 1f);
                    // With resetAngleEachTime off, each new sweep continues from wherever the last
                    // one stopped. With it on, a clockwise sweep starts at the start angle and
                    // climbs, while a counterclockwise one starts at the end angle and falls.
                    if (this.resetAngleEachTime)
                    {
                        if (this.spinsClockwise)
                        {
                            this.aimAngle = (float)this.shootStartAngle;
                        }
                        else
                        {
                            this.aimAngle = (float)this.shootEndAngle;
                        }
                    }
                    // The reshoot interval is stored in seconds but given to the timer multiplied
                    // by 1000, matching the millisecond scale of the timer defaults above.
                    this.nextShotTimer.Delay(this.knifeReshootSec * 1000f);
                    this.nextShotTimer.reset();
                    // The spin rate is the arc size divided by the shoot time in milliseconds. For
                    // example, start 90, end 270 and 1 s give 180 / 1000 = 0.18 degrees per unit
                    // of step, reaching 270 after 1000. A shootTimeSec of 0 makes this a float
                    // division by zero, and Update then leaves idle on its first positive step,
                    // before any shot.
                    float sweepArc = UnityEngine.Mathf.Abs((float)(this.shootStartAngle - this.shootEndAngle));
                    this.aimSpin = sweepArc / (this.shootTimeSec * 1000f);
                    this.playSoundOnShot = true;
                    break;
                case STATE_PLAYER_HIT:
                    if (this.OnScreen())
                    {
                        // Sounds are gated on OnScreen so off-screen chefs stay silent.
                        PigGameObj.PlaySound(MidGame.DRILLER_HIT1_SOUND, 1f);
                    }
                    this.vel.set(0f);
                    break;
                case STATE_START_UP:
                    this.PlayAnim(PillBugSushiChef.ANIMS_BODY, 1f);
                    // Unlike idle entry, start-up always sets the aim from the settings, whatever
                    // resetAngleEachTime says.
                    if (this.spinsClockwise)
                    {
                        this.aimAngle = (float)this.shootStartAngle;
                    }
                    else
                    {
                        this.aimAngle = (float)this.shootEndAngle;
                    }
                    break;
                case STATE_IDLE_DOWN:
                    this.vel.set(0f);
                    this.PlayAnim(PillBugSushiChef.ANIMS_BODY, this.playSpeed);
                    break;
                case STATE_STUNNED:
                    this.PlayAnim(PillBugSushiChef.ANIMS_STUNNED, this.playSpeed);
                    // Three spark showers: two along +x, and one along a random unit direction
                    // from RandVector2.
                    PillBugBase.FlashEffects(this.pos);
                    PigGameObj.scrapVec1.set(1f, 0f);
                    this.SparksShower(PigGameObj.scrapVec1, this.pos);
                    PigGameObj.scrapVec1.set(1f, 0f);
                    this.SparksShower(PigGameObj.scrapVec1, this.pos);
                    MathHelp.RandVector2(PigGameObj.scrapVec1, CalnoLioBase.Rand, 1f);
                    this.SparksShower(PigGameObj.scrapVec1, this.pos);
                    if (this.OnScreen())
                    {
                        PigGameObj.PlaySoundRand(MidGame.ASTEROID_HIT1_SOUND, 2);
                    }
                    break;
                case STATE_ATTACK_WAIT:
                    // Pauses between sweeps; Update returns to idle after waitTimeSec.
                    this.PlayAnim(PillBugSushiChef.ANIMS_BODY, 1f);
                    break;
                case STATE_CLEANING:
                    if (this.OnScreen())
                    {
                        PigGameObj.PlaySound(MidGame.BUG_SPITTING1_SOUND, 2f);
                    }
                    // Traumatized leads to cleaning, and cleaning ends through SetClean in attack
                    // wait.
                    this.PlayAnim(PillBugSushiChef.ANIMS_CLEANING, this.playSpeed);
                    break;
                case STATE_TRAUMATIZED:
                    if (this.OnScreen())
                    {
                        PigGameObj.PlaySound(MidGame.BUG_SOBBING1_SOUND, 2f);
                    }
                    this.PlayAnim(PillBugSushiChef.ANIMS_TRAUMATIZED, this.playSpeed);
                    break;
            }
        }
    }

    public static void StaticLoad()
    {
        // The null checks make repeated calls reuse the sheets and pools, so they are built once.
        if (PillBugSushiChef.spriteSheet == null)
        {
            // Sheets load before the pools because each new instance's LoadContent reads them.
            PillBugSushiChef.spriteSheet = new SpriteSheet("data/levelobjs.png");
        }
        if (PillBugSushiChef.traumaspriteSheet == null)
        {
            PillBugSushiChef.traumaspriteSheet = new SpriteSheet("data/playeranims.png");
        }
        // Both pools are built together, so one null check on the game pool covers the editor pool
        // too.
        if (PillBugSushiChef.objListGame == null)
        {
            PillBugSushiChef.objListGame = new PillBugSushiChef[PillBugSushiChef.objMax];
            for (int i = 0; i < PillBugSushiChef.objListGame.Length; i++)
            {
                PillBugSushiChef.objListGame[i] = new PillBugSushiChef();
                PillBugSushiChef.objListGame[i].LoadContent();
            }
            PillBugSushiChef.objListEditor = new PillBugSushiChef[PillBugSushiChef.objMax];
            for (int j = 0; j < PillBugSushiChef.objListEditor.Length; j++)
            {
                PillBugSushiChef.objListEditor[j] = new PillBugSushiChef();
                PillBugSushiChef.objListEditor[j].LoadContent();
            }
        }
        // Every call marks all objects in both pools deleted, which also clears any that were
        // launched. objList ends pointing at the editor pool.
        PillBugSushiChef.objList = PillBugSushiChef.objListGame;
        for (int k = 0; k < PillBugSushiChef.objList.Length; k++)
        {
            PillBugSushiChef.objList[k].SetDeleted();
        }
        PillBugSushiChef.objList = PillBugSushiChef.objListEditor;
        for (int l = 0; l < PillBugSushiChef.objList.Length; l++)
        {
            PillBugSushiChef.objList[l].SetDeleted();
        }
    }

    public override void LoadContent()
    {
        // Most cells are 32 by 32, but the spinning body strip uses 32 by 16 cells.
        int cellSize = 32;
        int stripCellHeight = 16;
        // InitAnim reads cellWidth and cellHeight, which the constructor set to 32.
        this.InitAnim(PillBugSushiChef.ANIMS_BODY, true, cellSize, cellSize, new Point(26, 27), 1);
        this.InitAnim(PillBugSushiChef.ANIMS_STUNNED, true, cellSize, cellSize, new Point(30, 27), 1);
        int animIndex = PillBugSushiChef.ANIMS_SPIN_BODY;
        // The SpriteAnim constructor takes the current cell size, so cellHeight is set to 16 for
        // the body strip. Its start point is in pixels: 28 × 32 = 896 across and 55 × 16 = 880
        // down.
        this.cellWidth = cellSize;
        this.cellHeight = stripCellHeight;
        this.anims[animIndex] = new SpriteAnim(PillBugSushiChef.spriteAnimShared[animIndex], animIndex, true, PillBugSushiChef.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(28 * cellSize, 55 * stripCellHeight), 1, base.animTimePerFrame);
        // PlayAnimExternal returns a player separate from the main animation, which Update and
        // Draw drive only during idle.
        this.spinBodyAnim = this.PlayAnimExternal(PillBugSushiChef.ANIMS_SPIN_BODY, 1f);
        animIndex = PillBugSushiChef.ANIMS_SPIN_HEAD;
        // The cell size goes back to 32 by 32 before the head, traumatized and cleaning anims.
        // Those last two come from the player sheet, with 2 and 4 frames.
        this.cellWidth = cellSize;
        this.cellHeight = cellSize;
        this.anims[animIndex] = new SpriteAnim(PillBugSushiChef.spriteAnimShared[animIndex], animIndex, true, PillBugSushiChef.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(27 * cellSize, 27 * cellSize), 1, base.animTimePerFrame);
        animIndex = PillBugSushiChef.ANIMS_TRAUMATIZED;
        this.anims[animIndex] = new SpriteAnim(PillBugSushiChef.spriteAnimShared[animIndex], animIndex, true, PillBugSushiChef.traumaspriteSheet, this.cellWidth, this.cellHeight, 0, new Point(23 * cellSize, 12 * cellSize), 2, base.animTimePerFrame);
        animIndex = PillBugSushiChef.ANIMS_CLEANING;
        this.anims[animIndex] = new SpriteAnim(PillBugSushiChef.spriteAnimShared[animIndex], animIndex, true, PillBugSushiChef.traumaspriteSheet, this.cellWidth, this.cellHeight, 0, new Point(25 * cellSize, 12 * cellSize), 4, base.animTimePerFrame);
        this.spinHeadAnim = this.PlayAnimExternal(PillBugSushiChef.ANIMS_SPIN_HEAD, 1f);
        // The cell size is restored after the strip setup so later code sees the 32 by 32 size.
        this.cellWidth = cellSize;
        this.cellHeight = cellSize;
        // A placeholder position; Launch overwrites it.
        this.pos.x = 600f;
        this.pos.y = 600f;
        this.Scale(PillBugSushiChef.defaultScale);
        this.origin.set(0.5f);
    }

    /// <summary>
    /// Chooses the editor or game pool from editorActive and takes the first deleted slot that the
    /// current level also accepts (GetNewPillBugObj not negative). Returns null when no slot
    /// qualifies.
    /// </summary>
    public static PillBugSushiChef LaunchObj(Vec2 newSpawnPos)
    {
        if (PigGameBase.editorActive)
        {
            PillBugSushiChef.objList = PillBugSushiChef.objListEditor;
        }
        else
        {
            PillBugSushiChef.objList = PillBugSushiChef.objListGame;
        }
        for (int i = 0; i < PillBugSushiChef.objList.Length; i++)
        {
            if (PillBugSushiChef.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(PillBugSushiChef.objList[i]) >= 0)
            {
                PillBugSushiChef.objList[i].Launch(newSpawnPos);
                return PillBugSushiChef.objList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Level loading always uses the game pool. LoadLevelData reads the position and settings
    /// first, so Launch receives the loaded position.
    /// </summary>
    public static PillBugSushiChef LaunchObj(StringReader scanner, bool verbose)
    {
        PillBugSushiChef.objList = PillBugSushiChef.objListGame;
        for (int i = 0; i < PillBugSushiChef.objList.Length; i++)
        {
            if (PillBugSushiChef.objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(PillBugSushiChef.objList[i]) >= 0)
            {
                PillBugSushiChef.objList[i].LoadLevelData(scanner, verbose);
                PillBugSushiChef.objList[i].Launch(PillBugSushiChef.objList[i].pos);
                return PillBugSushiChef.objList[i];
            }
        }
        return null;
    }

    public void Launch(Vec2 newPos)
    {
        // Spawns the object and resets its runtime state: collision bounds, contact bookkeeping
        // and velocity.
        this.specialAttribute = 22;
        this.Spawn();
        this.partType = -1;
        this.pos.set(newPos);
        this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
        this.UpdateCollExtents();
        this.stuckInsideSameCount = 0;
        this.hadPlayerCollision = false;
        this.lastHitPillBug = null;
        this.CollOn(true);
        this.vel.set(0f);
        this.kh.set(this.pos);
        this.lastSpawnPos.set(this.pos);
        this.oldVel.set(this.vel);
        // The aim is zeroed here but set from the settings by START_UP entry. Slots freed through
        // SetDeleted sit in STATE_DELETED, so that switch counts as a change and the entry code
        // runs.
        this.aimAngle = 0f;
        this.angle = 0f;
        this.SetState(STATE_START_UP);
    }

    /// <summary>
    /// Builds an animation on the level objects sheet using the current cell size and records its
    /// sharedData in the static array under the same index.
    /// </summary>
    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        this.anims[newAnimIndex] = new SpriteAnim(PillBugSushiChef.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, PillBugSushiChef.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, base.animTimePerFrame);
        PillBugSushiChef.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
    }

    /// <summary>
    /// Always refuses, so the chef can never be eaten.
    /// </summary>
    public override bool EatenByPig(Player newEaterPlayer)
    {
        return false;
    }

    /// <summary>
    /// Replaces itself with a PillBugOnFoot at the same position, tells that one to burn, and then
    /// deletes this chef.
    /// </summary>
    public override void BurnMe()
    {
        PillBugOnFoot.LaunchObj(this.pos).BurnMe();
        this.SetDeleted();
    }

    /// <summary>
    /// Any positive damage is consumed and returns true. Damage carrying flag 8 burns the chef,
    /// flag 114 stuns it, and anything else has no effect. Zero or negative amounts return false.
    /// </summary>
    public override bool DamageHit(DamageInfo damageInfo)
    {
        if (damageInfo.damageAmount > 0)
        {
            if (damageInfo.HasDamage(8))
            {
                this.BurnMe();
            }
            else if (damageInfo.HasDamage(114))
            {
                this.SetState(STATE_STUNNED);
                return true;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The base handling runs first. A ball with attribute 1 starts the trauma sequence unless one
    /// is already under way (traumatized or cleaning), so repeated hits don't restart it. Attribute
    /// 36 burns the chef unless it is traumatized.
    /// </summary>
    public override void BallHit(BallObj otherBallObj)
    {
        base.BallHit(otherBallObj);
        if (otherBallObj.specialAttribute == 1)
        {
            if (this.currentState != STATE_TRAUMATIZED && this.currentState != STATE_CLEANING)
            {
                this.SetState(STATE_TRAUMATIZED);
            }
        }
        else if (otherBallObj.specialAttribute == 36 && this.currentState != STATE_TRAUMATIZED)
        {
            this.BurnMe();
        }
    }

    /// <summary>
    /// Reads IsBarfedOn before changing state, then ends cleaning by moving to attack wait, so the
    /// next sweep starts after waitTimeSec.
    /// </summary>
    public override bool SetClean()
    {
        bool result = this.IsBarfedOn();
        this.SetState(STATE_ATTACK_WAIT);
        return result;
    }

    public override void PlayerTestAll(Player[] playerList, int playerListCurr)
    {
        // Only the first playerListCurr entries are checked; null, collision-off and deleted
        // players are skipped.
        for (int i = 0; i < playerListCurr; i++)
        {
            Player player = playerList[i];
            if (player != null && player.CollOn() && this.CanCheckPlayerColl(player) && !player.Deleted())
            {
                CollHelp.finalCollHit.Reset();
                PigGameObj.pushVec.set(0f);
                this.normalVec.set(0f);
                int hitCount = 0;
                bool hitFront = false;
                // Compares the squared distance to the player's targeting point against squared
                // scare and laugh radii, which avoids a square root. The scare radius is tested
                // first, so a player inside both only scares. Either reaction also needs line of
                // sight or onTopWall, and replaces the chef with a PillBugOnFoot.
                PigGameObj.scrapVec1.set(this.pos);
                PigGameObj.scrapVec1.subtract(player.getTargetingPos());
                float targetDistSq = PigGameObj.scrapVec1.length2();
                if (targetDistSq < player.getScareDistAddSquared())
                {
                    if (this.testLOS(player.getTargetingPos()) || this.onTopWall)
                    {
                        PillBugOnFoot.LaunchObj(this.pos).ScareMe(player);
                        this.SetDeleted();
                    }
                }
                else if (targetDistSq < player.getLaughDistAddSquared() && (this.testLOS(player.getTargetingPos()) || this.onTopWall))
                {
                    PillBugOnFoot.LaunchObj(this.pos).LaughMe(player, player.dancingPillbugs);
                    this.SetDeleted();
                }
                // Overlap uses the player's real position and the sum of half widths. With both at
                // 16, centers closer than 32 overlap.
                PigGameObj.scrapVec1.set(this.pos);
                PigGameObj.scrapVec1.subtract(player.pos);
                float hitDist = this.hitWidthHalf + player.hitWidthHalf;
                if (PigGameObj.scrapVec1.length() < hitDist)
                {
                    // Coincident centers are skipped because a zero vector cannot be normalised.
                    // Otherwise the offset is scaled to the contact distance, so a 20-unit gap
                    // yields a point 32 units from the player toward the chef.
                    if (!PigGameObj.scrapVec1.isZero())
                    {
                        PigGameObj.scrapVec1.normalize();
                        PigGameObj.scrapVec1.multiply(hitDist);
                        this.normalVec.add(PigGameObj.scrapVec1);
                        PigGameObj.scrapVec1.add(player.pos);
                        hitCount++;
                        PigGameObj.pushVec.add(PigGameObj.scrapVec1);
                    }
                }
                if (hitCount > 0)
                {
                    PigGameObj.pushVec.multiply(1f / (float)hitCount);
                    this.normalVec.multiply(1f / (float)hitCount);
                    if (!this.normalVec.isZero())
                    {
                        // The chef-from-player direction is negated, so the push sends the player
                        // away from the chef. Its speed falls between wallHitSpeedBounce and twice
                        // that value, from the random factor.
                        this.normalVec.normalize();
                        this.normalVec.multiply(-(this.wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * this.wallHitSpeedBounce));
                        DamageInfo.staticDamage.Clear();
                        DamageInfo.staticDamage.instigator = this;
                        DamageInfo.staticDamage.attackDir.set(this.normalVec);
                        DamageInfo.staticDamage.damageAmount = 1;
                        DamageInfo.staticDamage.damageType = 2052;
                        if (!(hitFront && this.currentState == STATE_IDLE && player.DamageHit(DamageInfo.staticDamage)))
                        {
                            player.AddExternalVelocity(this.normalVec);
                        }
                        // A player in a boosting attack hits back with one point of damage along
                        // the player's velocity, through the chef's own DamageHit.
                        if (!hitFront && player.IsBoostingAttack())
                        {
                            DamageInfo.staticDamage.Clear();
                            DamageInfo.staticDamage.instigator = player;
                            DamageInfo.staticDamage.damager = player;
                            DamageInfo.staticDamage.attackDir.set(player.mainVel);
                            DamageInfo.staticDamage.attackPos.set(player.pos);
                            DamageInfo.staticDamage.damageAmount = 1;
                            DamageInfo.staticDamage.damageType = 2;
                            this.DamageHit(DamageInfo.staticDamage);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Contact is handed to the player's OutsideDamage, and false is returned.
    /// </summary>
    public override bool HitPlayerCheck(Player player)
    {
        player.OutsideDamage();
        return false;
    }

    public override void SetDeleted()
    {
        // Base deletion runs first, then the state becomes STATE_DELETED, which Launch relies on
        // to make START_UP a real change.
        base.SetDeleted();
        this.SetState(STATE_DELETED);
    }

    private void ShotUpdate(float timestep)
    {
        this.nextShotTimer.update(timestep);
        // The timer resets as soon as it fires, so each ready interval throws exactly one knife.
        if (this.nextShotTimer.isReady())
        {
            this.nextShotTimer.reset();
            if (this.playSoundOnShot)
            {
                this.playSoundOnShot = false;
                float volumeFromCamera = this.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
                PigGameObj.PlaySoundRand(MidGame.BUG_KNIFE_THROW1_SOUND, 2, volumeFromCamera);
            }
            // The knife travels along a unit vector rotated by aimAngle and spawns 40 units out
            // along the same direction. At aim 0 that is pos plus (40, 0), moving along +x.
            PigGameObj.scrapVec1.set(1f, 0f);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.aimAngle));
            PigGameObj.scrapVec2.set(40f, 0f);
            MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(this.aimAngle));
            PigGameObj.scrapVec2.add(this.pos);
            ShotKnife shotKnife = ShotKnife.LaunchObj(PigGameObj.scrapVec2.x, PigGameObj.scrapVec2.y, 0f, PigGameObj.scrapVec1.x, PigGameObj.scrapVec1.y, true, 23, null);
            // LaunchObj can return null when no knife is available, so the spawn timer is set only
            // on a real knife.
            if (shotKnife != null)
            {
                shotKnife.SetDieAfterSpawnTimer();
            }
            // The muzzle flash appears only when the particle option is above
            // PARTICLE_OPTION_SOME.
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxInfoPack.staticPack.Clear();
                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec2);
                FxInfoPack.staticPack.spawnRangeX = 3f;
                FxInfoPack.staticPack.spawnRangeY = 3f;
                FxInfoPack.staticPack.speedAdd = 0.02f;
                FxInfoPack.staticPack.speedMin = 0.05f;
                FxInfoPack.staticPack.launchAngleIsVel = true;
                FxInfoPack.staticPack.velLaunchAngle = this.aimAngle;
                FxInfoPack.staticPack.newIdleAnimIndex = 3;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.startScale = 2f;
                FxInfoPack.staticPack.endScale = 1f;
                FlashObj.LaunchGroupSpread(1);
            }
        }
    }

    public override void Update(FrameTime frameTime)
    {
        // Every timer and angle below advances by this scaled step rather than the raw frame step.
        float step = frameTime.GetStep() * this.lm;
        if (!PigGameBase.editorActive)
        {
            base.Update(frameTime);
        }
        // State logic runs only during live gameplay: not in the editor, not during a movie, and
        // only while the level is running.
        if (!PigGameBase.editorActive && !MidGame.movieActive && PigGameBase.staticGame.LevelGameplayRunning())
        {
            this.currentStateTime += step;
            switch (this.currentState)
            {
                case STATE_IDLE:
                    {
                        for (int i = 0; i < this.bodyAngle.Length; i++)
                        {
                            // Each layer spins at its own rate and is wrapped once past 360, which
                            // is enough while one step adds less than 360.
                            this.bodyAngle[i] += this.bodySpin[i] * step;
                            if (this.bodyAngle[i] > 360f)
                            {
                                this.bodyAngle[i] -= 360f;
                            }
                        }
                        this.spinHeadAnim.Update(frameTime);
                        this.spinBodyAnim.Update(frameTime);
                        if (this.OnScreen())
                        {
                            this.UpdateKnifeFx(step);
                        }
                        // An aim pointing into the left half flips the sprite horizontally. The
                        // second range covers the same directions above 360, so 180 and 540 both
                        // flip.
                        if ((this.aimAngle > 90f && this.aimAngle < 270f) || (this.aimAngle > 450f && this.aimAngle < 630f))
                        {
                            this.Scale(-PillBugSushiChef.defaultScale, PillBugSushiChef.defaultScale);
                        }
                        else
                        {
                            this.Scale(PillBugSushiChef.defaultScale, PillBugSushiChef.defaultScale);
                        }
                        if (this.spinsClockwise)
                        {
                            // The sweep ends on time, not on angle: after shootTimeSec the chef
                            // waits even if aimAngle has not reached the end. The break also skips
                            // ShotUpdate on that frame.
                            this.aimAngle += this.aimSpin * step;
                            if (this.currentStateTime > this.shootTimeSec * 1000f)
                            {
                                this.SetState(STATE_ATTACK_WAIT);
                                break;
                            }
                            if (this.aimAngle > 360f)
                            {
                                this.aimAngle -= 360f;
                            }
                        }
                        else
                        {
                            // A counterclockwise sweep falls from the end angle and wraps below 0
                            // back up by 360.
                            this.aimAngle -= this.aimSpin * step;
                            if (this.currentStateTime > this.shootTimeSec * 1000f)
                            {
                                this.SetState(STATE_ATTACK_WAIT);
                                break;
                            }
                            if (this.aimAngle < 0f)
                            {
                                this.aimAngle += 360f;
                            }
                        }
                        this.ShotUpdate(step);
                        break;
                    }
                case STATE_PLAYER_HIT:
                    // Returns to idle once playerHitTime has passed, re-entering idle setup, which
                    // may reset the aim.
                    if (this.currentStateTime > PillBugBase.playerHitTime)
                    {
                        this.SetState(STATE_IDLE);
                    }
                    base.WatchBounds();
                    break;
                case STATE_START_UP:
                    // With a start offset of 0 this passes on the first gameplay frame, because
                    // state time has already been advanced.
                    if (this.currentStateTime >= this.startOffsetSec * 1000f)
                    {
                        this.SetState(STATE_IDLE);
                    }
                    break;
                case STATE_STUNNED:
                    // UpdateStunned stops one second before the stun ends, leaving a still final
                    // second before the return to idle.
                    if (this.currentStateTime < PillBugBase.stunnedTime - 1000f)
                    {
                        this.UpdateStunned(step);
                    }
                    if (this.currentStateTime > PillBugBase.stunnedTime)
                    {
                        this.SetState(STATE_IDLE);
                    }
                    base.WatchBounds();
                    break;
                case STATE_ATTACK_WAIT:
                    if (this.currentStateTime > this.waitTimeSec * 1000f)
                    {
                        this.SetState(STATE_IDLE);
                    }
                    break;
                case STATE_CLEANING:
                    this.barfTimer.update(step);
                    // Barf is drawn on the floor through the second half of the wait, since time ×
                    // 2 exceeds the wait only past the midpoint. With a 2000 wait it runs from
                    // 1000 to 2000, and then SetClean moves on.
                    if (this.currentStateTime > this.cleaningWaitTime)
                    {
                        this.SetClean();
                    }
                    else if (this.currentStateTime * 2f > this.cleaningWaitTime)
                    {
                        PillBugBase.DrawBarfFloor(this.pos, this.scale, this.angle);
                    }
                    // Barf bits repeat every barfTimer interval throughout cleaning.
                    if (this.barfTimer.isReady())
                    {
                        this.DrawBarfBits();
                        this.barfTimer.reset();
                    }
                    break;
                case STATE_TRAUMATIZED:
                    if (this.currentStateTime > this.traumaWaitTime)
                    {
                        this.SetState(STATE_CLEANING);
                    }
                    break;
            }
        }
        // The collision rectangle is refreshed every call, even in the editor, so a moved chef's
        // hitbox follows it.
        this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
        this.UpdateCollExtents();
    }

    /// <summary>
    /// Called only during idle while on screen. Every timer interval it sprays two looping chunks
    /// around the chef and, at higher particle settings, one faint flash.
    /// </summary>
    private void UpdateKnifeFx(float timestep)
    {
        this.knifeFxTimer.update(timestep);
        if (this.knifeFxTimer.isReady())
        {
            this.knifeFxTimer.reset();
            FxInfoPack.staticPack.Clear();
            PigGameObj.scrapVec1.set(this.pos);
            FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
            FxInfoPack.staticPack.spawnRangeX = 25f;
            FxInfoPack.staticPack.spawnRangeY = 20f;
            FxInfoPack.staticPack.speedAdd = 0.2f;
            FxInfoPack.staticPack.speedMin = 0.25f;
            FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
            FxInfoPack.staticPack.spinSpeedMin = 0.2f;
            FxInfoPack.staticPack.launchAngleRange = 360f;
            FxInfoPack.staticPack.velLaunchAngle = 0f;
            FxInfoPack.staticPack.newIdleAnimIndex = 31;
            FxInfoPack.staticPack.newLoopingAnim = true;
            FxInfoPack.staticPack.lifetime = 300f;
            FxInfoPack.staticPack.startScale = 2f;
            FxInfoPack.staticPack.endScale = 2f;
            FxChunksGeneral.LaunchGroupSpread(2);
            if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
            {
                FxInfoPack.staticPack.Clear();
                PigGameObj.scrapVec1.set(this.pos);
                FxInfoPack.staticPack.startPos.set(PigGameObj.scrapVec1);
                FxInfoPack.staticPack.spawnRangeX = 35f;
                FxInfoPack.staticPack.spawnRangeY = 35f;
                FxInfoPack.staticPack.speedAdd = 0.02f;
                FxInfoPack.staticPack.speedMin = 0.05f;
                FxInfoPack.staticPack.newAlpha = 0.5f;
                FxInfoPack.staticPack.launchAngleIsVel = true;
                FxInfoPack.staticPack.launchAngleRange = 360f;
                FxInfoPack.staticPack.newIdleAnimIndex = 3;
                FxInfoPack.staticPack.newLoopingAnim = false;
                FxInfoPack.staticPack.lifetime = 500f;
                FxInfoPack.staticPack.startScale = 2f;
                FxInfoPack.staticPack.endScale = 1f;
                FlashObj.LaunchGroupSpread(1);
            }
        }
    }

    public override void Draw()
    {
        // Outside idle the base drawing with the current animation is used. Idle replaces it with
        // the spinning composite.
        if (this.currentState != STATE_IDLE)
        {
            base.Draw();
            return;
        }
        if (!this.drawComplete)
        {
            float layerSpacing = 10f;
            int layerCount = 3;
            float alphaStep = 1f / ((float)layerCount + 1f);
            // Body layers are drawn from back to front, i = 2 down to 0. Each sits i × 10 lower
            // with alpha 1 − i × 0.25, giving 0.5, 0.75 and 1, and each is jittered by up to 2
            // units.
            for (int i = layerCount - 1; i >= 0; i--)
            {
                MathHelp.RandVector2(PigGameObj.scrapDrawVec1, CalnoLioBase.Rand, 2f);
                PigGameObj.scrapDrawVec1.add(this.pos);
                PigGameObj.scrapDrawVec1.add(this.bodyOfs);
                PigGameObj.scrapDrawVec1.y += (float)i * layerSpacing;
                if (i == 1)
                {
                    PigGameObj.scrapDrawVec2.x = PigGameObj.scrapDrawVec2.x * -1f;
                }
                this.spinBodyAnim.Draw(PigGameObj.scrapDrawVec1, this.bodyAngle[i], this.origin, this.scale, this.Red(), this.Green(), this.Blue(), 1f - (float)i * alphaStep, 0);
            }
            // The head goes on top with a larger random jitter of up to 5 units and no rotation.
            MathHelp.RandVector2(PigGameObj.scrapDrawVec1, CalnoLioBase.Rand, 5f);
            PigGameObj.scrapDrawVec1.add(this.pos);
            PigGameObj.scrapDrawVec1.add(this.headOfs);
            this.spinHeadAnim.Draw(PigGameObj.scrapDrawVec1, 0f, this.origin, this.scale, this.color, 0);
            // The idle composite is not drawn again while drawComplete stays set.
            this.drawComplete = true;
        }
    }

    /// <summary>
    /// Left empty so the chef draws no shadow.
    /// </summary>
    public override void DrawShadow()
    {
    }

    public override void EditorDraw()
    {
        base.EditorDraw();
        // Shows the configured sweep as a 100-unit arc between the start and end angles, in the
        // configured direction.
        PigGameBase.debugDraw.DrawArc(this.pos, this.shootStartAngle, this.shootEndAngle, 100f, 1f, 0.3f, 0.3f, this.spinsClockwise);
    }

    /// <summary>
    /// Sets a quarter-second knife interval and picks either spin direction with even odds.
    /// </summary>
    public void ConvertFromPrepper()
    {
        this.knifeReshootSec = 0.25f;
        this.spinsClockwise = ((CalnoLioBase.Rand.Next(2) == 0) ? true : false);
    }

    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int nameIndex = 0;
        // Base data goes first. Each value is preceded by its editorNames label when verbose, and
        // the order must match LoadLevelData exactly.
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = PigGameObj.SaveVerbose(saveStr, PillBugSushiChef.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, this.spinsClockwise);
        nameIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, PillBugSushiChef.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, this.resetAngleEachTime);
        nameIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, PillBugSushiChef.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, this.waitTimeSec);
        nameIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, PillBugSushiChef.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, this.shootTimeSec);
        nameIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, PillBugSushiChef.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, this.knifeReshootSec);
        nameIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, PillBugSushiChef.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, this.shootStartAngle);
        nameIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, PillBugSushiChef.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, this.shootEndAngle);
        nameIndex++;
        saveStr = PigGameObj.SaveVerbose(saveStr, PillBugSushiChef.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, this.startOffsetSec);
        nameIndex++;
        return saveStr;
    }

    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        // Reads fields in the order SaveEditorData writes them, with matching types: two booleans,
        // three floats, two ints and a float.
        base.LoadLevelData(scanner, verbose);
        PigGameObj.LoadVerbose(scanner, verbose);
        this.spinsClockwise = PigGameObj.LoadBoolean(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        this.resetAngleEachTime = PigGameObj.LoadBoolean(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        this.waitTimeSec = PigGameObj.LoadFloat(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        this.shootTimeSec = PigGameObj.LoadFloat(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        this.knifeReshootSec = PigGameObj.LoadFloat(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        this.shootStartAngle = PigGameObj.LoadInt(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        this.shootEndAngle = PigGameObj.LoadInt(scanner);
        PigGameObj.LoadVerbose(scanner, verbose);
        this.startOffsetSec = PigGameObj.LoadFloat(scanner);
    }

    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        // Adds one row per setting in editorNames order, advancing the shared infoIndex.
        // InfoBoxUpdateExtra reads fixed slots 8 to 15, so the rows line up only when infoIndex is
        // 8 on entry.
        int nameIndex = 0;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, PillBugSushiChef.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, PillBugSushiChef.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, PillBugSushiChef.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, PillBugSushiChef.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, PillBugSushiChef.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, PillBugSushiChef.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, PillBugSushiChef.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateFloat(infoButtons[PigGameObj.infoIndex], pmenu, PillBugSushiChef.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        // Pushes the current values into the eight rows, using the same slot numbers as the
        // EDITOR_ constants.
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], this.spinsClockwise);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[9], this.resetAngleEachTime);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[10], this.waitTimeSec);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[11], this.shootTimeSec);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[12], this.knifeReshootSec);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[13], this.shootStartAngle);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[14], this.shootEndAngle);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[15], this.startOffsetSec);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        // Function numbers match the EDITOR_ constants. Durations are clamped to at least 0 and
        // angles to 0 through 720, so entering 800 stores 720. A clamp sets updateInfoButton so
        // the box shows the corrected value.
        switch (functionNumber)
        {
            case 8:
                this.spinsClockwise = inputButton.GetBoolean();
                return;
            case 9:
                this.resetAngleEachTime = inputButton.GetBoolean();
                return;
            case 10:
                this.waitTimeSec = inputButton.GetFloat();
                if (this.waitTimeSec < 0f)
                {
                    this.waitTimeSec = 0f;
                    PigGameObj.updateInfoButton = true;
                    return;
                }
                break;
            case 11:
                this.shootTimeSec = inputButton.GetFloat();
                if (this.shootTimeSec < 0f)
                {
                    this.shootTimeSec = 0f;
                    PigGameObj.updateInfoButton = true;
                    return;
                }
                break;
            case 12:
                this.knifeReshootSec = inputButton.GetFloat();
                if (this.knifeReshootSec < 0f)
                {
                    this.knifeReshootSec = 0f;
                    PigGameObj.updateInfoButton = true;
                    return;
                }
                break;
            case 13:
                this.shootStartAngle = inputButton.GetInt();
                if (this.shootStartAngle < 0)
                {
                    this.shootStartAngle = 0;
                    PigGameObj.updateInfoButton = true;
                }
                if (this.shootStartAngle > 720)
                {
                    this.shootStartAngle = 720;
                    PigGameObj.updateInfoButton = true;
                    return;
                }
                break;
            case 14:
                this.shootEndAngle = inputButton.GetInt();
                if (this.shootEndAngle < 0)
                {
                    this.shootEndAngle = 0;
                    PigGameObj.updateInfoButton = true;
                }
                if (this.shootEndAngle > 720)
                {
                    this.shootEndAngle = 720;
                    PigGameObj.updateInfoButton = true;
                    return;
                }
                break;
            case 15:
                this.startOffsetSec = inputButton.GetFloat();
                if (this.startOffsetSec < 0f)
                {
                    this.startOffsetSec = 0f;
                    PigGameObj.updateInfoButton = true;
                    return;
                }
                break;
            default:
                return;
        }
    }

    public override void Copy(PigGameObj src)
    {
        // Copies only the eight editor settings after the base copy, not runtime state such as
        // aimAngle or timers. src must be a PillBugSushiChef or the cast throws.
        base.Copy(src);
        PillBugSushiChef pillBugSushiChef = (PillBugSushiChef)src;
        this.spinsClockwise = pillBugSushiChef.spinsClockwise;
        this.resetAngleEachTime = pillBugSushiChef.resetAngleEachTime;
        this.waitTimeSec = pillBugSushiChef.waitTimeSec;
        this.shootTimeSec = pillBugSushiChef.shootTimeSec;
        this.knifeReshootSec = pillBugSushiChef.knifeReshootSec;
        this.shootStartAngle = pillBugSushiChef.shootStartAngle;
        this.shootEndAngle = pillBugSushiChef.shootEndAngle;
        this.startOffsetSec = pillBugSushiChef.startOffsetSec;
    }
}
