/*
 * A menu button drawn as a label over a nine-part background box taken from the main sprite image.
 * Each Update shifts drawPos and the hotspot so the label is centred, then sizes the box around
 * the text plus padding. While focused the box turns white and pulses in size; otherwise it takes
 * the shared button colour at a fixed size. Draw only paints the box and then the text, so Update
 * must run first to size and place them.
 */
using UnityEngine;

public sealed class PigGameButtonPicker : GenericButton
{
    protected NinePartSprite backgroundBox;
    protected float pulseScale = 0;
    /// <summary>
    /// Padding on each side of the text, used for both the box and the hotspot.
    /// </summary>
    protected int paddingX = 50;
    protected int paddingY = 150;

    public PigGameButtonPicker(        
        MenuBase _parentMenu,
        string text,
        FontDrawer _fontDrawer,
        ButtonActioner actioner,
        int color)
        : base(_parentMenu, text, _fontDrawer, actioner)
    {
        backgroundBox = getBackgroundObject(Color.green);
        setColor(color);
        // Initial size only; Update replaces it with the padded size.
        backgroundBox.setSize(fontDrawer.getWidth(),
            fontDrawer.getHeight() + 50f);
        fontDrawer.SetColor(1f, 1f, 1f);

        // The hotspot grows by twice the padding: with the defaults, 100 wider and 300 taller.
        hotSpot.width += 2 * paddingX;
        hotSpot.height += 2 * paddingY;
    }

    public void setColor(int color)
    {
    }

    public override void Update(FrameTime frameTime)
    {
        // Shifts left and up by half the text size so the label is centred. The hotspot moves by
        // the same half plus the padding, which keeps it centred on the padded area.
        drawPos.x -= fontDrawer.getWidth() * 0.5f;
        hotSpot.x -= (int)(fontDrawer.getWidth() * 0.5f + paddingX);
        drawPos.y -= fontDrawer.getHeight() * 0.5f;
        hotSpot.y -= (int)(fontDrawer.getHeight() * 0.5f + paddingY);
        base.Update(frameTime);
        if (hasFocus)
        {
            backgroundBox.SetColor(1f, 1f, 1f, 1f);
            // The pulse is |cos(t/1000)| × 0.1, so the scale runs between 1.05 and 1.15. Example:
            // at t = 0, 200×40 text gives (300×340) × 1.15 = 345×391.
            pulseScale = Mathf.Abs(Mathf.Cos(
                                      currentStateTime / 1000f) * 0.1f);
            float baseScale = 1.05f;
            backgroundBox.setSize((fontDrawer.getWidth()
                + paddingX * 2f)
                * (baseScale + pulseScale),
                (fontDrawer.getHeight()
                + paddingY * 2f)
                * (baseScale + pulseScale));
            // Centres the box on the text by offsetting it by half the size difference. This is
            // recomputed because the size changes every frame.
            backgroundBox.Pos(drawPos.x
                              + (fontDrawer.getWidth()
                                 - backgroundBox.getWidth()) * 0.5f,
                              drawPos.y
                              + (fontDrawer.getHeight()
                                 - backgroundBox.getHeight()) * 0.5f);
        }
        else
        {
            backgroundBox.SetColor(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 1f);
            pulseScale = 0f;
            backgroundBox.setSize(fontDrawer.getWidth()
                                  + paddingX * 2f,
                                  fontDrawer.getHeight()
                                  + paddingY * 2f);
            // Same centring as the focused branch, at the unscaled padded size.
            backgroundBox.Pos(drawPos.x
                              + (fontDrawer.getWidth()
                                 - backgroundBox.getWidth()) * 0.5f,
                              drawPos.y
                              + (fontDrawer.getHeight()
                                 - backgroundBox.getHeight()) * 0.5f);
        }
    }

    public override void updatePosition()
    {
        base.updatePosition();
    }

    public override void Draw()
    {

        backgroundBox.Draw();
        fontDrawer.drawString(drawPos.x, drawPos.y);

    }

    /// <summary>
    /// Builds a new nine-part sprite from named regions of the main sprite image on every call.
    /// </summary>
    public static NinePartSprite getBackgroundObject(Color color)
    {
        SpriteObjNew leftSidePart = new SpriteObjNew(PigGameBase.mainSpriteImage, "left side button");
        SpriteObjNew topPart = new SpriteObjNew(PigGameBase.mainSpriteImage, "top side button");
        SpriteObjNew rightPart = new SpriteObjNew(PigGameBase.mainSpriteImage, "right side button");
        SpriteObjNew bottomPart = new SpriteObjNew(PigGameBase.mainSpriteImage, "bottom side button");
        SpriteObjNew topLeftCorner
            = new SpriteObjNew(PigGameBase.mainSpriteImage, "top left button corner");
        SpriteObjNew topRightCorner
            = new SpriteObjNew(PigGameBase.mainSpriteImage, "top right button corner");
        SpriteObjNew bottomRightCorner
            = new SpriteObjNew(PigGameBase.mainSpriteImage, "bottom right button corner");
        SpriteObjNew bottomLeftCorner
            = new SpriteObjNew(PigGameBase.mainSpriteImage, "bottom left button corner");
        SpriteObjNew centerPart = new SpriteObjNew(PigGameBase.mainSpriteImage, "center button");
        return new NinePartSprite(leftSidePart,
                                  topPart,
                                  rightPart,
                                  bottomPart,
                                  topLeftCorner,
                                  topRightCorner,
                                  bottomRightCorner,
                                  bottomLeftCorner,
                                  centerPart);
    }
}
