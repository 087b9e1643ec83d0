/*
 * Holds the frame layouts of one sprite sheet as an array of SpriteAnimationData slots, filled by
 * the InitAnimData overloads at chosen indices. Each data object precomputes its frame rectangles
 * and reserves a block of frame ids from a static counter. SpriteAnimation instances keep only an
 * animation index and frame index and call back into SetupSprite, Draw or AddQuad. Those methods
 * look up the rectangle and frame id and pass them to the sprite mesh or BatchQuad with the
 * sheet's texture.
 */
using UnityEngine;

public sealed class SpriteAnimationSet
{
    public sealed class SpriteAnimationData
    {
        /// <summary>
        /// Static, so ids run on across every data object: a 4-frame animation gets FrameID 0 and
        /// leaves 4; a following 3-frame one gets 4 and leaves 7. FrameID + frame index is
        /// therefore distinct per frame.
        /// </summary>
        private static int FrameUID = 0;

        private int numFrames;
        private bool looping;
        public Rectangle[] Frames;
        public int FrameID = -1;

        public SpriteAnimationData(int textureWidth, int textureHeight,
            bool newLooping, int framewidth, int frameheight, int padding,
            int rowEnd, int columnEnd, Point startFrame, int frames)
        {
            looping = newLooping;
            // Same padded-grid layout and row wrap as SpriteAnimShared's first constructor, but
            // the rectangles go into Frames.
            int textureRowMax = (frameheight + padding)*rowEnd - padding;
            numFrames = frames;

            FrameID = FrameUID;
            FrameUID += numFrames;

            Frames = new Rectangle[numFrames];
            int first = startFrame.y*columnEnd + startFrame.x;
            int index = 0;
            for (int n = first; n < (numFrames + first); ++n)
            {
                int j = n % columnEnd;
                int i = n / columnEnd;
                int textureCol = j * (framewidth + padding);
                int textureRow = i * (frameheight + padding);
                textureRow = (textureRow % textureRowMax);

                Frames[index] = new Rectangle(textureCol, textureRow, framewidth, frameheight);
                ++index;
            }
        }

        public SpriteAnimationData(int textureWidth, int textureHeight,
            bool newLooping, int framewidth, int frameheight, int padding,
            Point startFrame, int frames)
        {
            looping = newLooping;
            numFrames = frames;

            FrameID = FrameUID;
            FrameUID += numFrames;

            Frames = new Rectangle[numFrames];
            int first = 0;
            int index = 0;
            int textureCol = startFrame.x;
            int textureRow = startFrame.y;
            // startFrame is a pixel position; frames walk right, then down to x 0, and repeat the
            // last spot once neither step fits the texture.
            for (int n = first; n < (numFrames + first); ++n)
            {
                Frames[index] = new Rectangle(textureCol, textureRow, framewidth, frameheight);
                ++index;
                if (textureCol + framewidth < textureWidth)
                {
                    textureCol += framewidth;
                }
                else if (textureRow + frameheight < textureHeight)
                {
                    textureCol = 0;
                    textureRow += frameheight;
                }
            }
        }

        public int NumFrames()
        {
            return numFrames;
        }

        public bool Looping()
        {
            return looping;
        }
    }

    private SpriteSheet sheet;
    private int frameWidth;
    /// <summary>
    /// Precomputed ±2 × frame size for IsVisible, e.g. frameWidth 32 gives -64 and 64.
    /// </summary>
    private int frameWidthDoubleNegative;
    private int frameWidthDoublePositive;
    private int frameHeight;
    private int frameHeightDoubleNegative;
    private int frameHeightDoublePositive;

    public SpriteAnimationData[] animations;

    public SpriteAnimationSet(string ResourceId, int AnimCount, int framewidth, int frameheight)
    {
        sheet = new SpriteSheet(ResourceId);
        animations = new SpriteAnimationData[AnimCount];
        frameWidth = framewidth;
        frameWidthDoubleNegative = -2 * framewidth;
        frameWidthDoublePositive = 2 * framewidth;
        frameHeight = frameheight;
        frameHeightDoubleNegative = -2 * frameheight;
        frameHeightDoublePositive = 2 * frameheight;
    }

    public int Length
    {
        get
        {
            return animations.Length;
        }
    }

