/// <summary>
/// A gallery menu button that shows up to four sprites in a zigzag under its label and rotates
/// which sprites appear on a timer. Subclasses fill objSprites in GetObjSprites and change it in
/// CycleObjSprites, and Update calls the latter each time cycleTimer elapses. Each Draw resizes the
/// force box to fit the sprites, then rebuilds the background boxes and hotspot through SetBoxSize
/// and SetBoxPos. DrawPosUpdate shifts the label up while it shows sprites and restores the saved
/// position afterwards.
/// </summary>
public class ButtonGalleryBase : PigGameButton
{
    /// <summary>
    /// The first null entry ends the list for drawing, so filled slots must come before empty ones.
    /// </summary>
    public SpriteAnim[]               objSprites     = new SpriteAnim[4];
    public int                        cycleIncr      = 0;
    public Vec2                       baseDrawPos    = new Vec2(0);
    /// <summary>
    /// Scale of 2 passed to every sprite draw.
    /// </summary>
    public Vec2                       VecTwo         = new Vec2(2);
    public DelayTimer                 cycleTimer     = new DelayTimer(1000); //time between cycles of internal sprites
   
    public ButtonGalleryBase(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color) : 
        base(newTexture, _parentMenu, text, _fontDrawer, actioner, color)
    {
        // Both constructors pass their arguments on to Init, which forwards them to the base Init.
        Init(newTexture, _parentMenu, text, _fontDrawer, actioner, color);
    }
    
    public ButtonGalleryBase(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color) :
        base(_parentMenu, text, _fontDrawer, actioner, color)
    {
            Init(defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color);
    }
    
    protected void Init(solnoroSpriteCollectionData newTexture, MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color) 
    {
        base.Init(newTexture, _parentMenu, text, _fontDrawer, actioner, color);
    }
    
    // returns true if arr initialized with first sprite valid
    public virtual bool GetHasObjSprites()
    {
        // Only slot 0 is checked; subclasses may require more.
        return !(objSprites[0] == null);
    }
    
    // Initialize object's sprites
    public virtual void GetObjSprites() {}
    
