/*
 * Draws a row of hearts over a damaged player and animates the last heart through fixed phases
 * driven by one progress value. UpdateHeartFromTimer maps progress from 0 to 1 onto seven phase
 * constants. In each phase it updates the fade alpha, the black fade and the vertical offset, then
 * writes them into two colors. DrawFromPlayer later reads those colors and the offset to place and
 * tint each heart. Reset returns the object to the off phase, and GetActive reports any phase
 * other than off.
 */
using UnityEngine;

/// <summary>
/// @brief Heart that appears when donkey is at low health
/// </summary>
public sealed class PigHeart : PigGameObj
{
    /// <summary>
    /// STATE_OFF
    /// </summary>
    public const int STATE_OFF = 0;
    /// <summary>
    /// STATE_START
    /// </summary>
    public const int STATE_START = 1;
    /// <summary>
    /// STATE_BLACKEN
    /// </summary>
    public const int STATE_BLACKEN = 2;
    /// <summary>
    /// STATE_BLACK_HOLD
    /// </summary>
    public const int STATE_BLACK_HOLD = 3;
    /// <summary>
    /// STATE_BLACK_SINK
    /// </summary>
    public const int STATE_BLACK_SINK = 4;
    /// <summary>
    /// STATE_REST_HOLD
    /// </summary>
    public const int STATE_REST_HOLD = 5;
    /// <summary>
    /// STATE_REST_SINK
    /// </summary>
    public const int STATE_REST_SINK = 6;

    /// <summary>
    /// Smallest vertical offset above the player; the animated offset rises from here by up to
    /// BASE_Y_OFF, to 80 in total.
    /// </summary>
    private static float BASE_Y_START_OFF = 32;
    private static float BASE_Y_OFF = 48;
    /// <summary>
    /// Horizontal spacing between neighbouring hearts in the row.
    /// </summary>
    private static float BASE_X_OFF = 64;

    private SpriteObj heartEmpty;
    private SpriteObj heartFull;
    /// <summary>
    /// Number of hearts in the row; only the last one gets the black tint and the sink animation.
    /// </summary>
    private int heartsToDraw;
    private int damagePhase;
    private float fadeAlpha;
    /// <summary>
    /// Animated vertical distance from the player, ranging from 32 to 80 while progress runs from 0
    /// to 1.
    /// </summary>
    private float yOff;
    private float xOff;
    /// <summary>
    /// Grey level of the last heart: 1 is white and 0 is black.
    /// </summary>
    private float fadeBlack = 1;
    /// <summary>
    /// baseHeartColor
    /// </summary>
    public Color baseHeartColor = new Color(1, 1, 1, 1);
    /// <summary>
    /// blackHeartColor
    /// </summary>
    public Color blackHeartColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// LoadContent
    /// </summary>
    public override void LoadContent()
    {
        base.LoadContent();
        this.heartEmpty = new SpriteObj("data/playeranims.png", "heart empty");
        this.heartEmpty.origin.set(0.5f);
        this.heartFull = new SpriteObj("data/playeranims.png", "heart full");
        this.heartFull.origin.set(0.5f);
    }