    public void InitAnimData(int newAnimIndex, bool loop,
        int sizeX, int sizeY,
        Point startFrame,
        int frames = 1)
    {
        // Padding is 0. sizeX and sizeY serve as frame width and height and also as rowEnd and
        // columnEnd, in that order.
        animations[newAnimIndex] = new SpriteAnimationData(sheet.textureWidth, sheet.textureHeight, 
            loop, sizeX, sizeY, 0,
            sizeX, sizeY,
            startFrame, frames);
    }

    public void InitAnimData(int newAnimIndex, bool loop,
        int rowEnd, int columnEnd,
        int framewidth, int frameheight,
        Point startFrame,
        int frames = 1)
    {
        animations[newAnimIndex] = new SpriteAnimationData(sheet.textureWidth, sheet.textureHeight, 
            loop, framewidth, frameheight, 0, 
            rowEnd, columnEnd,
            startFrame, frames);
    }

    public void InitAnimData(int newAnimIndex, bool loop,
        Point startFrame,
        int frames)
    {
        // Uses the frame size given to the set's constructor.
        animations[newAnimIndex] = new SpriteAnimationData(sheet.textureWidth, sheet.textureHeight, 
            loop, frameWidth, frameHeight, 0,
            startFrame, frames);
    }

    public void InitAnimData(int newAnimIndex, bool loop,
        Point startFrame, int frames,
        int framewidth, int frameheight)
    {
        animations[newAnimIndex] = new SpriteAnimationData(sheet.textureWidth, sheet.textureHeight, 
            loop, framewidth, frameheight, 0,
            startFrame, frames);
    }

    public SpriteAnimation NewAnimation(int newAnimIndex, float newTimePerFrame)
    {
        return new SpriteAnimation(this, newAnimIndex, newTimePerFrame);
    }

    public SpriteAnimation NewAnimation(int newAnimIndex, float newTimePerFrame, float PlaySpeed)
    {
        return new SpriteAnimation(this, newAnimIndex, newTimePerFrame, PlaySpeed);
    }

    public void SetupSprite(solnoroMesh sprite, bool isUI, int renderMode)
    {
        // when setting up sprites lock the rendering in another thread so no races.
        lock (MidGame.staticMidGame.needBuild)
        {
            // A 1x1 rectangle and frame id -1 are passed, so no animation slot has to be filled
            // yet.
            sprite.Setup(sheet.texture, isUI, renderMode, new Rectangle(0, 0, 1, 1), -1, new Vec2());
        }
    }

    public void SetupSprite(solnoroMesh sprite, bool isUI, int currentAnimation, int currentFrame, Vec2 origin, int renderMode,
        Vec2 pos, Quaternion rotation, Vector3 scale, Color color)
    {
        Rectangle rect = animations[currentAnimation].Frames[currentFrame];

        // The frame id passed is the animation's FrameID block start plus the frame index.
        sprite.Setup(sheet.texture, isUI, renderMode, rect,
            animations[currentAnimation].FrameID + currentFrame,
            origin, pos, rotation, color, scale);
    }

    public void Draw(solnoroMesh sprite, int currentAnimation, int currentFrame, Vec2 origin, Vec2 pos,
        Quaternion rotation, Vector3 scale, Color color)
    {
        Rectangle rect = animations[currentAnimation].Frames[currentFrame];

        // Change updates the mesh for this frame before Draw renders it.
        sprite.Change(rect,
            animations[currentAnimation].FrameID + currentFrame,
            origin, pos, rotation, color, scale);
        sprite.Draw();
    }

    public bool IsVisible(float posx, float posy)
    {
        return DrawUtil.IsVisible(posx, posy, frameWidthDoubleNegative, frameWidthDoublePositive,
            frameHeightDoubleNegative, frameHeightDoublePositive);
    }

    public void AddQuad(BatchQuad.DrawMode mode, solnoroMesh sprite, int currentAnimation, int currentFrame,
        Vec2 pos,
        float angle,
        Vec2 origin,
        Color color,
        Vec2 scale)
    {
        Rectangle rect = animations[currentAnimation].Frames[currentFrame];
        // Goes straight to BatchQuad with render mode 0.
        BatchQuad.AddQuad(mode, sheet.texture, pos.x, pos.y, rect, angle,
            origin.x, origin.y, color, scale.x, scale.y, 0);
    }
}
