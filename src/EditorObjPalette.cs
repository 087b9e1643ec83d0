/*
 * Keeps up to ten object buttons in one palette row, each offset 134 per slot index, with one box
 * sprite drawn behind it at pos. AddNewObj fills slots in order, and AddButtons registers the
 * filled slots with the owning menu. PutInUse marks the buttons matching a gameplay class so that
 * DrawInUse and DrawHasFocus draw only those. LoadContent must run before Draw, because Draw reads
 * the box sprite.
 */
using UnityEngine;

public sealed class EditorObjPalette
{
    public Vec2 pos = new Vec2(0.0f, 0.0f);
    private SpriteObj boxSprite;
    private PigMenu parentMenu;
    private EditorButtonObjNew[] objList = new EditorButtonObjNew[10];
    private int indexAdd;
    public const int spacingX = 134;
    public EditorObjPalette.BACK_COLOR backColor;

    public EditorObjPalette(PigMenu newMenu)
    {
        this.parentMenu = newMenu;
    }

    public void LoadContent()
    {
        // Runs once; later calls keep the existing sprite.
        if (this.boxSprite != null)
            return;
        this.boxSprite = new SpriteObj("data/sprites.png", "editor block dark red");
        this.boxSprite.Scale(44f, 5.5f);
        this.boxSprite.pos.set(-32f, -24f);
    }

    /// <summary>
    /// Returns the filled slot with the highest index, or null when the palette is empty.
    /// </summary>
    public EditorButtonObjNew GetLastObj()
    {
        EditorButtonObjNew editorButtonObjNew = (EditorButtonObjNew) null;
        for (int index = 0; index < this.objList.Length; ++index)
        {
            if (this.objList[index] != null)
                editorButtonObjNew = this.objList[index];
        }
        return editorButtonObjNew;
    }

    /// <summary>
    /// Calls are ignored once all ten slots are used. The button's function index is the object's
    /// gameplay class plus buttonIndexOffset, and the object is scaled by 2 before storing. Slot n
    /// is drawn at x = n * 134, so the third button sits at 268. YELLOW, the enum's default, sets
    /// no background art.
    /// </summary>
    public void AddNewObj(EditorObjToPlace newGameplayObj, int buttonIndexOffset)
    {
        if (this.indexAdd >= this.objList.Length)
            return;
        newGameplayObj.Scale(2f, 2f);
        this.objList[this.indexAdd] = new EditorButtonObjNew(PigGameBase.mainSpriteImage, this.parentMenu, EditObj.GetGCNames(newGameplayObj.gameplayClassType), (FontDrawer)new FontDrawer(MidGame.talkFont), (ButtonActioner) new GenericButtonActioner(newGameplayObj.gameplayClassType + buttonIndexOffset, 0), 0, KeyCode.None, -1);
        if (this.backColor == EditorObjPalette.BACK_COLOR.PINK)
            this.objList[this.indexAdd].SetBackgroundArt("pink obj background");
        if (this.backColor == EditorObjPalette.BACK_COLOR.GREEN)
            this.objList[this.indexAdd].SetBackgroundArt("green obj background");
        this.objList[this.indexAdd].AllowManualDrawOffset();
        this.objList[this.indexAdd].paletteOwner = this;
        this.objList[this.indexAdd].objToPlace = newGameplayObj;
        this.objList[this.indexAdd].DrawOffset((float) (this.indexAdd * 134), 0.0f);
        this.objList[this.indexAdd].SetTextOffset(0.0f, 42f);
        ++this.indexAdd;
    }

    public void AddButtons()
    {
        for (int index = 0; index < this.objList.Length; ++index)
        {
            if (this.objList[index] != null)
                this.parentMenu.addButton((ButtonBase) this.objList[index]);
        }
    }

    /// <summary>
    /// Clears the in-use mark on every button before marking those whose object has the given
    /// class, so only matching buttons stay marked. Returns whether any button matched.
    /// </summary>
    public bool PutInUse(int gameclassType)
    {
        bool anyInUse = false;
        for (int index = 0; index < this.objList.Length; ++index)
        {
            if (this.objList[index] != null)
            {
                this.objList[index].SetInUse(false);
                if (this.objList[index].objToPlace.gameplayClassType == gameclassType)
                {
                    this.objList[index].SetInUse(true);
                    anyInUse = true;
                }
            }
        }
        return anyInUse;
    }

    public void Draw()
    {
        PigGameObj.scrapDrawVec1.set(this.pos);
        PigGameObj.scrapDrawVec1.add(this.boxSprite.pos);
        this.boxSprite.drawAt(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
    }

    public void DrawInUse()
    {
        for (int index = 0; index < this.objList.Length; ++index)
        {
            if (this.objList[index] != null && this.objList[index].inUse)
                this.objList[index].Draw();
        }
    }

    public void DrawHasFocus()
    {
        for (int index = 0; index < this.objList.Length; ++index)
        {
            if (this.objList[index] != null && this.objList[index].HasFocus())
                this.objList[index].Draw();
        }
    }

    public enum BACK_COLOR
    {
        YELLOW,
        PINK,
        GREEN,
    }
}
