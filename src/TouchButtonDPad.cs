/*
 * A whole-screen virtual stick, bound to touch pointer 0, that anchors where the touch lands and
 * turns the cursor's offset from that anchor into a facing direction. UpdateCursorPosition sets
 * the anchor (drawOffset) on first contact and drags it after the cursor once the cursor strays
 * past touchMinMoveDist. onSelect then clamps the thumb position to touchMaxMoveDist and aims the
 * arrow and the dotted line. On desktop with touch-style d-pad controls, the mouse feeds the
 * cursor each frame, and every Update copies the cursor to the parent pad. Draw, only while
 * focused and gameplay runs, shows the thumb sprites and a player-coloured dotted line between the
 * pad and the player's position mapped into the dead-zone box.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Networking;
using Pig;
public sealed class TouchButtonDPad : ButtonSprite
{
    protected SpriteObj buttonExtraSprite;
    protected SpriteObj dpadExtraSprite;
    protected SpriteObj arrowExtraSprite;

    TouchGamePad parentPad;

    /// <summary>
    /// Offsets shorter than touchMinMoveDist count as a still touch. Beyond touchMaxMoveDist, the
    /// thumb sprite is pinned at that distance from the anchor.
    /// </summary>
    static float touchMinMoveDist = 30;
    static float touchMaxMoveDist = 200;
    static float touchBuffer;
    /// <summary>
    /// Half of touchBuffer, set in LoadContent. UpdateCursorPosition uses it as extra slack when
    /// dragging the anchor.
    /// </summary>
    static float touchBufferMiddle;

    static float arrowOffsetMagStill = 20f;
    static float arrowOffsetMagMoving = 20f;

    /// <summary>
    /// Chooses between drawing the arrow sprite and drawing the button and dpad sprites.
    /// </summary>
    bool arrowMode = false;

    DottedLine dottedLine;

    /// <summary>
    /// True while the touch is farther than touchMinMoveDist from the anchor. Draw uses it to pick
    /// the larger, more opaque arrow.
    /// </summary>
    bool doubleArrow = false;

    /// <summary>
    /// Thumb position: the cursor itself, or the anchor plus a 200-unit offset when the cursor is
    /// farther out.
    /// </summary>
    Vec2 extraPos = new Vec2(0);
    float arrowOffsetMag;

    /// <summary>
    /// Dotted-line colour for player indices 0 to 3, looked up by parentPad.playerIndex.
    /// </summary>
    Color[] lineColors = new Color[]{
        Color.magenta,
        Color.yellow,
        Color.green,
        Color.white
    };

    /// <summary>
    /// Start of the dotted line near the thumb. Update recomputes it, and Draw uses it as the
    /// line's far end.
    /// </summary>
    Vec2 startLinePos = new Vec2(0);
    Vec2 lastAxisMove = new Vec2(0);

    public TouchButtonDPad(TouchGamePad _parentPad, ButtonActioner actioner, int color)
        : base(null, actioner, color)
    {
        parentPad = _parentPad;

        allScreen = true;
        preferredTouchPointer = 0;
        //use the pad's touch
        useInputHandler = false;
    }

    /// <summary>
    /// The sprites and the dotted line are built only when boxTexture is still null. The arrow's
    /// 0.35 horizontal origin makes it pivot off-centre.
    /// </summary>
    public override void LoadContent()
    {
        //Our padding was 5, 5 originally after the amend, we need higher padding to simulate a higher touch area
        paddingX = paddingY = 25;
        //it could be useful to let only the first button establish the touchBuffer

        if (boxTexture == null)
        {
            boxTexture = GLTexture.GetSpriteCollection("data/playeranims.png");
            backgroundBox = new SpriteObj(boxTexture, "ButtonBackground");
            backgroundBox.scale.set(2f);

            dpadExtraSprite = new SpriteObj(boxTexture, "ButtonBackground");
            dpadExtraSprite.scale.set(2f);
            dpadExtraSprite.origin.set(0.5f, 0.5f);

            buttonExtraSprite = new SpriteObj(boxTexture, "ButtonExtra");
            buttonExtraSprite.scale.set(2f);
            buttonExtraSprite.origin.set(0.5f, 0.5f);

            arrowExtraSprite = new SpriteObj(boxTexture, "ArrowExtra");
            arrowExtraSprite.scale.set(2f);
            arrowExtraSprite.origin.set(0.35f, 0.5f);

            touchBufferMiddle = touchBuffer * .5f;

            InitDottedLine();
        }

        base.LoadContent();
    }

    /// <summary>
    /// Relaunches the dotted line whenever it is missing or has been deleted, so it can be called
    /// at any time.
    /// </summary>
    public void InitDottedLine()
    {
        if (dottedLine == null || dottedLine.Deleted())
        {
            //use cursor position to avoid 0f
            dottedLine = DottedLine.Launch(MidGame.staticMidGame, null, cursor.pos,
                1.0f, 1.0f, -1.0f, 255, 255, 255, 255);
            dottedLine.scale.set(2);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        // On desktop the mouse stands in for touch: each frame the cursor moves to the mouse and
        // runs through the same enter and anchor logic as a touch.
        if (MidGame.IsDesktopPC() && MidGame.staticMidGame.dpadTouchControls)
        {
            int newMouseX = (int)InputUpdater.getX();
            int newMouseY = (int)MidGame.GetInputY();
            cursor.SetPos(newMouseX, newMouseY);
            bool oldHasFocus = hasFocus;
            onCursorEnter();
            UpdateCursorPosition(oldHasFocus);
        }



        base.Update(frameTime);

        //set the pad's values
        parentPad.cursor.pos.x = cursor.pos.x;
        parentPad.cursor.pos.y = cursor.pos.y;

        if (hasFocus)
        {
            // Focused frames call onSelect directly to recompute the direction and thumb position,
            // and they enlarge the thumb sprites from 2 to 7.
            updatePosition();
            onSelect();
            dpadExtraSprite.scale.set(7f);
            arrowExtraSprite.scale.set(7f);
        }
        else
        {
            updatePosition();

            dpadExtraSprite.scale.set(2f);
            arrowExtraSprite.scale.set(2f);
        }

        backgroundBox.Alpha(.4f);
        // Outside arrow mode, the dpad sprite follows the thumb and the button sprite sits at the
        // anchor, drawPos.
        if (!arrowMode)
        {
            dpadExtraSprite.Alpha(.4f);
            dpadExtraSprite.pos.set(extraPos);

            buttonExtraSprite.Alpha(1f);
            buttonExtraSprite.pos.set(drawPos);
        }
        else
        {
            arrowExtraSprite.pos.set(extraPos);
        }

        //Dotted thing stuffs
        dottedLine.Update(frameTime);
        // Places the line start at extraPos plus a local offset of (-width/2 + 50, -height/2)
        // rotated by the line's angle. This keeps it attached to the thumb as the aim turns.
        PigGameObj.scrapVec2.set(-dottedLine.getWidth() * .5f + 50, -dottedLine.getHeight() * .5f);
        MathHelp.RotateVector(PigGameObj.scrapVec2, MathHelp.toRadians(dottedLine.angle));
        startLinePos.set(extraPos.x + PigGameObj.scrapVec2.x, extraPos.y + PigGameObj.scrapVec2.y);
        dottedLine.pos.set(startLinePos);
        dottedLine.Alpha(.4f);
    }

    public override void Draw()
    {
        if (hasFocus && MidGame.drawTouchPads && MidGame.staticMidGame.LevelGameplayRunning())
        {
            int tmpDeadZoneBorder = MidGame.deadZoneBorder;
            // The vertical border is the horizontal one scaled by the aspect ratio: a border of
            // 100 on a 1000 by 500 screen gives 50.
            int tmpDeadZoneBorderY = (int)(tmpDeadZoneBorder * ((float)CalnoLioBase.GameHeight / (float)CalnoLioBase.GameWidth));

            //What percent of game size is border
            float borderPercentW = CalnoLioBase.GameWidth - 2 * tmpDeadZoneBorder;
            // Fraction of each axis left inside the border, for example (1000 - 200) / 1000 = 0.8.
            borderPercentW /= CalnoLioBase.GameWidth;
            float borderPercentH = CalnoLioBase.GameHeight - 2 * tmpDeadZoneBorderY;
            borderPercentH /= CalnoLioBase.GameHeight;

            PigGameObj.scrapVec1.set(MidGame.staticMidGame.playerList[parentPad.playerIndex].pos);
            //What position is it on the screen? (in Pixels)
            PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);

            //Start at the center of the screen
            PigGameObj.scrapVec2.x -= CalnoLioBase.GameWidth * .5f;
            PigGameObj.scrapVec2.y -= CalnoLioBase.GameHeight * .5f;

            //Shrink the display to lie within the confines of our box
            PigGameObj.scrapVec2.x *= borderPercentW;
            PigGameObj.scrapVec2.y *= borderPercentH;

            // Maps the player's world position into the screen box inside the dead-zone border.
            // For example, with width 1000 and border 100, x 1000 maps to 500*0.8 + 500 =
            // 900.
            PigGameObj.scrapVec1.x = PigGameObj.scrapVec2.x + CalnoLioBase.GameWidth * .5f;
            PigGameObj.scrapVec1.y = PigGameObj.scrapVec2.y + CalnoLioBase.GameHeight * .5f;

            PigGameObj.scrapVec2.set(PigGameObj.scrapVec1);
            // scrapVec1 becomes the vector from the line start to the mapped player, while
            // scrapVec2 keeps the mapped player position as the first segment's spot.
            PigGameObj.scrapVec1.subtract(startLinePos);
            float between = PigGameObj.scrapVec1.length();
            if (!PigGameObj.scrapVec1.isZero())
            {
                dottedLine.pos.set(PigGameObj.scrapVec2);

                // The segment count is the distance divided by one segment's width, and the loop
                // draws one more. For example, 100 units with width 16 gives 6, so 7 segments are
                // drawn, each stepped from the player back toward the thumb.
                int lineNumber = (int)(between / dottedLine.getWidth());
                PigGameObj.scrapVec1.normalize();
                PigGameObj.scrapVec1.multiply(dottedLine.getWidth());
                // Overrides the angle onSelect set, so the segments face along the actual
                // pad-to-player line.
                dottedLine.angle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));
                dottedLine.SetColor(lineColors[parentPad.playerIndex]);
                //Now we start drawing

                for (int i = 0; i < lineNumber + 1; i++)
                { //+1 to make sure we're from a drawn position
                    dottedLine.Draw();
                    dottedLine.pos.subtract(PigGameObj.scrapVec1);
                }
            }

            if (arrowMode)
            {
                if (hasFocus)
                {
                    arrowExtraSprite.BlendMode(0);//blend here
                    // A moving touch gets a larger, brighter arrow anchored at 0.35; a near-still
                    // touch gets a smaller, centred one.
                    if (doubleArrow)
                    {
                        arrowExtraSprite.Scale(8.0f);
                        arrowExtraSprite.origin.set(0.35f, 0.5f);
                        arrowExtraSprite.Alpha(.52f);
                    }
                    else
                    {
                        arrowExtraSprite.Scale(7.0f);
                        arrowExtraSprite.origin.set(0.5f, 0.5f);
                        arrowExtraSprite.Alpha(.4f);
                    }
                    arrowExtraSprite.Draw();
                }
            }
            else
            {
                if (hasFocus)
                {
                    buttonExtraSprite.Draw();
                    //Draw dpadExtraSprite
                    dpadExtraSprite.Draw();
                }
            }
        }
    }

    /// <summary>
    /// Direction and thumb position are computed only when directMoveControls is set. The method
    /// returns true in every case.
    /// </summary>
    public override bool onSelect()
    {
        //Also Does the player use directionalInput?
        if (!MidGame.staticMidGame.directMoveControls)
        {
            if (MidGame.staticMidGame.LevelGameplayRunning())
            {
            }
        }
        else
        {
            float posX = cursor.pos.x;
            float posY = cursor.pos.y;

            //Now that we know where we are touching we can convert this to magnitude and direction
            float moveX = (posX - drawPos.x);
            float moveY = (posY - drawPos.y);

            PigGameObj.scrapVec1.x = moveX;
            PigGameObj.scrapVec1.y = moveY;

            extraPos.set(posX, posY);

            arrowOffsetMag = arrowOffsetMagMoving;
            doubleArrow = true;

            if (!PigGameObj.scrapVec1.isZero())
            {
                float moveTemp = PigGameObj.scrapVec1.length();

                // Example: anchor (100,100) and cursor (400,500) give an offset of length 500,
                // above 200, so extraPos becomes (100,100) + (120,160) = (220,260).
                if (moveTemp > touchMaxMoveDist)
                {
                    PigGameObj.scrapVec1.normalize();
                    PigGameObj.scrapVec1.multiply(touchMaxMoveDist);

                    extraPos.set(drawPos);
                    extraPos.add(PigGameObj.scrapVec1);
                }

                // Both branches normalise, so the arrow angle is the same either way. Only
                // doubleArrow and the still-touch scaling by Player.stickMagRotateThresholdUse
                // differ.
                if (moveTemp > touchMinMoveDist)
                {
                    PigGameObj.scrapVec1.normalize();
                }
                else
                {
                    PigGameObj.scrapVec1.normalize();
                    PigGameObj.scrapVec1.multiply(Player.stickMagRotateThresholdUse);
                    arrowOffsetMag = arrowOffsetMagStill;
                    doubleArrow = false;
                }

                arrowExtraSprite.angle = MathHelp.toDegrees(MathHelp.VectorToAng(PigGameObj.scrapVec1));

            }
            else
            {
                // A zero offset has no direction, so the arrow copies the player's current angle.
                doubleArrow = false;
                arrowExtraSprite.angle = MidGame.staticMidGame.playerList[parentPad.playerIndex].angle;
            }

            // The dotted line's angle follows the arrow, and Update uses it to place the line
            // start.
            dottedLine.angle = arrowExtraSprite.angle;
        }

        return true;
    }

    //Do this to maintain a drawOffset
    private void UpdateCursorPosition(bool oldHasFocus)
    {
        // On first contact the anchor jumps to the cursor. While the touch is held and the cursor
        // is farther than touchMinMoveDist + touchBuffer, the anchor is pulled along until it sits
        // touchMinMoveDist + touchBufferMiddle behind. With touchBuffer 0 and the cursor 50 away,
        // the anchor moves 20 and ends 30 away.
        if (!oldHasFocus)
        {
            drawOffset.set(cursor.pos);
            updatePosition();
        }
        else
        {
            //Use a the touchBuffer to determine if the touch has moved far enough
            PigGameObj.scrapVec1.set(cursor.pos);
            PigGameObj.scrapVec1.subtract(drawOffset);
            float moveTemp = PigGameObj.scrapVec1.length();
            if (moveTemp > touchMinMoveDist + touchBuffer)
            {
                PigGameObj.scrapVec1.normalize();
                PigGameObj.scrapVec1.multiply(moveTemp - touchMinMoveDist - touchBufferMiddle);
                //Now we add this to our currentPos
                drawOffset.add(PigGameObj.scrapVec1);
                updatePosition();
            }
        }
    }

    public override void onCursorEnter()
    {
        // Focus is sampled before base.onCursorEnter changes it, which lets UpdateCursorPosition
        // tell a new touch from a held one.
        bool oldHasFocus = hasFocus;

        base.onCursorEnter();
        UpdateCursorPosition(oldHasFocus);
    }

    public override void onCursorExit()
    {
        base.onCursorExit();
    }
}
