/*
 * Adds a vertical scroll bar to the menu, showing a window of buttonScrollViewSize buttons from
 * buttonScrollList, positioned by a fractional buttonScrollCurrentIndex. Arrow keys, the stick,
 * the mouse wheel, dragging the slider button and holding the mouse beside the slider all change
 * that index, and each change goes through UpdateScrollButtonActive to mark which listed buttons
 * are active. DrawScrollParts places the slider button from the index and records where it drew
 * it, and the wheel and mouse-hold paths start from that recorded position. Subclasses must create
 * the arrow, slider, slider back and quit buttons and set the index range before drawing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PigMenuScrollBar : PigMenu
{
    //slider stuff
    protected float sliderOfsX = GameUI.EditorScrollSliderOffsetX;
    /// <summary>
    /// Top of the slider track; it has no initial value here, so subclasses set it.
    /// </summary>
    protected float sliderTopY;
    protected float sliderBotY = GameUI.EditorScrollSliderStopY;
    protected float quitY = GameUI.EditorScrollQuitY;

    protected PigGameButton quitButton;
    protected float quitButtonX = 700;

    protected PigGameButton upButton;
    protected SpriteObj upButtonGraphic;
    protected PigGameButton downButton;
    protected SpriteObj downButtonGraphic;

    /// <summary>
    /// Slider button position from the last draw; scrolled and UpdateScrollButtonMouse start from
    /// it.
    /// </summary>
    protected float sliderButtonLastX = 0;
    protected float sliderButtonLastY = 0;
    protected PigGameButton sliderButton;
    protected NinePartSprite sliderBack;
    protected SpriteObj sliderButtonGraphic;
    //slider stuff

    //scroll buttons stuff
    protected int buttonScrollStartIndex = 0;
    /// <summary>
    /// Bounds for the index. The slider maps its track onto 0 through end - start -
    /// scrollButtonSize, while ScrollButtons stops at end - buttonScrollViewSize + 1.
    /// </summary>
    protected int buttonScrollEndIndex = 0;
    protected int buttonScrollViewSize = 4;
    protected int scrollButtonSize = 3;
    /// <summary>
    /// Fractional, so dragging moves it smoothly; UpdateScrollButtonActive compares it with whole
    /// list positions.
    /// </summary>
    protected float buttonScrollCurrentIndex = 0;

    /// <summary>
    /// Buttons that take part in scrolling, in the order added; a button's position in this list is
    /// what gets compared with buttonScrollCurrentIndex.
    /// </summary>
    protected List<ButtonBase> buttonScrollList = new List<ButtonBase>();
    //scroll buttons stuff

    protected bool scrollBarActive = true;

    /// <summary>
    /// The slider button's offset is the index divided by its range, clamped to 0..1, times the
    /// track length between the arrow borders: with a range of 7, index 3.5 puts it halfway. The
    /// quit button is drawn even when the scroll bar is hidden.
    /// </summary>
    protected void DrawScrollParts()
    {
        if (scrollBarActive)
        {
            sliderBack.Draw();
            upButton.DrawOffset(sliderOfsX, sliderTopY);
            upButton.Draw();
            downButton.DrawOffset(sliderOfsX, sliderBotY);
            downButton.Draw();

            float sliderSize = sliderBotY - sliderTopY - upButton.borderSize - downButton.borderSize;
            float sliderButtonLength = buttonScrollCurrentIndex / (buttonScrollEndIndex - buttonScrollStartIndex - scrollButtonSize);
            if (sliderButtonLength < 0)
            {
                sliderButtonLength = 0f;
            }
            else if (sliderButtonLength > 1)
            {
                sliderButtonLength = 1f;
            }

            sliderButton.DrawOffset(sliderOfsX, (sliderTopY) + upButton.borderSize + (sliderSize * sliderButtonLength));
            sliderButton.Draw();
            sliderButtonLastX = sliderButton.DrawPos().x;
            sliderButtonLastY = sliderButton.DrawPos().y;
        }

        quitButton.Draw();
    }

    static float mouseSpeedSlider = 0.5f;
    static float mouseSliderBufferY = 10;
    static float mouseSliderWidth = 50;

    static float mouseScrollSpeedSlider = 25;

    /// <summary>
    /// Inverse of the mapping in DrawScrollParts: screen y is made relative to the track top,
    /// divided by the track length and clamped. 50 pixels into a 200 pixel track with a range of 7
    /// gives index 1.75.
    /// </summary>
    private void ExtraMoveSlider(float testY)
    {
        testY -= buttonManager.DrawOffset().y;
        testY -= (sliderTopY) + upButton.borderSize;
        float sliderSize = sliderBotY - sliderTopY - upButton.borderSize - downButton.borderSize;
        float sliderButtonLength = testY / (sliderSize);
        if (sliderButtonLength < 0)
        {
            sliderButtonLength = 0f;
        }
        else if (sliderButtonLength > 1)
        {
            sliderButtonLength = 1f;
        }
        buttonScrollCurrentIndex = (buttonScrollEndIndex - buttonScrollStartIndex - scrollButtonSize) * sliderButtonLength;
        UpdateScrollButtonActive();
    }

    /// <summary>
    /// Moves the slider 25 pixels per wheel unit from where it was last drawn, then returns false.
    /// </summary>
    public override bool scrolled(int amount, bool keyboardUsed)
    {
        float testY = sliderButtonLastY;
        testY += amount * mouseScrollSpeedSlider;
        ExtraMoveSlider(testY);

        return false;
    }

    /// <summary>
    /// While the left mouse button is held within 50 pixels of the slider button horizontally and
    /// between the track ends, moves the slider toward the cursor by 0.5 times the frame step. Gaps
    /// of up to 10 pixels cause no move.
    /// </summary>
    private void UpdateScrollButtonMouse()
    {
        if (Input.GetMouseButton(0))
        {
            float testY = MidGame.mouseCursor.pos.y;

            if (Mathf.Abs(MidGame.mouseCursor.pos.x - sliderButtonLastX) < mouseSliderWidth &&
                testY > sliderTopY + buttonManager.DrawOffset().y &&
                testY < sliderBotY + buttonManager.DrawOffset().y)
            {
                testY = sliderButtonLastY;

                float roughStep = MidGame.staticMidGame.menuFrameTime.GetStep();

                if (MidGame.mouseCursor.pos.y - testY < -mouseSliderBufferY)
                {
                    testY -= mouseSpeedSlider * roughStep;
                }
                else if (MidGame.mouseCursor.pos.y - testY > mouseSliderBufferY)
                {
                    testY += mouseSpeedSlider * roughStep;
                }

                ExtraMoveSlider(testY);
            }
        }
    }

    /// <summary>
    /// A listed button is active when its position falls in [index, index + view size): index 1.75
    /// with view size 4 activates positions 2 to 5.
    /// </summary>
    protected virtual void UpdateScrollButtonActive()
    {
        for (int i = 0; i < buttonScrollList.Count; i++)
        {
            ButtonBase testButton = buttonScrollList[i];

            if (i >= buttonScrollCurrentIndex && i < buttonScrollCurrentIndex + buttonScrollViewSize)
            {
                testButton.active = true;
            }
            else
            {
                testButton.active = false;
            }
        }
    }

    /// <summary>
    /// Activates every listed button regardless of the window; the next index change narrows the
    /// window again.
    /// </summary>
    public void UpdateScrollButtonActiveExternalAll()
    {
        for (int i = 0; i < buttonScrollList.Count; i++)
        {
            buttonScrollList[i].active = true;
        }
    }

    public void addButtonScroll(ButtonBase newButton)
    {
        // Registers the button with both the menu and the scroll list, so the order of calls sets
        // each button's scroll position.
        addButton(newButton);
        buttonScrollList.Add(newButton);
    }

    /// <summary>
    /// Steps the index by one, clamps it (end 10 with view size 4 stops it at 7), then refreshes
    /// the active window.
    /// </summary>
    protected virtual void ScrollButtons(bool upDir)
    {
        if (upDir == true)
        {
            upButton.SetOnSelectTimer();
            buttonScrollCurrentIndex -= 1;
            if (buttonScrollCurrentIndex < buttonScrollStartIndex)
            {
                buttonScrollCurrentIndex = buttonScrollStartIndex;
            }
        }
        else
        {
            downButton.SetOnSelectTimer();
            buttonScrollCurrentIndex += 1;
            if (buttonScrollCurrentIndex > buttonScrollEndIndex - buttonScrollViewSize + 1)
            {
                buttonScrollCurrentIndex = buttonScrollEndIndex - buttonScrollViewSize + 1;
            }
        }
        UpdateScrollButtonActive();
    }

    public bool baseKeyDown(KeyCode keycode)
    {
        return base.keyDown(keycode);
    }

    public override bool keyDown(KeyCode keycode)
    {
        // Up and down keys scroll one step unless nothing or the quit button is current; the base
        // keyDown then handles the key as usual.
        if (currentButton != null && currentButton != quitButton)
        {
            if (keycode == KeyCode.UpArrow || keycode == KeyCode.W)
            {
                ButtonBase nextButton = currentButton.getNextButton(3);
                ScrollButtons(true);
            }
            else if (keycode == KeyCode.DownArrow || keycode == KeyCode.S)
            {
                ButtonBase nextButton = currentButton.getNextButton((0));
                ScrollButtons(false);
            }
        }

        return base.keyDown(keycode);
    }

    public bool baseLeftStickUp()
    {
        // Gives direct access to PigMenu's stick movement without this class's scrolling, after
        // setting the arrow's select timer.
        upButton.SetOnSelectTimer();
        return base.LeftStickUp();
    }

    public bool baseLeftStickDown()
    {
        downButton.SetOnSelectTimer();
        return base.LeftStickDown();
    }

    public override bool LeftStickUp()
    {
        bool ret = false;
        // Direction 3 is used for up. If the button above lies outside the window, the list
        // scrolls first so that button becomes active; this scroll is skipped when jz or an
        // inactive button is current. Focus then moves up through NextButtonAny.
        if (currentButton != null && currentButton != jz && currentButton.active == true)
        {
            ButtonBase nextButton = currentButton.getNextButton(3);
            if (nextButton != null && nextButton.active == false)
            {
                ScrollButtons(true);
                ret = true;
            }
        }

        if (currentButton != null)
        {
            ButtonBase nextButton = currentButton.getNextButton(3);
            nextButton = NextButtonAny(nextButton, 3);
            if (nextButton != null)
            {
                setCurrentButtonMoveCursor(nextButton);
                ret = true;
            }
        }

        return ret;
    }

    public override bool LeftStickDown()
    {
        bool ret = false;
        // Mirror of LeftStickUp, using direction 0 for down.
        if (currentButton != null && currentButton != jz && currentButton.active == true)
        {
            ButtonBase nextButton = currentButton.getNextButton(0);
            if (nextButton != null && nextButton.active == false)
            {
                ScrollButtons(false);
                ret = true;
            }
        }

        if (currentButton != null)
        {
            ButtonBase nextButton = currentButton.getNextButton(0);
            nextButton = NextButtonAny(nextButton, 0);
            if (nextButton != null)
            {
                setCurrentButtonMoveCursor(nextButton);
                ret = true;
            }
        }

        return ret;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        // While the slider button is current and held down, maps the cursor y to the index with
        // the same mapping as ExtraMoveSlider.
        if (currentButton != null && currentButton == sliderButton)
        {
            if (sliderButton.touchedDown == true)
            {
                float testY = cursor.Pos().y;
                testY -= buttonManager.DrawOffset().y;
                testY -= (sliderTopY) + upButton.borderSize;
                float sliderSize = sliderBotY - sliderTopY - upButton.borderSize - downButton.borderSize;
                float sliderButtonLength = testY / (sliderSize);
                if (sliderButtonLength < 0)
                {
                    sliderButtonLength = 0f;
                }
                else if (sliderButtonLength > 1)
                {
                    sliderButtonLength = 1f;
                }
                buttonScrollCurrentIndex = (buttonScrollEndIndex - buttonScrollStartIndex - scrollButtonSize) * sliderButtonLength;
                UpdateScrollButtonActive();
            }
        }

        UpdateScrollButtonMouse();
    }
}
