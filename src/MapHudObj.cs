/*
 * Draws and drives the map-screen heads-up display: a back frame, a pearl counter or a row of
 * boss-pearl icons, held power-up icons with their counts, and three fly balls that carry
 * collected items to the HUD. LoadContent builds the shared sprites and the five static talk menus
 * once, gated by the static hudFrame, and later instances reuse them. Talk menus are switched
 * through MidGame's current-menu slot, and ActivateTalkMenu and DeactivateTalkMenu keep that slot
 * and the player's talk state in step. Update advances the frame, the pause button and the fly
 * balls. Touch events go to the pause button first, then to the touch pad layout.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class MapHudObj : SpriteGameObj
{
    /// <summary>
    /// Text scale for the smaller HUD labels. LoadContent doubles it on tablets, which changes it
    /// for every user of this static.
    /// </summary>
    public static float HUD_FONT_SCALE_SMALL = 0.7f;

    /// <summary>
    /// Text scale Draw uses for all counters. On tablets it is doubled along with the small scale.
    /// </summary>
    public static float HUD_FONT_SCALE_LARGE = 0.9f;

    /// <summary>
    /// Screen y of the HUD row, shared by the frame, the counters, the power-up icons and the score
    /// text.
    /// </summary>
    private static float hudPosY = 50f;

    private static float fontOfsY = -26f;

    private static float backFrameOfsX = 32f;

    private static float playerPosStartX = 500f;

    /// <summary>
    /// Offset in x from the HUD position where LaunchPearl starts the pearl fly ball.
    /// </summary>
    private static float pearlObjX = -90f;

    private static float pearlNumX = -62f;

    /// <summary>
    /// Offset in x used as the yellow ball's start, and as the power-up start when no slot is held.
    /// </summary>
    private static float shardObjX = 26f;

    private static float shardNumX = 48f;

    /// <summary>
    /// Overwritten on every Draw with the x where the pearl or boss-pearl row ended.
    /// </summary>
    private static float powerupNumX = 250f;

    /// <summary>
    /// Horizontal spacing between shown power-up slots. LaunchPowerup also adds this step past the
    /// last held icon.
    /// </summary>
    private static float powerupNumAddX = 145f;

    /// <summary>
    /// Static. Its null check gates all one-time setup in LoadContent and all work in Update.
    /// </summary>
    private static HudSprite hudFrame;

    private ButtonInGamePause buttonInGamePause;

    /// <summary>
    /// The five talk menus are static, so any caller can pass them to ActivateTalkMenu and compare
    /// them against the current menu.
    /// </summary>
    public static MenuClamTalkStart clamTalkMenuStart;

    public static MenuGuardTalkStart guardTalkMenuStart;

    public static MenuKingTalkStart kingTalkMenuStart;

    public static MenuDeanTalkStart deanTalkMenuStart;

    public static MenuAshleyTalkStart ashleyTalkMenuStart;

    private static float fontOfsX;

    private HudSprite pearlSprite;

    private HudSpriteFlyBall pearlFlyBall;

    private HudSpriteFlyBall yellowFlyBall;

    private HudSpriteFlyBall powerupFlyBall;

    /// <summary>
    /// One icon per power-up type. Indexes 0 to 6 match PowerupCountGet and the fly ball's
    /// powerupType.
    /// </summary>
    private HudSprite[] powerupHudSprites = new HudSprite[7];

    /// <summary>
    /// Sparse: LoadContent fills only slots 1, 4, 5, 7 and 8, so Draw skips the null slots. The
    /// index also selects the matching pearlWorlds entry.
    /// </summary>
    private HudSprite[] bossPearls = new HudSprite[25];

    /// <summary>
    /// Reused start position for the power-up fly ball, so a launch allocates nothing.
    /// </summary>
    private Vec2 powerupScrapPos = new Vec2();

	/// <summary>
	/// Cuts the sprite from the sheet cell at (startX, startY), cellW by cellH in size, loads it,
	/// and sets it to draw at double size centred on its position.
	/// </summary>
	private HudSprite HudSpriteSetup(string resourceId, int startX, int startY, int cellW, int cellH, float scaleX)
    {
        HudSprite hudSprite = new HudSprite(resourceId, startX, startY, cellW, cellH);
        hudSprite.cellWidth = cellW;
        hudSprite.cellHeight = cellH;
        hudSprite.LoadContent();
        hudSprite.scale.set(2f);
        hudSprite.origin.set(0.5f);
        return hudSprite;
    }

    public override void LoadContent()
    {
        // Runs only for the first instance, because hudFrame is static and is set below. The
        // tablet scale doubling therefore happens once.
        if (MapHudObj.hudFrame == null)
        {
            if (MidGame.IsTablet())
            {
                MapHudObj.HUD_FONT_SCALE_SMALL *= 2f;
                MapHudObj.HUD_FONT_SCALE_LARGE *= 2f;
            }
            int cellSize = 32;
            // Fly balls use 32-pixel cells from the player sheet. The last argument is passed to
            // HudSpriteFlyBall unchanged.
            this.pearlFlyBall = new HudSpriteFlyBall("data/playeranims.png", cellSize, 2 * cellSize, cellSize, cellSize, 7);
            this.pearlFlyBall.LoadContent();
            this.yellowFlyBall = new HudSpriteFlyBall("data/playeranims.png", 0 * cellSize, 3 * cellSize, cellSize, cellSize, 8);
            this.yellowFlyBall.LoadContent();
            this.powerupFlyBall = new HudSpriteFlyBall("data/playeranims.png", 0 * cellSize, 3 * cellSize, cellSize, cellSize, 7);
            this.powerupFlyBall.LoadContent();
            // The frame art is five cells wide (160 by 32 pixels) and starts at cell column 12,
            // row 15.
            MapHudObj.hudFrame = this.HudSpriteSetup("data/playeranims.png", 12 * cellSize, 15 * cellSize, 5 * cellSize, cellSize, 2f);
            this.buttonInGamePause = new ButtonInGamePause(null, new GenericButtonActioner(0, 0), 0);
            this.buttonInGamePause.LoadContent();
            this.buttonInGamePause.DrawOffset(1500f, 40f);
            // The HUD sits at 15% of the game width. With a width of 1920 that gives x = 288 at y
            // = hudPosY.
            float hudX = CalnoLioBase.GameWidth * 0.15f;
            this.pos.set(hudX, MapHudObj.hudPosY);
            MapHudObj.clamTalkMenuStart = new MenuClamTalkStart();
            MapHudObj.clamTalkMenuStart.LoadContent();
            MapHudObj.guardTalkMenuStart = new MenuGuardTalkStart();
            MapHudObj.guardTalkMenuStart.LoadContent();
            MapHudObj.kingTalkMenuStart = new MenuKingTalkStart(6, 18, 237);
            MapHudObj.kingTalkMenuStart.LoadContent();
            MapHudObj.deanTalkMenuStart = new MenuDeanTalkStart(6, 36, 244);
            MapHudObj.deanTalkMenuStart.LoadContent();
            MapHudObj.ashleyTalkMenuStart = new MenuAshleyTalkStart(6, 24, 236);
            MapHudObj.ashleyTalkMenuStart.LoadContent();
            // Fills powerupHudSprites 0 to 6 in order. Each entry is one 32-pixel cell, most of
            // them from row 16.
            int slot = 0;
            this.pearlSprite = this.HudSpriteSetup("data/playeranims.png", cellSize, 2 * cellSize, cellSize, cellSize, 2f);
            this.powerupHudSprites[slot] = this.HudSpriteSetup("data/playeranims.png", cellSize * 0, cellSize * 16, cellSize, cellSize, 1f);
            slot += 1;
            this.powerupHudSprites[slot] = this.HudSpriteSetup("data/playeranims.png", cellSize, cellSize * 16, cellSize, cellSize, 1f);
            slot += 1;
            this.powerupHudSprites[slot] = this.HudSpriteSetup("data/playeranims.png", cellSize * 2, cellSize * 16, cellSize, cellSize, 1f);
            slot += 1;
            this.powerupHudSprites[slot] = this.HudSpriteSetup("data/playeranims.png", cellSize * 5, cellSize * 16, cellSize, cellSize, 1f);
            slot += 1;
            this.powerupHudSprites[slot] = this.HudSpriteSetup("data/playeranims.png", cellSize * 8, cellSize * 5, cellSize, cellSize, 1f);
            slot += 1;
            this.powerupHudSprites[slot] = this.HudSpriteSetup("data/playeranims.png", cellSize * 4, cellSize * 16, cellSize, cellSize, 1f);
            slot += 1;
            this.powerupHudSprites[slot] = this.HudSpriteSetup("data/playeranims.png", cellSize * 6, cellSize * 16, cellSize, cellSize, 1f);
            slot += 1;
            // Boss pearl icons use 48-pixel cells on pixel row 896. Successive columns go to slots
            // 1, 4, 5, 7 and 8, so slot 1 reads x 0, slot 4 reads x 48, and so on up to slot 8 at
            // x 192.
            cellSize = 48;
            int bossColumn = 0;
            slot = 1;
            this.bossPearls[slot] = this.HudSpriteSetup("data/playeranims.png", bossColumn * cellSize, 896, cellSize, cellSize, 1f);
            bossColumn++;
            slot = 4;
            this.bossPearls[slot] = this.HudSpriteSetup("data/playeranims.png", bossColumn * cellSize, 896, cellSize, cellSize, 1f);
            bossColumn++;
            slot = 5;
            this.bossPearls[slot] = this.HudSpriteSetup("data/playeranims.png", bossColumn * cellSize, 896, cellSize, cellSize, 1f);
            bossColumn++;
            slot = 7;
            this.bossPearls[slot] = this.HudSpriteSetup("data/playeranims.png", bossColumn * cellSize, 896, cellSize, cellSize, 1f);
            bossColumn++;
            slot = 8;
            this.bossPearls[slot] = this.HudSpriteSetup("data/playeranims.png", bossColumn * cellSize, 896, cellSize, cellSize, 1f);
        }
        // Runs on every call, outside the one-time block. On desktop the on-screen pause button is
        // turned off.
        if (MidGame.IsDesktopPC())
        {
            this.buttonInGamePause.active = false;
        }
    }

    /// <summary>
    /// Writes the current game mode's score for the player at startPosX plus fontOfsX, on the HUD
    /// row raised by fontOfsY.
    /// </summary>
    private void DrawPlayerScore(float startPosX, Player playerObj)
    {
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.Append(MidGame.GetCurrentGameMode().getPlayerScore(playerObj));
        PigGameBase.fontDrawer.drawString(startPosX + MapHudObj.fontOfsX, MapHudObj.hudPosY + MapHudObj.fontOfsY);
    }

    /// <summary>
    /// True only when one of the five talk menus is the current menu and that menu reports
    /// TalkingReally. Any other menu, or none, gives false.
    /// </summary>
    public bool TalkingActive()
    {
        return (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.clamTalkMenuStart && MapHudObj.clamTalkMenuStart.TalkingReally())
               || (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.guardTalkMenuStart && MapHudObj.guardTalkMenuStart.TalkingReally())
               || (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.kingTalkMenuStart && MapHudObj.kingTalkMenuStart.TalkingReally())
               || (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.deanTalkMenuStart && MapHudObj.deanTalkMenuStart.TalkingReally())
               || (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.ashleyTalkMenuStart && MapHudObj.ashleyTalkMenuStart.TalkingReally());
    }

    /// <summary>
    /// Copies the current talk menu's camera offset into tempVec. If no talk menu is current,
    /// tempVec keeps the value the caller passed in.
    /// </summary>
    public void SetTalkingCameraOfs(Vec2 tempVec)
    {
        if (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.clamTalkMenuStart)
        {
            tempVec.set(MapHudObj.clamTalkMenuStart.talkingCameraOfs);
        }
        if (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.guardTalkMenuStart)
        {
            tempVec.set(MapHudObj.guardTalkMenuStart.talkingCameraOfs);
        }
        if (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.kingTalkMenuStart)
        {
            tempVec.set(MapHudObj.kingTalkMenuStart.talkingCameraOfs);
        }
        if (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.deanTalkMenuStart)
        {
            tempVec.set(MapHudObj.deanTalkMenuStart.talkingCameraOfs);
        }
        if (MidGame.staticMidGame.getCurrentMenu() == MapHudObj.ashleyTalkMenuStart)
        {
            tempVec.set(MapHudObj.ashleyTalkMenuStart.talkingCameraOfs);
        }
    }

    /// <summary>
    /// Does nothing when menuTest is already current, so repeated calls do not restart the
    /// conversation at a new state.
    /// </summary>
    public void ActivateTalkMenu(MenuCharacterTalkBase menuTest, int talkState, int talkSubState)
    {
        if (MidGame.staticMidGame.getCurrentMenu() != menuTest)
        {
            MidGame.staticMidGame.setCurrentMenu(menuTest);
            menuTest.ActivateTalkMenu(talkState, talkSubState);
        }
    }

    /// <summary>
    /// Acts only if menuTest is still the current menu: it clears the menu and tells the map player
    /// the talk has finished. Otherwise the call is ignored.
    /// </summary>
    public void DeactivateTalkMenu(MenuCharacterTalkBase menuTest)
    {
        if (MidGame.staticMidGame.getCurrentMenu() == menuTest)
        {
            MidGame.staticMidGame.setCurrentMenu(null);
            MidGame.staticMidGame.mapPlayerNew.PlayerTalkFinished();
        }
    }

    public override void Draw()
    {
        // The frame is shifted right by backFrameOfsX for its own draw only, then shifted back so
        // its stored x matches this.pos.
        if (!MidGame.isDemoMode)
        {
            MapHudObj.hudFrame.pos.set(this.pos);
            MapHudObj.hudFrame.pos.x += MapHudObj.backFrameOfsX;
            MapHudObj.hudFrame.Draw();
            MapHudObj.hudFrame.pos.x -= MapHudObj.backFrameOfsX;
        }
        MidGame.fontDrawerTalk.scale.set(MapHudObj.HUD_FONT_SCALE_LARGE);
        MidGame.fontDrawerTalk.color = new Color(255f, 255f, 255f, 255f);
        SpriteGameObj.scrapDrawVec1.set(this.pos);
        // rowX tracks the right edge of the left-hand row. It starts at the HUD x and grows by
        // each drawn item's doubled cell width.
        float rowX = this.pos.x;
        float pearlWidth = (float)this.pearlSprite.cellWidth * 2f;
        // In the tube station the row shows one icon per boss pearl earned. With three icons
        // earned, rowX advances by 3 × 48 × 2 = 288.
        if (MidGame.insideTubeStation)
        {
            for (int i = 0; i < this.bossPearls.Length; i++)
            {
                // The order of the && matters: pearlWorlds is read only for filled slots, so it
                // needs at least nine entries.
                if (this.bossPearls[i] != null && MidGame.playerProgress.pearlWorlds[i].GotBossIcon())
                {
                    this.bossPearls[i].pos.x = rowX;
                    this.bossPearls[i].pos.y = this.pos.y;
                    this.bossPearls[i].Draw();
                    rowX += (float)this.bossPearls[i].cellWidth * 2f;
                }
            }
        }
        else if (!MidGame.isDemoMode && !MidGame.insideCakePalace)
        {
            MidGame.fontDrawerTalk.Clear();
            if (MidGame.insideTubeStation)
            {
                MidGame.fontDrawerTalk.Append(MidGame.playerProgress.PearlCount());
            }
            else if (MidGame.worldIndexMap >= 0 && MidGame.worldIndexMap < MidGame.pearlWorldCounts.Length)
            {
                MidGame.fontDrawerTalk.Append(MidGame.playerProgress.PearlCountWorld());
                MidGame.fontDrawerTalk.Append(" / ");
                MidGame.fontDrawerTalk.Append(MidGame.pearlWorldCounts[MidGame.worldIndexMap]);
            }
            else
            {
                MidGame.fontDrawerTalk.Append(MidGame.playerProgress.PearlCountWorld());
            }
            MidGame.fontDrawerTalk.drawString(SpriteGameObj.scrapDrawVec1.x + MapHudObj.pearlNumX + 32f, SpriteGameObj.scrapDrawVec1.y + MapHudObj.fontOfsY + 6f);
            this.pearlSprite.pos.set(this.pos);
            // The pearl icon sits 64 pixels left of the HUD position, to the left of its counter
            // text.
            this.pearlSprite.pos.x -= 64f;
            this.pearlSprite.Draw();
            rowX += pearlWidth;
        }
        MapHudObj.powerupNumX = rowX;
        // Power-ups are laid out from the screen centre, independent of where the pearl row ended.
        SpriteGameObj.scrapDrawVec1.set(CalnoLioBase.GameWidth * 0.5f, MapHudObj.hudPosY);
        float powerupOffsetX = 0f;
        for (int j = 0; j < this.powerupHudSprites.Length; j++)
        {
            // Only held types take a slot, so gaps close up. Holding types 0 and 2 puts type 0's
            // icon at centre−36 with its count at centre, and type 2's icon at centre+109 with its
            // count at centre+145.
            if (MidGame.playerProgress.PowerupCountGet(j) > 0)
            {
                this.powerupHudSprites[j].pos.set(SpriteGameObj.scrapDrawVec1.x + powerupOffsetX - 36f, SpriteGameObj.scrapDrawVec1.y);
                this.powerupHudSprites[j].Draw();
                MidGame.fontDrawerTalk.Clear();
                MidGame.fontDrawerTalk.Append(MidGame.playerProgress.PowerupCountGet(j));
                MidGame.fontDrawerTalk.drawString(SpriteGameObj.scrapDrawVec1.x + powerupOffsetX, SpriteGameObj.scrapDrawVec1.y + MapHudObj.fontOfsY);
                powerupOffsetX += MapHudObj.powerupNumAddX;
            }
        }
        if (this.pearlFlyBall.IsActive())
        {
            this.pearlFlyBall.Draw();
        }
        if (this.yellowFlyBall.IsActive())
        {
            this.yellowFlyBall.Draw();
        }
        // The power-up fly ball has no art of its own. It borrows its type's icon and moves that
        // icon to the ball's position after the row has drawn it.
        if (this.powerupFlyBall.IsActive())
        {
            this.powerupHudSprites[this.powerupFlyBall.powerupType].pos.set(this.powerupFlyBall.pos);
            this.powerupHudSprites[this.powerupFlyBall.powerupType].Draw();
        }
    }

    /// <summary>
    /// Starts the pearl fly ball from the pearl slot. PrepScrapDrawVecsCamera fills scrapDrawVecCam
    /// from the map player's position and scale, which Launch takes as its second point. Ignored
    /// while a pearl is already flying.
    /// </summary>
    public void LaunchPearl()
    {
        if (!this.pearlFlyBall.IsActive())
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.x += MapHudObj.pearlObjX;
            PigGameObj.PrepScrapDrawVecsCamera(MidGame.staticMidGame.mapPlayerNew.pos, MidGame.staticMidGame.mapPlayerNew.scale);
            this.pearlFlyBall.Launch(PigGameObj.scrapVec1, PigGameObj.scrapDrawVecCam);
            PigGameObj.PlaySound(MidGame.PEARL_FLY_HUD_SOUND);
        }
    }

    /// <summary>
    /// Works like LaunchPearl but starts from the shard offset and plays no sound. Ignored while a
    /// yellow ball is already flying.
    /// </summary>
    public void LaunchYellowBall()
    {
        if (!this.yellowFlyBall.IsActive())
        {
            PigGameObj.scrapVec1.set(this.pos);
            PigGameObj.scrapVec1.x += MapHudObj.shardObjX;
            PigGameObj.PrepScrapDrawVecsCamera(MidGame.staticMidGame.mapPlayerNew.pos, MidGame.staticMidGame.mapPlayerNew.scale);
            this.yellowFlyBall.Launch(PigGameObj.scrapVec1, PigGameObj.scrapDrawVecCam);
        }
    }

    /// <summary>
    /// The start defaults to the shard offset. If any slot is held, it becomes the last held icon's
    /// position from the latest Draw plus one slot spacing; an icon at x 924 gives 1069. Ignored
    /// while a power-up is already flying.
    /// </summary>
    public void LaunchPowerup(int newPowerupType)
    {
        if (!this.powerupFlyBall.IsActive())
        {
            this.powerupScrapPos.set(this.pos.x + MapHudObj.shardObjX, this.pos.y);
            for (int i = 0; i < this.powerupHudSprites.Length; i++)
            {
                if (MidGame.playerProgress.PowerupCountGetAny(i) > 0)
                {
                    this.powerupScrapPos.set(this.powerupHudSprites[i].pos);
                }
            }
            this.powerupScrapPos.x += MapHudObj.powerupNumAddX;
            PigGameObj.PrepScrapDrawVecsCamera(MidGame.staticMidGame.mapPlayerNew.pos, MidGame.staticMidGame.mapPlayerNew.scale);
            this.powerupFlyBall.Launch(this.powerupScrapPos, PigGameObj.scrapDrawVecCam);
            // Set after Launch. Draw indexes powerupHudSprites with it, so it must be 0 to 6.
            this.powerupFlyBall.powerupType = newPowerupType;
            PigGameObj.PlaySound(MidGame.PEARL_FLY_HUD_SOUND);
        }
    }

    public override void Update(FrameTime frameTime)
    {
        // Nothing is updated until the first LoadContent has built the shared HUD parts.
        if (MapHudObj.hudFrame != null)
        {
            MapHudObj.hudFrame.Update(frameTime);
            // The pause button runs on the menu frame time, not on the game frame time passed in.
            this.buttonInGamePause.Update(MidGame.staticMidGame.menuFrameTime);
            // Stores the pointer position in the shared scratch vector.
            MapHudObj.scrapVec1.x = InputUpdater.getX();
            MapHudObj.scrapVec1.y = InputUpdater.getY();
            this.pearlFlyBall.Update(frameTime);
            this.yellowFlyBall.Update(frameTime);
            this.powerupFlyBall.Update(frameTime);
        }
    }

    /// <summary>
    /// A touch the pause button accepts is consumed. Otherwise it goes to the touch pad layout, but
    /// only when d-pad touch controls are on. Returns whether either one handled it.
    /// </summary>
    public bool touchUp(int screenX, int screenY, int pointer, int button)
    {
        if (this.buttonInGamePause.touchUp(screenX, screenY, pointer, button))
        {
            return true;
        }
        bool result = false;
        if (MidGame.staticMidGame.dpadTouchControls && HudObj.currentTouchPadLayout.touchUp(screenX, screenY, pointer, button))
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Uses the same routing as touchUp, for presses.
    /// </summary>
    public bool touchDown(int screenX, int screenY, int pointer, int button)
    {
        if (this.buttonInGamePause.touchDown(screenX, screenY, pointer, button))
        {
            return true;
        }
        bool result = false;
        if (MidGame.staticMidGame.dpadTouchControls && HudObj.currentTouchPadLayout.touchDown(screenX, screenY, pointer, button))
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Uses the same routing as touchUp, for drags, with no button argument.
    /// </summary>
    public bool touchDragged(int screenX, int screenY, int pointer)
    {
        if (this.buttonInGamePause.touchDragged(screenX, screenY, pointer))
        {
            return true;
        }
        bool result = false;
        if (MidGame.staticMidGame.dpadTouchControls && HudObj.currentTouchPadLayout.touchDragged(screenX, screenY, pointer))
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Drops all touches held by the current touch pad layout.
    /// </summary>
    public void ClearGamePadLayout()
    {
        HudObj.currentTouchPadLayout.ClearTouches();
    }
}
