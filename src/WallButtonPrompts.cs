/*
 * Shows a control-prompt animation near the player when they touch this wall block, or when the
 * closest player gets stuck, captures a ball, or carries enough balls near a marker. StaticLoad
 * must run first. It fills the shared sprite set with one keyboard row of prompts and three
 * controller rows at fixed offsets, then builds staticDraw for use in menus through DrawNow.
 * LaunchObj registers an instance with the level, and Launch picks its prompt and display budget.
 * Update then drives the idle, grow-in, shown and shrink-out states, and Draw queues itself for
 * the level's menu-special pass, where DrawMenuSpecial draws it; the static lastHit lets only one
 * bumped prompt open at a time.
 */
using UnityEngine;

public sealed class WallButtonPrompts : WallBlock
{
    /// <summary>
    /// Shared by every instance and null until StaticLoad fills it; Launch and DrawNow read it, so
    /// StaticLoad must run before any prompt is launched.
    /// </summary>
    static SpriteAnimationSet spriteAnimSet = null;

    /// <summary>
    /// States driven by SetState and Update: idle draws nothing, intro grows the prompt in, shown
    /// holds it, and outro shrinks it back to idle.
    /// </summary>
    public const int STATE_IDLE = 0;
    public const int STATE_BUMPED = 1;
    public const int STATE_BUMPED_PLAYER_INTRO = 2;
    public const int STATE_BUMPED_PLAYER = 3;
    public const int STATE_BUMPED_PLAYER_OUTRO = 4;

    const float bumpedTime = 1000;
    /// <summary>
    /// Length in step units of both the grow-in and the shrink-out; Update divides the state time
    /// by it to get the ratio that drives scale and offset.
    /// </summary>
    const float bumpedPlayerTransitionTime = 150;

    SpriteAnimation controlsAnim;

    public const int objMax = 30;

    /// <summary>
    /// Re-armed on every player bump, and also while a stuck or captured-ball condition holds. The
    /// prompt may only close once 500 units pass without a re-arm, so it stays up while the cause
    /// persists.
    /// </summary>
    DelayTimer playerBumpedReset = new DelayTimer(500);

    /// <summary>
    /// Keyboard prompt index 0..10, which also indexes playSpeeds and promptNames; the controller
    /// variant is found by adding controllerOffsetIndex.
    /// </summary>
    int messageIndex = 0;

    public const int PROMPT_MOVE_CONTROLS = 0;
    public const int PROMPT_DPAD_CONTROLS = 1;
    public const int PROMPT_HOLD_BREATH = 2;
    public const int PROMPT_SPIT = 3;
    public const int PROMPT_BOOST = 4;
    public const int PROMPT_BARF_WHEN_STUCK = 5;
    public const int PROMPT_ZOOM = 6;
    public const int PROMPT_CONTEXT_SPIT = 7;
    public const int PROMPT_CONTEXT_BOOST = 8;
    public const int PROMPT_PEARL_MENU = 9;
    public const int PROMPT_GET_STUCK_HERE = 10;


    /// <summary>
    /// Each controller's prompts sit in the sprite set at the keyboard index plus its offset, so
    /// Xbox spit is 3 + 12 = 15. ANIMS_MAX = 48 covers the Switch block up to 36 + 10 = 46.
    /// </summary>
    public const int CONTROLLER_OFFSET_XBOX = 12;
    public const int CONTROLLER_OFFSET_PS4 = 24;
    public const int CONTROLLER_OFFSET_SWITCH = 36;

    public const int ANIMS_MAX = 48;

    /// <summary>
    /// Set by Draw when it queues the object for the level's menu-special pass, and cleared by
    /// DrawMenuSpecial after the real draw.
    /// </summary>
    bool needsDrawMenu = false;

    /// <summary>
    /// One speed per keyboard prompt index. Controller variants reuse the entry of their keyboard
    /// index, so the array only needs one entry per prompt name.
    /// </summary>
    public float[] playSpeeds = new float[]{ .125f, .125f, .0625f, .5f, .125f, .125f, .125f, .5f, .5f, .5f, .125f };

    /// <summary>
    /// Minimum time the shown state lasts; Launch raises it to 3000 for the pearl menu.
    /// </summary>
    float bumpedPlayerTime = bumpedTime;

    float yTextOfs = 40;

    Vec2 drawOfs = new Vec2(0,-128);
    /// <summary>
    /// Full offset from the anchor point. SetState picks +128 or -128 when a prompt opens, and the
    /// intro and outro move drawOfs.y toward or away from this value.
    /// </summary>
    float drawOfsLength = -128;

