/*
 * Draws an in-level sign that shows a control prompt image chosen by messageIndex, with a bobbing
 * motion and a shadow, and drives the shared tutorial talk box. StaticLoad fills a shared 40-slot
 * sprite set as four groups of ten, one slot per prompt in each group. Update advances the talk
 * box menu and the bob. It plays the plain prompt slot when the mouse is awake, and otherwise the
 * slot shifted by controllerOffsetIndex. SetState switches between a hidden idle state and a
 * scaled active state, and DrawMenuSpecial draws the talk box only while active. The editor can
 * cycle or type the prompt index, which is saved, loaded and copied as the sign's only extra
 * value.
 */
using System;
using UnityEngine;

public sealed class WallInfoSign : WallBlock 
{
    static int nextAnimFrame = 0;
    /// <summary>
    /// Frequency of the bob sine in Update. With 0.004, one full bob cycle takes about 1571 step
    /// units (2π / 0.004).
    /// </summary>
    static float bobTimeMod = 0.004f;

    static SpriteAnimationSet spriteAnimSet;
    public const int STATE_IDLE = 0;
    public const int STATE_ACTIVE = 1;

    float xTextOfs = 0;
    float yTextOfs = 32;

    SpriteAnimation controlsAnim;
    float defaultScale = 2.0f;

    public const int objMax = 30;
    int shapeType;
    float offsetTime = 1000;
    /// <summary>
    /// Bob amplitude. bobY stays within -1 to 1, so Draw moves the sign up to 6 units up or down.
    /// </summary>
    float bobYMod = 6;
    float bobY = 0;
    public float playSpeed = 0.5f;
    float bobTime = 0;


    static string[] editorNames = new string[] { "Prompt Type" };
    /// <summary>
    /// Prompt index from 0 to 9, used both in promptNames and in each ten-slot group of the sprite
    /// set.
    /// </summary>
    int messageIndex = 0;
    public const int PROMPT_ALL_CONTROLS = 0;
    public const int PROMPT_MOVE_CONTROLS = 1;
    public const int PROMPT_DPAD_CONTROLS = 2;
    public const int PROMPT_HOLD_BREATH = 3;
    public const int PROMPT_SPIT = 4;
    public const int PROMPT_BOOST = 5;
    public const int PROMPT_BARF_WHEN_STUCK = 6;
    public const int PROMPT_ZOOM = 7;
    public const int PROMPT_ALL_CONTROLS_SMALL = 8;
    public const int PROMPT_PEARL = 9;
    /// <summary>
    /// Editor labels, one per PROMPT_ constant. The array length of 10 bounds messageIndex in the
    /// cycling and editing code.
    /// </summary>
    string[] promptNames = new string[] {
        "All Controls",
        "How to Move",
        "Direction Controls",
        "Hold Breath",
        "How to Spit",
        "Boost Controls",
        "Barf When Stuck",
        "Zoom Controls",
        "All Controls Small",
        "Pearl Menu"
    };

    /// <summary>
    /// Added to messageIndex to pick a group of ten sprite slots. Launch sets it to 10, so prompt 4
    /// plays slot 14 when the mouse is not awake.
    /// </summary>
    int controllerOffsetIndex = 10;
    public const int CONTROLLER_OFFSET_XBOX = 10;
    public const int CONTROLLER_OFFSET_PS4 = 20;
    public const int CONTROLLER_OFFSET_SWITCH = 30;
    /// <summary>
    /// Size of the sprite set: four groups of ten prompt slots.
    /// </summary>
    public const int ANIMS_MAX = 40;

    /// <summary>
    /// Fixed info box slot of the prompt type button, used by InfoBoxUpdateExtra and
    /// InfoBoxEditValueExtra.
    /// </summary>
    public const int EDITOR_MESSAGE_INDEX = 8;

    public WallInfoSign()
    {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 32;
        hitHeightHalf = 32;
        classType = EditObj.INFO_SIGN_CLASS;
        collFlags = Player.COLL_ALL;
        playerCanJumpAgainOnMe = false;
    }

    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0;
        // Collision is switched back on for every state.
        CollOn(true);

