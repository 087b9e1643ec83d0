/*
 * Keeps two pools of 500 large decoration sprites, one for the game and one for the editor. Each
 * sprite shows one of two big frames from a single sprite animation set on the level objects
 * sheet. StaticLoad builds the set and both pools once, then marks every pooled object deleted on
 * each call. The LaunchObj overloads hand out the first deleted object the current level accepts,
 * and Launch sets its position, shape and cell size. The static objList field is switched between
 * the pools and keeps pointing at whichever pool was used last.
 */
using UnityEngine;
using Rewired;

public sealed class DecorationBig : DecorationTile
{
    public DecorationBig()
    {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 20f;
        hitHeightHalf = 20f;
        CollOn(false);
    }

    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0f;
    }

    public static void StaticLoad()
    {
        // The animation set is built only on the first call, and later calls reuse it.
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 2, 32, 32);
            int animWidth = 32;
            int animHeight = animWidth;
            int cellWidth = 32;
            // The local animWidth and animHeight are reused for both shapes. Shape 0 starts at
            // point (1024, 192) with size 112 by 128, and shape 1 starts at (1136, 192) with size
            // 144 by 96.
            animWidth = cellWidth * 3;
            animHeight = cellWidth * 4;
            spriteAnimSet.InitAnimData(0, true, new Point(32 * cellWidth, 6 * cellWidth), 1, animWidth + 16, animHeight);
            animWidth = cellWidth * 4;
            animHeight = cellWidth * 3;
            spriteAnimSet.InitAnimData(1, true, new Point(35 * cellWidth + 16, 6 * cellWidth), 1, animWidth + 16, animHeight);
        }
        // Both pools are built together, and only the game pool is checked.
        if (objListGame == null)
        {
            objListGame = new DecorationBig[objMax];
            for (int i = 0; i < objListGame.Length; i++)
            {
                objListGame[i] = new DecorationBig();
                objListGame[i].LoadContent();
            }
            objListEditor = new DecorationBig[objMax];
            for (int j = 0; j < objListEditor.Length; j++)
            {
                objListEditor[j] = new DecorationBig();
                objListEditor[j].LoadContent();
            }
        }
        // Every call, the first one included, marks all 1000 pooled objects deleted, so calling
        // StaticLoad again clears every decoration already launched from either pool.
        objList = objListGame;
        for (int k = 0; k < objList.Length; k++)
        {
            objList[k].SetDeleted();
        }
        objList = objListEditor;
        for (int l = 0; l < objList.Length; l++)
        {
            objList[l].SetDeleted();
        }
    }

    public override void LoadContent()
    {
        pos.x = 600f;
        pos.y = 600f;
        scale.set(2f);
        origin.set(0.5f);
    }

    public static DecorationBig LaunchObj(Vec2 spawnPos, int newShapeType)
    {
        if (PigGameBase.editorActive)
        {
            objList = objListEditor;
        }
        else
        {
            objList = objListGame;
        }
        for (int i = 0; i < objList.Length; i++)
        {
            // A slot is used only if it is deleted and the level's GetNewDecorObj returns a value
            // of 0 or more. If the level refuses, the search moves on to the next free slot, and
            // null is returned when no slot fits.
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(objList[i]) >= 0)
            {
                objList[i].Launch(spawnPos, newShapeType);
                return objList[i];
            }
        }
        return null;
    }

    public static DecorationBig LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        // Objects loaded from level data always come from the game pool, whether or not the editor
        // is active. LoadLevelData fills pos and loadAnimIndex, and Launch then reuses them as the
        // spawn position and the shape.
        objList = objListGame;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewDecorObj(objList[i]) >= 0)
            {
                objList[i].LoadLevelData(scanner, verbose);
                objList[i].Launch(objList[i].pos, objList[i].loadAnimIndex);
                return objList[i];
            }
        }
        return null;
    }

    public void Launch(Vec2 spawnPos, int newShapeType)
    {
        Spawn();
        pos.set(spawnPos);
        shapeType = newShapeType;
        currentAnimation = NewAnimationFull(spriteAnimSet, shapeType, animTimePerFrame, playSpeed);

        int spriteHeight = 32;
        // Both known shapes set a 160 by 160 cell (32 × 5). Any other shapeType keeps the cell
        // size and origin it already had.
        switch (shapeType)
        {
            case 0:
                cellWidth = spriteHeight * 5;
                cellHeight = spriteHeight * 5;
                origin.set(0.45f, 0.55f);
                break;
            case 1:
                cellWidth = spriteHeight * 5;
                cellHeight = spriteHeight * 5;
                origin.set(0.45f, 0.50f);
                break;
        }
    }

    private static SpriteAnimationSet spriteAnimSet;

    public const int ANIMS_TENNIS_BALL = 0;

    public const int ANIMS_TENNIS_SHOE = 1;

    public const int ANIMS_MAX = 2;

    public float playSpeed = 1f;

    private int shapeType;

    public const int objMax = 500;

    private static DecorationBig[] objList;

    private static DecorationBig[] objListGame;

    private static DecorationBig[] objListEditor;
}
