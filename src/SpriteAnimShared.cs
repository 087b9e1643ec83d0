/*
 * Cuts an animation's frames out of a SpriteSheet and registers each frame's rectangle in the
 * sheet's dictionary under a key from a static counter. Each instance keeps only its first key and
 * frame count. Each Draw overload looks up the key dictStartIndex + currentFrame and hands that
 * rectangle to BatchQuad.draw. The three constructors place frames in different ways: on a padded
 * grid whose rows wrap, walked left to right in pixels, or as one repeated texture rectangle.
 */
using UnityEngine;

public sealed class SpriteAnimShared
{
    /// <summary>
    /// Static and shared by every instance; each Draw loads the looked-up frame into it with set
    /// rather than creating a new rectangle per call.
    /// </summary>
    private static Rectangle drawRectangle = new Rectangle(0, 0, 32, 32);
    /// <summary>
    /// Static across all instances, so each animation built claims its own consecutive block of
    /// keys; AddSourceSprite uses Dictionary.Add, which throws on a repeated key.
    /// </summary>
    private static int currentDictIndex = 0;

    private SpriteSheet sheet;
    private string myName;
    private int dictStartIndex;
    private int numFrames;
    private bool looping;
    private int animIndex;

    public SpriteAnimShared(int newAnimIndex, bool newLooping, SpriteSheet spriteSheet,
        int frameWidth, int frameHeight, int padding,
        int rowEnd, int columnEnd, Point startFrame, int frames,
        float newTimePerFrame)
    {
        looping = newLooping;
        animIndex = newAnimIndex;

        // With a null sheet the constructor logs and returns with only looping and animIndex set,
        // adding no keys and leaving sheet null.
        if (spriteSheet == null)
        {
            Debug.LogError("spritesheet is null");
            return;
        }

        // Height of the rows in use minus the trailing padding; row offsets below wrap modulo
        // this, e.g. frameHeight 32, padding 2, rowEnd 4 gives 34 * 4 - 2 = 134.
        int textureRowMax = (frameHeight + padding) * rowEnd - padding;
        sheet = spriteSheet;
        numFrames = frames;

        // Linear grid index of the first frame at columnEnd frames per row: startFrame (1,2) with
        // columnEnd 4 gives 9.
        int first = startFrame.y * columnEnd + startFrame.x;

        dictStartIndex = currentDictIndex;
        for (int n = first; n < (numFrames + first); ++n)
        {
            // Splits n back into column j and row i; with width 32 and padding 2, n = 9 gives (34,
            // 68), and n = 12 starts the next row at (0, 102).
            int j = n % columnEnd;
            int i = n / columnEnd;
            int textureCol = j * (frameWidth + padding);
            int textureRow = i * (frameHeight + padding);
            textureRow = (textureRow % textureRowMax);


            sheet.AddSourceSprite(currentDictIndex, new Rectangle(textureCol, textureRow, frameWidth, frameHeight));
            currentDictIndex++;
        }
    }

    public SpriteAnimShared(int newAnimIndex, bool newLooping, SpriteSheet spriteSheet,
        int frameWidth, int frameHeight, int padding, Point startFrame, int frames,
        float newTimePerFrame)
    {
        looping = newLooping;
        animIndex = newAnimIndex;

        if (spriteSheet == null)
        {
            Debug.LogError("spritesheet is null");
            return;
        }

        sheet = spriteSheet;
        numFrames = frames;

        int first = 0;

        dictStartIndex = currentDictIndex;
        // Here startFrame is a pixel position, and frames sit side by side with no padding.
        int textureCol = startFrame.x;
        int textureRow = startFrame.y;
        for (int n = first; n < (numFrames + first); ++n)
        {
            sheet.AddSourceSprite(currentDictIndex, new Rectangle(textureCol, textureRow, frameWidth, frameHeight));
            currentDictIndex++;
            // Steps right while the next frame starts inside the texture width, else moves to x 0
            // on the next row; when neither fits, later frames repeat the same rectangle.
            if (textureCol + frameWidth < spriteSheet.textureWidth)
            {
                textureCol += frameWidth;
            }
            else if (textureRow + frameHeight < spriteSheet.textureHeight)
            {
                textureCol = 0;
                textureRow += frameHeight;
            }
        }
    }