        switch (currentState)
        {
            case STATE_IDLE:
                {
                    // Idle hides the sign by scaling it to 0. The text position is measured from
                    // the talk box name and raised above the sign by yTextOfs. With a lerp weight
                    // of 0 it stays at that sign-based position.
                    Scale(0);
                    FontDrawer font = MidGame.staticMidGame.getFont(3);
                    font.Clear();
                    font.Append(MenuTutorialMessage.thisMenu.talkBox.getName());
                    font.SetColor(1, 1, 1, 1);
                    float letterWidth = font.letterWidth();
                    scrapDrawVec1.set(pos);
                    scrapDrawVec1.x -= letterWidth * 0.5f;
                    scrapDrawVec1.y -= yTextOfs;

                    float lerp = 0.0f;
                    scrapDrawVec1.x = MathHelp.Lerp(scrapDrawVec1.x, MenuTutorialMessage.thisMenu.talkBox.DrawPos().x, lerp);
                    scrapDrawVec1.y = MathHelp.Lerp(scrapDrawVec1.y, MenuTutorialMessage.thisMenu.talkBox.DrawPos().y, lerp);

                    break;
                }
            case STATE_ACTIVE:
                {
                    // Active restores the default scale of 2. Here the lerp weight of 1 moves the
                    // text position fully onto the talk box's draw position.
                    Scale(defaultScale);
                    FontDrawer font = MidGame.staticMidGame.getFont(3);
                    font.Clear();
                    font.Append(MenuTutorialMessage.thisMenu.talkBox.getName());
                    font.SetColor(1, 1, 1, 1);
                    float fontWidth = font.getWidth();
                    scrapDrawVec1.set(pos);
                    scrapDrawVec1.x -= fontWidth * 0.5f;
                    scrapDrawVec1.y -= yTextOfs;

                    float lerp = 1.0f;
                    scrapDrawVec1.x = MathHelp.Lerp(scrapDrawVec1.x, MenuTutorialMessage.thisMenu.talkBox.DrawPos().x, lerp);
                    scrapDrawVec1.y = MathHelp.Lerp(scrapDrawVec1.y, MenuTutorialMessage.thisMenu.talkBox.DrawPos().y, lerp);

                    break;
                }
        }
    }

    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            // Built only while null and shared by all signs. Each group of ten slots follows the
            // same layout: slots 0 and 8 are passed a count of 1 and their full image size, and
            // the other slots a count of 2.
            spriteAnimSet = new SpriteAnimationSet("data/menuart.png", ANIMS_MAX, 32, 32); 

            int width = 32;
            int height = 32;
            int posX = 0;
            int posY = 0;

            // all controls xbox
            width = 352;
            height = 224;
            posX = 1152;
            posY = 1728;
            spriteAnimSet.InitAnimData(0, true, new Point(posX, posY), 1, width, height);

            // all controls small xbox
            width = 320;
            height = 224;
            posX = 1504;
            posY = 1728;
            spriteAnimSet.InitAnimData(8, true, new Point(posX, posY), 1, width, height);

            // dash key
            posX = 736;
            posY = 1600;
            width = 48;
            height = 64;
            // The strips sit side by side, so each posX advances by twice the previous width. Dash
            // starts at 736 (width 48), the arrow key at 832 (width 64), the spacebar at 960
            // (width 48), wasd at 1056 and zoom at 1152.
            spriteAnimSet.InitAnimData(1, true, new Point(posX, posY), 2, width, height);

            // arrow key
            posX += width * 2;
            width = 64;
            spriteAnimSet.InitAnimData(2, true, new Point(posX, posY), 2, width, height);

            // spacebar
            posX += width * 2;
            width = 48;
            spriteAnimSet.InitAnimData(3, true, new Point(posX, posY), 2, width, height);
            // Slots 3 and 4 point at the same art, as do slots 5 and 6 below, so those prompt
            // pairs show the same image.
            spriteAnimSet.InitAnimData(4, true, new Point(posX, posY), 2, width, height);

            // wasd keys
            posX += width * 2;
            spriteAnimSet.InitAnimData(5, true, new Point(posX, posY), 2, width, height);
            spriteAnimSet.InitAnimData(6, true, new Point(posX, posY), 2, width, height);

            // zoom controls
            posX += width * 2;
            width = 32;
            height = 32;
            // Zoom switches to 32x32 cells after its posX step, which still used the previous
            // width of 48.
            spriteAnimSet.InitAnimData(7, true, new Point(posX, posY), 2, width, height);

            // pearl prompt
            width = 32;
            height = 32;
            posX = 1312;
            posY = 1600;
            // The pearl prompt is placed by absolute coordinates instead of continuing the strip.
            spriteAnimSet.InitAnimData(9, true, new Point(posX, posY), 2, width, height);



            //  PS4
            
            // all controls
            width = 384;
            height = 160;
            posX = 704;
            posY = 1728;
            // Second group, slots 10 to 19. With a constant width of 64, the strip steps by 128,
            // giving posX 736, 864, 992, 1120 and 1248 at posY 1664.
            spriteAnimSet.InitAnimData(10, true, new Point(posX, posY), 1, width, height);

            // all controls small
            width = 384;
            height = 160;
            posX = 704;
            posY = 1888;
            spriteAnimSet.InitAnimData(18, true, new Point(posX, posY), 1, width, height);
            

            // dash key
            width = 64;
            height = 48;
            posX = 736;
            posY = 1664;
            spriteAnimSet.InitAnimData(11, true, new Point(posX, posY), 2, width, height);

            // arrow key
            posX += width * 2;
            spriteAnimSet.InitAnimData(12, true, new Point(posX, posY), 2, width, height);

            // spacebar
            posX += width * 2;
            spriteAnimSet.InitAnimData(13, true, new Point(posX, posY), 2, width, height);
            spriteAnimSet.InitAnimData(14, true, new Point(posX, posY), 2, width, height);

            // wasd keys
            posX += width * 2;
            spriteAnimSet.InitAnimData(15, true, new Point(posX, posY), 2, width, height);
            spriteAnimSet.InitAnimData(16, true, new Point(posX, posY), 2, width, height);

            // zoom controls
            posX += width * 2;
            spriteAnimSet.InitAnimData(17, true, new Point(posX, posY), 2, width, height);

            // pearl prompt
            posX = 1504;
            posY = 1664;
            // Pearl slot 19 keeps the 64x48 size left over from the strip.
            spriteAnimSet.InitAnimData(19, true, new Point(posX, posY), 2, width, height);





            //  SWITCH
            
            // all controls
            width = 352;
            height = 144;
            posX = 1248;
            posY = 1216;
            // Third group, slots 20 to 29. Slots 21 to 27 reuse the same strip coordinates as 11
            // to 17, while the full-size images and the pearl have their own positions.
            spriteAnimSet.InitAnimData(20, true, new Point(posX, posY), 1, width, height);

            // all controls small
            width = 352;
            height = 144;
            posX = 1248;
            posY = 1360;
            spriteAnimSet.InitAnimData(28, true, new Point(posX, posY), 1, width, height);


            // dash key
            width = 64;
            height = 48;
            posX = 736;
            posY = 1664;
            spriteAnimSet.InitAnimData(21, true, new Point(posX, posY), 2, width, height);

            // arrow key
            posX += width * 2;
            spriteAnimSet.InitAnimData(22, true, new Point(posX, posY), 2, width, height);

            // spacebar
            posX += width * 2;
            spriteAnimSet.InitAnimData(23, true, new Point(posX, posY), 2, width, height);
            spriteAnimSet.InitAnimData(24, true, new Point(posX, posY), 2, width, height);

            // wasd keys
            posX += width * 2;
            spriteAnimSet.InitAnimData(25, true, new Point(posX, posY), 2, width, height);
            spriteAnimSet.InitAnimData(26, true, new Point(posX, posY), 2, width, height);

            // zoom controls
            posX += width * 2;
            spriteAnimSet.InitAnimData(27, true, new Point(posX, posY), 2, width, height);


            // pearl prompt
            posX = 1504;
            posY = 1168;
            spriteAnimSet.InitAnimData(29, true, new Point(posX, posY), 2, width, height);



            // 8bit Do



            // all controls 8 bit
            width = 352;
            height = 160;
            posX = 576;
            posY = 1184;
            // Fourth group, slots 30 to 39. Its strip starts at posX 448 and steps by 128 up to
            // 960 at posY 1120, with the pearl at (448, 1184).
            spriteAnimSet.InitAnimData(30, true, new Point(posX, posY), 1, width, height);

            // all controls small 8 bit
            width = 352;
            height = 160;
            posX = 576;
            posY = 1344;
            spriteAnimSet.InitAnimData(38, true, new Point(posX, posY), 1, width, height);


            // dash key
            width = 64;
            height = 48;
            posX = 448;
            posY = 1120;
            spriteAnimSet.InitAnimData(31, true, new Point(posX, posY), 2, width, height);

            // arrow key
            posX += width * 2;
            spriteAnimSet.InitAnimData(32, true, new Point(posX, posY), 2, width, height);

            // spacebar
            posX += width * 2;
            spriteAnimSet.InitAnimData(33, true, new Point(posX, posY), 2, width, height);
            spriteAnimSet.InitAnimData(34, true, new Point(posX, posY), 2, width, height);

            // wasd keys
            posX += width * 2;
            spriteAnimSet.InitAnimData(35, true, new Point(posX, posY), 2, width, height);
            spriteAnimSet.InitAnimData(36, true, new Point(posX, posY), 2, width, height);

            // zoom controls
            posX += width * 2;
            spriteAnimSet.InitAnimData(37, true, new Point(posX, posY), 2, width, height);

            // pearl prompt
            posX = 448;
            posY = 1184;
            spriteAnimSet.InitAnimData(39, true, new Point(posX, posY), 2, width, height);
        }
    }

    public override void LoadContent()
    {
        pos.x = 800;
        pos.y = 800;
        scale.set(defaultScale);
        origin.set(0.5f);

        // The hit half extents become 16 * 2 = 32 with the default scale.
        hitWidthHalf = 16;
        hitHeightHalf = 16;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public override bool CycleVariables(int arg0)
    {
        // Wraps to the opposite end rather than taking a modulus. From 0, a step of -1 gives 9;
        // from 9, a step of 1 gives 0; from 0, a step of 15 also gives 0.
        messageIndex += arg0;
        if (messageIndex < 0)
        {
            messageIndex = promptNames.Length - 1;
        }
        if (messageIndex >= promptNames.Length)
        {
            messageIndex = 0;
        }

        // Plays the plain slot. The next Update call replaces it with the controller-shifted slot
        // when the mouse is not awake.
        PlayAnim(messageIndex, playSpeed);

        return true;
    }

    public override int CycleAnim(int dir)
    {
        int resultIndex = messageIndex;

        // The break ends the loop after one pass, so this applies dir once with the same
        // end-wrapping as CycleVariables and returns the new index.
        for (int j = 0; j < promptNames.Length; j++)
        {
            resultIndex += dir;
            if (resultIndex >= promptNames.Length)
            {
                resultIndex = 0;
            }
            else if (resultIndex < 0)
            {
                resultIndex = promptNames.Length - 1;
            }
            break;
        }

        messageIndex = resultIndex;
        PlayAnim(messageIndex, playSpeed);

        return resultIndex;
    }

    public void Launch(Vec2 spawnPos, int newMessageIndex)
    {
        Spawn();
        pos.set(spawnPos);
        messageIndex = newMessageIndex;
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        SetState(STATE_ACTIVE);
        // Draw later draws this animation twice, passing 1 for the shadow pass and 0 for the sign
        // itself.
        currentAnimation = NewAnimationAndShadow(spriteAnimSet, messageIndex, animTimePerFrame, playSpeed);   
        controllerOffsetIndex = CONTROLLER_OFFSET_XBOX;

        // The enlarged cell size widens Draw's on-screen margin to 4 * 512 = 2048 units on each
        // side.
        cellWidth = 512;
        cellHeight = 512;
    }

    public static WallInfoSign LaunchObj(Vec2 spawnPos, int newMessageIndex)
    {
        WallInfoSign newObj = new WallInfoSign();
        newObj.LoadContent();
        // Signs go into the level's other-object list. A negative index means no slot, and null is
        // returned.
        if (MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0)
        {
            newObj.Launch(spawnPos, newMessageIndex);
            return newObj;
        }
        return null;
    }

    public static WallInfoSign LaunchObj(System.IO.StringReader scanner, bool verbose)
    {
        WallInfoSign newObj = new WallInfoSign();
        
        newObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0)
        {
            // Reading level data first lets Launch use the saved position and prompt index.
            newObj.LoadLevelData(scanner, verbose);
            newObj.Launch(newObj.pos, newObj.messageIndex);
            return newObj;
        }
        return null;
    }

    public override bool BallBumped(BallObj bumpBall)
    {
        return true;
    }

    public override bool PlayerBumped(Player bumpPlayer)
    {
        // Player contact is always accepted and has no other effect on the sign.
        return true;
    }

    public override bool AirSuckBumped(Player bumpPlayer)
    {
        if (bumpPlayer.testAirSuck)
        {
            return true;
        }
        return false;
    }

    public override void Update(FrameTime frameTime)
    {
        // The shared tutorial menu is updated from the sign's own Update, ahead of the base
        // update.
        MenuTutorialMessage.thisMenu.Update(frameTime);
        base.Update(frameTime);
        float step = frameTime.GetStep() * lm;
        currentStateTime += step;
        bobTime += step;
        // The sine of the accumulated time swings bobY smoothly between -1 and 1.
        bobY = Mathf.Sin(bobTimeMod * bobTime);

        // With the mouse not awake the controller group is used: prompt 2 plays slot 12 with the
        // offset of 10.
        if (!MidGame.mouseAwake)
        {
            PlayAnim(messageIndex + controllerOffsetIndex, playSpeed);
        }
        else
        {
            PlayAnim(messageIndex, playSpeed);
        }

        switch (currentState)
        {
            case STATE_IDLE:
                {

                    break;
                }
            case STATE_ACTIVE:
                {

                    break;
                }
        }
    }

    public override void EditorDraw()
    {
        // Forces the active state so that Draw does not skip the sign, and plays the prompt's
        // plain slot at play speed 0.
        currentState = STATE_ACTIVE;
        PlayAnim(messageIndex, 0);
        Draw();
        // Marks the sign's position with a small debug rectangle drawn over the sprite.
        PigGameBase.debugDraw.DrawRect(pos, 16, 16, 0, 1, 0, 0);
    }


    public override void Draw()
    {
        // Idle signs draw nothing.
        if (currentState == STATE_IDLE)
        {
            return;
        }

        scrapDrawVec1.set(pos);
        PrepScrapDrawVecsCamera(scrapDrawVec1, scale);

        // Culls in camera space with a margin of four cells. With cellWidth 512 after Launch, x
        // must lie between -2048 and GameWidth + 2048.
        if (drawEverything || (scrapDrawVecCam.x > -4 * cellWidth && scrapDrawVecCam.x < CalnoLioBase.GameWidth + (4 * cellWidth)
            && scrapDrawVecCam.y > -4 * cellHeight && scrapDrawVecCam.y < CalnoLioBase.GameHeight + (4 * cellHeight)))
        {
            // The shadow is drawn first, offset by shadowOfsExtraHigh and at shadowAlpha, so the
            // sign draws over it. The sign itself is raised by bobY * bobYMod.
            scrapDrawVec1.add(shadowOfsExtraHigh);
            currentAnimation.Draw(1, scrapDrawVec1, 0, origin, scale, 0, 0, 0, shadowAlpha);
            scrapDrawVec1.set(pos);
            scrapDrawVec1.y -= (bobY) * bobYMod;
            currentAnimation.Draw(0, scrapDrawVec1, 0, origin, scale, color);
        }
    }

    public override void DrawMenuSpecial()
    {
        // The UI flag is forced on for the talk box and restored afterwards, so the caller's
        // setting is kept.
        bool oldUI = BatchQuad.isUI;
        BatchQuad.isUI = true;

        FontDrawer font = MidGame.staticMidGame.getFont(3);
        if (currentState == STATE_ACTIVE)
        {
            // The talk box appears only while the sign is active, matching the hidden idle state.
            MenuTutorialMessage.thisMenu.talkBox.Draw();
        }

        BatchQuad.isUI = oldUI;
    }


    public override String SaveEditorData(String saveStr, bool verbose)
    {
        int editIndex = 0;

        saveStr = base.SaveEditorData(saveStr, verbose);

        // prompt type
        saveStr = SaveVerbose(saveStr, editorNames[editIndex], verbose);
        // The prompt index is the sign's only extra saved value and must stay in step with
        // LoadLevelData.
        saveStr = EditObj.saveValue(saveStr, messageIndex);
        editIndex++;


        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);

        // prompt type
        LoadVerbose(scanner, verbose);
        // Read back in the order SaveEditorData writes it; Launch uses the loaded value as it
        // stands.
        messageIndex = LoadInt(scanner);
    }

    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int editIndex = 0;

        // prompt type
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[editIndex], infoIndex);
        editIndex++;
        infoIndex++;

        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        // promptNames[messageIndex] needs an index from 0 to 9, and the edit handler below clamps
        // typed values to that range. The prompt name is appended to the button label before its
        // value is refreshed.
        EditorButtonInput inputButton = (EditorButtonInput)(infoButtons[EDITOR_MESSAGE_INDEX]);
        String infoString = promptNames[messageIndex];
        inputButton.AddToButtonName(" " + infoString);
        UpdateEditorBox((EditorButtonInput)(infoButtons[EDITOR_MESSAGE_INDEX]), messageIndex);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_MESSAGE_INDEX:
                messageIndex = inputButton.GetInt();
                // Out-of-range input is clamped to the nearest valid prompt: -3 becomes 0 and 12
                // becomes 9.
                if (messageIndex < 0)
                {
                    messageIndex = 0;
                }
                else if (messageIndex >= promptNames.Length)
                {
                    messageIndex = promptNames.Length - 1;
                }
                break;


        }
    }

    public override void Copy(PigGameObj src)
    {
        base.Copy(src);

        // The cast requires src to be a WallInfoSign; only the prompt index is copied here.
        WallInfoSign srcGameObj = (WallInfoSign)src;
        messageIndex = srcGameObj.messageIndex;
    }



}