    /// <summary>
    /// UpdateHeartFromTimer
    /// </summary>
    /// <param name="passedPerc">passed Percentage</param>
    public void UpdateHeartFromTimer(float passedPerc)
    {
        // Rising fade-in: alpha = 4p and yOff = 32 + 192p. For example, p = 0.1 gives alpha 0.4
        // and yOff 51.2. At the boundary p = 0.1875 these reach 0.75 and 68, and the next phase
        // snaps them to 1 and 80.
        if (passedPerc <= 0.1875f)
        {
            this.SetDamagePhase(STATE_START);
            fadeAlpha = 4f * passedPerc;
            yOff = PigHeart.BASE_Y_START_OFF + BASE_Y_OFF * 4f * passedPerc;
            baseHeartColor = SetHeartColor(1, fadeAlpha, baseHeartColor);
            // The black heart copies the base color, so the last heart fades in white like the
            // others.
            blackHeartColor = CopyColor(baseHeartColor, blackHeartColor);
        }
        else if (passedPerc > 0.1875f 
            && passedPerc <= 0.375f)
        {
            this.SetDamagePhase(STATE_BLACKEN);
            if (fadeAlpha != 1)
            {
                fadeAlpha = 1;
                yOff = PigHeart.BASE_Y_START_OFF + PigHeart.BASE_Y_OFF;
            }
            // Grey level = 1 − 4(p − 0.25). This gives 1.25 at p = 0.1875, 1 at p = 0.25 and 0.5
            // at p = 0.375. For example, p = 0.3 gives 0.8.
            fadeBlack = 1f - 4f * (passedPerc - 0.25f);
            baseHeartColor = SetHeartColor(1, 1, baseHeartColor);
            blackHeartColor = SetHeartColor(fadeBlack, 1, blackHeartColor);
        }
        else if (passedPerc > 0.375f 
            && passedPerc <= 0.5f)
        {
            this.SetDamagePhase(STATE_BLACK_HOLD);
            if (fadeBlack != 0)
            {
                // Snaps to fully black, because the previous phase ends at a grey of 0.5 instead
                // of 0.
                fadeBlack = 0;
            }
            baseHeartColor = SetHeartColor(1,1, baseHeartColor);
            // Keeps the alpha left by the earlier phases, which is 1 if BLACKEN ran.
            blackHeartColor = SetHeartColor(fadeBlack, fadeAlpha, blackHeartColor);
        }
        else if (passedPerc > 0.5f 
            && passedPerc <= 0.6875f)
        {
            this.SetDamagePhase(STATE_BLACK_SINK);
            // alpha = 1 − 4(p − 0.5) and the offset shrinks by the same factor. At p = 0.6 the
            // factor is 0.6, so alpha is 0.6 and yOff is 32 + 28.8 = 60.8. At p = 0.6875 it ends
            // at alpha 0.25 and yOff 44.
            fadeAlpha = 1f - 4f * (passedPerc - 0.5f);
            yOff = PigHeart.BASE_Y_START_OFF + PigHeart.BASE_Y_OFF * (1f - 4 * (passedPerc - 0.5f));
            baseHeartColor = SetHeartColor(1, 1, baseHeartColor);
            blackHeartColor = SetHeartColor(fadeBlack, fadeAlpha, blackHeartColor);
        }
        else if (passedPerc > 0.6875f 
            && passedPerc <= 0.8125f)
        {
            this.SetDamagePhase(STATE_REST_HOLD);
            if (fadeAlpha != 1)
            {
                fadeAlpha = 1;
                yOff = PigHeart.BASE_Y_START_OFF + PigHeart.BASE_Y_OFF;
            }
            baseHeartColor = SetHeartColor(1, fadeAlpha, baseHeartColor);
            // From here on the last heart is fully transparent; the remaining hearts reset to full
            // alpha at height 80.
            blackHeartColor = SetHeartColor(0, 0, blackHeartColor);
        }
        else if (passedPerc > 0.8125f)
        {
            this.SetDamagePhase(STATE_REST_SINK);
            // alpha = 1 − 4(p − 0.75): 0.75 at p = 0.8125 and 0 at p = 1, while yOff falls from 68
            // to 32.
            fadeAlpha = 1f - 4f * (passedPerc - 0.75f);
            yOff = PigHeart.BASE_Y_START_OFF + PigHeart.BASE_Y_OFF * (1f- 4 * (passedPerc - 0.75f));
            baseHeartColor = SetHeartColor(1, fadeAlpha, baseHeartColor);
            blackHeartColor = SetHeartColor(0, 0, blackHeartColor);
        }
    }

    /// <summary>
    /// Reset
    /// </summary>
    public void Reset()
    {
        // Collision is switched off even when the phase is already off. The fade fields are
        // restored only when leaving an active phase.
        this.collOn = false;
        if (this.damagePhase != STATE_OFF)
        {
            SetDamagePhase(STATE_OFF);
            fadeBlack = 1;
            fadeAlpha = 0.0f;
            yOff = 0;
            xOff = 0;
        }
    }

    /// <summary>
    /// CopyColor
    /// </summary>
    /// <param name="colorToSample">color To Sample</param>
    /// <param name="colorToReplace">color To Replace</param>
    /// <returns>new color</returns>
    public static Color CopyColor(Color colorToSample, Color colorToReplace)
    {
        // The arguments are passed in r, b, g order to match the R, B, G parameter order, so each
        // channel lands in its own slot. UnityEngine.Color is a struct, so callers must assign the
        // returned value.
        return SetHeartColor(colorToSample.r,
                        colorToSample.b,
                        colorToSample.g,
                        colorToSample.a,
                        colorToReplace);
    }

    /// <summary>
    /// SetHeartColor
    /// </summary>
    /// <param name="passRGB">RBG color</param>
    /// <param name="passA">alpha</param>
    /// <param name="colorToReplace">color To Replace</param>
    /// <returns>new color</returns>
    public static Color SetHeartColor(float passRGB, float passA, Color colorToReplace)
    {
        return SetHeartColor(passRGB,
                        passRGB,
                        passRGB,
                        passA,
                        colorToReplace);
    }

