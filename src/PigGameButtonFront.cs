/*
 * Draws a menu button as six layered sprites taken from one menu atlas. Each layer's region name
 * is a shared art prefix plus a fixed suffix. Update keeps every layer at the button's draw
 * position and eases a focus factor toward 1 or 0, which drives the spin of one shine layer and
 * the sway of the other. Draw first paints a dark shadow pass of all layers, offset diagonally,
 * and then draws the coloured layers from back to front, each shifted sideways by its own multiple
 * of a focus wobble. The BOFFSET constants index both the sprite array and the per-layer offset
 * array, so the two must stay in the same order.
 */
using UnityEngine;
using static PigGameObj;

public sealed class PigGameButtonFront : PigGameButton
{
    /// <summary>
    /// Index of each layer in allSprites and buttonOffsets. The constructor fills allSprites in
    /// this same order, so changing one without the other pairs a sprite with the wrong offset.
    /// </summary>
    public static int BOFFSET_BACK = 0;
    public static int BOFFSET_MAIN = 1;
    public static int BOFFSET_NAME = 2;
    public static int BOFFSET_NAME2 = 3;
    public static int BOFFSET_SHINE = 4;
    public static int BOFFSET_SHINE_FRONT = 5;

    private SpriteObj backSprite;
    private SpriteObj mainSprite;
    private SpriteObj nameSprite;
    private SpriteObj nameSprite2;
    private SpriteObj shineSprite;
    private SpriteObj shineFrontSprite;
    /// <summary>
    /// Holds the six layers in BOFFSET order so Draw can loop over them.
    /// </summary>
    private SpriteObj[] allSprites = new SpriteObj[6];

    /// <summary>
    /// Extra per-layer draw offset, looked up by BOFFSET index and added to the shared position in
    /// both draw helpers. All entries start at zero.
    /// </summary>
    public Vec2[] buttonOffsets = new Vec2[]{ 
        new Vec2(0f, 0f),
        new Vec2(0f, 0f),
        new Vec2(0f, 0f),
        new Vec2(0f, 0f),
        new Vec2(0f, 0f),
        new Vec2(0f, 0f)
    };
    /// <summary>
    /// Base shadow displacement. CenterDrawSpriteShadow scales it by focusMod, so the shadow slides
    /// back under the button as focus fades.
    /// </summary>
    private static Vec2 shadowVec = new Vec2(25f);

    /// <summary>
    /// Scratch position passed to the draw helpers. Draw resets it before each group of layers.
    /// </summary>
    private Vec2 buttonVec = new Vec2();

    private float shineAngle;
    private float liveTime;

    /// <summary>
    /// Eased focus amount, moved toward 1 or 0 by focusLerp on each Update call. The step is per
    /// call and not scaled by frame time, so the fade rate follows the frame rate. Starting at 1
    /// means an unfocused button fades its effects out rather than starting at rest.
    /// </summary>
    private float focusMod = 1.0f;
    private float focusLerp = 0.1f;
    /// <summary>
    /// Angle added to the shine per unit of frame step at full focus.
    /// </summary>
    private float shineSpinSpeed = 0.15f;
    
