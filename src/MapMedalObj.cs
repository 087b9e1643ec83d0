/*
 * Draws a bobbing medal or pearl marker for a map spot, with a drop shadow and an occasional
 * shimmer. Animations share per-frame data through a static array, so StaticLoad must load the
 * sheet before the first LoadContent. Each later instance reuses the data the first one built.
 * SetDraw picks what is shown; UpdateBob moves the bob and schedules shimmers; Update advances the
 * shimmer and its timer; DrawMedal or DrawPearl renders the result.
 */
using UnityEngine;

public sealed class MapMedalObj : AnimSpriteObj
{
    private static SpriteSheet spriteSheet;

    private static SpriteAnimShared[] spriteAnimShared;

    /// <summary>
    /// Bronze, silver and gold are anim indexes 0 to 2, and medalWon is used directly as an index
    /// into anims.
    /// </summary>
    public static int ANIMS_MEDAL_BRONZE = 0;

    public static int ANIMS_MEDAL_SILVER = 1;

    public static int ANIMS_MEDAL_GOLD = 2;

    public static int ANIMS_MEDAL_FRAME = 3;

    public static int ANIMS_PEARL = 4;

    public static int ANIMS_PEARL_FRAME = 5;

    public static int ANIMS_SHIMMER = 6;

    public static int ANIMS_MAX = 7;

    public float playSpeed = 0.5f;

    /// <summary>
    /// -1 means no medal, so DrawMedal shows the empty frame instead.
    /// </summary>
    public int medalWon = -1;

    /// <summary>
    /// Counts down to the next shimmer. It first fires after 3000 time units, then at random
    /// intervals.
    /// </summary>
    private DelayTimer shineTimer = new DelayTimer(3000f);

    /// <summary>
    /// Bob amplitude in pixels. With the 0.003 rate below, one full bob takes about 2094 time units
    /// (2π / 0.003).
    /// </summary>
    private static float bobYMax = 5f;

    private static float bobTimeMod = 0.003f;

    public bool showPearl;

    private float bobY;

    private float bobTime;

    private static float mapShadowYOfs = 10f;

    private Vec2 extraVec = new Vec2();

    /// <summary>
    /// Anims belong to each instance. The shared-data array is created once and filled by the first
    /// LoadContent.
    /// </summary>
    public MapMedalObj()
    {
        this.anims = new SpriteAnim[MapMedalObj.ANIMS_MAX];
        if (MapMedalObj.spriteAnimShared == null)
        {
            MapMedalObj.spriteAnimShared = new SpriteAnimShared[MapMedalObj.ANIMS_MAX];
        }
        this.cellWidth = 32;
        this.cellHeight = 32;
    }

	public static void StaticLoad()
    {
        if (MapMedalObj.spriteSheet == null)
        {
            MapMedalObj.spriteSheet = new SpriteSheet("data/playeranims.png");
        }
    }

    /// <summary>
    /// Cell size changes between groups, so the order of these blocks sets each anim's size. Medals
    /// and the frame are 32 by 48, the shimmer is 32 by 32, and the pearls are 48 by 48.
    /// </summary>
    public override void LoadContent()
    {
        int animIndex = MapMedalObj.ANIMS_MEDAL_BRONZE;
        this.cellWidth = 32;
        this.cellHeight = 48;
        int startRow = 160;
        this.anims[animIndex] = new SpriteAnim(MapMedalObj.spriteAnimShared[animIndex], animIndex, true, MapMedalObj.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(576, startRow), 4, this.animTimePerFrame);
        // Storing sharedData lets the next instance pass it back instead of building it again.
        MapMedalObj.spriteAnimShared[animIndex] = this.anims[animIndex].sharedData;
        animIndex = MapMedalObj.ANIMS_MEDAL_SILVER;
        this.anims[animIndex] = new SpriteAnim(MapMedalObj.spriteAnimShared[animIndex], animIndex, true, MapMedalObj.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(544, startRow), 4, this.animTimePerFrame);
        MapMedalObj.spriteAnimShared[animIndex] = this.anims[animIndex].sharedData;
        animIndex = MapMedalObj.ANIMS_MEDAL_GOLD;
        this.anims[animIndex] = new SpriteAnim(MapMedalObj.spriteAnimShared[animIndex], animIndex, true, MapMedalObj.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(512, startRow), 4, this.animTimePerFrame);
        MapMedalObj.spriteAnimShared[animIndex] = this.anims[animIndex].sharedData;
        animIndex = MapMedalObj.ANIMS_MEDAL_FRAME;
        this.anims[animIndex] = new SpriteAnim(MapMedalObj.spriteAnimShared[animIndex], animIndex, true, MapMedalObj.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(608, startRow), 1, this.animTimePerFrame);
        MapMedalObj.spriteAnimShared[animIndex] = this.anims[animIndex].sharedData;
        animIndex = MapMedalObj.ANIMS_SHIMMER;
        this.cellWidth = 32;
        this.cellHeight = 32;
        // The shimmer is the only non-looping anim. It plays once per trigger, and AnimDone ends
        // its drawing.
        this.anims[animIndex] = new SpriteAnim(MapMedalObj.spriteAnimShared[animIndex], animIndex, false, MapMedalObj.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(224, 448), 4, this.animTimePerFrame);
        MapMedalObj.spriteAnimShared[animIndex] = this.anims[animIndex].sharedData;
        animIndex = MapMedalObj.ANIMS_PEARL;
        this.cellWidth = 48;
        this.cellHeight = 48;
        startRow = 208;
        this.anims[animIndex] = new SpriteAnim(MapMedalObj.spriteAnimShared[animIndex], animIndex, true, MapMedalObj.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(512, startRow), 1, this.animTimePerFrame);
        MapMedalObj.spriteAnimShared[animIndex] = this.anims[animIndex].sharedData;
        animIndex = MapMedalObj.ANIMS_PEARL_FRAME;
        this.anims[animIndex] = new SpriteAnim(MapMedalObj.spriteAnimShared[animIndex], animIndex, true, MapMedalObj.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(560, startRow), 1, this.animTimePerFrame);
        MapMedalObj.spriteAnimShared[animIndex] = this.anims[animIndex].sharedData;
        this.PlayAnim(MapMedalObj.ANIMS_MEDAL_FRAME, this.playSpeed);
        this.pos.x = 800f;
        this.pos.y = 800f;
        this.scale.set(2f);
        this.origin.set(0.5f);
    }

