/*
 * Load button variant whose result buttons use action numbers offset by 570 and whose file box is
 * refreshed every frame. It resets the tool menu's info buttons after any key handling that leaves
 * retVal set.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public sealed class EditorButtonLoadInfo : EditorButtonLoad
{
    public int infoButtonFunctionNumber = 0;
    
    public EditorButtonLoadInfo(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu,
                               string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color, KeyCode newKey,
                               int buttonNumber, string newFilePath, string newFileExt, string newFileName) :
                                   base(newTexture, _parentMenu, text, _fontDrawer, actioner, color,
                                        newKey, buttonNumber, newFilePath, newFileExt, newFileName)
    {
    }

    public void FileBoxInitialize()
    {
        FileBoxInitialize(570);
        // The base initializer does not add slot 1 to the menu, so it is added here before the
        // expander opens at this button's position.
        getParentMenu().addButtonToStart(loadButtons[1]);
        InitExpander(drawPos.x, drawPos.y);
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        FileBoxOutsideUpdate();        
    }

    public override bool keyProcessor()
    {
        bool retrn = base.keyProcessor();
        if(retVal) //When we have a true keyProcessor with file loaded..
        {
            MidGame.staticMidGame.editorToolMenu.ResetInfoButtons();
        }
        return retrn;
    }
}
