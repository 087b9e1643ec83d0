/*
 * A level-select button that owns a pearl icon and a medal icon, both placed at 75% of the game
 * width on the button's row. Both icons update every frame and bob while focused. Only the medal
 * is drawn, tinted black when the button is greyed out.
 */
using UnityEngine;

public sealed class PigGameButtonLevel : PigGameButton
{
    float medalScale = 3.0f;

    MapGoalPearl pearlIcon;
    MapMedalObj medalIcon;

    Color dColor = new Color();

    public PigGameButtonLevel(     
        MenuBase _parentMenu,
        string text,
        FontDrawer _fontDrawer,
        ButtonActioner actioner,
        int color)
        : base(_parentMenu, text, _fontDrawer, actioner, color)
    {
        pearlIcon = MapGoalPearl.LaunchObj(DrawPos());
        pearlIcon.SetReady();
        // The pearl starts as not won, at three times its size.
        pearlIcon.pearlWon = false;
        pearlIcon.Scale(medalScale);

        medalIcon = new MapMedalObj();
        medalIcon.LoadContent();
        medalIcon.pos.set(DrawPos().x - 32.0f, DrawPos().y - 32.0f);
        medalIcon.Scale(medalScale);
    }

    public void SetPearlWon(bool value)
    {
        pearlIcon.pearlWon = value;
    }

    public void ClearMedalWon()
    {
        medalIcon.medalWon = -1;
    }

    public void SetMedalWon(int value)
    {
        // Values above the gold constant are capped to it. Lower values, including −1 from
        // ClearMedalWon, pass through.
        if (value > MapMedalObj.ANIMS_MEDAL_GOLD)
        {
            medalIcon.medalWon = MapMedalObj.ANIMS_MEDAL_GOLD;
        }
        else
        {
            medalIcon.medalWon = value;
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        pearlIcon.Update(frameTime);
        medalIcon.Update(frameTime);

        if (hasFocus)
        {
            pearlIcon.UpdateBob(frameTime.GetStep() * 2.0f);
            medalIcon.UpdateBob(frameTime.GetStep() * 2.0f);
        }
    }

    public override void Draw()
    {
        base.Draw();
        // Positions are recomputed after base.Draw every frame, so the icons follow drawPos.
        pearlIcon.pos.set((CalnoLioBase.GameWidth * 0.75f),
                          drawPos.y + getHeight() * 0.5f - 16.0f);
        medalIcon.pos.set((CalnoLioBase.GameWidth * 0.75f),
                          drawPos.y + getHeight() * 0.5f - 16.0f);

        float greyVal = 1.0f;
        if (greyedOut)
        {
            greyVal = 0f;
        }

        dColor = new Color(greyVal, greyVal, greyVal, 1.0f);
        medalIcon.SetColor(dColor);
        medalIcon.DrawMedal();
    }
}
