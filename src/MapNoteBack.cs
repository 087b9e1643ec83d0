/*
 * Note sprite from the level-map sheet, built once by StaticLoad as a static instance that is
 * loaded and spawned at once. Its four single-frame anims sit in the 16 by 16 cell grid passed to
 * InitAnim. The plain note anim plays after loading.
 */
using UnityEngine;

public sealed class MapNoteBack : MapGameObj
{
    private static SpriteSheet spriteSheet = null;

    private static SpriteAnimShared[] spriteAnimShared = null;

    /// <summary>
    /// ANIMS_NOTE_DOWN keeps its default of 0, so indexes 0 to 3 fill the ANIMS_MAX slots.
    /// </summary>
    private int ANIMS_NOTE = 1;

    private int ANIMS_NOTE_DOWN;

    private int ANIMS_NOTE_UP = 2;

    private int ANIMS_NOTE_UP2 = 3;

    private int ANIMS_MAX = 4;

    public float playSpeed = 0.041666668f;

    /// <summary>
    /// One entry per anim index, 0 to 3.
    /// </summary>
    private static float[] yOfs = new float[]
    {
        6f,
        0f,
        -4f,
        -4f
    };

    private static MapNoteBack staticObj;

    /// <summary>
    /// Each construction replaces the static shared array, so shared anim data is rebuilt for every
    /// new instance.
    /// </summary>
    public MapNoteBack()
    {
        this.anims = new SpriteAnim[this.ANIMS_MAX];
        MapNoteBack.spriteAnimShared = new SpriteAnimShared[this.ANIMS_MAX];
        this.cellWidth = 32;
        this.cellHeight = 32;
        this.hitWidthHalf = 16f;
        this.hitHeightHalf = 16f;
        this.drawOn = true;
    }

	/// <summary>
	/// Guarded by the sheet. The first call loads it and creates, loads and spawns the single
	/// static instance; later calls do nothing.
	/// </summary>
	public static void StaticLoad()
    {
        if (MapNoteBack.spriteSheet == null)
        {
            MapNoteBack.spriteSheet = new SpriteSheet("data/levelmap.png");
            MapNoteBack.staticObj = new MapNoteBack();
            MapNoteBack.staticObj.LoadContent();
            MapNoteBack.staticObj.Spawn();
        }
    }

    private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
    {
        this.anims[newAnimIndex] = new SpriteAnim(MapNoteBack.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, MapNoteBack.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
        MapNoteBack.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
    }

    public override void LoadContent()
    {
        int rowEnd = 16;
        int columnEnd = 16;
        this.cellWidth = 32;
        this.InitAnim(this.ANIMS_NOTE, false, rowEnd, columnEnd, new Point(0, 15), 1);
        this.InitAnim(this.ANIMS_NOTE_UP, false, rowEnd, columnEnd, new Point(6, 15), 1);
        this.InitAnim(this.ANIMS_NOTE_DOWN, false, rowEnd, columnEnd, new Point(5, 15), 1);
        this.InitAnim(this.ANIMS_NOTE_UP2, false, rowEnd, columnEnd, new Point(6, 15), 1);
        this.PlayAnim(this.ANIMS_NOTE, this.playSpeed);
        this.scale.set(1f);
        this.origin.set(0.5f);
        this.hitWidthHalf = 16f;
        this.hitHeightHalf = 16f;
        // Hit half-sizes scale with the sprite, so at scale 1 they stay at 16.
        this.hitWidthHalf *= this.scale.x;
        this.hitHeightHalf *= this.scale.x;
    }
}
