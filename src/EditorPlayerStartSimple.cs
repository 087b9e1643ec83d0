/*
 * Shows a single-sprite player start: StaticLoad loads the sheet once, LoadContent builds the one
 * animation, Launch spawns it at a position, and both draw paths render it through the camera.
 */
using UnityEngine;

public sealed class EditorPlayerStartSimple:AnimSpriteObj
{
    // Sprite.
    private static SpriteSheet spriteSheet;
    private static SpriteAnimShared [] spriteAnimShared;

    // Animations.
    protected const int ANIMS_IDLE_P1=0;
    protected const int ANIMS_MAX=ANIMS_IDLE_P1+1;

    private static float playSpeed = 1;

    public int playerType;
    private bool setsFacingAngle;

    // Constructor.
    public EditorPlayerStartSimple():base()
    {
        anims = new SpriteAnim[ANIMS_MAX];
        spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        cellWidth = 64;
        cellHeight = 64;
        hitWidthHalf = 1.0f * 32.0f;
        hitHeightHalf = 1.0f * 32.0f;
        canDeleteInEditor = false;
        editorSinglePlacement = true;
    }

    public void SetPlayerIcon(int newIcon)
    {
        PlayAnim(newIcon, playSpeed);
    }

    // Launch object.
    public void Launch(Vec2 newPos)
    {
        Spawn();
        pos.set(newPos);

        PlayAnim(ANIMS_IDLE_P1, playSpeed);
    }

    //
    // Static load
    //
    public static void StaticLoad()
    {
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/menuart.png");
        }
    }

    //
    // Load Content
    //
    public override void LoadContent()
    {
        int breakPixel = 32;
        int animIndex = 0;
        // Cells are 64 pixels, and the frame starts at pixel 160, 1280 of the sheet, which is 5
        // and 40 cells of 32.
        cellWidth = breakPixel * 2;
        cellHeight = breakPixel * 2;

        anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex,
            true, spriteSheet,
            cellWidth, cellHeight, 0,
            new Point(5 * breakPixel,40 * breakPixel),
            1, animTimePerFrame);

        scale.set(2.0f);
        origin.set(0.5f);
        hitWidthHalf = 1.0f * 32.0f;
        hitHeightHalf = 1.0f * 32.0f;
        // With scale 2 the half extents become 64.
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    //
    // Complete Spawn.
    //
    public void CompleteSpawn()
    {
        SetDeleted();
    }

    //
    // Draw
    //
    public override void Draw()
    {
        // anims holds a single entry, at index 0, the value playerType starts with.
        currentAnim = anims[playerType];
        currentAnim.ClampFrameNum();
        this.DrawSpriteAnimCamera(currentAnim, 0);
    }

    // Draw - called in the editor!
    public override void EditorDraw()
    {
        currentAnim = anims[playerType];
        currentAnim.ClampFrameNum();
        this.DrawSpriteAnimCamera(currentAnim, 0);
    }
}