    /// <summary>
    /// SetHeartColor
    /// </summary>
    /// <param name="passR">red</param>
    /// <param name="passB">blue</param>
    /// <param name="passG">green</param>
    /// <param name="passA">alpha</param>
    /// <param name="colorToReplace">color To Replace</param>
    /// <returns>new color</returns>
    public static Color SetHeartColor(float passR, float passB, float passG, float passA, Color colorToReplace)
    {
        // The parameter is a copy of the caller's struct, so only the returned value carries these
        // writes.
        colorToReplace.r = passR;
        colorToReplace.g = passG;
        colorToReplace.b = passB;
        colorToReplace.a = passA;
        return colorToReplace;
    }

    /// <summary>
    /// SetFadeBlack
    /// </summary>
    /// <param name="passedBlack">passed Black value being modified</param>
    public void SetFadeBlack(float passedBlack)
    {
        this.fadeBlack = passedBlack;
    }

    /// <summary>
    /// SetFadeAlpha
    /// </summary>
    /// <param name="passedAlpha">alpha</param>
    public void SetFadeAlpha(float passedAlpha)
    {
        this.fadeAlpha = passedAlpha;
    }

    /// <summary>
    /// SetYOff
    /// </summary>
    /// <param name="passedYOff">Y Offset</param>
    public void SetYOff(float passedYOff)
    {
        this.yOff = passedYOff;
    }

    /// <summary>
    /// SetXOff
    /// </summary>
    /// <param name="passedXOff">X Offset</param>
    public void SetXOff(float passedXOff)
    {
        this.xOff = passedXOff;
    }
/// <summary>
/// SetHeartsToDraw
/// </summary>
/// <param name="passedHealth">passed health</param>
    public void SetHeartsToDraw(int passedHealth)
    {
        this.heartsToDraw = passedHealth;
    }
/// <summary>
/// SetDamagePhase
/// </summary>
/// <param name="newPhase">new phase</param>
    public void SetDamagePhase(int newPhase)
    {
        if (this.damagePhase != newPhase)
        {
            this.damagePhase = newPhase;
        }
    }

    /// <summary>
    /// GetDamagePhase
    /// </summary>
    /// <returns>damage phase</returns>
    public int GetDamagePhase()
    {
        return this.damagePhase;
    }

    /// <summary>
    /// GetActive
    /// </summary>
    /// <returns>active value</returns>
    public bool GetActive()
    {
        // True for every phase from STATE_START to STATE_REST_SINK.
        return !(this.damagePhase == STATE_OFF);
    }

    /// <summary>
    /// DrawFromPlayer
    /// </summary>
    /// <param name="ownerPlayerPos">Position of player that is damaged</param>
    public void DrawFromPlayer(Vec2 ownerPlayerPos)
    {
        // Only these two phases move the whole row with the animated offset. The others hold it at
        // the full 80 above, and BLACK_SINK moves only the last heart.
        if (this.damagePhase == STATE_START || this.damagePhase == STATE_REST_SINK)
        {
            this.pos.set(ownerPlayerPos.x, ownerPlayerPos.y - this.yOff);
        }
        else
        {
            this.pos.set(ownerPlayerPos.x, ownerPlayerPos.y - (PigHeart.BASE_Y_START_OFF + PigHeart.BASE_Y_OFF));
        }

        // Integer half of the count centres odd rows. For example, 3 hearts sit at −64, 0 and +64
        // from the player. An even count such as 4 gives −128, −64, 0 and +64.
        int heartOffset = this.heartsToDraw / 2;
        for (int i = 0; i < this.heartsToDraw; i++)
        {
            this.pos.x = ownerPlayerPos.x + PigHeart.BASE_X_OFF * (i - heartOffset);
            // Every heart except the last is drawn with the base color.
            if (i < (this.heartsToDraw - 1))
            {
                this.heartFull.color = CopyColor(this.baseHeartColor, this.heartFull.color);
                this.heartFull.Scale(2f);
                this.heartFull.pos.set(this.pos);
                this.heartFull.Draw();
            }
            else if (this.damagePhase != STATE_REST_SINK)
            {
                if (this.damagePhase == STATE_BLACK_SINK)
                {
                    // Only the last heart sinks here; the others stay at the fixed height set
                    // above.
                    this.pos.y = ownerPlayerPos.y - this.yOff;
                }
                this.heartFull.color.r = this.blackHeartColor.r;
                this.heartFull.color.g = this.blackHeartColor.g;
                this.heartFull.color.b = this.blackHeartColor.b;
                this.heartFull.color.a = this.blackHeartColor.a;

                this.heartFull.Scale(2f);
                this.heartFull.pos.set(this.pos);
                this.heartFull.Draw();
            }
        }
    }

    /// <summary>
    /// EditorDraw
    /// </summary>
    public override void EditorDraw()
    {
    }
}
