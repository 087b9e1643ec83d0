/*
 * A list button that shows a medal icon beside its base button, drawn through the icon's pearl
 * drawing. The icon is created once. Each Draw places it either at a forced point or at 80% of the
 * game width on the button's row, and renders it after the base button. When the button is greyed
 * out, the icon is tinted black at full alpha.
 */
using UnityEngine;

public sealed class PigGameButtonGameFile : PigGameButton
{
    float medalScale = 2.0f;

    MapMedalObj medalIcon;
    Color dColor = new Color();

    public bool forceMedalPos;
    public Vec2 forcedPos = new Vec2(0.0f);

    public PigGameButtonGameFile(
        MenuBase _parentMenu,
        string text,
        FontDrawer _fontDrawer,
        ButtonActioner actioner,
        int color)
        : base(_parentMenu, text, _fontDrawer, actioner, color)
    {
        medalIcon = new MapMedalObj();
        medalIcon.LoadContent();
        medalIcon.pos.set(DrawPos().x - 32.0f, DrawPos().y - 32.0f);
        medalIcon.Scale(medalScale);
    }

    public void ClearWon()
    {
        // Resets the icon to the no-medal value −1, hides the pearl and drops any forced position.
        medalIcon.showPearl = false;
        medalIcon.medalWon = -1;
        forceMedalPos = false;
    }

    public void SetMedalWon(int value)
    {
        // Values above 2 are capped at 2; lower values, including negatives, pass through
        // unchanged.
        if (value > 2)
        {
            medalIcon.medalWon = 2;
        }
        else
        {
            medalIcon.medalWon = value;
        }
    }

    public void SetPearl(bool newValue)
    {
        medalIcon.showPearl = newValue;
        // Hiding the pearl also cancels a forced position; showing it leaves the position mode
        // unchanged.
        if (!newValue)
        {
            forceMedalPos = newValue;
        }
    }
    public bool GetPearl()
    {
        return medalIcon.showPearl;
    }

    public void ForceMedalPos(float newForcedPosX, float newForcedPosY)
    {
        // The forced point wins in Draw until ClearWon or SetPearl(false) clears it.
        forceMedalPos = true;
        forcedPos.set(newForcedPosX, newForcedPosY);
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        medalIcon.Update(frameTime);

        if (hasFocus)
        {
            // The icon bobs only while focused, at twice the frame step.
            medalIcon.UpdateBob(frameTime.GetStep() * 2.0f);
        }
    }

    public override void Draw()
    {
        base.Draw();
        if (forceMedalPos)
        {
            medalIcon.pos.set(forcedPos);
        }
        else
        {
            medalIcon.pos.set(
                (CalnoLioBase.GameWidth * 0.8f),
                drawPos.y + getHeight() * 0.5f - 16.0f);
        }

        float greyVal = 1.0f;
        if (greyedOut)
        {
            greyVal = 0f;
        }
        dColor = new Color(greyVal, greyVal, greyVal, 1.0f);

        medalIcon.SetColor(dColor);
        medalIcon.DrawPearl();
    }
}
