/*
 * Breakable toilet for one player that steps through four damage sprites and then breaks into a
 * water geyser, with a rug sprite under it showing whose it is. As with other pooled level
 * objects, StaticLoad builds and frees separate game and editor pools, and LaunchObj takes a free
 * slot that the level's wall list accepts. DamageHit moves the body animation on by one stage per
 * accepted hit, with a 350 cooldown between hits. Update adds to aliveTime only while gameplay
 * runs, the toilet is intact and that cooldown has ended. playerNum chooses the rug and the
 * on-screen label, and it is the one value saved with the level.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public sealed class WallToiletObj : WallBreakableBlock
{

    public WallToiletObj()
    {
        cellWidth = 64;
        cellHeight = 64;
        hitWidthHalf = 16f;
        hitHeightHalf = 16f;
        // LoadContent later replaces these hit sizes with scaled ones.
        worldType = 7;
        collFlags = 7;
        editorSinglePlacement = true;
        classType = 147;
    }

    /// <summary>
    /// Steps playerNum by dir, wrapping within 0..3: from 3 with dir +1 it moves to 0, and from 0
    /// with dir −1 to 3. It stops at the first index whose animation exists. That index is both
    /// stored as playerNum and played as the body animation, and then the rug is refreshed.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int i = playerNum;
        int tries = 0;
        bool found = false;
        animUpMax = 4;
        while (!found && tries < animUpMax)
        {
            i += dir;
            if (i >= animUpMax)
            {
                i = 0;
            }
            else if (i < 0)
            {
                i = animUpMax - 1;
            }
            if (WallToiletObj.spriteAnimSet.animations[i] != null)
            {
                found = true;
                playerNum = i;
                PlayAnim(playerNum, 1f);
                PickRugAnim();
            }
            tries++;
        }
        // If no index is found within four tries, this returns the last index tried and playerNum
        // is left unchanged.
        return i;
    }

    /// <summary>
    /// Animations 0 to 4 are 64x96 damage stages, and 5 to 9 are 48x48 rugs. They are read left to
    /// right along one sheet row, so frameX keeps advancing across both loops.
    /// </summary>
    public static void StaticLoad()
    {
        if (WallToiletObj.spriteAnimSet == null)
        {
            WallToiletObj.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", WallToiletObj.ANIMS_MAX, 64, 64);
            int frameWidth = 64;
            int frameHeight = 96;
            int animIndex = 0;
            int frameX = 64;
            int frameY = 672;
            for (int i = 0; i < 5; i++)
            {
                WallToiletObj.spriteAnimSet.InitAnimData(animIndex, true, new Point(frameX, frameY), 1, frameWidth, frameHeight);
                frameX += frameWidth;
                animIndex++;
            }
            frameWidth = 48;
            frameHeight = 48;
            for (int i = 5; i < 10; i++)
            {
                WallToiletObj.spriteAnimSet.InitAnimData(animIndex, true, new Point(frameX, frameY), 1, frameWidth, frameHeight);
                frameX += frameWidth;
                animIndex++;
            }
        }
        // Only the first call allocates the pools, while every call marks all 100 objects deleted.
        // objList is left pointing at the editor pool.
        if (WallToiletObj.objListGame == null)
        {
            WallToiletObj.objListGame = new WallToiletObj[objMax];
            for (int i = 0; i < WallToiletObj.objListGame.Length; i++)
            {
                WallToiletObj.objListGame[i] = new WallToiletObj();
                WallToiletObj.objListGame[i].LoadContent();
            }
            WallToiletObj.objListEditor = new WallToiletObj[objMax];
            for (int i = 0; i < WallToiletObj.objListEditor.Length; i++)
            {
                WallToiletObj.objListEditor[i] = new WallToiletObj();
                WallToiletObj.objListEditor[i].LoadContent();
            }
        }
        WallToiletObj.objList = WallToiletObj.objListGame;
        for (int i = 0; i < WallToiletObj.objList.Length; i++)
        {
            WallToiletObj.objList[i].SetDeleted();
        }
        WallToiletObj.objList = WallToiletObj.objListEditor;
        for (int i = 0; i < WallToiletObj.objList.Length; i++)
        {
            WallToiletObj.objList[i].SetDeleted();
        }
    }

    public override void LoadContent()
    {
        pos.x = 800f;
        pos.y = 800f;
        // Scale 2 turns the 32 by 48 half-extents into 64 by 96, and both use scale.x.
        scale.set(2f);
        origin.set(0.5f);
        hitWidthHalf = 32f;
        hitHeightHalf = 48f;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    /// <summary>
    /// Reads playerList at playerNum, so that entry has to exist. A robot player always gets rug 9,
    /// and otherwise player 0 maps to rug 5, player 1 to rug 6, and so on.
    /// </summary>
    private void PickRugAnim()
    {
        if (MidGame.staticMidGame.playerList[this.playerNum].robotVersion)
        {
            this.rugAnim.Play(9, this.playSpeed);
        }
        else
        {
            this.rugAnim.Play(5 + this.playerNum, this.playSpeed);
        }
    }

    public bool ToiletBroken()
    {
        return this.toiletIsBroken;
    }

    public float GetAliveTime()
    {
        return this.aliveTime;
    }

    public void Launch(Vec2 spawnPos, int newPlayerNum)
    {
        // Each launch resets damage state: collision on, not broken, aliveTime zero and the body
        // at stage 1 (animation 0).
        Spawn();
        ClearCoveredSides();
        CollOn(true);
        this.toiletIsBroken = false;
        this.aliveTime = 0f;
        this.playerNum = newPlayerNum;
        currentAnimation = WallToiletObj.spriteAnimSet.NewAnimation(0, animTimePerFrame, playSpeed);
        pos.set(spawnPos);
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        // The rug is created on animation 9 only as a placeholder. PickRugAnim then swaps in the
        // real rug, so playerNum has to be set before this point.
        this.rugAnim = WallToiletObj.spriteAnimSet.NewAnimation(9, animTimePerFrame, playSpeed);
        this.rugAnim.CreateSprites(1);
        this.rugAnim.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        PickRugAnim();
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }

    public static WallToiletObj LaunchObj(Vec2 spawnPos)
    {
        if (PigGameBase.editorActive)
        {
            WallToiletObj.objList = WallToiletObj.objListEditor;
        }
        else
        {
            WallToiletObj.objList = WallToiletObj.objListGame;
        }
        // Launches with player 0, and the editor can change that afterwards. When no slot is free
        // or the level refuses the object, the failure is reported and null is returned.
        for (int i = 0; i < WallToiletObj.objList.Length; i++)
        {
            if (WallToiletObj.objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(WallToiletObj.objList[i]) >= 0)
            {
                WallToiletObj.objList[i].Launch(spawnPos, 0);
                return WallToiletObj.objList[i];
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    public static WallToiletObj LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallToiletObj.objList = WallToiletObj.objListGame;
        for (int i = 0; i < WallToiletObj.objList.Length; i++)
        {
            if (WallToiletObj.objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(WallToiletObj.objList[i]) >= 0)
            {
                // The level data supplies both the position and playerNum before Launch uses them.
                WallToiletObj.objList[i].LoadLevelData(scanner, verbose);
                WallToiletObj.objList[i].Launch(WallToiletObj.objList[i].pos, WallToiletObj.objList[i].playerNum);
                return WallToiletObj.objList[i];
            }
        }
        PigGameObj.CouldntGetNewObj();
        return null;
    }

    private void MakeBrokenFx()
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.speedAdd = 0.4f;
        FxInfoPack.staticPack.speedMin = 0.2f;
        FxInfoPack.staticPack.decelSpeed = 0.0009f;
        FxInfoPack.staticPack.launchAngleRange = 360f;
        FxInfoPack.staticPack.spinSpeedAdd = 0.4f;
        FxInfoPack.staticPack.spinSpeedMin = 0.4f;
        FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
        FxInfoPack.staticPack.speedAddZ = 0.7f;
        FxInfoPack.staticPack.speedMinZ = 0.5f;
        FxInfoPack.staticPack.zPercentJump = 0.35f;
        FxInfoPack.staticPack.newIdleAnimIndex = 68;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.randomizeFrame = true;
        // Chunks take the toilet's own scale, so the debris matches the body's size.
        FxInfoPack.staticPack.startScale = scale.x;
        FxInfoPack.staticPack.endScale = scale.x;
        FxInfoPack.staticPack.lifetime = 2000f;
        FxChunksGeneral.LaunchGroupSpread(8);
    }

    public override bool DamageHit(DamageInfo damageInfo)
    {
        // Only damage that carries flag 288 counts, and only while the toilet is intact with
        // collision on. Such hits return true even during the cooldown, when they do nothing else.
        if (collOn && !this.toiletIsBroken && damageInfo.HasDamage(288))
        {
            if (this.invincibleTimer.isReady())
            {
                this.invincibleTimer.reset();
                // Moves the body one stage on from the current animation index. From stage 0, the
                // fourth accepted hit reaches 4, which breaks the toilet.
                int stage = GetAnimIndex();
                stage++;
                // Each accepted hit takes 5 off the alive time, never going below zero: at 3 it
                // drops to 0, not −2.
                aliveTime -= 5f;
                if (this.aliveTime < 0f)
                {
                    this.aliveTime = 0f;
                }
                if (stage == WallToiletObj.ANIMS_STAGE5_DESTROYED)
                {
                    // A broken toilet turns off collision and never takes damage again, and a
                    // water geyser spawns at its position.
                    CollOn(false);
                    this.toiletIsBroken = true;
                    WallWaterGeyser.LaunchObj(pos, 0f);
                }
                PlayAnim(stage, 1f);
                Explode(damageInfo);
            }
            return true;
        }
        return false;
    }

    protected override bool Explode(DamageInfo damageInfo)
    {
        // Chunk debris, a flash at scale 4 and one of four glass sounds at random.
        MakeBrokenFx();
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(pos);
        FxInfoPack.staticPack.newIdleAnimIndex = 0;
        FxInfoPack.staticPack.newLoopingAnim = false;
        FxInfoPack.staticPack.startScale = 4f;
        FxInfoPack.staticPack.endScale = 4f;
        FlashObj.LaunchGroupSpread(1);
        PigGameObj.PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);
        return true;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        // Players bumping into it get false in every case.
        return false;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float step = frameTime.GetStep() * lm;
        // The cooldown timer advances by the scaled step, and aliveTime also pauses for the 350
        // after each accepted hit.
        this.invincibleTimer.update(step);
        if (MidGame.staticMidGame.LevelGameplayRunning() && !this.toiletIsBroken && this.invincibleTimer.isReady())
        {
            aliveTime += step;
        }
    }

    private void DrawRugAnim()
    {
        PigGameObj.scrapDrawVec1.set(pos);
        // The rug is drawn offset by 16,64 from the body. Draw calls this before base.Draw, so the
        // body is drawn after it.
        PigGameObj.scrapDrawVec1.add(rugOfs);
        rugAnim.Draw(0, PigGameObj.scrapDrawVec1, angle, origin, scale, color);
    }

    public void DrawEasyViewSymbol()
    {
        // Shown only when the level's goal is defending toilets.
        if (MidGame.CurrentLevel().GoalType() == LevelObj.GOAL_DEFEND_TOILET)
        {
            // In campaign 0 only player 0's toilet gets a label, the localized bowName, and this
            // happens whatever the symbol size setting.
            if (MidGame.gameCampaign == 0)
            {
                if (playerNum == 0)
                {
                    PigGameBase.fontDrawer.color = new Color(1f, 1f, 1f, 0.5f);
                    // Font scale works out to 1 + symbolExtraSizeIndex.
                    PigGameBase.fontDrawer.scale.set(2f + PigSymbol.symbolExtraSizeIndex - 1f);
                    PigGameBase.fontDrawer.Clear();
                    PigGameBase.fontDrawer.AppendLocal(SandwichPlate.bowName);
                    PigGameObj.scrapDrawVec1.set(pos);
                    // The label goes to the right of the toilet unless it is within 100 of the
                    // right edge. With hitWidthHalf 64 that means +114 or −134 on x. Vertically it
                    // goes above by 80 + 64 = 144 unless y is under 150, and then it goes below by
                    // 64.
                    if (PigGameObj.scrapDrawVec1.x > CalnoLioBase.GameWidth - 100f)
                    {
                        PigGameObj.scrapDrawVec1.x -= 70f + hitWidthHalf;
                    }
                    else
                    {
                        PigGameObj.scrapDrawVec1.x += 50f + hitWidthHalf;
                    }
                    if (PigGameObj.scrapDrawVec1.y < 150f)
                    {
                        PigGameObj.scrapDrawVec1.y += hitWidthHalf;
                    }
                    else
                    {
                        PigGameObj.scrapDrawVec1.y -= 80f + hitWidthHalf;
                    }
                    PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
                    return;
                }
            }
            else if (PigSymbol.symbolExtraSizeIndex > 0)
            {
                PigGameBase.fontDrawer.color = new Color(1f, 1f, 1f, 0.5f);
                PigGameBase.fontDrawer.scale.set(2f + PigSymbol.symbolExtraSizeIndex - 1f);
                PigGameBase.fontDrawer.Clear();
                PigGameBase.fontDrawer.Append(playerNum + 1);
                PigGameObj.scrapDrawVec1.set(pos);
                if (PigGameObj.scrapDrawVec1.x > CalnoLioBase.GameWidth - 100f)
                {
                    PigGameObj.scrapDrawVec1.x -= 70f + hitWidthHalf;
                }
                else
                {
                    PigGameObj.scrapDrawVec1.x += 50f + hitWidthHalf;
                }
                if (PigGameObj.scrapDrawVec1.y < 150f)
                {
                    PigGameObj.scrapDrawVec1.y += hitWidthHalf;
                }
                else
                {
                    PigGameObj.scrapDrawVec1.y -= 80f + hitWidthHalf;
                }
                PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
            }
        }
    }

    public override void EditorDraw()
    {
        DrawRugAnim();
        // The editor draws the body at stage 1, then sets the body animation back to the index
        // playerNum.
        PlayAnim(0, 1f);
        base.EditorDraw();
        PlayAnim(playerNum, 1f);
    }

    public override void Draw()
    {
        DrawEasyViewSymbol();
        DrawRugAnim();
        base.Draw();
    }

    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int nameIndex = 0;
        // playerNum is the only field added after the base fields, and LoadLevelData reads it back
        // in the same position.
        saveStr = base.SaveEditorData(saveStr, verbose);
        saveStr = PigGameObj.SaveVerbose(saveStr, WallToiletObj.editorNames[nameIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, playerNum);
        nameIndex++;
        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);
        PigGameObj.LoadVerbose(scanner, verbose);
        playerNum = PigGameObj.LoadInt(scanner);
    }

    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int nameIndex = 0;
        // Adds one integer field, the player type in slot 8, which EDITOR_PLAYER_TYPE names and
        // the two methods below address directly.
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallToiletObj.editorNames[nameIndex], PigGameObj.infoIndex);
        nameIndex++;
        PigGameObj.infoIndex++;
        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[8], playerNum);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        if (functionNumber != 8)
        {
            return;
        }
        playerNum = inputButton.GetInt();
        // Clamped to 0..3, so an input of 7 is stored as 3. updateInfoButton asks the editor to
        // show the clamped value.
        if (playerNum < 0)
        {
            playerNum = 0;
            PigGameObj.updateInfoButton = true;
        }
        if (playerNum >= 3)
        {
            playerNum = 3;
            PigGameObj.updateInfoButton = true;
        }
        // Refreshes the rug at once so the editor shows the new owner.
        PickRugAnim();
    }

    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        WallToiletObj wallToiletObj = (WallToiletObj)src;
        playerNum = wallToiletObj.playerNum;
    }

    public new float playSpeed = 0.041666668f;

    /// <summary>
    /// Minimum gap between accepted hits, and it also pauses aliveTime.
    /// </summary>
    private DelayTimer invincibleTimer = new DelayTimer(350f);

    private DelayTimer waterFxTimer = new DelayTimer(50f);

    private Vec2 rugOfs = new Vec2(16f, 64f);

    /// <summary>
    /// Size of each pool. StaticLoad makes two pools, one for the game and one for the editor.
    /// </summary>
    public static int objMax = 50;

    private static int nextAnimFrame = 0;

    private static SpriteAnimationSet spriteAnimSet;

    public const int ANIMS_STAGE1 = 0;

    public const int ANIMS_STAGE2 = 1;

    public const int ANIMS_STAGE3 = 2;

    public const int ANIMS_STAGE4 = 3;

    public const int ANIMS_STAGE5_DESTROYED = 4;

    public const int ANIMS_RUG_PLAYER1 = 5;

    public const int ANIMS_RUG_PLAYER2 = 6;

    public const int ANIMS_RUG_PLAYER3 = 7;

    public const int ANIMS_RUG_PLAYER4 = 8;

    public const int ANIMS_RUG_BUG = 9;

    public const int ANIMS_MAX = 10;

    public static WallToiletObj[] objList;

    private static WallToiletObj[] objListGame;

    private static WallToiletObj[] objListEditor;

    /// <summary>
    /// Once set, this stays true until the next Launch.
    /// </summary>
    private bool toiletIsBroken;

    /// <summary>
    /// Owner index from 0 to 3. It chooses the rug and the easy-view label, and CycleAnim also uses
    /// it as a body animation index.
    /// </summary>
    public int playerNum;

    private SpriteAnimation rugAnim;

    public const int EDITOR_PLAYER_TYPE = 8;

    /// <summary>
    /// Counts up only while gameplay runs and the toilet is intact, drops by 5 for each accepted
    /// hit, and resets on Launch.
    /// </summary>
    private float aliveTime;

    /// <summary>
    /// Label order must match SaveEditorData and InfoBoxPopulateExtra.
    /// </summary>
    private static string[] editorNames = new string[]
    {
        "Player Type"
    };
}
