/*
 * A horizontal scroller: a central button flanked by two arrow buttons that run separate left and
 * right actioners. The constructor stores the side actioners, then calls Init again to rebuild
 * four skinny background boxes (normal, over, pressed, off) sized around the text. LoadContent
 * creates both arrows from one arrow sprite rotated to face sideways. ConnectButtonsExtra must run
 * after LoadContent; it offsets the arrows and links them to this button through setNextButton.
 */
using UnityEngine;

public sealed class PigGameButtonScrollH : PigGameButton
{
    /// <summary>
    /// Created in LoadContent, so they are null until it runs.
    /// </summary>
    PigGameButton nextButton;
    PigGameButton prevButton;
    SpriteObj nextButtonGraphic;
    SpriteObj prevButtonGraphic;

    /// <summary>
    /// Handed to the arrows in LoadContent: the right actioner to nextButton, the left one to
    /// prevButton.
    /// </summary>
    ButtonActioner buttonActionerLeft;
    ButtonActioner buttonActionerRight;

    /// <summary>
    /// Slot indices passed to setNextButton in ConnectButtonsExtra.
    /// </summary>
    const int PICKER_BUTTON = 0;
    const int NEXT_LEVELS_BUTTON = 1;
    const int PREV_LEVELS_BUTTON = 2;

    public PigGameButtonScrollH(
        MenuBase _parentMenu,
        string text,
        FontDrawer _fontDrawer,
        ButtonActioner actionerLeftNew,
        ButtonActioner actioner,
        ButtonActioner actionerRightNew,
        int color)
        : base(_parentMenu, text, _fontDrawer, actioner, color)
    {
        buttonActionerLeft = actionerLeftNew;
        buttonActionerRight = actionerRightNew;
        // Init runs again after the base constructor with the default back texture. The side
        // actioners are stored first.
        Init(defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color);
    }

    public override void Init(
        solnoroSpriteCollectionData newTexture,
        MenuBase _parentMenu,
        string text,
        FontDrawer _fontDrawer,
        ButtonActioner actioner,
        int color)
    {
        // Padding of 1 grows the hotspot by only 2 in each direction.
        paddingX = 1;
        paddingY = 1;
        // Both timers are readied at once, so the first select or use is not delayed.
        onSelectTimer.readyUp();
        onUsedTimer.readyUp();
        backgroundBoxOver = getBackgroundObjectOverS(newTexture, Color.white);
        backgroundBoxPressed = getBackgroundObjectPressedS(newTexture, Color.white);
        backgroundBox = getBackgroundObjectS(newTexture, Color.white);
        backgroundBoxOff = getBackgroundObjectOffS(newTexture, Color.white);
        setColor(color);

        forceWidth = 0f;
        forceHeight = 0f;
        // Each box is 50 larger than the text in both directions; 120×30 text gives 170×80 boxes.
        backgroundBoxOver.setSize(fontDrawer.getWidth() + 50f, fontDrawer.getHeight() + 50f);
        backgroundBoxPressed.setSize(fontDrawer.getWidth() + 50f, fontDrawer.getHeight() + 50f);
        backgroundBox.setSize(fontDrawer.getWidth() + 50f, fontDrawer.getHeight() + 50f);
        backgroundBoxOff.setSize(fontDrawer.getWidth() + 50f, fontDrawer.getHeight() + 50f);
        fontDrawer.SetColor(0.9f, 0.9f, 0.9f);
        hotSpot.width += 2 * paddingX;
        hotSpot.height += 2 * paddingY;
    }

    public override void LoadContent()
    {
        base.LoadContent();

        // Both arrows use the same "up button on" region. Rotations of 90 and 270 turn it
        // sideways, and origin y 1.3 puts the pivot beyond the sprite's own height.
        nextButtonGraphic = new SpriteObj(defaultBackTexture, "up button on");
        // Each arrow is a plain button with an empty label and its own font drawer.
        nextButton = new PigGameButton(parentMenu, string.Empty,
                                    new FontDrawer(PigGameBase.spriteFont),
                                    buttonActionerRight, 0);
        nextButton.buttonGraphic = nextButtonGraphic;
        nextButton.buttonGraphic.angle = 90.0f;
        nextButton.buttonGraphic.origin = (new Vec2(0.5f, 1.3f));
        nextButton.buttonGraphic.Scale(2f);

        prevButtonGraphic = new SpriteObj(defaultBackTexture, "up button on");
        prevButton = new PigGameButton(parentMenu, string.Empty,
                                    new FontDrawer(PigGameBase.spriteFont),
                                    buttonActionerLeft, 0);
        prevButton.buttonGraphic = prevButtonGraphic;
        prevButton.buttonGraphic.angle = 270.0f;
        prevButton.buttonGraphic.origin = (new Vec2(0.5f, 1.3f));
        // The negative x scale mirrors the left arrow horizontally at twice the size.
        prevButton.buttonGraphic.Scale(-2f, 2f);
    }

    public void ConnectButtonsExtra()
    {
        // Passes offsets of 2 × 300 = 600 for the right arrow and 0 for the left arrow to
        // DrawOffset.
        float realDist = 300.0f;
        nextButton.DrawOffset(2.0f * realDist, 0);
        prevButton.DrawOffset(0 * realDist, 0);

        // Slot PREV_LEVELS_BUTTON receives nextButton, and slot NEXT_LEVELS_BUTTON receives
        // prevButton.
        setNextButton(PREV_LEVELS_BUTTON, nextButton);
        setNextButton(NEXT_LEVELS_BUTTON, prevButton);
    }

