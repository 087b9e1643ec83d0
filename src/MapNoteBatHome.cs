/*
 * Fixed pool of ten map objects, each drawn with one looping single-frame anim from the level-map
 * sheet. StaticLoad builds the pool once, and on every call marks all entries deleted so the pool
 * starts empty. Launch spawns an entry at a point and fits its collision box. Update accumulates
 * time in the current state, and Draw advances and renders the anim using the game's global frame
 * time.
 */
using UnityEngine;

public sealed class MapNoteBatHome : MapGameObj
{
    public const int ANIMS_IDLE = 0;

    public const int ANIMS_MAX = 1;

    private static SpriteSheet spriteSheet = null;

    private static SpriteAnimShared[] spriteAnimShared = null;

    public const int STATES_IDLE = 0;

    public const int objMax = 10;

    /// <summary>
    /// Created once in StaticLoad and reused across later loads.
    /// </summary>
    private static MapNoteBatHome[] objList = null;

    public float playSpeed = 0.041666668f;

    public MapNoteBatHome()
    {
        this.anims = new SpriteAnim[MapNoteBatHome.ANIMS_MAX];
        MapNoteBatHome.spriteAnimShared = new SpriteAnimShared[MapNoteBatHome.ANIMS_MAX];
        this.cellWidth = 64;
        this.cellHeight = 64;
        this.hitWidthHalf = 32f;
        this.hitHeightHalf = 32f;
    }

	/// <summary>
	/// Switching state always restarts its elapsed time at zero.
	/// </summary>
	public override void SetState(int newState)
    {
        this.currentStateTime = 0f;
        this.currentState = newState;
    }

    public static void StaticLoad()
    {
        if (MapNoteBatHome.spriteSheet == null)
        {
            MapNoteBatHome.spriteSheet = new SpriteSheet("data/levelmap.png");
        }
        if (MapNoteBatHome.objList == null)
        {
            MapNoteBatHome.objList = new MapNoteBatHome[objMax];
            for (int i = 0; i < MapNoteBatHome.objList.Length; i++)
            {
                MapNoteBatHome.objList[i] = new MapNoteBatHome();
                MapNoteBatHome.objList[i].LoadContent();
            }
        }
        // Runs on each StaticLoad, so objects left from earlier use are cleared.
        for (int i = 0; i < MapNoteBatHome.objList.Length; i++)
        {
            MapNoteBatHome.objList[i].SetDeleted();
        }
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        this.anims[newAnimIndex] = new SpriteAnim(MapNoteBatHome.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, MapNoteBatHome.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
        MapNoteBatHome.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
    }

    public override void LoadContent()
    {
        int rowEnd = 8;
        int columnEnd = 8;
        this.InitAnim(0, true, rowEnd, columnEnd, new Point(7, 2), 1);
        this.PlayAnim(0, this.playSpeed);
        this.pos.x = 800f;
        this.pos.y = 800f;
        this.scale.set(1.5f);
        this.origin.set(0.5f);
        this.hitWidthHalf = 32f;
        this.hitHeightHalf = 32f;
        // A 64-pixel cell at scale 1.5, so the half-extent of 32 becomes 48 for collision.
        this.hitWidthHalf *= this.scale.x;
        this.hitHeightHalf *= this.scale.x;
    }

    /// <summary>
    /// Spawns first, then places the object. The collision rect is built from spawnPos and the
    /// scaled half-extents, and UpdateCollExtents then runs so collision reflects the new rect.
    /// </summary>
    public void Launch(Vec2 spawnPos, float newAngle)
    {
        this.Spawn();
        this.pos.set(spawnPos);
        this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
        this.UpdateCollExtents();
    }

    public static MapNoteBatHome LaunchObj(Vec2 spawnPos, float newAngle)
    {
        for (int i = 0; i < MapNoteBatHome.objList.Length; i++)
        {
            if (MapNoteBatHome.objList[i].Deleted())
            {
            }
        }
        return null;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float step = frameTime.GetStep() * this.lm;
        this.currentStateTime += step;
    }

    public override void Draw()
    {
        if (this.currentAnim != null)
        {
            // Anim time comes from the global frame time, not from the Update argument.
            this.currentAnim.Update(MidGame.staticMidGame.frameTime);
        }
        this.currentAnim.ClampFrameNum();
        this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, this.color, 0);
    }
}
