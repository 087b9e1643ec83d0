/*
 * A file-list button that holds a UGC item reference. It runs Init again with the default back
 * texture after the base constructor. LoadContent then moves the animation origin and shifts the
 * label 150 units left.
 */
using UnityEngine;

public sealed class PigGameButtonLevelFile : PigGameButton
{
    public UGCItem item;

    public PigGameButtonLevelFile(
        MenuBase _parentMenu,
        string text,
        FontDrawer _fontDrawer,
        ButtonActioner actioner,
        int color)
        : base(_parentMenu, text, _fontDrawer, actioner, color)
    {
       
        Init(defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color);
    }

    public override void LoadContent()
    {
        base.LoadContent();
        buttonAnimOrigin = new Vec2(2.5f, 0.25f);
        textOffset.set(-150f, 0f);
    }

    public override void Draw()
    {
        base.Draw();
    }
}
