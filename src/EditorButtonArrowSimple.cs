/*
 * Editor arrow button that draws its graphic at 0.3 alpha, or fully opaque and shifted 7 units
 * while cursorOnIt is set. The graphic is mirrored or stretched through its direction and scale
 * factors.
 */
using System.Xml.Serialization;
using UnityEngine;

public sealed class EditorButtonArrowSimple : EditorButtonSimple
{
    #region FIELDS

    public float scrollXDir;

    public float scrollYDir;

    public bool cursorOnIt;

    public float graphicsScaleX = 1f;

    public float graphicsScaleY = 1f;

    public float xDirection = 1f;

    public float yDirection = 1f;

    #endregion

    public EditorButtonArrowSimple(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color, KeyCode newKey, int buttonNumber) : base(newTexture, _parentMenu, text, _fontDrawer, actioner, color, newKey, buttonNumber)
    {
    }

    public override void BackButtonDraw()
    {
        if (this.buttonGraphic != null)
        {
            // A hovered button is offset by -7 in y. drawPos is copied into the shared scratch
            // vector PigGameObj.scrapDrawVec1, so the position is rebuilt from scratch on every
            // call.
            float y = (!this.cursorOnIt) ? 0f : 7f;
            PigGameObj.scrapDrawVec1.set(this.drawPos);
            PigGameObj.scrapDrawVec1.add(0f, -y);
            if (this.buttonGraphic != null)
            {
                if (this.cursorOnIt)
                {
                    this.buttonGraphic.SetColor(1f, 1f, 1f, 1f);
                }
                else
                {
                    this.buttonGraphic.SetColor(1f, 1f, 1f, 0.3f);
                }
                PigGameObj.scrapDrawVec1.add(this.graphicsOffset.x, this.graphicsOffset.y);
                this.buttonGraphic.pos.set(PigGameObj.scrapDrawVec1);
                // Direction times scale: xDirection -1 with graphicsScaleX 2 gives an x scale of
                // -2, a mirrored graphic at double width.
                this.buttonGraphic.Scale(this.xDirection * this.graphicsScaleX, this.yDirection * this.graphicsScaleY);
                this.buttonGraphic.Draw();
            }
        }
    }
}
