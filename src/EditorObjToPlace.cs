using UnityEngine;

public sealed class EditorObjToPlace : EditObj
{
    private static SpriteAnimationSet spriteAnimSet;
    public static float defaultScale = 2.0f;
    private int nullcounter;
    /// <summary>
    /// Reused for the selection line so drawing makes no new vector each frame.
    /// </summary>
    private Vec2 scrapDrawVec3 = new Vec2(0.0f);
    private static SpriteAnimation animState = new SpriteAnimation(null, 0f);
    /// <summary>
    /// When set, animations are left still and the tile variant column is not drawn.
    /// </summary>
    public bool gcTrue;
    //
    // This adds the sprite, because it doesn't need it 
    // initialized elsewhere.
    //
    public EditorObjToPlace()
    {
        cellWidth = 32;
        cellHeight = 32;

        if (EditorObjToPlace.spriteAnimSet == null)
        {
            EditorObjToPlace.spriteAnimSet = new SpriteAnimationSet("data/sprites.png", 24, cellWidth, cellHeight);

            EditorObjToPlace.spriteAnimSet.InitAnimData(7, true, new Point(5 * cellWidth, 2 * cellHeight), 1, cellWidth, cellHeight);

        }

        moveExtents = false;
        currentAnimation = NewAnimationFull(EditorObjToPlace.spriteAnimSet,
        7, animTimePerFrame, 1.0f);
    }

    // Resets the EditorObjToPlace to default scale, color, and angle.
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

    // When placing with the tools, this will draw the arrows showing movement direction.
    public void DrawMoveArrows(float passedX, float passedY)
    {
        pos.set(passedX, passedY);
        // Turns the given coordinates into screen space through the shared scrap vector, so pos
        // holds a screen position after this call.
        PigGameObj.PrepScrapDrawVecsCameraPosInverse(pos);
        pos.set(PigGameObj.scrapDrawVec1);

        // Left-drag with any of these tools shows left and right arrows, at 0 and 180 degrees.
        if (((MidGame.staticMidGame.toolButtonTracker[8].toolButton.isToggledOn ||
                MidGame.staticMidGame.toolButtonTracker[9].toolButton.isToggledOn ||
                MidGame.staticMidGame.toolButtonTracker[10].toolButton.isToggledOn ||
                MidGame.staticMidGame.toolButtonTracker[3].toolButton.isToggledOn ||
                MidGame.staticMidGame.toolButtonTracker[4].toolButton.isToggledOn ||
                MidGame.staticMidGame.toolButtonTracker[5].toolButton.isToggledOn)
                && Input.GetMouseButton(0)) == true)
        {
            PigGameBase.debugDrawUI.DrawArrow(pos, 0.0f, 100.0f, 0.3f, 1.0f, 0.3f);
            PigGameBase.debugDrawUI.DrawArrow(pos, 180.0f, 100.0f, 0.3f, 1.0f, 0.3f);
        }

        // Right-drag with tool 8 or 9 shows up and down arrows as well.
        if (((MidGame.staticMidGame.toolButtonTracker[8].toolButton.isToggledOn ||
                MidGame.staticMidGame.toolButtonTracker[9].toolButton.isToggledOn) && Input.GetMouseButton(1)) == true)
        {
            PigGameBase.debugDrawUI.DrawArrow(pos, 90.0f, 100.0f, 0.3f, 1.0f, 0.3f);
            PigGameBase.debugDrawUI.DrawArrow(pos, 270.0f, 100.0f, 0.3f, 1.0f, 0.3f);
        }
    }

    // Draws the EditorObjToPlace to screen (called automatically).
    public override void Draw()
    {
        // Nothing is drawn while tool 7 or tool 8 is on.
        if (MidGame.staticMidGame.toolButtonTracker[8].toolButton.isToggledOn == false &&
            MidGame.staticMidGame.toolButtonTracker[7].toolButton.isToggledOn == false)
        {
            if (gameplayRefObj != null &&
                gameplayRefObj.currentAnimation != null)
            {
                if (gcTrue == false)
                {
                    gameplayRefObj.currentAnimation.Update(MidGame.staticMidGame.frameTime);
                }
                origin.set(0.5f);
         
                gameplayRefObj.EditorDraw();
            }
            else if (gameplayRefObj != null &&
                        gameplayRefObj.currentAnim != null)
            {
                if (gcTrue == false)
                {
                    gameplayRefObj.currentAnim.Update(MidGame.staticMidGame.frameTime);
                }
                gameplayRefObj.currentAnim.ClampFrameNum();
                origin.set(0.5f);
                
                gameplayRefObj.EditorDraw();
            }

            // If using the second tool (tile placer) we need to draw the possible locations.
            if (MidGame.staticMidGame.toolButtonTracker[1].toolButton.isToggledOn == true && gcTrue == false)
            {
                // Class 38 shows the variant column even when DoesSmartNew returns false.
                if (EditorToolNew.DoesSmartNew(MidGame.editorLevelObj.currentGameplayClass) == true || MidGame.editorLevelObj.currentGameplayClass == 38)
                {
                    // If this is our first time setting up this object then we need to know how many location tiles it will have.
                    if (gameplayRefObj.animEditorCycleMax == 0)
                    {
                        if (gameplayRefObj.currentAnimation != null)
                        {
                            gameplayRefObj.animEditorCycleMax = gameplayRefObj.currentAnimation.AnimationCount();
                        }
                        else
                        {
                            gameplayRefObj.animEditorCycleMax = gameplayRefObj.anims.Length;
                        }
                    }

                    // Must be cleared before each pass, as DrawPossibleTiles increases it for
                    // every empty anims slot.
                    nullcounter = 0;
                    for (int i = 0; i < gameplayRefObj.animEditorCycleMax; i++)
                    {
                        DrawPossibleTiles(i);
                    }
                }
            }
        }
    }