    /// <summary>
    /// Prompt that last opened from a bump. While it is not idle, no other prompt can open from a
    /// bump; Launch clears it.
    /// </summary>
    static WallButtonPrompts lastHit = null;

    /// <summary>
    /// Shared instance that StaticLoad builds, used to draw prompts in menus through DrawNow.
    /// </summary>
    public static WallButtonPrompts staticDraw = null;

    float defaultScale = 2.5f;
    float rightSideBufferX = 16;
    /// <summary>
    /// -1 means unlimited. Launch sets a count only for the four budgeted prompts; each showing
    /// lowers it, and at 0 the prompt no longer opens.
    /// </summary>
    int displayCount = -1;
    int displayMax = 25;
    int displayMaxOverworld = 5;

    /// <summary>
    /// Launch sets this to the Xbox offset; it is added to messageIndex whenever the mouse is not
    /// awake.
    /// </summary>
    int controllerOffsetIndex = CONTROLLER_OFFSET_XBOX;

    /// <summary>
    /// Info-box slot where InfoBoxUpdateExtra and InfoBoxEditValueExtra expect the Prompt Type
    /// field.
    /// </summary>
    public const int EDITOR_MESSAGE_INDEX = 8;

    /// <summary>
    /// One editor name per prompt index. Its length of 11 is the bound that CycleVariables,
    /// CycleAnim and InfoBoxEditValueExtra wrap or clamp to.
    /// </summary>
    string[] promptNames = new string[]{ "How to Move", "Direction Controls", "Hold Breath", "How to Spit", "Boost Controls", "Barf When Stuck", "Zoom Controls", "Contextual Spit",
                                            "Contextual Boost", "Pearl Menu", "Get Stuck Here" };

    bool keyboardVersion = true;

    /// <summary>
    /// The hit extents set here are replaced by LoadContent, which sizes them from the scale.
    /// </summary>
    public WallButtonPrompts() : base()
    {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 32f;
        hitHeightHalf = 32f;

        classType = 153;

        collFlags = 10; //needed for primary checks

        playerCanJumpAgainOnMe = false;
        
        editorSinglePlacement = true;

        wallBlockType = false;
    }

    public override void SetState(int newState)
    {
        // Every state change restarts the state clock and turns collision on, so the intro and
        // outro ratios always start from 0.
        currentState = newState;
        currentStateTime = 0;
        CollOn(true);
        switch(currentState)
        {
            case (STATE_BUMPED_PLAYER_INTRO):
				// Prompts within 256 units of the level's minimum y get a +128 offset and all
				// others get -128, so a prompt near that edge is placed on the other side.
				if(this.pos.y < currentLevel.levelExtentsMinActual.y + 256)
				{
					drawOfsLength = 128;
				}
				else
				{
					drawOfsLength = -128;
				}
				// Sets the full offset at once; Update's intro case then overwrites it each frame
				// with the growing fraction.
				drawOfs.y = drawOfsLength;
                break;

            case (STATE_BUMPED_PLAYER):
                break;

            case (STATE_BUMPED_PLAYER_OUTRO):
                // Each finished showing uses up one of the limited displays; prompts opened from
                // their own checks in Update already counted it when opening.
                if(displayCount > 0 && messageIndex != PROMPT_BARF_WHEN_STUCK && messageIndex != PROMPT_CONTEXT_SPIT)
                {
                    displayCount--;
                }
                break;
        }
    }

    /// <summary>
    /// Draws one prompt right away at drawPos using the menu clock. It swaps in the controller
    /// variant when the mouse is not awake, restarts the animation only when the index changes, and
    /// forces the shown state because Draw skips idle prompts.
    /// </summary>
    public void DrawNow(Vec2 drawPos, int animIndex)
    {
        messageIndex = animIndex;

        int newAnimIndex = animIndex;

        if(!MidGame.mouseAwake)
        {
            newAnimIndex += controllerOffsetIndex;
        }
        
        if(MidGame.mouseAwake)
        {
            newAnimIndex = animIndex;
        }

        if(currentAnimation.AnimIndex() != newAnimIndex)
        {
            PlayAnim(newAnimIndex, 1);
        }

        currentAnimation.Update(MidGame.staticMidGame.menuFrameTime);

        pos.set(drawPos);
        pos.y -= drawOfs.y;

        currentState = STATE_BUMPED_PLAYER;

        Scale(defaultScale);
        Draw();
    }