    public PigGameButtonFront(
        string artName, 
        MenuBase _parentMenu,
        string text,
        FontDrawer _fontDrawer, 
        ButtonActioner actioner,
        int color = 0)
        : base(_parentMenu, text, _fontDrawer, actioner, color)
    {
        // All six layers come from the same atlas. Only the suffix after artName differs.
        backSprite = new SpriteObj("data/menuart.png", artName + "_back");
        mainSprite = new SpriteObj("data/menuart.png", artName + "_main");
        nameSprite = new SpriteObj("data/menuart.png", artName + "_name");
        nameSprite2 = new SpriteObj("data/menuart.png", artName + "_name2");
        shineSprite = new SpriteObj("data/menuart.png", artName + "_shine");
        shineFrontSprite = new SpriteObj("data/menuart.png", artName + "_shineFront");
        
        // Fills allSprites in BOFFSET order.
        int i = 0;
        allSprites[i] = backSprite;
        i++;
        allSprites[i] = mainSprite;
        i++;
        allSprites[i] = nameSprite;
        i++;
        allSprites[i] = nameSprite2;
        i++;
        allSprites[i] = shineSprite;
        i++;
        allSprites[i] = shineFrontSprite;
        i++;

        for (int ii = 0; ii < allSprites.Length; ii++)
        {
            // Origin 0.5 makes rotation and scaling of each layer pivot about its middle.
            allSprites[ii].origin.set(0.5f);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        // These copies are overwritten by the draw helpers, which set each layer's position again
        // before drawing it.
        backSprite.pos.set(drawPos);
        mainSprite.pos.set(drawPos);
        nameSprite.pos.set(drawPos);
        nameSprite2.pos.set(drawPos);
        shineSprite.pos.set(drawPos);
        shineFrontSprite.pos.set(drawPos);

        // A greyed-out button is treated as unfocused, so its focus factor fades to 0 and its
        // shine stops moving.
        bool hasFocusVal = hasFocus;
        if (greyedOut)
        {
            hasFocusVal = false;
        }

        if (hasFocusVal)
        {
            focusMod = MathHelp.Lerp(focusMod, 1.0f, focusLerp);
        }
        else
        {
            focusMod = MathHelp.Lerp(focusMod, 0.0f, focusLerp);
        }

        // The spin grows with step and focus. At focusMod 1 and a step of 16, the angle advances
        // 0.15 × 16 = 2.4 per Update; at focusMod 0 it freezes.
        shineAngle += shineSpinSpeed * frameTime.GetStep() * focusMod;
        shineSprite.angle = (shineAngle);

        // liveTime advances 0.001 per step unit, so the front shine sways within ±25 on a sine.
        // The sway shrinks to nothing as focus fades.
        liveTime += 0.001f * (frameTime.GetStep());
        shineFrontSprite.angle = (25f * Mathf.Sin(liveTime) * focusMod);
    }

    /// <summary>
    /// Draws one layer as a black silhouette, scaled to the button graphic's scale times scaleMod.
    /// It sits at usePos plus the layer offset plus shadowVec times shadowMod. Alpha is
    /// shadowAlphaLight times focusMod, so the shadow vanishes at zero focus. The sprite is left
    /// black; CenterDrawSprite resets the colour before the coloured pass.
    /// </summary>
    void CenterDrawSpriteShadow(Vec2 usePos, SpriteObj spobj, int index, float scaleMod,
        float shadowMod)
    {
        spobj.Scale(buttonGraphic.scale.x * scaleMod,
            buttonGraphic.scale.y * scaleMod);

        scrapDrawVec1.set(usePos);
        scrapDrawVec1.add(buttonOffsets[index]);

        spobj.pos.set(scrapDrawVec1);

        spobj.pos.add(shadowMod * shadowVec.x, shadowMod * shadowVec.y);

        spobj.SetColor(0f, 0f, 0f, shadowAlphaLight * focusMod);
        spobj.Draw();
    }

    /// <summary>
    /// Draws one layer in its normal colour at usePos plus its offset, with the same scaling as the
    /// shadow pass. Greyed-out buttons are dimmed to 0.4 in each colour channel but keep full
    /// alpha.
    /// </summary>
    void CenterDrawSprite(Vec2 usePos, SpriteObj spobj, int index, float scaleMod)
    {
     
        spobj.Scale(buttonGraphic.scale.x * scaleMod,
            buttonGraphic.scale.y * scaleMod);

        float greyVal = 1.0f;
        if (greyedOut)
        {
            greyVal = 0.4f;
        }
       
        spobj.SetColor(greyVal, greyVal, greyVal, 1f);

        scrapDrawVec1.set(usePos);
        scrapDrawVec1.add(buttonOffsets[index]);
        spobj.pos.set(scrapDrawVec1);
        spobj.Draw();
    }

    public override void updatePosition()
    {
        base.updatePosition();

        if (hasFocus)
        {
            // While focused, the hotspot is recentred on drawPos and grows to twice the button
            // graphic's size. Example: a 100×40 graphic at (300,200) gives x = 300 − 2×50 = 200, y
            // = 200 − 2×20 = 160, and a size of 200×80.
            hotSpot.setPos((int)drawPos.x, (int)drawPos.y);
            hotSpot.x -= 2 * (int)(buttonGraphic.getSpriteWidth() * 0.5f);
            hotSpot.y -= 2 * (int)(buttonGraphic.getSpriteHeight() * 0.5f);
            hotSpot.width = (int)(2 * buttonGraphic.getSpriteWidth());
            hotSpot.height = (int)(2 * buttonGraphic.getSpriteHeight());
        }
    }

    public override void Draw()
    {
        bool hasFocusVal = hasFocus;
        if (greyedOut)
        {
            hasFocusVal = false;
        }

        // While focused, this is a horizontal wobble of up to 8 units on a slow sine of the state
        // time; otherwise it is 0.
        float focusShake = hasFocusVal ? 8f * Mathf.Sin(currentStateTime * 0.003f) : 0f;
        float focusShakeStatic = hasFocusVal ? -7 : 0f;
        scrapDrawVec2.set(1.2f, 0.2f);
        scrapDrawVec3.set(buttonAnimScale);

        // Shadow pass: every layer is drawn at twice the wobble before any coloured layer, so the
        // coloured layers cover it.
        scrapDrawVec1.set(drawPos);
        scrapDrawVec1.add(2f * focusShake, 0f);
        buttonVec.set(scrapDrawVec1);

        // In both passes, the back layer's scaleMod is the red channel of buttonGraphic's colour.
        CenterDrawSpriteShadow(buttonVec, backSprite, BOFFSET_BACK, 1.0f * buttonGraphic.color.r, focusMod);

        // The loop starts at 1 because the back layer was drawn just above with its own scale.
        // Null entries are skipped.
        for (int i = 1; i < allSprites.Length; i++)
        {
            if (allSprites[i] != null)
            {
                CenterDrawSpriteShadow(buttonVec, allSprites[i], i, 1.0f, focusMod);
            }
        }

        // The back layer moves with one times the wobble. The main layer below uses plain drawPos,
        // so it stays still while the others sway around it.
        scrapDrawVec1.set(drawPos);
        scrapDrawVec1.add(1f * focusShake, 0f);
        buttonVec.set(scrapDrawVec1);

        CenterDrawSprite(buttonVec, backSprite, BOFFSET_BACK, 1.0f * buttonGraphic.color.r);
        CenterDrawSprite(drawPos, mainSprite, BOFFSET_MAIN, 1.0f);

        scrapDrawVec1.set(drawPos);
        scrapDrawVec1.add(-2f * focusShake, 0f);
        buttonVec.set(scrapDrawVec1);

        // Focus picks one of the two name layers per frame. A greyed-out button always shows
        // nameSprite2.
        if (hasFocusVal)
        {
            CenterDrawSprite(buttonVec, nameSprite, BOFFSET_NAME, 1.0f);
        }
        else
        {
            CenterDrawSprite(buttonVec, nameSprite2, BOFFSET_NAME2, 1.0f);
        }

        // Both shine layers share the largest shift, −3 times the wobble, and are drawn last so
        // they sit on top.
        scrapDrawVec1.set(drawPos);
        scrapDrawVec1.add(-3f * focusShake, 0f);
        buttonVec.set(scrapDrawVec1);

        CenterDrawSprite(buttonVec, shineSprite, BOFFSET_SHINE, 1.0f);
        CenterDrawSprite(buttonVec, shineFrontSprite, BOFFSET_SHINE_FRONT, 1.0f);
    }
}
