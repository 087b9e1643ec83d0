public sealed class ButtonGalleryDisguise : ButtonGalleryBase
{
    private PigDisguiseIcons            disguiseArt;
    /// <summary>
    /// One flag per disguise index; the size must match disguiseArt.anims.
    /// </summary>
    private bool[]                      hasDisguise    = new bool[38];

    public ButtonGalleryDisguise(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color) : 
        base(newTexture, _parentMenu, text, _fontDrawer, actioner, color)
    {
        Init(newTexture, _parentMenu, text, _fontDrawer, actioner, color);
    }
    
    public ButtonGalleryDisguise(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color) :
        base(_parentMenu, text, _fontDrawer, actioner, color)
    {
            Init(defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color);
    }
    
    public override void LoadContent()
    {
        base.LoadContent();
        baseDrawPos.set(0f);
        
        disguiseArt = new PigDisguiseIcons();
        disguiseArt.LoadContent();
    }
    
    // Game gallery will call this, works for the 2 custom made classes
    public override bool GetHasObjSprites()
    {
         // At least two icons are needed; a single collected disguise shows nothing.
         return (objSprites[0] != null && objSprites[1] != null);
    }
    
    // Load in sprite images cause the way I coded it, you can't draw from an enum list properly
    public override void GetObjSprites()
    {
        for(int i = 0; i < hasDisguise.Length; i++)
        {
            this.hasDisguise[i] = MidGame.playerProgress.DisguiseAcquiredCheck(i);
        }
        
        // Grab the first collected and place into array
        int arrCursor = 0;
        for(int i = 0; i < hasDisguise.Length && arrCursor < objSprites.Length; i++)
        {
            if(this.hasDisguise[i])
            {
                objSprites[arrCursor] = (this.disguiseArt.anims[i]);
                arrCursor++;
            }
        }
        
        // With exactly one disguise, slot 0 is cleared so the button shows no icons, matching the
        // two-icon rule.
        if(arrCursor == 1)
        {
            objSprites[0] = null;
        }
        
        for(int i = arrCursor; i < objSprites.Length; i++)
        {
            objSprites[i] = null;
        }
    }
    
    public override void CycleObjSprites()
    {
        // Cycle incr through array
        cycleIncr++;
        // Moves the window start forward by one, wrapping at the number of disguises.
        if(cycleIncr >= hasDisguise.Length)
        {
            cycleIncr = 0;
        }
        
        // Skip to first valid one
        bool handledLoop = false;
        // Searches forward with wrapping for the next collected disguise; handledLoop lets the
        // search pass its starting point once before it stops.
        for(int i = cycleIncr; handledLoop == false || i != cycleIncr; i++)
        {
            if(i >= hasDisguise.Length)
            {
                // When the start is 0, the end of the list means one full pass found nothing.
                if(cycleIncr == 0) // condition tanked: no sprites to play (shouldn't happen often, method won't be called if so)
                {
                    break;
                }
                i = 0;
                handledLoop = true;
            }
            
            if(this.hasDisguise[i] == true)
            {
                cycleIncr = i;
                break;
            }
        }
        
        // Draw next collected (hacky method but hey it works)
        handledLoop = false;
        int arrCursor = 0;
        // Refills the slots with up to four collected disguises starting at cycleIncr and
        // wrapping, so the shown icons rotate by one each cycle.
        for(int i = cycleIncr; (handledLoop == false || i != cycleIncr) && arrCursor < objSprites.Length; i++)
        {
            if(i >= hasDisguise.Length)
            {
                if(cycleIncr == 0) // condition tanked: no sprites to play (shouldn't happen often, method won't be called if so)
                {
                    break;
                }
                i = 0;
                handledLoop = true;
            }
            
           if(this.hasDisguise[i])
           {
                objSprites[arrCursor] = (this.disguiseArt.anims[i]);
                arrCursor++;
           }
        }
        
        // clear out relevant array cells
        for(int i = arrCursor; i < objSprites.Length; i++)
        {
            objSprites[i] = null;
        }
    }
    
    public override bool HasFocus()
    {
        return hasFocus;
    }
} //end class ButtonGalleryDisguise