    /// <summary>
    /// Each call builds new sprites for the normal state from the "skinny" regions of the given
    /// texture. The off, over and pressed builders below differ only by the suffix on each region
    /// name.
    /// </summary>
    public static NinePartSprite getBackgroundObjectS(solnoroSpriteCollectionData newTexture, Color color)
    {
        SpriteObjNew leftSidePart = new SpriteObjNew(newTexture, "skinny left side button");
        SpriteObjNew topPart = new SpriteObjNew(newTexture, "skinny top side button");
        SpriteObjNew rightPart = new SpriteObjNew(newTexture, "skinny right side button");
        SpriteObjNew bottomPart = new SpriteObjNew(newTexture, "skinny bottom side button");
        SpriteObjNew topLeftCorner = new SpriteObjNew(newTexture, "skinny top left button corner");
        SpriteObjNew topRightCorner = new SpriteObjNew(newTexture, "skinny top right button corner");
        SpriteObjNew bottomRightCorner = new SpriteObjNew(newTexture, "skinny bottom right button corner");
        SpriteObjNew bottomLeftCorner = new SpriteObjNew(newTexture, "skinny bottom left button corner");
        SpriteObjNew centerPart = new SpriteObjNew(newTexture, "skinny center");
        return new NinePartSprite(leftSidePart, topPart, rightPart,
                                  bottomPart, topLeftCorner, topRightCorner,
                                  bottomRightCorner, bottomLeftCorner, centerPart);
    }
    public static NinePartSprite getBackgroundObjectOffS(solnoroSpriteCollectionData newTexture, Color color)
    {
        SpriteObjNew leftSidePart = new SpriteObjNew(newTexture, "skinny left side button off");
        SpriteObjNew topPart = new SpriteObjNew(newTexture, "skinny top side button off");
        SpriteObjNew rightPart = new SpriteObjNew(newTexture, "skinny right side button off");
        SpriteObjNew bottomPart = new SpriteObjNew(newTexture, "skinny bottom side button off");
        SpriteObjNew topLeftCorner = new SpriteObjNew(newTexture, "skinny top left button corner off");
        SpriteObjNew topRightCorner = new SpriteObjNew(newTexture, "skinny top right button corner off");
        SpriteObjNew bottomRightCorner = new SpriteObjNew(newTexture, "skinny bottom right button corner off");
        SpriteObjNew bottomLeftCorner = new SpriteObjNew(newTexture, "skinny bottom left button corner off");
        SpriteObjNew centerPart = new SpriteObjNew(newTexture, "skinny center off");
        return new NinePartSprite(leftSidePart, topPart, rightPart,
                                  bottomPart, topLeftCorner, topRightCorner,
                                  bottomRightCorner, bottomLeftCorner, centerPart);
    }
    public static NinePartSprite getBackgroundObjectOverS(solnoroSpriteCollectionData newTexture, Color color)
    {
        SpriteObjNew leftSidePart = new SpriteObjNew(newTexture, "skinny left side button over");
        SpriteObjNew topPart = new SpriteObjNew(newTexture, "skinny top side button over");
        SpriteObjNew rightPart = new SpriteObjNew(newTexture, "skinny right side button over");
        SpriteObjNew bottomPart = new SpriteObjNew(newTexture, "skinny bottom side button over");
        SpriteObjNew topLeftCorner = new SpriteObjNew(newTexture, "skinny top left button corner over");
        SpriteObjNew topRightCorner = new SpriteObjNew(newTexture, "skinny top right button corner over");
        SpriteObjNew bottomRightCorner = new SpriteObjNew(newTexture, "skinny bottom right button corner over");
        SpriteObjNew bottomLeftCorner = new SpriteObjNew(newTexture, "skinny bottom left button corner over");
        SpriteObjNew centerPart = new SpriteObjNew(newTexture, "skinny center over");
        return new NinePartSprite(leftSidePart, topPart, rightPart,
                                  bottomPart, topLeftCorner, topRightCorner,
                                  bottomRightCorner, bottomLeftCorner, centerPart);
    }
    public static NinePartSprite getBackgroundObjectPressedS(solnoroSpriteCollectionData newTexture, Color color)
    {
        SpriteObjNew leftSidePart = new SpriteObjNew(newTexture, "skinny left side button pressed");
        SpriteObjNew topPart = new SpriteObjNew(newTexture, "skinny top side button pressed");
        SpriteObjNew rightPart = new SpriteObjNew(newTexture, "skinny right side button pressed");
        SpriteObjNew bottomPart = new SpriteObjNew(newTexture, "skinny bottom side button pressed");
        SpriteObjNew topLeftCorner = new SpriteObjNew(newTexture, "skinny top left button corner pressed");
        SpriteObjNew topRightCorner = new SpriteObjNew(newTexture, "skinny top right button corner pressed");
        SpriteObjNew bottomRightCorner = new SpriteObjNew(newTexture, "skinny bottom right button corner pressed");
        SpriteObjNew bottomLeftCorner = new SpriteObjNew(newTexture, "skinny bottom left button corner pressed");
        SpriteObjNew centerPart = new SpriteObjNew(newTexture, "skinny center pressed");
        return new NinePartSprite(leftSidePart, topPart, rightPart,
                                  bottomPart, topLeftCorner, topRightCorner,
                                  bottomRightCorner, bottomLeftCorner, centerPart);
    }
}