    public SpriteAnimShared(int newAnimIndex, bool newLooping, SpriteSheet spriteSheet, int frames,
        float newTimePerFrame, string name)
    {
        myName = name;
        looping = newLooping;
        animIndex = newAnimIndex;

        if (spriteSheet == null)
        {
            Debug.LogError("spritesheet is null");
            return;
        }

        sheet = spriteSheet;
        numFrames = frames;

        dictStartIndex = currentDictIndex;
        // Records the whole-texture rectangle once for each frame.
        for (int n = 0; n < numFrames; ++n)
        {
            sheet.AddSourceSprite(currentDictIndex, sheet.texture.textureRects[0]);
            currentDictIndex++;
        }
    }


    public SpriteSheet SpriteSheetAccess()
    {
        return sheet;
    }

    public int NumFrames()
    {
        return numFrames;
    }

    public bool Looping()
    {
        return looping;
    }

    public int AnimIndex()
    {
        return animIndex;
    }

    public void AnimIndex(int value)
    {
        animIndex = value;
    }

    public void Draw(int currentFrame, Vec2 pos, float rotation, Vec2 origin, Vec2 scale,
        float red, float green, float blue, float alpha, SpriteAnim spriteObj)
    {
        // The dictionary indexer throws for a missing key, so currentFrame must stay within 0 to
        // NumFrames() - 1.
        Rectangle rect = sheet.spriteDefinitions[currentFrame + dictStartIndex];
        if (rect != null)
        {
            drawRectangle.set(rect);

            // The same key is passed as the frame id; overloads without a renderMode argument pass
            // 0.
            BatchQuad.draw(sheet.texture, pos.x, pos.y, drawRectangle, rotation,
                origin.x, origin.y, new Color(red, green, blue, alpha), scale.x, scale.y, 0,
                (currentFrame + dictStartIndex), spriteObj);
        }
    }

    public void Draw(int currentFrame, Vec2 pos, float rotation, Vec2 origin, Vec2 scale,
        Color color, SpriteAnim spriteObj)
    {
        Rectangle rect = sheet.spriteDefinitions[currentFrame + dictStartIndex];
        if (rect != null)
        {
            drawRectangle.set(rect);

            BatchQuad.draw(sheet.texture, pos.x, pos.y, drawRectangle, rotation,
                origin.x, origin.y, color, scale.x, scale.y, 0, 
                (currentFrame + dictStartIndex), spriteObj);
        }
    }

    public void Draw(int currentFrame, Vec2 pos, float rotation, Vec2 origin, Vec2 scale,
        float red, float green, float blue, float alpha, int renderMode, SpriteAnim spriteObj)
    {
        Rectangle rect = sheet.spriteDefinitions[currentFrame + dictStartIndex];
        if (rect != null)
        {
            drawRectangle.set(rect);

            BatchQuad.draw(sheet.texture, pos.x, pos.y, drawRectangle, rotation,
                origin.x, origin.y, new Color(red, green, blue, alpha), scale.x, scale.y, renderMode,
                (currentFrame + dictStartIndex), spriteObj);
        }
    }

    public void Draw(int currentFrame, Vec2 pos, float rotation, Vec2 origin, Vec2 scale,
        Color color, int renderMode, SpriteAnim spriteObj)
    {
        Rectangle rect = sheet.spriteDefinitions[currentFrame + dictStartIndex];
        if (rect != null)
        {
            drawRectangle.set(rect);

            BatchQuad.draw(sheet.texture, pos.x, pos.y, drawRectangle, rotation,
                origin.x, origin.y, color, scale.x, scale.y, renderMode, 
                (currentFrame + dictStartIndex), spriteObj);
        }
    }
}