    // Called from above when the second tool (tile placer) is selected. This will draw all locations the tile can go in.
    public void DrawPossibleTiles(int index)
    {
        // Initial texture animated tile.
        if (gameplayRefObj != null &&
                gameplayRefObj.currentAnimation != null)
        {
            // Empty slots are not drawn and bump nullcounter, as in the anims branch below.
            if (!gameplayRefObj.currentAnimation.AnimationExists(index))
            {
                nullcounter++;
                return;
            }
            // halfColumnHeight is half the column height and columnHeight the full height, at 64
            // pixels per variant. With 4 variants, they are 128 and 256.
            float halfColumnHeight = 64.0f * (gameplayRefObj.animEditorCycleMax / 2.0f);
            float columnHeight = 64.0f * gameplayRefObj.animEditorCycleMax;
            gameplayRefObj.currentAnimation.Update(MidGame.staticMidGame.frameTime);
            PigGameObj.scrapDrawVec1.set(pos);
            PigGameObj.scrapDrawVec1.x -= 128.0f;
            // Works out to pos.y - 64 * (index - nullcounter) + halfColumnHeight. With 4 variants, index 0 is at
            // pos.y + 128 and each later index is 64 pixels lower.
            PigGameObj.scrapDrawVec1.y -= 64.0f * index - columnHeight - 64.0f * nullcounter + halfColumnHeight;
            float colMod = 0.85f;
            // Draw's first argument is the sprite slot, not the animation, so the row's variant is
            // played for this draw and the animation is then put back with its frame and timing.
            int animIndex = gameplayRefObj.currentAnimation.AnimIndex();
            animState.Copy(gameplayRefObj.currentAnimation);
            gameplayRefObj.currentAnimation.Play(index, 1f);
            gameplayRefObj.currentAnimation.Draw(0, PigGameObj.scrapDrawVec1,
                angle, origin, scale, colMod * Red(), colMod * Green(), colMod * Blue(), Alpha());
            gameplayRefObj.currentAnimation.Play(animIndex, 1f);
            gameplayRefObj.currentAnimation.Copy(animState);
            // If this is the selected animation then draw a square around it and an arrow indicating it is selected.
            if (index == gameplayRefObj.currentAnimation.AnimIndex())
            {
                float boxWidth = 13.0f;
                float boxHeight = 13.0f;
                PigGameBase.debugDraw.DrawScreenRect(PigGameObj.scrapDrawVec1, boxWidth * scale.x + 1, boxHeight * scale.y + 1, 0.0f, 1.0f, 1.0f, 1.0f);
                scrapDrawVec3.set(PigGameObj.scrapDrawVec1);
                PigGameObj.scrapDrawVec1.set(pos);
                float colVal = 0.85f;
                PigGameBase.debugDraw.DrawScreenLine(PigGameObj.scrapDrawVec1, scrapDrawVec3, colVal, colVal, colVal);
            }
        }
        // Initial texture tile.
        else if (gameplayRefObj != null &&
                gameplayRefObj.anims != null)
        {
            float halfColumnHeight = 64.0f * (gameplayRefObj.animEditorCycleMax / 2.0f);
            float columnHeight = 64.0f * gameplayRefObj.animEditorCycleMax;
            // Empty slots are not drawn and bump nullcounter instead, which moves each later tile
            // up by 64 pixels.
            SpriteAnim tempAnim = gameplayRefObj.anims[index];
            if (tempAnim != null)
            {
                tempAnim.Update(MidGame.staticMidGame.frameTime);
                tempAnim.ClampFrameNum();
                PigGameObj.scrapDrawVec1.set(pos);
                PigGameObj.scrapDrawVec1.x -= 128.0f;
                PigGameObj.scrapDrawVec1.y -= 64.0f * index - columnHeight - 64.0f * nullcounter + halfColumnHeight;
                float colMod = 0.85f;
                tempAnim.Draw(PigGameObj.scrapDrawVec1,
                    angle, origin, scale, colMod * Red(), colMod * Green(), colMod * Blue(), Alpha(), 0);
                // If this is the selected animation then draw a square around it and an arrow indicating it is selected.
                if (gameplayRefObj.anims[index] == gameplayRefObj.currentAnim)
                {
                    float boxWidth = 13.0f;
                    float boxHeight = 13.0f;
                    PigGameBase.debugDraw.DrawScreenRect(PigGameObj.scrapDrawVec1, boxWidth * scale.x + 1, boxHeight * scale.y + 1, 0.0f, 1.0f, 1.0f, 1.0f);
                    scrapDrawVec3.set(PigGameObj.scrapDrawVec1);
                    PigGameObj.scrapDrawVec1.set(pos);
                    float colVal = 0.85f;
                    PigGameBase.debugDraw.DrawScreenLine(PigGameObj.scrapDrawVec1, scrapDrawVec3, colVal, colVal, colVal);
                }
            }
            else
            {
                nullcounter++;
            }
        }
    }
}