    /// <summary>
    /// Runs its body only once, because later calls find the set already built.
    /// </summary>
    public static void StaticLoad()
    {
        if(spriteAnimSet == null)
        {
            // 48 animation slots cut in 32-pixel cells from the menu art. Each InitAnimData call
            // below gives a slot, a source point, a frame count and a frame size.
            spriteAnimSet = new SpriteAnimationSet("data/menuart.png", ANIMS_MAX, 32, 32);

            int findColumnsOverride = 48;
            int findLinesOverride = 64;
            int x = 23 * 32;
            int y = 50 * 32;
            spriteAnimSet.InitAnimData(PROMPT_MOVE_CONTROLS, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            // Each prompt has two frames side by side, so the next prompt starts two frame-widths
            // later: 736 + 2 * 48 = 832 for the direction prompt.
            x += findColumnsOverride * 2;

            
            findColumnsOverride = 64;
            spriteAnimSet.InitAnimData(PROMPT_DPAD_CONTROLS, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;

            findColumnsOverride = 48;
            spriteAnimSet.InitAnimData(PROMPT_HOLD_BREATH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;

            // Boost and contextual boost share one source, as do barf, spit and contextual spit
            // further down, so these prompts show the same art.
            spriteAnimSet.InitAnimData(PROMPT_BOOST, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_CONTEXT_BOOST, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;

            findColumnsOverride = 32;
            findLinesOverride = 32;
            spriteAnimSet.InitAnimData(PROMPT_ZOOM, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);

            x += findColumnsOverride * 2;

            findColumnsOverride = 48;
            findLinesOverride = 32;
            spriteAnimSet.InitAnimData(PROMPT_BARF_WHEN_STUCK, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_SPIT, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_CONTEXT_SPIT, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);

            findColumnsOverride = 32;
            findLinesOverride = 32;
            // Pearl menu and get-stuck-here use fixed source points instead of the running x.
            // Get-stuck-here has three 128 by 64 frames, and every controller row reuses the same
            // source for it.
            spriteAnimSet.InitAnimData(PROMPT_PEARL_MENU, true, new Point(41 * 32, 50 * 32), 2, findColumnsOverride, findLinesOverride);
            
            findColumnsOverride = 128;
            findLinesOverride = 64;
            spriteAnimSet.InitAnimData(PROMPT_GET_STUCK_HERE, true, new Point(960, 672), 3, findColumnsOverride, findLinesOverride);

            //xbox controller prompts
            findColumnsOverride = 64;
            // Controller rows use 64 by 48 frames and repeat the keyboard layout, with each index
            // shifted by that row's offset.
            findLinesOverride = 48;
            x = 23 * 32;
            y = 52 * 32;
            spriteAnimSet.InitAnimData(PROMPT_MOVE_CONTROLS + CONTROLLER_OFFSET_XBOX, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_DPAD_CONTROLS + CONTROLLER_OFFSET_XBOX, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_HOLD_BREATH + CONTROLLER_OFFSET_XBOX, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_BOOST + CONTROLLER_OFFSET_XBOX, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_CONTEXT_BOOST + CONTROLLER_OFFSET_XBOX, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_ZOOM + CONTROLLER_OFFSET_XBOX, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_BARF_WHEN_STUCK + CONTROLLER_OFFSET_XBOX, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_SPIT + CONTROLLER_OFFSET_XBOX, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_CONTEXT_SPIT + CONTROLLER_OFFSET_XBOX, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_PEARL_MENU + CONTROLLER_OFFSET_XBOX, true, new Point(47 * 32, 52 * 32), 2, findColumnsOverride, findLinesOverride);
            findColumnsOverride = 128;
            findLinesOverride = 64;
            spriteAnimSet.InitAnimData(PROMPT_GET_STUCK_HERE + CONTROLLER_OFFSET_XBOX, true, new Point(960, 672), 3, findColumnsOverride, findLinesOverride);

            //ps4 controller prompts
            findColumnsOverride = 64;
            findLinesOverride = 48;
            x = 1248;
            y = 1120;
            spriteAnimSet.InitAnimData(PROMPT_MOVE_CONTROLS + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_DPAD_CONTROLS + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_HOLD_BREATH + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_BOOST + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_CONTEXT_BOOST + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x = 1248;
            y = 1168;
            spriteAnimSet.InitAnimData(PROMPT_ZOOM + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_BARF_WHEN_STUCK + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_SPIT + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_CONTEXT_SPIT + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x = 1504;
            y = 1168;
            spriteAnimSet.InitAnimData(PROMPT_PEARL_MENU + CONTROLLER_OFFSET_PS4, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            findColumnsOverride = 128;
            findLinesOverride = 64;
            spriteAnimSet.InitAnimData(PROMPT_GET_STUCK_HERE + CONTROLLER_OFFSET_PS4, true, new Point(960, 672), 3, findColumnsOverride, findLinesOverride);

            //switch controller prompts
            findColumnsOverride = 64;
            findLinesOverride = 48;
            x = 14 * 32;
            y = 1120;
            spriteAnimSet.InitAnimData(PROMPT_MOVE_CONTROLS + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_DPAD_CONTROLS + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_HOLD_BREATH + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_BOOST + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_CONTEXT_BOOST + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_ZOOM + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x += findColumnsOverride * 2;
            spriteAnimSet.InitAnimData(PROMPT_BARF_WHEN_STUCK + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_SPIT + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            spriteAnimSet.InitAnimData(PROMPT_CONTEXT_SPIT + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            x = 14 * 32;
            y = 37 * 32;
            spriteAnimSet.InitAnimData(PROMPT_PEARL_MENU + CONTROLLER_OFFSET_SWITCH, true, new Point(x, y), 2, findColumnsOverride, findLinesOverride);
            findColumnsOverride = 128;
            findLinesOverride = 64;
            spriteAnimSet.InitAnimData(PROMPT_GET_STUCK_HERE + CONTROLLER_OFFSET_SWITCH, true, new Point(960, 672), 3, findColumnsOverride, findLinesOverride);
         
            // Built last, because Launch creates its animation from spriteAnimSet, which must
            // already hold every slot.
            staticDraw = new WallButtonPrompts();
            staticDraw.LoadContent();
            staticDraw.Launch(Vec2.ZERO, 0);
        }
    }

	/// <summary>
	/// Puts the object at a default spot and sizes the hit box from the 2.5 scale: 16 * 2.5 gives a
	/// half-width and half-height of 40.
	/// </summary>
	public override void LoadContent()
	{
        pos.x = 32 * 25;
        pos.y = 32 * 25;

        scale.set(defaultScale);

        origin.set(.5f,.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;

		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
        
	}

    /// <summary>
    /// Steps the prompt by arg0 for the editor and plays its keyboard art. A result out of range
    /// jumps to the opposite end rather than wrapping by modulo, so from 0 a step of -1 or of -15
    /// both give 10.
    /// </summary>
    public override bool CycleVariables(int arg0)
    {
        messageIndex += arg0;

        if(messageIndex < 0)
        {
            messageIndex = promptNames.Length - 1;
        }

        if(messageIndex >= promptNames.Length)
        {
            messageIndex = 0;
        }

        PlayAnim(messageIndex, playSpeeds[messageIndex]);

        return true;
    }

    /// <summary>
    /// The loop body runs only once, since it pushes doEscape past the bound, so this is a single
    /// wrapped step: from 10 with dir +1 it gives 0. It plays the keyboard art and returns the new
    /// index.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int newIndex = messageIndex;
        int doEscape = 0;
        while(doEscape++ < promptNames.Length)
        {
            newIndex += dir;

            if(newIndex >= promptNames.Length)
            {
                newIndex = 0;
            }
            else if(newIndex < 0)
            {
                newIndex = promptNames.Length - 1;
            }

            doEscape = 9999;
        }
        messageIndex = newIndex;

        PlayAnim(messageIndex, playSpeeds[messageIndex]);
        return newIndex;
    }

    /// <summary>
    /// Gives a registered instance its position and prompt, resets it to idle and rebuilds its
    /// animations. It expects LoadContent to have set the hit size and StaticLoad to have filled
    /// the sprite set.
    /// </summary>
    public void Launch( Vec2 spawnPos, int newMessageIndex)
    {
        // Clearing the shared lastHit lets any prompt open from the next bump.
        lastHit = null;

        Spawn(); //get an index in WallController arrays...

        pos.set(spawnPos);
        messageIndex = newMessageIndex;

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();

        SetState(STATE_IDLE);

        // In play, prompts start at scale 0 and stay invisible until the intro grows them; in the
        // editor they keep full scale so they can be seen.
        if(!PigGameBase.editorActive)
        {
            Scale(0);
        }

        currentAnimation = spriteAnimSet.NewAnimation(messageIndex, animTimePerFrame, playSpeeds[messageIndex]);
        currentAnimation.CreateSprites(2);
        currentAnimation.SetupSprite(INACTIVE_SPRITE, false, origin, 0, pos, angle, scale, color);
        currentAnimation.SetupSprite(ACTIVE_SPRITE, false, origin, 0, pos, angle, scale, color);

        // Only these four prompts get a display budget: 5 on the world map and 25 elsewhere. All
        // other prompts keep -1 and show without limit.
        if(messageIndex == PROMPT_CONTEXT_SPIT || messageIndex == PROMPT_CONTEXT_BOOST || 
            messageIndex == PROMPT_BARF_WHEN_STUCK || messageIndex == PROMPT_PEARL_MENU)
        {
            if(MidGame.mapActive == MidGame.MAP_STATUS.WORLD)
            {
                displayCount = displayMaxOverworld;
            }
            else
            {
                displayCount = displayMax;
            }
        }

        controlsAnim = NewAnimationFull(spriteAnimSet, messageIndex, animTimePerFrame, playSpeeds[messageIndex]);

        controllerOffsetIndex = CONTROLLER_OFFSET_XBOX;

        // Starts on the controller variant when the mouse is not awake; while the prompt is open,
        // Update keeps swapping between the two.
        if(!MidGame.mouseAwake)
        {
            PlayAnim(messageIndex + controllerOffsetIndex, playSpeeds[messageIndex]);
        }
        else
        {
            PlayAnim(messageIndex, playSpeeds[messageIndex]);
        }

        if(messageIndex == PROMPT_PEARL_MENU)
        {
            bumpedPlayerTime = 3000;
        }
    }

    /// <summary>
    /// Registers a new prompt as a level object and then launches it. It returns null when the
    /// level gives no slot (a negative result), and in that case the object is never launched.
    /// </summary>
    public static WallButtonPrompts LaunchObj( Vec2 spawnPos, int newMessageIndex )
    {
        WallButtonPrompts addMe = new WallButtonPrompts();

        addMe.LoadContent();

        int result = MidGame.CurrentLevel().GetNewOtherObj(addMe);

        if(result >= 0)
        {
            addMe.Launch(spawnPos, newMessageIndex);

            return addMe;
        }

        return null;
    }

    /// <summary>
    /// Reads the saved data first, so that Launch uses the loaded position and prompt index.
    /// </summary>
    public static WallButtonPrompts LaunchObj( System.IO.StringReader scanner, bool verbose )
    {
        WallButtonPrompts loadMe = new WallButtonPrompts();

        loadMe.LoadContent();

        int result = MidGame.CurrentLevel().GetNewOtherObj(loadMe);

        if(result >= 0)
        {
            loadMe.LoadLevelData(scanner, verbose);

            loadMe.Launch(loadMe.pos, loadMe.messageIndex);

            return loadMe;
        }

        return null;
    }

    public override bool BallBumped( BallObj bumpBall )
    {
        return true;
    }

    void ClosePrompt()
    {
        if(currentState == STATE_BUMPED_PLAYER_INTRO || currentState == STATE_BUMPED_PLAYER)
        {
            SetState(STATE_BUMPED_PLAYER_OUTRO);
        }
    }

    /// <summary>
    /// Opens a prompt when the player touches it. The prompts that Update opens from their own
    /// conditions are ignored here, and a prompt whose budget is used up stays shut.
    /// </summary>
    public override bool PlayerBumped( Player bumpPlayer )
    {
        if(messageIndex == PROMPT_BARF_WHEN_STUCK || messageIndex == PROMPT_GET_STUCK_HERE || 
            messageIndex == PROMPT_CONTEXT_SPIT || messageIndex == PROMPT_CONTEXT_BOOST)
        {
            return true;
        }

        if(displayCount == -1 || displayCount > 0)
        {
            // Another prompt blocks this one only while that prompt is not idle.
            if(lastHit == null || lastHit == this || lastHit.currentState == STATE_IDLE)
            {
                lastHit = this;

                // Opens only if the timer has run out since the last bump and the prompt is not
                // already open or closing. The reset below keeps an open prompt up while the
                // player stays in contact.
                if(playerBumpedReset.isReady())
                {
                    if(currentState != STATE_BUMPED_PLAYER_INTRO && currentState != STATE_BUMPED_PLAYER &&
                        currentState != STATE_BUMPED_PLAYER_OUTRO)
                    {
                        SetState(STATE_BUMPED_PLAYER_INTRO);
                    }
                }
                playerBumpedReset.reset();
            }
        }

        return true;
    }

    /// <summary>
    /// Reports an air-suck hit only when the player's testAirSuck flag is set.
    /// </summary>
    public override bool AirSuckBumped(Player bumpPlayer)
    {
        return bumpPlayer.testAirSuck;
    }

    /// <summary>
    /// Advances the state clock and the bump timer by the scaled step, keeps the art matched to the
    /// current input device while the prompt is open, then runs the state machine.
    /// </summary>
    public override void Update(FrameTime frameTime)
    {

        MenuTutorialMessage.thisMenu.Update(frameTime);
        
        base.Update(frameTime);

        float step = frameTime.GetStep() * lm;

        currentStateTime += step;

        playerBumpedReset.update(step);

        if(currentState != STATE_IDLE)
        {
            // Checked every frame, so the art switches between the keyboard and controller
            // versions as soon as mouseAwake changes.
            if(!MidGame.mouseAwake)
            {
                if(GetAnimIndex() != messageIndex + controllerOffsetIndex)
                {
                    PlayAnim(messageIndex + controllerOffsetIndex, playSpeeds[messageIndex]);
                }
            }
            else
            {
                if(GetAnimIndex() != messageIndex)
                {
                    PlayAnim(messageIndex, playSpeeds[messageIndex]);
                }
            }
        }

        switch(currentState)
        {
            case(STATE_IDLE):
                // The get-stuck prompt ignores the display budget. It opens when the closest
                // player carries at least ballMaxStuckOneBlock balls and is left of pos.x + 15,
                // and closes past pos.x + 16; with pos.x at 500 it opens below 515 and closes
                // above 516.
                if(messageIndex == PROMPT_GET_STUCK_HERE)
                {
                    Player closePlayer = MidGame.ClosestCurrentPlayer(pos);

                    if(closePlayer.BallCount() >= Player.ballMaxStuckOneBlock && closePlayer.pos.x < pos.x + rightSideBufferX - 1)
                    {
                        SetState(STATE_BUMPED_PLAYER_INTRO);
                    }
                }
                else if(displayCount == -1 || displayCount > 0)
                {
                    if(messageIndex == PROMPT_BARF_WHEN_STUCK)
                    {
                        Player stuckPlayer = MidGame.ClosestCurrentPlayer(pos);

                        if(stuckPlayer != null && stuckPlayer.IsStuck())
                        {
                            // These two prompts count their showing here when they open, which is
                            // why SetState's outro skips them.
                            displayCount--;
                            playerBumpedReset.reset();
                            SetState(STATE_BUMPED_PLAYER_INTRO);
                        }
                    }

                    if(messageIndex == PROMPT_CONTEXT_SPIT)
                    {
                        Player capturePlayer = MidGame.CurrentPlayer();

                        if(capturePlayer != null && capturePlayer.CapturedBall())
                        {
                            displayCount--;
                            playerBumpedReset.reset();
                            SetState(STATE_BUMPED_PLAYER_INTRO);
                        }
                    }
                }
                break;
                    
            case (STATE_BUMPED_PLAYER_INTRO):
                // The ratio grows from 0 to about 1 over 150 units. At 75 units it is 0.5, which
                // gives a scale of 1.25 and an offset of -64 for a -128 length.
                float yRatio = currentStateTime / bumpedPlayerTransitionTime;
                float newScale = defaultScale * yRatio;

                drawOfs.y = drawOfsLength * yRatio;
                Scale(newScale);

                // Snaps to the exact full values, since the last step can overshoot 150.
                if(currentStateTime > bumpedPlayerTransitionTime)
                {
                    drawOfs.y = drawOfsLength;
                    Scale(defaultScale);
                    SetState(STATE_BUMPED_PLAYER);
                }

                break;

            case (STATE_BUMPED_PLAYER):

                if(messageIndex == PROMPT_GET_STUCK_HERE)
                {
                    Player closePlayer = MidGame.ClosestCurrentPlayer(pos);

                    if(closePlayer.BallCount() < Player.ballMaxStuckOneBlock || closePlayer.pos.x > pos.x + rightSideBufferX)
                    {
                        SetState(STATE_BUMPED_PLAYER_OUTRO);
                    }
                }
                else
                {
                    // While the condition still holds, re-arming the timer keeps the prompt open
                    // past bumpedPlayerTime.
                    if(messageIndex == PROMPT_BARF_WHEN_STUCK && playerBumpedReset.isReady())
                    {
                        Player stuckPlayer = MidGame.ClosestCurrentPlayer(pos);

                        if(stuckPlayer != null && stuckPlayer.IsStuck())
                        {
                            playerBumpedReset.reset();
                        }
                    }

                    if(messageIndex == PROMPT_CONTEXT_SPIT && playerBumpedReset.isReady())
                    {
                        Player capturePlayer = MidGame.CurrentPlayer();

                        if(capturePlayer != null && capturePlayer.CapturedBall())
                        {
                            playerBumpedReset.reset();
                        }
                    }

                    // Closes only when the minimum show time has passed and 500 units have gone by
                    // without a bump or a re-arm.
                    if(playerBumpedReset.isReady() && currentStateTime > bumpedPlayerTime)
                    {
                        SetState(STATE_BUMPED_PLAYER_OUTRO);
                    }
                }
                break;

            case(STATE_BUMPED_PLAYER_OUTRO):
                
                // Mirror of the intro: at 75 units the ratio is 0.5 and the prompt is half size.
                yRatio = 1 - (currentStateTime/ bumpedPlayerTransitionTime);

                drawOfs.y = drawOfsLength * yRatio;

                newScale = defaultScale * yRatio;

                Scale(newScale);

                if(currentStateTime > bumpedPlayerTransitionTime)
                {
                    // Clears the offset so the next intro starts again from the anchor point.
                    drawOfs.y = 0;
                    SetState(STATE_IDLE);
                }
                break;
        }

    }
    
    /// <summary>
    /// Forces the shown state so Draw does not skip the prompt, shows the keyboard art at a play
    /// speed of 0, and marks the position with a 16-unit debug rectangle.
    /// </summary>
    public override void EditorDraw()
    {
        currentState = STATE_BUMPED_PLAYER;

        PlayAnim(messageIndex, 0);

        Draw();

        PigGameBase.debugDraw.DrawRect(pos, 16, 16, 0, 1, 0, 0);
    }

    /// <summary>
    /// Draws nothing when prompts are turned off or the prompt is idle. While needsDrawMenu is
    /// clear, a call only queues the object for the level's menu-special pass and returns; the real
    /// draw happens when DrawMenuSpecial calls back with the flag set.
    /// </summary>
    public override void Draw()
    {
        if(MidGame.showButtonPrompts)
        {
            if(currentState != STATE_IDLE)
            {
                if(!needsDrawMenu)
                {
                    needsDrawMenu = true;

                    MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);

                    return;
                }
                
                // The get-stuck prompt stays 100 units left of the block and fades with its
                // horizontal distance from the player. Below 60 the alpha is 0.4, and from 60 to
                // 420 it runs from 0.5 to 1, so at 240 it is 0.5 + 0.5 * 0.5 = 0.75.
                if(messageIndex == PROMPT_GET_STUCK_HERE)
                {
                    scrapDrawVec1.set(pos);
                    scrapDrawVec1.subtract(100,0);

                    Player closePlayer = MidGame.CurrentPlayer();

                    float dist = Mathf.Abs(pos.x - closePlayer.pos.x);

                    float alphaColor = 1;

                    float maxAlphaColor = .4f;
                    float minAlphaDist = 60;
                    float maxAlphaDist = 420;

                    if(dist < minAlphaDist)
                    {
                        alphaColor = maxAlphaColor;
                    }
                    else if(dist < maxAlphaDist)
                    {
                        alphaColor = Mathf.Lerp(.5f,1,(dist - minAlphaDist) / (maxAlphaDist - minAlphaDist));
                    }

                    currentAnimation.Draw(INACTIVE_SPRITE, scrapDrawVec1, 0, origin, scale, new Color(1,1,1,alphaColor));
                    
                    return;
                }

                // Other prompts float at drawOfs from their anchor, turned by the block's angle.
                scrapDrawVec1.set(drawOfs);
                MathHelp.RotateVector(scrapDrawVec1, MathHelp.toRadians(angle));

                // Contextual prompts also turn with the player; barf does so only while the
                // player's angle is strictly between 240 and 300.
                if(messageIndex == PROMPT_CONTEXT_SPIT || messageIndex == PROMPT_CONTEXT_BOOST)
                {
                    if(!PigGameBase.editorActive)
                    {
                        Player closePlayer = MidGame.CurrentPlayer();
                        MathHelp.RotateVector(scrapDrawVec1, MathHelp.toRadians( closePlayer.angle) );
                    }
                }
                else if(messageIndex == PROMPT_BARF_WHEN_STUCK)
                {
                    if(!PigGameBase.editorActive)
                    {
                        Player closePlayer = MidGame.CurrentPlayer();
                        if(closePlayer.angle > 240 && closePlayer.angle < 300)
                        {
                            MathHelp.RotateVector(scrapDrawVec1, MathHelp.toRadians( closePlayer.angle) );
                        }
                    }
                }

                // In play the prompt follows the current player and is skipped during special
                // video capture; in the editor it sits on the block.
                if(!PigGameBase.editorActive)
                {
                    if(MidGame.captureVideoSpecial)
                    {
                        return;
                    }

                    scrapDrawVec1.add(MidGame.CurrentPlayer().pos);
                }
                else
                {
                    scrapDrawVec1.add(pos);
                }
                
                PrepScrapDrawVecsCamera(scrapDrawVec1, scale);

                // Skips prompts more than two cells outside the screen, unless drawEverything is
                // set.
                if(PigGameObj.drawEverything ||
                    (scrapDrawVecCam.x > -2 * cellWidth && scrapDrawVecCam.x < CalnoLioBase.GameWidth + 2 * cellWidth &&
                    scrapDrawVecCam.y > -2 * cellHeight && scrapDrawVecCam.y < CalnoLioBase.GameHeight + 2 * cellHeight ) )
                {
                        

                    // Two shadow passes, at shadowOfsHigh and at shadowOfs2. Each shift is undone
                    // right after, so the main sprite is drawn at the unshifted point.
                    scrapDrawVec1.add(shadowOfsHigh);
                    currentAnimation.Draw(ACTIVE_SPRITE, scrapDrawVec1, 0, origin, scrapDrawVec2, 0, 0, 0, shadowAlpha);
                    scrapDrawVec1.subtract(shadowOfsHigh);

                    scrapDrawVec1.add(shadowOfs2);
                    currentAnimation.Draw(ACTIVE_SPRITE, scrapDrawVec1, 0, origin, scrapDrawVec2, 0, 0, 0, shadowAlpha);
                    scrapDrawVec1.subtract(shadowOfs2);
                    
                    currentAnimation.Draw(INACTIVE_SPRITE, scrapDrawVec1, 0, origin, scrapDrawVec2, color);
                }
            }
        }
    }
    
    /// <summary>
    /// Called from the level's menu-special pass after Draw queued this object. Clearing the flag
    /// afterwards makes the next Draw queue it again.
    /// </summary>
    public override void DrawMenuSpecial()
    {
        if(MidGame.captureVideoSpecial)
        {
            return;
        }

        Draw();
        needsDrawMenu = false;
    }

    static string[] editorNames = new string[]{ "Prompt Type" };
    
    /// <summary>
    /// Writes the base data, then the Prompt Type label through SaveVerbose and then messageIndex.
    /// LoadLevelData reads them back in the same order, so the two methods must change together.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int loadInt = 0;

        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = SaveVerbose(saveStr, editorNames[loadInt], verbose);
        saveStr = EditObj.saveValue(saveStr, messageIndex);
        loadInt++;

        return saveStr;
    }

    public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);

        LoadVerbose(scanner, verbose);
        messageIndex = LoadInt(scanner);
        
    }
    
    /// <summary>
    /// Adds one integer field named Prompt Type at the next info slot and advances infoIndex;
    /// InfoBoxUpdateExtra expects that slot to be EDITOR_MESSAGE_INDEX.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int loadInt = 0;
        infoButtons[infoIndex] = InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu, editorNames[loadInt], infoIndex);
        loadInt++;
        infoIndex++;

        return infoButtons;
    }

    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        EditorButtonInput inputButton = (EditorButtonInput)infoButtons[EDITOR_MESSAGE_INDEX];

        // messageIndex must be in 0..10 here or the promptNames lookup throws; the edit path below
        // clamps to that range.
        string writeStr = promptNames[messageIndex];

        inputButton.AddToButtonName(" " + writeStr);

        //updates general editor name and position values...
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_MESSAGE_INDEX], messageIndex);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch(functionNumber)
        {
            case EDITOR_MESSAGE_INDEX: 
                messageIndex = inputButton.GetInt(); 

                // Clamps rather than wraps, unlike CycleVariables: an entry of 15 becomes 10 and
                // an entry of -3 becomes 0.
                if(messageIndex < 0)
                {
                    messageIndex = 0;
                }
                else if(messageIndex >= promptNames.Length)
                {
                    messageIndex = promptNames.Length - 1;
                }
                break;
        }
    }

    /// <summary>
    /// Only messageIndex is copied on top of the base fields.
    /// </summary>
    public override void Copy( PigGameObj src )
    {
        base.Copy( src );

        WallButtonPrompts srcCast = (WallButtonPrompts)src;

        messageIndex = srcCast.messageIndex;
    }
}