    /// <summary>
    /// newMedalCount is stored as medalWon: an anim index, or -1 for none.
    /// </summary>
    public void SetDraw(int newMedalCount, bool drawPearl)
    {
        this.medalWon = newMedalCount;
        this.showPearl = drawPearl;
    }

    /// <summary>
    /// bobY swings between -5 and +5; at bobTime 523.6, sin(1.571) ≈ 1 gives 5. When the shine
    /// timer is ready, it picks a new delay of 1500 to 5500, restarts, and plays the shimmer.
    /// </summary>
    public void UpdateBob(float timestep)
    {
        this.bobTime += timestep;
        this.bobY = MapMedalObj.bobYMax * Mathf.Sin(MapMedalObj.bobTimeMod * this.bobTime);
        if (this.shineTimer.isReady())
        {
            float interval = (float)global::CalnoLioBase.Rand.NextDouble() * 4000f + 1500f;
            this.shineTimer.Delay(interval);
            this.shineTimer.reset();
            this.anims[MapMedalObj.ANIMS_SHIMMER].PlayAnim(1.5f);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        // The shine timer runs on the step scaled by lm. The bob runs on whatever timestep the
        // caller passes to UpdateBob.
        float step = frameTime.GetStep() * this.lm;
        this.anims[MapMedalObj.ANIMS_SHIMMER].Update(frameTime);
        this.shineTimer.update(step);
    }

    public void DrawMedal()
    {
        if (this.currentAnim != null)
        {
            this.currentAnim.Update(MidGame.staticMidGame.frameTime);
        }
        this.currentAnim.ClampFrameNum();
        // Works on scratch copies so the bob and the lift never change pos. The marker is raised
        // by bobY plus mapShadowYOfs.
        PigGameObj.scrapDrawVec1.set(this.pos);
        PigGameObj.scrapDrawVec2.set(this.scale);
        MapMedalObj.scrapDrawVec1.y = MapMedalObj.scrapDrawVec1.y - this.bobY;
        MapMedalObj.scrapDrawVec1.y = MapMedalObj.scrapDrawVec1.y - MapMedalObj.mapShadowYOfs;
        if (this.medalWon > -1)
        {
            // The shadow is drawn first: the same anim, offset by shadowOfsHigh, in black at
            // shadowAlpha. The coloured medal is then drawn over it.
            this.extraVec.set(PigGameObj.scrapDrawVec1);
            this.extraVec.add(PigGameObj.shadowOfsHigh);
            this.anims[this.medalWon].Draw(this.extraVec, this.angle, this.origin, PigGameObj.scrapDrawVec2, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
            this.anims[this.medalWon].Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color.r, this.color.g, this.color.b, this.color.a, 0);
            if (!this.anims[MapMedalObj.ANIMS_SHIMMER].AnimDone())
            {
                this.anims[MapMedalObj.ANIMS_SHIMMER].Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color.r, this.color.g, this.color.b, this.color.a, 0);
            }
        }
        else
        {
            this.anims[MapMedalObj.ANIMS_MEDAL_FRAME].Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color.r, this.color.g, this.color.b, this.color.a, 0);
        }
    }

    /// <summary>
    /// Same as DrawMedal, but showPearl chooses between the pearl and the empty pearl frame.
    /// </summary>
    public void DrawPearl()
    {
        if (this.currentAnim != null)
        {
            this.currentAnim.Update(MidGame.staticMidGame.frameTime);
        }
        this.currentAnim.ClampFrameNum();
        PigGameObj.scrapDrawVec1.set(this.pos);
        PigGameObj.scrapDrawVec2.set(this.scale);
        MapMedalObj.scrapDrawVec1.y = MapMedalObj.scrapDrawVec1.y - this.bobY;
        MapMedalObj.scrapDrawVec1.y = MapMedalObj.scrapDrawVec1.y - MapMedalObj.mapShadowYOfs;
        if (this.showPearl)
        {
            this.extraVec.set(PigGameObj.scrapDrawVec1);
            this.extraVec.add(PigGameObj.shadowOfsHigh);
            this.anims[MapMedalObj.ANIMS_PEARL].Draw(this.extraVec, this.angle, this.origin, PigGameObj.scrapDrawVec2, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
            this.anims[MapMedalObj.ANIMS_PEARL].Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color.r, this.color.g, this.color.b, this.color.a, 0);
            if (!this.anims[MapMedalObj.ANIMS_SHIMMER].AnimDone())
            {
                this.anims[MapMedalObj.ANIMS_SHIMMER].Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color.r, this.color.g, this.color.b, this.color.a, 0);
            }
        }
        else
        {
            this.anims[MapMedalObj.ANIMS_PEARL_FRAME].Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, this.color.r, this.color.g, this.color.b, this.color.a, 0);
        }
    }
}