    // cycle sprites
    public virtual void CycleObjSprites() {}
    
    
    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        
        // Each time cycleTimer elapses, CycleObjSprites runs once and the timer restarts.
        cycleTimer.update(frameTime);
        if(cycleTimer.isReady())
        {
            CycleObjSprites();
            cycleTimer.reset();
        }
    }

    
    public void DrawText()
    {

        // A focused label is drawn opaque white, outlined or not depending on outlinedShadowName,
        // and its hotspot is copied to currentHotSpot.
        if(this.hasFocus)
        {
            fontDrawer.SetColor(1.0f, 1.0f, 1.0f, 1.0f);
            
            if(outlinedShadowName) {
                fontDrawer.drawString(this.drawPos.x, this.drawPos.y, 1.0f, 1.0f, 1.0f, 2, 5);
            }
            else {
                fontDrawer.drawString(this.drawPos.x, this.drawPos.y, 1.0f, 1.0f, 1.0f, 2, 0);
            }
            
            currentHotSpot.set(hotSpot.x, hotSpot.y);
        }
        else
        {
            // Greyed-out labels are drawn black; other unfocused labels are white at 0.7 alpha.
            if(this.greyedOut)
            {
                float greyColor = 0;
                this.fontDrawer.SetColor(greyColor, greyColor, greyColor, 1.0f);
            }
            else
            {
                this.fontDrawer.SetColor(1.0f, 1.0f, 1.0f, 0.7f);
            }

            this.fontDrawer.drawString(this.drawPos.x, this.drawPos.y);
        }
    }
    
    // Manually change force box size
    override public void SetForceSize(float newWidth, float newHeight) {
        // Both boxes are made 50 larger than the forced size in each direction.
        this.forceWidth = newWidth;
        this.forceHeight = newHeight;
        this.backgroundBox.setSize(forceWidth+50, forceHeight+50);
        this.backgroundBoxOff.setSize(forceWidth+50, forceHeight+50);
    }
    
    /// <summary>
    /// Call with true to save drawPos and lift the label above its sprites, and with false to
    /// restore it; both only act when slots 0 and 1 hold sprites.
    /// </summary>
    public void DrawPosUpdate(bool start)
    {
        if(start) 
        {
            baseDrawPos.set(drawPos);
            
            // we have sprites: status changed from previous menu, adjust
            // otherwise keep things that way to keep things intact
            if(objSprites[0] != null && objSprites[1] != null)
            {
                // if we have 3 sprites, adjust to account for 3rd
                if(objSprites[2] != null)
                {
                    // With three or more sprites, two rows of 64 are added, so the label moves up
                    // 256 instead of 192; both cases move it 32 left.
                    this.drawPos.set(drawPos.x - 32, drawPos.y - 256);
                }
                else
                {
                
                    this.drawPos.set(drawPos.x - 32, drawPos.y - 192);
                }
                
                // update box position
                SetBoxPos();
            }

        }
        else
        {
            // we have sprites, revert back to orignal positions
            if(this.objSprites[0] != null && this.objSprites[1] != null)
            {
                // Restores the position saved by the last start call.
                this.drawPos.set(this.baseDrawPos);
                
                // update box position
                SetBoxPos();
            }
        }
    }
    
    /// <summary>
    /// Centres each box on the label horizontally and within forceHeight vertically, offset by half
    /// the border, then sets the hotspot from whichever box matches the focus.
    /// </summary>
    public void SetBoxPos()
    {
        this.backgroundBox.Pos(this.borderSize * 0.5f + 
            this.drawPos.x + ((this.fontDrawer.getWidth() - this.backgroundBox.getWidth()) * 0.5f),
            
            this.borderSize * 0.5f + drawPos.y + 
            ((this.forceHeight - this.backgroundBox.getHeight()) * 0.5f));

        this.backgroundBoxOff.Pos(this.borderSize * 0.5f + 
            this.drawPos.x + ((this.fontDrawer.getWidth() - this.backgroundBoxOff.getWidth()) * 0.5f),
            
            this.borderSize * 0.5f + drawPos.y + 
            ((this.forceHeight - this.backgroundBoxOff.getHeight()) * 0.5f));

        if(this.hasFocus)
        {
            // The hotspot corner is the box position, minus the border width, minus half the text
            // width or half the forced height.
            hotSpot.x = (int)(backgroundBox.pos.x - this.backgroundBox.getBorderWidth() - 
                fontDrawer.getWidth() / 2.0f);
            
            hotSpot.y = (int)(backgroundBox.pos.y - this.backgroundBox.getBorderWidth() - 
                this.forceHeight / 2.0f);
        }
        else
        {
            hotSpot.x = (int)(backgroundBoxOff.pos.x - this.backgroundBoxOff.getBorderWidth() - 
                fontDrawer.getWidth() / 2.0f);
            
            hotSpot.y = (int)(backgroundBoxOff.pos.y - this.backgroundBoxOff.getBorderWidth() - 
                this.forceHeight / 2.0f);
        }
    }
    
    /// <summary>
    /// Builds the background boxes from the forced size and padding; the focused box is also
    /// widened by 1.05 plus pulseScale.
    /// </summary>
    public void SetBoxSize()
    {
            // Sets the background box that defines the clickable area
            this.backgroundBox.setSize((this.forceWidth + (this.paddingX * 2))
                * (1.05f + this.pulseScale),
                
                this.forceHeight + (this.paddingY * 2));
            
            // The unfocused box gets an opaque white tint on every call.
            backgroundBoxOff.SetColor(1,1,1,1);
            backgroundBoxOff.setSize(this.forceWidth + (this.paddingX * 2),
                this.forceHeight + (this.paddingY * 2));

            // Hotspot size follows whichever box matches the current focus.
            if(this.hasFocus)
            {
                hotSpot.width = (int)this.backgroundBox.getWidth();
                hotSpot.height = (int)this.backgroundBox.getHeight();
            }
            else
            {
                hotSpot.width = (int)this.backgroundBoxOff.getWidth();
                hotSpot.height = (int)this.backgroundBoxOff.getHeight();
            }
            
            // Need to set the position for the box off to center with the button's text
            SetBoxPos();
    }
    
    public void DrawSpriteGraphics()
    {
        if(GetHasObjSprites())
        {
            if(objSprites[2] != null)
            {
                // A third sprite adds a second row, so the box gets 128 extra height instead of
                // 64.
                this.SetForceSize(fontDrawer.getWidth(), fontDrawer.getHeight() + 128);
            }
            else
            {
                this.SetForceSize(fontDrawer.getWidth(), fontDrawer.getHeight() + 64);
            }
            
            // set up boxes with new size
            SetBoxSize();

            // Sprites start 64 below the label.
            PigGameObj.scrapDrawVec1.set(drawPos);
            PigGameObj.scrapDrawVec1.y += 64.0f;
            bool drawUP = true;
            
            float spaceOfSprite = 64;

            // Stops at four slots or at the first empty one.
            for(int i = 0; i < objSprites.Length && objSprites[i] != null; i++)
            {
                // The shadow is drawn first, offset by shadowOfsHigh and tinted black at
                // shadowAlpha, then the sprite on top.
                PigGameObj.scrapVec1.set(PigGameObj.scrapDrawVec1);
                PigGameObj.scrapVec1.add(PigGameObj.shadowOfsHigh);
                objSprites[i].Draw(PigGameObj.scrapVec1, 0, Vec2.ZERO, VecTwo,
                 0, 0, 0, PigGameObj.shadowAlpha, 0);

                PigGameObj.scrapVec1.set(PigGameObj.scrapDrawVec1);
                objSprites[i].Draw(PigGameObj.scrapVec1, 0, Vec2.ZERO, VecTwo,
                 1, 1, 1, 1, 0);
                
                 // zigzag 1-2-1
                if(drawUP)
                {
                    // Zigzag with 64-pixel cells: sprite 0 at (x, y + 64), sprite 1 at (x + 96, y
                    // + 64), sprite 2 at (x, y + 128) and sprite 3 at (x + 96, y + 128).
                    PigGameObj.scrapDrawVec1.x += spaceOfSprite + (spaceOfSprite / 2);
                    drawUP = false;
                }
                else
                {
                    PigGameObj.scrapDrawVec1.y += spaceOfSprite;
                    PigGameObj.scrapDrawVec1.x -= spaceOfSprite + (spaceOfSprite / 2);
                    drawUP = true;
                }
            }
        }
        else // set to 0 by default
        {
            // Without sprites the forced size is zeroed, so the box fits the text alone.
            this.forceWidth = 0;
            this.forceHeight = 0;
        }
    }
    
    // Draw overrider
    override public void Draw()
    {
        base.Draw();
        DrawSpriteGraphics();
    }
}
