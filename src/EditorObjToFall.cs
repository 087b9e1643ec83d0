using UnityEngine;

//
// This is for objects that are able to fall, or change
// while you are editing a level. This is derived from
// EditObj so it can exist above everything else in the 
// editor.
//
public sealed class EditorObjToFall : EditObj
{
    /// <summary>
    /// The sheet and animation data are built once by the first instance and shared by all later
    /// ones.
    /// </summary>
    private static SpriteAnimationSet spriteAnimSet;
    /// <summary>
    /// Fixed pool of ten; at most ten pieces can be falling at the same time.
    /// </summary>
    private static EditorObjToFall[] objList = new EditorObjToFall[10];
    public static float defaultScale = 2.0f;

    private float lifeTime;
    private Vec2 vel = new Vec2(0.0f);
    /// <summary>
    /// Added to the vertical speed every step, so the fall speeds up over time.
    /// </summary>
    private float accy = 0.001f;
    /// <summary>
    /// Counted in the same units as frameTime.GetStep(); the piece is deleted once lifeTime reaches
    /// this.
    /// </summary>
    private float lifeTimeMax = 1500.0f;

    //
    // This adds the sprite, because it doesn't need it 
    // initialized elsewhere.
    //
    public EditorObjToFall()
    {
        cellWidth = 32;
        cellHeight = 32;

        if (EditorObjToFall.spriteAnimSet == null)
        {
            EditorObjToFall.spriteAnimSet = new SpriteAnimationSet("data/sprites.png", 24, cellWidth, cellHeight);

            EditorObjToFall.spriteAnimSet.InitAnimData(7, true, new Point(5 * cellWidth, 2 * cellHeight), 1, cellWidth, cellHeight);

        }

        moveExtents = false;
        currentAnimation = NewAnimationFull(EditorObjToFall.spriteAnimSet,
        7, animTimePerFrame, 1.0f);
    }
    //
    // Load static parts of the EditorObjToFall.
    //
    public static void StaticLoad()
    {
        // Must run before Launch, UpdateAll or DrawAll, which read every slot without a null
        // check.
        for (int i = 0; i < EditorObjToFall.objList.Length; i++)
        {
            EditorObjToFall.objList[i] = new EditorObjToFall();
        }
    }

    private void Launch()
    {
        // Spawn comes first, so the slot stops reading as deleted before its position is set.
        Spawn();

        // Reset falling physics.
        lifeTime = 0.0f;

        PigGameObj.PlaySoundLevelEditor(MidGame.RUBBER_BOUNCE_SOUND);
    }

    /// <summary>
    /// Reuses the first deleted slot; returns null when all ten are in use, so the caller must
    /// handle null.
    /// </summary>
    public static EditorObjToFall Launch(Vec2 spawnPos)
    {
        for (int i = 0; i < EditorObjToFall.objList.Length; i++)
        {
            if (EditorObjToFall.objList[i].Deleted())
            {
                EditorObjToFall.objList[i].Launch();

                // Reset the position.
                EditorObjToFall.objList[i].pos.set(spawnPos);

                return EditorObjToFall.objList[i];
            }
        }

        return null;
    }

    // Updates all editor falling objects.
    public static void UpdateAll(FrameTime frameTime)
    {
        for (int i = 0; i < EditorObjToFall.objList.Length; i++)
        {
            // Deleted slots are skipped so idle pool entries neither move nor count down.
            if (!EditorObjToFall.objList[i].Deleted())
                EditorObjToFall.objList[i].Update(frameTime);
        }
    }

    // Draw all editor falling objects.
    public static void DrawAll()
    {
        for (int i = 0; i < EditorObjToFall.objList.Length; i++)
        {
            if (!EditorObjToFall.objList[i].Deleted())
                EditorObjToFall.objList[i].Draw();
        }
    }

    // Resets the EditorObjToFall to default scale, color, and angle.
    public void Reset()
    {
        scale.set(defaultScale);
        angle = 0.0f;
        color.r = 1.0f;
        color.g = 1.0f;
        color.b = 1.0f;
        color.a = 1.0f;

        if (gameplayRefObj != null)
        {
            gameplayRefObj.scale.set(this.scale);
            gameplayRefObj.angle = this.angle;
            gameplayRefObj.color = this.color;
        }
    }

    public void StartFalling()
    {
        // Nothing else in this class sets vel, so a piece only drifts sideways after this is
        // called.
        vel.x = 0.1f;
        vel.y = 0.0f;
        accy = 0.001f;
    }

    public override void Update(FrameTime frameTime)
    {
        float step = frameTime.GetStep();
        lifeTime += step;

        // The speed changes before the position, so each step already moves by the new speed.
        vel.y += accy * step;
        pos.x += step * vel.x;
        pos.y += step * vel.y;

        base.Update(frameTime);

        // Delete the object at a certain time.
        if (lifeTime >= lifeTimeMax)
            SetDeleted();
    }

    // Draws the EditorObjToFall to screen (called automatically).
    public override void Draw()
    {
        if (gameplayRefObj != null &&
            gameplayRefObj.currentAnimation != null)
        {
            // The referenced object's own animation is stepped here, because that object is drawn
            // in its place.
            gameplayRefObj.currentAnimation.Update(MidGame.staticMidGame.frameTime);

            origin.set(0.5f);
            gameplayRefObj.EditorDraw();
        }
        else if (gameplayRefObj != null &&
                    gameplayRefObj.currentAnim != null)
        {
            gameplayRefObj.currentAnim.Update(MidGame.staticMidGame.frameTime);
            gameplayRefObj.currentAnim.ClampFrameNum();

            origin.set(0.5f);
            gameplayRefObj.EditorDraw();
        }
    }
}
